/*
 * Opens the diagnostics page in a modal child window with a standard-height title bar, sized 80
 * units smaller than its parent in both width and height, and passes the window to the hosted
 * page.
 */
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.Diagnostic
{
    public sealed partial class DiagnosticToolWindow : BaseModalWindow
    {
        public DiagnosticToolWindow(BaseWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();
            this.SetWindowSize(parentWindow.Width - 80, parentWindow.Height - 80);
            AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;
            MyPage.SetWindow(this);
            if (AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
            {
                presenter.IsModal = true;
            }
        }
    }
}
