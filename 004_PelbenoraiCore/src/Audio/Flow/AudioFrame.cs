using System;
using System.Buffers;

namespace Pelbenor.ai.Core.Audio.Flow
{
    /// <summary>
    /// Owns pooled copies of its buffers; whoever receives a frame must dispose it once, and must
    /// not hold on to Data after that.
    /// </summary>
    public class AudioFrame : IDisposable
    {
        public string DeviceId { get; }

        public Guid Owner { get; private set; }

        public DateTime TimeStamp { get; private set; }

        public byte[]? Data { get; private set; }
        public int DataLen { get; private set; } = 0;
        /// <summary>
        /// Pooled arrays can be longer than DataLen, so consumers must use DataLen rather than
        /// Data.Length.
        /// </summary>
        public bool HasData => Data != null && DataLen > 0 && Data.Length >= DataLen;

        public byte[]? SyncData { get; private set; }
        public int SyncDataLen { get; private set; } = 0;
        public bool HasSyncData => SyncData != null && SyncDataLen > 0 && SyncData.Length >= SyncDataLen;

        public int DataChannel { get; private set; } = 1; // 1 or more, maybe not uesd it.
        public int SyncDataChannel { get; private set; } = 1; // 1 or more, maybe not uesd it.
        public int FlowIndex { get; private set; } = 0; // 0 or more, index of audio flow node in the chain, default 0.

        public Exception? Error { get; }
        public bool HasError => Error != null;

        public AudioFrame(
            string deviceId,
            Guid owner,
            DateTime timeStamp,
            byte[] data,
            int dataLen,
            int dataChannel,
            int flowIndex,
            byte[]? syncData = null,
            int syncDataLen = 0)
        {
            DeviceId = deviceId;
            Owner = owner;
            TimeStamp = timeStamp;

            if (data == null || data.Length == 0)
            {
                throw new ArgumentNullException(nameof(data), "Data cannot be null or empty.");
            }
            if (dataLen < 0 || dataLen > data.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(dataLen), "Data length must be non-negative and less than or equal to the length of the data array.");
            }
            if (flowIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(flowIndex), "Flow index must be non-negative.");
            }

            DataLen = dataLen;
            // Rent can return a larger array. The caller's array is copied, so the caller keeps
            // ownership of its own buffer.
            Data = ArrayPool<byte>.Shared.Rent(dataLen);
            Array.Copy(data, Data, dataLen);

            DataChannel = dataChannel;

            // SyncDataLen is not checked against syncData.Length, so a value that is too large
            // makes Array.Copy throw.
            if (syncData != null)
            {
                SyncDataLen = syncDataLen;
                SyncData = ArrayPool<byte>.Shared.Rent(syncDataLen);
                Array.Copy(syncData, SyncData, syncDataLen);
            }

            FlowIndex = flowIndex;
        }

        /// <summary>
        /// Constructor to create an AudioFrame with an error. This is typically used when an error occurs in the audio flow,     
        /// allowing the next flow node to handle the error appropriately.
        /// </summary>
        public AudioFrame(Guid owner, Exception error)
        {
            Owner = owner;
            TimeStamp = DateTime.Now;

            Error = error ?? throw new ArgumentNullException(nameof(error));

            DeviceId = string.Empty;
        }

        ~AudioFrame()
        {
            // The finalizer gives buffers back to the pool when a frame is dropped without
            // Dispose.
            Dispose();
        }

        /// <summary>
        /// Disposes the buffers and returns them to the ArrayPool.
        /// Ensures that buffers are only returned to the ArrayPool if the object was constructed successfully.
        /// </summary>
        public void Dispose()
        {
            // Repeat calls, including from the finalizer after an explicit Dispose, do nothing.
            if (disposed)
            {
                return;
            }
            disposed = true;

            byte[]? buffer = Data;
            {
                // Clear references before returning to the pool to prevent use-after-free scenarios.
                Data = null;
                DataLen = 0;

                if (buffer != null)
                {
                    ArrayPool<byte>.Shared.Return(buffer);
                }
            }

            buffer = SyncData;
            {
                // Clear references before returning to the pool to prevent use-after-free scenarios.
                SyncData = null;
                SyncDataLen = 0;

                if (buffer != null)
                {
                    ArrayPool<byte>.Shared.Return(buffer);
                }
            }
        }

        private bool disposed = false;
    }

}
