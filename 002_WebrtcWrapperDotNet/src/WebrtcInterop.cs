/*
 * Declares the cdecl P/Invoke entry points of the native wrapper library that WebrtcAec uses to
 * create, process with, tune and release an echo canceller.
 */
using System;
using System.Runtime.InteropServices;

namespace WebrtcWrapperDotNet
{
    internal static class WebrtcInterop
    {
        private const string DllName = "WebrtcWrapper.dll";

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CreateEchoCanceller3(int sampleRateHz, UIntPtr numRenderChannels, UIntPtr numCaptureChannels);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ReleaseEchoCanceller3(IntPtr handle);

        /// <summary>
        /// The bool return and levelChange are each marshalled as one byte, matching a native
        /// one-byte bool rather than the four-byte default.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool WriteAndProcessAec_FloatInput(
            IntPtr handle,
            IntPtr renderData,
            IntPtr captureData,
            byte[] outputBytes,
            UIntPtr outputOffset,
            UIntPtr outputSize,
            int sampleRateHz,
            UIntPtr numChannels,
            UIntPtr numFrames,
            [MarshalAs(UnmanagedType.I1)] bool levelChange);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetAudioBufferDelay(IntPtr handle, int delayMs);
    }
}
