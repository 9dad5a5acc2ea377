/*
 * Runs one recording and transcription session. Audio comes from a live capturer as 48 kHz mono
 * 16-bit PCM, or from an audio file reader, through delegate callbacks. Live audio is batched into
 * chunks of at least 50 ms and resampled to 16 kHz for the speech service. The same audio is saved
 * to disk, either through an AAC writer fed by a bounded background channel or through a WAV
 * writer that is converted when the session finishes. StartAsync, PauseAsync, ResumeAsync,
 * ModifyAsync and StopAsync switch the capturer, the speech session and the resampler on and off.
 * The result returned by each speech session decides whether the recording is finished or the
 * session is restarted. Running totals in seconds and in ticks are shared across callbacks and
 * restarts.
 */
using System.Buffers;
using System.Threading.Channels;
using Microsoft.CognitiveServices.Speech;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Collections;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services;

public class Transcriber : IAudioFileStreamReaderDelegate, ISpeechAudioCapturerDelegate, ISpeechServiceDelegate
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    private readonly ITranscriberDelegate mDelegate;
    /// <summary>
    /// Replaced by ResumeAsync or ModifyAsync. ResumeAsync compares the old and new device names to
    /// decide whether the capturer must be rebuilt.
    /// </summary>
    private TranscriberConfig mConfig;
    private FixedSizeStringQueue mLastTenSentenceStringQueue;
    /// <summary>
    /// The seconds total and the ticks total always advance together in OnBuffer and OnReadBuffer.
    /// The seconds are handed to SpeechService.StartAsync, and the ticks go to the capturer's Start
    /// and to the AAC timestamps, so a restarted session continues from the running total instead
    /// of from zero.
    /// </summary>
    private double mTotalDuration;
    private long mTotalDurationTicks; // 累積長度（以 100-nanosecond ticks 計）
    private PcmToAacWriter? mPcmToAacWriter;
    private WaveFileWriter? mWaveFileWriter;
    private SpeechService? mSpeechService;
    private SpeechAudioCapturer? mAudioCapturer;
    private readonly SpeakerGenderClassifier mGenderClassifier = new();
    /// <summary>
    /// Assigned whenever a live capturer is created and cleared only in StartAsync. Gender queries
    /// therefore still reach the last capturer after StopAudioCapturerIfNeed has set mAudioCapturer
    /// to null.
    /// </summary>
    private SpeechAudioCapturer? mGenderQueryCapturer;
    private MyPullAudioStream? mPullAudioStream;
    private AudioFileStreamReader? mAudioFileStreamReader;
    /// <summary>
    /// This chain is built by InitializeResampler and set to null by DisposeResampler. While
    /// mBuffer48kProvider is null, OnBuffer drops incoming audio.
    /// </summary>
    private WdlResamplingSampleProvider? mResampler48kTo16k;
    private BufferedWaveProvider? mBuffer48kProvider;
    private IWaveProvider? mProvider16k;
    private readonly WaveFormat mPcm48kFormat = new WaveFormat(48000, 16, 1);
    private readonly WaveFormat mPcm16kFormat = new WaveFormat(16000, 16, 1);
    /// <summary>
    /// Guards only the SpeechService.StartAsync call. It is released before the result is handled,
    /// so the recursive retry in StartSpeechService can take it again.
    /// </summary>
    private SemaphoreSlim mSttSemaphore = new SemaphoreSlim(1, 1);

    // Buffer Logic
    private const int MinBufferDurationMs = 50;
    // 48kHz * 16bit * 1ch = 96000 bytes/sec.
    private const int MinBufferBytes48k = 4800;
    /// <summary>
    /// Rented from ArrayPool. It collects capturer callbacks until MinBufferBytes48k is reached,
    /// and then OnBuffer takes ownership and returns it to the pool.
    /// </summary>
    private byte[]? mPendingBuffer;
    private int mPendingBufferLength;

    // AAC Writer Async Pipeline
    // Async pipeline：把 Read thread 上熱呼叫的 writer.WriteAudioSampleAsync 解耦到獨立 worker。
    // TryEnqueue + DropOldest 確保磁碟 / MF encoder 偶爾飄一次不會把 Read thread 拖住。
    private sealed class AudioSample {
        public required byte[] Buffer { get; init; }   // 已 Rent 的 buffer；worker 寫完後歸還
        public required int Length { get; init; }      // 實際資料長度
        public required long TotalTicks { get; init; } // Sample 時間戳（from recording start, 以 ticks 計）
        public required long DurationTicks { get; init; }
    }
    /// <summary>
    /// Created by EnsurePcmToAacWriterPipeline only when the AAC writer exists. Torn down by
    /// CompletePcmToAacWriterPipelineAsync before that writer is released.
    /// </summary>
    private Channel<AudioSample>? mSampleChannel;
    private Task? mWriterTask;

    public Transcriber(ITranscriberDelegate @delegate, TranscriberConfig config)
    {
        mDelegate = @delegate;
        mConfig = config;
        mLastTenSentenceStringQueue = new FixedSizeStringQueue(10);
    }

    public event Action<ChannelLevels>? ChannelLevelsUpdated;

    public void EnqueueSentenceString(string sentence)
    {
        mLastTenSentenceStringQueue.Enqueue(sentence);
    }

    /// <summary>
    /// Returns a snapshot of the most recent transcribed sentences (up to 10),
    /// with index 0 being the oldest. Used by callers that need to pass previous
    /// context into a follow-up transcription task without exposing the internal queue.
    /// </summary>
    public IReadOnlyList<string> GetPreviousSentences()
    {
        return mLastTenSentenceStringQueue.GetSnapshot();
    }

    /// <summary>
    /// The order of steps matters. The resampler must exist before capture begins, because OnBuffer
    /// ignores audio while mBuffer48kProvider is null. The file writer also comes before capture,
    /// because OnBuffer writes nothing while neither writer exists.
    /// </summary>
    public async Task StartAsync()
    {
        mGenderClassifier.Reset();
        mGenderQueryCapturer = null;

        InitializeResampler();
        Logger.Info("[本機轉錄診斷] Transcriber.StartAsync：建立檔案寫入器");
        await CreateFileWriterIfNeed();
        Logger.Info("[本機轉錄診斷] Transcriber.StartAsync：啟動音訊擷取");
        StartAudioCapturerIfNeed();
        Logger.Info("[本機轉錄診斷] Transcriber.StartAsync：啟動 STT session");
        await StartSpeechService();
    }

    public async Task StopAsync()
    {
        StopAudioCapturerIfNeed();
        await StopSpeechServiceAsync();
        // When not paused, finishing the file and notifying the delegate are left to the result
        // handling in StartSpeechService after its session call returns.
        if (IsPaused) {
            // 如果正在暫停中
            await FinishFileWriterIfNeed();
            mDelegate.OnTranscriberStopped();
        }
        DisposeResampler();
    }

    public bool IsPaused { get; private set; }
    /// <summary>
    /// Only the capturer is paused, which keeps its devices. The speech session is stopped with the
    /// pause flag set, and the resampler is discarded, so callbacks that arrive in the meantime are
    /// dropped.
    /// </summary>
    public async Task PauseAsync()
    {
        if (IsPaused) {
            return;
        }
        IsPaused = true;
        StopAudioCapturerIfNeed(true);
        await StopSpeechServiceAsync(true);
        DisposeResampler();
    }

    public async Task ResumeAsync(TranscriberConfig? newConfig = null)
    {
        if (IsPaused == false) {
            return;
        }
        IsPaused = false;
        var needRestartWhenPausing = false;
        if (newConfig != null) {
            // A change of either input device forces the paused capturer to be rebuilt instead of
            // resumed.
            if (mConfig.InputMicrophone != newConfig.InputMicrophone ||
                mConfig.InputSpeaker != newConfig.InputSpeaker) {
                needRestartWhenPausing = true;
            }
            mConfig = newConfig;
        }

        // The resampler is rebuilt before the capturer restarts, so OnBuffer accepts audio again.
        // The new speech session starts from the current mTotalDuration.
        InitializeResampler();
        StartAudioCapturerIfNeed(needRestartWhenPausing);
        await StartSpeechService();
    }

    public bool IsModifying { get; private set; }

    /// <summary>
    /// While paused, only the config is stored, and it takes effect on the next ResumeAsync.
    /// Otherwise the call runs a pause and resume cycle with the new config.
    /// </summary>
    public async Task ModifyAsync(TranscriberConfig? newConfig)
    {
        if (IsPaused) {
            if (newConfig != null) {
                mConfig = newConfig;
            }
            return;
        }

        await PauseAsync();
        // Set between the pause and the resume, and cleared again by OnSpeechServiceStopped.
        IsModifying = true;
        await ResumeAsync(newConfig);
    }

    private async Task StartSpeechService()
    {
        await mSttSemaphore.WaitAsync();
        // The local copy lets the retry branch tell whether a stop or a newer start replaced
        // mSpeechService during the delay.
        var speechService = mSpeechService = new SpeechService();
        TaskStatus startResult;
        try {
            startResult = await mSpeechService.StartAsync(this, mConfig.SpeechServiceConfig, mTotalDuration, mAudioFileStreamReader);
        } catch (Exception e) {
            Logger.Error($"StartAsync Exception = {e.Message}");
            startResult = TaskStatus.Faulted;
        } finally {
            mSttSemaphore.Release();
        }
        Logger.Info<TaskStatus>("[本機轉錄診斷] StartSpeechService 結束：result={0}", startResult);

        // RanToCompletion means the session ended normally. Capture stops, the file is finished,
        // and the delegate is told that the transcriber stopped.
        if (startResult == TaskStatus.RanToCompletion) {
            StopAudioCapturerIfNeed();
            mSpeechService = null;
            await FinishFileWriterIfNeed();
            mDelegate.OnTranscriberStopped();
            return;
        } else if (startResult == TaskStatus.WaitingForActivation) {
            return;
        } else {
            // Any other result is treated as a drop. A stop during the one second delay clears
            // mSpeechService, which cancels the retry and finishes the recording here, since no
            // session result will. The retry recurses with no limit.
            await Task.Delay(1000);
            if (mSpeechService == speechService) {
                mDelegate.OnSttDisconnectedUnexpectedly();
                await StartSpeechService();
            } else if (mSpeechService == null && IsPaused == false) {
                await FinishFileWriterIfNeed();
                mDelegate.OnTranscriberStopped();
            }
        }
    }

    private async Task StopSpeechServiceAsync(bool isPause = false)
    {
        var speechService = mSpeechService;
        if (speechService != null) {
            await speechService.StopAsync(isPause);
            // Setting the field to null is what StartSpeechService checks after its delay: it
            // cancels the retry and routes the finish through that method's else branch.
            mSpeechService = null;
        }
    }

    private void StartAudioCapturerIfNeed(bool needRestartWhenPausing = false)
    {
        // If a paused capturer exists and the devices did not change, it is resumed. Otherwise it
        // is stopped together with its pull stream and rebuilt below.
        if (mAudioCapturer != null) {
            if (mAudioCapturer.IsPaused && needRestartWhenPausing == false) {
                mAudioCapturer.Resume();
                return;
            }
            mAudioCapturer.Stop();
            mAudioCapturer = null;
            mPullAudioStream?.Stop();
            mPullAudioStream = null;
        } else {
            // With no live capturer, a leftover file reader is closed before a new source is
            // chosen.
            mAudioFileStreamReader?.Close();
            mAudioFileStreamReader = null;
        }
        // Live devices take priority. The audio file path is used only when neither a microphone
        // nor a speaker is configured.
        if (string.IsNullOrEmpty(mConfig.InputMicrophone) == false ||
            string.IsNullOrEmpty(mConfig.InputSpeaker) == false) {
            mAudioCapturer = new SpeechAudioCapturer();
            mAudioCapturer.ChannelLevelsUpdated += lv => ChannelLevelsUpdated?.Invoke(lv);
            mAudioCapturer.Start(this, mConfig.SpeechAudioCapturerConfig, mPcm48kFormat, mTotalDurationTicks, mConfig.DiarizationMode);
            mGenderQueryCapturer = mAudioCapturer;
        } else if (string.IsNullOrEmpty(mConfig.SpeechServiceConfig.AudioFilenamePath) == false) {
            mAudioFileStreamReader = new AudioFileStreamReader(this, mConfig.SpeechServiceConfig.AudioFilenamePath);
        }
    }

    private void StopAudioCapturerIfNeed(bool isPaused = false)
    {
        // Pausing keeps both the capturer and the file reader. Stopping releases both.
        if (isPaused) {
            mAudioCapturer?.Pause();
        } else {
            mAudioCapturer?.Stop();
            mAudioCapturer = null;
            mAudioFileStreamReader?.Close();
            mAudioFileStreamReader = null;
        }
    }

    private async Task CreateFileWriterIfNeed()
    {
        // A file is written only when both a folder and a file name are set. AAC is tried first,
        // and any exception switches to a 48 kHz WAV at folder/name.wav.
        if (string.IsNullOrEmpty(mConfig.OutputFolderPath) == false &&
            string.IsNullOrEmpty(mConfig.OutputFileName) == false) {
            var diagStopwatch = System.Diagnostics.Stopwatch.StartNew();
            try {
                // 直接寫 48kHz PCM source 進 AAC sink writer；16kHz 只給 STT resampler 使用。
                mPcmToAacWriter = await PcmToAacWriter.CreateInstanceAsync(mConfig.OutputFolderPath, mConfig.OutputFileName, mPcm48kFormat.SampleRate, mPcm48kFormat.Channels, PcmToAacWriter.AacQuality.Medium);
            } catch (Exception) {
                mPcmToAacWriter = null; // fallback to PCM if MF encoding fails
            }
            Logger.Info<string, double>("[本機轉錄診斷] AAC sink writer 建立{0}：耗時 {1:F2} 秒",
                mPcmToAacWriter != null ? "完成" : "失敗（將退回 WAV）", diagStopwatch.Elapsed.TotalSeconds);

            if (mPcmToAacWriter == null) {
                mWaveFileWriter = new WaveFileWriter(Path.Combine(mConfig.OutputFolderPath, mConfig.OutputFileName + ".wav"), mPcm48kFormat);
            } else {
                // The background channel exists only for the AAC path. The WAV writer is written
                // synchronously from the callbacks.
                EnsurePcmToAacWriterPipeline();
            }
        }
    }

    private async Task FinishFileWriterIfNeed()
    {
        // 先讓 async pipeline 排空，確保所有已送的 sample 都已寫完，再關 writer。
        await CompletePcmToAacWriterPipelineAsync();

        // 優先走新的 PCM → AAC 直寫 path
        var pcmToAac = mPcmToAacWriter;
        if (pcmToAac != null) {
            // Remuxing runs only after a successful release. The writer field is cleared either
            // way.
            bool released = false;
            try {
                await pcmToAac.ReleaseAsync();
                released = true;
            } catch (Exception e) {
                App.LogException(e, "FinishFileWriterIfNeed");
            }

            if (released) {
                // Remux：把 MF 還沒寫上去的 mdat size / stco / co64 修正到正確值。
                // 失敗不阻塞——檔案仍可播放。
                try {
                    await Task.Run(() => Mp4Remuxer.RemuxInPlace(pcmToAac.FileName));
                } catch (Exception e) {
                    App.LogException(e, "FinishFileWriterIfNeed");
                }
            }

            mPcmToAacWriter = null;
        }

        var waveFileWriter = mWaveFileWriter;
        if (waveFileWriter != null) {
            waveFileWriter.Dispose();
            mWaveFileWriter = null;
            // The delegate is told that conversion has started. OnAudioFileConverted later
            // receives the name of the produced file, or an empty string if no format succeeded.
            mDelegate.OnAudioFileConverting();

            var aacFileName = "";
            var folder = mConfig.OutputFolderPath;
            var filePath = Path.Combine(mConfig.OutputFolderPath, mConfig.OutputFileName + ".wav");
            var fileExt = Path.GetExtension(filePath);
            if (fileExt == ".wav") {
                var sourcePath = filePath;
                var baseName = Path.GetFileNameWithoutExtension(sourcePath);

                // Convert to m4a
                if (File.Exists(sourcePath)) {
                    var m4aFileName = baseName + ".m4a";
                    var m4aFilePath = Path.Combine(folder, m4aFileName);
                    var reader = new WaveFileReader(sourcePath);
                    try {
                        MediaFoundationEncoder.EncodeToAac(reader, m4aFilePath);
                    } catch (Exception e) {
                        App.LogException(e, "FinishFileWriterIfNeed Encode To m4a");
                    }
                    // The reader is disposed before the delete below, so that the WAV file is no
                    // longer held open.
                    reader.Dispose();
                    try {
                        if (File.Exists(m4aFilePath)) {
                            File.Delete(sourcePath);
                            aacFileName = m4aFileName;
                        }
                    } catch (Exception e) {
                        App.LogException(e, "FinishFileWriterIfNeed Encode To m4a is OK, but...");
                    }
                }
                // Convert to mp3
                if (File.Exists(sourcePath)) {
                    var mp3FileName = baseName + ".mp3";
                    var mp3FilePath = Path.Combine(folder, mp3FileName);
                    var reader = new WaveFileReader(sourcePath);
                    try {
                        MediaFoundationEncoder.EncodeToMp3(reader, mp3FilePath);
                    } catch (Exception e) {
                        App.LogException(e, "FinishFileWriterIfNeed Encode To mp3");
                    }
                    reader.Dispose();
                    try {
                        if (File.Exists(mp3FilePath)) {
                            File.Delete(sourcePath);
                            aacFileName = mp3FileName;
                        }
                    } catch (Exception e) {
                        App.LogException(e, "FinishFileWriterIfNeed Encode To mp3 is OK, but...");
                    }
                }
                // Convert to wma
                if (File.Exists(sourcePath)) {
                    var wmaFileName = baseName + ".wma";
                    var wmaFilePath = Path.Combine(folder, wmaFileName);
                    var reader = new WaveFileReader(sourcePath);
                    try {
                        MediaFoundationEncoder.EncodeToWma(reader, wmaFilePath);
                    } catch (Exception e) {
                        App.LogException(e, "FinishFileWriterIfNeed Encode To wma");
                    }
                    reader.Dispose();
                    try {
                        if (File.Exists(wmaFilePath)) {
                            File.Delete(sourcePath);
                            aacFileName = wmaFileName;
                        }
                    } catch (Exception e) {
                        App.LogException(e, "FinishFileWriterIfNeed Encode To wma is OK, but...");
                    }
                }
            }
            mDelegate.OnAudioFileConverted(aacFileName);
        }
    }

    // IAudioFileStreamReaderDelegate
    public void OnReadBuffer(byte[] buffer, int bufferLength, double durationInSeconds)
    {
        /* For AudioFileStreamReader, we have to calculate 'totalDuration' from buffer */
        if (bufferLength > 1) {
            var pcmLength = bufferLength;
            var pcmBuffer = buffer;
            var bufferDurationTicks = (long)(durationInSeconds * 10_000_000);
            mTotalDuration += durationInSeconds;
            mTotalDurationTicks += bufferDurationTicks;

            // (Option A) 直接送出去：寫 WAV
            if (mWaveFileWriter != null) {
                mWaveFileWriter.Write(buffer, 0, bufferLength);
            } else {
                // (Option B) 直接送出去：寫 AAC
                EnqueuePcmToAac(pcmBuffer, pcmLength, bufferDurationTicks, mTotalDurationTicks);
            }
        }
    }

    // ISpeechAudioCapturerDelegate
    public bool IsSuppressStt { get; set; } = false;
    public void OnBuffer(byte[] buffer, int bufferLength, double durationInSeconds)
    {
        // 防止由其他 thread 傳進來的音訊數值有不合法數值
        try {
        if (bufferLength <= 1) {
            return;
        }

        // A null resampler means paused or stopped. The audio is discarded without being written,
        // sent to STT or counted in the totals.
        if (mBuffer48kProvider == null)
            return;

        // 1. Add to pending buffer
        if (mPendingBuffer == null) {
            // 48000 bytes holds 0.5 s of 48 kHz mono 16-bit audio.
            mPendingBuffer = ArrayPool<byte>.Shared.Rent(48000); // Rent some big buffer
        }

        // Grows by renting a larger array and copying. For example, 47000 pending plus 2000
        // incoming rents at least 53800 bytes. Rent may return more than requested.
        if (mPendingBufferLength + bufferLength > mPendingBuffer.Length) {
            var newBuffer = ArrayPool<byte>.Shared.Rent(mPendingBufferLength + bufferLength + MinBufferBytes48k);
            Buffer.BlockCopy(mPendingBuffer, 0, newBuffer, 0, mPendingBufferLength);
            ArrayPool<byte>.Shared.Return(mPendingBuffer);
            mPendingBuffer = newBuffer;
        }

        Buffer.BlockCopy(buffer, 0, mPendingBuffer, mPendingBufferLength, bufferLength);
        mPendingBufferLength += bufferLength;

        // 4800 bytes is 50 ms. With 10 ms callbacks of 960 bytes each, the data is flushed on the
        // fifth callback.
        if (mPendingBufferLength < MinBufferBytes48k) {
            return;
        }

        // 2. Process if we have enough data
        // Move to local variables for processing

            var buffer48k = mPendingBuffer;
            var length48k = mPendingBufferLength;
            // For example, 4800 bytes gives 0.05 s, or 500,000 ticks.
            var capturedDuration = length48k / 96000.0; // mono, 2 bytes per sample, 48000 samples/sec
            // Clearing the fields hands the array to the local variable, which is returned in the
            // finally block. The next callback rents a fresh array.
            mPendingBuffer = null;
            mPendingBufferLength = 0;

            var capturedDurationInTicks = (long)(capturedDuration * 10_000_000);
            try {
                // When STT is suppressed, zeros of the same converted length are sent instead, so
                // the STT stream still receives as many bytes as it would from real audio.
                if (!IsSuppressStt) {
                    ProcessSttAudio(buffer48k, length48k);
                } else {
                    ProcessMutedAudio(length48k);
                }
                // File Writing
                if (mWaveFileWriter != null) {
                    mWaveFileWriter.Write(buffer48k, 0, length48k);
                } else if (mPcmToAacWriter != null) {
                    // The AAC timestamp is taken before the totals below are advanced, so it
                    // matches OnReadBuffer, where the total already includes the chunk.
                    // EnqueuePcmToAac copies the data because buffer48k goes back to the pool in
                    // the finally block.
                    EnqueuePcmToAac(buffer48k, length48k, capturedDurationInTicks, mTotalDurationTicks + capturedDurationInTicks);
                }
            } finally {
                ArrayPool<byte>.Shared.Return(buffer48k);
            }

            // OnDuration fires only when the whole-second part changes. For example, 0.98 s plus
            // 0.05 s gives 1.03 s, and the whole seconds go from 0 to 1.
            var oldTotalDuration = (int)mTotalDuration;
            mTotalDuration += capturedDuration;
            mTotalDurationTicks += capturedDurationInTicks;
            var diffSeconds = (int)mTotalDuration;
            if (oldTotalDuration != diffSeconds) {
                mDelegate.OnDuration(mTotalDuration);
            }
        } catch (Exception e) {
            App.LogException(e, "OnBuffer");
        }
    }

    private void ProcessSttAudio(byte[] buffer48k, int length48k)
    {
        if (mBuffer48kProvider == null || mProvider16k == null) {
            return;
        }

        mBuffer48kProvider.AddSamples(buffer48k, 0, length48k);
        // Converts buffered 48 kHz bytes to the expected number of 16 kHz bytes: divide by 2 for
        // samples, by 3 for the rate ratio, then multiply by 2 for bytes. For example, 4800 bytes
        // gives 2400 samples, then 800 samples, then 1600 bytes.
        var length16k = mBuffer48kProvider.BufferedBytes / 2 / 3 * 2;
        if (length16k > 0) {
            var buffer16k = ArrayPool<byte>.Shared.Rent(length16k);
            try {
                // Because ReadFully is false, Read returns only the data the resampler can
                // produce, which may be less than requested. Anything left over stays buffered for
                // the next call.
                var read16k = mProvider16k.Read(buffer16k, 0, length16k);
                if (read16k > 0) {
                    mSpeechService?.PushStream(buffer16k, read16k);
                }
            } finally {
                ArrayPool<byte>.Shared.Return(buffer16k);
            }
        }
    }

    private void ProcessMutedAudio(int length48k)
    {
        // 模擬已讀取的 16k 資料長度（實際資料始終是靜音/0）
        var length16k = length48k / 2 / 3 * 2;

        // 這裡我們使用快取與清零陣列
        var buffer16k = ArrayPool<byte>.Shared.Rent(length16k);
        try {
            // Rented arrays may hold old data, so the range is zeroed before it is pushed.
            Array.Clear(buffer16k, 0, length16k);
            mSpeechService?.PushStream(buffer16k, length16k);
        } finally {
            ArrayPool<byte>.Shared.Return(buffer16k);
        }
    }

    public void OnVolumeMeter(double volumeInDB)
    {
        mDelegate.OnVolumeMeter(volumeInDB);
    }


    // ISpeechServiceDelegate
    public void OnTranscribing(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId, bool isLastSegment = false)
    {
        mDelegate.OnTranscribeText(text, textLocale, offsetInTicks, durationInTicks, speakerId, isLastSegment, false);
    }

    public void OnTranscribed(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId)
    {
        mDelegate.OnTranscribeText(text, textLocale, offsetInTicks, durationInTicks, speakerId, false, true);
    }

    public void OnSpeechServiceStopped()
    {
        // Clears the flag that ModifyAsync set between its pause and its resume.
        if (IsModifying) {
            IsModifying = false;
        }
    }

    public void OnRecognitionCanceled(CancellationReason reason, CancellationErrorCode errorCode, string message)
    {
        // Only cancellations with an error reason are logged. Other reasons are ignored.
        if (reason == CancellationReason.Error) {
            var errorString = $"Stt Service Error {errorCode.ToString()}, {message}";
            Logger.Error(errorString);
        }
    }
    public void OnSpeechServiceConnectedOver3seconds()
    {
        mDelegate.OnSttConnectedOver3seconds();
    }

    public void OnLocalEngineFatalError(string message)
    {
        Logger.Error("Local ASR engine fatal error: " + message);
        mDelegate.OnSttLocalEngineFatalError(message);
    }

    private void EnsurePcmToAacWriterPipeline()
    {
        if (mSampleChannel != null)
            return;

        // Holds up to 128 samples. When full, the oldest sample is dropped so the callback thread
        // never blocks. With DropOldest, TryWrite fails only after the channel has been completed.
        mSampleChannel = Channel.CreateBounded<AudioSample>(new BoundedChannelOptions(128) {
            SingleReader = true,
            SingleWriter = false,
            FullMode = BoundedChannelFullMode.DropOldest,
        });

        var reader = mSampleChannel.Reader;
        mWriterTask = Task.Run(async () => {
            try {
                while (true) {
                    // Drains everything that is available, then waits. WaitToReadAsync returns
                    // false once the channel is completed and empty, which ends the worker.
                    while (reader.TryRead(out AudioSample? sample)) {
                        // The writer is read again for each sample. Every rented buffer is
                        // returned in the finally block, even when no writer is present.
                        var writer = mPcmToAacWriter;
                        try {
                            if (writer != null) {
                                // TotalTicks marks the end of the sample, so subtracting
                                // DurationTicks gives its start time.
                                await writer.WriteAudioSampleAsync(sample.Buffer, sample.Length, sample.TotalTicks - sample.DurationTicks, sample.DurationTicks);
                            }
                        } finally {
                            ArrayPool<byte>.Shared.Return(sample.Buffer);
                        }
                    }

                    if (!await reader.WaitToReadAsync())
                        break;
                }
            } catch (Exception e) {
                App.LogException(e, "EnsurePcmToAacWriterPipeline");
            }
        });
    }

    /// <summary>關 Channel 並 await worker，確保所有已 enqueue 的 sample 都完成寫入再關 writer。</summary>
    private async Task CompletePcmToAacWriterPipelineAsync()
    {
        var channel = mSampleChannel;
        var task = mWriterTask;

        if (channel != null) {
            channel.Writer.TryComplete();
            // Setting the field to null makes EnqueuePcmToAac stop queuing. Samples already in the
            // channel are still written before the worker task completes.
            mSampleChannel = null;
        }

        if (task != null) {
            try {
                await task.ConfigureAwait(false);
            } catch (Exception e) {
                App.LogException(e, "CompletePcmToAacWriterPipelineAsync");
            } finally {
                mWriterTask = null;
            }
        }
    }

    private void EnqueuePcmToAac(byte[] pcm48kBuffer, int pcm48kLength, long durationInTicks, long totalDurationTicks)
    {
        var channel = mSampleChannel;
        if (channel == null)
            return;

        // The copy lets the caller return its own buffer right away. The worker returns this copy
        // after writing it.
        var copy = ArrayPool<byte>.Shared.Rent(pcm48kLength);
        Buffer.BlockCopy(pcm48kBuffer, 0, copy, 0, pcm48kLength);

        var sample = new AudioSample {
            Buffer = copy,
            Length = pcm48kLength,
            TotalTicks = totalDurationTicks,
            DurationTicks = durationInTicks,
        };

        // The write fails only on a completed channel, in which case the copy goes straight back
        // to the pool.
        if (!channel.Writer.TryWrite(sample)) {
            ArrayPool<byte>.Shared.Return(copy);
        }
    }

    /// <summary>
    /// The chain is: buffered 48 kHz bytes, then float samples, then the WDL resampler to 16 kHz,
    /// then 16-bit PCM. The buffer holds 5 s, which is 96000 × 5 = 480000 bytes. Overflowing data
    /// is discarded rather than throwing.
    /// </summary>
    private void InitializeResampler()
    {
        DisposeResampler();

        // 建立球貨緩衝 (Raw PCM 48k)
        mBuffer48kProvider = new BufferedWaveProvider(mPcm48kFormat) {
            DiscardOnBufferOverflow = true,
            BufferLength = mPcm48kFormat.AverageBytesPerSecond * 5,
            ReadFully = false
        };

        // 建立 SampleProvider (為了重採樣)
        var sampleProvider48k = mBuffer48kProvider.ToSampleProvider();

        // 建立高品質重採樣器 (WDL Resampler)
        mResampler48kTo16k = new WdlResamplingSampleProvider(sampleProvider48k, mPcm16kFormat.SampleRate);

        // 轉回 WaveProvider
        // 我們需要 Float -> 16-bit PCM 轉換以便丟給 STT
        mProvider16k = new SampleToWaveProvider16(mResampler48kTo16k);
    }

    private void DisposeResampler()
    {
        // Clearing the buffer drops any audio that was not yet resampled, so none of it leaks into
        // the next session.
        mBuffer48kProvider?.ClearBuffer();
        mBuffer48kProvider = null;
        mResampler48kTo16k = null;
        mProvider16k = null;
    }

    /// <summary>
    /// 提供給 Repunctuation 查詢指定時間區間內的平均音量（dBFS）。
    /// 如果未啟用錄音緩衝（Playback mode），回傳 false。
    /// </summary>
    public bool TryGetAverageDbfs(long startTicks, long endTicks, out double averageDbfs)
    {
        // Gives -160 dBFS with a false result when there is no live capturer, for example during
        // file playback.
        averageDbfs = -160.0;
        if (mAudioCapturer == null) {
            return false;
        }
        return mAudioCapturer.TryGetAverageDbfs(startTicks, endTicks, out averageDbfs);
    }

    /// <summary>
    /// 提供給說話者歸屬查詢指定時間區間內哪些頻道有主動語音。
    /// 如果未啟用錄音緩衝（Playback mode），回傳 false。
    /// </summary>
    public bool TryGetActiveChannels(long startTicks, long endTicks, out ChannelAttribution result)
    {
        if (mAudioCapturer == null) {
            // Without a capturer, an empty attribution marked as a fallback is returned.
            result = new ChannelAttribution(Array.Empty<int>(), Array.Empty<float>(), 0f, UsedFallback: true, IsSystemAudio: false);
            return false;
        }
        return mAudioCapturer.TryGetActiveChannels(startTicks, endTicks, out result);
    }

    /// <summary>本次錄音已擷取的總長度（以 ticks 計）。Playback mode 或尚未啟動擷取時為 0。</summary>
    public long CapturedTicks => mAudioCapturer?.CapturedTicks ?? 0;

    /// <summary>
    /// 性別分流：從錄音擷取器取出 [startTicks, endTicks) 區間的 F0 中位數，
    /// 交給 SpeakerGenderClassifier 分類。
    /// 尚未擷取任何音訊（擷取器不存在）時回傳 false；
    /// 有擷取器但區段內取不到 F0 時仍以 null 交給分類器並回傳 true。
    /// </summary>
    public bool TryResolveSpeakerGender(long startTicks, long endTicks, out SpeakerGender gender)
    {
        gender = SpeakerGender.Unknown;
        // Uses mGenderQueryCapturer rather than mAudioCapturer, so queries keep working after
        // capture has stopped.
        var capturer = mGenderQueryCapturer;
        if (capturer == null) {
            return false;
        }

        // Null is passed on when the capturer finds no F0 for the range. The classifier still gets
        // the time range.
        float? inputHzMed = capturer.TryGetMedianF0(startTicks, endTicks, out var medianF0) ? medianF0 : null;
        gender = mGenderClassifier.Classify(inputHzMed, startTicks, endTicks);
        return true;
    }
}
