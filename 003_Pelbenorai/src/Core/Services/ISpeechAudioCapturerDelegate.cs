namespace Pelbenor.ai.Core.Services;

/// <summary>
/// Receives the captured audio and its level from a <see cref="SpeechAudioCapturer"/>.
/// </summary>
public interface ISpeechAudioCapturerDelegate
{
    /// <summary>When set, the captured audio is not sent to speech recognition.</summary>
    bool IsSuppressStt { get; set; }
    void OnBuffer(byte[] buffer, int bufferLength, double durationInSeconds);
    void OnVolumeMeter(double volumeInDB);
}
