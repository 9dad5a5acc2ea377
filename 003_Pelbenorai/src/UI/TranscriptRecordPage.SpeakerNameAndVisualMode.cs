/*
 * Handles two page interactions: committing an edited speaker name when its textbox loses focus,
 * and opening the visual-mode picker. A rename is checked against the old name, then a dialog asks
 * whether it applies to one sentence or to every sentence with that speaker. The view model's name
 * map, guest registry, channel names and sentences are then updated, and a connected cloud
 * translation service is told. Refused, blank or stale edits only reset the textbox text. The
 * picker path shows a dialog, reports rejected clicks with their own dialogs, and on confirm
 * stores the chosen image provider before closing or switching the visual mode.
 */
using CommunityToolkit.WinUI.Collections;
using CsvHelper;
using CsvHelper.Configuration;
using DevWinUI;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.VariantTypes;
using Dormetro.LocalModels;
using LanguageDetection;
using Markdig;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using TextBox = Microsoft.UI.Xaml.Controls.TextBox;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.Web.WebView2.Core;
using OpenccNetLib;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.Core.Services;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using Windows.Devices.Haptics;
using Windows.Foundation;
using Windows.UI.Input.Preview.Injection;
using WinUIEx;
using static System.Net.WebRequestMethods;
using Grid = Microsoft.UI.Xaml.Controls.Grid;
using Pelbenor.ai.Core.VisualSummary;
using Windows.ApplicationModel.DataTransfer;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
    {
        #region Bindings

        private async void SpeakerName_LostFocus(object sender, RoutedEventArgs e)
        {
            // The editing flag is cleared before any early return, so it resets even when the
            // sender or its data context is not what the rename needs.
            ViewModel.Transcript.IsEditingSpeaker = false;
            if (sender is not TextBox textBox)
                return;

            if (textBox.DataContext is not Sentence currentSentence)
                return;

            // The old id is captured before the dialog is awaited, so later steps can detect a
            // change made while the dialog was open and still know which sentences to rename.
            var originalSpeakerId = currentSentence.SpeakerId;
            // Set once sentence data has been changed in either branch; the catch resets the
            // textbox only while it is false, so a failed cloud update does not show the old name
            // over data that already holds the new one.
            var replaceAllApplied = false;

            try
            {
                var newSpeakerId = textBox.Text;
                if (newSpeakerId == originalSpeakerId)
                {
                    return;
                }

                // Blank or whitespace-only names are refused by putting the old name back in the
                // textbox.
                if (string.IsNullOrWhiteSpace(newSpeakerId))
                {
                    RestoreSpeakerNameUiBinding(originalSpeakerId, textBox, currentSentence);
                    return;
                }

                var dialog = new ReplaceSpeakerNameMessageDialog
                {
                    RequestedTheme = this.RequestedTheme,
                    XamlRoot = this.XamlRoot,
                };

                var dialogResult = await dialog.ShowAsync();

                if (dialog.IsCancel)
                {
                    RestoreSpeakerNameUiBinding(originalSpeakerId, textBox, currentSentence);
                    return;
                }

                // If the sentence's speaker changed while the dialog was open, the textbox shows
                // that newer value and this edit is dropped.
                if (currentSentence.SpeakerId != originalSpeakerId)
                {
                    RestoreSpeakerNameUiBinding(currentSentence.SpeakerId, textBox, currentSentence);
                    return;
                }

                if (dialog.IsReplaceAll)
                {
                    var allSentences = ViewModel.Transcript.DetailData.Sentences;
                    var affectedSentences = allSentences
                        .Where(sentence => sentence.SpeakerId == originalSpeakerId)
                        .ToList();
                    // True whenever at least one sentence still carries the old id, and then every
                    // non-mic-seat sentence renamed below takes one shared guest index.
                    var hasOtherAffectedGuests = affectedSentences.Count > 0;
                    // Prefers a non-mic-seat sentence with a positive guest index, else any with a
                    // positive index; with old-id sentences at indexes 0, 3 (mic seat) and 5, the
                    // choice is 5, and with none positive it is 0.
                    var representativeSentence = affectedSentences.FirstOrDefault(sentence => sentence.GuestIndex > 0 && !sentence.IsMicSeat)
                        ?? affectedSentences.FirstOrDefault(sentence => sentence.GuestIndex > 0);
                    var representativeGuestIndex = representativeSentence?.GuestIndex ?? 0;

                    // Iterates a copy so the map's values can be reassigned inside the loop.
                    foreach (var item in ViewModel.speakerNameReplaceDictionary.ToList())
                    {
                        if (item.Value == originalSpeakerId)
                        {
                            ViewModel.speakerNameReplaceDictionary[item.Key] = newSpeakerId;
                        }
                    }

                    ViewModel.RenameGuestRegistryEntry(originalSpeakerId, newSpeakerId, hasOtherAffectedGuests);
                    ViewModel.SyncRenamedSeatToChannelNames(originalSpeakerId, newSpeakerId);

                    // Mic-seat sentences get the new name but keep their own guest index.
                    foreach (var sentence in allSentences)
                    {
                        if (sentence.SpeakerId == originalSpeakerId)
                        {
                            sentence.SpeakerId = newSpeakerId;
                            if (hasOtherAffectedGuests && !sentence.IsMicSeat)
                            {
                                sentence.GuestIndex = representativeGuestIndex;
                            }
                        }
                    }
                    replaceAllApplied = true;
                    // The view model is notified once, after every sentence has been renamed.
                    ViewModel.OnSentenceSpeakerTextChanged(currentSentence);

                    // 跟雲端翻譯服務說更新 Speaker
                    if (ViewModel.cloudTranslation != null && ViewModel.cloudTranslation.IsConnected())
                    {
                        // A whole-speaker update sends a color snapshot and no sentence id,
                        // whereas the single-sentence update below sends no colors and the
                        // sentence's UniqueId.
                        await ViewModel.cloudTranslation.UpdateSpeakerInfoAsync(ViewModel.cloudTranslationEventId, ViewModel.speakerNameReplaceDictionary, ViewModel.CreateSpeakerColorSnapshot(), originalSpeakerId, newSpeakerId, null);
                    }
                }
                else
                {
                    // Only this sentence is renamed; unless it is a mic seat, its guest index is
                    // looked up from the voiceprint under the new name.
                    currentSentence.SpeakerId = newSpeakerId;
                    if (!currentSentence.IsMicSeat)
                    {
                        currentSentence.GuestIndex = ViewModel.GetVoiceprintGuestIndex(newSpeakerId);
                    }
                    replaceAllApplied = true;
                    ViewModel.OnSentenceSpeakerTextChanged(currentSentence);

                    // 跟雲端翻譯服務說更新 Speaker
                    if (ViewModel.cloudTranslation != null && ViewModel.cloudTranslation.IsConnected())
                    {
                        await ViewModel.cloudTranslation.UpdateSpeakerInfoAsync(ViewModel.cloudTranslationEventId, ViewModel.speakerNameReplaceDictionary, null, originalSpeakerId, newSpeakerId, currentSentence.UniqueId);
                    }
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex, "語者改名失敗");
                // The textbox is reset only if the failure came before any sentence data changed.
                if (!replaceAllApplied)
                {
                    RestoreSpeakerNameUiBinding(originalSpeakerId, textBox, currentSentence);
                }
            }
        }

        /// <summary>
        /// Puts the speaker textbox of <paramref name="sentence"/> back on <paramref name="speakerId"/>
        /// after a rename that is refused or dropped; the sentence data stays as it is.
        /// </summary>
        private static void RestoreSpeakerNameUiBinding(string speakerId, TextBox textBox, Sentence sentence)
        {
            // If the textbox is now bound to another sentence, its text is left alone so that
            // sentence's name is not overwritten.
            if (textBox.DataContext == sentence)
            {
                textBox.Text = speakerId;
            }
        }

        private async void VisualModePickerButton_Click(object sender, RoutedEventArgs e)
        {
            // Repeated quick clicks are ignored so only one picker dialog opens.
            if (App.IsRapidClick())
                return;

            var runtimeSettings = App.GetService<RuntimeSettings>();
            var locale = ViewModel.GetCurrentVisualizeLocale();

            var dialog = new VisualModePickerDialog(
                GetBaseWindow(),
                ViewModel.SelectedVisualMode,
                ViewModel.GetExistingVisualModes(),
                ViewModel.Transcript?.DetailData?.RecommendedTemplates,
                runtimeSettings.SelectedVisualImageProvider,
                ViewModel.Transcript?.Uuid,
                locale,
                mode => ViewModel.IsVisualNoteGenerated(mode),
                ViewModel.IsVisualSummaryReadOnly);

            await dialog.ShowAsync();

            // Rejected clicks are handled before the confirm check, each with its own notice and
            // no change to the mode.
            if (dialog.WasBlockedClickRejected)
            {
                await ShowVisualLimitReachedDialogAsync();
                return;
            }

            if (dialog.WasFeatureLockedClickRejected)
            {
                await ShowFeatureNotAvailableDialogAsync();
                return;
            }

            if (!dialog.IsConfirmed)
                return;

            // The chosen provider is stored in both runtime settings and the view model before the
            // mode is applied.
            runtimeSettings.SelectedVisualImageProvider = dialog.SelectedProvider;
            ViewModel.SelectedImageProvider = dialog.SelectedProvider;

            // Confirming with no mode selected closes the visual view.
            if (!dialog.SelectedMode.HasValue)
            {
                ViewModel.CloseVisualizeCommand.Execute(null);
            }
            else
            {
                // The mode change runs without being awaited, so the handler returns while the
                // command is still running.
                _ = ViewModel.SelectVisualModeCommand.ExecuteAsync(dialog.SelectedMode.Value);
            }
        }

        #endregion
    }
}
