/*
 * Implements the transcript page's clipboard copying, find-and-replace over transcript sentences,
 * per-sentence edit handling, messenger message handling, visual-summary completion and
 * language-model summarization. Search state lives in CurrentMatchSearchLocation and
 * IsSearchTextBackward. FindFirstMatchTextLocation resets and seeds that state, MatchLocation
 * steps from it, and the toggle, previous, next and replace commands store each result and then
 * ask MyDelegate to refresh buttons, highlights and scrolling. Sentence edits sync locale columns
 * and then either persist through messenger broadcasts when not transcribing, or are forwarded to
 * a connected cloud translation session. DoGptSummarize passes several gates, streams the summary
 * into SummaryText and reports success or unavailability to the auto-export coordinator.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Dormetro.LocalModels;
using Dormetro.LocalASR.Core;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Text.Json;
using LanguageDetection;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using NAudio.Wave;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using WinAppTools.MultiLanguage;
using Windows.ApplicationModel.DataTransfer;
using OpenccNetLib;
using Timer = System.Threading.Timer;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Markdig;
using System.Text.Unicode;
using Windows.UI;
using Windows.Foundation;
using QuanoDex;
using TelnoVio;

namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
    {
        #region Functions
        /// <summary>
        /// Awaits one visualize record's image task and applies the outcome to the page, but only
        /// while that record is still attached. A stale record can still add its mode to
        /// GeneratedVisualModes, yet it never replaces the shown image or tears down the current
        /// progress UI. Every failure path detaches the UI only for the attached record, so a newer
        /// request keeps running undisturbed.
        /// </summary>
        private async Task AwaitAndUpdateUiAsync(
            VisualizeTaskRecord record,
            VisualMode mode,
            string languageLocale)
        {
            // Quota exhaustion is only flagged inside the catch; the detach and the awaited dialog
            // happen after the try block ends.
            bool isQuotaExhausted = false;
            try
            {
                // A null result takes no branch at all: no mode is recorded and IsVisualizing is
                // left as it was.
                byte[] imageBytes = await record.ResultTask;
                if (imageBytes != null)
                {
                    // The mode is recorded before the attachment check, so a finished image counts
                    // as generated even if the UI has moved on to another record.
                    GeneratedVisualModes.Add(mode);
                    if (IsAttachedTo(record))
                    {
                        _composedImageBytes = imageBytes;
                        VisualizedImage = BytesToBitmapImage(imageBytes);
                        // TickCount64 is in milliseconds, so a start tick of 10000 and a current
                        // tick of 14500 give 4.5 seconds.
                        double durationSeconds = (Environment.TickCount64 - record.StartTickMs) / 1000d;
                        StopVisualSummaryProgress(durationSeconds);
                        // The delay uses CancellationToken.None, so it cannot be cut short;
                        // IsVisualizing is cleared only after it ends.
                        await Task.Delay(300, CancellationToken.None);
                        IsVisualizing = false;
                    }
                }
            }
            catch (VisualQuotaExhaustedException)
            {
                isQuotaExhausted = true;
            }
            catch (VisualApiErrorException apiEx)
            {
                Logger.Warn("[VisualSummary] API 失敗 mode={0}: {1}", mode, apiEx.Message);
                if (IsAttachedTo(record))
                {
                    DetachVisualizeUi();
                    if (_isPageActive)
                    {
                        // The error dialog is shown only while the page is active; the lambda
                        // supplies the title and message when the delegate asks for them.
                        MyDelegate?.OnShowMessageDialog(() => (MyLanguageHelper.Error_, apiEx.Message));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation shows nothing to the user; it only tears down the attached UI.
                if (IsAttachedTo(record))
                {
                    DetachVisualizeUi();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "[VisualSummary] AwaitAndUpdateUi 失敗 mode={0}", mode);
                if (IsAttachedTo(record))
                {
                    DetachVisualizeUi();
                }
            }

            // The quota dialog is awaited, so this method completes only after the delegate's
            // dialog task finishes.
            if (isQuotaExhausted)
            {
                Logger.Warn("[VisualSummary] 配額已用盡 mode={0}", mode);
                if (IsAttachedTo(record))
                {
                    DetachVisualizeUi();
                    if (_isPageActive && MyDelegate != null)
                    {
                        await MyDelegate.OnShowVisualQuotaExhaustedDialogAsync();
                    }
                }
            }
        }

        /// <summary>
        /// The toolkit generates a command from this method; sentences are joined with CRLF so each
        /// sentence lands on its own line when pasted.
        /// </summary>
        [RelayCommand]
        private void OnCopyAllTranscriptTextButton()
        {
            // Create a new DataPackage.
            DataPackage dataPackage = new DataPackage();

            // Compute the joined string.
            string copyText = Transcript.DetailData.JoinSentencesText("\r\n");

            // Append attribution if auto-copy from Pelbenor
            copyText = copyText.InsertCopyFromPelbenorIfNeeded();

            // Set the text content in the DataPackage.
            dataPackage.SetText(copyText);

            // Copy the DataPackage to the clipboard.
            Clipboard.SetContent(dataPackage);
        }

        [RelayCommand]
        private void OnCopyAllSummaryTextToNoteButton()
        {
            // Markdig strips the Markdown syntax from the summary, so the note receives plain text
            // rather than headings and bullet markers.
            string htmlPlainSummaryText = Markdown.ToPlainText(SummaryText);

            // An empty or null note is replaced outright. Otherwise a blank line separates the old
            // note from the summary, e.g. "A" plus "B" becomes "A", an empty line, then "B".
            if (String.IsNullOrEmpty(this.NoteText))
            {
                NoteText = htmlPlainSummaryText;
                return;
            }
            this.NoteText = this.NoteText + Environment.NewLine + Environment.NewLine + htmlPlainSummaryText;
        }

        /// <summary>
        /// The summary is copied as stored, with its Markdown syntax intact, unlike the note copy
        /// above, which converts it to plain text.
        /// </summary>
        [RelayCommand]
        private void OnCopyAllSummaryTextButton()
        {
            // Create a new DataPackage.
            DataPackage dataPackage = new DataPackage();

            // Get the summary text.
            string summaryText = this.SummaryText;

            // Append attribution if auto-copy from Pelbenor
            summaryText = summaryText.InsertCopyFromPelbenorIfNeeded();

            // Set the text content in the DataPackage.
            dataPackage.SetText(summaryText);

            // Copy the DataPackage to the clipboard.
            Clipboard.SetContent(dataPackage);
        }

        [RelayCommand]
        private void OnCopyAllNoteTextButton()
        {
            DataPackage dataPackage = new DataPackage();

            // Also know as: var myString = someString ?? string.Empty;

            string noteText = this.NoteText != null ? this.NoteText : String.Empty;

            // Append attribution if auto-copy from Pelbenor
            noteText = noteText.InsertCopyFromPelbenorIfNeeded();

            // The note text is copied through the same attribution step as the transcript and
            // summary copies.
            dataPackage.SetText(noteText);

            Clipboard.SetContent(dataPackage);
        }

        /// <summary>
        /// Showing the options always restarts the search at the first match in document order,
        /// then refreshes the buttons, highlights and scrolls to it, and finally moves focus to the
        /// search box. Hiding clears the current sentence's highlight and drops the match.
        /// </summary>
        [RelayCommand]
        private void OnToggleShowSearchOptionButton()
        {
            IsShowSearchOption = !IsShowSearchOption;
            if (IsShowSearchOption) // show search option
            {
                FindFirstMatchTextLocation();
                MyDelegate?.OnUpdatePrevAndNextSearchButton();
                MyDelegate?.OnHighlightMatchText(CurrentMatchSearchLocation);
                if (CurrentMatchSearchLocation is not null)
                {
                    var sentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                    if (sentenceIndex >= 0)
                    {
                        // The index is checked before indexing Sentences, because ScrollIntoView
                        // needs the sentence object rather than its position.
                        MySentencesView?.ScrollIntoView(Transcript.DetailData.Sentences[sentenceIndex]);
                    }
                }
                MyDelegate?.OnUpdateReplaceButtonState();
                MyDelegate?.OnSetSearchBoxFocus();
            }
            else // hide search option
            {
                if (CurrentMatchSearchLocation is not null)
                {
                    MyDelegate?.OnResetSentenceIndexHighlight(CurrentMatchSearchLocation.SentenceIndex);
                    // Clearing the match means later previous or next steps start again from the
                    // end or the start of the transcript.
                    CurrentMatchSearchLocation = null;
                }
            }
        }

        /// <summary>
        /// Steps to the previous match. The direction is stored so that a later Replace keeps
        /// moving the same way. The old sentence index is captured before the step so its highlight
        /// can be cleared after the new location is known.
        /// </summary>
        [RelayCommand]
        private void OnPrevSearchResultTextButton()
        {
            IsSearchTextBackward = true;

            int originalSentenceIndex = -1;
            if (CurrentMatchSearchLocation is not null)
            {
                if (CurrentMatchSearchLocation.SentenceIndex >= 0)
                {
                    originalSentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                }
            }

            // With no earlier match the result is null, and the next press then starts again from
            // the last match in the transcript, so repeated presses wrap around.
            CurrentMatchSearchLocation = MatchLocation(IsSearchTextBackward);
            MyDelegate?.OnUpdatePrevAndNextSearchButton();
            // The old sentence is reset before the new match is highlighted, so when both lie in
            // the same sentence the fresh highlight is not erased.
            MyDelegate?.OnResetSentenceIndexHighlight(originalSentenceIndex);
            MyDelegate?.OnHighlightMatchText(CurrentMatchSearchLocation);
            if (CurrentMatchSearchLocation is not null)
            {
                var sentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                if (sentenceIndex >= 0)
                {
                    MySentencesView?.ScrollIntoView(Transcript.DetailData.Sentences[sentenceIndex]);
                }
            }
        }

        /// <summary>
        /// Mirror of the previous-result command, stepping forward. A null result makes the next
        /// press restart from the first match.
        /// </summary>
        [RelayCommand]
        private void OnNextSearchResultTextButton()
        {
            IsSearchTextBackward = false;

            int originalSentenceIndex = -1;
            if (CurrentMatchSearchLocation is not null)
            {
                if (CurrentMatchSearchLocation.SentenceIndex >= 0)
                {
                    originalSentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                }
            }

            CurrentMatchSearchLocation = MatchLocation(IsSearchTextBackward);
            MyDelegate?.OnUpdatePrevAndNextSearchButton();
            MyDelegate?.OnResetSentenceIndexHighlight(originalSentenceIndex);
            MyDelegate?.OnHighlightMatchText(CurrentMatchSearchLocation);
            if (CurrentMatchSearchLocation is not null)
            {
                var sentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                if (sentenceIndex >= 0)
                {
                    MySentencesView?.ScrollIntoView(Transcript.DetailData.Sentences[sentenceIndex]);
                }
            }
            MyDelegate?.OnUpdatePrevAndNextSearchButton();
        }

        /// <summary>
        /// Replaces only the current match, then moves on. The sentence text is spliced around the
        /// match: "hello world" with start 6, length 5 and replacement "there" becomes "hello
        /// there".
        /// </summary>
        [RelayCommand]
        private void OnReplaceTextButton()
        {
            if (CurrentMatchSearchLocation is null) return;
            string currentText = Transcript.DetailData.Sentences[CurrentMatchSearchLocation.SentenceIndex].Text;
            string newText = currentText.Substring(0, CurrentMatchSearchLocation.StartPosition)
                +
                this.ReplaceText
                +
                currentText.Substring(CurrentMatchSearchLocation.StartPosition + CurrentMatchSearchLocation.Length);
            Transcript.DetailData.Sentences[CurrentMatchSearchLocation.SentenceIndex].Text = newText;
            // The match length now covers the inserted text, so a forward step resumes after the
            // replacement and never matches inside it. A null ReplaceText splices as empty and
            // gives length 0.
            CurrentMatchSearchLocation.Length = this.ReplaceText?.Length ?? 0;

            // The model text has already changed; this pushes the same text into the row's rich
            // edit box so the view matches.
            MyDelegate?.OnUpdateSentenceRichEditBoxContent(CurrentMatchSearchLocation.SentenceIndex, newText);

            int originalSentenceIndex = -1;
            if (CurrentMatchSearchLocation is not null)
            {
                if (CurrentMatchSearchLocation.SentenceIndex >= 0)
                {
                    originalSentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                }
            }

            // The search continues in the last direction. If nothing remains that way, the current
            // match is null here, so MatchLocation(false) wraps to the first match in the
            // transcript.
            CurrentMatchSearchLocation = MatchLocation(IsSearchTextBackward);

            if (CurrentMatchSearchLocation is null)
            {
                CurrentMatchSearchLocation = MatchLocation(false);
            }

            MyDelegate?.OnUpdatePrevAndNextSearchButton();
            MyDelegate?.OnUpdateReplaceButtonState();
            MyDelegate?.OnResetSentenceIndexHighlight(originalSentenceIndex);
            MyDelegate?.OnHighlightMatchText(CurrentMatchSearchLocation);
        }

        /// <summary>
        /// Runs only while a match exists and the search text is non-empty. Every occurrence in
        /// every sentence is replaced, scanning left to right with the culture-sensitive comparison
        /// that MatchLocation also uses.
        /// </summary>
        [RelayCommand]
        private void OnReplaceAllTextButton()
        {
            if (CurrentMatchSearchLocation is null)
            {
                return;
            }
            string searchText = this.SearchText;
            if (String.IsNullOrEmpty(searchText))
            {
                return;
            }

            for (int i = 0; i < Transcript.DetailData.Sentences.Count; i++)
            {
                int currentIndex = 0;
                string newText = Transcript.DetailData.Sentences[i].Text;

                string original = newText;
                // The loop moves currentIndex past each inserted replacement, so a replacement
                // containing the search text is not replaced again. For search "a", replacement
                // "aa" and text "ab": a match at 0 gives "aab", the scan resumes at 2 and stops.
                while (currentIndex < newText.Length)
                {
                    int index = newText.IndexOf(searchText, currentIndex, System.StringComparison.CurrentCulture);
                    if (index < 0)
                        break;
                    string replacement = ReplaceText ?? "";
                    newText = newText.Substring(0, index) + replacement + newText.Substring(index + searchText.Length);
                    currentIndex = index + replacement.Length;
                }

                // Only sentences whose text actually changed are touched, which avoids needless
                // formatting resets and change notifications.
                if (!original.Equals(newText))
                {
                    // ContainerFromItem yields a ListViewItem only for rows that currently have a
                    // container; for those rows the highlight colours are replaced by the document
                    // defaults before the text is swapped.
                    var index = MySentencesView?.ContainerFromItem(Transcript.DetailData.Sentences[i]);
                    if (index is ListViewItem listViewItem)
                    {
                        if (listViewItem.ContentTemplateRoot is Grid contentTemplateRoot)
                        {
                            if (contentTemplateRoot.FindName("MyRichEditBox") is RichEditBox myRichEditBox)
                            {
                                var document = myRichEditBox.Document;
                                var backgroundColor = document.GetDefaultCharacterFormat().BackgroundColor;
                                var foregroundColor = document.GetDefaultCharacterFormat().ForegroundColor;
                                // TextConstants.MaxUnitCount as the end of the range makes it
                                // cover the whole document.
                                var selectAllRange = document.GetRange(0, TextConstants.MaxUnitCount);
                                selectAllRange.CharacterFormat.BackgroundColor = backgroundColor;
                                selectAllRange.CharacterFormat.ForegroundColor = foregroundColor;
                            }
                        }
                    }

                    // The text is assigned after the colour reset, so the new content does not
                    // inherit match highlighting.
                    Transcript.DetailData.Sentences[i].Text = newText;
                }
            }

            int originalSentenceIndex = -1;
            if (CurrentMatchSearchLocation is not null)
            {
                if (CurrentMatchSearchLocation.SentenceIndex >= 0)
                {
                    originalSentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                }
            }

            // after replace all, get all from beginning to end
            CurrentMatchSearchLocation = null;
            // After replacing everything the search restarts from the top; a match is found again
            // only when the replacement itself contains the search text, for example replacing "a"
            // with "aa".
            FindFirstMatchTextLocation();

            if (originalSentenceIndex >= 0)
            {
                MyDelegate?.OnResetSentenceIndexHighlight(originalSentenceIndex);
            }
            MyDelegate?.OnUpdatePrevAndNextSearchButton();
            MyDelegate?.OnUpdateReplaceButtonState();
            if (CurrentMatchSearchLocation is not null)
            {
                MyDelegate?.OnHighlightMatchText(CurrentMatchSearchLocation);
            }
        }

        /// <summary>
        /// Each of the three speech-rate commands only assigns one fixed SpeechRate value.
        /// </summary>
        [RelayCommand]
        private void OnSelectSpeechRateNormalButton()
        {
            SpeechRate = SpeechRate.Normal;
        }

        [RelayCommand]
        private void OnSelectSpeechRateFastButton()
        {
            SpeechRate = SpeechRate.Fast;
        }

        [RelayCommand]
        private void OnSelectSpeechRateVeryFastButton()
        {
            SpeechRate = SpeechRate.VeryFast;
        }

        /// <summary>
        /// Clears both the finished and the partial translation, then reuses the text-changed path,
        /// which persists or forwards the sentence and queues a fresh translation.
        /// </summary>
        [RelayCommand]
        private void OnRetranslateButton(Sentence sentence)
        {
            // Guard against null parameter
            if (sentence is null) return;

            sentence.TranslatedText = String.Empty;
            sentence.partialTranslation = null;
            OnSentenceTextChanged(sentence);
        }

        /// <summary>
        /// Stamps the local modification time, then broadcasts a detail-data update followed by a
        /// history re-sort, both carrying the same transcript.
        /// </summary>
        private void UpdateTranscriptDetailData()
        {
            Transcript.ModifiedAt = DateTime.Now;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptDetailDataMessage(this.Transcript));
            WeakReferenceMessenger.Default.Send(new UpdateHistoryRecordSortMessage(Transcript));
        }

        /// <summary>
        /// Handles an edited sentence text. The edit is synced into its locale column first, so
        /// anything persisted or forwarded already carries it. While transcribing, nothing is
        /// persisted; a connected cloud session receives the update instead. In every case a
        /// retranslation is queued with up to five preceding sentences as context.
        /// </summary>
        public void OnSentenceTextChanged(Sentence sentence)
        {
            sentence.SyncEditedTextToLocaleColumn();

            if (!Transcript.IsTranscribing)
            {
                UpdateTranscriptDetailData();
            }
            else
            {
                if (this.cloudTranslation?.IsConnected() == true)
                {
                    // The returned task is not awaited, so the cloud update runs without blocking
                    // the edit handler.
                    this.cloudTranslation?.UpdateMessageAsync(this.cloudTranslationEventId, sentence);
                }
            }

            // This is null when the sentence is not found in the transcript, so the translation
            // call may receive no context list.
            List<string> prevTexts = GetPreviousSentencesText(sentence, 5);

            // The completion callback runs its body whatever exception it receives, and it
            // marshals onto the dispatcher queue before touching sentence state.
            DoTranslateSentenceTask(sentence, this.SelectedTranslateLanguageInfo, prevTexts, false, (Exception e) =>
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    sentence.IsTranslatedCompleteSentence = true;

                    string? targetLocale = this.SelectedTranslateLanguageInfo.Locale;

                    // A translation is pushed to the cloud only when translation is not switched
                    // off and the session is connected; the locale sent is the one
                    // GetEffectiveLocale picks for this sentence.
                    if (targetLocale != LanguageInfo.LocaleForOff && this.cloudTranslation?.IsConnected() == true)
                    {
                        targetLocale = GetEffectiveLocale(sentence, this.SelectedTranslateLanguageInfo.locale);
                        this.cloudTranslation?.UpdateSentenceTranslationAsync(this.cloudTranslationEventId, sentence, targetLocale);
                    }
                });
            }, null, false, false);
        }

        /// <summary>
        /// Returns the texts of the sentences just before the given one, oldest first. The sentence
        /// is matched by reference, not by equality. For a sentence at index 7 with maxCount 5,
        /// indices 2 to 6 are returned; at index 1 only index 0 is returned; at index 0 the list is
        /// empty. Null means a null sentence, no sentence list, or a sentence that is not in the
        /// list.
        /// </summary>
        public List<string> GetPreviousSentencesText(
            Sentence sentence,
            int maxCount = 5)
        {
            if (sentence == null)
                return null;

            if (Transcript?.DetailData?.Sentences == null)
                return null;

            // The loop runs over a copy of the collection, so the indices stay consistent while it
            // scans.
            var sentences = Transcript.DetailData.Sentences.ToList();
            int count = sentences.Count;

            for (int i = 0; i < count; i++)
            {
                if (ReferenceEquals(sentences[i], sentence))
                {
                    int resultCount = Math.Min(i, maxCount);
                    var result = new List<string>(resultCount);

                    for (int j = i - resultCount; j < i; j++)
                    {
                        result.Add(sentences[j].Text);
                    }

                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles an edited translation. No retranslation is queued; the edited translation is
        /// synced, then persisted, or sent to a connected cloud session while transcribing.
        /// </summary>
        public void OnSentenceTranslateTextChanged(Sentence sentence)
        {
            sentence.SyncEditedTranslationToLocaleColumn();

            if (!Transcript.IsTranscribing)
            {
                UpdateTranscriptDetailData();
            }
            else
            {
                if (this.cloudTranslation?.IsConnected() == true)
                {
                    string targetLocale = GetEffectiveLocale(sentence, this.SelectedTranslateLanguageInfo.locale);
                    this.cloudTranslation?.UpdateSentenceTranslationAsync(this.cloudTranslationEventId, sentence, targetLocale);
                }
            }

        }

        /// <summary>
        /// Speaker edits are persisted only when transcription is not running; during transcription
        /// they are neither saved here nor forwarded.
        /// </summary>
        public void OnSentenceSpeakerTextChanged(Sentence sentence)
        {
            if (!Transcript.IsTranscribing)
            {
                UpdateTranscriptDetailData();
            }
        }

        public void OnSentenceGenderChanged()
        {
            if (!Transcript.IsTranscribing)
            {
                UpdateTranscriptDetailData();
            }
        }

        /// <summary>
        /// Clearing the current match first makes MatchLocation take its no-current-match forward
        /// branch, which yields the first occurrence in document order. The direction is also reset
        /// to forward.
        /// </summary>
        public void FindFirstMatchTextLocation()
        {
            CurrentMatchSearchLocation = null;
            IsSearchTextBackward = false;
            CurrentMatchSearchLocation = MatchLocation(IsSearchTextBackward);
        }

        /// <summary>The match the search buttons last moved to; null before the first step.</summary>
        public MatchTextLocation? CurrentMatchSearchLocation { get; set; }

        /// <summary>Direction of the last search step: true after the previous-result button.</summary>
        public bool IsSearchTextBackward { get; set; }

        /// <summary>
        /// Computes the next match relative to CurrentMatchSearchLocation without changing any
        /// state; callers store the result themselves. It returns null for empty search text, an
        /// empty transcript, no further match in the given direction, or any exception raised
        /// during the scan, such as one from a stored index past the end of the sentence list.
        /// Comparison is culture-sensitive.
        /// </summary>
        public MatchTextLocation? MatchLocation(bool backward)
        {
            try
            {
                string searchText = SearchText;
                if (String.IsNullOrEmpty(searchText))
                {
                    return null;
                }
                if (Transcript?.DetailData?.Sentences == null || Transcript.DetailData.Sentences.Count == 0)
                {
                    return null;
                }
                ObservableCollection<Sentence> sentences = Transcript.DetailData.Sentences;
                if (backward)
                {
                    if (CurrentMatchSearchLocation is null)
                    {
                        // With no current match, a backward search starts at the last occurrence
                        // within the last sentence that contains the text.
                        for (int i = sentences.Count - 1; i >= 0; i--)
                        {
                            var index = sentences[i].Text.LastIndexOf(searchText, System.StringComparison.CurrentCulture);
                            if (index >= 0)
                            {
                                var matchLocation = new MatchTextLocation()
                                {
                                    SentenceIndex = i,
                                    StartPosition = index,
                                    Length = searchText.Length
                                };
                                return matchLocation;
                            }
                        }
                    }
                    else
                    {
                        int originalSentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                        for (int i = originalSentenceIndex; i >= 0; i--)
                        {
                            string sentenceText = sentences[i].Text;
                            if (i == originalSentenceIndex)
                            {
                                // A match at position 0 has nothing before it in its sentence, so
                                // the search goes straight to earlier sentences.
                                if (CurrentMatchSearchLocation.StartPosition <= 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    int indexLimit = CurrentMatchSearchLocation.StartPosition;
                                    int index = -1;
                                    // The search runs backward from just before the current match
                                    // over indexLimit characters, so a candidate must lie entirely
                                    // before the current start. In "abcabc", searching "abc" from
                                    // start 3 scans positions 0 to 2 and finds 0.
                                    index = sentenceText.LastIndexOf(searchText, indexLimit - 1, indexLimit, System.StringComparison.CurrentCulture);
                                    if (index < 0)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        var matchLocation = new MatchTextLocation()
                                        {
                                            SentenceIndex = i,
                                            StartPosition = index,
                                            Length = searchText.Length
                                        };
                                        return matchLocation;
                                    }
                                }
                            }
                            else
                            {
                                {
                                    // Earlier sentences are searched in full, taking the last
                                    // occurrence in each.
                                    var index = sentenceText.LastIndexOf(searchText, System.StringComparison.CurrentCulture);
                                    if (index >= 0)
                                    {
                                        var matchLocation = new MatchTextLocation()
                                        {
                                            SentenceIndex = i,
                                            StartPosition = index,
                                            Length = searchText.Length
                                        };
                                        return matchLocation;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (CurrentMatchSearchLocation is null)
                    {
                        for (int i = 0; i < sentences.Count; i++)
                        {
                            var index = sentences[i].Text.IndexOf(searchText, System.StringComparison.CurrentCulture);
                            if (index >= 0)
                            {
                                var matchLocation = new MatchTextLocation()
                                {
                                    SentenceIndex = i,
                                    StartPosition = index,
                                    Length = searchText.Length
                                };
                                return matchLocation;
                            }
                        }
                    }
                    else
                    {
                        int originalSentenceIndex = CurrentMatchSearchLocation.SentenceIndex;
                        for (int i = originalSentenceIndex; i < sentences.Count; i++)
                        {
                            string sentenceText = sentences[i].Text;
                            if (i == originalSentenceIndex)
                            {
                                // A forward search resumes right after the current match's end. In
                                // "abcabc", a match at 0 with length 3 resumes at 3 and finds the
                                // second "abc". Overlapping hits are skipped: in "aaa", searching
                                // "aa" finds only 0.
                                int indexStart = CurrentMatchSearchLocation.StartPosition + CurrentMatchSearchLocation.Length;
                                // When the match ends at or past the sentence's end, the search
                                // moves on to the next sentence.
                                if (indexStart >= sentenceText.Length)
                                {
                                    continue;
                                }
                                else
                                {
                                    int index = sentenceText.Length - 1;

                                    index = sentenceText.IndexOf(searchText, indexStart, System.StringComparison.CurrentCulture);
                                    if (index < 0)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        var matchLocation = new MatchTextLocation()
                                        {
                                            SentenceIndex = i,
                                            StartPosition = index,
                                            Length = searchText.Length
                                        };
                                        return matchLocation;
                                    }
                                }
                            }
                            else
                            {
                                {
                                    // Later sentences are searched from their beginning, taking
                                    // the first occurrence in each.
                                    var index = sentenceText.IndexOf(searchText, System.StringComparison.CurrentCulture);
                                    if (index >= 0)
                                    {
                                        var matchLocation = new MatchTextLocation()
                                        {
                                            SentenceIndex = i,
                                            StartPosition = index,
                                            Length = searchText.Length
                                        };
                                        return matchLocation;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the first and last matches in the whole transcript, independent of the current
        /// match. The backward scan stops at the first match's sentence, so when there is one match
        /// both entries describe the same spot, as two separate objects. Empty search text or no
        /// hit returns two nulls.
        /// </summary>
        public (MatchTextLocation, MatchTextLocation) FindFirstAndLastMatch()
        {
            string searchText = SearchText;
            if (String.IsNullOrEmpty(searchText))
            {
                return (null, null);
            }

            MatchTextLocation firstMatch = null;
            MatchTextLocation lastMatch = null;
            int firstSentenceIndex = -1;

            for (int i = 0; i < Transcript.DetailData.Sentences.Count; i++)
            {
                var index = Transcript.DetailData.Sentences[i].Text.IndexOf(searchText, System.StringComparison.CurrentCulture);
                if (index >= 0)
                {
                    firstMatch = new MatchTextLocation()
                    {
                        SentenceIndex = i,
                        StartPosition = index,
                        Length = searchText.Length
                    };
                    firstSentenceIndex = i;
                    break;
                }
            }

            if (firstMatch is null)
            {
                return (null, null);
            }

            // LastIndexOf takes the final occurrence inside the last sentence that contains the
            // text.
            for (int i = Transcript.DetailData.Sentences.Count - 1; i >= firstSentenceIndex; i--)
            {
                var index = Transcript.DetailData.Sentences[i].Text.LastIndexOf(searchText, System.StringComparison.CurrentCulture);
                if (index >= 0)
                {
                    lastMatch = new MatchTextLocation()
                    {
                        SentenceIndex = i,
                        StartPosition = index,
                        Length = searchText.Length
                    };
                    break;
                }
            }

            return (firstMatch, lastMatch);
        }

        /// <summary>
        /// The messenger invokes recipients on the sender's thread, so transcriber shutdown is
        /// queued onto this page's dispatcher.
        /// </summary>
        public void Receive(LogoutMessage message)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                OnStopTranscriber();
            });
        }

        /// <summary>
        /// Playback is stopped before the transcriber, and both calls run in one dispatcher
        /// callback.
        /// </summary>
        public void Receive(TranscriptRecordStopMessage message)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                DoStopPlay();
                OnStopTranscriber();
            });
        }

        /// <summary>
        /// The selected language entries get localized titles again. Change notifications then make
        /// bindings re-read the label, title and status properties in the new UI language.
        /// </summary>
        public void Receive(UiLanguageChangedMessage message)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                MyLanguageHelper.LanguageInfoTitleLocalization(SelectedTranslateLanguageInfo);

                MyLanguageHelper.LanguageInfoTitleLocalization(SelectedSummaryTranslateLanguageInfo);
                OnPropertyChanged(nameof(SelectedSummaryTemplateItem));
                OnPropertyChanged(nameof(VisualizeButtonLabel));
                OnPropertyChanged(nameof(VisualizeGeneratingTitle));

                OnPropertyChanged(nameof(IsSttDisconnectedUnexpectedly));
                OnPropertyChanged(nameof(IsVolumeNotEnough));
            });
        }
        #endregion

        /// <summary>
        /// Produces the transcript summary, optionally generating a title first. Each early exit
        /// reports the summary as unavailable to the auto-export coordinator, except when the
        /// points request fails. On success the parsed summary, recommended templates and summary
        /// locale are stored and saved.
        /// </summary>
        private async Task DoGptSummarize(bool shouldGenerateTitle = false, bool isChargeable = true)
        {
            if (!App.IsUserContextReady)
            {
                MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                return;
            }

            if (!MyLibraryService.SharedLibrary.Transcripts.Contains(this.Transcript))
            {
                MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                return;
            }

            (string allTranscribeText, string mostTextLocale) = Transcript.DetailData.JoinSentencesTextWithMostLocale("\r\n");
            int length = allTranscribeText.Length;
            // Transcripts of 50 characters or fewer are not summarized; 51 characters proceed. The
            // same length also sizes the points request.
            if (length <= 50)
            {
                MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                return;
            }

            // Points are requested only for chargeable runs; a refusal returns without notifying
            // the auto-export coordinator.
            if (isChargeable && !(await RequestSummaryDeductionPoints(length)))
            {
                return;
            }

            // The previous summary is cleared only after all gates pass, so a rejected run leaves
            // the old text visible.
            this.SummaryText = "";

            var locale = mostTextLocale;
            var responseLanguage = string.Empty;

            // 依使用者設定決定語言
            if (MyAppSettings.AutoTitleSummaryLanguageType == Core.Enums.AutoTitleSummaryLanguageType.TranscriptMajor &&
                !string.IsNullOrWhiteSpace(mostTextLocale))
            {
                var languageInfoT = MyLanguageHelper.GetLanguageInfo(mostTextLocale);
                responseLanguage = languageInfoT.englishTitle;
            }

            if (string.IsNullOrWhiteSpace(responseLanguage))
            {
                var uiCultureInfoT = new System.Globalization.CultureInfo(MyAppSettings.UiLanguage);
                var validCultureT = MyLanguageHelper.GetValidCulture(uiCultureInfoT);
                responseLanguage = MyLanguageHelper.GetCultureText(validCultureT);
                locale = uiCultureInfoT.Name;
            }

            // Both services are looked up once and passed through to the title call and the
            // summary call.
            DormetroStone? dormetroStone = App.GetService<DormetroStone>();
            PelbenorPromptCollection pelbenorPromptCollection = App.GetService<PelbenorPromptCollection>();

            if (shouldGenerateTitle)
            {
                try
                {
                    await PelbenorLlm.GenerateTitleAsync(
                    allTranscribeText,
                    responseLanguage,
                    MyPelbenorPlanEngine.GetLlmTypeForGenerateTitle(),
                    (response, isSucceeded, isFinished) =>
                    {
                        if (isSucceeded)
                        {
                            // A missing should_replace counts as false and a missing
                            // generated_title as empty, so only an explicit true with a non-empty
                            // title renames the transcript.
                            JsonObject jsonObject = JsonNode.Parse(response).AsObject();
                            var shouldReplace = ((bool?)jsonObject["should_replace"]).GetValueOrDefault();
                            var generatedTitle = (string?)jsonObject["generated_title"] ?? "";
                            if (shouldReplace)
                            {
                                // The title change is made on the first window's dispatcher queue;
                                // with no window open, the title is dropped silently.
                                var main = WinUIEx.WindowEx.AllWindows.FirstOrDefault();
                                main?.DispatcherQueue.TryEnqueue(() =>
                                {
                                    try
                                    {
                                        if (!String.IsNullOrEmpty(generatedTitle))
                                        {
                                            this.Transcript.Title = generatedTitle;
                                            WeakReferenceMessenger.Default.Send(new UpdateTranscriptDetailDataMessage(this.Transcript));
                                        }
                                        else
                                        {
                                            Logger.Info("GenerateTitle success but generatedTitle is empty");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Error(ex, "TranscriptRecordPageViewModel GenerateTitle dispatcher enqueue");
                                    }
                                });
                            }
                        }
                    },
                    dormetroStone,
                    pelbenorPromptCollection,
                    App.UserContextCancellationToken);
                }
                catch (OperationCanceledException)
                {
                    MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                    return;
                }

                // The user context can end while the title call is awaited, so it is checked again
                // before summarizing.
                if (!App.IsUserContextReady)
                {
                    MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                    return;
                }
            }

            IsSummarizing = true;
            StringBuilder responsingText = new StringBuilder();
            StringBuilder confirmedText = new StringBuilder();

            // A missing template service or a prompt that fails to load resets IsSummarizing
            // before reporting unavailability.
            var summaryTemplateService = App.TryGetService<ISummaryTemplateService>();
            if (summaryTemplateService == null)
            {
                IsSummarizing = false;
                MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                return;
            }

            string prompt;
            try
            {
                prompt = await summaryTemplateService.GetPromptTemplateAsync(SelectedSummaryTemplateItem);
            }
            catch (Exception ex)
            {
                App.LogException(ex, "DoGptSummarize");
                IsSummarizing = false;
                MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                return;
            }

            var promptTypes = VisualModeMappings.AllPromptTypeNames();
            try
            {
                // Successful chunks are added to confirmedText and the whole accumulated text is
                // shown. A failed chunk is shown after the confirmed text but not kept, so the
                // next successful chunk replaces it on screen.
                ILlmService.ResultHandler summarizeResultHandler = (response, isSucceeded, isFinished) =>
                {
                    if (isSucceeded)
                    {
                        if (response != null)
                        {
                            confirmedText.Append(response);
                            SummaryText = confirmedText.ToString();
                        }
                    }
                    else
                    {
                        SummaryText = confirmedText.ToString() + response;
                    }
                };

                var finishedArgs = await PelbenorLlm.GenerateEnhancedSummarizeAsync(
                    allTranscribeText,
                    responseLanguage,
                    prompt,
                    promptTypes,
                    MyPelbenorPlanEngine.GetLlmType(),
                    summarizeResultHandler,
                    dormetroStone,
                    pelbenorPromptCollection,
                    App.UserContextCancellationToken,
                    true
                );
                // IsSummarizing is cleared as soon as the call returns, before its result is
                // inspected.
                IsSummarizing = false;
                if (finishedArgs.IsSuccess is false)
                {
                    // On failure, the completion info string is passed as a successful chunk, so
                    // it is appended to the confirmed text and shown in the summary area.
                    summarizeResultHandler(GetLlmServiceCompleteInfoString(finishedArgs), true, true);
                    MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                    return;
                }

                // The finished summary is stored and saved, and auto export is told it is ready.
                string confirmedSnapshot = confirmedText.ToString();
                // The final summary and recommended templates are both parsed from the same
                // snapshot of confirmed text; the displayed text is then replaced by the parsed
                // summary.
                Transcript.DetailData.Summary = SummaryResponseParser.ExtractSummary(confirmedSnapshot, isFinished: true);
                Transcript.DetailData.RecommendedTemplates = SummaryResponseParser.ExtractRecommendedTemplates(confirmedSnapshot);
                Transcript.SummaryLocale = locale;
                SummaryText = Transcript.DetailData.Summary;
                UpdateTranscriptDetailData();
                MyAutoExportCoordinator.NoteSummaryComplete(Transcript.Uuid);

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation through the user-context token resets the progress flag and reports
                // the summary as unavailable.
                IsSummarizing = false;
                MyAutoExportCoordinator.NoteSummaryUnavailable(Transcript.Uuid);
                return;
            }
        }
    }
}
