using Microsoft.CognitiveServices.Speech;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// Receives the results and session events of a <see cref="SpeechService"/> (cloud or local engine).
/// </summary>
public interface ISpeechServiceDelegate
{
    void OnTranscribing(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId, bool isLastSegment = false);
    void OnTranscribed(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId);
    void OnSpeechServiceStopped();
    void OnRecognitionCanceled(CancellationReason reason, CancellationErrorCode errorCode, string message);
    void OnSpeechServiceConnectedOver3seconds();
    void OnLocalEngineFatalError(string message);
}
