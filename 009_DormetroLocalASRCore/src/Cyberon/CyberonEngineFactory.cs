namespace Dormetro.LocalASR.Core.Cyberon
{
    /// <summary>
    /// Convenience entry point for wiring the Cyberon ASR backend.
    /// </summary>
    public static class CyberonEngineFactory
    {
        /// <summary>Creates the Cyberon engine over the given model directory.</summary>
        public static IAsrEngine Create(string modelDirectory, CyberonEngineOptions? options = null)
            => new CyberonEngine(modelDirectory, options);
    }

    /// <summary>Configuration for the Cyberon CeasrHL backend.</summary>
    public sealed class CyberonEngineOptions
    {
        /// <summary>VAD endpoint-detection (EPD) trailing-silence window, in milliseconds.</summary>
        public int EpdLengthMs { get; init; } = 800;
    }
}
