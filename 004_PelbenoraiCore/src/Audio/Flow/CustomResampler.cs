/*
 * Converts PCM audio from one wave format to another through a push-then-pull NAudio chain. Input
 * bytes go into a buffer holding up to five seconds of audio. They are then read as float samples
 * through a lookahead limiter, resampled by Media Foundation to IEEE float at the target rate and
 * channel count, and converted to 16-bit PCM. ReSample adds input and pulls whatever output is
 * ready in the same call.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using System;

namespace Pelbenor.ai.Core.Audio.Flow
{
    public class CustomResampler : IDisposable
    {
        const int bufferSeconds = 5;

        static CustomResampler()
        {
            // Media Foundation is started once per process, before the first instance, because the
            // resampler depends on it.
            MediaFoundationApi.Startup();
        }

        public CustomResampler(WaveFormat srcFormat, WaveFormat tarFormat, int quality = 60)
        {
            try
            {
                // When FlowHelper identifies the source as extensible float, a plain IEEE float
                // format with the same rate and channels is used instead.
                WaveFormat sourceWaveFormat = FlowHelper.IsFormatExtendIeeeFloat(srcFormat) ?
                    WaveFormat.CreateIeeeFloatWaveFormat(srcFormat.SampleRate, srcFormat.Channels) : srcFormat;

                reSampleBuffer = new BufferedWaveProvider(sourceWaveFormat)
                {
                    ReadFully = false,
                    BufferDuration = TimeSpan.FromSeconds(bufferSeconds)
                };

                // Add the soft limiter
                LookaheadLimiterSampleProvider limiter = new(
                    reSampleBuffer.ToSampleProvider(),
                    threshold: 0.9f,
                    lookaheadMs: 5.0f,
                    releaseMs: 120f    // Pumping decay time for quiet
                );

                // Only the target's rate and channel count are used here; the 16-bit conversion
                // below sets the final sample encoding.
                WaveFormat mfTargetFormat = WaveFormat.CreateIeeeFloatWaveFormat(tarFormat.SampleRate, tarFormat.Channels);

                wmfResampler = new MediaFoundationResampler(limiter.ToWaveProvider(), mfTargetFormat)
                {
                    ResamplerQuality = quality
                };

                resampleProvider = wmfResampler.ToSampleProvider().ToWaveProvider16();
            }
            catch (Exception ex)
            {
                // Wraps any setup failure with the formats and quality that caused it.
                throw new Exception(
                    $"Failed to initialize CustomResampler " +
                    $"with source format {srcFormat} and target format {tarFormat} and quality {quality}. " +
                    $"See inner exception for details.", ex);
            }
        }

        public int ReSample(byte[] srcBuffer, int srcOffset, int srcCount, byte[] outBuffer, int outOffset, int outCount)
        {
            reSampleBuffer.AddSamples(srcBuffer, srcOffset, srcCount);
            // Returns the number of bytes actually produced. Because ReadFully is false, this can
            // be less than outCount or zero while the resampler is still buffering.
            return resampleProvider.Read(outBuffer, outOffset, outCount);
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            wmfResampler?.Dispose();
        }

        private readonly BufferedWaveProvider reSampleBuffer;
        private readonly MediaFoundationResampler wmfResampler;
        private readonly IWaveProvider resampleProvider;

        private bool isDisposed = false;
    }

}
