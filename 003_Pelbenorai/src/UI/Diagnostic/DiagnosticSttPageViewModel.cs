/*
 * Runs a one-shot speech recognition test from the default microphone and reports the outcome as
 * text for the page to bind to. StartDiagnostics stores the log folder and then awaits the
 * recognition. It clears RunningDiagnostics only once that recognition has finished. The
 * recognizer writes its SDK log to a timestamped file in that folder, and the open-folder command
 * opens the same folder in the system file browser.
 */
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pelbenor.ai.Core.Utils;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Services;
using Windows.System;
using Windows.Storage;
using Path = System.IO.Path;

namespace Pelbenor.ai.UI.Diagnostic;
public partial class DiagnosticSttPageViewModel : BasePageViewModel
{
    [ObservableProperty]
    Uri _logFolderUri;

    [ObservableProperty]
    string _logFolderPath = "";

    [ObservableProperty]
    string _resultText1 = "";

    [ObservableProperty]
    string _resultText2 = "";

    [ObservableProperty]
    string _resultText3 = "";

    /// <summary>
    /// Starts true so the page shows diagnostics as running from the moment it is created; only
    /// StartDiagnostics sets it false.
    /// </summary>
    [ObservableProperty] private bool _runningDiagnostics = true;

    public DiagnosticSttPageViewModel()
    {

    }

    [RelayCommand]
    private async Task OnOpenLogFolderButton()
    {
        // Launcher needs a StorageFolder rather than a string, so the path stored by
        // StartDiagnostics is resolved first.
        StorageFolder folder = await StorageFolder.GetFolderFromPathAsync(LogFolderPath);
        await Launcher.LaunchFolderAsync(folder);
    }

    public async Task StartDiagnostics(string logFolderPath)
    {
        LogFolderPath = logFolderPath;

        string text = "This is a test of the text to speech functionality.";
        string locale = "en-US";
        string voiceName = "en-US-JennyNeural";

        // Diagnose STT
        await DiagnoseStt(logFolderPath, text, locale, voiceName);

        RunningDiagnostics = false;
    }

    private async Task DiagnoseStt(string logFolderPath, string text, string locale, string voiceName)
    {
        // The stamp has 14 digits down to the second, so each run gets its own log file unless two
        // runs start within the same second.
        string filenameFinal = Path.Combine(logFolderPath,
            $"STT-Diagnostics-Method1-{DateTime.Now:yyyyMMddHHmmss}.txt");

        var config = SpeechService.NewSttSpeechConfig();
        config.SpeechRecognitionLanguage = locale;
        // The SDK writes its log to this file, which is why the page offers to open the log folder
        // afterwards.
        config.SetProperty(PropertyId.Speech_LogFilename, filenameFinal);
        using var audioConfig = AudioConfig.FromDefaultMicrophoneInput();
        using var recognizer = new SpeechRecognizer(config, audioConfig);
        // Listens for a single utterance only, so this test covers one phrase.
        var result = await recognizer.RecognizeOnceAsync();

        string text2;

        switch (result.Reason)
        {
            case ResultReason.RecognizedSpeech:
                text2 = $"Recognized: {result.Text}";
                break;
            case ResultReason.NoMatch:
                text2 = "No speech could be recognized.";
                break;
            case ResultReason.Canceled:
                // A canceled result gives its reason, error code and details only through
                // CancellationDetails, so they are pulled out here for display.
                var cancellation = CancellationDetails.FromResult(result);
                text2 = $"Recognition canceled\nReason => {cancellation.Reason}\nErrorCode => {cancellation.ErrorCode}\nErrorDetails => {cancellation.ErrorDetails}";
                break;
            default:
                text2 = $"Recognition failed\n{result.Reason}";
                break;
        }

        ResultText1 = text2;
    }
}
