/*
 * Asks whether to replace a speaker name once, everywhere, or not at all. Each button sets public
 * flags and hides the dialog, so the caller reads IsCancel and IsReplaceAll after it closes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Dialogs
{
    public sealed partial class ReplaceSpeakerNameMessageDialog : ContentDialog
    {
        /// <summary>
        /// Only the Cancel button sets this to true, so check it before IsReplaceAll.
        /// </summary>
        public bool IsCancel;
        public bool IsReplaceAll;

        public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

        public ReplaceSpeakerNameMessageDialog()
        {
            this.InitializeComponent();
            IsCancel = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
            this.Hide();
        }

        private void BtnReplace_Click(object sender, RoutedEventArgs e)
        {
            IsReplaceAll = false;
            this.Hide();
        }

        private void BtnReplaceAll_Click(object sender, RoutedEventArgs e)
        {
            IsReplaceAll = true;
            this.Hide();
        }
    }
}
