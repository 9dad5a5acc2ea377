using Microsoft.CognitiveServices.Speech.Audio;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System;
using System.Buffers;
using System.IO;

namespace Pelbenor.ai.Core.Audio
{
    /// <summary>
    /// Feeds one file to the speech SDK at 16 kHz and, for each pull, hands the listener the
    /// matching span at 48 kHz. Two independent readers keep each path's position separate.
    /// </summary>
    public class AudioFileStreamReader : PullAudioInputStreamCallback
    {
        private IAudioFileStreamReaderDelegate? mDelegate;

        // 48 kHz PCM16 mono path, handed to the delegate alongside each read.
        private readonly WaveStream mReaderPcm48k;
        private readonly IWaveProvider mProviderPcm48k;
        private const int Pcm48kSampleRate = 48000;

        // 16 kHz PCM16 mono path fed to Azure Speech.
        // Drives the Read() contract of PullAudioInputStreamCallback.
        private readonly WaveStream mReaderPcm16k;
        private readonly IWaveProvider mProviderPcm16k;
        private const int Pcm16kSampleRate = 16000;

        // Each sample in the 16-bit mono output occupies two bytes.
        private const int BytesPerSample = 2;

        // Seconds per sample at 48 kHz.
        private const double DurationMultiplier48k = 1.0 / Pcm48kSampleRate;

        // Total samples emitted through the primary 16 kHz path.
        private long mTotalSamplesOut;

        private bool mIsDisposed;

        // Pooled buffer for the 48 kHz path; 192,000 bytes is two seconds of 48 kHz 16-bit mono.
        private readonly byte[] mBuffer48k;
        private const int MaxBuffer48kSize = 192_000;

        public AudioFileStreamReader(IAudioFileStreamReaderDelegate @delegate, string filePath)
        {
            ArgumentNullException.ThrowIfNull(@delegate);
            ArgumentException.ThrowIfNullOrWhiteSpace(filePath);

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("音訊檔案不存在", filePath);
            }

            mDelegate = @delegate;

            try
            {
                mReaderPcm48k = CreateReader(filePath);
                mProviderPcm48k = CreatePcm16Mono(mReaderPcm48k, Pcm48kSampleRate);

                mReaderPcm16k = CreateReader(filePath);
                mProviderPcm16k = CreatePcm16Mono(mReaderPcm16k, Pcm16kSampleRate);

                // Rented last, so a failed rent is also covered by the catch below.
                mBuffer48k = ArrayPool<byte>.Shared.Rent(MaxBuffer48kSize);
            }
            catch
            {
                // Release any reader already opened, then rethrow.
                mReaderPcm48k?.Dispose();
                // Fields not yet assigned are still null, so only readers that were actually
                // opened are disposed.
                mReaderPcm16k?.Dispose();
                throw;
            }
        }

        public override int Read(byte[] dataBuffer, uint size)
        {
            ObjectDisposedException.ThrowIf(mIsDisposed, this);

            // Bounded by both the SDK's requested size and the array actually passed.
            int bytesToRead = Math.Min(dataBuffer.Length, (int)size);

            int bytesRead16k = mProviderPcm16k.Read(dataBuffer, 0, bytesToRead);

            // Returning 0 ends the stream for the speech SDK; the 48 kHz path is not read on this
            // call.
            if (bytesRead16k <= 0)
            {
                // Tell the consumer the stream is exhausted
                return 0;
            }

            // Track the number of samples actually emitted by the 16 kHz resampler path
            int samplesRead16k = bytesRead16k / BytesPerSample;

            // Read the same time duration from the 48 kHz path.
            int bytesToRead48k = samplesRead16k * (Pcm48kSampleRate / Pcm16kSampleRate) * BytesPerSample;

            // Bound by pool capacity so the caller never hits an oversized request.
            if (bytesToRead48k > mBuffer48k.Length)
            {
                // The cap keeps whole groups of three 48 kHz samples. Example: a 262,144-byte
                // buffer gives 262,144 / 2 / 3 * 3 * 2 = 262,140 bytes.
                bytesToRead48k = mBuffer48k.Length / 2 / 3 * 3 * BytesPerSample;
            }

            // Example: 3,200 bytes at 16 kHz are 1,600 samples, so 4,800 samples (9,600 bytes) are
            // read at 48 kHz, both covering 0.1 s.
            int bytesRead48k = mProviderPcm48k.Read(mBuffer48k, 0, bytesToRead48k);

            if (bytesRead48k > 0)
            {
                // The count only grows on pulls where the 48 kHz path also produced data.
                // Interlocked lets GetTotalSamplesOut be read from another thread.
                System.Threading.Interlocked.Add(ref mTotalSamplesOut, samplesRead16k);

                // The pooled buffer is overwritten on the next Read and returned to the pool on
                // Close, so the listener must copy what it keeps. Example: 9,600 bytes / 2 /
                // 48,000 gives 0.1 s.
                mDelegate?.OnReadBuffer(mBuffer48k, bytesRead48k,
                    (bytesRead48k / BytesPerSample) * DurationMultiplier48k);
            }

            // The SDK only sees the 16 kHz byte count, whatever the 48 kHz path returned.
            return bytesRead16k;
        }

        public long GetTotalSamplesOut()
        {
            return System.Threading.Interlocked.Read(in mTotalSamplesOut);
        }

        public override void Close()
        {
            // Repeat calls do nothing, so the buffer is never returned to the pool twice.
            if (mIsDisposed) return;

            try
            {
                // Cleared first so no callback reaches the listener after closing starts.
                mDelegate = null;

                if (mBuffer48k != null)
                {
                    ArrayPool<byte>.Shared.Return(mBuffer48k, clearArray: false);
                }

                mReaderPcm48k?.Dispose();
                mReaderPcm16k?.Dispose();
            }
            finally
            {
                mIsDisposed = true;
                base.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Close runs only on explicit disposal, not from a finalizer.
            if (!mIsDisposed && disposing)
            {
                Close();
            }

            base.Dispose(disposing);
        }

        private static WaveStream CreateReader(string path)
        {
            // The choice is made from the lowercased extension, so ".WAV" also uses
            // WaveFileReader.
            string extension = Path.GetExtension(path).ToLowerInvariant();

            // WAV is the only format where the header is unambiguous.
            // WaveFileReader parses it directly without Media Foundation.
            if (extension == ".wav")
            {
                return new WaveFileReader(path);
            }

            // Try Media Foundation first for every other extension; it picks the decoder from the container rather than the file extension.
            try
            {
                return new MediaFoundationReader(path);
            }
            catch
            {
                // Fall back to the managed MP3 parser when Media Foundation cannot open an .mp3 file.
                if (extension == ".mp3")
                {
                    // Any other extension rethrows the Media Foundation error.
                    return new Mp3FileReader(path);
                }

                throw;
            }
        }

        /// <summary>
        /// The resampler always runs, even when the input rate already equals the target.
        /// </summary>
        private static IWaveProvider CreatePcm16Mono(WaveStream input, int targetSampleRate)
        {
            // 1. Convert to floating-point samples.
            ISampleProvider sampleProvider = input.ToSampleProvider();

            // 2. Mix multi-channel (e.g. stereo) audio down to mono.
            if (sampleProvider.WaveFormat.Channels > 1)
            {
                sampleProvider = new MultiChannelToMonoSampleProvider(sampleProvider, null);
            }

            // 3. Resample to the target rate.
            sampleProvider = new WdlResamplingSampleProvider(sampleProvider, targetSampleRate);

            // 4. Convert back to 16-bit PCM bytes.
            return new SampleToWaveProvider16(sampleProvider);
        }
    }
}
