/*
 * Generates the synthetic audio that the local ASR tests use and hands it on as float samples, as
 * 16-bit PCM bytes or as an async stream of byte chunks. Models locates the model folder next to
 * this source file.
 */
using System.Runtime.CompilerServices;

namespace Pelbenorai.Tests.LocalAsrTests;

/// <summary>Synthetic 16 kHz audio: runs of a 1 kHz tone (amplitude 0.3) and silence.</summary>
internal static class TestAudio
{
    /// <summary>
    /// The compiler fills in CallerFilePath with this file's path, so the folder resolves beside
    /// the source rather than the build output.
    /// </summary>
    public static string Models([CallerFilePath] string source = "") =>
        Path.Combine(Path.GetDirectoryName(source), "Models");

    /// <summary>Seconds of tone and silence, alternating, starting with tone.</summary>
    public static float[] ToneThenSilence(params double[] seconds)
    {
        var samples = new List<float>();
        for (int run = 0; run < seconds.Length; run++)
            for (int i = 0, n = (int)(seconds[run] * 16000); i < n; i++)
                samples.Add(run % 2 == 0 ? 0.3f * MathF.Sin(2 * MathF.PI * 1000 * samples.Count / 16000f) : 0f);
        return samples.ToArray();
    }

    /// <summary>
    /// Samples are scaled by 32767 and truncated to short. BitConverter emits the bytes in the
    /// machine's byte order.
    /// </summary>
    public static byte[] Pcm(float[] samples) =>
        samples.SelectMany(s => BitConverter.GetBytes((short)(s * 32767))).ToArray();

    /// <summary>
    /// The default chunk of 3200 bytes is 1600 samples, or 100 ms, and the last chunk is shorter
    /// when the length is not a multiple of the size.
    /// </summary>
    public static async IAsyncEnumerable<ReadOnlyMemory<byte>> Chunks(byte[] pcm, int size = 3200)
    {
        for (int i = 0; i < pcm.Length; i += size)
            yield return pcm.AsMemory(i, Math.Min(size, pcm.Length - i));
        // The await only makes this an async iterator, and it completes at once.
        await Task.CompletedTask;
    }
}
