namespace Pelbenor.ai.UI.License.RedeemWindow
{
    public sealed partial class LicenseExtendResultWindow : global::Pelbenor.ai.UI.Base.BaseModalWindow
    {
        public LicenseExtendResultAlertViewModel ViewModel { get; }
        public global::Pelbenor.ai.Languages.LanguageHelper MyLanguageHelper { get; }
        public LicenseExtendResultWindow(global::Pelbenor.ai.UI.Base.BaseWindow parentWindow, bool isActivated, int errorCode) : base(parentWindow )
        {
            MyLanguageHelper = global::Pelbenor.ai.App.GetService<Pelbenor.ai.Languages.LanguageHelper>();
            ViewModel = new LicenseExtendResultAlertViewModel();this.InitializeComponent();

            ViewModel.SetResult(isActivated, errorCode);
            PanelSuccess.Visibility = isActivated ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
            BtnOk.Visibility = isActivated ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
            PanelFailure.Visibility = isActivated ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;
            BtnBack.Visibility = isActivated ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;

            SystemBackdrop = new global::WinUIEx.TransparentTintBackdrop();
            EnableEscapeToClose = true;
        }

        private void BtnCloseAlert_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
