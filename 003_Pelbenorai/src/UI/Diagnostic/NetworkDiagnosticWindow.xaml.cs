using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.Diagnostic;

/// <summary>
/// Hosts the network diagnostic page in a modal window over its parent.
/// </summary>
public sealed partial class NetworkDiagnosticWindow : BaseModalWindow
{
    /// <summary>
    /// Opened from places that have no window at hand; the main window is the owner.
    /// </summary>
    public NetworkDiagnosticWindow() : this(App.MainWindow)
    {
    }

    public NetworkDiagnosticWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        this.InitializeComponent();
        this.SetWindowSize(parentWindow.Width - 80, parentWindow.Height - 80);
        AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;
        // Gives the page its owning window, which its Close and Save buttons use.
        MyPage.SetWindow(this);
    }
}
