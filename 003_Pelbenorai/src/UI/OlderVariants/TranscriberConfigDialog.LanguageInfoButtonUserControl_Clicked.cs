// Older, unwired click handler that toggles a language button on air; the dialog XAML wires Language_Settings_Button_Click (TranscriberConfigDialog.SnapshotAndLanguageButtons.cs) instead. Out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System.Linq;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : BaseContentDialog
    {
        private async void LanguageInfoButtonUserControl_Clicked(object sender, RoutedEventArgs e)
        {
            // With one language or none, clicking does nothing, so the only language cannot be
            // switched off air; a null collection compares false and falls through to the toggle.
            if (ViewModel.SttLanguages?.Count() <= 1)
                {
                }
            else
                {
                    var languageInfoButtonUserControl = sender as LanguageInfoButtonUserControl;
                    // Clicking toggles the on-air state of that language, and the remaining time
                    // is recalculated to match.
                    languageInfoButtonUserControl.IsOnAir = !languageInfoButtonUserControl.IsOnAir;
                    await ViewModel.CalculateAndDisplayRemainingTimeAsync();
                }
        }
    }
}
