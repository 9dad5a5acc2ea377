namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Audio Provider Protocol
/// </summary>
public interface IAudioFileStreamReaderDelegate
{
    /// <summary>
    /// Just read buffer, can have reusable buffer mechanizm.
    /// </summary>
    void OnReadBuffer(byte[] buffer, int bufferLength, double durationInSeconds);
}
