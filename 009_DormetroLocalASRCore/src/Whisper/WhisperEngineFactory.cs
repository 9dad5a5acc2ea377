/*
 * Creates a WhisperEngine exposed as IAsrEngine, passing every argument through unchanged.
 */
namespace Dormetro.LocalASR.Core.Whisper;

public static class WhisperEngineFactory
{
    public static IAsrEngine Create(string whisperModelPath, string vadModelPath,
        WhisperEngineOptions? options = null, string? previewModelPath = null)
    {
        return new WhisperEngine(whisperModelPath, vadModelPath, options, previewModelPath);
    }
}
