using NAudio.Wave;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Level and duration of captured NAudio buffers (16-bit PCM or 32-bit IEEE float samples).
/// </summary>
public static class NAudioHelper
{
    /// <summary>
    /// Sum of the squared samples, each scaled to [-1, 1], over all channels, and their count.
    /// </summary>
    public static void CalculateEnergy(byte[] buffer, int bytesRecorded, WaveFormat waveFormat, out double sumSquares, out int sampleCount)
    {
        sumSquares = 0;
        sampleCount = 0;
        if (waveFormat.Encoding == WaveFormatEncoding.IeeeFloat ||
            (waveFormat.Encoding == WaveFormatEncoding.Extensible && waveFormat.BitsPerSample == 32)) {
            for (var index = 0; index + 4 <= bytesRecorded; index += 4) {
                double sample = BitConverter.ToSingle(buffer, index);
                sumSquares += sample * sample;
                sampleCount++;
            }
        } else if (waveFormat.BitsPerSample == 16) {
            for (var index = 0; index + 2 <= bytesRecorded; index += 2) {
                var sample = BitConverter.ToInt16(buffer, index) / 32768.0;
                sumSquares += sample * sample;
                sampleCount++;
            }
        }
    }

    /// <summary>The level of the buffer in dBFS (-200 for silence).</summary>
    public static double CalculateDbValue(WaveInEventArgs e, WaveFormat waveFormat)
    {
        CalculateEnergy(e.Buffer, e.BytesRecorded, waveFormat, out var sumSquares, out var sampleCount);
        if (sampleCount == 0) {
            return -200;
        }
        var rms = Math.Sqrt(sumSquares / sampleCount);
        return 20 * Math.Log10(rms + 1e-10);
    }

    public static double CalculateDurationInSeconds(WaveInEventArgs e, WaveFormat waveFormat)
    {
        return waveFormat.AverageBytesPerSecond > 0 ? (double)e.BytesRecorded / waveFormat.AverageBytesPerSecond : 0;
    }
}
