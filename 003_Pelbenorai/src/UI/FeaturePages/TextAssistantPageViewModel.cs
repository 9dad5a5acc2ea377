/*
 * Backs a text assistant page that holds editable text and runs three LLM jobs on it (polish,
 * template summary and translation), plus text-to-speech playback and WAV export. Each LLM job
 * runs the view's length check, charges usage through the plan engine, clears the text and streams
 * results back into ContentText on the dispatcher queue. TTS play splits the text into sections of
 * at most 2000 characters and synthesizes each with the Azure Speech SDK. It shifts each section's
 * word boundaries onto one timeline, merges the WAV data and plays it with NAudio, while a timer
 * highlights the current word in a read-only RichEditBox. An atomic running flag with a
 * cancellation source lets at most one play or export run at a time; RunStartTextToSpeechTask is a
 * separate streaming path that does not use that flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using com.dormetro.windows.license.utils;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using CommunityToolkit.WinUI;
using LanguageDetection;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NAudio.Wave;
using NLog;
using QuanoDex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UglyToad.PdfPig;
using WinAppTools.MultiLanguage;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using TelnoVio;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Provider;
using Windows.Storage.Streams;
using Windows.UI;
using ResponseMessage = com.dormetro.windows.license.structs.ResponseMessage;
using HttpErrorStateEnum = com.dormetro.windows.license.enums.HttpErrorStateEnum;

namespace Pelbenor.ai.UI.FeaturePages;

public partial class TextAssistantPageViewModel : BasePageViewModel
{
    /// <summary>
    /// Hides the base class logger with one bound to this class, so log lines from the deduction,
    /// synthesis and playback paths carry this class name.
    /// </summary>
    private static readonly new Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Section length in characters; it is passed as maxSectionSize to the polish and translate LLM
    /// calls and is the split size that SplitArticle uses for TTS sections.
    /// </summary>
    private const int DEFAULT_SECTION_SIZE = 2000;

    // --- Observable Properties for UI Binding ---
    [ObservableProperty]
    private bool _canUseTTS;

    /// <summary>
    /// Character limit that the length display compares against. OnActivated raises it to 80000
    /// when the licence has the string-length capability, and the attributes refresh the counter
    /// and the exceed flag on each change.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(WordCountDisplay))]
    [NotifyPropertyChangedFor(nameof(IsExceedWordCount))]
    private int _maxWordCount = 10000;

    // Properties for Speech Synthesis (TTS) Display
    [ObservableProperty] private string _speechToHeaderText = "";
    /// <summary>
    /// Together these three strings split the spoken text into before, current and after parts for
    /// display; the code here only clears them, or puts the whole text in the footer when playback
    /// starts.
    /// </summary>
    [ObservableProperty] private string _speechToHighlightText = "";
    [ObservableProperty] private string _speechToFooterText = "";
    /// <summary>
    /// Copy of the text being spoken, set when DoTtsPlay starts a new synthesis.
    /// </summary>
    [ObservableProperty] private string _ttsText = "";

    // --- Core Properties ---
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(WordCountDisplay))]
    [NotifyPropertyChangedFor(nameof(IsExceedWordCount))]
    private string _contentText = "";

    [ObservableProperty] private bool _isFlyoutOpen = false;
    [ObservableProperty] private bool _isPolishChecked = false;
    [ObservableProperty] private bool _canReset = false;

    // --- TTS Playback State ---
    [ObservableProperty] private bool _isPlaying = false;
    [ObservableProperty] private bool _isPausing = false;
    /// <summary>
    /// IsPausing marks a paused device while IsPlaying stays true, which lets DoTtsPlay resume
    /// instead of synthesizing again. Every assignment recomputes CanPlay as !IsPlaying ||
    /// IsPausing, so it is true when idle or paused and false while audio runs.
    /// </summary>
    [ObservableProperty] private bool _canPlay = true;
    [ObservableProperty] private bool _processing = false;
    /// <summary>
    /// Processing is true while a job or synthesis is in flight. IsProcessCompletion is false while
    /// an LLM job streams, and the ShouldEnable helpers use it to keep buttons off.
    /// </summary>
    [ObservableProperty] private bool _isProcessCompletion = true;
    /// <summary>
    /// Read by ShouldEnableSummaryButton, which keeps the summary button off until the templates
    /// have loaded.
    /// </summary>
    [ObservableProperty] private bool _isSummaryTemplatesLoaded = false;

    // UI Elements and Timers
    public TextBox? ContentTextBox;
    /// <summary>
    /// Target of word highlighting; MutateTtsDocument lifts its read-only state only while the
    /// document is being changed.
    /// </summary>
    public RichEditBox? TtsRichEditBox;
    private int _ttsRunning; // 0 = idle, 1 = running; guards the entry of TTS play/export
    private CancellationTokenSource? _ttsCancellation; // signals the in-flight TTS task to stop
    /// <summary>
    /// Reader over the merged WAV. It is kept after playback so the highlight timer can read
    /// CurrentTime and DoTtsPlay can seek back to zero to replay cached audio.
    /// </summary>
    private WaveFileReader? waveStream;
    /// <summary>
    /// NAudio output device. Pause and resume act on it, and it must exist for the cached replay
    /// path.
    /// </summary>
    private WaveOutEvent? waveOutEvent;
    /// <summary>
    /// Created on start and set to null on stop, so this field holds at most one ticking timer.
    /// </summary>
    private DispatcherTimer? detectHighLightTimer;
    /// <summary>
    /// Start and length of the word currently coloured. The values -1 and 0 mean nothing is
    /// highlighted, which lets ResetPreviousHighlighting skip its work.
    /// </summary>
    private int previousHighlightStart = -1;

    private int previousHighlightLength;
    /// <summary>
    /// Static, so every instance of this view model shares one list. Entries must stay sorted by
    /// AudioOffset for the binary search in FindClosestWordBoundary; DoTtsPlay clears the list and
    /// appends sections in order, with rising offsets.
    /// </summary>
    private static List<WordBoundaryData> wordBoundaryDataList = new();
    /// <summary>
    /// Text, locale and voice of the last synthesis. DoTtsPlay compares them with a new request to
    /// decide whether the existing audio can be replayed; mSpeechGender holds the voice name that
    /// GetTtsVoice returned.
    /// </summary>
    private string mSpeechText = "";
    private string mSpeechLocale = "";
    private string mSpeechGender = "";

    // Raised when playback of the synthesized audio ends.
    public event EventHandler? PlaybackCompleted;

    // --- Services & Settings ---
    public AppSettings MyAppSettings { get; }
    public PelbenorPlanEngine MyPelbenorPlanEngine { get; }
    public LicenseManager MyLicenseManager { get; }
    /// <summary>
    /// Resolves settings, the plan engine and the licence manager from the app's service locator,
    /// so all three must be registered before the page is created.
    /// </summary>
    public TextAssistantPageViewModel()
    {
        MyAppSettings = App.GetService<AppSettings>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        MyLicenseManager = App.GetService<LicenseManager>();
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Capabilities are read on every activation, so a licence change takes effect the next
        // time the page is shown.
        CanUseTTS = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TextAssistantTTS);
        if (MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TextAssistantStringLengthMax))
        {
            // Raising the limit also refreshes WordCountDisplay and IsExceedWordCount through the
            // property attributes.
            MaxWordCount = 80000;
        }
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        // Stops NAudio playback and cancels any play or export loop. It then resolves the pending
        // streaming-synthesis completion, so StartTextToSpeechAsync stops its synthesizer.
        OnStopButton();
        DoStopTextToSpeech();
    }
    /// <summary>
    /// Counts characters, not words. With 1234 characters and the default limit the display reads
    /// "1234/10000", and IsExceedWordCount turns true at 10001 characters.
    /// </summary>
    public string WordCountDisplay => $"{ContentText.Length}/{MaxWordCount}";
    public bool IsExceedWordCount => ContentText.Length > MaxWordCount;

    // Delegate to check if the text is too long (implemented in the View/parent component)
    public CheckTextTooLongDelegate CheckTextDelegate { get; set; }

    // Delegate to show an alert message (implemented in the View/parent component)
    public ShowAlertMessageDelegate? ShowAlertMessage { get; set; }

    // UI handler for the "Clear" button
    [RelayCommand]
    private async Task OnClearButton()
    {
        // Clears the text box directly; the view must set ContentTextBox before this command runs.
        ContentTextBox.Text = "";
        await Task.CompletedTask;
    }

    // UI handler for the "Polish" button
    [RelayCommand]
    private async Task OnPolishButton()
    {
        await DoGptPolishAsync();
    }

    /// <summary>
    /// UI handler for summary template selection.
    /// Supports built-ins, user-defined, and team templates.
    /// </summary>
    public async Task OnSummaryTemplateSelected(SummaryTemplateItem? templateItem)
    {
        // Folders and empty selections are ignored; only a leaf template leads to a prompt and a
        // summary request.
        if (templateItem == null || templateItem.IsFolder) return;

        var templateService = App.GetService<ISummaryTemplateService>();
        // The service resolves the selected item into prompt text, whatever the item's source, and
        // that text is passed on to the summary job.
        string promptTemplate = await templateService.GetPromptTemplateAsync(templateItem);
        await DoGptSummarizeAsync(promptTemplate);
    }

    // UI handler for the "Pause" button
    [RelayCommand]
    private void OnPauseButton()
    {
        // Pausing needs an output device; before the first playback there is nothing to pause.
        if (waveOutEvent != null)
        {
            // IsPlaying stays true, so the next DoTtsPlay resumes this device. The highlight timer
            // stops, so the coloured word stays at the paused position.
            IsPausing = true;
            CanPlay = !IsPlaying || IsPausing;
            waveOutEvent.Pause();
            StopHighLightWordTimer();
        }
    }

    // UI handler for the "Stop" button
    [RelayCommand]
    private void OnStopButton()
    {
        // Preempt any in-flight TTS synthesis/export so the retry flag is not held forever.
        CancelTts();
        // The highlight timer is stopped and its colour cleared before the device stops, so no
        // later tick recolours the document.
        StopHighLightWordTimer();
        ResetPreviousHighlighting();
        if (waveOutEvent != null)
        {
            // Stopping the device can raise PlaybackStopped, and its handlers call this method
            // again; the body only resets flags and fields, so a second pass ends in the same
            // state.
            waveOutEvent.Stop();
        }

        IsPlaying = false;
        IsPausing = false;
        CanPlay = !IsPlaying || IsPausing;
        SpeechToHeaderText = "";
        SpeechToHighlightText = "";
        SpeechToFooterText = "";
        // While a play or export task is still inside its try block, that task's finally clears
        // Processing after ExitTts; clearing it here would show the page as idle while the task is
        // still unwinding.
        if (!IsTtsRunning)
        {
            Processing = false;
        }
    }

    // Whether a TTS synthesis/export task is currently running.
    private bool IsTtsRunning => Volatile.Read(ref _ttsRunning) == 1;

    /// <summary>
    /// Atomically marks TTS as running and creates a fresh cancellation source.
    /// Returns false when another TTS operation is already in flight.
    /// </summary>
    private bool TryEnterTts(out CancellationToken cancellationToken)
    {
        // CompareExchange swaps 0 to 1 only when the flag was 0, so of two concurrent callers
        // exactly one gets true. The other gets an empty token and must not call ExitTts.
        if (Interlocked.CompareExchange(ref _ttsRunning, 1, 0) != 0)
        {
            cancellationToken = CancellationToken.None;
            return false;
        }

        // A new source for each run, so a cancellation aimed at an earlier run cannot reach this
        // one.
        var cts = new CancellationTokenSource();
        _ttsCancellation = cts;
        cancellationToken = cts.Token;
        return true;
    }

    /// <summary>Clears the running flag and disposes the cancellation source.</summary>
    private void ExitTts()
    {
        // The field is cleared before the source is disposed, and the flag is released last, so a
        // new TryEnterTts cannot install its source before the old one is gone. A CancelTts that
        // read the old reference just before disposal gets ObjectDisposedException, which it
        // ignores.
        var cts = _ttsCancellation;
        _ttsCancellation = null;
        cts?.Dispose();
        Volatile.Write(ref _ttsRunning, 0);
    }

    /// <summary>Signals the in-flight TTS task to stop; safe to call repeatedly.</summary>
    private void CancelTts()
    {
        try
        {
            _ttsCancellation?.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // The source was already torn down by the in-flight task; nothing to cancel.
        }
    }

    private void StartHighLightWordTimer()
    {
        // Only one timer is created; a call while it runs does nothing. Ticks run on the
        // dispatcher thread every 300 ms.
        if (detectHighLightTimer == null)
        {
            detectHighLightTimer = new DispatcherTimer();
            detectHighLightTimer.Tick += HighLightText_Tick;
            detectHighLightTimer.Interval = TimeSpan.FromSeconds(0.3);
            detectHighLightTimer.Start();
        }
    }

    private void StopHighLightWordTimer()
    {
        if (detectHighLightTimer != null)
        {
            detectHighLightTimer.Stop();
            // Dropping the reference lets the next start build a fresh timer with a single Tick
            // subscription.
            detectHighLightTimer = null;
        }
    }

    /// <summary>
    /// Mutates the TTS RichEditBox document, lifting ReadOnly for the duration of the change.
    /// The box stays ReadOnly between operations so the document cannot be edited.
    /// </summary>
    private void MutateTtsDocument(Action<RichEditBox> mutate)
    {
        RichEditBox? box = TtsRichEditBox;
        if (box == null)
        {
            return;
        }

        // Only a box that was read-only on entry is set back. A nested call, such as
        // ResetPreviousHighlighting inside the tick's mutation, sees an editable box and leaves
        // the restore to the outer call.
        bool wasReadOnly = box.IsReadOnly;
        if (wasReadOnly)
        {
            box.IsReadOnly = false;
        }

        try
        {
            mutate(box);
        }
        finally
        {
            // Inside finally, so the box returns to read-only even when the mutation throws.
            if (wasReadOnly)
            {
                box.IsReadOnly = true;
            }
        }
    }

    private void HighLightText_Tick(object? sender, object e)
    {
        // An exception in a tick is swallowed, so that tick is skipped and the next one tries
        // again.
        try
        {
            // There is nothing to highlight before the first synthesis, after the list is cleared,
            // or before the view sets the box.
            if (wordBoundaryDataList == null || wordBoundaryDataList.Count <= 0 || TtsRichEditBox == null)
            {
                return;
            }

            MutateTtsDocument(box =>
            {
                // Reset previous highlighting first
                ResetPreviousHighlighting();

                int textOffset = 0;
                int wordLength = 0;
                // Playback position of the merged stream. Word boundary offsets share this
                // timeline because DoTtsPlay shifted each section by the durations of the sections
                // before it.
                double targetTimeMs = waveStream!.CurrentTime.TotalMilliseconds;

                // Use binary search to find the word boundary closest to the target time in the sorted list
                int currentWordBoundaryIndex = FindClosestWordBoundary(targetTimeMs);
                // A result of -1 from the search means the position is before the first word.
                // Offset and length then stay at 0, and nothing is highlighted on this tick.
                if (currentWordBoundaryIndex >= 0 && currentWordBoundaryIndex < wordBoundaryDataList.Count)
                {
                    var wordBoundaryData = wordBoundaryDataList[currentWordBoundaryIndex];
                    // TextOffset counts from the start of the whole text, because DoTtsPlay added
                    // each section's starting offset.
                    textOffset = (int)wordBoundaryData.TextOffset;
                    wordLength = (int)wordBoundaryData.WordLength;
                }

                if (wordLength > 0 && textOffset >= 0)
                {
                    // Directly highlight the word (no need for segment merging)
                    box.Document.Selection.SetRange(textOffset, textOffset + wordLength);

                    // Set selected text color
                    var highlightColor = Color.FromArgb(0xFF, 0x74, 0xBA, 0x00);
                    // Colours are applied to the selected word only; the previous word was
                    // restored to the defaults at the top of this mutation.
                    box.Document.Selection.CharacterFormat.BackgroundColor = highlightColor;
                    box.Document.Selection.CharacterFormat.ForegroundColor = Microsoft.UI.Colors.White;

                    // Record the highlighted position
                    previousHighlightStart = textOffset;
                    previousHighlightLength = wordLength;
                }
            });
        }
        catch (Exception)
        {
        }
    }

    // Reset the previous highlight
    private void ResetPreviousHighlighting()
    {
        // Returns early when nothing was recorded, so ticks after a stop do no work.
        if (TtsRichEditBox == null || previousHighlightStart < 0 || previousHighlightLength <= 0)
        {
            return;
        }

        MutateTtsDocument(box =>
        {
            var document = box.Document;
            // Defaults are read from the document format. Resetting the whole document, not just
            // the recorded word, also clears colour left over from earlier selections.
            var backgroundColor = document.GetDefaultCharacterFormat().BackgroundColor; // Get the default background color from Document
            var foregroundColor = document.GetDefaultCharacterFormat().ForegroundColor; // Get the default foreground color from Document

            // Create a selection range that covers the entire document and set the default color.
            var fullRange = document.GetRange(0, TextConstants.MaxUnitCount);
            fullRange.CharacterFormat.BackgroundColor = backgroundColor;
            fullRange.CharacterFormat.ForegroundColor = foregroundColor;

            // Reset the recorded position
            previousHighlightStart = -1;
            previousHighlightLength = 0;
        });
    }

    /// <summary>
    /// Finds the word boundary closest to the target time in the sorted list.
    /// </summary>
    /// <param name="targetTimeMs">Target time in milliseconds</param>
    /// <returns>Index of the closest word boundary in the list. Returns -1 if not found.</returns>
    private int FindClosestWordBoundary(double targetTimeMs)
    {
        // Binary search for the last boundary at or before the target time. Example: offsets of 0,
        // 4,000,000 and 9,000,000 ticks (0, 400 and 900 ms) with a target of 650 ms. Mid 1 at 400
        // ms is earlier, so it becomes the candidate and the search moves right; mid 2 at 900 ms
        // is later, so the range closes and index 1 is returned.
        int left = 0;
        int right = wordBoundaryDataList.Count - 1;
        int closestIndex = -1;

        while (left <= right)
        {
            int mid = left + (right - left) / 2;
            var wordBoundaryData = wordBoundaryDataList[mid];
            // AudioOffset is in 100-nanosecond ticks, so dividing by 10,000 gives milliseconds:
            // 15,000,000 ticks is 1,500 ms.
            double audioOffsetMs = Convert.ToDouble(wordBoundaryData.AudioOffset) / 10000.0;

            if (audioOffsetMs == targetTimeMs)
            {
                return mid; // Found the exact matching time
            }

            if (audioOffsetMs < targetTimeMs)
            {
                closestIndex = mid; // Record the current index as a candidate
                left = mid + 1;
            }
            else
            {
                right = mid - 1;
            }
        }

        // Returns -1 when every boundary is later than the target, that is, before the first word
        // starts.
        return closestIndex; // Return the closest smaller index
    }

    private byte[] MergeWavData(List<byte[]> wavDataArray)
    {
        // An empty list returns no bytes; both callers only pass lists with at least one section.
        if (wavDataArray.Count <= 0)
            return Array.Empty<byte>();
        using (var outputStream = new MemoryStream())
        {
            // The first section's header supplies the WAV format that is written for all sections.
            using (var inputStream = new WaveFileReader(new MemoryStream(wavDataArray[0])))
            {
                var writer = new WaveFileWriter(outputStream, inputStream.WaveFormat);
                foreach (var wavData in wavDataArray)
                {
                    using (var reader = new WaveFileReader(new MemoryStream(wavData)))
                    {
                        // Write the current WAV file's data to the memory stream (without the header information).
                        var buffer = new byte[reader.Length];
                        // WaveFileReader reads only the sample data after each header, so only
                        // audio bytes are appended and the output gets a single header for the
                        // combined data.
                        reader.Read(buffer, 0, buffer.Length);
                        writer.Write(buffer, 0, buffer.Length);
                    }
                }

                // Flush makes the writer update the header sizes in the memory stream before its
                // bytes are copied out.
                writer.Flush();

                // Add the merged data to the list of audio data objects.
                return outputStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Duration read from the WAV header; DoTtsPlay uses it to shift the audio offsets of later
    /// sections.
    /// </summary>
    private TimeSpan GetWavDuration(byte[] wavData)
    {
        using (var stream = new MemoryStream(wavData))
        {
            using (var reader = new WaveFileReader(stream))
            {
                return reader.TotalTime;
            }
        }
    }

    private void AzureSpeechSynthesizer_WordBoundary(object? sender, SpeechSynthesisWordBoundaryEventArgs e)
    {
        if (e.TextOffset >= 0 && e.TextOffset < uint.MaxValue)
        {
            wordBoundaryDataList.Add(new WordBoundaryData()
            {
                BoundaryType = e.BoundaryType,
                AudioOffset = e.AudioOffset,
                Duration = e.Duration,
                Text = e.Text,
                TextOffset = e.TextOffset,
                WordLength = e.WordLength
            });
        }
    }

    private void AzureSpeechSynthesizer_Completed(object? sender, SpeechSynthesisEventArgs e)
    {
        if (e.Result.AudioData != null && e.Result.AudioData.Length > 0)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                Processing = false;
                if (IsPlaying)
                {
                    try
                    {
                        waveStream = new WaveFileReader(new MemoryStream(e.Result.AudioData));
                        if (waveStream != null)
                        {
                            waveOutEvent = new WaveOutEvent();
                            waveOutEvent.Init(waveStream);
                            waveOutEvent.PlaybackStopped += (s, eventArgs) => { OnStopButton(); };
                            StartHighLightWordTimer();
                            waveOutEvent.Play();
                        }
                    }
                    catch (Exception)
                    {
                        OnStopButton();
                    }
                }
            });
        }
    }

    // UI handler for the "Import PDF" button.
    [RelayCommand]
    private async Task OnImportPdfButton()
    {
        // WinUI desktop pickers need the main window handle before they can be shown.
        var filePicker = new FileOpenPicker();
        var hWnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);
        WinRT.Interop.InitializeWithWindow.Initialize(filePicker, hWnd);
        filePicker.ViewMode = PickerViewMode.Thumbnail;
        filePicker.FileTypeFilter.Add(".pdf");
        StorageFile file = await filePicker.PickSingleFileAsync();
        if (file != null)
        {
            StringBuilder sb = new();
            try
            {
                using PdfDocument document = PdfDocument.Open(file.Path);
                foreach (UglyToad.PdfPig.Content.Page page in document.GetPages())
                {
                    foreach (UglyToad.PdfPig.Content.Letter letter in page.Letters)
                    {
                        if (letter.Value == "\0")
                        {
                            sb.Append(" ");
                        }
                        else
                        {
                            sb.Append(letter.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // This runs even after a read failure, so the text gets whatever letters were
            // collected before the exception, or an empty string.
            ContentText = sb.ToString();
        }
    }

    /// <summary>
    /// Checks if the text is too long.
    /// </summary>
    private async Task<bool> WhenTextTooLong(string text)
    {
        // With no delegate registered, the check returns false and the text goes ahead unchecked.
        var textTooLongDelegate = CheckTextDelegate;
        return textTooLongDelegate != null &&
            await textTooLongDelegate.Invoke(text);
    }

    /// <summary>
    /// Polishes the text using GPT.
    /// </summary>
    private async Task DoGptPolishAsync()
    {
        // Validate input text
        var contentText = ContentText;
        // The order matters. Empty text stops before any check, the length check runs before usage
        // is charged, and the text is cleared only after the charge succeeds, so a refusal leaves
        // the user's text in place.
        if (contentText.Length < 1)
        {
            return;
        }

        // Check if text is too long
        if (await WhenTextTooLong(contentText))
        {
            return;
        }

        // Request deduction points
        LicenseManager.UsageFlags planUsage = MyLicenseManager.Usage;
        if (!await RequestPolishDeductionPoints(contentText.Length, planUsage))
        {
            return;
        }

        // Setup UI state
        IsProcessCompletion = false;
        Processing = true;
        // The input was already copied into contentText, so clearing the bound text here does not
        // change what is sent.
        ContentText = "";

        var responsingText = new StringBuilder();
        var confirmedText = new StringBuilder();

        // Receives chunks from the LLM call. Partial chunks (isCompletedText false) build the live
        // text shown while streaming, and completed chunks build the final text. Example: partials
        // "Hel" and "lo" show "Hel", then "Hello"; a final call with "Hello." then shows "Hello.",
        // resets both buffers and clears the busy flags.
        void ResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
        {
            // Callbacks are queued to the dispatcher, so the builders and bound properties are
            // touched only on the UI thread, one callback at a time.
            MyDispatcherQueue.TryEnqueue(() =>
            {
                if (isCompletedText)
                {
                    confirmedText.Append(resultText);
                }
                else
                {
                    responsingText.Append(resultText);
                }

                var showString = string.Empty;
                if (isFinished)
                {
                    showString = confirmedText.ToString();
                }
                else
                {
                    showString = responsingText.ToString();
                }

                ContentText = showString;

                if (isFinished)
                {
                    confirmedText.Clear();
                    responsingText.Clear();
                    Processing = false;
                    IsProcessCompletion = true;
                }

                // Keeps the view scrolled to the growing text after each update, when the view has
                // supplied its text box.
                var textBox = ContentTextBox;
                if (textBox != null)
                {
                    TextBoxScrollToBottom(textBox);
                }
            });
        }

        // Execute polish operation
        var dormetroStone = App.GetService<DormetroStone>();
        var pelbenorPromptCollection = App.GetService<PelbenorPromptCollection>();
        var llmType = MyPelbenorPlanEngine.GetLlmType();
        // Streams the polish in sections of up to 2000 characters; with CancellationToken.None the
        // call runs until the service finishes.
        var result = await PelbenorLlm.PolishTextAsync(
            contentText,
            llmType,
            ResultHandler,
            dormetroStone,
            pelbenorPromptCollection,
            CancellationToken.None,
            isStreamMode: true,
            maxSectionSize: DEFAULT_SECTION_SIZE
            );

        // Handle failure
        if (!result.IsSuccess)
        {
            // The default arguments make this a completed, finished update, so the status text
            // becomes the content and the busy flags are cleared.
            ResultHandler(GetLlmServiceCompleteInfoString(result));
        }
    }

    /// <summary>
    /// Summarizes the content using GPT based on the selected template.
    /// </summary>
    /// <param name="promptTemplate">The prompt template containing {content} and {language} placeholders.</param>
    public async Task DoGptSummarizeAsync(string promptTemplate)
    {
        // Validate input text
        var contentText = ContentText;
        if (contentText.Length < 1)
        {
            return;
        }

        // Check if text is too long
        if (await WhenTextTooLong(contentText))
        {
            return;
        }

        // Request deduction points
        LicenseManager.UsageFlags planUsage = MyLicenseManager.Usage;
        if (!await RequestSummaryDeductionPoints(contentText.Length, planUsage))
        {
            return;
        }

        // Setup UI state
        Processing = true;
        IsProcessCompletion = false;
        ContentText = "";

        // Determine target language
        LanguageInfo targetLanguageInfo = MyLanguageHelper.UiLanguageInfos
            .First(x => x.Item1 == MyLanguageHelper.CurrentCulture)
            .Item2;

        // The summary language starts as the current UI language; First requires the current
        // culture to be listed. It is replaced by the language detected from the first 500
        // characters when detection gives a code; detector errors are swallowed and keep the UI
        // language.
        string? detectedIso_639_2 = null;
        try
        {
            var detector = new LanguageDetector();
            detector.AddAllLanguages();
            detectedIso_639_2 = detector.Detect(contentText[..Math.Min(500, contentText.Length)]);
        }
        catch { }

        if (!string.IsNullOrEmpty(detectedIso_639_2))
        {
            var key = LanguageHelper.LocaleIsoMappingUnique
                .FirstOrDefault(x => x.Value == detectedIso_639_2)
                .Key;

            // Detected Chinese ("zho") uses the zh-TW entry unless the UI is already Traditional
            // Chinese, in which case the mapping lookup above stands.
            if (detectedIso_639_2 == "zho" && MyLanguageHelper.CurrentCulture != LocaleCulture.TraditionalChinese)
            {
                key = "zh-TW";
            }

            targetLanguageInfo = MyLanguageHelper.GetLanguageInfo(key);
        }

        var responsingText = new StringBuilder();
        var confirmedText = new StringBuilder();

        // Same streaming handler as in polish, but with its own buffers for this call.
        void ResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                if (isCompletedText)
                {
                    confirmedText.Append(resultText);
                }
                else
                {
                    responsingText.Append(resultText);
                }

                var showString = string.Empty;
                if (isFinished)
                {
                    showString = confirmedText.ToString();
                }
                else
                {
                    showString = responsingText.ToString();
                }

                ContentText = showString;

                if (isFinished)
                {
                    confirmedText.Clear();
                    responsingText.Clear();
                    Processing = false;
                    IsProcessCompletion = true;
                }

                var textBox = ContentTextBox;
                if (textBox != null)
                {
                    TextBoxScrollToBottom(textBox);
                }
            });
        }

        // Execute summarize operation using template
        var dormetroStone = App.GetService<DormetroStone>();
        var pelbenorPromptCollection = App.GetService<PelbenorPromptCollection>();
        var llmType = MyPelbenorPlanEngine.GetLlmType();
        // Sends the content, the chosen language title and the prompt template; unlike polish and
        // translate, this call passes no section size.
        var result = await PelbenorLlm.GenerateSummarizeTemplateAsync(
            contentText,
            targetLanguageInfo.Title,
            promptTemplate,
            llmType,
            ResultHandler,
            dormetroStone,
            pelbenorPromptCollection,
            CancellationToken.None
            );

        // Handle failure
        if (!result.IsSuccess)
        {
            ResultHandler(GetLlmServiceCompleteInfoString(result));
        }
    }

    private void TextBoxScrollToBottom(TextBox textBox)
    {
        // Scrolls the box and puts the caret after the last character, so the newest output stays
        // visible.
        Generic.ScrollToBottom(textBox);
        textBox.FocusWithCaretIndex(textBox.Text.Length);
    }

    /// <summary>
    /// Translates the text to the specified language using GPT.
    /// </summary>
    public async Task DoGptTranslateAsync(LanguageInfo responseLanguageInfo)
    {
        // Validate input text
        var contentText = ContentText;
        if (contentText.Length < 1)
        {
            return;
        }

        // Check if text is too long
        if (await WhenTextTooLong(contentText))
        {
            return;
        }

        // Request deduction points
        LicenseManager.UsageFlags planUsage = MyLicenseManager.Usage;
        if (!await RequestTranslateDeductionPoints(contentText.Length, planUsage))
        {
            return;
        }

        // Setup UI state
        Processing = true;
        IsProcessCompletion = false;
        ContentText = "";

        var dormetroStone = App.GetService<DormetroStone>();
        var pelbenorPromptCollection = App.GetService<PelbenorPromptCollection>();
        var useStreaming = true;
        // The plan engine picks the model for streaming translation through its STT translation
        // setting.
        var llmType = MyPelbenorPlanEngine.GetLlmTypeForSttTranslation(useStreaming);

        var responsingText = new StringBuilder();
        var confirmedText = new StringBuilder();

        void ResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                if (isCompletedText)
                {
                    confirmedText.Append(resultText);
                }
                else
                {
                    responsingText.Append(resultText);
                }

                var showString = string.Empty;
                if (isFinished)
                {
                    showString = confirmedText.ToString();
                }
                else
                {
                    showString = responsingText.ToString();
                }

                ContentText = showString;

                if (isFinished)
                {
                    confirmedText.Clear();
                    responsingText.Clear();
                    Processing = false;
                    IsProcessCompletion = true;
                }

                var textBox = ContentTextBox;
                if (textBox != null)
                {
                    TextBoxScrollToBottom(textBox);
                }
            });
        }

        // Execute translation operation
        var result = await PelbenorLlm.TranslateTextAsync(
            contentText,
            responseLanguageInfo.englishTitle,
            new List<Tuple<string, string, bool>>(),
            new List<TranslationResult>(),
            new List<string>(),
            llmType,
            ResultHandler,
            dormetroStone,
            pelbenorPromptCollection,
            CancellationToken.None,
            isStreamMode: useStreaming,
            maxSectionSize: DEFAULT_SECTION_SIZE
            );

        // Handle failure
        if (!result.IsSuccess)
        {
            ResultHandler(GetLlmServiceCompleteInfoString(result));
        }
    }

    /// <summary>
    /// Decreases the usage points for translation.
    /// </summary>
    private async Task<bool> RequestTranslateDeductionPoints(int wordCount, LicenseManager.UsageFlags planUsage)
    {
        // Empty text never charges, and lifetime plans skip the server call. Other plans call the
        // server, in statistics-only mode when the Points flag is absent. An error in that mode is
        // logged and ignored; an error in points mode shows an alert and blocks the job.
        if (wordCount < 1)
        {
            return false;
        }

        if (planUsage.HasFlag(LicenseManager.UsageFlags.Lifetime))
        {
            return true;
        }

        var deductionUsageOnOff = planUsage.HasFlag(LicenseManager.UsageFlags.Points);
        var justForStatisticsOnly = !deductionUsageOnOff;
        var responseMessage = await MyPelbenorPlanEngine.DecreaseTextAssistantTranslatePointUsage(wordCount, justForStatisticsOnly);
        if (responseMessage.err)
        {
            Logger.Warn($"Translate Deduction Points Failed => ErrorNo: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}, ErrorMsg:{responseMessage.msg}, WordCount: {wordCount}");
            if (justForStatisticsOnly == false)
            {
                ShowDeductionPointsErrorMessage(responseMessage);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Decreases the usage points for TTS.
    /// </summary>
    private async Task<bool> RequestTtsDeductionPoints(int wordCount, LicenseManager.UsageFlags planUsage)
    {
        if (wordCount < 1)
        {
            return false;
        }

        if (planUsage.HasFlag(LicenseManager.UsageFlags.Lifetime))
        {
            return true;
        }

        // Unlike the other charges, statistics-only reporting here is started without awaiting, so
        // playback does not wait on the network. RecordTtsUsageAsync catches its own errors
        // because nothing observes the discarded task.
        if (!planUsage.HasFlag(LicenseManager.UsageFlags.Points))
        {
            _ = RecordTtsUsageAsync(wordCount);
            return true;
        }

        var responseMessage = await MyPelbenorPlanEngine.DecreaseTextAssistantTtsPointUsage(wordCount);
        if (responseMessage.err)
        {
            Logger.Warn($"TTS Deduction Points Failed => ErrorNo: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}, ErrorMsg:{responseMessage.msg}, WordCount: {wordCount}");
            ShowDeductionPointsErrorMessage(responseMessage);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stats-only TTS usage reporting; failures are logged but do not block playback.
    /// </summary>
    private async Task RecordTtsUsageAsync(int wordCount)
    {
        try
        {
            // Passing true requests statistics only, matching the non-points branch of the caller.
            var responseMessage = await MyPelbenorPlanEngine.DecreaseTextAssistantTtsPointUsage(wordCount, true);
            if (responseMessage.err)
            {
                Logger.Warn($"TTS Usage Statistics Failed => ErrorNo: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}, ErrorMsg:{responseMessage.msg}, WordCount: {wordCount}");
            }
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "TTS usage statistics request failed.");
        }
    }

    /// <summary>
    /// Decreases the usage points for summary.
    /// </summary>
    private async Task<bool> RequestSummaryDeductionPoints(int wordCount, LicenseManager.UsageFlags planUsage)
    {
        // Same rules as the translation charge, applied to the summary usage counter.
        if (wordCount < 1)
        {
            return false;
        }

        if (planUsage.HasFlag(LicenseManager.UsageFlags.Lifetime))
        {
            return true;
        }

        var deductionUsageOnOff = planUsage.HasFlag(LicenseManager.UsageFlags.Points);
        var justForStatisticsOnly = !deductionUsageOnOff;
        var responseMessage = await MyPelbenorPlanEngine.DecreaseTextAssistantSummaryPointUsage(wordCount, justForStatisticsOnly);
        if (responseMessage.err)
        {
            Logger.Warn($"Summary Deduction Points Failed => ErrorNo: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}, ErrorMsg:{responseMessage.msg}, WordCount: {wordCount}");
            if (justForStatisticsOnly == false)
            {
                ShowDeductionPointsErrorMessage(responseMessage);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Decreases the usage points for polish.
    /// </summary>
    private async Task<bool> RequestPolishDeductionPoints(int wordCount, LicenseManager.UsageFlags planUsage)
    {
        // Same rules as the translation charge, applied to the polish usage counter.
        if (wordCount < 1)
        {
            return false;
        }

        if (planUsage.HasFlag(LicenseManager.UsageFlags.Lifetime))
        {
            return true;
        }

        var deductionUsageOnOff = planUsage.HasFlag(LicenseManager.UsageFlags.Points);
        var justForStatisticsOnly = !deductionUsageOnOff;
        var responseMessage = await MyPelbenorPlanEngine.DecreaseTextAssistantPolishPointUsage(wordCount, justForStatisticsOnly);
        if (responseMessage.err)
        {
            Logger.Warn($"Polish Deduction Points Failed => ErrorNo: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}, ErrorMsg:{responseMessage.msg}, WordCount: {wordCount}");
            if (justForStatisticsOnly == false)
            {
                ShowDeductionPointsErrorMessage(responseMessage);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Picks one alert in priority order: specific error numbers, then network-type HTTP failures,
    /// then any other HTTP state, then a bare nonzero error number. A zero error number with no
    /// HTTP error shows nothing. Duplicate sign-in and expired sessions also broadcast
    /// LicenseChangedMessage(true) so that other listeners refresh licence state.
    /// </summary>
    private void ShowDeductionPointsErrorMessage(ResponseMessage responseMessage)
    {
        var errno = responseMessage.errno;
        var httpErrorState = responseMessage.httpErrorState;

        if (errno == 95) // DUPLICATION
        {
            ShowAlertMessage?.Invoke(() => (
                MyLanguageHelper.Account_Duplication_Notice_,
                MyLanguageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_),
                true);
            WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
        }
        else if (errno == 83 || errno == 80) // NOT_ENOUGH_POINTS
        {
            ShowAlertMessage?.Invoke(() => (
                $"{MyLanguageHelper.You_ve_run_out_of_credits_} ({errno})",
                MyLanguageHelper.Add_more_credits_to_continue_),
                false);
        }
        else if (errno == 45 || errno == 96 || errno == 97) // SESSION ERROR
        {
            ShowAlertMessage?.Invoke(() => (
                $"{MyLanguageHelper.Sign_in_Expired_Notification_} ({errno})",
                MyLanguageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_),
                true);
            WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
        }
        else if (httpErrorState == HttpErrorStateEnum.ServerResponseTimeout ||
            httpErrorState == HttpErrorStateEnum.ConnectionRefused ||
            httpErrorState == HttpErrorStateEnum.NetworkError ||
            httpErrorState == HttpErrorStateEnum.SslError)
        {
            ShowAlertMessage?.Invoke(() => (
                MyLanguageHelper.No_internet_connection_available_,
                MyLanguageHelper.Network_disconnection_detected__Current_operation_will_be_termin_),
                true);
        }
        else if (httpErrorState != HttpErrorStateEnum.Non)
        {
            // Other HTTP failures show the server message under a plain title and also set the
            // exit flag.
            ShowAlertMessage?.Invoke(() => ("Error",
                responseMessage.msg),
                true);
        }
        else
        {
            if (errno != 0)
            {
                var userMessage = $"{errno}";
                ShowAlertMessage?.Invoke(() => ("Deduction points failed",
                    userMessage),
                    false);
            }
        }
    }

    /// <summary>
    /// Clears IsPlaying and resolves the streaming completion with 0, which ends the wait in
    /// StartTextToSpeechAsync.
    /// </summary>
    public void DoPauseTextToSpeech()
    {
        IsPlaying = false;
        StopTextToSpeechAsync();
    }

    public void DoStopTextToSpeech()
    {
        IsPlaying = false;
        StopTextToSpeechAsync();
    }

    // Task continuation for speech synthesis, handled differently depending on whether the user stops or the synthesis completes.
    private TaskCompletionSource<int>? mTextAssistantTtsTaskCompletionSource;

    /// <summary>
    /// Streaming TTS path: it detects the voice from the whole text, then runs
    /// StartTextToSpeechAsync on the thread pool and returns that task, without taking the
    /// TryEnterTts flag.
    /// </summary>
    public Task RunStartTextToSpeechTask()
    {
        // Retrieve content text from the Model
        var contentText = ContentText;

        if (contentText.Length < 1)
        {
            return Task.CompletedTask;
        }

        SpeechToHeaderText = "";
        SpeechToHighlightText = "";
        SpeechToFooterText = "";
        Processing = true;
        IsPlaying = true;

        string voice = GetTtsVoiceWithText(contentText);
        // An empty voice means detection failed; Processing and IsPlaying are cleared before
        // returning.
        if (voice == "")
        {
            Processing = false;
            IsPlaying = false;
            return Task.CompletedTask;
        }

        // Task.Run moves the synthesizer setup and the wait off the calling thread.
        return Task.Run(async () =>
        {
            await StartTextToSpeechAsync(contentText, voice);
        });
    }

    public void StopTextToSpeechAsync()
    {
        // TrySetResult does nothing if synthesis has already completed or been cancelled, and the
        // null check covers a call made before any run.
        mTextAssistantTtsTaskCompletionSource?.TrySetResult(0);
    }

    public async Task StartTextToSpeechAsync(string text, string voiceName)
    {
        // RunContinuationsAsynchronously keeps the awaiting code below from running inline inside
        // the SDK event or stop call that completes the source. Each run replaces the field, and
        // the local copy lets this run's handlers complete its own source after a later run has
        // replaced it.
        mTextAssistantTtsTaskCompletionSource = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        var completion = mTextAssistantTtsTaskCompletionSource;
        var speechConfig = SpeechService.NewTtsSpeechConfig();

        // Built without an audio config, the Azure Speech SDK synthesizer plays to the default
        // speaker; the using declaration disposes it when the method returns.
        using var speechSynthesizer = new SpeechSynthesizer(speechConfig);
        {
            speechSynthesizer.Synthesizing += (s, e) =>
            {
            };

            speechSynthesizer.WordBoundary += (s, e) =>
            {
            };

            speechSynthesizer.SynthesisCompleted += (s, e) =>
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    Processing = false;
                });
                // The result values are 1 for completion, -1 for cancellation and 0 for a stop
                // request; the value is never read, and only the completion itself ends the wait.
                completion.TrySetResult(1);
            };

            speechSynthesizer.SynthesisCanceled += (s, e) =>
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    Processing = false;
                });
                completion.TrySetResult(-1);
            };

            string ssml = GenerateSSML(text, voiceName);

            // StartSpeakingSsmlAsync returns once speaking has started. The method then waits on
            // the completion source and stops the synthesizer, which cuts speech short when the
            // wait ended on a stop request.
            await speechSynthesizer.StartSpeakingSsmlAsync(ssml);

            await completion.Task;
            await speechSynthesizer.StopSpeakingAsync();
        }
    }

    private static string GenerateSSML(string text, string voice)
    {
        // The root language of the SSML is fixed, while the voice element selects the voice
        // actually used. Ampersands are escaped first, so the entities added for < and > are not
        // escaped a second time.
        return $@"<speak xmlns=""http://www.w3.org/2001/10/synthesis"" version=""1.0"" xml:lang=""en-US"">
                      <voice name=""{voice}"">
                          {text.Replace("&", "&amp;").Replace("<", " &lt;").Replace(">", "&gt;")}
                      </voice>
                  </speak>";
    }

    /// <summary>
    /// Decides in this order: reject while a play or export holds the flag; resume when a paused
    /// device exists; ignore empty text or a missing speaker; replay cached audio when text, locale
    /// and voice match; check the length; then take the flag, charge usage, synthesize, merge and
    /// play.
    /// </summary>
    public async Task DoTtsPlay(LanguageInfo? languageInfo = null)
    {
        // Reject a re-entrant call while a synthesis/export task is still running.
        if (IsTtsRunning)
        {
            Logger.Warn("TTS synthesis is in progress, ignore the play request.");
            return;
        }

        // Continue playback if the audio is paused.
        if (IsPlaying)
        {
            try
            {
                // Resume path: IsPlaying is still true after a pause, so the existing device
                // continues from its current position.
                StartHighLightWordTimer();
                IsPausing = false;
                CanPlay = !IsPlaying || IsPausing;
                waveOutEvent!.Play();
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "TTS resume playback failed.");
                OnStopButton();
            }
            return;
        }

        var text = ContentText;
        if (text.Length < 1)
        {
            return;
        }

        // The speaker output device must not be empty.
        if (AudioDeviceMonitor.Instance.Speakers.Count <= 0)
        {
            // With no speakers, nothing is synthesized or charged.
            return;
        }

        MutateTtsDocument(box =>
        {
            // The document gets the raw text, so word boundary offsets can address its characters
            // for highlighting.
            box.Document.SetText(TextSetOptions.None, text);
        });

        // Select a female or male voice, prioritizing the language specified by languageInfo.
        string voice = "";
        // Without languageInfo the voice stays empty, and SynthesizeSegmentAsync detects a voice
        // for each section on its own.
        if (languageInfo != null)
        {
            voice = GetTtsVoice(languageInfo);
        }

        // The locale of the requested language.
        string ttsLocale = languageInfo != null ? languageInfo.Locale : "";

        // When the text, the language, and the voice did not change, replay the synthesized audio directly.
        if (waveOutEvent != null && mSpeechText.Equals(text) && mSpeechLocale.Equals(ttsLocale) &&
            ttsLocale.Length > 0 && mSpeechGender.Equals(voice))
        {
            try
            {
                // Seeking the shared reader back to 0 restarts both the audio and the highlight
                // timeline.
                waveStream!.Seek(0, SeekOrigin.Begin);
                StartHighLightWordTimer();
                IsPlaying = true;
                IsPausing = false;
                CanPlay = !IsPlaying || IsPausing;
                waveOutEvent.Play();
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "TTS replay cached audio failed.");
                OnStopButton();
            }
            return;
        }

        // Block synthesizing text that is too long.
        if (await WhenTextTooLong(text))
        {
            return;
        }

        // Claim the TTS slot after the remaining guards so every bail-out path leaves the flag unchanged.
        if (!TryEnterTts(out var cancellationToken))
        {
            Logger.Warn("TTS is already running, ignore the duplicated play request.");
            return;
        }

        try
        {
            Processing = true;

            // Decrease the usage points (text assistant TTS) before starting synthesis.
            LicenseManager.UsageFlags planUsage = MyLicenseManager.Usage;
            // A refused charge returns through finally, which releases the flag and clears
            // Processing.
            if (!await RequestTtsDeductionPoints(text.Length, planUsage))
            {
                return;
            }

            // Split the text into sections for synthesis.
            wordBoundaryDataList.Clear();
            // The boundary list and cache keys are reset only after the charge succeeds, so a
            // refused request leaves the previous audio replayable.
            mSpeechText = text;
            mSpeechLocale = ttsLocale;
            mSpeechGender = voice;
            SpeechToHeaderText = "";
            SpeechToHighlightText = "";
            SpeechToFooterText = text;
            TtsText = text;
            IsPlaying = true;
            IsPausing = false;
            CanPlay = !IsPlaying || IsPausing;

            var segments = new List<TextSegment>();
            foreach (var sec in SplitArticle(text, DEFAULT_SECTION_SIZE))
            {
                segments.Add(new TextSegment(sec));
            }

            // segmentOffset is the starting character of the current section, and audioOffset is
            // its start time in ticks. Example: a first section of 1851 characters lasting 12.5 s
            // shifts the second section's boundaries by 1851 characters and 125,000,000 ticks.
            uint segmentOffset = 0;
            ulong audioOffset = 0;

            // Process each section.
            List<byte[]> audioDataArray = new List<byte[]>();

            foreach (var segment in segments)
            {
                // Checked before each section, so a stop takes effect once the section being
                // synthesized has finished.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                try
                {
                    // Sections are synthesized one after another, which keeps the appended
                    // boundaries sorted by audio offset.
                    var (audioData, wordBoundaries) = await SynthesizeSegmentAsync(segment.Text, languageInfo);
                    if (audioData != null && audioData.Length > 0)
                    {
                        if (wordBoundaries != null)
                        {
                            // Adjust TextOffset and AudioOffset for each word boundary data.
                            var newWordBoundaries = new List<WordBoundaryData>();
                            foreach (var wb in wordBoundaries)
                            {
                                newWordBoundaries.Add(new WordBoundaryData
                                {
                                    TextOffset = wb.TextOffset + segmentOffset,
                                    WordLength = wb.WordLength,
                                    AudioOffset = wb.AudioOffset + audioOffset
                                });
                            }

                            wordBoundaryDataList.AddRange(newWordBoundaries);
                            segment.WordBoundaries = newWordBoundaries;
                        }

                        // Update the audio offset.
                        var duration = GetWavDuration(audioData);
                        // Multiplying TotalSeconds by 10,000,000 gives the same 100 ns ticks that
                        // AudioOffset uses, so 12.5 s adds 125,000,000.
                        audioOffset += (ulong)(duration.TotalSeconds * 10000000); // in 100 ns units

                        // Save the audio data.
                        audioDataArray.Add(audioData);
                        segment.AudioData = audioData;
                    }
                    else
                    {
                        // An empty result, like an exception, ends the loop; sections already
                        // synthesized are still played.
                        break;
                    }

                    // Update the text offset.
                    segmentOffset += (uint)segment.Text.Length;
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "TTS synthesize segment failed.");
                    break;
                }
            }

            // A stop during synthesis discards the sections made so far and resets the playback
            // state instead of playing them.
            if (cancellationToken.IsCancellationRequested)
            {
                OnStopButton();
                return;
            }

            if (audioDataArray.Count > 0)
            {
                // Merge the audio data of all sections.
                var mergedAudio = MergeWavData(audioDataArray);
                // Play the merged audio.
                await PlayMergedAudioAsync(mergedAudio);
            }
            else
            {
                // No section produced audio, so the state is reset and a synthesis-failed alert is
                // shown.
                OnStopButton();
                ShowTtsSynthesisFailedMessage();
            }
        }
        finally
        {
            // Runs on every exit after the flag was taken, including a refused charge and the
            // cancelled path.
            ExitTts();
            Processing = false;
        }
    }

    private void ShowTtsSynthesisFailedMessage()
    {
        ShowAlertMessage?.Invoke(() => (
            MyLanguageHelper.Speech_Synthesis_Failed_,
            MyLanguageHelper.Unable_to_synthesize_speech__Please_check_your_network_connectio_),
            false);
    }

    /// <summary>
    /// Export path: it checks the text and its length and takes the same running flag as playback,
    /// so the two cannot overlap. The token is discarded, so a stop request does not end the export
    /// loop.
    /// </summary>
    public async Task DoTtsSave(LanguageInfo languageInfo)
    {
        var text = ContentText;
        if (text.Length < 1)
        {
            return;
        }

        // Block synthesizing text that is too long.
        if (await WhenTextTooLong(text))
        {
            return;
        }

        if (!TryEnterTts(out _))
        {
            Logger.Warn("TTS is already running, ignore the duplicated export request.");
            return;
        }

        try
        {
            await DoTtsSaveWorker(text, languageInfo);
        }
        finally
        {
            ExitTts();
            Processing = false;
        }
    }

    private async Task DoTtsSaveWorker(string text, LanguageInfo languageInfo)
    {
        // Decrease the usage points (text assistant TTS) before exporting.
        LicenseManager.UsageFlags planUsage = MyLicenseManager.Usage;
        // Usage is charged before the save dialog opens, so cancelling the dialog still counts as
        // usage.
        if (!await RequestTtsDeductionPoints(text.Length, planUsage))
        {
            return;
        }

        // Export always uses the voice for the given language; no detection runs here.
        string voice = GetTtsVoice(languageInfo);

        try
        {
            // Create the save file dialog and prompt the user to choose the saved wav file.
            FileSavePicker savePicker = new FileSavePicker();
            var hWnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);

            WinRT.Interop.InitializeWithWindow.Initialize(savePicker, hWnd);
            var currentTime = DateTime.Now;
            // A 14-digit local timestamp, from year to seconds, keeps suggested file names
            // distinct.
            string formattedTime = currentTime.ToString("yyyyMMddHHmmss");
            savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            savePicker.FileTypeChoices.Add("", new List<string>() { ".wav" });
            savePicker.SuggestedFileName = "audio-" + formattedTime;
            var file = await savePicker.PickSaveFileAsync();
            // Set after the dialog returns, even when it was cancelled; the finally in DoTtsSave
            // clears it.
            Processing = true;
            // DeferUpdates holds off updates to the picked file until CompleteUpdatesAsync is
            // called below.
            if (file != null)
            {
                // Defer access to the file being saved until the export operation is complete.
                CachedFileManager.DeferUpdates(file);

                // Create an empty byte array for storage.
                List<byte[]> audioDataArray = new List<byte[]>();

                // Split the text into sections for synthesis.
                var segments = new List<TextSegment>();
                foreach (var sec in SplitArticle(text, DEFAULT_SECTION_SIZE))
                {
                    segments.Add(new TextSegment(sec));
                }

                // Process each section.
                var speechConfig = SpeechService.NewTtsSpeechConfig();
                // A null audio config keeps the synthesized audio in the result instead of playing
                // it; one synthesizer serves every section.
                using var synthesizer = new SpeechSynthesizer(speechConfig, null);

                foreach (var segment in segments)
                {
                    try
                    {
                        // Call Azure SDK to synthesize WAV, passing in SSML mode.
                        string ssml = GenerateSSML(segment.Text, voice);
                        using var result = await synthesizer.SpeakSsmlAsync(ssml);
                        // A failing section is logged and skipped while the loop goes on, so the
                        // saved file can lack parts of the text; playback instead stops at the
                        // first failure.
                        if (result.Reason == ResultReason.SynthesizingAudioCompleted &&
                            result.AudioData != null && result.AudioData.Length > 0)
                        {
                            audioDataArray.Add(result.AudioData);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn(ex, "TTS export synthesize segment failed.");
                    }
                }

                // Merge the synthesized WAV and save it (use MergeWavData method).
                if (audioDataArray.Count > 0)
                {
                    var mergedAudio = MergeWavData(audioDataArray);
                    // The merged audio is written through the file path; a write error is logged
                    // inside SaveAudioFile.
                    SaveAudioFile(mergedAudio, file.Path);
                }

                // Complete the operation so the defer handle is released.
                await CachedFileManager.CompleteUpdatesAsync(file);
            }
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "TTS export audio failed.");
        }
    }

    /// <summary>
    /// Split the article into multiple segments based on paragraphs and sentence boundaries.
    /// </summary>
    /// <param name="article">The article text to split.</param>
    /// <param name="sectionSize">The maximum size of each section.</param>
    /// <returns>A list of text segments.</returns>
    private static List<string> SplitArticle(string article, int sectionSize)
    {
        // Each pass takes up to sectionSize characters and shortens the cut to end just after the
        // last sentence mark or newline inside it. Example: with 4500 characters, size 2000 and a
        // period at index 1850, the first section covers 0 to 1850 (1851 characters) and the next
        // pass starts at 1851. Empty text gives an empty list, and joining the sections gives back
        // the original text.
        List<string> sections = new List<string>();

        int currentIndex = 0;
        while (currentIndex < article.Length)
        {
            // Calculate the effective section size (not exceeding the remaining text length).
            int effectiveSectionSize = Math.Min(sectionSize, article.Length - currentIndex);

            // Calculate the theoretical end position.
            int theoreticalEndIndex = currentIndex + effectiveSectionSize - 1;

            // Search backwards for the last sentence boundary.
            int sentenceEndIndex = article.LastIndexOfAny(
                    new[] { '.', '?', '!', ':', ';', '。', '？', '！', '：', '；', '\n' }, theoreticalEndIndex);

            // If a sentence end is found within the valid range, use it as the actual end.
            if (sentenceEndIndex != -1 && sentenceEndIndex > currentIndex)
            {
                // LastIndexOfAny searches back from the end index toward the start of the whole
                // string. A mark before currentIndex, or at currentIndex itself, is therefore
                // rejected, and such passes cut at the full size.
                effectiveSectionSize = sentenceEndIndex - currentIndex + 1; // Include the sentence end marker.
            }

            // Extract the current segment.
            string result = article.Substring(currentIndex, effectiveSectionSize);

            // Add the result to the list.
            sections.Add(result);

            // Update the index to prepare for the next extraction.
            currentIndex += effectiveSectionSize;
        }

        return sections;
    }

    /// <summary>
    /// Synthesizes one section to memory and collects its word boundaries, with offsets relative to
    /// that section. With a language, the locale and voice go into the config and plain text is
    /// spoken; without one, the voice is detected from this section alone and sent through SSML.
    /// Returns nulls when synthesis did not complete.
    /// </summary>
    private async Task<(byte[] AudioData, IReadOnlyList<WordBoundaryData> WordBoundaries)> SynthesizeSegmentAsync(
        string text, LanguageInfo languageInfo)
    {
        var configSpeech = SpeechService.NewTtsSpeechConfig();
        bool useSpeakText = false;
        if (languageInfo != null)
        {
            useSpeakText = true;
            configSpeech.SpeechSynthesisLanguage = languageInfo.Locale;
            configSpeech.SpeechSynthesisVoiceName = GetTtsVoice(languageInfo);
        }

        using var synthesizer = new SpeechSynthesizer(configSpeech, null);
        var boundaryList = new List<WordBoundaryData>();

        // Boundary events arrive while the speak call is running, so the list is complete when the
        // await returns.
        synthesizer.WordBoundary += (s, e) =>
        {
            boundaryList.Add(new WordBoundaryData
            {
                BoundaryType = e.BoundaryType,
                AudioOffset = e.AudioOffset,
                Duration = e.Duration,
                Text = e.Text,
                TextOffset = e.TextOffset,
                WordLength = e.WordLength
            });
        };

        SpeechSynthesisResult synthesisResult;
        if (useSpeakText)
        {
            synthesisResult = await synthesizer.SpeakTextAsync(text);
        }
        else
        {
            string voice = GetTtsVoiceWithText(text);
            string ssml = GenerateSSML(text, voice);
            synthesisResult = await synthesizer.SpeakSsmlAsync(ssml);
        }
        using (synthesisResult)
        {
            if (synthesisResult.Reason == ResultReason.SynthesizingAudioCompleted)
            {
                return (synthesisResult.AudioData, boundaryList);
            }

            LogSynthesisFailure(synthesisResult);
            // DoTtsPlay treats the null audio as the end of synthesis.
            return (null, null);
        }
    }

    private static void LogSynthesisFailure(SpeechSynthesisResult result)
    {
        // Only a Canceled result carries cancellation details; other reasons are logged on their
        // own.
        if (result.Reason != ResultReason.Canceled)
        {
            Logger.Warn($"TTS Synthesis Failed => Reason: {result.Reason}");
            return;
        }

        var details = SpeechSynthesisCancellationDetails.FromResult(result);
        Logger.Warn($"TTS Synthesis Canceled => ErrorCode: {details.ErrorCode}, Reason: {details.Reason}, Details: {details.ErrorDetails}");
    }

    // Play the merged audio file.
    private async Task PlayMergedAudioAsync(byte[] audioData)
    {
        // EnqueueAsync runs the setup on the UI thread and completes once it has run. IsPlaying is
        // checked because a stop during merging clears it, and in that case nothing plays.
        await MyDispatcherQueue.EnqueueAsync(() =>
        {
            Processing = false;
            if (IsPlaying)
            {
                try
                {
                    // The new reader and device replace the fields, so pause, resume, cached
                    // replay and the highlight timer all act on this audio.
                    waveStream = new WaveFileReader(new MemoryStream(audioData));
                    waveOutEvent = new WaveOutEvent();
                    waveOutEvent.Init(waveStream);
                    // The end of the audio, a stop call and device errors all lead here;
                    // PlaybackCompleted listeners run after the state has been reset.
                    waveOutEvent.PlaybackStopped += (s, eventArgs) =>
                    {
                        OnStopButton();
                        PlaybackCompleted?.Invoke(this, EventArgs.Empty);
                    };
                    StartHighLightWordTimer();
                    waveOutEvent.Play();
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "TTS play merged audio failed.");
                    OnStopButton();
                    PlaybackCompleted?.Invoke(this, EventArgs.Empty);
                }
            }
        });
    }

    /// <summary>
    /// Save the audio data to a wav file.
    /// </summary>
    /// <param name="byteAudioData">The audio data to save.</param>
    /// <param name="outputPath">The output file path.</param>
    private void SaveAudioFile(byte[] byteAudioData, string outputPath)
    {
        // Save audio data to a WAV file.
        if (!string.IsNullOrEmpty(outputPath))
        {
            // Save the audio data to a specified file.
            try
            {
                // Overwrites the picked file; errors are logged, and the export then ends without
                // an alert.
                File.WriteAllBytes(outputPath, byteAudioData);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "TTS save audio file failed.");
            }
        }
    }

    /// <summary>
    /// UI update logic extracted to a separate method.
    /// </summary>
    public bool ShouldEnableTextAssistantModeButton(bool isProcessCompletion, bool isPlaying)
    {
        // Conditions: processing is complete and not playing.
        if (isProcessCompletion && !isPlaying)
        {
            // The mode and tool buttons follow the same rule: enabled only when no LLM job is
            // streaming and no audio is playing.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether the summary button should be enabled.
    /// </summary>
    public bool ShouldEnableSummaryButton(bool isProcessCompletion, bool isPlaying, bool isSummaryTemplatesLoaded)
    {
        // Conditions: processing is complete, not playing, and summary templates are loaded.
        if (isProcessCompletion && !isPlaying && isSummaryTemplatesLoaded)
        {
            // The summary button also waits for the templates, so it can stay off after the other
            // buttons are on.
            return true;
        }

        return false;
    }

    public bool ShouldEnableTextAssistantToolButton(bool isProcessCompletion, bool isPlaying)
    {
        // Conditions: processing is complete and not playing.
        if (isProcessCompletion && !isPlaying)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Get the Tts voice name according to the language.
    /// </summary>
    /// <param name="languageInfo"></param>
    /// <returns></returns>
    protected string GetTtsVoice(LanguageInfo languageInfo)
    {
        // The app's voice gender setting picks between the language's voices.
        return languageInfo.ResolveTtsVoice(MyAppSettings.VoiceGender);
    }

    /// <summary>
    /// Get the speech synthesis voice according to the input text.
    /// </summary>
    protected string GetTtsVoiceWithText(string text)
    {
        // An empty string tells callers that detection failed; RunStartTextToSpeechTask stops when
        // it gets one.
        LanguageInfo languageInfo = DetectTextLanguage(text);
        if (languageInfo != null)
        {
            return GetTtsVoice(languageInfo);
        }

        return "";
    }

    /// <summary>
    /// Returns the LanguageInfo based on the input text.
    /// </summary>
    protected LanguageInfo DetectTextLanguage(string text,
        LanguageInfo? languageInfo = null)
    {
        // If no known language is specified, the off language is used.
        if (languageInfo == null)
        {
            languageInfo = LanguageInfo.Off;
        }

        var detector = new LanguageDetector();
        detector.AddAllLanguages();
        // Only the first 500 characters are examined, and shorter text is used whole. The ISO
        // 639-2 code is mapped back to a locale key and then to a LanguageInfo.
        var detectedIso_639_2 = detector.Detect(text[..Math.Min(500, text.Length)]);
        if (string.IsNullOrEmpty(detectedIso_639_2))
        {
            return null;
        }

        var key = LanguageHelper.LocaleIsoMappingUnique
            .FirstOrDefault(x => x.Value == detectedIso_639_2)
            .Key;
        return MyLanguageHelper.GetLanguageInfo(key);
    }

    // A section of the text synthesized on its own.
    private class TextSegment
    {
        public string Text { get; set; }
        public byte[]? AudioData { get; set; }
        public List<WordBoundaryData>? WordBoundaries { get; set; }

        public TextSegment(string text)
        {
            Text = text;
        }
    }

    // Word boundary reported by the speech synthesizer.
    private class WordBoundaryData
    {
        public SpeechSynthesisBoundaryType BoundaryType { get; set; }
        /// <summary>
        /// In 100-nanosecond ticks; after DoTtsPlay shifts it, it lies on the timeline of the
        /// merged audio.
        /// </summary>
        public ulong AudioOffset { get; set; }
        public TimeSpan Duration { get; set; }
        public string? Text { get; set; }
        /// <summary>
        /// Character offset that counts from the start of the whole text after DoTtsPlay adds the
        /// section start.
        /// </summary>
        public uint TextOffset { get; set; }
        public uint WordLength { get; set; }
    }

    /// <summary>
    /// Supplied by the view; a true result blocks the action.
    /// </summary>
    public delegate Task<bool> CheckTextTooLongDelegate(string text);

    /// <summary>
    /// The view shows the title and message that the function returns. In
    /// ShowDeductionPointsErrorMessage, isExitPage is true for a duplicate sign-in, an expired
    /// session and HTTP failures.
    /// </summary>
    public delegate Task ShowAlertMessageDelegate(Func<(string, string)> contentProvider, bool isExitPage = false);
}
