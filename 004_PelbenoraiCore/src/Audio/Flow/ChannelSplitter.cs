/*
 * Splits interleaved multi-channel 16-bit PCM frames into one mono frame per channel and pushes
 * each to its own downstream node. SetNextFlows must be called first with exactly one target per
 * channel index, because PushFrames throws on every frame until the map is complete.
 * SplitAndPushFrame copies one channel at a time into a single pooled scratch buffer, wraps it in
 * a new AudioFrame and pushes that frame before reusing the buffer for the next channel. This
 * reuse works because the AudioFrame constructor copies the bytes into its own rented array.
 */
using System;
using System.Buffers;
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Audio.Flow
{
    /// <summary>
    /// The purpose of this class is to split a multi-channel audio stream into separate streams, 
    /// each containing a single channel. The number of channels is specified during initialization, 
    /// and it must be greater than 1 since single-channel splitting is not supported.
    /// 
    /// ** DataLen is length of bytes, getting from AudioFrame.
    ///
    /// //  | This is WASAPI case (two-ch)                 |
    /// //  | ch1_sample1,ch2_sample1,ch1_sample2,ch2_sample2|
    ///
    /// //  | This is WASAPI case (four-ch)                |
    /// //  | ch1_sample1,ch2_sample1,ch3_sample1,ch4_sample1|
    /// 
    /// 
    /// //  | This is GraphicsCapture case (two-ch)          |
    /// //  | ch1_sample1,ch2_sample1,ch1_sample2,ch2_sample2|
    /// 
    /// </summary>
    public class ChannelSplitter : IAudioProcessor
    {
        /// <summary>
        /// Only 16-bit samples are handled, so one sample frame (one sample per channel) takes
        /// channelCount * 2 bytes.
        /// </summary>
        private const int BytesPerSample = 2;

        public Guid SourceId { get; } = Guid.NewGuid();

        public ChannelSplitter(int channelCount)
        {
            if (channelCount <= 1)
            {
                throw new ArgumentOutOfRangeException(nameof(channelCount), "Channel count must be greater than 1.");
            }

            this.channelCount = channelCount;
        }

        /// <summary>
        /// The whole list is validated before nextFlows is touched, so an invalid list leaves the
        /// previous map in place. Because the count must equal channelCount and each index must be
        /// unique and in range, a valid list covers every index from 0 to channelCount-1 exactly
        /// once.
        /// </summary>
        public void SetNextFlows(List<(int channelIndex, IAudioFlowNode dataFlowNode, int index, string deviceId)> tarFlows)
        {
            if (tarFlows == null || tarFlows.Count == 0)
            {
                throw new ArgumentNullException(nameof(tarFlows), "Target flows cannot be null or empty.");
            }

            if (tarFlows.Count != channelCount)
            {
                throw new ArgumentException($"The number of target flows must match the channel count ({channelCount}).", nameof(tarFlows));
            }

            HashSet<int> seenChannelIndices = [];
            foreach (var tarFlow in tarFlows)
            {
                int channelIndex = tarFlow.channelIndex;
                if (channelIndex < 0 || channelIndex > channelCount - 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(tarFlows), $"Channel index {channelIndex} is out of range. It must be between 0 and {channelCount - 1}.");
                }

                if (!seenChannelIndices.Add(channelIndex))
                {
                    throw new ArgumentException($"Duplicate channel index {channelIndex} found in target flows.", nameof(tarFlows));
                }
            }

            // Replaces the previous targets completely rather than merging with them.
            nextFlows.Clear();
            foreach ((int channelIndex, IAudioFlowNode dataFlowNode, int index, string deviceId) in tarFlows)
            {
                nextFlows[channelIndex] = (dataFlowNode, index, deviceId);
            }
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            // After this, any PushFrames call throws, because a count of 0 never equals a
            // channelCount above 1.
            nextFlows.Clear();
        }

        public void SetNextFlow(IAudioFlowNode flowNode, int index)
        {
            throw new NotSupportedException("Must be instead of SetNextFlows");
        }

        public void SetMainGainLevel(int level)
        {
            throw new NotSupportedException("Gain level adjustment is not supported for ChannelSplitter as it operates on individual channels.");
        }

        public void SetSyncGainLevel(int level)
        {
            throw new NotSupportedException("Gain level adjustment is not supported for ChannelSplitter as it operates on individual channels.");
        }

        public void PushFrames(List<AudioFrame> frames)
        {
            frames.ForEach(f => {
                // Checked per frame, which rejects frames pushed before SetNextFlows or after
                // Dispose.
                if (nextFlows.Count != channelCount)
                {
                    throw new InvalidOperationException("Invalid next flow dictionary for router");
                }

                // Error frames carry no audio to split, so they are forwarded unchanged to the
                // channel-0 target only.
                if (f.HasError)
                {
                    nextFlows[0].flow.PushFrames([f]);
                    return;
                }

                if (!f.HasData)
                {
                    f.Dispose();
                    return;
                }

                if (f.DataChannel != channelCount)
                {
                    throw new InvalidOperationException($"The provided frame's channel count ({f.DataChannel}) does not match the expected channel count ({channelCount}).");
                }

                SplitAndPushFrame(f);
                // The source frame is released once every channel frame is pushed, because each
                // new frame holds its own copy.
                f.Dispose();
            } );
        }

        private void SplitAndPushFrame(AudioFrame frame)
        {
            int blockSize = frame.DataChannel * BytesPerSample;
            // Example: with 2 channels, blockSize is 4, so a DataLen of 3840 gives 960 sample
            // frames and 1920 bytes per channel. A DataLen of 3842 is rejected.
            if (frame.DataLen % blockSize != 0)
            {
                throw new InvalidOperationException("The audio data length is not evenly divisible by the channel count and sample size.");
            }

            int frameCount = frame.DataLen / blockSize;
            ArrayPool<byte> bufferPool = ArrayPool<byte>.Shared;

            // The pool may return a larger array, so only the first frameCount * 2 bytes are
            // filled and passed on.
            byte[] splitBuffer = bufferPool.Rent(frameCount * BytesPerSample);
            try
            {
                for (int ch = 0; ch < frame.DataChannel; ch++)
                {
                    var nextFlow = nextFlows[ch];

                    for (int i = 0; i < frameCount; i++)
                    {
                        // Channel ch of sample frame i starts at byte i * blockSize + ch * 2. For
                        // example, with 4 channels, ch 2 of frame 1 starts at 8 + 4 = 12.
                        Buffer.BlockCopy(
                            frame.Data,
                            (i * blockSize) + (ch * BytesPerSample),
                            splitBuffer,
                            i * BytesPerSample,
                            BytesPerSample);
                    }

                    // Device id and flow index come from the target entry, and the timestamp comes
                    // from the source frame. The source's sync data is attached unchanged to every
                    // channel frame.
                    AudioFrame newFrame = new(
                        nextFlow.deviceId,
                        SourceId,
                        frame.TimeStamp,
                        splitBuffer,
                        frameCount * BytesPerSample,
                        1,
                        nextFlow.index,
                        frame.SyncData,
                        frame.SyncDataLen);

                    nextFlow.flow.PushFrames([newFrame]);
                }
            }
            finally
            {
                // Passing true zeroes the scratch buffer before it returns to the shared pool.
                bufferPool.Return(splitBuffer, true);
            }
        }

        private readonly int channelCount;
        private bool isDisposed = false;
        /// <summary>
        /// Keyed by channel index. PushFrames looks up each channel directly, so every index must
        /// be present.
        /// </summary>
        private readonly Dictionary<int, (IAudioFlowNode flow, int index, string deviceId)> nextFlows = [];
    }

}
