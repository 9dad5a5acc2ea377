using System;
using System.Collections.Generic;
using Pelbenor.ai.Core.Data;
using WebrtcWrapperDotNet;

namespace Pelbenor.ai.Core.Audio.Flow
{

    /// <summary>
    /// Acoustic Echo Cancellation (AEC) processor for audio streams.
    /// 
    /// How to use this class:
    /// 1. Feed this node "Mic" (Main Input) and "Loopback" (Sync Input).
    /// 2. Expect this node to output "Clean Mic" (Main Output).
    /// 
    /// If AEC fails once, all further audio is forwarded unprocessed.
    /// 
    /// Architecture & Data Types:
    /// - Mic Input (near-end): 48 kHz 16-bit mono PCM, converted to 16 kHz float (Normalized: -1.0f to 1.0f)
    /// - Spk Input (far-end): 48 kHz 16-bit mono PCM, converted to 16 kHz float (Normalized: -1.0f to 1.0f)
    /// - Output (Cleaned Mic): <c>byte[]</c> (Format: 48 kHz 16-bit mono PCM, matches mic capture stream)
    /// </summary>
    public class AecProcessor : IAudioProcessor
    {

        /// <summary>
        /// Five seconds of 48 kHz 16-bit mono audio: 48000 * 2 * 5 = 480000 bytes per FIFO.
        /// </summary>
        public const int DefaultBufferSize = 48000 * sizeof(short) * 5;

        public Guid SourceId { get; } = Guid.NewGuid();

        public AecProcessor()
        {
            // The canceller runs at 16 kHz mono; both streams are reduced 3:1 from 48 kHz before
            // they reach it.
            aec = new WebrtcAec(16000, 1, captureChannels: 1);
            aec.SetAudioDelayMs(0);

            // 960 bytes is 480 samples at 48 kHz, which become 160 float samples at 16 kHz, so
            // each pass covers 10 ms.
            srcFrameSizeForAec = 960; // Use 960 for more stable AEC perf. 
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            aec.Dispose();
        }

        public void SetNextFlow(IAudioFlowNode flowNode, int index = 0)
        {
            nextFlowNode = flowNode;
            nextFlowIndex = index;
        }

        public void SetNextSyncFlow(IAudioFlowNode flowNode, int index)
        {
            throw new NotSupportedException();
        }

        public void SetMainGainLevel(int level)
        {
            mainFlowGainLevel = level;
        }

        public void SetSyncGainLevel(int level)
        {
            throw new NotSupportedException();
        }

