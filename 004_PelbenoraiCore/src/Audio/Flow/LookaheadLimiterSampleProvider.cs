using NAudio.Wave;

namespace Pelbenor.ai.Core.Audio.Flow;

/// <summary>
/// Peak limiter for a float (IeeeFloat) mix stream. The signal is delayed by the
/// lookahead; when the peak inside the delay line exceeds the threshold, gain is
/// lowered by at most one lookahead step per frame, and released back toward the
/// target gain with a first-order curve.
/// </summary>
internal class LookaheadLimiterSampleProvider : ISampleProvider
{
    private readonly ISampleProvider _source;
    private readonly int _channels;
    private readonly float _threshold;
    private readonly int _lookaheadFrames;
    private readonly float[] _delayLine;
    private int _delayPos;
    private readonly float _maxGainDownStep;
    private readonly float _releaseCoef;
    private float _currentGain;

    public WaveFormat WaveFormat => _source.WaveFormat;

    public LookaheadLimiterSampleProvider(
        ISampleProvider source,
        float threshold = 0.80f,
        float lookaheadMs = 5f,
        float releaseMs = 120f)
    {
        _source = source;
        _channels = source.WaveFormat.Channels;
        _threshold = threshold;

        int sampleRate = source.WaveFormat.SampleRate;
        // Lookahead is at least one frame, e.g. 48 kHz at 5 ms gives 240 frames.
        _lookaheadFrames = Math.Max(1, (int)(sampleRate * lookaheadMs / 1000f));
        _delayLine = new float[_lookaheadFrames * _channels];

        // Gain can fall from 1 to 0 within the lookahead delay.
        _maxGainDownStep = 1f / _lookaheadFrames;

        // First-order release coefficient.
        float releaseFrames = Math.Max(1, sampleRate * releaseMs / 1000f);
        // For 120 ms at 48 kHz there are 5760 frames, so the coefficient is about 0.99983 per
        // frame.
        _releaseCoef = (float)Math.Exp(-1.0 / releaseFrames);
        _currentGain = 1f;
    }

    public int Read(float[] buffer, int offset, int count)
    {
        int read = _source.Read(buffer, offset, count);
        int frames = read / _channels;

        // Small channel counts use stack memory to avoid allocating on every read.
        Span<float> delayed = _channels <= 32 ? stackalloc float[_channels] : new float[_channels];

        for (int f = 0; f < frames; f++)
        {
            int srcBase = offset + f * _channels;
            int ringBase = _delayPos * _channels;

            for (int ch = 0; ch < _channels; ch++)
            {
                // The output is the sample from one lookahead ago, while the new sample goes into
                // its slot, so gain can drop before a peak leaves the line.
                delayed[ch] = _delayLine[ringBase + ch];
                _delayLine[ringBase + ch] = buffer[srcBase + ch];
            }

            _delayPos = (_delayPos + 1) % _lookaheadFrames;

            // Cheap max-abs fold over the delay line.
            float maxAbs = 0f;
            for (int i = 0; i < _delayLine.Length; i++)
            {
                float abs = _delayLine[i] < 0 ? -_delayLine[i] : _delayLine[i];
                if (abs > maxAbs)
                    maxAbs = abs;
            }

            // The target gain brings the largest pending peak down to the threshold, e.g. a peak
            // of 1.9 at threshold 0.95 gives 0.5.
            float targetGain = maxAbs > _threshold ? _threshold / maxAbs : 1f;

            // Attack is linear and bounded to one step per frame, while release eases back
            // exponentially.
            if (targetGain < _currentGain)
                _currentGain = Math.Max(targetGain, _currentGain - _maxGainDownStep);
            else
                _currentGain = _releaseCoef * _currentGain + (1f - _releaseCoef) * targetGain;

            for (int ch = 0; ch < _channels; ch++)
                buffer[srcBase + ch] = delayed[ch] * _currentGain;
        }

        return read;
    }
}
