using System;

namespace Pelbenor.ai.Core.Audio.Analysis
{
    /// <summary>
    /// Second-order biquad high-pass filter (12 dB/oct Butterworth or configurable Q).
    /// Process(float) operates on one sample at a time, preserving state for continuous audio.
    /// </summary>
    public sealed class BiquadHighPassFilter
    {
        private readonly float _b0, _b1, _b2, _a1, _a2;
        private float _x1, _x2, _y1, _y2;

        /// <param name="sampleRate">Sample rate in Hz.</param>
        /// <param name="cutoffHz">Corner frequency in Hz.</param>
        /// <param name="q">Quality factor. 0.707 gives the Butterworth maximally-flat response.</param>
        public BiquadHighPassFilter(double sampleRate, double cutoffHz, double q)
        {
            // Normalized angular frequency; at 48000 Hz and a 180 Hz cutoff, w0 ≈ 0.02356 rad.
            double w0 = 2.0 * Math.PI * cutoffHz / sampleRate;
            // Bandwidth term; with q = 0.707 and w0 ≈ 0.02356, alpha ≈ 0.01666.
            double alpha = Math.Sin(w0) / (2.0 * q);
            double cosW0 = Math.Cos(w0);

            double b0 = (1.0 + cosW0) / 2.0;
            double b1 = -(1.0 + cosW0);
            double b2 = (1.0 + cosW0) / 2.0;
            double a0 = 1.0 + alpha;
            double a1 = -2.0 * cosW0;
            double a2 = 1.0 - alpha;

            // All coefficients are divided by a0 so Process can omit an a0 term.
            _b0 = (float)(b0 / a0);
            _b1 = (float)(b1 / a0);
            _b2 = (float)(b2 / a0);
            _a1 = (float)(a1 / a0);
            _a2 = (float)(a2 / a0);
        }

        public float Process(float x)
        {
            // Direct form I: the two previous inputs and two previous outputs are kept in fields,
            // so one instance must serve only one continuous stream.
            float y = _b0 * x + _b1 * _x1 + _b2 * _x2 - _a1 * _y1 - _a2 * _y2;
            _x2 = _x1;
            _x1 = x;
            _y2 = _y1;
            _y1 = y;
            return y;
        }

        /// <summary>Filters a float[] buffer in-place from <paramref name="offset"/> for <paramref name="count"/> samples.</summary>
        public void ProcessInPlace(float[] buffer, int offset, int count)
        {
            // No bounds check here; offset + count beyond the buffer length throws on indexing.
            int end = offset + count;
            for (int i = offset; i < end; i++)
                buffer[i] = Process(buffer[i]);
        }

        /// <summary>
        /// Clears history so a new stream does not inherit the previous stream's tail.
        /// </summary>
        public void Reset() => _x1 = _x2 = _y1 = _y2 = 0;
    }
}
