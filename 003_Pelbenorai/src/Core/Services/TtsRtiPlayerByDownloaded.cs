/*
 * Turns queued sentences into speech and plays the clips one at a time through a Windows
 * MediaPlayer. Enqueue puts a sentence and its target language on a text queue. A background loop
 * synthesizes each translation to MP3 bytes with the Azure Speech SDK and moves them to an audio
 * queue. ProcessAudioQueueAsync starts one clip whenever nothing is playing, and the MediaEnded
 * handler calls it again, so clips chain in order. Pause and Stop clear both queues and cancel the
 * shared token source, while Resume and Start restart both loops; events report start, completion,
 * cancellation and errors.
 */
using System.Collections.Concurrent;
using Microsoft.CognitiveServices.Speech;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Windows.Devices.Enumeration;
using Windows.Media.Playback;
using Windows.Storage.Streams;

namespace Pelbenor.ai.Core.Services;


internal class TtsRtiPlayerByDownloaded : ITtsRtiPlayer, IDisposable
{

    /// <summary>
    /// One player is reused for every clip, and because AutoPlay is off a newly assigned Source
    /// plays only when Play is called.
    /// </summary>
    private readonly MediaPlayer _mediaPlayer;
    /// <summary>
    /// Filled by Enqueue and drained by ProcessTTSQueueAsync.
    /// </summary>
    private readonly ConcurrentQueue<TTSEntry> _ttsQueue = [];
    /// <summary>
    /// Synthesized clips waiting to play, kept in the order their sentences were enqueued.
    /// </summary>
    private readonly ConcurrentQueue<AudioData> _audioQueue = [];
    /// <summary>
    /// Guards _isPlaying so the check-and-set in ProcessAudioQueueAsync cannot let two clips start
    /// at once.
    /// </summary>
    private readonly object _playLock = new object();
    private readonly object _ttsQueueLock = new object();
    /// <summary>
    /// Taken with a zero timeout, so a second overlapping call of ProcessAudioQueueAsync returns at
    /// once instead of waiting its turn.
    /// </summary>
    private readonly SemaphoreSlim _playbackSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// True from the moment a clip is dequeued until MediaEnded, a playback failure, Pause or Stop
    /// clears it; while true, no other clip is started.
    /// </summary>
    private bool _isPlaying = false;
    /// <summary>
    /// Set by Pause and Stop: Enqueue then drops sentences and both loops exit.
    /// </summary>
    private bool _isTTSPaused;
    private float _playbackRate = 1.0f;
    /// <summary>
    /// The clip now in the player, whose text goes to the completion and cancel events; when
    /// nothing is playing it is the default struct, so its TextContent is null.
    /// </summary>
    private AudioData _currentPlayingAudio = default;
    private Task? _processTextTask = null;
    private Task? _playbackTask = null;
    /// <summary>
    /// Token shared by both loops; it is replaced in Pause, Resume and Start so restarted loops get
    /// an uncancelled token.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    private bool _disposed = false;
    private string _speakerUniqueId = string.Empty;
    private string _speakerName = string.Empty;

    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public event TTSPlaybackEventHandler? TtsPlaybackStarted;
    public event TTSPlaybackEventHandler? TtsPlaybackCompleted;
    public event TTSPlaybackEventHandler? TtsPlaybackCanceled;
    public event EventHandler<Exception>? TtsPlaybackError;

    private AppSettings MyAppSettings { get; }

    /// <summary>
    /// Re-selects the output device only when the id actually changes.
    /// </summary>
    public string SpeakerUniqueID
    {
        get => _speakerUniqueId;
        set
        {
            if (_speakerUniqueId != value)
            {
                _speakerUniqueId = value;
                UpdateAudioDevice();
            }
        }
    }

    /// <summary>
    /// Values outside 0.5 to 2.0 are ignored without error, so setting 2.5 leaves the rate as it
    /// was; an accepted value applies to the current clip at once and to later clips through
    /// PlayAudio.
    /// </summary>
    public float PlaybackRate
    {
        get => _playbackRate;
        set
        {
            if (value >= 0.5f && value <= 2.0f)
            {
                if (_playbackRate != value)
                {
                    _playbackRate = value;
                    UpdatePlaybackRate();
                }
            }
        }
    }

    /// <summary>
    /// A sentence paired with the language whose translation will be spoken.
    /// </summary>
    private struct TTSEntry(Sentence sentence, LanguageInfo languageInfo)
    {
        public Sentence Sentence { get; } = sentence;
        public LanguageInfo LanguageInfo { get; } = languageInfo;
    }

