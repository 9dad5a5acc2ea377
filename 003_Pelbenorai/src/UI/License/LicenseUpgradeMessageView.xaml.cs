/*
 * Confirmation view returning the user's answer as a Task<bool>: ShowAsync starts the wait, OK
 * completes it with true, No with false, and CancelPending ends it with false.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Threading.Tasks;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License
{
    public sealed partial class LicenseUpgradeMessageView : UserControl
    {
        /// <summary>
        /// Passed by ref so AwaitableOverlay can set or clear the pending answer.
        /// </summary>
        private TaskCompletionSource<bool> _resultTcs;

        public LanguageHelper MyLanguageHelper { get; }

        public LicenseUpgradeMessageView()
        {
            // Set before InitializeComponent so the property already holds a value when the XAML
            // loads.
            MyLanguageHelper = App.GetService<LanguageHelper>();
            InitializeComponent();
        }

        public Task<bool> ShowAsync()
            => AwaitableOverlay.Begin(ref _resultTcs, this);

        public void CancelPending()
            => AwaitableOverlay.CancelIfPending(ref _resultTcs, this, false);

        private void BtnOk_Click(object sender, RoutedEventArgs e) => AwaitableOverlay.Complete(ref _resultTcs, this, true);
        private void BtnNo_Click(object sender, RoutedEventArgs e) => AwaitableOverlay.Complete(ref _resultTcs, this, false);
    }
}
