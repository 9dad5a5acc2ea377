/*
 * Hosts the TTS diagnostics page in a modal window 80 smaller than its parent in width and height,
 * then passes the window to the hosted page, MyPage.
 */
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.Diagnostic;

public sealed partial class DiagnosticTtsWindow : BaseModalWindow
{
    public DiagnosticTtsWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        InitializeComponent();
        this.SetWindowSize(parentWindow.Width - 80, parentWindow.Height - 80);
        AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;
        MyPage.SetWindow(this);
    }
}
