/*
 * Builds a WasapiCaptureApp that records the audio of one process, optionally with its child
 * processes, through Windows process loopback. CreateForProcessCaptureAsync pins a native
 * parameter struct and a property variant that points at it, then starts asynchronous interface
 * activation. ActivateAudioInterfaceCompletionHandler receives the native completion, wraps the
 * resulting IAudioClient in a WasapiCaptureApp through its callback, and completes a task the
 * method awaits. Both pinned handles stay alive across the await and are freed in finally blocks,
 * whether activation succeeds or fails.
 */
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using NAudio.Wasapi.CoreAudioApi;
using NAudio.Wasapi.CoreAudioApi.Interfaces;
using NAudio.Wave;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Pelbenor.ai.Core.Audio;

public static partial class WasapiCaptureAppHelper {

    /// <summary>
    /// processId selects the target process; includeProcessTree switches the loopback mode between
    /// including and excluding its process tree. The remaining arguments pass straight to the
    /// WasapiCaptureApp constructor.
    /// </summary>
    public static async Task<WasapiCaptureApp> CreateForProcessCaptureAsync(int processId, WaveFormat format, bool includeProcessTree = true, int audioBufferMillisecondsLength = 100, bool useEventSync = true) {
        var audioClientParams = new AudioClientActivationParams {
            ActivationType = AudioClientActivationType.ProcessLoopback,
            ProcessLoopbackParams = new AudioClientProcessLoopbackParams {
                ProcessLoopbackMode =
                    includeProcessTree ? ProcessLoopbackMode.IncludeTargetProcessTree : ProcessLoopbackMode.ExcludeTargetProcessTree,
                TargetProcessId = (uint) processId,
            }
        };

        // Construct the activation parameters structure and keep the memory allocated via GCHandle.Alloc
        GCHandle hBlobData = GCHandle.Alloc(audioClientParams, GCHandleType.Pinned);
        try {
            nint blobPointer = hBlobData.AddrOfPinnedObject();
            // The variant carries the pinned parameter struct as a blob of its marshaled size;
            // native code reads it through blobPointer, so hBlobData must stay pinned until
            // activation finishes.
            var actParams = new PropVariant {
                vt = 65, blobVal =
                {
                    Length = Marshal.SizeOf(audioClientParams),
                    Data = blobPointer
                }

            };

            // Only the completion callback assigns this, so it is valid only after the await below
            // returns without throwing.
            WasapiCaptureApp captureApp = null!;

            // Runs inside ActivateCompleted on success, building the AudioClient wrapper and
            // applying the requested format before the awaiting code resumes.
            var handler = new ActivateAudioInterfaceCompletionHandler(ac2Untyped => {
                var ac2 = ac2Untyped;
                var audioClient = new AudioClient(ac2);

                captureApp = new WasapiCaptureApp(audioClient, useEventSync, audioBufferMillisecondsLength);
                captureApp.WaveFormat = format;
            });

            // Pinned for the same reason as the blob: the native call keeps the pointer until
            // completion.
            GCHandle hActivateParams = GCHandle.Alloc(actParams, GCHandleType.Pinned);
            try {
                NativeMethods.ActivateAudioInterfaceAsync("VAD\\Process_Loopback", typeof(IAudioClient).GUID,
                    hActivateParams.AddrOfPinnedObject(), handler, out var activationOperation);

                // Resumes when ActivateCompleted sets the task's result, or rethrows the HRESULT
                // or callback exception it recorded.
                await handler;

                return captureApp;
            } finally {
                // When processing is complete, GCHandle.Free is performed to return the native memory.
                hActivateParams.Free();
            }
        } finally {
            // When processing is complete, GCHandle.Free is performed to return the native memory.
            hBlobData.Free();
        }
    }

    /// <summary>
    /// Bridges the native completion callback to an awaitable task; IAgileObject marks it as
    /// callable from any COM apartment.
    /// </summary>
    internal class ActivateAudioInterfaceCompletionHandler : IActivateAudioInterfaceCompletionHandler, IAgileObject {

        private readonly Action<IAudioClient> initializeAction;
        private readonly TaskCompletionSource<IAudioClient> tcs;

        public ActivateAudioInterfaceCompletionHandler(Action<IAudioClient> initializeAction) {
            this.initializeAction = initializeAction;
            tcs = new TaskCompletionSource<IAudioClient>();
        }

        public void ActivateCompleted(IActivateAudioInterfaceAsyncOperation activateOperation) {
            activateOperation.GetActivateResult(out int resultcode, out object unknownPointer);

            // A non-zero result code fails the task; passing -1 as the error-info pointer makes
            // GetExceptionForHR build the exception from the code alone.
            if (resultcode != 0) {
                tcs.TrySetException(
                    Marshal.GetExceptionForHR(resultcode, new IntPtr(-1)) ??
                    new Exception($"GetActivateResult Exception: {resultcode}"));

                return;
            }

            var audioClient = (IAudioClient) unknownPointer;
            try {
                // Any exception from the callback is recorded on the task instead of escaping into
                // native code.
                initializeAction(audioClient);

                tcs.SetResult(audioClient);
            } catch (Exception ex) {
                tcs.TrySetException(ex);
            }
        }

        /// <summary>
        /// Lets the handler instance itself be awaited, yielding the activated IAudioClient.
        /// </summary>
        public TaskAwaiter<IAudioClient> GetAwaiter() {
            return tcs.Task.GetAwaiter();
        }
    }

    #region WinApi Structs

    /// <summary>
    /// Field order and 4-byte packing give the sequential layout that is handed to native code by
    /// pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct AudioClientActivationParams {

        public AudioClientActivationType ActivationType;
        public AudioClientProcessLoopbackParams ProcessLoopbackParams;

    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct AudioClientProcessLoopbackParams {

        public uint TargetProcessId;
        public ProcessLoopbackMode ProcessLoopbackMode;

    }

    enum AudioClientActivationType {

        Default = 0,
        ProcessLoopback,

    }

    enum ProcessLoopbackMode {

        IncludeTargetProcessTree = 0,
        ExcludeTargetProcessTree

    }
    #endregion WinApi Structs
}
