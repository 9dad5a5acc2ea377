/*
 * Wraps a sample source and runs every sample it reads through a low-pass biquad filter, with one
 * filter per channel so each channel keeps its own state across reads.
 */
using NAudio.Dsp;
using NAudio.Wave;

namespace Pelbenor.ai.Core.Audio.Flow;

internal class LowPassFilterSampleProvider : ISampleProvider
{
    private readonly ISampleProvider source;
    private readonly BiQuadFilter[] filters;

    public WaveFormat WaveFormat => source.WaveFormat;

    public LowPassFilterSampleProvider(ISampleProvider source, float cutoffFrequency)
    {
        this.source = source;
        this.filters = new BiQuadFilter[source.WaveFormat.Channels];
        for (int c = 0; c < source.WaveFormat.Channels; c++)
        {
            // A Q of 0.707 gives a Butterworth response.
            filters[c] = BiQuadFilter.LowPassFilter(source.WaveFormat.SampleRate, cutoffFrequency, 0.707f);
        }
    }

    public int Read(float[] buffer, int offset, int count)
    {
        int read = source.Read(buffer, offset, count);
        for (int n = 0; n < read; n++)
        {
            // Samples are interleaved, so with two channels n=3 maps to channel 1; this relies on
            // each read starting on a frame boundary.
            int ch = (n % source.WaveFormat.Channels);
            buffer[offset + n] = filters[ch].Transform(buffer[offset + n]);
        }
        return read;
    }
}
