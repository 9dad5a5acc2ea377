/*
 * Shared 16-bit PCM helpers for the flow nodes: filling a FIFO with one repeated sample value,
 * turning a gain step into a linear factor, scaling samples in place, and detecting extensible
 * IEEE float formats.
 */
using NAudio.Dmo;
using NAudio.Wave;
using Pelbenor.ai.Core.Data;

namespace Pelbenor.ai.Core.Audio.Flow;

internal static class FlowHelper
{
    public static void Write16BitsPcmValue(int count, short value, FifoByteBuffer tarBuffer)
    {
        // Each sample takes two bytes. The value is written once and the filled prefix is then
        // doubled: for count 3 (6 bytes), the loop copies 2 bytes at i=2 and min(4, 2) = 2 bytes
        // at i=4.
        int bufferLength = count * 2;
        byte[] buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(bufferLength);

        try
        {
            Array.Copy(BitConverter.GetBytes(value), 0, buffer, 0, 2);
            for (int i = 2; i < bufferLength; i *= 2)
            {
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(i, bufferLength - i));
            }

            // The rented array can be longer than requested, so only bufferLength bytes are
            // written.
            tarBuffer.Write(buffer, 0, bufferLength);
        }
        finally
        {
            System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
        }
    }

    public static float CalculateGainFromScale(int level)
    {
        // The level is clamped to −10..10, and each step is 0.6 dB: 10 gives 6 dB, about 2.0×; −10
        // gives about 0.50×; 0 gives 1.0.
        if (level > 10)
            level = 10;
        else if (level < -10)
            level = -10;
        float strengthInDb = level * 0.6f;
        float Gain = (float)Math.Pow(10, strengthInDb / 20);
        return Gain;
    }

    public static unsafe void AdjustVolume(float scale, byte[] dataBuffer, int dataLen)
    {
        if (scale <= 0)
            throw new ArgumentOutOfRangeException(nameof(scale), "Scale must be greater than 0.");

        if (dataBuffer is null || dataBuffer.Length < dataLen)
        {
            throw new ArgumentNullException(nameof(dataBuffer), "Data buffer cannot be null or length less than dataLen");
        }

        if (dataLen % 2 != 0)
        {
            throw new InvalidOperationException("Capture buffer length is not aligned to 2-byte integers.");
        }

        fixed (byte* ptr = dataBuffer)
        {
            short* waveBufferPtr = (short*)ptr;

            for (int i = 0; i < dataLen / 2; i++)
            {
                // The product is truncated toward zero and then clamped, so for example 20000 ×
                // 2.0 becomes 32767 instead of wrapping around.
                var bufferOfInt = (int)(waveBufferPtr[i] * scale);
                waveBufferPtr[i] = (short)Math.Clamp(bufferOfInt, short.MinValue, short.MaxValue);
            }
        }
    }

    public static bool IsFormatExtendIeeeFloat(WaveFormat format)
    {
        return format.Encoding == WaveFormatEncoding.Extensible
            && format is WaveFormatExtensible extendedFormat
            && extendedFormat.SubFormat == AudioMediaSubtypes.MEDIASUBTYPE_IEEE_FLOAT;
    }
}
