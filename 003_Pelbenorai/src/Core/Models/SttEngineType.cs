namespace Pelbenor.ai.Core.Models;

/// <summary>
/// The speech-to-text engine of a transcription: the cloud speech service or a local Whisper model.
/// </summary>
public enum SttEngineType
{
    Azure,
    LocalWhisper,
    LocalWhisperTaigi,
}
