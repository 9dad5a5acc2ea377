/*
 * Wraps one native CeasrHL handle, created from a model directory and the bundled license, for
 * CyberonEngine. A caller opens a session with RecogStart, pushes PCM with AddSample, polls
 * IsStart and IsFinish, reads partial or final text, and closes with RecogStop. Each text read
 * first calls with no buffer to learn the size, then again into a buffer one byte larger, and
 * decodes UTF-8 up to the first zero byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dormetro.LocalASR.Core.Cyberon
{
    internal sealed class CyberonRecognizer : IDisposable
    {
        /// <summary>
        /// Set once by InitInstance and released by Dispose; a successful constructor never leaves
        /// it zero, because InitInstance throws on a zero handle.
        /// </summary>
        private readonly IntPtr instance;
        private bool isdisposed;

        /// <summary>Creates a recognizer over the given model directory.</summary>
        public CyberonRecognizer(string modelDirectory, int epdLengthMs)
        {
            instance = InitInstance(modelDirectory);
            // Must follow the handle assignment, since the setter runs CommonChecker and then
            // pushes the value straight into the native instance.
            EpdLengthMs = epdLengthMs;
        }

        public int EpdLengthMs
        {
            get
            {
                CommonChecker();
                return CeasrHLInterop.CeasrHL_Get_EPD_Length(instance);
            }
            set
            {
                CommonChecker();
                CeasrHLInterop.CeasrHL_Set_EPD_Length(instance, value);
            }
        }

        private static IntPtr InitInstance(string modelDirectory)
        {
            // Checked before LicensePath, which itself throws if the Cyberon runtime folder or the
            // license file is missing, so a bad path fails before any native call.
            if (!Directory.Exists(modelDirectory))
            {
                throw new DirectoryNotFoundException("Model directory not found: " + modelDirectory);
            }

            string licensePath = CyberonRuntime.LicensePath;
            IntPtr handle = CeasrHLInterop.CeasrHL_Init(modelDirectory, licensePath, "NUL", out int result);

            // Any status other than zero aborts construction, with the raw code in the message.
            if (result != (int)CeasrHLStatus.Success)
            {
                throw new InvalidOperationException($"CeasrHL init failed with status: {result}");
            }

            if (handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("CeasrHL instance is null after initialization.");
            }

            return handle;
        }

        public void RecogStart()
        {
            CommonChecker();
            int result = CeasrHLInterop.CeasrHL_RecogStart(instance);

            if (result != (int)CeasrHLStatus.Success)
            {
                throw new InvalidOperationException($"Failed to start recognition with status: {result}");
            }
        }

        public void RecogStop()
        {
            CommonChecker();
            int result = CeasrHLInterop.CeasrHL_RecogStop(instance);
            if (result != (int)CeasrHLStatus.Success)
            {
                throw new InvalidOperationException($"Failed to stop recognition with status: {result}");
            }
        }

        /// <summary>Feeds raw 16-bit mono PCM bytes.</summary>
        public int AddSample(byte[] pcm, int byteCount)
        {
            CommonChecker();
            if (pcm is null)
            {
                throw new ArgumentNullException(nameof(pcm));
            }

            if (byteCount < 0 || byteCount > pcm.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(byteCount));
            }

            // The native side takes a sample count, so the byte count is halved: 3200 bytes is
            // 1600 samples, and the odd last byte of 3201 is not passed. A zero count is let
            // through.
            return CeasrHLInterop.CeasrHL_Add_Sample(instance, pcm, byteCount / 2);
        }

        /// <summary>Query whether speech has started.</summary>
        public bool IsStart()
        {
            CommonChecker();
            int result = CeasrHLInterop.CeasrHL_Is_Start(instance, out int is_start);
            return result != 0;
        }

        public bool IsFinish()
        {
            CommonChecker();
            int result = CeasrHLInterop.CeasrHL_Is_Finish(instance, out int is_finish);
            return result != 0;
        }

        public string? GetPartialResult()
        {
            CommonChecker();
            // Size probe: a null buffer of length 0 returns the byte count needed, and zero or
            // less means there is no partial text. A reported 12 gets a 13-byte buffer, which
            // leaves room for a terminator.
            int bufferLength = CeasrHLInterop.CeasrHL_Get_Partial_Result(instance, null, 0);
            if (bufferLength <= 0)
            {
                return null;
            }

            var buffer = new byte[bufferLength + 1];
            int written = CeasrHLInterop.CeasrHL_Get_Partial_Result(instance, buffer, buffer.Length);
            if (written <= 0)
            {
                return null;
            }

            return DecodeUtf8(buffer, written);
        }

        public IReadOnlyList<CyberonNBestResult> GetFinalResults(int maxNBest = 10)
        {
            CommonChecker();
            if (maxNBest < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(maxNBest));
            }

            var results = new List<CyberonNBestResult>();
            // Ranks are probed in order from 1, and the loop stops at the first rank with no text.
            // The list is therefore a prefix of the native N-best list, shortened further by any
            // rank whose fetch writes nothing.
            for (int n = 1; n <= maxNBest; n++)
            {
                // The rank goes by ref, so each call gets its own copy and the loop counter is
                // never handed to native code.
                int probeN = n;
                int requiredBytes = CeasrHLInterop.CeasrHL_Get_Final_Result_N(
                    instance,
                    ref probeN,
                    null,
                    0,
                    out _,
                    out _);

                if (requiredBytes <= 0)
                {
                    break;
                }

                int fetchN = n;
                var buffer = new byte[requiredBytes + 1];
                int writtenBytes = CeasrHLInterop.CeasrHL_Get_Final_Result_N(
                    instance,
                    ref fetchN,
                    buffer,
                    buffer.Length,
                    out int startMs,
                    out int endMs);

                if (writtenBytes > 0)
                {
                    string text = DecodeUtf8(buffer, writtenBytes);
                    results.Add(new CyberonNBestResult(text, startMs, endMs));
                }
            }

            return results;
        }

        private static string DecodeUtf8(byte[] buffer, int length)
        {
            // Clamps the length to the buffer and cuts at the first zero byte: 13 bytes written
            // with a zero at index 12 decode as 12 bytes.
            int usableLength = Math.Min(length, buffer.Length);
            int nullIndex = Array.IndexOf(buffer, (byte)0, 0, usableLength);
            if (nullIndex >= 0)
            {
                usableLength = nullIndex;
            }

            return Encoding.UTF8.GetString(buffer, 0, usableLength);
        }

        private void CommonChecker()
        {
            // Disposal is checked first, so any call after Dispose throws ObjectDisposedException
            // instead of using the released handle.
            if (isdisposed)
            {
                throw new ObjectDisposedException(nameof(CyberonRecognizer));
            }

            if (instance == IntPtr.Zero)
            {
                throw new InvalidOperationException("CeasrHL instance is not initialized.");
            }
        }

        public void Dispose()
        {
            if (isdisposed)
            {
                return;
            }

            // The flag is set before the release, so a repeated Dispose returns early and the
            // handle is released at most once.
            isdisposed = true;
            if (instance != IntPtr.Zero)
            {
                CeasrHLInterop.CeasrHL_Release(instance);
            }
        }
    }
}
