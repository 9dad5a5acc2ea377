/*
 * Sets up a fixed-size settings dialog over a parent window. The constructor loads the XAML, sets
 * presenter flags, the title bar and the size, then gives the settings page this window as its
 * owner. It then clears the maximize and resize-border bits in the native window style and finally
 * marks the presenter modal.
 */
namespace Pelbenor.ai.UI.Settings
{
    public sealed partial class SettingsWindow : global::Pelbenor.ai.UI.Base.BaseModalWindow
    {
        private const int GWL_STYLE = -16;
        private const long WS_MAXIMIZEBOX = 0x00010000L;
        private const long WS_THICKFRAME = 0x00040000L;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
        private static extern nint GetWindowLongPtr(nint hWnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
        private static extern nint SetWindowLongPtr(nint hWnd, int nIndex, nint dwNewLong);
        public SettingsWindow(Base.BaseWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();

            // Modal window configuration
            if (this.AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter defaultPresenter)
            {
                defaultPresenter.SetBorderAndTitleBar(true, true);
                defaultPresenter.IsResizable = false;
                defaultPresenter.IsMaximizable = false;
                defaultPresenter.IsMinimizable = false;
            }

            this.AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;
            ExtendsContentIntoTitleBar = true;
            // This 860 by 570 size stays fixed because resizing is turned off through both the
            // presenter and the native style.
            WinUIEx.WindowExtensions.SetWindowSize(this, 860, 570);

            // Modal window behaviors
            this.EnableEscapeToClose = true;

            // Set owner window for window messages
            this.SettingsPage.SetOwnerWindow(this);

            // Disable maximize and resize using native API
            DisableMaximizeAndResize();

            // The presenter type is checked again here; if it is not an OverlappedPresenter, the
            // window is never made modal.
            if (this.AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
            {
                presenter.IsModal = true;
            }
        }

        private void DisableMaximizeAndResize()
        {
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(this);
            // Reading the current style means only the two bits get cleared and every other style
            // bit is written back unchanged.
            var style = (long)GetWindowLongPtr(hwnd, GWL_STYLE);

            // Remove maximize box and resize border
            style &= ~WS_MAXIMIZEBOX & ~WS_THICKFRAME;

            // Writes back the masked value, so a style holding 0x00050000 in those positions ends
            // with both bits cleared.
            SetWindowLongPtr(hwnd, GWL_STYLE, (nint)style);
        }
    }
}
