/*
 * Converts one capture buffer per call: it treats the bytes as 32-bit IEEE float, narrows them to
 * 16-bit, then converts them to the target format. An internal output buffer is reused whenever
 * the converted length matches the previous call.
 */
using System;
using NAudio.Wave;

namespace Pelbenor.ai.Core.Audio
{
    public class CaptureWaveStreamConverter : IDisposable
    {
        private byte[]? myConvertedBuffer;

        private readonly WaveFormat mySourceFormat;
        private readonly WaveFormat myTargetFormat;

        public CaptureWaveStreamConverter(WaveFormat sourceFormat, WaveFormat targetFormat)
        {
            mySourceFormat = sourceFormat;
            myTargetFormat = targetFormat;
        }

        public byte[] Convert(byte[] buffer, int bytesRecorded)
        {
            using (var memoryStream = new RawSourceWaveStream(buffer, 0, bytesRecorded, mySourceFormat))
            using (var convertedStream = new Wave32To16Stream(memoryStream))
            using (var resampledStream = new WaveFormatConversionStream(myTargetFormat, convertedStream))
            {
                // The returned array is this instance's own buffer, so the next Convert call may
                // overwrite it; copy it first if it must be kept.
                if (myConvertedBuffer == null || myConvertedBuffer.Length != resampledStream.Length)
                {
                    myConvertedBuffer = new byte[resampledStream.Length];
                }

                int total = 0;
                int read;
                while (total < myConvertedBuffer.Length &&
                       (read = resampledStream.Read(myConvertedBuffer, total, myConvertedBuffer.Length - total)) > 0)
                {
                    total += read;
                }

                // A short read trims the buffer to the bytes actually produced.
                if (total < myConvertedBuffer.Length)
                {
                    Array.Resize(ref myConvertedBuffer, total);
                }
            }

            return myConvertedBuffer;
        }

        public void Dispose()
        {
            if (myConvertedBuffer != null)
            {
                myConvertedBuffer = null;
            }
        }
    }
}
