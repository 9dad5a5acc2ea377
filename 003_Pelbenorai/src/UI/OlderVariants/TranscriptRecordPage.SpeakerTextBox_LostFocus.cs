// Older variant of the speaker-name LostFocus handler (int DataContext, Transcript.SpeakersListInfoTable, words-match helper of another program version); the XAML now uses the live SpeakerName_LostFocus (TranscriptRecordPage.SpeakerNameAndVisualMode.cs); kept out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Streams;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage
    {
        /// <summary>
        /// Handler for a speaker-name box losing focus; the box's DataContext must be a boxed int
        /// holding the speaker index, otherwise the cast throws InvalidCastException.
        /// </summary>
        private async void SpeakerTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Microsoft.UI.Xaml.Controls.TextBox text_box = (Microsoft.UI.Xaml.Controls.TextBox)sender;
            // With an empty speaker table nothing is renamed, but the editing flag at the end is
            // still cleared.
            if (ViewModel.Transcript.SpeakersListInfoTable.Count > 0)
            {
                string input = string.Empty;
                int speakerIndex = (int)text_box.DataContext;
                // The loop does not stop at the first hit, so every table entry whose Index equals
                // the box's index is renamed and runs the work below.
                for (int i = 0; i < ViewModel.Transcript.SpeakersListInfoTable.Count; i++)
                {
                    if (ViewModel.Transcript.SpeakersListInfoTable[i].Index == speakerIndex)
                    {
                        ViewModel.Transcript.SpeakersListInfoTable[i].Name = text_box.Text;
                        UpdateSentencesSpeakerIndex();

                        string speakerName = ViewModel.Transcript.SpeakersListInfoTable[i].Name;
                        string oldSpeakerName = ViewModel.Transcript.SpeakersListInfoTable[i].OldPlaceHolderText;
                        // Maps the entry's old placeholder text to the new name; renaming the same
                        // speaker again overwrites the mapping with the latest name.
                        ViewModel.speakerNameReplaceDictionary[oldSpeakerName] = speakerName;

                        foreach (Sentence ustn in ViewModel.Transcript.DetailData.Sentences)
                        {
                            input += ustn.Text;
                        }
                        // Search matches are recomputed for the current SearchText, and the first
                        // match, or null when there is none, becomes the current location before
                        // the prev/next buttons refresh.
                        ViewModel.MyMatchTextLocations = ViewModel.MyWordsMatchHelper.FindMatches(ViewModel.SearchText);
                        ViewModel.CurrentMatchSearchLocation = ViewModel.MyMatchTextLocations.FirstOrDefault() ?? null;
                        OnUpdatePrevAndNextSearchButton();

                        // The dual-speaker summary and questions are regenerated only when the
                        // table has exactly two entries, time remains and the plan allows cloud
                        // translation for the summary locale; the handler awaits this before
                        // reporting the name change.
                        if (ViewModel.Transcript.SpeakersListInfoTable.Count == 2 && ViewModel.slideRemainedDurationInSeconds > 0 && ViewModel.MyPelbenorPlanEngine.CanUseCloudTranslation(ViewModel.Transcript.SummaryTranslateLocale))
                        {
                            await ViewModel.UpdateSummaryAndFiveQuestionsForDualSpeakerAsync();
                        }

                        ViewModel.OnSpeakerNameChanged(i, text_box.Text);
                    }
                }
            }
            // Runs after every await in the loop, so editing mode ends only once any summary
            // regeneration has finished.
            ViewModel.Transcript.IsEditingSpeaker = false;
        }
    }
}
