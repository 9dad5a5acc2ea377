using System.Runtime.CompilerServices;
using System.Numerics;
using System.Buffers;

namespace Dormetro.LocalASR.Core;

/// <summary>
/// Convenience helper that streams a 16 kHz mono 16-bit PCM WAV file
/// through <see cref="IAsrEngine.TranscribeAsync"/>.
/// Reads the WAV header at runtime (no hard-coded 44-byte header offset).
/// </summary>
public static class WavTranscriber
{
    public static async IAsyncEnumerable<AsrResult> TranscribeAsync(
        string wavPath,
        IAsrEngine engine,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        // The file stays open until enumeration finishes or the enumerator is disposed.
        await using var fileStream = File.OpenRead(wavPath);

        await foreach (var result in TranscribeAsync(fileStream, engine, ct).ConfigureAwait(false))
            yield return result;
    }

    /// <summary>
    /// Stream overload: reads the WAV header from the current stream position and
    /// delivers the bytes of the data chunk to the engine as PCM.
    /// </summary>
    public static async IAsyncEnumerable<AsrResult> TranscribeAsync(
        Stream wavStream,
        IAsrEngine engine,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        // The header is parsed synchronously when enumeration starts, so a bad file throws on the
        // first MoveNextAsync rather than at the call.
        int dataSize = SeekToDataChunk(wavStream);

        // Nothing is read here; reading starts only when the engine enumerates the PCM sequence.
        var pcmStream = ReadPcmAsync(wavStream, dataSize, ct);

        await foreach (var result in engine.TranscribeAsync(pcmStream, ct).ConfigureAwait(false))
            yield return result;
    }

    private const short PcmAudioFormat = 1; // WAVE_FORMAT_PCM

    /// <summary>
    /// Reads past the RIFF/WAVE header and positions the stream at the first byte
    /// of the PCM data chunk payload, and returns the payload's size in bytes.
    /// </summary>
    private static int SeekToDataChunk(Stream stream)
    {
        Span<byte> riffTag = stackalloc byte[4]; // "RIFF"
        Span<byte> sizeBuf = stackalloc byte[4];
        Span<byte> waveTag = stackalloc byte[4]; // "WAVE"

        stream.ReadExactly(riffTag);
        stream.ReadExactly(sizeBuf);
        stream.ReadExactly(waveTag);

        // The 4 bytes in sizeBuf, the RIFF size, are not checked.
        if (!riffTag.SequenceEqual("RIFF"u8) || !waveTag.SequenceEqual("WAVE"u8))
            throw new InvalidOperationException("Not a valid RIFF/WAVE file.");

        Span<byte> tag = stackalloc byte[4];
        Span<byte> size = stackalloc byte[4];
        Span<byte> fmtBuf = stackalloc byte[16];
        bool foundFmt = false;

        // A short read of either the tag or the size ends the search, which then reports a missing
        // 'data' chunk.
        while (stream.Read(tag) == 4 && stream.Read(size) == 4)
        {
            int chunkSize = BitConverter.ToInt32(size);
            if (tag.SequenceEqual("fmt "u8))
            {
                // Validate format
                stream.ReadExactly(fmtBuf);
                var audioFormat = BitConverter.ToInt16(fmtBuf[..2]);
                var channels = BitConverter.ToInt16(fmtBuf.Slice(2, 2));
                var sampleRate = BitConverter.ToInt32(fmtBuf.Slice(4, 4));
                // The bits-per-sample field sits at offset 14; the byte rate and block align at
                // offsets 8 to 13 are not checked.
                var bitsPerSample = BitConverter.ToInt16(fmtBuf.Slice(14, 2));

                if (audioFormat != PcmAudioFormat)
                    throw new InvalidOperationException($"WAV audio format must be PCM ({PcmAudioFormat}), got {audioFormat}.");
                if (channels != AudioFormat.Channels)
                    throw new InvalidOperationException($"WAV must be mono (1 channel), got {channels}.");
                if (sampleRate != AudioFormat.SampleRate)
                    throw new InvalidOperationException($"WAV sample rate must be {AudioFormat.SampleRate} Hz, got {sampleRate} Hz.");
                if (bitsPerSample != AudioFormat.BitsPerSample)
                    throw new InvalidOperationException($"WAV must be 16-bit, got {bitsPerSample}-bit.");

                // Skip rest of fmt chunk (16 bytes read so far)
                if (chunkSize > 16)
                    stream.Seek(chunkSize - 16, SeekOrigin.Current);

                foundFmt = true;
            }
            else if (tag.SequenceEqual("data"u8))
            {
                // A 'fmt ' chunk must come first, so the sample format is known to be 16 kHz mono
                // 16-bit before any samples are delivered.
                if (!foundFmt)
                    throw new InvalidOperationException("WAV 'data' chunk appeared before 'fmt' chunk.");
                return chunkSize; // stream is now positioned at start of PCM samples
            }
            else
            {
                // Skip unknown chunk (plus the RIFF pad byte when its size is odd)
                stream.Seek(chunkSize + (chunkSize & 1), SeekOrigin.Current);
            }
        }

        throw new InvalidOperationException("WAV file is missing 'data' chunk.");
    }

    /// <summary>
    /// Reads <paramref name="dataSize"/> bytes of PCM samples from the current stream position (or up to EOF) and yields them in
    /// chunks of up to 8 KB. The stream must already be positioned at the start of the
    /// PCM data chunk (i.e. call <see cref="SeekToDataChunk"/> first).
    /// </summary>
    private static async IAsyncEnumerable<ReadOnlyMemory<byte>> ReadPcmAsync(
        Stream stream,
        int dataSize,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        var buffer = new byte[8192];
        int read;

        while (dataSize > 0 && (read = await stream.ReadAsync(buffer.AsMemory(0, Math.Min(buffer.Length, dataSize)), ct).ConfigureAwait(false)) > 0)
        {
            dataSize -= read;
            // The same 8192-byte buffer is reused on every pass, so each yielded slice is only
            // valid until the next item is requested; a consumer that keeps the samples must copy
            // them first.
            yield return buffer.AsMemory(0, read);
        }
    }
}
