/*
 * Wraps a native echo canceller created through WebrtcInterop, whose handle this object owns from
 * construction until Dispose or the finalizer releases it. Callers supply matching blocks of
 * speaker (render) and microphone (capture) float samples. They pass either managed per-channel
 * arrays, which ProcessAudio pins and turns into pointer arrays, or ready-made native pointers
 * through ProcessAudioUnsafe. Both paths end in the same native call, which writes the
 * echo-cancelled capture signal as 16-bit PCM into a byte buffer. The sample rate and channel
 * counts fixed at construction are reused on every call.
 */
using System;
using System.Runtime.InteropServices;

namespace WebrtcWrapperDotNet
{
    /// <summary>
    /// WebRTC 音訊回音消除 (AEC) 的 .NET 封裝類別
    /// </summary>
    public class WebrtcAec : IDisposable, IWebrtcAec
    {
        /// <summary>
        /// Opaque native instance handle, set to IntPtr.Zero once released; the constructor throws
        /// rather than keep a zero handle.
        /// </summary>
        private IntPtr aecHandle;
        private readonly int sampleRate;
        private readonly int renderChannels;
        private readonly int captureChannels;
        /// <summary>
        /// Set once by Dispose(bool) and checked by ThrowIfDisposed at the start of both processing
        /// methods.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// 初始化 AEC 實例
        /// </summary>
        /// <param name="sampleRate">取樣率（例如 16kHz = 16000）</param>
        /// <param name="renderChannels">喇叭（參考訊號）的通道數</param>
        /// <param name="captureChannels">MIC（待處理訊號）的通道數</param>
        public WebrtcAec(int sampleRate, int renderChannels, int captureChannels)
        {
            this.sampleRate = sampleRate;
            this.renderChannels = renderChannels;
            this.captureChannels = captureChannels;
            // Channel counts are widened through ulong to UIntPtr to fit the native pointer-sized
            // count parameters.
            this.aecHandle = WebrtcInterop.CreateEchoCanceller3(sampleRate, (UIntPtr)(ulong)renderChannels, (UIntPtr)(ulong)captureChannels);
            if (this.aecHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException("Failed to create AEC instance");
            }
        }

        /// <summary>
        /// 解構函式，確保資源釋放
        /// </summary>
        ~WebrtcAec()
        {
            // Finalizer path, which releases the native instance when Dispose was never called.
            Dispose(false);
        }

        /// <summary>
        /// 處理音訊（回音消除）
        /// </summary>
        /// <param name="renderData">喇叭訊號（參考訊號），每個通道為 float 陣列</param>
        /// <param name="captureData">MIC 訊號（待處理訊號），每個通道為 float 陣列</param>
        /// <param name="levelChange">是否有音量等級變化</param>
        /// <returns>處理後的音訊（byte 陣列），失敗回傳 null</returns>
        /// <remarks>
        /// 輸出為 16-bit PCM 格式
        /// </remarks>
        public byte[] ProcessAudio(float[][] renderData, float[][] captureData, bool levelChange = false)
        {
            this.ThrowIfDisposed();

            if (renderData == null || captureData == null)
            {
                throw new ArgumentNullException("renderData 或 captureData 不能為 null");
            }

            // The outer arrays must hold exactly one float array per channel count given to the
            // constructor.
            if (renderData.Length != this.renderChannels || captureData.Length != this.captureChannels)
            {
                throw new ArgumentException("renderData 或 captureData 的通道數與初始化時設定不符");
            }

            // The frame count comes from render channel 0, and every render and capture channel
            // must match it; for example, a 160-frame block is 10 ms at 16000 Hz.
            int firstFrameSize = renderData[0].Length;
            for (int i = 0; i < this.renderChannels; i++)
            {
                if (renderData[i].Length != firstFrameSize)
                {
                    throw new ArgumentException("所有 renderData 通道的幀數必須相同");
                }
            }

            for (int i = 0; i < this.captureChannels; i++)
            {
                if (captureData[i].Length != firstFrameSize)
                {
                    throw new ArgumentException("所有 captureData 通道的幀數必須相同");
                }
            }

            // Two bytes per 16-bit output sample across all capture channels, so 2 channels of 160
            // frames give 2 * 160 * 2 = 640 bytes.
            byte[] outputBuffer = new byte[this.captureChannels * firstFrameSize * 2];
            IntPtr[] renderPtrs = new IntPtr[this.renderChannels];
            IntPtr[] capturePtrs = new IntPtr[this.captureChannels];

            // Handles start as default structs, so the finally block can tell which ones were
            // actually allocated if pinning stops partway.
            GCHandle[] renderHandles = new GCHandle[this.renderChannels];
            GCHandle[] captureHandles = new GCHandle[this.captureChannels];

            try
            {
                // Pin 每個通道的記憶體
                for (int i = 0; i < this.renderChannels; i++)
                {
                    // Pinning keeps the garbage collector from moving each channel array while
                    // native code reads it through the raw address.
                    renderHandles[i] = GCHandle.Alloc(renderData[i], GCHandleType.Pinned);
                    renderPtrs[i] = renderHandles[i].AddrOfPinnedObject();
                }

                for (int i = 0; i < this.captureChannels; i++)
                {
                    captureHandles[i] = GCHandle.Alloc(captureData[i], GCHandleType.Pinned);
                    capturePtrs[i] = captureHandles[i].AddrOfPinnedObject();
                }

                // 呼叫 C++ DLL
                bool success;
                unsafe
                {
                    // fixed pins the two pointer arrays themselves, so native code receives a
                    // pointer to a contiguous list of per-channel float pointers.
                    fixed (IntPtr* pRenderPtrsArray = renderPtrs)
                    fixed (IntPtr* pCapturePtrsArray = capturePtrs)
                    {
                        // Output starts at offset zero and may fill the whole buffer; the frame
                        // count is the per-channel value checked above.
                        success = WebrtcInterop.WriteAndProcessAec_FloatInput(
                            this.aecHandle,
                            (IntPtr)pRenderPtrsArray,
                            (IntPtr)pCapturePtrsArray,
                            outputBuffer,
                            UIntPtr.Zero,
                            (UIntPtr)(ulong)outputBuffer.Length,
                            this.sampleRate,
                            (UIntPtr)(ulong)this.captureChannels,
                            (UIntPtr)(ulong)firstFrameSize,
                            levelChange);
                    }
                }

                // A native failure yields null rather than an exception, and the pinned handles
                // are still released in finally.
                return success ? outputBuffer : null;
            }
            finally
            {
                // 釋放 Pinned 記憶體
                for (int i = 0; i < this.renderChannels; i++)
                {
                    // IsAllocated skips slots never reached because an earlier GCHandle.Alloc
                    // threw.
                    if (renderHandles[i].IsAllocated)
                    {
                        renderHandles[i].Free();
                    }
                }

                for (int i = 0; i < this.captureChannels; i++)
                {
                    if (captureHandles[i].IsAllocated)
                    {
                        captureHandles[i].Free();
                    }
                }
            }
        }

