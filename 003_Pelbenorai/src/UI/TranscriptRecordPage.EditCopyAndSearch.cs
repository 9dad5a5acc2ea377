/*
 * Code-behind for the transcript record page that handles copying, inline editing, search
 * highlighting and the read-aloud (TTS/RTI) options menu. Copy handlers read text from a TextBox,
 * a RichEditBox or the summary viewer, turn the controls' bare '\r' line breaks into
 * Environment.NewLine, pass the text through StringExtension.InsertCopyFromPelbenorIfNeeded, put
 * it on the clipboard and may show a toast. Edit handlers write text back to the bound Sentence or
 * to the ViewModel's summary text, and search handlers move the ViewModel's current match and
 * repaint highlight colours in the rich edit documents. The _suppressSummaryEditorSync flag stops
 * summary text that the code pushes into the editor from being echoed back to the ViewModel. The
 * TTS menu is rebuilt from the ViewModel and transcript settings each time it opens.
 */
namespace Pelbenor.ai.UI;

using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using NAudio.Wave;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;
using Pelbenor.ai.UI.FeaturePages;
using Windows.Storage;
using System.Diagnostics.CodeAnalysis;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Models;

[SuppressMessage("", "CS1591")]
public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
{
    /// <summary>
    /// Turns off always-on-top in two places, the shared subtitles view model and the subtitles
    /// window if one exists, so both agree after unpinning.
    /// </summary>
    private void BtnUnpin_Click(object sender, RoutedEventArgs e)
    {
        App.SharedSubtitlesPageViewModel.IsAlwaysOnTop = false;
        var subtitlesWindow = FeaturePages.SubtitlesWindow.Instance;
        if (subtitlesWindow is not null)
            subtitlesWindow.IsAlwaysOnTop = false;
    }

    /// <summary>
    /// XAML binding converter: the unpin button shows only while the subtitles are pinned on top.
    /// </summary>
    private Visibility BtnUnpin_Visibility(bool isAlwaysOnTop) => isAlwaysOnTop ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// TTS counts as available for any bidirectional translation, whatever SupportAzureTTS says;
    /// for other languages the Azure TTS flag decides.
    /// </summary>
    private bool IsEnableTts(Pelbenor.ai.Languages.LanguageInfo languageInfo)
    {
        if (languageInfo.IsBidirectionalTranslation())
            return true;

        return languageInfo.SupportAzureTTS;
    }

    /// <summary>
    /// Gives the TTS button's visibility; the result is always the opposite of
    /// RtiDisabled_Visibility, so exactly one of the button and the disabled image is shown. A null
    /// language hides the button.
    /// </summary>
    private Visibility RtiEnable_Visibility(Pelbenor.ai.Languages.LanguageInfo languageInfo)
    {
        if (languageInfo is null)
            return Visibility.Collapsed;

        if (!IsEnableTts(languageInfo))
            return Visibility.Collapsed;

        return Visibility.Visible;
    }

    /// <summary>
    /// A null language or one without TTS shows the disabled image in place of the button.
    /// </summary>
    private Visibility RtiDisabled_Visibility(Pelbenor.ai.Languages.LanguageInfo languageInfo)
    {
        if (languageInfo is null)
            return Visibility.Visible;

        if (!IsEnableTts(languageInfo))
            return Visibility.Visible;

        return Visibility.Collapsed;
    }

    /// <summary>
    /// RTI controls show only when all three hold: RTI is allowed, a transcription is running and
    /// the source is not an imported file.
    /// </summary>
    private Visibility Rti_Visibility(bool canUseRTI, bool isTranscribing, bool isImportFile)
    {
        if (!canUseRTI || !isTranscribing || isImportFile)
            return Visibility.Collapsed;

        return Visibility.Visible;
    }

    /// <summary>
    /// If RTI is already on when the page loads, the RTI alert opens first. The TTS button states
    /// are then set in a queued dispatcher callback, so they are computed after the current load
    /// work has finished.
    /// </summary>
    private void ThisPage_Loaded(object sender, RoutedEventArgs e)
    {
        if (ViewModel.IsEnableRTI)
        {
            OpenRTIAlert();
        }

        MyDispatcherQueue.TryEnqueue(() =>
        {
            TtsButton.Visibility = RtiEnable_Visibility(ViewModel.SelectedTranslateLanguageInfo);
            TtsDisabledImage.Visibility = RtiDisabled_Visibility(ViewModel.SelectedTranslateLanguageInfo);
        });
    }

    /// <summary>
    /// While transcribing, jumps to the newest sentence. Otherwise clears the user-scrolling flag
    /// and stamps LastAutoScrollTime so automatic following resumes, then selects and reveals the
    /// sentence currently being played, if there is one.
    /// </summary>
    private void AimButton_Click(object sender, RoutedEventArgs e)
    {
        if (ViewModel.Transcript.IsTranscribing)
        {
            if (MySentencesView.Items.Count > 0)
            {
                MySentencesView.ScrollIntoView(MySentencesView.Items.Last());
            }
        }
        else
        {
            ViewModel.IsUserScrolling = false;
            LastAutoScrollTime = DateTime.Now;
            //scroll to the current playback sentence
            var playbackSentence = ViewModel.CurrentPlaybackSentence;
            if (playbackSentence is not null)
            {
                ViewModel.SelectedSentence = playbackSentence;
                MySentencesView.ScrollIntoView(playbackSentence);
            }
        }
    }

    /// <summary>
    /// Enter ends editing by releasing focus, which makes the box's LostFocus handler commit the
    /// text.
    /// </summary>
    private void TextBox_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key == Windows.System.VirtualKey.Enter)
        {
            ReleaseControlFocus();
        }
    }

    /// <summary>
    /// Replaces the default copy only when there is a selection; with nothing selected, Handled
    /// stays false and the TextBox goes on with its own copy.
    /// </summary>
    private void TextBox_CopyingToClipboard(TextBox sender, TextControlCopyingToClipboardEventArgs args)
    {
        var text = sender.SelectedText;
        if (text.Length > 0)
        {
            Windows.ApplicationModel.DataTransfer.DataPackage dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
            text = StringExtension.InsertCopyFromPelbenorIfNeeded(text);
            dataPackage.SetText(text);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// With a selection, copies just the selection and shows the "selected content" toast; with no
    /// selection, copies the whole note and shows the "note copied" toast. bToast records which
    /// case applies, so the toast text can be chosen after text has been replaced.
    /// </summary>
    private async void NoteTextBox_CopyingToClipboard(TextBox sender, TextControlCopyingToClipboardEventArgs args)
    {
        String text = sender.SelectedText;
        var bToast = text.Length > 0;
        if (!bToast)
        {
            // The TextBox keeps line breaks as '\r', so "a\rb" becomes "a\r\nb" on Windows before
            // it goes to the clipboard.
            text = sender.Text.Replace("\r", Environment.NewLine);
        }

        if (text.Length > 0)
        {
            Windows.ApplicationModel.DataTransfer.DataPackage dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
            dataPackage.SetText(StringExtension.InsertCopyFromPelbenorIfNeeded(text));
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
            args.Handled = true;

            var message = bToast ? ViewModel.MyLanguageHelper.Selected_content_copied_to_clipboard_ : ViewModel.MyLanguageHelper.Note_copied_to_clipboard_;
            await ShowCopyToastAsync(CopyAllNoteToast, message);
        }
    }

    /// <summary>
    /// A RichEditBox selection can end with the paragraph mark '\r'. That mark is trimmed first so
    /// the copy has no trailing blank line, and the remaining '\r' breaks become
    /// Environment.NewLine. An empty result leaves the default copy to run.
    /// </summary>
    private void RichEditBox_CopyingToClipboard(RichEditBox sender, TextControlCopyingToClipboardEventArgs args)
    {
        sender.Document.Selection.GetText(TextGetOptions.None, out string text);
        text = text.TrimEnd('\r');
        text = text.Replace("\r", Environment.NewLine);

        if (!string.IsNullOrEmpty(text))
        {
            Windows.ApplicationModel.DataTransfer.DataPackage dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
            text = StringExtension.InsertCopyFromPelbenorIfNeeded(text);
            dataPackage.SetText(text);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// Copies the summary editor's selection, or the whole summary when nothing is selected, and
    /// reports which case applied through message. Returns false with message null when there is
    /// nothing to copy. A selection made only of '\r' counts as no selection once it is trimmed, so
    /// the whole text is copied.
    /// </summary>
    private bool CopySummaryEditTextToClipboard(out string? message)
    {
        message = null;

        MySummaryEditRichEditBox.Document.Selection.GetText(TextGetOptions.None, out var selectedText);
        selectedText = selectedText.TrimEnd('\r');

        var isSelection = !string.IsNullOrEmpty(selectedText);

        string text;
        if (isSelection)
        {
            text = selectedText;
        }
        else
        {
            // The full document text ends with the editor's final paragraph mark, which is trimmed
            // here just as the selection was.
            MySummaryEditRichEditBox.Document.GetText(TextGetOptions.None, out var allText);
            text = allText;
            text = text.TrimEnd('\r');
        }

        text = text.Replace("\r", Environment.NewLine);

        if (String.IsNullOrEmpty(text))
            return false;

        Windows.ApplicationModel.DataTransfer.DataPackage dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
        dataPackage.SetText(StringExtension.InsertCopyFromPelbenorIfNeeded(text));
        Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
        message = isSelection ? ViewModel.MyLanguageHelper.Selected_content_copied_to_clipboard_ : ViewModel.MyLanguageHelper.Summary_copied_to_clipboard_;
        return true;
    }

    /// <summary>
    /// Handled is set only when something was copied; if the summary is empty the editor's own copy
    /// behaviour still runs.
    /// </summary>
    private async void MySummaryEditRichEditBox_CopyingToClipboard(RichEditBox sender, TextControlCopyingToClipboardEventArgs args)
    {
        if (CopySummaryEditTextToClipboard(out var message))
        {
            args.Handled = true;
            await ShowCopyToastAsync(CopySummaryEditToast, message);
        }
    }

    /// <summary>
    /// Passes true to the viewer's copy call. The toast is shown later by
    /// MyMarkdownViewerUserControl_CopyCompleted, once the viewer reports whether it copied a
    /// selection or everything.
    /// </summary>
    private async void CopySummaryTextButton_Click(object sender, RoutedEventArgs e)
    {
        await MyMarkdownViewerUserControl.CopySelectedOrAllAsync(true);
    }

    private async void MyMarkdownViewerUserControl_CopyCompleted(object? sender, CopyCompletedEventArgs e)
    {
        var message = e.IsSelection ? ViewModel.MyLanguageHelper.Selected_content_copied_to_clipboard_ : ViewModel.MyLanguageHelper.Summary_copied_to_clipboard_;
        await ShowCopyToastAsync(CopyAllSummaryToast, message);
    }

    /// <summary>
    /// The toast is shown right after the command runs, with no check on its result.
    /// </summary>
    private async void CopyTranscriptTextButton_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.CopyAllTranscriptTextButtonCommand.Execute(null);
        await ShowCopyToastAsync(CopyAllTranscriptToast, ViewModel.MyLanguageHelper.Transcript_copied_to_clipboard_);
    }

    private async void CopyNoteTextButton_Click(object sender, RoutedEventArgs e)
    {
        await CopyAllNoteTextToClipboardAsync();
    }

    /// <summary>
    /// Copies the whole note. The box is also focused and all of its text selected, so the user
    /// sees what was copied. The text is read before focusing, and the focus and selection happen
    /// even when the note is empty.
    /// </summary>
    private async Task CopyAllNoteTextToClipboardAsync()
    {
        String text = MyNoteTextBox.Text.Replace("\r", Environment.NewLine);
        MyNoteTextBox.Focus(FocusState.Pointer);
        MyNoteTextBox.SelectAll();
        if (text.Length > 0)
        {
            Windows.ApplicationModel.DataTransfer.DataPackage dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
            text = StringExtension.InsertCopyFromPelbenorIfNeeded(text);
            dataPackage.SetText(text);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
            await ShowCopyToastAsync(CopyAllNoteToast, ViewModel.MyLanguageHelper.Note_copied_to_clipboard_);
        }
    }

    /// <summary>
    /// Commits an edited sentence when its editor loses focus. It first checks whether this
    /// sentence holds the current search match, since the highlight has to be painted again after
    /// the edit. Empty text is refused: the box is reset to the sentence's stored text and the
    /// model stays unchanged.
    /// </summary>
    private void SentenceRichEditBox_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is RichEditBox textBox)
        {
            if (textBox.DataContext is Sentence current)
            {
                var isFindSearch = false;
                var searchLocation = ViewModel.CurrentMatchSearchLocation;
                if (searchLocation is not null)
                {
                    // A negative SentenceIndex means there is no match in the transcript;
                    // otherwise the index is used directly into the Sentences list.
                    var index = searchLocation.SentenceIndex;
                    if (index >= 0)
                    {
                        var sentences = ViewModel.Transcript.DetailData.Sentences;
                        if (current == sentences[index])
                            isFindSearch = true;
                    }
                }

                textBox.Document.GetText(TextGetOptions.None, out string text);
                // The rich edit document ends with '\r', so it is trimmed before comparing;
                // without this, every focus loss would look like an edit.
                text = text.TrimEnd('\r');

                if (!text.Equals(current.Text))
                {
                    if (text.Length == 0)
                        textBox.Document.SetText(TextSetOptions.None, current.Text);
                    else
                    {
                        current.Text = text;
                        ViewModel.OnSentenceTextChanged(current);
                    }
                }

                if (ViewModel.IsShowSearchOption && isFindSearch)
                    OnHighlightMatchText(ViewModel.CurrentMatchSearchLocation);
            }
        }
    }

    /// <summary>
    /// Commits an edited translation the same way as sentence text: empty input puts back the
    /// stored translation, other changed input updates TranslatedText, stores it under the
    /// transcript's translate locale ("" when that is null) and notifies the ViewModel.
    /// </summary>
    private void TranslationTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            if (textBox.DataContext is Sentence current)
            {
                if (!textBox.Text.Equals(current.TranslatedText))
                {
                    if (textBox.Text.Length == 0)
                        textBox.Text = current.TranslatedText;
                    else
                    {
                        current.TranslatedText = textBox.Text;
                        current.SetTranslation(ViewModel.Transcript.TranslateLocale ?? "", textBox.Text);
                        ViewModel.OnSentenceTranslateTextChanged(current);
                    }
                }
            }
        }
    }

    private void TranslationTextBox_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key == Windows.System.VirtualKey.Enter)
        {
            ReleaseControlFocus();
        }
    }

    /// <summary>
    /// Re-runs the transcript search whenever the query changes. The previous match's sentence
    /// index is saved before FindFirstMatchTextLocation replaces it, so that sentence's old
    /// highlight can be reset; the new first match is then highlighted and scrolled into view. Any
    /// negative previous index becomes -1.
    /// </summary>
    private void SearchText_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        var index = -1;
        if (ViewModel.CurrentMatchSearchLocation is not null)
        {
            index = ViewModel.CurrentMatchSearchLocation.SentenceIndex;
            if (index < 0)
                index = -1;
        }

        ViewModel.FindFirstMatchTextLocation();
        OnUpdatePrevAndNextSearchButton();
        OnResetSentenceIndexHighlight(index);
        OnHighlightMatchText(ViewModel.CurrentMatchSearchLocation);

        if (ViewModel.CurrentMatchSearchLocation is not null)
        {
            index = ViewModel.CurrentMatchSearchLocation.SentenceIndex;
            if (index >= 0)
            {
                var sentences = ViewModel.Transcript.DetailData.Sentences;
                MySentencesView.ScrollIntoView(sentences[index]);
            }
        }

        OnUpdateReplaceButtonState();
    }

    /// <summary>
    /// List containers are reused, so each time a box gets a new Sentence its document is reloaded
    /// from that sentence. Removing the handler before adding it keeps a single subscription when
    /// the same sentence is bound again. Undo history is cleared so undo cannot bring back another
    /// sentence's text.
    /// </summary>
    private void SentenceRichEditBox_DataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
    {
        var richEditBox = (RichEditBox)sender;
        if (richEditBox.DataContext is Sentence current)
        {
            current.PropertyChanged -= Sentence_PropertyChanged;

            richEditBox.Document.SetText(TextSetOptions.None, current.Text);

            current.PropertyChanged += Sentence_PropertyChanged;
            richEditBox.TextDocument.ClearUndoRedoHistory();

            // A newly shown sentence may be the first that matches the current query, so a missing
            // match is searched for again and the search buttons are refreshed.
            if (!string.IsNullOrEmpty(current.Text))
            {
                if (ViewModel.CurrentMatchSearchLocation is null)
                {
                    ViewModel.FindFirstMatchTextLocation();
                    if (ViewModel.CurrentMatchSearchLocation is not null)
                        OnHighlightMatchText(ViewModel.CurrentMatchSearchLocation);
                }

                OnUpdatePrevAndNextSearchButton();
                OnUpdateReplaceButtonState();
            }
        }
    }

    /// <summary>
    /// Pushes Text changes made on the model side, for example by replace, into the sentence's
    /// editor when one is found for it; a null lookup, such as a sentence with no editor on screen,
    /// is skipped. It then repeats the search refresh that DataContextChanged does.
    /// </summary>
    private void Sentence_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        var sentence = sender as Sentence;
        if (sentence is not null)
        {
            if (e.PropertyName == nameof(Sentence.Text))
            {
                var textBox = FindRichEditBoxForSentence(sentence);
                if (textBox != null)
                {
                    textBox.Document.SetText(TextSetOptions.None, sentence.Text);
                    if (!string.IsNullOrEmpty(sentence.Text))
                    {
                        if (ViewModel.CurrentMatchSearchLocation is null)
                        {
                            ViewModel.FindFirstMatchTextLocation();
                            if (ViewModel.CurrentMatchSearchLocation is not null)
                                OnHighlightMatchText(ViewModel.CurrentMatchSearchLocation);
                        }

                        OnUpdatePrevAndNextSearchButton();
                        OnUpdateReplaceButtonState();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any selection change in a sentence editor paints the whole document, from 0 to MaxUnitCount,
    /// back to its default colours, which clears search highlights once the user starts selecting.
    /// </summary>
    private void MyRichEditBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
        if (sender is RichEditBox richEditBox)
        {
            if (richEditBox.DataContext is Sentence)
            {
                var richEditTextDocument = richEditBox.Document;
                var backgroundColor = richEditTextDocument.GetDefaultCharacterFormat().BackgroundColor;
                var foregroundColor = richEditTextDocument.GetDefaultCharacterFormat().ForegroundColor;

                var range = richEditTextDocument.GetRange(0, TextConstants.MaxUnitCount);
                range.CharacterFormat.BackgroundColor = backgroundColor;
                range.CharacterFormat.ForegroundColor = foregroundColor;
            }
        }
    }

    private void ReplaceTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        OnUpdateReplaceButtonState();
    }

    /// <summary>
    /// Loads text into the summary editor with the sync flag raised, so its TextChanged handler
    /// does not write the same text back to the ViewModel. The finally block lowers the flag even
    /// if SetText throws. Undo history is cleared because this is a fresh load; a null text becomes
    /// empty.
    /// </summary>
    public void OnInitializeSummaryRichEditBox(string text)
    {
        if (MySummaryEditRichEditBox == null)
            return;

        _suppressSummaryEditorSync = true;
        try
        {
            MySummaryEditRichEditBox.Document.SetText(TextSetOptions.None, text ?? string.Empty);
            MySummaryEditRichEditBox.TextDocument.ClearUndoRedoHistory();
        }
        finally
        {
            _suppressSummaryEditorSync = false;
        }
    }

    /// <summary>
    /// Like OnInitializeSummaryRichEditBox but keeps the undo history, for replacing the content of
    /// an editor that is already loaded.
    /// </summary>
    public void OnUpdateSummaryRichEditBoxContent(string text)
    {
        if (MySummaryEditRichEditBox == null)
            return;

        _suppressSummaryEditorSync = true;
        try
        {
            MySummaryEditRichEditBox.Document.SetText(TextSetOptions.None, text ?? string.Empty);
        }
        finally
        {
            _suppressSummaryEditorSync = false;
        }
    }

    /// <summary>
    /// Marks the summary characters from start to start + length, for example start 10 and length 4
    /// covers 10 to 14, and scrolls them into view. A negative start or a length of zero or less is
    /// ignored.
    /// </summary>
    public void OnHighlightSummaryMatch(int start, int length)
    {
        if (MySummaryEditRichEditBox == null)
            return;

        if (start < 0 || length <= 0)
            return;

        var range = MySummaryEditRichEditBox.Document.GetRange(start, start + length);
        var backgroundColor = Windows.UI.Color.FromArgb(255, 0x74, 0xBA, 0x00);
        range.CharacterFormat.BackgroundColor = backgroundColor;
        range.CharacterFormat.ForegroundColor = Microsoft.UI.Colors.White;
        range.ScrollIntoView(PointOptions.None);
    }

    /// <summary>
    /// Paints the whole summary back to the document's default colours;
    /// SummarySearchText_TextChanged calls this before marking a new match.
    /// </summary>
    public void OnResetSummaryMatchHighlight()
    {
        if (MySummaryEditRichEditBox == null)
            return;

        var richEditTextDocument = MySummaryEditRichEditBox.Document;
        var backgroundColor = richEditTextDocument.GetDefaultCharacterFormat().BackgroundColor;
        var foregroundColor = richEditTextDocument.GetDefaultCharacterFormat().ForegroundColor;
        var range = richEditTextDocument.GetRange(0, TextConstants.MaxUnitCount);
        range.CharacterFormat.BackgroundColor = backgroundColor;
        range.CharacterFormat.ForegroundColor = foregroundColor;
    }

    public void OnSetSummarySearchBoxFocus()
    {
        SummarySearchReplaceBar?.FocusSearchBox();
    }

    /// <summary>
    /// Sends user edits of the summary back to ViewModel.SummaryEditText, ignoring changes this
    /// code makes while _suppressSummaryEditorSync is raised. Hidden text is left out and the
    /// trailing '\r' is trimmed, and the property is set only when the text differs, which avoids
    /// extra change notifications.
    /// </summary>
    private void MySummaryEditRichEditBox_TextChanged(object sender, RoutedEventArgs e)
    {
        if (_suppressSummaryEditorSync)
            return;

        if (MySummaryEditRichEditBox == null)
            return;

        MySummaryEditRichEditBox.Document.GetText(TextGetOptions.NoHidden, out var text);
        text = text.TrimEnd('\r');

        if (ViewModel.SummaryEditText != text)
            ViewModel.SummaryEditText = text;
    }

    /// <summary>
    /// Finds the first match in the summary using a current-culture comparison. For example,
    /// searching "beta" in "alpha beta" gives start 6 and marks 6 to 10. An empty query, empty
    /// summary or no match stores -1, which is then passed to the search button state update.
    /// Nothing happens while the summary search bar is hidden.
    /// </summary>
    private void SummarySearchText_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        if (!ViewModel.IsShowSummarySearchOption)
            return;

        OnResetSummaryMatchHighlight();

        var searchText = ViewModel.SummarySearchText;
        var summaryText = ViewModel.SummaryEditText;
        if (string.IsNullOrEmpty(searchText) || string.IsNullOrEmpty(summaryText))
        {
            ViewModel.CurrentSummaryMatchStart = -1;
        }
        else
        {
            ViewModel.CurrentSummaryMatchStart = summaryText.IndexOf(searchText, StringComparison.CurrentCulture);
        }

        ViewModel.UpdateSummarySearchButtonStates();

        if (ViewModel.CurrentSummaryMatchStart >= 0 && !string.IsNullOrEmpty(searchText))
            OnHighlightSummaryMatch(ViewModel.CurrentSummaryMatchStart, searchText.Length);
    }

    private void SummaryReplaceText_TextChanged(object sender, TextChangedEventArgs e)
    {
        ViewModel.UpdateSummarySearchButtonStates();
    }

    /// <summary>
    /// Rebuilds every submenu each time the TTS menu opens, so it reflects the current devices and
    /// settings. The playback-mode submenu shows only when IsIxdeniaPlan returns true.
    /// </summary>
    private void TtsMenuFlyout_Opening(object sender, object e)
    {
        var pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        if (pelbenorPlanEngine.IsIxdeniaPlan())
            Rti_PlaybackModeSubItems.Visibility = Visibility.Visible;
        else
            Rti_PlaybackModeSubItems.Visibility = Visibility.Collapsed;

        UpdateRti_OutputDeviceItems();
        UpdateRti_SpeechRateItems();
        UpdateRti_LanguageItems();
        UpdateRti_PlaybackModeItems();
        UpdateRti_SuppressSttItems();
    }

    /// <summary>
    /// Lists a "Default" entry followed by one entry per speaker, checking the one whose name
    /// equals the transcript's stored RTI device. The stored value for the default entry is the
    /// literal "Default", but it is shown under its localized label.
    /// </summary>
    private void UpdateRti_OutputDeviceItems()
    {
        var subItems = Rti_OutputDeviceFlyoutSubItems;
        var rtiOutputDevice = ViewModel.Transcript.SpeakerForRTI;
        try
        {
            var speakerDevices = AudioDeviceMonitor.Instance.Speakers;
            // With no speakers the old entries are left in place rather than clearing the menu.
            // Any exception is ignored, so the flyout still opens with whatever entries it already
            // had.
            if (speakerDevices.Count > 0)
            {
                subItems.Items.Clear();

                var defaultItem = new ToggleMenuFlyoutItem
                {
                    Text = ViewModel.MyLanguageHelper.Default_,
                    IsChecked =  rtiOutputDevice == "Default"
                };
                defaultItem.Click += OnRti_OutputDeviceItem_Click;
                subItems.Items.Add(defaultItem);

                foreach (var device in speakerDevices)
                {
                    var item = new ToggleMenuFlyoutItem
                    {
                        Text = device.Name,
                        IsChecked = rtiOutputDevice == device.Name
                    };
                    item.Click += OnRti_OutputDeviceItem_Click;
                    subItems.Items.Add(item);
                }
            }
        }
        catch
        {
            //nothing
        }
    }

    /// <summary>
    /// Turns the localized default label back into the stored "Default" value; other entries are
    /// saved by device name.
    /// </summary>
    private void OnRti_OutputDeviceItem_Click(object sender, RoutedEventArgs e)
    {
        var item = (ToggleMenuFlyoutItem)sender;
        var itemText = item.Text;
        if (itemText == ViewModel.MyLanguageHelper.Default_)
            itemText = "Default";
        ViewModel.SetRTIOutputDevice(itemText);
    }

    /// <summary>
    /// Syncs ViewModel.SpeechRate with the stored value and checks the matching item. A stored
    /// number that is not a defined SpeechRate value is replaced by 1 before the cast.
    /// </summary>
    private void UpdateRti_SpeechRateItems()
    {
        var rate = ViewModel.Transcript.SpeechRateForRTI;
        var value = (Enum.IsDefined(typeof(SpeechRate), rate) ? rate : 1);
        ViewModel.SpeechRate = (SpeechRate)value;
        Rti_RateNormalFlyoutItem.IsChecked = ViewModel.SpeechRate == SpeechRate.Normal;
        Rti_RateFastFlyoutItem.IsChecked = ViewModel.SpeechRate == SpeechRate.Fast;
        Rti_RateVeryFastFlyoutItem.IsChecked = ViewModel.SpeechRate == SpeechRate.VeryFast;
    }

    /// <summary>
    /// Any item other than the Fast and VeryFast entries selects Normal.
    /// </summary>
    private void OnRti_SpeechRateItem_Click(object sender, RoutedEventArgs e)
    {
        var item = (ToggleMenuFlyoutItem)sender;
        if (item == Rti_RateFastFlyoutItem)
            ViewModel.SpeechRate = SpeechRate.Fast;
        else if (item == Rti_RateVeryFastFlyoutItem)
            ViewModel.SpeechRate = SpeechRate.VeryFast;
        else
            ViewModel.SpeechRate = SpeechRate.Normal;
    }

    /// <summary>
    /// For a bidirectional translation, offers a bilingual entry tagged with LocaleForBiT plus one
    /// entry for each spoken locale that is set, and shows the submenu. For any other language it
    /// builds one checked entry for the current playback locale and hides the submenu. Each entry's
    /// Tag holds the locale that a click will store.
    /// </summary>
    private void UpdateRti_LanguageItems()
    {
        Rti_LanguageFlyoutSubItems.Items.Clear();
        ToggleMenuFlyoutItem item;
        var locale = "";

        if (ViewModel.SelectedTranslateLanguageInfo.IsBidirectionalTranslation())
        {
            //雙向翻譯
            locale = Pelbenor.ai.Languages.LanguageInfo.LocaleForBiT;
            item = new ToggleMenuFlyoutItem
            {
                Text = MyLanguageHelper.Bilingual_Playback_,
                Tag = locale,
                IsChecked = ViewModel.Transcript.PlaybackLocaleForRTI.Equals(locale)
            };
            item.Click += OnRti_LanguageItem_Click;
            Rti_LanguageFlyoutSubItems.Items.Add(item);

            //語言1
            locale = ViewModel.Transcript.SpokenLocale1;
            if (!string.IsNullOrEmpty(locale))
            {
                item = new ToggleMenuFlyoutItem
                {
                    Text = MyLanguageHelper.GetLanguageInfo(locale).LocalizedTitle,
                    Tag = locale,
                    IsChecked = ViewModel.Transcript.PlaybackLocaleForRTI.Equals(locale)
                };
                item.Click += OnRti_LanguageItem_Click;
                Rti_LanguageFlyoutSubItems.Items.Add(item);
            }

            //語言2
            locale = ViewModel.Transcript.SpokenLocale2;
            if (!string.IsNullOrEmpty(locale))
            {
                item = new ToggleMenuFlyoutItem
                {
                    Text = MyLanguageHelper.GetLanguageInfo(locale).LocalizedTitle,
                    Tag = locale,
                    IsChecked = ViewModel.Transcript.PlaybackLocaleForRTI.Equals(locale)
                };
                item.Click += OnRti_LanguageItem_Click;
                Rti_LanguageFlyoutSubItems.Items.Add(item);
            }

            Rti_LanguageFlyoutSubItems.Visibility = Visibility.Visible;

        }
        else
        {
            //單一語言
            locale = ViewModel.Transcript.PlaybackLocaleForRTI;
            if (!string.IsNullOrEmpty(locale))
            {
                item = new ToggleMenuFlyoutItem
                {
                    Text = MyLanguageHelper.GetLanguageInfo(locale).LocalizedTitle,
                    Tag = locale,
                    IsChecked = ViewModel.Transcript.PlaybackLocaleForRTI.Equals(locale)
                };
                item.Click += OnRti_LanguageItem_Click;
                Rti_LanguageFlyoutSubItems.Items.Add(item);
            }

            Rti_LanguageFlyoutSubItems.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Stores the clicked entry's locale in the transcriber's translation config; nothing is saved
    /// when there is no config.
    /// </summary>
    private void OnRti_LanguageItem_Click(object sender, RoutedEventArgs e)
    {
        var item = (ToggleMenuFlyoutItem)sender;
        var rtiLocale = (string)item.Tag;
        if (ViewModel.Transcript.TranscriberConfig is not null)
            ViewModel.Transcript.TranscriberConfig.TranslationConfig.PlaybackLocaleForRTI = rtiLocale;
    }

    /// <summary>
    /// Mode 0 checks Normal and any other value checks Faster, so exactly one of the two is
    /// checked. The Local entry is hidden every time the menu opens.
    /// </summary>
    private void UpdateRti_PlaybackModeItems()
    {
        var mode = MyDeveloperSettings.TtsRtiPlayerMode;
        Rti_PlaybackModeNormalFlyoutItem.IsChecked = mode == 0;
        Rti_PlaybackModeFasterFlyoutItem.IsChecked = mode != 0;
        Rti_PlaybackModeLocalFlyoutItem.Visibility = Visibility.Collapsed;
    }
}