        public void PushFrames(List<AudioFrame> frames)
        {
            if (isDisposed)
            {
                frames.ForEach(f => f.Dispose());
                return;
            }

            // Once set, this flag is never cleared, so every later batch skips the FIFOs and the
            // canceller entirely.
            if (aecBypassed)
            {
                // AEC failed once, transparently forward all subsequent audio to the next node.
                if (nextFlowNode != null)
                {
                    nextFlowNode.PushFrames(frames);
                }
                else
                {
                    frames.ForEach(f => f.Dispose());
                }
                return;
            }

            foreach (var frame in frames)
            {
                // Error frames keep their buffers and are forwarded as they are; with no next node
                // nothing disposes them here.
                if (frame.HasError)
                {
                    nextFlowNode?.PushFrames([frame]);
                    continue;
                }

                if (!frame.HasData)
                {
                    frame.Dispose();
                    continue;
                }

                // The device id of the most recent data frame is stamped on every frame produced
                // by the loop below.
                mainFlowDeviceId = frame.DeviceId;

                fifoOnMic.Write(frame.Data, 0, frame.DataLen);

                // Reference audio is optional; when it is absent the speaker FIFO falls behind and
                // is padded in ProcessAecFrame.
                if (frame.HasSyncData)
                {
                    fifoOnSpeaker.Write(frame.SyncData, 0, frame.SyncDataLen);
                }

                frame.Dispose();
            }

            if (isDisposed)
            {
                return;
            }

            try
            {
                // Each pass consumes exactly one 960-byte block from both FIFOs, so a large batch
                // can emit several output frames.
                while (ProcessAecFrame())
                {
                    if (isDisposed)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // AEC has failed. Bypass AEC for the remainder of this session and drain
                // already-buffered mic audio unprocessed to avoid data loss during the transition.
                aecBypassed = true;
                // Any exception from conversion, the canceller or a downstream PushFrames lands
                // here and switches to passthrough.
                DrainMicFifoAsPassthrough();
            }
        }

        /// <summary>
        /// Drains the mic FIFO and forwards all buffered audio unprocessed to the next node,
        /// then discards the speaker FIFO. Called once when AEC failure is detected.
        /// </summary>
        private void DrainMicFifoAsPassthrough()
        {
            // The leftover mic bytes go out as one frame of whatever length is buffered, not in
            // 960-byte blocks.
            int available = fifoOnMic.AvailableBytes;
            if (available > 0 && nextFlowNode != null)
            {
                byte[] data = new byte[available];
                if (fifoOnMic.Read(available, data, 0))
                {
                    nextFlowNode.PushFrames([new AudioFrame(
                        mainFlowDeviceId, SourceId, DateTime.Now,
                        data, available, 1, nextFlowIndex)]);
                }
            }

            // Reference audio is discarded because it is never used again once bypass is on.
            int speakerAvailable = fifoOnSpeaker.AvailableBytes;
            if (speakerAvailable > 0)
            {
                fifoOnSpeaker.Read(speakerAvailable, new byte[speakerAvailable], 0);
            }
        }

        /// <summary>
        /// Kept virtual so the canceller call can be replaced without touching the buffering logic.
        /// </summary>
        protected virtual byte[] RunAec(float[][] render, float[][] capture)
        {
            return aec.ProcessAudio(render, capture, levelChange: false);
        }

        // Process one frame for AEC algorithm
        private bool ProcessAecFrame()
        {
            // At least two blocks (1920 bytes) of mic audio are required before any pass runs.
            if (fifoOnMic.AvailableBytes < srcFrameSizeForAec * 2)
            {
                return false;
            }

            // With at least four mic blocks buffered and the speaker more than two blocks behind,
            // the gap is filled with zeros. For example, mic 4000 and speaker 1000 bytes inserts
            // 1500 zero samples, bringing both to 4000.
            if (fifoOnMic.AvailableBytes >= srcFrameSizeForAec * 4 && fifoOnMic.AvailableBytes - fifoOnSpeaker.AvailableBytes > srcFrameSizeForAec * 2)
            {
                FlowHelper.Write16BitsPcmValue(
                    (fifoOnMic.AvailableBytes - fifoOnSpeaker.AvailableBytes) / 2,
                    0,
                    fifoOnSpeaker);
            }

            int minAvailableBytes = Math.Min(fifoOnMic.AvailableBytes, fifoOnSpeaker.AvailableBytes);
            // When the speaker has fewer than 960 bytes and was not padded, the mic data stays
            // buffered until more arrives.
            if (minAvailableBytes < srcFrameSizeForAec)
            {
                return false;
            }

            buffMic ??= new byte[srcFrameSizeForAec];
            buffSpk ??= new byte[srcFrameSizeForAec];
            fifoOnMic.Read(buffMic.Length, buffMic, 0);
            fifoOnSpeaker.Read(buffSpk.Length, buffSpk, 0);

            // Divided by 6 because each 16 kHz sample is the average of three 2-byte samples: 960
            // / 6 = 160.
            d16Mic ??= new float[srcFrameSizeForAec / 6];
            d16Spk ??= new float[srcFrameSizeForAec / 6];

            Convert48KMono16BitTo16KMono32Bit(buffMic, d16Mic);
            Convert48KMono16BitTo16KMono32Bit(buffSpk, d16Spk);

            captureData[0] = d16Mic;
            renderData[0] = d16Spk;
            // Both the canceller output and these arrays are reused on every pass.
            var aecProcessed = RunAec(renderData, captureData);
            if (aecProcessed == null)
            {
                throw new InvalidOperationException("AEC processing failed: received null output data from ProcessAudio.");
            }

            aecBuffer ??= new byte[srcFrameSizeForAec];

            // The canceller output is treated as 16-bit PCM; 160 samples repeated three times fill
            // exactly 960 bytes.
            Convert16K16BitMonoTo48K16BitMono(aecProcessed, aecBuffer);

            if (mainFlowGainLevel != 0)
            {
                FlowHelper.AdjustVolume(
                    FlowHelper.CalculateGainFromScale(mainFlowGainLevel),
                    aecBuffer, aecBuffer.Length);
            }

            // AudioFrame copies the data into its own buffer, so reusing aecBuffer on the next
            // pass does not change this frame.
            nextFlowNode?.PushFrames([new AudioFrame(
                mainFlowDeviceId,
                SourceId,
                DateTime.Now,
                aecBuffer, srcFrameSizeForAec, 1, nextFlowIndex)]);

            return true;
        }

        // Helper method to convert 48000 Hz 16-bit mono PCM to 16000 Hz 32-bit float mono
        static private void Convert48KMono16BitTo16KMono32Bit(byte[] monoBuffer, float[] downsampledBuffer)
        {
            // The sum of three shorts fits in an int; dividing by 3 * 32768 keeps the result in
            // [-1, 1).
            int sampleCount = monoBuffer.Length / 6;
            for (int p = 0; p < sampleCount; p++)
            {
                short s1 = BitConverter.ToInt16(monoBuffer, p * 6);
                short s2 = BitConverter.ToInt16(monoBuffer, p * 6 + 2);
                short s3 = BitConverter.ToInt16(monoBuffer, p * 6 + 4);
                int avg = s1 + s2 + s3;
                downsampledBuffer[p] = avg / (3 * 32768.0f);
            }
        }

        // Helper method to convert 16000 Hz 16-bit single-channel PCM to 48000 Hz 16-bit single-channel PCM
        static private void Convert16K16BitMonoTo48K16BitMono(byte[] inputBuffer, byte[] outputBuffer)
        {
            // Upsampling repeats each sample three times with no interpolation.
            int sampleCount = inputBuffer.Length / 2;
            for (int i = 0; i < sampleCount; i++)
            {
                short currentSample = BitConverter.ToInt16(inputBuffer, i * 2);
                byte[] sampleBytes = BitConverter.GetBytes(currentSample);

                for (int j = 0; j < 3; j++)
                {
                    int outputIndex = (i * 3 + j) * 2;
                    Buffer.BlockCopy(sampleBytes, 0, outputBuffer, outputIndex, 2);
                }
            }
        }

        private IAudioFlowNode nextFlowNode;
        private int nextFlowIndex = 0;
        private int mainFlowGainLevel = 0;

        private bool isDisposed = false;
        private bool aecBypassed = false;

        private readonly WebrtcAec aec;

        private string mainFlowDeviceId = string.Empty;

        private readonly FifoByteBuffer fifoOnMic = new(DefaultBufferSize);
        private readonly FifoByteBuffer fifoOnSpeaker = new(DefaultBufferSize);

        private readonly int srcFrameSizeForAec;

        private byte[]? buffMic;
        private byte[]? buffSpk;

        private float[]? d16Mic;
        private float[]? d16Spk;

        private readonly float[][] captureData = new float[1][];
        private readonly float[][] renderData = new float[1][];

        private byte[]? aecBuffer;
    }
}
