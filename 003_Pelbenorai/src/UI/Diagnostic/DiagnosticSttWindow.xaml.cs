/*
 * Shows the speech diagnostics page in a modal window 80 smaller than its parent in each
 * dimension, with a standard title bar, and hands the page this window.
 */
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.Diagnostic;

public sealed partial class DiagnosticSttWindow : BaseModalWindow
{
    public DiagnosticSttWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        this.InitializeComponent();
        this.SetWindowSize(parentWindow.Width - 80, parentWindow.Height - 80);
        AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;
        MyPage.SetWindow(this);
    }
}
