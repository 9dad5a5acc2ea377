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

        /// <summary>
        /// Passes the stream on in whole 16-bit samples: an odd trailing byte of a chunk is held
        /// back and put in front of the next chunk, so no sample is split or lost.
        /// </summary>
        internal static async IAsyncEnumerable<ReadOnlyMemory<byte>> WholeSamples(IAsyncEnumerable<ReadOnlyMemory<byte>> audioStream)
        {
            int carryByte = -1;
            await foreach (ReadOnlyMemory<byte> chunk in audioStream.ConfigureAwait(false))
            {
                ReadOnlyMemory<byte> data = chunk;
                if (carryByte >= 0 && !chunk.IsEmpty)
                {
                    byte[] joined = new byte[chunk.Length + 1];
                    joined[0] = (byte)carryByte;
                    chunk.CopyTo(joined.AsMemory(1));
                    data = joined;
                    carryByte = -1;
                }
                if ((data.Length & 1) != 0)
                {
                    carryByte = data.Span[data.Length - 1];
                    data = data[..^1];
                }
                yield return data;
            }
        }
    }
}
