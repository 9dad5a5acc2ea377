/*
 * Defines the echo-cancellation contract that WebrtcAec implements: managed or pointer-based
 * processing into 16-bit PCM bytes, plus a delay setting.
 */
using System;

namespace WebrtcWrapperDotNet
{
    public interface IWebrtcAec
    {
        byte[] ProcessAudio(float[][] renderData, float[][] captureData, bool levelChange = false);

        bool ProcessAudioUnsafe(IntPtr renderData, IntPtr captureData, byte[] outputBuffer, int outputOffset, int numFrames, bool levelChange = false);

        void SetAudioDelayMs(int delayMs);
    }
}