    /// <summary>
    /// Synthesized bytes plus the text they speak, carried through to the playback events.
    /// </summary>
    private struct AudioData(byte[] audioData, string text = "")
    {
        public byte[] Data { get; } = audioData;
        public string TextContent { get; } = text;

        /// <summary>
        /// Copies the bytes into an in-memory stream, blocking until StoreAsync finishes, then
        /// detaches the writer so the stream outlives it and rewinds so the player reads from the
        /// start.
        /// </summary>
        public IRandomAccessStream AsStream()
        {
            InMemoryRandomAccessStream stream = new();
            DataWriter writer = new(stream);

            writer.WriteBytes(Data);
            writer.StoreAsync().GetAwaiter().GetResult();
            writer.DetachStream();

            stream.Seek(0);
            return stream;
        }
    }

    public TtsRtiPlayerByDownloaded()
    {
        MyAppSettings = App.GetService<AppSettings>();

        _playbackRate = 1.0f;
        _isTTSPaused = false;
        _cancellationTokenSource = new CancellationTokenSource();

        _mediaPlayer = new MediaPlayer
        {
            AutoPlay = false,
            PlaybackRate = _playbackRate
        };
        _mediaPlayer.MediaEnded += MediaPlayer_MediaEnded;
    }

    /// <summary>
    /// Completion is reported before the current clip is reset, because resetting drops its text;
    /// the next pass then starts on the thread pool with the current token.
    /// </summary>
    private void MediaPlayer_MediaEnded(MediaPlayer sender, object args)
    {
        OnTTSPlaybackCompleted(_currentPlayingAudio.TextContent);

        lock (_playLock)
        {
            _isPlaying = false;
            _currentPlayingAudio = default;
        }

        _ = Task.Run(() => ProcessAudioQueueAsync(_cancellationTokenSource.Token));
    }

