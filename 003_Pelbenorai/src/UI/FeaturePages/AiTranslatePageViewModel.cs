/*
 * Drives a two-party spoken translation page. Microphone speech in either of two chosen languages
 * is recognized, saved as a sentence in a shared translation record, translated by an LLM and
 * optionally read aloud. Recognition runs through one Speech SDK recognizer held in a field. Its
 * callbacks arrive off the UI thread and hand their work to the dispatcher queue. Each finished
 * utterance, or typed text sent by the translate command, is labelled by detected language, saved,
 * then passed to DoGptTranslate, whose streamed results fill in the sentence. When translation or
 * playback finishes, listening restarts, so listening, translating and speaking take turns;
 * IsTranslating, IsSpeechRecognizing and _isPageActive make late callbacks do nothing.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.UI.Dispatching;
using QuanoDex;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

public partial class AiTranslatePageViewModel : BasePageViewModel
{
    private readonly LibraryService MyLibraryService;
    public PelbenorPlanEngine MyPelbenorPlanEngine { get; }

    public AppSettings MyAppSettings { get; }

    [ObservableProperty] private TranslationRecord _translationRecord;
 

    [ObservableProperty] private LanguageInfo _selectedLanguageInfo;

    [ObservableProperty] private LanguageInfo _selectedLanguageInfo2;

    /// <summary>
    /// Indicates whether the microphone is turned on.
    /// </summary>
    [ObservableProperty] private bool _isMicrophoneOn;
    /// <summary>
    /// Set false on deactivation so translation and playback callbacks that finish afterwards
    /// neither speak nor restart the microphone.
    /// </summary>
    private bool _isPageActive = true;

    [ObservableProperty] private bool _isSpeakerOn = true;

    private readonly TtsService _ttsService;

    public AiTranslatePageViewModel()
    {
        MyAppSettings = App.GetService<AppSettings>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        MyLibraryService = App.GetService<LibraryService>();
        // The TTS service gets the page's dispatcher queue, and its completion event is used to
        // resume listening after a translation has been spoken.
        _ttsService = new TtsService(MyDispatcherQueue);
        _ttsService.PlaybackCompleted += TtsService_PlaybackCompleted;
        MicrophoneNames = new ObservableCollection<string>();

        SelectedLanguageInfo = MyLanguageHelper.GetLanguageInfo(MyAppSettings.AiTranslateSpokenLanguage1);
        SelectedLanguageInfo2 = MyLanguageHelper.GetLanguageInfo(MyAppSettings.AiTranslateSpokenLanguage2);

        // The page reuses the first entry of the shared history; only when the history is empty is
        // a new record created.
        if (MyLibraryService.SharedTranslationLibrary.History.Count > 0)
        {
            TranslationRecord = MyLibraryService.SharedTranslationLibrary.History.First();
        }
        else
        {
            var now = DateTime.Now;
            var timeStr = now.ToShortDateString() + " " + now.ToShortTimeString();
            var cultureInfo = CultureInfo.GetCultureInfo(MyAppSettings.UiLanguage);
            // The title is the current time formatted for the configured UI language culture, so
            // its layout follows that setting rather than the system culture.
            var title = now.ToString(cultureInfo);

            var newRecord = new TranslationRecord
            {
                Uuid = Generic.CreateUUID(),
                Title = title,
                CreatedAt = now
            };
            TranslationRecord = newRecord;
            // The record is assigned at once and saved on a background task, so the constructor
            // does not wait for the library write.
            Task.Run(async () =>
            {
                await MyLibraryService.AddTranslationRecordToLibraryAsync(newRecord);
            });
        }
    }

    protected override async void OnActivated()
    {
        base.OnActivated();
        // The flag is set before the permission request is awaited, so callbacks see the page as
        // active even while the prompt is pending.
        _isPageActive = true;
 

        CanUseMicrophone = await AudioCapturePermissions.RequestMicrophonePermission();
        if (CanUseMicrophone)
        {
            UpdateMicrophones();
            // Permission alone is not enough: the microphone counts as usable only if at least one
            // device was listed.
            CanUseMicrophone = MicrophoneNames.Count > 0;
        }
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        // The flags are cleared first, on the calling thread, so recognition and translation
        // callbacks already queued see the page as idle before the recognizer and speech output
        // are stopped in the background.
        _isPageActive = false;
        _ttsService.StopPlayback();
        IsMicrophoneOn = false;
        IsSpeechRecognizing = false;
        Task.Run(async () =>
        {
            await RunStopSpeechToTextTask();
            await _ttsService.StopTextToSpeechAsync();
        });
    }

    [RelayCommand]
    private void OnSwitchLanguageButton()
    {
        var tempInfo = SelectedLanguageInfo2;
        var tempInfo2 = SelectedLanguageInfo;
        // Both entries are looked up again by locale instead of just swapping references, so each
        // property gets a fresh LanguageInfo from the helper.
        SelectedLanguageInfo = MyLanguageHelper.GetLanguageInfo(tempInfo.Locale);
        SelectedLanguageInfo2 = MyLanguageHelper.GetLanguageInfo(tempInfo2.Locale);
    }

    [RelayCommand]
    private async Task OnClearButton()
    {
        // Only the sentences are removed; the record itself stays in the library and the emptied
        // detail data is written back.
        TranslationRecord.DetailData.Sentences.Clear();
        await MyLibraryService.UpdateTranslationRecordDetailDataAsync(TranslationRecord);

        return;
    }

    [RelayCommand]
    private void OnSpeakerButton()
    {
        // Flipping the speaker also stops any speech in progress.
        IsSpeakerOn = !IsSpeakerOn;
        RunStopTextToSpeechTask();
        // If listening was on and no translation is running, the microphone is restarted by
        // resetting the flag and calling the toggle, which turns it back on and starts a new
        // recognizer.
        if (IsMicrophoneOn && !IsTranslating)
        {
            IsMicrophoneOn = false;
            OnMicrophoneButton();
        }
    }

    [RelayCommand]
    private void OnMicrophoneButton()
    {
        IsMicrophoneOn = !IsMicrophoneOn;

        if (IsMicrophoneOn)
        {
            RunStartSpeechToTextTask();
        }
        else
        {
            RunStopSpeechToTextTask();
            IsSpeechRecognizing = false;
        }
    }

    [RelayCommand]
    private async Task OnGptTranslate()
    {
        // Sending text is ignored while speech is playing or a translation is running, so only one
        // translation streams into the record at a time.
        if (_ttsService.IsPlaying)
        {
            return;
        }

        if (IsTranslating)
            return;

        var textToTranslate = RecognizingText;
        if (textToTranslate.Length > 0)
        {
            IsMicrophoneOn = false;
            // Live recognition is stopped first so partial results cannot overwrite
            // RecognizingText while the text is being committed.
            await RunStopSpeechToTextTask();
            IsSpeechRecognizing = false;

            // Nothing happens if either chosen locale has no entry in the ISO mapping.
            if (LanguageHelper.LocaleIsoMapping.TryGetValue(SelectedLanguageInfo.Locale, out var language1) &&
                LanguageHelper.LocaleIsoMapping.TryGetValue(SelectedLanguageInfo2.Locale, out var language2))
            {
                var defaultLanguage = language1;
                string? autoDetectedLanguage = null;

                try
                {
                    var languages = new[] { language1, language2 };
                    var languageDetector = new LanguageDetection.LanguageDetector();
                    languageDetector.AddLanguages(languages);
                    // Detection is limited to the two chosen languages; if it throws or returns
                    // null, the text is treated as the first language.
                    autoDetectedLanguage = languageDetector.Detect(textToTranslate);
                }
                catch (Exception)
                {
                }

                autoDetectedLanguage ??= defaultLanguage;

                var displayRight = true;
                // Text in the first language, or any text that is not detected as the second, is
                // labelled User 1.
                if (autoDetectedLanguage == language2)
                    displayRight = false;
                var user = displayRight ? "User 1" : "User 2";

                var sentence = new TranslationSentence(textToTranslate, user, DateTime.Now, "");

                TranslationRecord.DetailData.Sentences.Add(sentence);
                await MyLibraryService.UpdateTranslationRecordDetailDataAsync(TranslationRecord);
                RecognizingText = "";

                await DoGptTranslate(sentence);
            }
        }
    }

    private async Task DoGptTranslate(TranslationSentence textModel)
    {
        var textToTranslate = textModel.Text;
        // fromLocale is used only for the zh-TW check below; the target is the first language when
        // the sentence is on the right and the second language otherwise, which matches the voice
        // RunStartTextToSpeechTask picks.
        var fromLocale = !textModel.IsDisplayOnRight ? SelectedLanguageInfo.Locale : SelectedLanguageInfo2.Locale;
        var toLocale = textModel.IsDisplayOnRight ? SelectedLanguageInfo.Locale : SelectedLanguageInfo2.Locale;
        var toLanguageInfo = textModel.IsDisplayOnRight ? SelectedLanguageInfo : SelectedLanguageInfo2;
        // Cleared by the result handler once the final result arrives, including the failure path,
        // which calls the handler as finished.
        IsTranslating = true;

        var dormetroStone = App.GetService<DormetroStone>();
        var pelbenorPromptCollection = App.GetService<TelnoVio.PelbenorPromptCollection>();
        var llmType = MyPelbenorPlanEngine.GetLlmType();

        // Model choice for the nano plan: zh-TW into ja-JP takes the two-step path below; zh-TW
        // into en-US stays single-step on the nano model; fr-FR into de-DE switches to the default
        // model.
        if (llmType == LlmType.Gpt4p1Nano)
        {
            // two step translate through English for zh-TW to a non-English language
            var isFromZh = fromLocale == "zh-TW";
            var isToNotEn = !toLocale.StartsWith("en-");
            if (isFromZh && isToNotEn)
            {
                var responsingTwoStepText = new StringBuilder();
                var confirmedTwoStepText = new StringBuilder();
                var localeEn = MyLanguageHelper.GetLanguageInfo("en-US");
                // Chunks flagged as completed go to confirmed text and others to the in-progress
                // text; the sentence shows the in-progress text until the last call, then the
                // confirmed text, so its final value is only the confirmed chunks.
                ILlmService.ResultHandler twoStepResultHandler = (resultText, isCompletedText, isFinished) =>
                {
                    MyDispatcherQueue.TryEnqueue(async () =>
                    {
                        if (isCompletedText)
                            confirmedTwoStepText.Append(resultText);
                        else
                            responsingTwoStepText.Append(resultText);

                        var tempConfirmedTranslatedText = string.Empty;
                        if (isFinished)
                            tempConfirmedTranslatedText = confirmedTwoStepText.ToString();
                        else
                            tempConfirmedTranslatedText = responsingTwoStepText.ToString();

                        textModel.TranslatedText = tempConfirmedTranslatedText;

                        if (isFinished)
                        {
                            confirmedTwoStepText.Clear();
                            responsingTwoStepText.Clear();

                            IsTranslating = false;
                            await MyLibraryService.UpdateTranslationRecordDetailDataAsync(TranslationRecord);
                            // When the page is active, a non-empty translation is spoken if the
                            // speaker is on; otherwise listening restarts at once, and on an
                            // inactive page only the flag is cleared.
                            if (_isPageActive)
                            {
                                if (IsSpeakerOn && textModel.TranslatedText.Length > 0)
                                {
                                    RunStartTextToSpeechTask(textModel);
                                }
                                else if (IsMicrophoneOn)
                                {
                                    IsMicrophoneOn = false;
                                    OnMicrophoneButton();
                                }
                            }
                            else
                            {
                                if (IsMicrophoneOn)
                                {
                                    IsMicrophoneOn = false;
                                }
                            }
                        }
                    });
                };
                // The first language title passed is English, the intermediate language; the text
                // then goes on to the target language's English title.
                var result = await PelbenorLlm.TwoStepTranslateTextAsync(textToTranslate, localeEn.englishTitle,
                    toLanguageInfo.englishTitle, LlmType.Gpt4p1Nano, PelbenorLlm.DefaultLlmType, twoStepResultHandler,
                    dormetroStone, pelbenorPromptCollection, CancellationToken.None);

                if (!result.IsSuccess)
                {
                    // On failure the error description is sent through the handler as finished,
                    // completed text, so it becomes the sentence's translation and the normal
                    // finish steps run.
                    twoStepResultHandler(GetLlmServiceCompleteInfoString(result), true, true);
                }

                // Returns here so the single-step path below does not translate the same sentence
                // again.
                return;
            }
            else
            {
                if (!isFromZh)
                {
                    llmType = PelbenorLlm.DefaultLlmType;
                }
            }
        }

        var responsingText = new StringBuilder();
        var confirmedText = new StringBuilder();
        {
            // Same streaming and finish rules as the two-step handler: in-progress chunks are
            // shown while streaming, the confirmed text is kept at the end, then the record is
            // saved and speech or listening follows.
            ILlmService.ResultHandler resultHandler = (resultText, isCompletedText, isFinished) =>
            {
                MyDispatcherQueue.TryEnqueue(async () =>
                {
                    if (isCompletedText)
                        confirmedText.Append(resultText);
                    else
                        responsingText.Append(resultText);

                    var tempConfirmedTranslatedText = string.Empty;
                    if (isFinished)
                        tempConfirmedTranslatedText = confirmedText.ToString();
                    else
                        tempConfirmedTranslatedText = responsingText.ToString();

                    textModel.TranslatedText = tempConfirmedTranslatedText;

                    if (isFinished)
                    {
                        confirmedText.Clear();
                        responsingText.Clear();

                        IsTranslating = false;
                        await MyLibraryService.UpdateTranslationRecordDetailDataAsync(TranslationRecord);
                        if (_isPageActive)
                        {
                            if (IsSpeakerOn && textModel.TranslatedText.Length > 0)
                            {
                                RunStartTextToSpeechTask(textModel);
                            }
                            else if (IsMicrophoneOn)
                            {
                                IsMicrophoneOn = false;
                                OnMicrophoneButton();
                            }
                        }
                        else
                        {
                            if (IsMicrophoneOn)
                            {
                                IsMicrophoneOn = false;
                            }
                        }
                    }
                });
            };
            // Only the target language is passed; the source is not, and the three empty
            // collections are the remaining arguments of the call.
            var result = await PelbenorLlm.TranslateTextAsync(textToTranslate, toLanguageInfo.englishTitle, [], [], [],
                llmType, resultHandler, dormetroStone, pelbenorPromptCollection, CancellationToken.None);

            if (!result.IsSuccess)
            {
                // As above, a failed call is turned into a final handler call carrying the error
                // description.
                resultHandler(GetLlmServiceCompleteInfoString(result), true, true);
            }
        }
        return;
    }

    /// <summary>
    /// Callback for a final recognition result, with the language code the recognizer detected
    /// among the configured ones.
    /// </summary>
    public delegate void OnSpeechToTextRecognized(string text, long offsetInTicks, string language);

    /// <summary>
    /// Callback for a partial hypothesis while speech is still in progress.
    /// </summary>
    public delegate void OnSpeechToTextRecognizing(string text, long offsetInTicks);

    /// <summary>
    /// Holds the live recognizer, if any; it is replaced by StartSpeechToTextAsync and cleared when
    /// recognition stops.
    /// </summary>
    private SpeechRecognizer? mSpeechRecognizer;

    [ObservableProperty] private bool _isSpeechRecognizing;

    public Task RunStopSpeechToTextTask()
    {
        return Task.Run(async () =>
        {
            if (mSpeechRecognizer is { } recognizer)
            {
                await recognizer.StopContinuousRecognitionAsync();
                recognizer.Dispose();
                // The field is cleared only if it still holds the recognizer just stopped, so a
                // recognizer created meanwhile by a new start is not lost.
                Interlocked.CompareExchange(ref mSpeechRecognizer, null, recognizer);
            }
        });
    }

    public Task RunStartSpeechToTextTask()
    {
        // Set before the background task starts, so the first partial results are accepted by the
        // checks in the callbacks.
        IsSpeechRecognizing = true;

        var languages = new string[] { SelectedLanguageInfo.Locale, SelectedLanguageInfo2.Locale };
        var microphone = SelectedMicrophone ?? "";
        // Snapshot of the text already in the box; partial results are appended to it, so earlier
        // text stays in front of the live hypothesis.
        var recognizingText = RecognizingText;
        return Task.Run(async () =>
        {
            await StartSpeechToTextAsync(languages, microphone, (text, offsetInTicks) =>
                {
                    // Results are dropped once listening has been turned off or while a
                    // translation runs, because callbacks can still arrive from a recognizer being
                    // stopped.
                    if (text.Length > 0 && IsSpeechRecognizing && !IsTranslating)
                    {
                        MyDispatcherQueue.TryEnqueue(() =>
                        {
                            RecognizingText = recognizingText + text;
                        });
                    }
                },
                (text, offsetInTicks, locale) =>
                {
                    if (text.Length > 0 && IsSpeechRecognizing && !IsTranslating)
                    {
                        // A final result ends this recognizer; listening resumes only after
                        // translation or playback finishes.
                        RunStopSpeechToTextTask();
                        MyDispatcherQueue.TryEnqueue(async () =>
                        {
                            IsSpeechRecognizing = false;
                            RecognizingText = text;
                            recognizingText = "";

                            // A result whose locale is not the second language is labelled User 1,
                            // including a detected code that matches neither choice.
                            var displayRight = languages[1] != locale;
                            var user = displayRight ? "User 1" : "User 2";

                            var sentence = new TranslationSentence(text, user, DateTime.Now, "");

                            TranslationRecord.DetailData.Sentences.Add(sentence);
                            await MyLibraryService.UpdateTranslationRecordDetailDataAsync(TranslationRecord);
                            RecognizingText = "";

                            await DoGptTranslate(sentence);
                        });
                    }
                });
        });
    }

    /// <summary>
    /// Performs continuous speech recognition with input from a microphone, asynchronously.
    /// </summary>
    public async Task StartSpeechToTextAsync(string[] languages, string microphoneName,
        OnSpeechToTextRecognizing OnRecognizing, OnSpeechToTextRecognized OnRecognized)
    {
        // Any earlier recognizer is stopped and disposed first, so only one recognizer listens at
        // a time.
        if (mSpeechRecognizer is { } recognizer)
        {
            await recognizer.StopContinuousRecognitionAsync();
            recognizer.Dispose();
            mSpeechRecognizer = null;
        }

        var speechConfig = SpeechService.NewSttSpeechConfigV2();
        // A pause of 800 ms ends a segment and produces a final result.
        speechConfig.SetProperty(PropertyId.Speech_SegmentationSilenceTimeoutMs, "800");
        speechConfig.SetProperty(PropertyId.SpeechServiceConnection_RecoMode, "Continuous");

        AudioConfig? audioConfig = null;
        try
        {
            // The device is matched by display name; if nothing matches or listing the devices
            // throws, the default microphone is used.
            foreach (var microphone in AudioDeviceMonitor.Instance.Microphones)
            {
                if (microphone.Name == microphoneName)
                {
                    audioConfig = AudioConfig.FromMicrophoneInput(microphone.Id);
                    break;
                }
            }
        }
        catch
        {
            /* ignore */
        }

        audioConfig ??= AudioConfig.FromDefaultMicrophoneInput();

        // The recognizer detects which of the given languages is spoken, and each final result
        // reports that language.
        var languageConfig = AutoDetectSourceLanguageConfig.FromLanguages(languages);

        mSpeechRecognizer = new SpeechRecognizer(speechConfig, languageConfig, audioConfig);

        mSpeechRecognizer.Recognizing += (s, e) =>
        {
            var result = e.Result;
            if (result.Reason == ResultReason.RecognizingSpeech)
            {
                OnRecognizing(result.Text, e.Result.OffsetInTicks);
            }
        };

        mSpeechRecognizer.Recognized += (s, e) =>
        {
            var result = e.Result;
            if (result.Reason == ResultReason.RecognizedSpeech)
            {
                var recognizedLanguage = AutoDetectSourceLanguageResult.FromResult(e.Result);
                OnRecognized(result.Text, e.Result.OffsetInTicks, recognizedLanguage.Language);
            }
        };

        await mSpeechRecognizer.StartContinuousRecognitionAsync();

        audioConfig?.Dispose();
    }

    [ObservableProperty] private string _recognizingText = "";

    [ObservableProperty] private string _recognizingPlaceholder = "";

    /// <summary>
    /// A collection of microphones
    /// </summary>
    [ObservableProperty] private ObservableCollection<string> _microphoneNames;

    /// <summary>
    /// The currently selected Microphone.
    /// </summary>
    [ObservableProperty] private string? _selectedMicrophone;

    [ObservableProperty] private ObservableCollection<string> _speakerNames;

    /// <summary>
    /// The currently selected Speaker.
    /// </summary>
    [ObservableProperty] private string? _selectedSpeaker;

    /// <summary>
    /// Indicates whether the end user can use the microphone.
    /// </summary>
    [ObservableProperty] private bool _canUseMicrophone = true;

    /// <summary>
    /// Plain field, not observable; it stops new translations and makes recognition callbacks
    /// ignore results while a translation streams.
    /// </summary>
    private bool IsTranslating;

    public Task RunStopTextToSpeechTask()
    {
        return _ttsService.StopTextToSpeechAsync();
    }

    public Task RunStartTextToSpeechTask(TranslationSentence sentence)
    {
        // Nothing is spoken on an inactive page, and the completed task lets callers continue
        // normally.
        if (!_isPageActive)
        {
            return Task.CompletedTask;
        }

        var languageInfo = sentence.IsDisplayOnRight ? SelectedLanguageInfo : SelectedLanguageInfo2;
        var text = sentence.TranslatedText;
        var voice = GetTtsVoice(languageInfo);
        return _ttsService.StartTextToSpeechAsync(text, voice);
    }

    public void OnStopPlay()
    {
        // Stopping playback by hand restarts listening, the same way a natural end of playback
        // does.
        _ttsService.StopPlayback();
        if (IsMicrophoneOn)
        {
            IsMicrophoneOn = false;
            OnMicrophoneButton();
        }
    }

    private void TtsService_PlaybackCompleted(object? sender, EventArgs e)
    {
        // After a spoken translation ends, listening resumes only if the microphone was on.
        if (IsMicrophoneOn)
        {
            IsMicrophoneOn = false;
            OnMicrophoneButton();
        }
    }

    protected string GetTtsVoice(LanguageInfo languageInfo)
    {
        // The voice follows the language of the translated text and the gender chosen in settings.
        return languageInfo.ResolveTtsVoice(MyAppSettings.VoiceGender);
    }

    partial void OnIsSpeechRecognizingChanged(bool value)
    {
        // A single space, not an empty string, is shown when not listening.
        RecognizingPlaceholder = value ? MyLanguageHelper.Listening___ : " ";
    }

    /// <summary>
    /// Updates the internal collection of microphones
    /// </summary>
    public void UpdateMicrophones()
    {
        // The selection is reset first; when several devices match the saved name, the last one
        // listed is selected.
        SelectedMicrophone = null;
        MicrophoneNames.Clear();

        try
        {
            foreach (var microphone in AudioDeviceMonitor.Instance.Microphones)
            {
                MicrophoneNames.Add(microphone.Name);
                var settingsMicrophoneName = MyAppSettings.MicrophoneName;
                if (microphone.Name == settingsMicrophoneName)
                {
                    SelectedMicrophone = microphone.Name;
                }
            }
        }
        catch
        {
            /* ignore */
        }

        // With no match for the saved name the first device is chosen, and with no devices the
        // selection stays null.
        if (MicrophoneNames.Count > 0 && SelectedMicrophone == null)
        {
            SelectedMicrophone = MicrophoneNames[0];
        }
    }
}
