/*
 * Runs two speech checks one after the other for a diagnostics page: one plays a test phrase on
 * the default speaker, and one streams silence to the recognition service. It also exposes a
 * combined result for both. StartDiagnostics drives both checks and writes a separate Speech SDK
 * log file for each into the given folder, then clears RunningDiagnostics. Each check moves its
 * item's Status from Running to Success or Failure. The constructor subscribes to each item so
 * that the summary severity and message are raised again whenever a status changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Diagnostic;

public partial class DiagnosticToolPageViewModel : BasePageViewModel
{
    private readonly DiagnosticItem _ttsItem;
    private readonly DiagnosticItem _sttItem;
    public ObservableCollection<DiagnosticItem> Items { get; } = new();

    [ObservableProperty]
    private string _logFolderPath = "";

    /// <summary>
    /// Starts true so the summary reads as running from the moment the page shows. The attributes
    /// make any change here raise both summary properties again.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OverallSeverity))]
    [NotifyPropertyChangedFor(nameof(OverallMessage))]
    private bool _runningDiagnostics = true;

    public DiagnosticToolPageViewModel()
    {
        _ttsItem = new DiagnosticItem("Speech playback",
            "Plays a short test phrase through your speaker.",
            "\uE7F6");

        _sttItem = new DiagnosticItem("Speech recognition",
            "Verifies the recognition service can be reached.",
            "\uE720");

        Items.Add(_ttsItem);
        Items.Add(_sttItem);
        // OverallSeverity and OverallMessage depend on item statuses, so this subscription
        // forwards each item's Status change as a change of both.
        foreach (var item in Items)
            item.PropertyChanged += OnItemPropertyChanged;
    }

    /// <summary>
    /// Informational while checks run, then Success when GetFailureCount is zero, otherwise Error.
    /// </summary>
    public InfoBarSeverity OverallSeverity =>
        RunningDiagnostics ? InfoBarSeverity.Informational :
        GetFailureCount() == 0 ? InfoBarSeverity.Success :
        InfoBarSeverity.Error;

    /// <summary>
    /// With one of the two items failed this yields "1 of 2 checks failed."; the pattern binds the
    /// count to c, so it is computed only once.
    /// </summary>
    public string OverallMessage =>
        RunningDiagnostics ? "Running checks…" :
        GetFailureCount() is var c and > 0 ? $"{c} of {Items.Count} checks failed." :
        "All checks passed.";

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(DiagnosticItem.Status))
        {
            OnPropertyChanged(nameof(OverallSeverity));
            OnPropertyChanged(nameof(OverallMessage));
        }
    }

    private int GetFailureCount()
    {
        int count = 0;
        foreach (var item in Items)
            if (item.Status == DiagnosticStatus.Failure) count++;
        return count;
    }

    [RelayCommand]
    private async Task OnOpenLogFolderButton()
    {
        // LogFolderPath is set by StartDiagnostics; before that it holds its empty initial value.
        StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(LogFolderPath);
        await Launcher.LaunchFolderAsync(folder);
    }

    public async Task StartDiagnostics(string logFolderPath)
    {
        LogFolderPath = logFolderPath;
        // One local timestamp, to the second, is shared by both log file names so the files from a
        // single run can be matched.
        string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");

        string ttsTestText = "This is a test of the text to speech functionality.";
        string ttsLocale = "en-US";
        string ttsVoiceName = "en-US-JennyNeural";
        float ttsCurrentRate = 1.3f;

        // The checks are awaited in turn, so playback finishes before recognition starts, and
        // RunningDiagnostics turns false only after both have set their final status.
        await RunTtsDefaultSpeakerTest(_ttsItem, timestamp, logFolderPath,
            ttsTestText, ttsLocale, ttsVoiceName, ttsCurrentRate);
        await RunSttPushStreamTest(_sttItem, timestamp, logFolderPath);

        RunningDiagnostics = false;
    }

    private async Task RunTtsDefaultSpeakerTest(
    DiagnosticItem item,
    string timestamp,
    string logFolderPath,
    string text,
    string locale,
    string voiceName,
    float currentRate)
    {
        item.Status = DiagnosticStatus.Running;

        string ttsLogFilePath = Path.Combine(logFolderPath, "TTS-Diagnostics-" + timestamp + ".txt");

        var tmpSpeechConfig = SpeechService.NewTtsSpeechConfig();
        tmpSpeechConfig.SetProperty(PropertyId.Speech_LogFilename, ttsLogFilePath);
        using var audioConfig = AudioConfig.FromDefaultSpeakerOutput();
        using var tmpSpeechSynthesizer = new SpeechSynthesizer(tmpSpeechConfig, audioConfig);

        string ssml = CreateSsmlText(text, locale, voiceName, currentRate);

        using var result = await tmpSpeechSynthesizer.SpeakSsmlAsync(ssml);

        ApplyTtsResult(item, result);
    }


    private async Task RunSttPushStreamTest(
        DiagnosticItem item,
        string timestamp,
        string logFolderPath)
    {
        item.Status = DiagnosticStatus.Running;

        string sttLogFilePath =
            Path.Combine(logFolderPath, "STT-Diagnostics-" + timestamp + ".txt");

        var config = SpeechService.NewSttSpeechConfig();
        config.SetProperty(PropertyId.Speech_LogFilename, sttLogFilePath);

        using var format = AudioStreamFormat.GetWaveFormat(48000, 16, 1,
            AudioStreamWaveFormat.PCM);
        using var pushStream = AudioInputStream.CreatePushStream(format);
        using var audioConfig = AudioConfig.FromStreamInput(pushStream);
        using var recognizer = new SpeechRecognizer(config, audioConfig);

        // Completed by either Canceled or SessionStopped; TrySetResult tolerates both firing,
        // since only the first completion takes effect.
        var stopRecognition = new TaskCompletionSource<int>();
        bool gotError = false;

        recognizer.Recognized += (s, e) => { };

        recognizer.Canceled += (s, e) =>
        {
            // Only a cancellation with reason Error marks the check as failed; any other
            // cancellation reason just ends the wait.
            if (e.Reason == CancellationReason.Error)
                gotError = true;
            stopRecognition.TrySetResult(0);
        };

        recognizer.SessionStopped += (s, e) => stopRecognition.TrySetResult(0);

        await recognizer.StartContinuousRecognitionAsync();

        const int rate = 48000;
        const int bytesPerSample = 2;
        const int channels = 1;
        const int seconds = 3;
        // 48000 samples per second × 2 bytes × 1 channel × 3 seconds = 288000 bytes, three seconds
        // of audio in the 48 kHz 16-bit mono format declared above.
        int total = rate * bytesPerSample * channels * seconds;
        var silence = new byte[total];
        for (int i = 0; i < total; i++) silence[i] = 0;

        pushStream.Write(silence, total);
        // Closing the push stream tells the recognizer that no more audio follows, which lets the
        // session end and one of the handlers complete the wait.
        pushStream.Close();

        await stopRecognition.Task;
        await recognizer.StopContinuousRecognitionAsync();

        if (gotError)
        {
            item.ErrorDetail = "Something went wrong. Open the log file and share it with support.";
            item.Status = DiagnosticStatus.Failure;
            return;
        }

        item.Status = DiagnosticStatus.Success;
    }

    private static void ApplyTtsResult(DiagnosticItem item, SpeechSynthesisResult result)
    {
        // Only a completed synthesis counts as success; any other reason, such as a cancellation,
        // is reported as Failure with a pointer to the log.
        if (result.Reason == ResultReason.SynthesizingAudioCompleted)
        {
            item.Status = DiagnosticStatus.Success;
            return;
        }

        item.ErrorDetail = "Something went wrong. Open the log file and share it with support.";
        item.Status = DiagnosticStatus.Failure;
    }

    private string CreateSsmlText(string text, string? locale, string? voiceName, float rate)
    {
        // Azure prosody uses percentage delta: 1.0 = 0%, 1.5 = +50%, 0.5 = -50%
        int percentage = (int)((rate - 1.0f) * 100);
        // Negative percentages already carry their minus sign, so only non-negative ones get an
        // explicit plus: a rate of 1.25 gives 25 and "+25%", and 1.0 gives "+0%".
        string rateStr = percentage >= 0 ? $"+{percentage}%" : $"{percentage}%";

        string ssmlText = $"<speak version='1.0' xmlns='http://www.w3.org/2001/10/synthesis' xml:lang='{locale}'>\r\n" +
                           $"                    <voice name='{voiceName}'>\r\n" +
                           $"                        <prosody rate='{rateStr}'>{text}</prosody>\r\n" +
                           $"                    </voice>\r\n" +
                           $"                  </speak>";

        return ssmlText;
    }
}
