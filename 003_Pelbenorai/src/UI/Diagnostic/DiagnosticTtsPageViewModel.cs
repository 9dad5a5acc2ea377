/*
 * Runs four text-to-speech checks through the speech SDK and publishes each outcome as a text
 * property for the bound page. StartDiagnostics fixes one timestamp, sample sentence, locale,
 * voice and rate, then awaits the checks strictly in order, so only one synthesizer is active at a
 * time. Each check writes its own SDK log file named with its method number and the shared
 * timestamp. The first speaks plain text with the voice set on the config, and the other three
 * speak SSML from CreateSsmlText. The third and fourth pick an audio output explicitly, the fourth
 * using the recording scene's configured speaker when it matches a known device. If a check
 * throws, the later checks do not run and RunningDiagnostics stays true.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using Windows.Storage;
using Windows.System;

namespace Pelbenor.ai.UI.Diagnostic;

public partial class DiagnosticTtsPageViewModel : BasePageViewModel
{
    [ObservableProperty] private Uri _logFolderUri;
    [ObservableProperty] private string _logFolderPath = "";
    /// <summary>
    /// ResultText1 to ResultText4 each hold the outcome text of the check with the same method
    /// number.
    /// </summary>
    [ObservableProperty] private string _resultText1 = "";
    [ObservableProperty] private string _resultText2 = "";
    [ObservableProperty] private string _resultText3 = "";
    [ObservableProperty] private string _resultText4 = "";
    [ObservableProperty] private string _speakerName = "";
    /// <summary>
    /// Starts true and is cleared only after all four checks have finished.
    /// </summary>
    [ObservableProperty] private bool _runningDiagnostics = true;

    [RelayCommand]
    private async Task OnOpenLogFolderButton()
    {
        // LogFolderPath is empty until StartDiagnostics has set it.
        var folder = await StorageFolder.GetFolderFromPathAsync(LogFolderPath);
        await Launcher.LaunchFolderAsync(folder);
    }

    public async Task StartDiagnostics(string logFolderPath)
    {
        LogFolderPath = logFolderPath;
        
        // One 14-digit local timestamp shared by all four log file names, so the files of one run
        // sort and group together.
        var timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        var text = "This is a test of the text to speech functionality.";
        var locale = "en-US";
        var voiceName = "en-US-JennyNeural";
        // Passed to CreateSsmlText, which turns it into a signed percentage offset from the
        // neutral rate of 1.0.
        var currentRate = 1.30f;
        
        await DiagnoseTts(timestamp, logFolderPath, text, locale, voiceName);
        await DiagnoseTtsWithSsml(timestamp, logFolderPath, text, locale, voiceName, currentRate);
        await DiagnoseTtsOnDefaultSpeakerOutputWithSsml(timestamp, logFolderPath, text, locale, voiceName, currentRate);
        
        // The fourth check targets the speaker named in the recording scene's config rather than
        // the system default.
        var speakerNameForRTI = ScenesManager.shared.SceneForRecord.Config.SpeakerForRTI;
        var deviceEndpointID = "";
        // Find returns null when no speaker has that name, so the pattern fails and the endpoint
        // stays empty; if several share the name, the first one wins.
        if (AudioDeviceMonitor.Instance.Speakers.Find(m => m.Name == speakerNameForRTI) is AudioDevice speakerDevice)
            deviceEndpointID = speakerDevice.Id;
        
        // Uses the same blank-endpoint test as DiagnoseTtsOnSpeakerOutputWithSsml, so "Default" is
        // shown exactly when that check falls back to the default speaker.
        SpeakerName = string.IsNullOrWhiteSpace(deviceEndpointID) ? "Default" : speakerNameForRTI;
        await DiagnoseTtsOnSpeakerOutputWithSsml(timestamp, logFolderPath, deviceEndpointID, text, locale, voiceName, currentRate);
        
        RunningDiagnostics = false;
    }

    private async Task DiagnoseTts(string timestamp, string logFolderPath, string text, string locale, string voiceName)
    {
        var logFilePath = Path.Combine(logFolderPath, $"TTS-Diagnostics-Method1-{timestamp}.txt");
        
        var speechConfig = SpeechService.NewTtsSpeechConfig();
        speechConfig.SpeechRecognitionLanguage = locale;
        // Plain text carries no voice markup, so the voice has to come from the config in this
        // check.
        speechConfig.SpeechSynthesisVoiceName = voiceName;
        // Sends the SDK's internal log for this check alone to its own numbered file.
        speechConfig.SetProperty(PropertyId.Speech_LogFilename, logFilePath);

        // No AudioConfig is given, so output goes wherever the SDK sends it by default.
        using var synthesizer = new SpeechSynthesizer(speechConfig);
        using var result = await synthesizer.SpeakTextAsync(text);
        
        // Completed and canceled results get fixed text, with the cancellation reason, error code
        // and details on separate lines; any other reason is reported as a failure.
        ResultText1 = result.Reason switch
        {
            ResultReason.SynthesizingAudioCompleted => $"Synthesizing audio completed",
            ResultReason.Canceled => SpeechSynthesisCancellationDetails.FromResult(result) is var cancellation ? 
                $"Synthesizing audio canceled\nReason => {cancellation.Reason}\nErrorCode => {cancellation.ErrorCode}\nErrorDetails => {cancellation.ErrorDetails}" 
                : "Synthesizing audio canceled",
            _ => $"Synthesizing audio failed\n{result.Reason}"
        };
    }

    private async Task DiagnoseTtsWithSsml(string timestamp, string logFolderPath, string text, string locale, string voiceName, float currentRate)
    {
        var logFilePath = Path.Combine(logFolderPath, $"TTS-Diagnostics-Method2-{timestamp}.txt");
        
        var speechConfig = SpeechService.NewTtsSpeechConfig();
        // Only the log file is set here, because voice, language and rate come from the SSML
        // instead.
        speechConfig.SetProperty(PropertyId.Speech_LogFilename, logFilePath);

        using var synthesizer = new SpeechSynthesizer(speechConfig);
        
        var ssmlText = CreateSsmlText(text, locale, voiceName, currentRate);
        using var result = await synthesizer.SpeakSsmlAsync(ssmlText);
        
        ResultText2 = result.Reason switch
        {
            ResultReason.SynthesizingAudioCompleted => $"Synthesizing audio completed",
            ResultReason.Canceled => SpeechSynthesisCancellationDetails.FromResult(result) is var cancellation ? 
                $"Synthesizing audio canceled\nReason => {cancellation.Reason}\nErrorCode => {cancellation.ErrorCode}\nErrorDetails => {cancellation.ErrorDetails}" 
                : "Synthesizing audio canceled",
            _ => $"Synthesizing audio failed\n{result.Reason}"
        };
    }

    private async Task DiagnoseTtsOnDefaultSpeakerOutputWithSsml(string timestamp, string logFolderPath, string text, string locale, string voiceName, float currentRate)
    {
        var logFilePath = Path.Combine(logFolderPath, $"TTS-Diagnostics-Method3-{timestamp}.txt");
        
        var speechConfig = SpeechService.NewTtsSpeechConfig();
        speechConfig.SetProperty(PropertyId.Speech_LogFilename, logFilePath);

        // Names the default speaker explicitly, which is what separates this check from the second
        // one.
        using var audioConfig = AudioConfig.FromDefaultSpeakerOutput();
        using var synthesizer = new SpeechSynthesizer(speechConfig, audioConfig);
        
        var ssmlText = CreateSsmlText(text, locale, voiceName, currentRate);
        using var result = await synthesizer.SpeakSsmlAsync(ssmlText);
        
        ResultText3 = result.Reason switch
        {
            ResultReason.SynthesizingAudioCompleted => $"Synthesizing audio completed",
            ResultReason.Canceled => SpeechSynthesisCancellationDetails.FromResult(result) is var cancellation ? 
                $"Synthesizing audio canceled\nReason => {cancellation.Reason}\nErrorCode => {cancellation.ErrorCode}\nErrorDetails => {cancellation.ErrorDetails}" 
                : "Synthesizing audio canceled",
            _ => $"Synthesizing audio failed\n{result.Reason}"
        };
    }

    private async Task DiagnoseTtsOnSpeakerOutputWithSsml(string timestamp, string logFolderPath, string deviceEndpointID, string text, string locale, string voiceName, float currentRate)
    {
        var logFilePath = Path.Combine(logFolderPath, $"TTS-Diagnostics-Method4-{timestamp}.txt");
        
        var speechConfig = SpeechService.NewTtsSpeechConfig();
        speechConfig.SetProperty(PropertyId.Speech_LogFilename, logFilePath);

        // A blank endpoint ID falls back to the default speaker, in which case this check repeats
        // the third one.
        using var audioConfig = string.IsNullOrWhiteSpace(deviceEndpointID) ? AudioConfig.FromDefaultSpeakerOutput() : AudioConfig.FromSpeakerOutput(deviceEndpointID);
        using var synthesizer = new SpeechSynthesizer(speechConfig, audioConfig);
        
        var ssmlText = CreateSsmlText(text, locale, voiceName, currentRate);
        using var result = await synthesizer.SpeakSsmlAsync(ssmlText);
        
        ResultText4 = result.Reason switch
        {
            ResultReason.SynthesizingAudioCompleted => $"Synthesizing audio completed",
            ResultReason.Canceled => SpeechSynthesisCancellationDetails.FromResult(result) is var cancellation ? 
                $"Synthesizing audio canceled\nReason => {cancellation.Reason}\nErrorCode => {cancellation.ErrorCode}\nErrorDetails => {cancellation.ErrorDetails}" 
                : "Synthesizing audio canceled",
            _ => $"Synthesizing audio failed\n{result.Reason}"
        };
    }

    /// <summary>
    /// Builds the SSML document with the locale, the voice and a prosody rate wrapped around the
    /// text.
    /// </summary>
    private string CreateSsmlText(string text, string locale, string voiceName, float rate)
    {
        // Calculate rate percentage: neutral is 0% at rate 1.0
        var ratePercent = (int)((rate - 1.0f) * 100);
        // Negative values already carry a minus sign, so only zero or above gets a plus: rate 1.0
        // gives 0 and "+0%", and rate 0.5 gives -50 and "-50%".
        var ratePercentString = ratePercent >= 0 ? $"+{ratePercent}%" : $"{ratePercent}%";
        
        // The text, locale and voice name are interpolated into the markup exactly as passed.
        return @$"<speak version='1.0' xmlns='http://www.w3.org/2001/10/synthesis' xml:lang='{locale}'>
                    <voice name='{voiceName}'>
                        <prosody rate='{ratePercentString}'>{text}</prosody>
                    </voice>
                  </speak>";
    }
}