        /// <summary>
        /// 以指標（非託管記憶體）形式處理音訊（回音消除）
        /// </summary>
        /// <param name="renderData">喇叭訊號的指標（指標陣列）</param>
        /// <param name="captureData">MIC 訊號的指標（指標陣列）</param>
        /// <param name="outputBuffer">輸出緩衝區（用於存放處理結果）</param>
        /// <param name="outputOffset">輸出緩衝區的起始偏移量（byte）</param>
        /// <param name="numFrames">每個通道的幀數（每幀為 float）</param>
        /// <param name="levelChange">是否有音量等級變化</param>
        /// <returns>處理是否成功</returns>
        /// <remarks>
        /// 呼叫者需確保：
        /// - renderData 和 captureData 指向正確的記憶體區域
        /// - 該記憶體區域至少有 channels * numFrames * sizeof(float) 的空間
        /// - 指標在呼叫期間保持有效且固定（託管記憶體需使用 GCHandle.Alloc 搭配 Pinned）
        ///
        /// 輸出為 16-bit PCM 格式，尺寸為 channels * numFrames * 2bytes
        /// </remarks>
        public bool ProcessAudioUnsafe(IntPtr renderData, IntPtr captureData, byte[] outputBuffer, int outputOffset, int numFrames, bool levelChange = false)
        {
            this.ThrowIfDisposed();

            // Unlike ProcessAudio, bad arguments here return false instead of throwing.
            if (renderData == IntPtr.Zero || captureData == IntPtr.Zero)
            {
                return false;
            }

            // The offset must fall inside the buffer, and the size passed on is what remains after
            // it; a 1000-byte buffer with offset 320 leaves 680 bytes.
            if (outputOffset < 0 || outputOffset >= outputBuffer.Length)
            {
                return false;
            }

            // The pointers are handed on unchanged, in the same pointer-array form ProcessAudio
            // builds, and the constructor's capture channel count sets the output layout.
            return WebrtcInterop.WriteAndProcessAec_FloatInput(
                this.aecHandle,
                renderData,
                captureData,
                outputBuffer,
                (UIntPtr)(ulong)outputOffset,
                (UIntPtr)(ulong)(outputBuffer.Length - outputOffset),
                this.sampleRate,
                (UIntPtr)(ulong)this.captureChannels,
                (UIntPtr)(ulong)numFrames,
                levelChange);
        }

        /// <summary>
        /// 設定音訊快取延遲（毫秒）
        /// </summary>
        /// <param name="delayMs">延遲時間（毫秒）</param>
        /// <remarks>
        /// 若系統有明確的喇叭與 MIC 延遲，應設定此值以改進 AEC 效能
        /// </remarks>
        public void SetAudioDelayMs(int delayMs)
        {
            // Passes the delay unchanged to the native instance in aecHandle.
            WebrtcInterop.SetAudioBufferDelay(this.aecHandle, delayMs);
        }

        private void ThrowIfDisposed()
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(nameof(WebrtcAec));
            }
        }

        /// <summary>
        /// IDisposable 實作
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The native handle is already freed, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            // The native instance is released whether or not disposing is true, because it is
            // unmanaged and the finalizer path must free it too; zeroing the handle prevents a
            // second release.
            if (this.aecHandle != IntPtr.Zero)
            {
                WebrtcInterop.ReleaseEchoCanceller3(this.aecHandle);
                this.aecHandle = IntPtr.Zero;
            }

            this.isDisposed = true;
        }
    }
}
