namespace Dormetro.LocalASR.Core
{
    /// <summary>
    /// The single, pinned audio contract for the whole ASR engine: 16 kHz / mono / 16-bit signed
    /// little-endian PCM. Every <see cref="IAsrEngine"/> and every caller assumes exactly this;
    /// nothing is resampled down here.
    /// </summary>
    public static class AudioFormat
    {
        /// <summary>Samples per second. Fixed; no resampling is performed.</summary>
        public const int SampleRate = 16000;

        /// <summary>Interleaved channel count. Always mono.</summary>
        public const int Channels = 1;

        /// <summary>Bits per sample — 16-bit signed (<see cref="short"/>) PCM.</summary>
        public const int BitsPerSample = 16;
    }
}
