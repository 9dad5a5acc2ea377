namespace Pelbenor.ai.Core.Services;

/// <summary>
/// Receives the progress, text and end of a <see cref="Transcriber"/> session.
/// </summary>
public interface ITranscriberDelegate
{
    void OnTranscribeText(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId, bool isLastSegment = false, bool isFinish = false);
    void OnDuration(double durationInSeconds);
    void OnVolumeMeter(double volumeInDB);
    void OnTranscriberStopped();
    void OnAudioFileConverting();
    void OnAudioFileConverted(string newOutputFilename);
    void OnSttDisconnectedUnexpectedly();
    void OnSttConnectedOver3seconds();
    void OnSttLocalEngineFatalError(string message);
}
