/*
 * A content dialog whose skip and start buttons both just hide it. Its view model is created
 * before InitializeComponent, so it already exists when the XAML loads.
 */
using Microsoft.UI.Xaml;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs
{
    public sealed partial class PresetGuideDialog : BaseContentDialog
    {
        public PresetGuideDialogViewModel ViewModel
        {
            get;
        }

        public PresetGuideDialog(BaseWindow parentWindow) : base(parentWindow)
        {
            ViewModel = new PresetGuideDialogViewModel();
            this.InitializeComponent();
        }

        private void SkipButton_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Start currently behaves exactly like skip and only hides the dialog.
        /// </summary>
        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }
    }
}
