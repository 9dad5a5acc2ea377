/*
 * Collects 16 kHz, 16-bit little-endian PCM bytes across calls and runs the Silero ONNX model on
 * each complete 512-sample frame. Each call returns the highest speech score among the frames it
 * completed. Bytes short of a full frame stay pending for the next call. The constructor needs the
 * model file to exist and resets the model state before first use.
 */
using System;
using System.IO;

namespace Pelbenor.ai.Core.Audio
{
    internal sealed class SileroVad : IDisposable
    {
        private const int SampleRate = 16000;
        private const int FrameSamples = 512;
        private const int FrameBytes = FrameSamples * sizeof(short);

        private readonly SileroVadOnnxModel mModel;
        private int mPendingLength;
        /// <summary>
        /// Holds bytes that do not yet form a full frame; starts at four frames and grows by
        /// doubling.
        /// </summary>
        private byte[] mPendingPcm = new byte[FrameBytes * 4];

        public SileroVad(string modelPath)
        {
            if (!File.Exists(modelPath))
            {
                throw new FileNotFoundException("silero vad model not found.", modelPath);
            }

            mModel = new SileroVadOnnxModel(modelPath);
            mModel.ResetStates();
        }

        public float PredictSpeechScore(byte[] pcm16k, int lengthBytes)
        {
            // Zero or one byte returns 0 without buffering; a call that completes no frame also
            // returns 0, e.g. 600 bytes stays pending against a 1024-byte frame.
            if (lengthBytes <= 1)
            {
                return 0f;
            }

            EnsurePendingCapacity(mPendingLength + lengthBytes);
            Buffer.BlockCopy(pcm16k, 0, mPendingPcm, mPendingLength, lengthBytes);
            mPendingLength += lengthBytes;

            var maximumSpeechScore = 0f;
            while (mPendingLength >= FrameBytes)
            {
                var buffer = new float[FrameSamples];
                for (var index = 0; index < FrameSamples; index++)
                {
                    // Low byte comes first; dividing by 32768 maps each sample into [-1, 1).
                    var sample = (short)(mPendingPcm[index * 2] | (mPendingPcm[index * 2 + 1] << 8));
                    buffer[index] = sample / 32768f;
                }

                var speechScore = mModel.Call(new[] { buffer }, SampleRate)[0];
                if (speechScore > maximumSpeechScore)
                {
                    maximumSpeechScore = speechScore;
                }

                // Shifts leftover bytes to the front so the next frame starts at index 0.
                mPendingLength -= FrameBytes;
                if (mPendingLength > 0)
                {
                    Buffer.BlockCopy(mPendingPcm, FrameBytes, mPendingPcm, 0, mPendingLength);
                }
            }

            return maximumSpeechScore;
        }

        private void EnsurePendingCapacity(int required)
        {
            if (required <= mPendingPcm.Length)
            {
                return;
            }

            var size = mPendingPcm.Length;
            // E.g. capacity 4096 and required 5000 gives 8192.
            while (size < required)
            {
                size *= 2;
            }

            Array.Resize(ref mPendingPcm, size);
        }

        public void Dispose()
        {
            mModel.Dispose();
        }
    }
}
