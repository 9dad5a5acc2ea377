/*
 * Queues sentences with their language and speaks them one at a time through the Speech SDK, which
 * plays the audio directly on a chosen speaker or the default one. Enqueue adds a TTSEntry and
 * starts a background loop, ProcessTTSQueueAsync, when none is running. The loop takes entries
 * under a one-slot semaphore, resolves the translated text and voice, and passes them to
 * SpeakTextDirectlyAsync. That method wraps the text in SSML with a prosody rate and raises the
 * Started, Completed, Canceled or Error events. Pause and Stop share a paused flag and a token
 * source with the loop; they halt the current synthesizer, clear the queue and cancel the token,
 * and Resume or Start then restart the loop.
 */
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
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
    /// TTS 語音合成串流播放器 - 直接串流播放版本
    /// 特點：直接串流到設備播放，無需檔案處理
    /// NLog 整合：統一使用 NLog 進行所有日誌記錄
    /// </summary>
    internal class TtsRtiPlayerByStreaming : ITtsRtiPlayer, IDisposable
    {
        /// <summary>
        /// 播放設備唯一識別碼
        /// </summary>
        public string SpeakerUniqueID
        {
            get => _speakerUniqueId;
            // The id is read at the start of each sentence, so a change applies from the next
            // sentence on; an empty id means the system default speaker.
            set
            {
                if (_speakerUniqueId != value)
                {
                    _speakerUniqueId = value;
                }
            }
        }


        public string SpeakerName
        {
            get => _speakerName;
            // Setting a name that matches no device clears SpeakerUniqueID, so output falls back
            // to the default speaker, while _speakerName keeps the previous name.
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
                // Values outside 0.5 to 2.0 are ignored without error; for example, 3.0 leaves the
                // current rate unchanged.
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
        /// Filled by callers of Enqueue and drained by the background loop on another thread; Pause
        /// and Stop empty it.
        /// </summary>
        private readonly ConcurrentQueue<TTSEntry> _ttsQueue = new();
        private readonly object _ttsQueueLock = new();
        /// <summary>
        /// One slot, so at most one loop iteration speaks at a time, even when Start launches a
        /// second loop task before the earlier one has ended.
        /// </summary>
        private readonly SemaphoreSlim _processingLock = new(1, 1);

        // 狀態管理
        private bool _isTTSPaused = false;
        /// <summary>
        /// Volatile because callers write it while the background loop reads it once per sentence.
        /// </summary>
        private volatile float _playbackRate = 1.0f;
        /// <summary>
        /// Each loop task gets this source's token when it starts; canceling it ends that loop and
        /// any wait or delay inside it.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;

        private string _speakerUniqueId = string.Empty;
        private string _speakerName = string.Empty;
        /// <summary>
        /// Set by the SynthesisStarted handler and passed to the Canceled event by Pause; it is
        /// empty when no sentence is being heard.
        /// </summary>
        private string _currentPlayingTextContent = string.Empty;

        private Task? _processTextTask;
        /// <summary>
        /// Holds the synthesizer only while a sentence is in progress, so Pause and Stop can
        /// interrupt it from another thread.
        /// </summary>
        private SpeechSynthesizer? _currentSynthesizer;

        private bool _disposed = false;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();



        /// <summary>
        /// 建構函數
        /// </summary>
        public TtsRtiPlayerByStreaming()
        {
            // Resolved from the app's service container; its VoiceGender feeds voice selection for
            // every sentence.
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
            // Takes the first device whose name matches exactly; with no match, speakerId stays
            // empty.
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

                // The loop keeps polling an empty queue until it is paused or canceled, so a new
                // task is started only after the previous loop has ended.
                if (_processTextTask == null || _processTextTask.IsCompleted)
                {
                    // The lambda reads the token field when the task runs, so it uses whichever
                    // source is current at that moment.
                    _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource!.Token));
                }
            }
        }

        /// <summary>
        /// 暫停語音合成
        /// </summary>
        public void Pause()
        {
            // Set first, so the loop condition and the check in SpeakTextDirectlyAsync stop
            // picking up new sentences.
            _isTTSPaused = true;

            // 停止當前合成
            try
            {
                // The stop request is not awaited; the Canceled event follows at once with the
                // current text, which may be empty.
                _currentSynthesizer?.StopSpeakingAsync();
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
                // The fresh source means a later Resume finds a token that is not canceled and can
                // start the loop at once.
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
                // After Pause the source is already fresh; after Stop it is still canceled and has
                // to be replaced here before a new loop can run.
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
                // Starts a new loop with the current token unless the previous task has not
                // finished yet.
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
                // Unlike Resume, Start launches a new loop task whenever it is paused, without
                // checking _processTextTask; the semaphore keeps overlapping loops from speaking
                // together.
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
            // Unlike Pause, Stop raises no Canceled event itself and leaves the token source
            // canceled; Resume or Start replace it.
            _isTTSPaused = true;

            // 停止當前合成
            try
            {
                _currentSynthesizer?.StopSpeakingAsync();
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
        /// 處理TTS隊列 - 直接串流播放版本
        /// </summary>
        private async Task ProcessTTSQueueAsync(CancellationToken cancellationToken)
        {
            // Checked before every entry; with an empty queue the loop polls every 100 ms until it
            // is paused or canceled.
            while (!_isTTSPaused && !cancellationToken.IsCancellationRequested)
            {
                // Cancellation during this wait throws OperationCanceledException before the try,
                // so the slot is not released and the task ends as canceled.
                await _processingLock.WaitAsync(cancellationToken);

                try
                {
                    if (_ttsQueue.TryDequeue(out var ttsEntry))
                    {
                        // The sentence is spoken in the entry's locale; an empty or missing
                        // translation is skipped without raising any event.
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
                                // Any other failure is reported and the loop goes on to the next
                                // entry.
                                OnTTSPlaybackError(ex);
                            }
                        }
                    }
                    else
                    {
                        // Cancellation during this delay ends the task after the finally block
                        // releases the slot.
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
        /// 直接串流播放文本 - 無檔案處理
        /// </summary>
        /// <param name="text">要播放的文字</param>
        /// <param name="locale"></param>
        /// <param name="voiceName"></param>
        /// <param name="cancellationToken"></param>
        private async Task SpeakTextDirectlyAsync(string text, string locale, string voiceName, CancellationToken cancellationToken)
        {
            // Checked again because a pause may have happened between dequeue and this call; the
            // entry is then dropped silently.
            if (_isTTSPaused || cancellationToken.IsCancellationRequested)
                return;

            try
            {
                // A new config and synthesizer are built for every sentence.
                SpeechConfig speechConfig = SpeechService.NewTtsSpeechConfig();



                AudioConfig audioConfig;

                // 配置輸出音頻
                if (!string.IsNullOrEmpty(_speakerUniqueId))
                {
                    // Routes the SDK's own playback to the device with this id.
                    audioConfig = AudioConfig.FromSpeakerOutput(_speakerUniqueId);
                }
                else
                {
                    audioConfig = AudioConfig.FromDefaultSpeakerOutput();
                }

                // 創建合成器並直接串流播放
                using var synthesizer = new SpeechSynthesizer(speechConfig, audioConfig);

                // 添加開始播放事件監聽
                synthesizer.SynthesisStarted += (sender, e) =>
                {
                    // Runs on an SDK thread when synthesis starts; the text recorded here is what
                    // Pause reports as canceled.
                    _currentPlayingTextContent = text;
                    OnTTSPlaybackStarted(text);
                };

                // 保存當前合成器以便停止
                _currentSynthesizer = synthesizer;

                // 創建SSML（支援播放速度）
                var playbackRate = _playbackRate; // 讀取當前速度
                // The rate is read once, so a change during a sentence applies to the next one.
                var ssml = CreateSSMLWithRate(text, locale, voiceName, playbackRate);

                // 執行合成和播放
                using var result = await synthesizer.SpeakSsmlAsync(ssml);

                // Completed is raised only when the SDK reports full synthesis; any other reason
                // ends up as Canceled or Error.
                if (result.Reason == ResultReason.SynthesizingAudioCompleted)
                {
                    OnTTSPlaybackCompleted(text);
                }
                else if (result.Reason == ResultReason.Canceled)
                {
                    // A cancellation caused by an error raises the Error event with its details;
                    // any other cancellation raises the Canceled event.
                    var cancellation = SpeechSynthesisCancellationDetails.FromResult(result);
                    if (cancellation.Reason == CancellationReason.Error)
                    {
                        OnTTSPlaybackError(new Exception($"語音合成失敗: {cancellation.ErrorCode} {cancellation.ErrorDetails}"));
                    }
                    else
                    {
                        OnTTSPlaybackCanceled(text);
                    }
                }
                else
                {
                    // Reasons other than completion or cancellation are reported as errors
                    // carrying the reason value.
                    OnTTSPlaybackError(new Exception($"語音合成失敗: {result.Reason}"));
                }

                // Cleared only on a normal result; an exception path leaves the text as it was.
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
                // Other exceptions are reported here and swallowed, so the loop continues with the
                // next entry.
                OnTTSPlaybackError(ex);
            }
            finally
            {
                // Cleared whatever the outcome, so Pause and Stop only reach a synthesizer while a
                // sentence is in progress.
                _currentSynthesizer = null;
            }
        }

        /// <summary>
        /// 創建帶播放速率的SSML - 使用< prosody>標籤控制速度
        /// </summary>
        /// <param name="text">要播放的文字</param>
        /// <param name="locale">語言代碼</param>
        /// <param name="voiceName">語音名稱</param>
        /// <param name="rate">播放速率(0.5-2.0)</param>
        /// <returns>SSML字符串</returns>
        private string CreateSSMLWithRate(string text, string locale, string voiceName, float rate)
        {
            // 將速率轉換為百分比格式 (1.0 = +0%, 2.0 = +100%, 0.5 = -50%)
            var ratePercentage = (int)((rate - 1.0f) * 100);
            // The cast truncates toward zero; for example 1.5 gives 50 and "+50%", 0.75 gives -25
            // and "-25%", and 1.0 gives "+0%".
            var rateString = ratePercentage >= 0 ? $"+{ratePercentage}%" : $"{ratePercentage}%";

            // The sentence is XML-escaped, so characters like < or & in it do not break the SSML.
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
            // Handler exceptions are swallowed so a failing subscriber cannot stop the playback
            // loop.
            try
            {
                TtsPlaybackStarted?.Invoke(this, new TTSPlaybackEventArgs(text));
            }
            catch (Exception)
            {
                // 忽略事件處理中的錯誤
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
                // 忽略事件處理中的錯誤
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
                // 忽略事件處理中的錯誤
            }
        }

        /// <summary>
        /// 觸發 TTSPlaybackError 事件
        /// </summary>
        protected virtual void OnTTSPlaybackError(Exception exception, [CallerMemberName] string callerName = "")
        {
            try
            {
                // CallerMemberName supplies the calling method's name, for example Pause or
                // SpeakTextDirectlyAsync.
                Logger.Error($"OnTTSPlaybackError => Message: {exception.Message}, CallerName: {callerName}");
                TtsPlaybackError?.Invoke(this, exception);
            }
            catch (Exception ex)
            {
                // An exception from a handler is logged and not rethrown.
                var logMessage = $"觸發 TTSPlaybackError 事件時發生錯誤 => {ex.Message}";
                Logger.Error(logMessage);
            }
        }

        /// <summary>
        /// TTS 條目結構
        /// </summary>
        private struct TTSEntry(Sentence sentence, LanguageInfo languageInfo)
        {
            /// <summary>
            /// 句子文字
            /// </summary>
            public Sentence Sentence { get; } = sentence;

            /// <summary>
            /// 語言資訊
            /// </summary>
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

            // Stop runs first so the loop and the current synthesis are canceled before their
            // token source and semaphore are disposed.
            Stop();

            try
            {
                _cancellationTokenSource?.Dispose();
                _processingLock?.Dispose();
                _currentSynthesizer?.Dispose();
            }
            catch (Exception)
            {
                // 忽略 Dispose 中的錯誤
            }

            _disposed = true;
        }
    }
}
