// Older, unwired delete handler for a language button (on-air languages, an RTI language list, a confirmation on the button); the dialog XAML wires Language_Delete_Button_Click (TranscriberConfigDialog.SnapshotAndLanguageButtons.cs) instead. Out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System.Linq;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : BaseContentDialog
    {
        private async void LanguageInfoButtonUserControl_DeleteClicked(object sender, RoutedEventArgs e)
        {
            var languageInfoButtonUserControl = sender as LanguageInfoButtonUserControl;
            var result = await languageInfoButtonUserControl.ShowDeleteConfirmationDialog(MyLanguageHelper.Delete_language_,
                                        MyLanguageHelper.DeleteConfirmationForLanguageCannotBeCanceled_,
                                        MyLanguageHelper.Delete_,
                                        MyLanguageHelper.Cancel_,
                                        Microsoft.UI.Xaml.Controls.ContentDialogButton.Secondary,
                                        null,
                                        null,
                                        0);
            // Only the primary (Delete) button removes the language; cancel or closing the dialog
            // leaves it untouched.
            if (result == Microsoft.UI.Xaml.Controls.ContentDialogResult.Primary)
            {
                languageInfoButtonUserControl.DeleteSelfFromDataSource();
                // The remaining time is recalculated after deletion, before the on-air fix-up
                // below.
                await ViewModel.CalculateAndDisplayRemainingTimeAsync();
                //if useron airis one of deleted items, switch another on air
                if (this.ViewModel.SttLanguages.Where(x => x.IsOnAir).IsEmpty())
                {
                    // First throws if the collection became empty, so at least one language must
                    // remain after deletion.
                    this.ViewModel.SttLanguages.First().IsOnAir = true;
                }
                //if useron airis one of deleted items, switch another on air
                if (this.ViewModel.RtiAvailableLanguageInfoCollection.Where(x => x.IsOnAir).IsEmpty())
                {
                    // The RTI collection gets the same fix-up independently, so each list keeps
                    // exactly one on-air fallback when its active item was deleted.
                    this.ViewModel.RtiAvailableLanguageInfoCollection.First().IsOnAir = true;
                }
            }
        }
    }
}
