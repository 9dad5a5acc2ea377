/*
 * Queues sentences with their language and speaks them one at a time through the Speech SDK, but
 * plays the audio itself through NAudio instead of letting the SDK play it. The queue, pause,
 * resume and stop flow matches the direct-streaming player: a background loop takes one entry at a
 * time under a one-slot semaphore and passes it to SpeakTextDirectlyAsync. That method asks for
 * raw 16 kHz 16-bit mono PCM and copies each chunk from the Synthesizing event into one shared
 * BufferedWaveProvider. A long-lived output device plays that buffer, so sentences follow each
 * other without reopening the device. The device is created on the first sentence, dropped when
 * the speaker changes, and stopped and emptied by Pause and Stop.
 */
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Security;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Services
{
    /// <summary>
    /// TTS 語音合成串流播放器 - NAudio 播放版本
    /// 特點：使用 NAudio 進行音頻播放
    /// NLog 整合：統一使用 NLog 進行所有日誌記錄
    /// </summary>
    internal class TtsRtiPlayerByStreaming2 : ITtsRtiPlayer, IDisposable
    {
        /// <summary>
        /// 播放設備唯一識別碼
        /// </summary>
        public string SpeakerUniqueID
        {
            get => _speakerUniqueId;
            set
            {
                // Only a real change drops the output device; assigning the same id keeps it
                // playing.
                if (_speakerUniqueId != value)
                {
                    _speakerUniqueId = value;
                    // The output is opened again on the chosen speaker by the next sentence.
                    _waveOut?.Dispose();
                    _waveOut = null;
                }
            }
        }


        public string SpeakerName
        {
            get => _speakerName;
            // A name that matches no device sets an empty id, which makes the next sentence open
            // the default output.
            set => SetSpeakerByName(value);
        }

        /// <summary>
        /// 播放速率
        /// </summary>
        public float PlaybackRate
        {
            get => _playbackRate;
            set
            {
                // Values outside 0.5 to 2.0 are ignored without error.
                if (value >= 0.5f && value <= 2.0f && _playbackRate != value)
                {
                    _playbackRate = value;
                }
            }
        }

        /// <summary>
        /// 語音合成事件: 開始播放
        /// </summary>
        public event TTSPlaybackEventHandler? TtsPlaybackStarted;

        /// <summary>
        /// 語音合成事件: 播放完成
        /// </summary>
        public event TTSPlaybackEventHandler? TtsPlaybackCompleted;

        /// <summary>
        /// 語音合成事件: 取消播放
        /// </summary>
        public event TTSPlaybackEventHandler? TtsPlaybackCanceled;

        /// <summary>
        /// 語音合成事件: 播放錯誤
        /// </summary>
        public event EventHandler<Exception>? TtsPlaybackError;

        private AppSettings MyAppSettings { get; }


        /// <summary>
        /// Filled by Enqueue on caller threads and drained by the background loop; Pause and Stop
        /// empty it.
        /// </summary>
        private readonly ConcurrentQueue<TTSEntry> _ttsQueue = new();
        private readonly object _ttsQueueLock = new();
        /// <summary>
        /// One slot, so overlapping loop tasks, such as one launched by Start before the old one
        /// ended, never synthesize at the same time.
        /// </summary>
        private readonly SemaphoreSlim _processingLock = new(1, 1);

        // 狀態管理
        private bool _isTTSPaused = false;
        /// <summary>
        /// Volatile because callers write it while the loop thread reads it.
        /// </summary>
        private volatile float _playbackRate = 1.0f;
        private CancellationTokenSource? _cancellationTokenSource;

        private string _speakerUniqueId = string.Empty;
        private string _speakerName = string.Empty;
        /// <summary>
        /// Reported as the canceled text by Pause; it is empty when no sentence is in progress.
        /// </summary>
        private string _currentPlayingTextContent = string.Empty;

        private Task? _processTextTask;
        /// <summary>
        /// Set only while a sentence is being synthesized, so Pause and Stop can interrupt it.
        /// </summary>
        private SpeechSynthesizer? _currentSynthesizer;
        /// <summary>
        /// Shared across sentences and kept running; it is null until the first sentence and after
        /// a speaker change.
        /// </summary>
        private IWavePlayer? _waveOut;

        /// <summary>
        /// Its format must match the Raw16Khz16BitMonoPcm output requested below: 16,000 samples of
        /// 2 bytes on 1 channel is 32,000 bytes a second, so 10 seconds holds 320,000 bytes, and
        /// bytes beyond that are dropped instead of throwing.
        /// </summary>
        private BufferedWaveProvider _bufferedWaveProvider = new BufferedWaveProvider(new WaveFormat(16000, 16, 1))
        {
            BufferDuration = TimeSpan.FromSeconds(10),
            DiscardOnBufferOverflow = true
        };

        private bool _disposed = false;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 建構函數
        /// </summary>
        public TtsRtiPlayerByStreaming2()
        {
            // AppSettings comes from the app's service container; its VoiceGender feeds voice
            // selection.
            MyAppSettings = App.GetService<AppSettings>();
            _playbackRate = 1.0f;
            _isTTSPaused = false;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// 設定播放設備
        /// </summary>
        public void SetSpeakerByName(string name)
        {
            string speakerId = "";
            // Takes the first device whose name matches exactly.
            var speaker = AudioDeviceMonitor.Instance.Speakers.Find(m => m.Name == name) as AudioDevice;
            if (speaker != null)
            {
                speakerId = speaker.Id;
                _speakerName = name;
            }
            SpeakerUniqueID = speakerId;
        }


        /// <summary>
        /// 添加新的帶語言資訊的句子到隊列
        /// </summary>
        /// <param name="sentence">新句子與語言資訊</param>
        public void Enqueue(Sentence sentence, LanguageInfo language)
        {
            // While paused, new sentences are dropped rather than queued.
            if (!_isTTSPaused)
            {
                _ttsQueue.Enqueue(new TTSEntry(sentence, language));

                if (_processTextTask == null || _processTextTask.IsCompleted)
                {
                    // The lambda reads the token field when the task runs, so it uses whichever
                    // source is current then.
                    _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource!.Token));
                }
            }
        }

        /// <summary>
        /// 暫停語音合成
        /// </summary>
        public void Pause()
        {
            // Set first, so the loop and SpeakTextDirectlyAsync stop taking new entries.
            _isTTSPaused = true;

            // 停止當前合成
            try
            {
                _currentSynthesizer?.StopSpeakingAsync();
                // After Stop, the device is restarted by the next SpeakTextDirectlyAsync.
                _waveOut?.Stop();
                // Drops audio that has been synthesized but not yet heard, so nothing of the
                // paused sentence plays later.
                _bufferedWaveProvider.ClearBuffer();
                
                OnTTSPlaybackCanceled(_currentPlayingTextContent);
            }
            catch (Exception ex)
            {
                OnTTSPlaybackError(ex);
            }

            // Discarded entries are not restored by Resume.
            _ttsQueue.Clear();
            try
            {
                _cancellationTokenSource!.Cancel();
                _cancellationTokenSource!.Dispose();
                // A fresh source lets a later Resume start the loop without replacing it again.
                _cancellationTokenSource = new CancellationTokenSource();
            }
            catch (Exception ex)
            {
                OnTTSPlaybackError(ex);
            }

            _currentPlayingTextContent = string.Empty;
        }

        /// <summary>
        /// 恢復語音合成
        /// </summary>
        public void Resume()
        {
            // Calling Resume while not paused does nothing.
            if (!_isTTSPaused)
                return;

            _currentPlayingTextContent = string.Empty;
            _isTTSPaused = false;

            try
            {
                // After Stop the source is still canceled and has to be replaced before a new loop
                // can run.
                if (_cancellationTokenSource!.IsCancellationRequested)
                {
                    _cancellationTokenSource!.Dispose();
                    _cancellationTokenSource = new CancellationTokenSource();
                }
            }
            catch (Exception ex)
            {
                OnTTSPlaybackError(ex);
            }

            // 繼續處理隊列
            if (_processTextTask == null || _processTextTask.IsCompleted)
            {
                // A new loop starts only if the previous task has finished.
                _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource!.Token));
            }
        }

        /// <summary>
        /// 開始語音合成
        /// </summary>
        public void Start()
        {
            lock (_ttsQueueLock)
            {
                // Start launches a new loop whenever paused, without checking whether the old task
                // has ended.
                if (_isTTSPaused)
                {
                    _isTTSPaused = false;
                    if (_cancellationTokenSource!.IsCancellationRequested)
                    {
                        _cancellationTokenSource = new CancellationTokenSource();
                    }

                    _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource!.Token));
                }
            }
        }

        /// <summary>
        /// 停止語音合成
        /// </summary>
        public void Stop()
        {
            // Unlike Pause, Stop raises no Canceled event and leaves the token source canceled for
            // Resume or Start to replace.
            _isTTSPaused = true;

            // 停止當前合成
            try
            {
                _currentSynthesizer?.StopSpeakingAsync();
                _waveOut?.Stop();
                // Emptying the buffer silences audio already queued for the device.
                _bufferedWaveProvider.ClearBuffer();
            }
            catch (Exception ex)
            {
                OnTTSPlaybackError(ex);
            }

            _currentPlayingTextContent = string.Empty;
            _cancellationTokenSource!.Cancel();
            _ttsQueue.Clear();
        }

        /// <summary>
        /// 處理TTS隊列 - NAudio播放版本
        /// </summary>
        private async Task ProcessTTSQueueAsync(CancellationToken cancellationToken)
        {
            // The loop keeps polling an empty queue every 100 ms until it is paused or canceled.
            while (!_isTTSPaused && !cancellationToken.IsCancellationRequested)
            {
                // Cancellation during this wait throws before the try block, so the task ends as
                // canceled without a release.
                await _processingLock.WaitAsync(cancellationToken);

                try
                {
                    if (_ttsQueue.TryDequeue(out var ttsEntry))
                    {
                        // An empty or missing translation in the entry's locale is skipped without
                        // any event.
                        var textToSpeak = ttsEntry.Sentence.GetTranslation(ttsEntry.LanguageInfo.Locale);
                        if (!string.IsNullOrEmpty(textToSpeak))
                        {
                            try
                            {
                                // 直接串流播放，無需檔案處理
                                await SpeakTextDirectlyAsync(
                                    textToSpeak,
                                    ttsEntry.LanguageInfo.Locale,
                                    ttsEntry.LanguageInfo.ResolveTtsVoice(MyAppSettings.VoiceGender, ttsEntry.Sentence.SpeakerGender),
                                    cancellationToken);
                            }
                            catch (OperationCanceledException)
                            {
                                // Leaves the loop; the finally block still releases the semaphore.
                                break; // 正常取消
                            }
                            catch (Exception ex)
                            {
                                // Other failures are reported and the next entry is tried.
                                OnTTSPlaybackError(ex);
                            }
                        }
                    }
                    else
                    {
                        await Task.Delay(100, cancellationToken);
                    }
                }
                finally
                {
                    _processingLock.Release();
                }
            }
        }

        /// <summary>
        /// 直接串流播放文本 - 使用 NAudio 播放
        /// </summary>
        private async Task SpeakTextDirectlyAsync(string text, string locale, string voiceName, CancellationToken cancellationToken)
        {
            // Rechecked because a pause can land between dequeue and this call; the entry is then
            // dropped.
            if (_isTTSPaused || cancellationToken.IsCancellationRequested)
                return;

            try
            {
                // The output device is created lazily, on the chosen speaker or else the system
                // default, and plays continuously, reading silence whenever the buffer is empty.
                if (_waveOut == null)
                {
                    using var enumerator = new MMDeviceEnumerator();
                    // With no chosen id, a WaveOutEvent on the default device is used; otherwise a
                    // shared-mode WASAPI output with event sync and 200 ms latency opens on the
                    // device with that id.
                    _waveOut = string.IsNullOrEmpty(_speakerUniqueId) ? new WaveOutEvent()
                        : new WasapiOut(enumerator.GetDevice(_speakerUniqueId), AudioClientShareMode.Shared, true, 200);
                    // Bound once to the shared buffer, which later sentences keep appending to.
                    _waveOut.Init(_bufferedWaveProvider);
                    _waveOut.Play();
                }
                else if (_waveOut.PlaybackState != PlaybackState.Playing)
                {
                    // Restarts a device that Pause or Stop halted.
                    _waveOut.Play();
                }

                var speechConfig = SpeechService.NewTtsSpeechConfig();
                // The voice is set on the config and plain text is spoken, so PlaybackRate has no
                // effect in this player, and CreateSSMLWithRate is not called.
                speechConfig.SpeechSynthesisVoiceName = voiceName;
                // Must match the buffer's 16 kHz, 16-bit, mono WaveFormat, or the bytes would play
                // at the wrong speed or pitch.
                speechConfig.SetSpeechSynthesisOutputFormat(SpeechSynthesisOutputFormat.Raw16Khz16BitMonoPcm);

                // With a null AudioConfig the SDK plays nothing, and audio arrives only through
                // events and the result.
                using var synthesizer = new SpeechSynthesizer(speechConfig, null);
                synthesizer.Synthesizing += (s, e) =>
                {
                    if (e.Result.AudioData.Length > 0)
                    {
                        // Chunks are appended as they arrive, so playback starts before synthesis
                        // ends, and a new sentence queues up behind audio still in the buffer.
                        _bufferedWaveProvider.AddSamples(e.Result.AudioData, 0, e.Result.AudioData.Length);
                    }
                };

                _currentSynthesizer = synthesizer;

                using var result = await synthesizer.SpeakTextAsync(text);

                if (result.Reason == ResultReason.SynthesizingAudioCompleted)
                {
                    // Raised when synthesis ends, while the tail of this sentence may still be
                    // playing from the buffer.
                    OnTTSPlaybackCompleted(text);
                }
                else if (result.Reason == ResultReason.Canceled)
                {
                    var cancellation = SpeechSynthesisCancellationDetails.FromResult(result);
                    // An error cancellation is reported with the SDK's error code and details; any
                    // other cancellation raises Canceled.
                    if (cancellation.Reason == CancellationReason.Error)
                        OnTTSPlaybackError(new Exception($"語音合成失敗: {cancellation.ErrorCode} {cancellation.ErrorDetails}"));
                    else
                        OnTTSPlaybackCanceled(text);
                }
                else
                {
                    // Other result reasons are reported as errors carrying the reason value.
                    OnTTSPlaybackError(new Exception($"語音合成失敗: {result.Reason}"));
                }

                // Cleared only on a normal result; the exception paths leave it unchanged.
                _currentPlayingTextContent = string.Empty;
            }
            catch (OperationCanceledException)
            {
                // Reported as canceled and rethrown so the loop breaks out.
                OnTTSPlaybackCanceled(text);
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions are reported and swallowed, so the loop continues.
                OnTTSPlaybackError(ex);
            }
            finally
            {
                // Cleared whatever the outcome, so Pause and Stop only reach a synthesizer while
                // one is active.
                _currentSynthesizer = null;
            }
        }

        /// <summary>
        /// 創建帶播放速率的SSML - 使用 prosody標籤控制速度
        /// </summary>
        private string CreateSSMLWithRate(string text, string locale, string voiceName, float rate)
        {
            var ratePercentage = (int)((rate - 1.0f) * 100);
            // The cast truncates toward zero; for example 0.5 gives -50 and "-50%", and 2.0 gives
            // "+100%".
            var rateString = ratePercentage >= 0 ? $"+{ratePercentage}%" : $"{ratePercentage}%";

            // The sentence is XML-escaped so characters like < or & keep the SSML well formed.
            return $@"<speak version='1.0' xmlns='http://www.w3.org/2001/10/synthesis' xml:lang='{locale}'>
                    <voice name='{voiceName}'>
                        <prosody rate='{rateString}'>{SecurityElement.Escape(text)}</prosody>
                    </voice>
                  </speak>";
        }

        /// <summary>
        /// 觸發 TTSPlaybackStarted 事件
        /// </summary>
        protected virtual void OnTTSPlaybackStarted(string text)
        {
            try
            {
                // Handler exceptions are swallowed so a failing subscriber cannot stop playback.
                TtsPlaybackStarted?.Invoke(this, new TTSPlaybackEventArgs(text));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 觸發 TTSPlaybackCompleted 事件
        /// </summary>
        protected virtual void OnTTSPlaybackCompleted(string text)
        {
            try
            {
                TtsPlaybackCompleted?.Invoke(this, new TTSPlaybackEventArgs(text));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 觸發 TTSPlaybackCanceled 事件
        /// </summary>
        protected virtual void OnTTSPlaybackCanceled(string text)
        {
            try
            {
                TtsPlaybackCanceled?.Invoke(this, new TTSPlaybackEventArgs(text));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 觸發 TTSPlaybackError 事件
        /// </summary>
        protected virtual void OnTTSPlaybackError(Exception exception, [CallerMemberName] string callerName = "")
        {
            try
            {
                // CallerMemberName supplies the calling method's name for the log line.
                Logger.Error($"OnTTSPlaybackError => Message: {exception.Message}, CallerName: {callerName}");
                TtsPlaybackError?.Invoke(this, exception);
            }
            catch (Exception ex)
            {
                // An exception from an Error handler is logged, not rethrown.
                var logMessage = $"觸發 TTSPlaybackError 事件時發生錯誤 => {ex.Message}";
                Logger.Error(logMessage);
            }
        }

        /// <summary>
        /// TTS 條目結構
        /// </summary>
        private struct TTSEntry(Sentence sentence, LanguageInfo languageInfo)
        {
            public Sentence Sentence { get; } = sentence;
            public LanguageInfo LanguageInfo { get; } = languageInfo;
        }

        /// <summary>
        /// 釋放資源
        /// </summary>
        public void Dispose()
        {
            // A second call returns at once.
            if (_disposed)
                return;

            // Stop runs first so the loop, synthesis and device are halted before their resources
            // are disposed.
            Stop();

            try
            {
                _cancellationTokenSource?.Dispose();
                _processingLock?.Dispose();
                _currentSynthesizer?.Dispose();
                
                // Disposing the device releases the audio output; the buffer is then emptied.
                _waveOut?.Dispose();
                _bufferedWaveProvider?.ClearBuffer();
            }
            catch (Exception)
            {
                // 忽略 Dispose 中的錯誤
            }

            _disposed = true;
        }
    }
}