    /// <summary>
    /// Failures while changing the rate are swallowed, leaving the player's old rate in place.
    /// </summary>
    private void UpdatePlaybackRate()
    {
        try
        {
            if (_mediaPlayer != null)
            {
                _mediaPlayer.PlaybackRate = _playbackRate;
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    public string SpeakerName
    {
        get => _speakerName;
        set => SetSpeakerByName(value);
    }

    /// <summary>
    /// When no monitored speaker has the name, the id becomes empty, which routes output to the
    /// default device, and _speakerName keeps its previous value.
    /// </summary>
    public void SetSpeakerByName(string name)
    {
        string speakerId = "";
        if (AudioDeviceMonitor.Instance.Speakers.Find(m => m.Name == name) is AudioDevice device)
        {
            speakerId = device.Id;
            _speakerName = name;
        }
        SpeakerUniqueID = speakerId;
    }

    /// <summary>
    /// Runs as async void, so setters do not wait for the device lookup; the first render device
    /// whose Id contains the stored id is chosen, and no match leaves the current device unchanged.
    /// </summary>
    private async void UpdateAudioDevice()
    {
        try
        {
            if (_mediaPlayer == null) return;

            if (string.IsNullOrEmpty(_speakerUniqueId))
            {
                _mediaPlayer.AudioDevice = null;
                return;
            }

            var devices = await DeviceInformation.FindAllAsync(DeviceClass.AudioRender);

            foreach (var device in devices)
            {
                if (device.Id.Contains(_speakerUniqueId))
                {
                    _mediaPlayer.AudioDevice = device;
                    break;
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// While paused, sentences are discarded rather than buffered; the text loop is started only if
    /// none is running.
    /// </summary>
    public void Enqueue(Sentence sentence, LanguageInfo language)
    {
        if (_isTTSPaused)
            return;

        _ttsQueue.Enqueue(new TTSEntry(sentence, language));

        if (_processTextTask == null || _processTextTask.IsCompleted)
        {
            _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource.Token));
        }
    }

    /// <summary>
    /// Raises the cancel event and stops the player first, then clears both queues and cancels the
    /// token so running loops exit; a fresh source is created so a later Resume starts loops with a
    /// live token.
    /// </summary>
    public void Pause()
    {
        _isTTSPaused = true;

        if (_mediaPlayer != null)
        {
            try
            {
                OnTTSPlaybackCanceled(_currentPlayingAudio.TextContent);
                _mediaPlayer.Pause();
                _mediaPlayer.Source = null;
            }
            catch (Exception ex)
            {
                OnTTSPlaybackError(ex);
            }
        }
        else
        {
            OnTTSPlaybackCanceled(_currentPlayingAudio.TextContent);
        }

        // 清空隊列
        _ttsQueue.Clear();
        _audioQueue.Clear();

        lock (_playLock)
        {
            _isPlaying = false;
        }

        // 取消所有任務
        try
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }
        catch
        {
        }

        _currentPlayingAudio = default;
    }

    /// <summary>
    /// Does nothing unless paused; afterwards both loops are running, so already queued work
    /// continues.
    /// </summary>
    public void Resume()
    {
        if (!_isTTSPaused)
            return;

        _currentPlayingAudio = default;
        _isTTSPaused = false;

        // 確保取消標記已重置
        try
        {
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
            }
        }
        catch
        {
        }

        // 重置播放狀態
        lock (_playLock)
        {
            _isPlaying = false;
        }

        // 重新啟動處理隊列
        if (_processTextTask == null || _processTextTask.IsCompleted)
        {
            _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource.Token));
        }

        if (_playbackTask == null || _playbackTask.IsCompleted)
        {
            _playbackTask = Task.Run(() => ProcessAudioQueueAsync(_cancellationTokenSource.Token));
        }
    }

    /// <summary>
    /// Acts only when paused, and then starts both loops unconditionally under _ttsQueueLock.
    /// </summary>
    public void Start()
    {
        lock (_ttsQueueLock)
        {
            if (_isTTSPaused)
            {
                _isTTSPaused = false;

                // 確保取消標記已重置
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                _processTextTask = Task.Run(() => ProcessTTSQueueAsync(_cancellationTokenSource.Token));
                _playbackTask = Task.Run(() => ProcessAudioQueueAsync(_cancellationTokenSource.Token));
            }
        }
    }

    /// <summary>
    /// The cancelled source is kept; Resume or Start later sees IsCancellationRequested and
    /// replaces it.
    /// </summary>
    public void Stop()
    {
        _isTTSPaused = true;
        _cancellationTokenSource.Cancel();

        if (_mediaPlayer != null)
        {
            _mediaPlayer.Pause();
            _mediaPlayer.Source = null;
        }

        OnTTSPlaybackCanceled(_currentPlayingAudio.TextContent);

        _ttsQueue.Clear();
        _audioQueue.Clear();

        lock (_playLock)
        {
            _isPlaying = false;
        }
    }

    /// <summary>
    /// Polls the text queue every 100 ms when it is empty; once the token is cancelled, Task.Delay
    /// throws OperationCanceledException and the task ends as cancelled.
    /// </summary>
    private async Task ProcessTTSQueueAsync(CancellationToken cancellationToken)
    {
        while (!_isTTSPaused && !cancellationToken.IsCancellationRequested)
        {
            if (_ttsQueue.TryDequeue(out var entry))
            {
                var translation = entry.Sentence.GetTranslation(entry.LanguageInfo.Locale);
                if (!string.IsNullOrEmpty(translation))
                {
                    try
                    {
                        // The voice is resolved from the app's voice-gender setting and the
                        // sentence's speaker gender; empty audio is skipped so playback never
                        // receives a zero-length clip.
                        var audioData = await SpeakTextAsync(translation, entry.LanguageInfo.ResolveTtsVoice(MyAppSettings.VoiceGender, entry.Sentence.SpeakerGender));
                        if (audioData == null || audioData.Length == 0)
                            continue;

                        _audioQueue.Enqueue(new AudioData(audioData, translation));

                        // Kicks off playback after each clip, because the audio loop runs one pass
                        // and does not wait for new data.
                        if (_playbackTask == null || _playbackTask.IsCompleted)
                        {
                            _playbackTask = Task.Run(() => ProcessAudioQueueAsync(cancellationToken));
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }
            else
            {
                await Task.Delay(100, cancellationToken);
            }
        }
    }

    /// <summary>
    /// Each pass plays at most one clip; the next pass is triggered by MediaEnded or by PlayAudio's
    /// early returns.
    /// </summary>
    private async Task ProcessAudioQueueAsync(CancellationToken cancellationToken)
    {
        if (!await _playbackSemaphore.WaitAsync(timeout: TimeSpan.Zero))
            return;

        try
        {
            if (_isTTSPaused || cancellationToken.IsCancellationRequested)
                return;

            // Checking and setting the flag in one locked block stops a MediaEnded pass and a
            // new-audio pass from both dequeuing.
            lock (_playLock)
            {
                if (_isPlaying)
                    return;

                if (_audioQueue.IsEmpty)
                    return;

                _isPlaying = true;
            }

            try
            {
                if (_audioQueue.TryDequeue(out var audioData))
                {
                    PlayAudio(audioData, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                lock (_playLock)
                {
                    _isPlaying = false;
                }
                OnTTSPlaybackError(ex);
            }
        }
        finally
        {
            _playbackSemaphore.Release();
        }
    }

    /// <summary>
    /// Returns an empty array when paused, when synthesis does not complete, or on any exception,
    /// and callers treat empty as skip; a new config and synthesizer are built for every sentence.
    /// </summary>
    private async Task<byte[]> SpeakTextAsync(string text, string voiceName)
    {
        if (_isTTSPaused)
            return Array.Empty<byte>();

        try
        {
            var config = SpeechService.NewTtsSpeechConfig();

            config.SpeechSynthesisVoiceName = voiceName;
            config.SetSpeechSynthesisOutputFormat(SpeechSynthesisOutputFormat.Audio48Khz192KBitRateMonoMp3);

            // A null audio config keeps the SDK from playing the sound itself, so the bytes come
            // back only in the result.
            using var synthesizer = new SpeechSynthesizer(config, null);
            using var result = await synthesizer.SpeakTextAsync(text);

            if (result.Reason == ResultReason.SynthesizingAudioCompleted)
            {
                return result.AudioData;
            }
            else
            {
                return Array.Empty<byte>();
            }
        }
        catch (Exception)
        {
            return Array.Empty<byte>();
        }
    }

    /// <summary>
    /// On empty data or when paused or cancelled, the flag is released and another pass scheduled
    /// so the queue does not stall; after a successful Play the flag stays set until MediaEnded.
    /// </summary>
    private void PlayAudio(AudioData audioData, CancellationToken cancellationToken)
    {
        if (audioData.Data == null || audioData.Data.Length == 0)
        {
            lock (_playLock)
            {
                _isPlaying = false;
            }

            _ = Task.Run(() => ProcessAudioQueueAsync(cancellationToken));
            return;
        }

        if (_mediaPlayer == null || _isTTSPaused || cancellationToken.IsCancellationRequested)
        {
            lock (_playLock)
            {
                _isPlaying = false;
            }

            _ = Task.Run(() => ProcessAudioQueueAsync(cancellationToken));
            return;
        }

        try
        {
            // Set before Play so MediaEnded and any cancel report this clip's text.
            _currentPlayingAudio = audioData;

            OnTTSPlaybackStarted(audioData.TextContent);

            var mediaSource = Windows.Media.Core.MediaSource.CreateFromStream(audioData.AsStream(), "audio/wav");
            _mediaPlayer.Source = mediaSource;
            _mediaPlayer.PlaybackRate = _playbackRate;
            _mediaPlayer.Play();
        }
        catch (Exception ex)
        {
            lock (_playLock)
            {
                _isPlaying = false;
            }

            OnTTSPlaybackError(ex);
        }
    }

    /// <summary>
    /// Listener exceptions are swallowed here and in the other raise methods, so a faulty handler
    /// cannot break the playback chain.
    /// </summary>
    protected virtual void OnTTSPlaybackStarted(string text)
    {
        try
        {
            TtsPlaybackStarted?.Invoke(this, new TTSPlaybackEventArgs(text));
        }
        catch (Exception)
        {
            // ignored
        }
    }

    protected virtual void OnTTSPlaybackCompleted(string text)
    {
        try
        {
            TtsPlaybackCompleted?.Invoke(this, new TTSPlaybackEventArgs(text));
        }
        catch (Exception)
        {
            // ignored
        }
    }

    protected virtual void OnTTSPlaybackCanceled(string text)
    {
        try
        {
            TtsPlaybackCanceled?.Invoke(this, new TTSPlaybackEventArgs(text));
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Logs the message together with the calling member's name before raising the event.
    /// </summary>
    protected virtual void OnTTSPlaybackError(
        Exception exception,
        [System.Runtime.CompilerServices.CallerMemberName] string callerName = "")
    {
        try
        {
            Logger.Error($"OnTTSPlaybackError => Message: {exception.Message}, CallerName: {callerName}");

            TtsPlaybackError?.Invoke(this, exception);
        }
        catch (Exception e)
        {
            var message = $"觸發 TTSPlaybackError 事件時發生錯誤 => {e.Message}";
            Logger.Error(message);
        }
    }

    /// <summary>
    /// Stop runs first, raising the cancel event and clearing the queues, before the token source,
    /// semaphore and player are disposed; a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (_disposed) return;

        Stop();
        _cancellationTokenSource.Dispose();
        _playbackSemaphore.Dispose();
        _mediaPlayer.Dispose();
        _currentPlayingAudio = default;

        _disposed = true;
    }

}
