using Microsoft.CognitiveServices.Speech.Audio;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.IO;

/// <summary>
/// Provides audio data stream for Azure Speech SDK.
/// Implements PullAudioInputStreamCallback to stream audio data to Azure Speech SDK.
/// </summary>
/// <remarks>
/// This class handles the following tasks:
/// 1. Stores and queues audio data from NAudio.
/// 2. Sends audio data to Azure Speech SDK.
/// 3. Performs necessary audio format conversions.
/// </remarks>
/// <example>
/// Basic usage:
/// <code>
/// var audioStream = new MyPullAudioStream();
/// audioStream.AddAudioBuffer(audioData, audioData.Length);// From NAudio
/// // To stop:
/// audioStream.Stop();
/// </code>
/// </example>
public class MyPullAudioStream : PullAudioInputStreamCallback
{
    private readonly BlockingCollection<(byte[] Data, int Length)> audioQueue;
    private readonly ArrayPool<byte> bytePool;
    private readonly MemoryStream buffer = new();
    private bool isRunning = true;

    public MyPullAudioStream()
    {
        // When queue is large than 50, it will block at add.
        audioQueue = new BlockingCollection<(byte[] Data, int Length)>(50);
        bytePool = ArrayPool<byte>.Shared;
    }

    public void Stop()
    {
        audioQueue.CompleteAdding();
        isRunning = false;
    }

    /// <summary>
    /// Add audio buffer to the queue.
    /// </summary>
    /// <param name="newBuffer">Audio buffer to be added.</param>
    /// <param name="bytesRecorded">Number of bytes recorded in the buffer.</param>
    public void AddAudioBuffer(byte[] newBuffer, int bytesRecorded)
    {
        if (isRunning)
        {
            // Get a byte array from pool, avoid GC
            byte[] buffer = bytePool.Rent(bytesRecorded);
            Array.Copy(newBuffer, 0, buffer, 0, bytesRecorded);
            // Blocks the capture caller while 50 chunks are waiting to be read.
            try
            {
                audioQueue.Add((buffer, bytesRecorded));
            }
            catch (InvalidOperationException)
            {
                // Adding was completed by Stop while this chunk was pending.
                bytePool.Return(buffer);
            }
        }
    }

    /// <summary>
    /// Method called by Azure Speech SDK to read audio data.
    /// </summary>
    public override int Read(byte[] dataBuffer, uint size)
    {
        int totalBytesRead = 0;

        while (totalBytesRead < size && isRunning)
        {
            // The buffer holds converted 16-bit PCM, and a new chunk is loaded once fewer than 4
            // unread bytes remain.
            if (buffer.Length - buffer.Position < 4)  // If Float32 data is not enough for one sample
            {
                // Waits up to 500 ms for a chunk. After Stop, items already queued are still taken
                // before this returns false.
                if (!audioQueue.TryTake(out var audioItem, TimeSpan.FromMilliseconds(500)))
                {
                    if (totalBytesRead > 0 || audioQueue.IsCompleted)
                    {
                        return totalBytesRead; // Return what has been read so far; 0 only once input is complete.
                    }
                    continue; // Nothing read yet, keep waiting for data input.
                }

                byte[] audioData = audioItem.Data;
                byte[] convertedData = ConvertFloat32ToInt16(audioData, audioItem.Length);
                buffer.SetLength(0);
                buffer.Position = 0;
                // The pooled arrays can be longer than requested, so the byte count comes from the
                // item length. For example, 3200 float bytes give 800 samples, which is 1600 PCM
                // bytes.
                buffer.Write(convertedData, 0, audioItem.Length / 4 * 2);
                buffer.Position = 0;

                // Return ArrayPool data
                bytePool.Return(audioData);
                bytePool.Return(convertedData);
            }

            int bytesToCopy = (int)Math.Min(size - totalBytesRead, buffer.Length - buffer.Position);

            int bytesRead = buffer.Read(dataBuffer, totalBytesRead, bytesToCopy);
            totalBytesRead += bytesRead;

            if (bytesRead == 0)
            {
                break;
            }
        }
        return totalBytesRead;
    }
    private byte[] ConvertFloat32ToInt16(byte[] floatBuffer, int length)
    {
        int sampleCount = length / 4; // Float32 占 4 字节
        byte[] result = bytePool.Rent(sampleCount * 2); // Int16 需要 2 字节

        for (int i = 0; i < sampleCount; i++)
        {
            float sample = BitConverter.ToSingle(floatBuffer, i * 4);
            sample = Math.Max(-1.0f, Math.Min(1.0f, sample)); // 限制范围在 [-1, 1]
            // Scales by 32767 and truncates toward zero, so 1.0 gives 32767, -1.0 gives -32767 and
            // 0.5 gives 16383. The bytes are written in machine byte order.
            BitConverter.GetBytes((short)(sample * short.MaxValue)).CopyTo(result, i * 2);
        }

        return result;
    }

    public override void Close()
    {
        base.Close();
        isRunning = false;
    }
}
