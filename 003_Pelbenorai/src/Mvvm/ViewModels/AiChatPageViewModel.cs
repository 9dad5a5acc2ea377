/*
 * Runs a voice-and-text chat page against an LLM. The microphone button starts continuous speech
 * recognition on a background task: partial text fills RecognizingText, and a final phrase stops
 * the recognizer and sends the text through OnGptChat. DoGptChat sends the last 20 sentences to
 * PelbenorLlm and streams the reply into an assistant sentence through ProcessResult on the
 * dispatcher queue. When the reply is finished it is saved, then either spoken by TtsService or
 * listening is resumed; the end of playback also resumes listening. The fields mSpeechRecognizer,
 * IsTranslating and _isPageActive are shared between the UI thread and these callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuanoDex;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using TelnoVio;
using Windows.ApplicationModel.DataTransfer;

namespace Pelbenor.ai.Mvvm.ViewModels;

public partial class AiChatPageViewModel : UI.Base.BasePageViewModel
{
    /// <summary>
    /// Resolves services and subscribes to the end of TTS playback. It opens the first record in
    /// the shared history, or creates a new record titled with the current time formatted in the UI
    /// language's culture.
    /// </summary>
    public AiChatPageViewModel()
    {
        MyAppSettings = App.GetService<AppSettings>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        MyLibraryService = App.GetService<LibraryService>();
        _ttsService = new TtsService(MyDispatcherQueue);
        _ttsService.PlaybackCompleted += TtsService_PlaybackCompleted;

        MicrophoneNames = [];
        SelectedLanguageInfo = MyLanguageHelper.GetLanguageInfo(MyAppSettings.AiChatSpokenLanguage);

        if (MyLibraryService.SharedChatLibrary.History.Count > 0)
        {
            ChatRecord = MyLibraryService.SharedChatLibrary.History.First();
        }
        else
        {
            var dt = DateTime.Now;
            CultureInfo cultureInfo = CultureInfo.GetCultureInfo(MyAppSettings.UiLanguage);
            string dateTime = dt.ToString(cultureInfo);

            ChatRecord newRecord = new()
            {
                Uuid = Generic.CreateUUID(),
                Title = dateTime,
                CreatedAt = dt
            };
            ChatRecord = newRecord;
            // The new record is used at once while the library save runs in the background without
            // being awaited.
            Task.Run(async () => await MyLibraryService.AddChatRecordToLibraryAsync(newRecord));
        }
    }

    /// <summary>
    /// Asks for microphone permission first. If permission is granted, CanUseMicrophone still ends
    /// up false when no microphone device is listed.
    /// </summary>
    protected override async void OnActivated()
    {
        base.OnActivated();
        _isPageActive = true;
        CanUseMicrophone = await AudioCapturePermissions.RequestMicrophonePermission();
        if (CanUseMicrophone)
        {
            UpdateMicrophones();
            CanUseMicrophone = MicrophoneNames.Count > 0;
        }
    }

    /// <summary>
    /// The flags are cleared synchronously, so callbacks that test IsSpeechRecognizing or
    /// _isPageActive stop acting at once. Stopping the recognizer and TTS happens later, on a
    /// background task.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _isPageActive = false;
        _ttsService.StopPlayback();
        IsMicrophoneOn = false;
        IsSpeechRecognizing = false;
        _ = Task.Run(async () =>
        {
            await RunStopSpeechToTextTask();
            await _ttsService.StopTextToSpeechAsync();
        });
    }

    [ObservableProperty] private ChatRecord _chatRecord;
    private readonly LibraryService MyLibraryService;
    public PelbenorPlanEngine MyPelbenorPlanEngine { get; }
    public AppSettings MyAppSettings { get; }

    [ObservableProperty] private Languages.LanguageInfo _selectedLanguageInfo;

    [ObservableProperty] private bool _isMicrophoneOn;
    [ObservableProperty] private bool _isSpeakerOn;

    [ObservableProperty] private string _recognizingText = "";
    [ObservableProperty] private string _recognizingPlaceholder = "";

    /// <summary>
    /// True while an LLM reply is being streamed. Recognition callbacks ignore text while it is
    /// set.
    /// </summary>
    private bool IsTranslating;

    private SpeechRecognizer mSpeechRecognizer;
    private readonly TtsService _ttsService;
    /// <summary>
    /// Gates starting TTS and the automatic restart of listening after a reply.
    /// </summary>
    private bool _isPageActive = true;

    [ObservableProperty]
    private bool _isSpeechRecognizing;

    [ObservableProperty] private ObservableCollection<string> _microphoneNames;
    [ObservableProperty] private string _selectedMicrophone;
    [ObservableProperty] private bool _canUseMicrophone = true;

    [ObservableProperty] private ObservableCollection<string> _speakerNames;
    [ObservableProperty] private string _selectedSpeaker;

    partial void OnIsSpeechRecognizingChanged(bool value)
    {
        RecognizingPlaceholder = value ? MyLanguageHelper.Listening___ : " ";
    }

    [RelayCommand]
    private void OnCopyAllTextButton()
    {
        DataPackage dataPackage = new();
        string text = ChatRecord.DetailData.AggregateSentencesText("\r\n");
        text = StringExtension.InsertCopyFromPelbenorIfNeeded(text);
        dataPackage.SetText(text);
        Clipboard.SetContent(dataPackage);
    }

    [RelayCommand]
    private async Task OnClearButton()
    {
        ChatRecord.DetailData.Sentences.Clear();
        await MyLibraryService.UpdateChatRecordDetailDataAsync(ChatRecord);
    }

    [RelayCommand]
    private void OnSpeakerButton()
    {
        // Speech synthesis is stopped whether the speaker is being turned on or off.
        IsSpeakerOn = !IsSpeakerOn;
        RunStopTextToSpeechTask();
    }

    [RelayCommand]
    private void OnMicrophoneButton()
    {
        IsMicrophoneOn = !IsMicrophoneOn;
        if (IsMicrophoneOn)
        {
            // Snapshot of the typed text, so recognized speech is appended to it. For example, "Hi
            // " plus the spoken "how are you" becomes "Hi how are you".
            string recognizingText = RecognizingText;
            RunStartSpeechToTextTask(SelectedLanguageInfo.Locale, SelectedMicrophone ?? "",
                (text, offsetInTicks) =>
                {
                    if (text.Length > 0 && IsSpeechRecognizing && !IsTranslating)
                    {
                        MyDispatcherQueue.TryEnqueue(() =>
                        {
                            RecognizingText = recognizingText + text;
                        });
                    }
                },
                (text, offsetInTicks) =>
                {
                    if (text.Length > 0 && IsSpeechRecognizing && !IsTranslating)
                    {
                        // The recognizer is stopped before the reply is requested, so no further
                        // phrases arrive during the chat round. The UI-thread work then fills in
                        // the text and sends it.
                        RunStopSpeechToTextTask();
                        MyDispatcherQueue.TryEnqueue(async () =>
                        {
                            IsSpeechRecognizing = false;
                            RecognizingText = recognizingText + text;
                            await OnGptChat();
                        });
                    }
                });
            return;
        }

        RunStopSpeechToTextTask();
        IsSpeechRecognizing = false;
    }

    [RelayCommand]
    private async Task OnGptChat()
    {
        string text = RecognizingText;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        // The input is cleared before any await, so a repeated send cannot pick up the same text
        // twice.
        RecognizingText = string.Empty;

        string role = "user";
        ChatSentence chatSentence = new(text, role, DateTime.Now);
        ChatRecord.DetailData.Sentences.Add(chatSentence);
        // The user sentence is saved before the LLM call, so it is also part of the history window
        // built in DoGptChat.
        await MyLibraryService.UpdateChatRecordDetailDataAsync(ChatRecord);

        await DoGptChat(text);
    }

    private async Task DoGptChat(string text)
    {
        IsTranslating = true;
        // Builds the last window of up to 20 sentences. With 25 sentences it skips 5 and takes 20;
        // with 7 it skips 0 and takes 7.
        List<ChatSentence> list = ChatRecord.DetailData.Sentences.ToList();
        List<Message> conversation = [];
        int total = list.Count;
        int maxHistoryMessages = 20;
        int take = Math.Min(maxHistoryMessages, total);
        foreach (ChatSentence sentence in list.Skip(Math.Max(0, total - maxHistoryMessages)).Take(take).ToList())
        {
            conversation.Add(sentence.IsFromGpt
                ? new Message(Role.Assistant, sentence.Text)
                : new Message(Role.User, sentence.Text));
        }

        // responsing
        StringBuilder responsingText = new();
        StringBuilder confirmedText = new();
        ChatSentence chatSentence = null;

        // Receives LLM output and runs it on the UI thread. The assistant sentence is created on
        // the first call. isCompletedText chooses which buffer the text goes into, and isFinished
        // chooses which buffer is shown. The defaults (true, true) make one call a complete, final
        // message.
        void ProcessResult(string resultText, bool isCompletedText = true, bool isFinished = true)
        {
            MyDispatcherQueue.TryEnqueue(async () =>
            {
                if (chatSentence == null)
                {
                    string role = "assistant";
                    chatSentence = new ChatSentence(string.Empty, role, DateTime.Now);
                    ChatRecord.DetailData.Sentences.Add(chatSentence);
                }

                if (isCompletedText)
                {
                    confirmedText.Append(resultText);
                }
                else
                {
                    responsingText.Append(resultText);
                }

                string showText = string.Empty;
                if (isFinished)
                {
                    showText = confirmedText.ToString();
                }
                else
                {
                    // While streaming, the accumulated partial text is shown. On finish, only
                    // confirmedText is shown and stored.
                    showText = responsingText.ToString();
                }

                chatSentence.Text = showText;

                if (isFinished)
                {
                    // Buffers are reset and IsTranslating is released before the save, so
                    // recognition callbacks accept text again.
                    confirmedText.Clear();
                    responsingText.Clear();

                    IsTranslating = false;

                    await MyLibraryService.UpdateChatRecordDetailDataAsync(ChatRecord);

                    if (_isPageActive)
                    {
                        if (IsSpeakerOn && showText.Length > 0)
                        {
                            _ = RunStartTextToSpeechTask(showText, GetTtsVoice(SelectedLanguageInfo));
                        }
                        // When nothing is spoken, listening is restarted at once. The flag is
                        // flipped off so that OnMicrophoneButton flips it back on and starts a new
                        // recognizer.
                        if ((IsSpeakerOn && showText.Length > 0) == false && IsMicrophoneOn)
                        {
                            IsMicrophoneOn = !IsMicrophoneOn;
                            OnMicrophoneButton();
                        }
                    }
                    else if (IsMicrophoneOn)
                    {
                        // When the page is no longer visible, the flag is only cleared and no
                        // recognizer is started.
                        IsMicrophoneOn = !IsMicrophoneOn;
                    }
                }
            });
        }

        DormetroStone dormetroStone = App.GetService<DormetroStone>();
        PelbenorPromptCollection promptCollection = App.GetService<PelbenorPromptCollection>();
        // No cancellation token is passed, so the request runs until the service completes.
        ILlmService.ServiceCompleteInfo info = await PelbenorLlm.ConversationAsync(
            conversation,
            MyPelbenorPlanEngine.GetLlmType(),
            ProcessResult,
            dormetroStone,
            CancellationToken.None);
        if (info.IsSuccess == false)
        {
            // On failure, the error text goes through the default final path. It becomes the
            // assistant message and also clears IsTranslating.
            ProcessResult(GetLlmServiceCompleteInfoString(info));
        }
    }

    public Task RunStopSpeechToTextTask()
    {
        return Task.Run(async () =>
        {
            // Works on a local copy of the field. CompareExchange nulls the field only if it still
            // holds this recognizer, so one created meanwhile by a start call is kept.
            var recognizer = mSpeechRecognizer;
            if (recognizer != null)
            {
                await recognizer.StopContinuousRecognitionAsync();
                recognizer.Dispose();
                Interlocked.CompareExchange(ref mSpeechRecognizer, null, recognizer);
            }
        });
    }

    public Task RunStartSpeechToTextTask(string locale, string microphoneName, OnSpeechToTextRecognizing onSpeechToTextRecognizing, OnSpeechToTextRecognized onSpeechToTextRecognized)
    {
        // Set synchronously before the background work, so the callbacks' IsSpeechRecognizing
        // check already passes when the first results arrive.
        IsSpeechRecognizing = true;
        return Task.Run(async () =>
        {
            // Any running recognizer is stopped and disposed before it is replaced.
            var recognizer = mSpeechRecognizer;
            if (recognizer != null)
            {
                await recognizer.StopContinuousRecognitionAsync();
                recognizer.Dispose();
                mSpeechRecognizer = null;
            }
            var speechConfig = SpeechService.NewSttSpeechConfig();
            speechConfig.SpeechRecognitionLanguage = locale;
            // A phrase is ended after 800 ms of silence.
            speechConfig.SetProperty(PropertyId.Speech_SegmentationSilenceTimeoutMs, "800");
            speechConfig.SetProperty(PropertyId.SpeechServiceResponse_PostProcessingOption, "Continuous");
            AudioConfig audioConfig = null;
            try
            {
                // Picks the device whose name matches. An exception while enumerating is swallowed
                // and leaves audioConfig null, so the default microphone is used.
                foreach (IAudioDevice m in AudioDeviceMonitor.Instance.Microphones)
                {
                    if (m.Name == microphoneName)
                    {
                        audioConfig = AudioConfig.FromMicrophoneInput(m.Id);
                        break;
                    }
                }
            }
            catch
            {
            }

            if (audioConfig == null)
            {
                audioConfig = AudioConfig.FromDefaultMicrophoneInput();
            }
            mSpeechRecognizer = new SpeechRecognizer(speechConfig, audioConfig);

            // Both events are routed by result reason, so each callback fires only for its own
            // kind of result, whichever event carries it.
            mSpeechRecognizer.Recognizing += (s, e) =>
            {
                switch (e.Result.Reason)
                {
                    case ResultReason.RecognizingSpeech:
                        onSpeechToTextRecognizing(e.Result.Text, e.Result.OffsetInTicks);
                        break;
                    case ResultReason.RecognizedSpeech:
                        onSpeechToTextRecognized(e.Result.Text, e.Result.OffsetInTicks);
                        break;
                }
            };

            mSpeechRecognizer.Recognized += (s, e) =>
            {
                switch (e.Result.Reason)
                {
                    case ResultReason.RecognizingSpeech:
                        onSpeechToTextRecognizing(e.Result.Text, e.Result.OffsetInTicks);
                        break;
                    case ResultReason.RecognizedSpeech:
                        onSpeechToTextRecognized(e.Result.Text, e.Result.OffsetInTicks);
                        break;
                }
            };

            await mSpeechRecognizer.StartContinuousRecognitionAsync();
            audioConfig?.Dispose();
        });
    }

    public Task RunStopTextToSpeechTask()
    {
        return _ttsService.StopTextToSpeechAsync();
    }


    public Task RunStartTextToSpeechTask(string text, string locale)
    {
        // Returns a completed task without speaking when the page is inactive.
        if (_isPageActive == false)
            return Task.CompletedTask;
        return _ttsService.StartTextToSpeechAsync(text, locale);
    }

    /// <summary>
    /// Stops playback and, if the microphone is on, restarts listening through the same
    /// flip-then-toggle step.
    /// </summary>
    public void OnStopPlay()
    {
        _ttsService.StopPlayback();
        if (IsMicrophoneOn)
        {
            IsMicrophoneOn = false;
            OnMicrophoneButton();
        }
    }

    /// <summary>
    /// Resumes listening after a spoken reply finishes, when the microphone is on.
    /// </summary>
    private void TtsService_PlaybackCompleted(object sender, EventArgs e)
    {
        if (IsMicrophoneOn)
        {
            IsMicrophoneOn = false;
            OnMicrophoneButton();
        }
    }

    protected string GetTtsVoice(Languages.LanguageInfo languageInfo)
    {
        // Chooses the language's voice for the voice gender in the settings.
        return languageInfo.ResolveTtsVoice(MyAppSettings.VoiceGender);
    }

    /// <summary>
    /// Rebuilds the device list and selects the microphone saved in the settings, falling back to
    /// the first name. If enumeration throws, the names added so far are kept.
    /// </summary>
    public void UpdateMicrophones()
    {
        SelectedMicrophone = null;
        MicrophoneNames.Clear();

        try
        {
            foreach (IAudioDevice d in AudioDeviceMonitor.Instance.Microphones)
            {
                MicrophoneNames.Add(d.Name);

                string micFromSettings = MyAppSettings.MicrophoneName;
                if (d.Name == micFromSettings)
                {
                    SelectedMicrophone = d.Name;
                }
            }
        }
        catch
        {
        }

        if (MicrophoneNames.Count > 0 && SelectedMicrophone == null)
        {
            SelectedMicrophone = MicrophoneNames[0];
        }
    }

    /// <summary>
    /// Callback for interim text. The offset is the result's OffsetInTicks, which the chat
    /// callbacks ignore.
    /// </summary>
    public delegate void OnSpeechToTextRecognizing(string text, long offsetInTicks);

    public delegate void OnSpeechToTextRecognized(string text, long offsetInTicks);
}
