/*
 * Shows the result of a license extension as an awaitable alert. ShowAsync first hands the result
 * to the view model, then passes the shared _closeTcs field to AwaitableOverlay.Begin and returns
 * that task. The close button and CancelPending pass the same field to AwaitableOverlay.Complete
 * and CancelIfPending.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Threading.Tasks;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License
{
    public sealed partial class LicenseExtendResultAlertView
    {
        /// <summary>
        /// Passed by ref to each AwaitableOverlay call, so every call works on the same task
        /// source.
        /// </summary>
        private TaskCompletionSource<bool>? _closeTcs;

        public LicenseExtendResultAlertView()
        {
            // Both properties are set before InitializeComponent, so they are non-null by the time
            // the XAML is loaded.
            MyLanguageHelper = App.GetService<LanguageHelper>();
            ViewModel = new LicenseExtendResultAlertViewModel();
            InitializeComponent();
        }

        public LicenseExtendResultAlertViewModel ViewModel { get; }
        public LanguageHelper MyLanguageHelper { get; }

        public Task ShowAsync(bool isActivated, int errorCode)
        {
            ViewModel.SetResult(isActivated, errorCode);
            return AwaitableOverlay.Begin(ref _closeTcs, this);
        }

        public void CancelPending()
            => AwaitableOverlay.CancelIfPending(ref _closeTcs, this, true);

        private void BtnCloseAlert_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
            => AwaitableOverlay.Complete(ref _closeTcs, this, true);
    }
}
