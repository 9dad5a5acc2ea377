/*
 * Generates 16-bit PCM tones and measures their RMS level for the audio tests. Also provides a
 * flow node that keeps every frame and data byte pushed to it.
 */
using Pelbenor.ai.Core.Audio.Flow;

namespace Pelbenorai.Tests.PelbenoraiCore;

/// <summary>Generated 16-bit PCM and a flow node that collects what reaches it.</summary>
internal static class Pcm
{
    /// <summary>
    /// Amplitude is a fraction of full scale, so 0.3 gives peaks near 9830.
    /// </summary>
    public static short[] Tone(double hz, double amplitude, int samples, int rate = 48000) =>
        Enumerable.Range(0, samples).Select(i => (short)(amplitude * 32767 * Math.Sin(2 * Math.PI * hz * i / rate))).ToArray();

    /// <summary>
    /// Each sample becomes two bytes, so n samples give 2n bytes.
    /// </summary>
    public static byte[] Bytes(short[] samples) => samples.SelectMany(BitConverter.GetBytes).ToArray();

    /// <summary>
    /// Zip stops at the shorter array. The output is left,right pairs, one pair per stereo frame.
    /// </summary>
    public static byte[] Interleave(short[] left, short[] right) =>
        Bytes(left.Zip(right).SelectMany(p => new[] { p.First, p.Second }).ToArray());

    /// <summary>
    /// Returns RMS as a fraction of full scale (1.0 = 32768). A trailing odd byte is ignored, and
    /// an empty span returns 0 because the divisor is at least 1.
    /// </summary>
    public static double Rms(ReadOnlySpan<byte> pcm)
    {
        double sum = 0;
        for (var i = 0; i + 1 < pcm.Length; i += 2)
        {
            double s = BitConverter.ToInt16(pcm.Slice(i, 2)) / 32768.0;
            sum += s * s;
        }
        return Math.Sqrt(sum / Math.Max(1, pcm.Length / 2));
    }
}

internal sealed class CollectingNode : IAudioFlowNode
{
    public List<byte> Data { get; } = new();
    public List<AudioFrame> Frames { get; } = new();
    public Guid SourceId { get; } = Guid.NewGuid();
    public void SetNextFlow(IAudioFlowNode flowNode, int index = 0) { }
    public void SetMainGainLevel(int level) { }
    public void SetSyncGainLevel(int level) { }
    public void Dispose() { }

    public void PushFrames(List<AudioFrame> frames)
    {
        foreach (var f in frames)
        {
            Frames.Add(f);
            // Only the first DataLen bytes of a frame are taken, not the whole Data array.
            Data.AddRange(f.Data.AsSpan(0, f.DataLen).ToArray());
        }
    }
}
