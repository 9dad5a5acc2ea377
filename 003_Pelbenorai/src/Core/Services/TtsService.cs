/*
 * Speaks one text at a time: the Speech SDK synthesizes it with no audio output of its own, and
 * NAudio then plays the finished audio on the dispatcher thread. StartTextToSpeechAsync stops and
 * disposes any previous synthesizer before it creates a new one and starts speaking. When
 * synthesis completes, the handler reads the bytes as a WAV stream and plays them through a
 * WaveOutEvent. PlaybackCompleted is raised when that playback stops, when reading or starting it
 * fails, or when synthesis is canceled. _isPlaying follows these steps and is exposed as
 * IsPlaying.
 */
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.UI.Dispatching;
using NAudio.Wave;
using System.IO;

namespace Pelbenor.ai.Core.Services
{
    /// <summary>
    /// TTS 語音合成服務
    /// </summary>
    internal class TtsService
    {
        private SpeechSynthesizer? _speechSynthesizer;
        private WaveFileReader? _waveStream;
        private WaveOutEvent? _waveOutEvent;
        /// <summary>
        /// Handlers run their NAudio work through this queue, so playback objects are created and
        /// stopped on one thread.
        /// </summary>
        private DispatcherQueue _dispatcherQueue;
        private bool _isPlaying;

        public event EventHandler? PlaybackCompleted;

        public TtsService(DispatcherQueue dispatcherQueue)
        {
            _dispatcherQueue = dispatcherQueue;
        }

        /// <summary>
        /// 開始文字轉語音
        /// </summary>
        /// <param name="text">要轉換的文字</param>
        /// <param name="locale">語言區域</param>
        /// <returns>Task</returns>
        public async Task StartTextToSpeechAsync(string text, string locale)
        {
            // Marked as playing at once, before any audio exists.
            _isPlaying = true;

            // 如果有正在播放的語音，先停止
            if (_speechSynthesizer != null)
            {
                var synthesizer = _speechSynthesizer;
                if (synthesizer != null)
                {
                    // The old synthesizer is stopped and disposed before a new one replaces it, so
                    // two texts are never synthesized at the same time.
                    await synthesizer.StopSpeakingAsync();
                    synthesizer.Dispose();
                    _speechSynthesizer = null;
                }
            }

            // 創建新的語音配置
            var speechConfig = SpeechService.NewTtsSpeechConfig();
            // The value passed as locale is set as the synthesis voice name.
            speechConfig.SpeechSynthesisVoiceName = locale;
            // A null AudioConfig means the SDK plays nothing; the audio only arrives in the result
            // handled below.
            _speechSynthesizer = new SpeechSynthesizer(speechConfig, null);
            _speechSynthesizer.SynthesisCompleted += SpeechSynthesizer_Completed;
            _speechSynthesizer.SynthesisCanceled += SpeechSynthesizer_Canceled;

            // 開始文字轉語音
            await _speechSynthesizer.StartSpeakingTextAsync(text);
        }

        /// <summary>
        /// 停止文字轉語音
        /// </summary>
        /// <returns>Task</returns>
        public async Task StopTextToSpeechAsync()
        {
            _isPlaying = false;

            if (_speechSynthesizer != null)
            {
                await _speechSynthesizer.StopSpeakingAsync();
                _speechSynthesizer.Dispose();
                _speechSynthesizer = null;
            }

            // Also stops and releases any NAudio playback already running.
            StopPlayback();
        }

        private void SpeechSynthesizer_Completed(object sender, SpeechSynthesisEventArgs e)
        {
            // An empty result starts no playback and raises no PlaybackCompleted.
            if (e.Result.AudioData != null && e.Result.AudioData.Length > 0)
            {
                _dispatcherQueue.TryEnqueue(() =>
                {
                    try
                    {
                        // Stops and disposes the previous device and stream before new ones are
                        // built.
                        StopPlayback();
                        _waveStream = new WaveFileReader(new MemoryStream(e.Result.AudioData));

                        if (_waveStream is not null)
                        {
                            // The previous _waveOutEvent and _waveStream were stopped and disposed
                            // by StopPlayback above.
                            _waveOutEvent = new WaveOutEvent();
                            _waveOutEvent.Init(_waveStream);
                            _waveOutEvent.PlaybackStopped += (s, eventArgs) =>
                            {
                                // While a current device exists, a stop raised by any other device
                                // is ignored; only the current device's stop, or a stop after the
                                // device was cleared, reports completion.
                                if (_waveOutEvent != null && !ReferenceEquals(s, _waveOutEvent))
                                {
                                    return;
                                }
                                _isPlaying = false;
                                PlaybackCompleted?.Invoke(this, EventArgs.Empty);
                            };
                            _isPlaying = true;
                            _waveOutEvent.Play();
                        }
                    }
                    catch (Exception)
                    {
                        // A failure to read or play the audio still reports completion, so callers
                        // waiting on PlaybackCompleted are not left waiting.
                        _isPlaying = false;
                        PlaybackCompleted?.Invoke(this, EventArgs.Empty);
                    }
                });
            }
        }

        private void SpeechSynthesizer_Canceled(object sender, SpeechSynthesisEventArgs e)
        {
            // A canceled synthesis also reports completion, on the dispatcher thread.
            _dispatcherQueue.TryEnqueue(() =>
            {
                _isPlaying = false;
                PlaybackCompleted?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// 停止音頻播放
        /// </summary>
        public void StopPlayback()
        {
            if (_waveOutEvent != null)
            {
                // The device is stopped and disposed before the stream it reads from.
                _waveOutEvent.Stop();
                _waveOutEvent.Dispose();
                _waveOutEvent = null;
            }

            if (_waveStream != null)
            {
                _waveStream.Dispose();
                _waveStream = null;
            }

            _isPlaying = false;
        }

        /// <summary>
        /// 檢查是否正在播放
        /// </summary>
        public bool IsPlaying => _isPlaying;
    }
}
