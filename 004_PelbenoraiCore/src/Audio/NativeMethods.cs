/*
 * Declares the Mmdevapi entry point that asynchronously activates an audio interface for a device
 * path; PreserveSig = false turns a failing HRESULT into a thrown exception.
 */
using System.Runtime.InteropServices;
using NAudio.Wasapi.CoreAudioApi.Interfaces;

namespace Pelbenor.ai.Core.Audio;

internal static class NativeMethods
{
    [DllImport("Mmdevapi.dll", ExactSpelling = true, PreserveSig = false)]
    public static extern void ActivateAudioInterfaceAsync([In][MarshalAs(UnmanagedType.LPWStr)] string deviceInterfacePath, [In][MarshalAs(UnmanagedType.LPStruct)] Guid riid, [In] IntPtr activationParams, [In] IActivateAudioInterfaceCompletionHandler completionHandler, out IActivateAudioInterfaceAsyncOperation activationOperation);
}
