/*
 * Wraps one of two TTS players, chosen by a mode number, forwards every interface call to it, and
 * re-raises its events as this object's own. Callers therefore keep their subscriptions when the
 * mode changes. A mode switch carries over the playback rate and speaker name, then pauses,
 * unhooks and disposes the old player before hooking up the new one.
 */
using System;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Services;

// Provides event data for the <see cref="ITtsRtiPlayer.TtsPlaybackStarted"/> and
// <see cref="ITtsRtiPlayer.TtsPlaybackCompleted"/> events.
public class TTSPlaybackEventArgs(string text) : EventArgs
{
    /// <summary>
    /// The text that was being played (or was canceled) when the event occurred.
    /// </summary>
    public string Text { get; } = text;

    /// <summary>
    /// The time at which the event was created (local time).
    /// </summary>
    public DateTime Timestamp { get; } = DateTime.Now;
}

// Selects the TTS RTI playback strategy per the Developer Settings.
internal class TtsRtiPlayer : ITtsRtiPlayer, IDisposable
{
    /// <summary>
    /// Set by the constructor through SetMode; it is null only after Dispose.
    /// </summary>
    private ITtsRtiPlayer? _ttsRtiPlayer;

    public event TTSPlaybackEventHandler? TtsPlaybackStarted;
    public event TTSPlaybackEventHandler? TtsPlaybackCompleted;
    public event TTSPlaybackEventHandler? TtsPlaybackCanceled;
    public event EventHandler<Exception>? TtsPlaybackError;

    public TtsRtiPlayer()
    {
        // The initial mode comes from the developer settings at construction.
        SetMode(App.GetService<DeveloperSettings>().TtsRtiPlayerMode);
    }

    /// <summary>
    /// Mode 0 selects the downloaded player and any other value selects streaming. Asking for the
    /// type already in use returns early and keeps the current instance unchanged.
    /// </summary>
    public void SetMode(int mode)
    {
        // Save current TtsRtiPlayer state.
        float playbackRate = _ttsRtiPlayer?.PlaybackRate ?? 1.0f;
        string speakerName = _ttsRtiPlayer?.SpeakerName ?? string.Empty;

        if (mode == 0)
        {
            if (_ttsRtiPlayer is TtsRtiPlayerByDownloaded)
            {
                return;
            }
            ReleaseTtsRtiPlayer();
            _ttsRtiPlayer = new TtsRtiPlayerByDownloaded();
        }
        else
        {
            if (_ttsRtiPlayer is TtsRtiPlayerByStreaming)
            {
                return;
            }
            ReleaseTtsRtiPlayer();
            _ttsRtiPlayer = new TtsRtiPlayerByStreaming();
        }

        _ttsRtiPlayer.PlaybackRate = playbackRate;
        _ttsRtiPlayer.SpeakerName = speakerName;

        // The forwarders pass the inner player's sender through, so subscribers see the inner
        // player as sender, not this wrapper.
        _ttsRtiPlayer.TtsPlaybackStarted += _ttsRtiPlayer_TTSPlaybackStarted;
        _ttsRtiPlayer.TtsPlaybackCompleted += _ttsRtiPlayer_TTSPlaybackCompleted;
        _ttsRtiPlayer.TtsPlaybackCanceled += _ttsRtiPlayer_TTSPlaybackCanceled;
        _ttsRtiPlayer.TtsPlaybackError += _ttsRtiPlayer_TTSPlaybackError;
    }

    private void _ttsRtiPlayer_TTSPlaybackStarted(object? sender, TTSPlaybackEventArgs e)
    {
        TtsPlaybackStarted?.Invoke(sender, e);
    }

    private void _ttsRtiPlayer_TTSPlaybackCompleted(object? sender, TTSPlaybackEventArgs e)
    {
        TtsPlaybackCompleted?.Invoke(sender, e);
    }

    private void _ttsRtiPlayer_TTSPlaybackCanceled(object? sender, TTSPlaybackEventArgs e)
    {
        TtsPlaybackCanceled?.Invoke(sender, e);
    }

    private void _ttsRtiPlayer_TTSPlaybackError(object? sender, Exception e)
    {
        TtsPlaybackError?.Invoke(sender, e);
    }

    /// <summary>
    /// These members are explicit interface implementations, reachable only through ITtsRtiPlayer;
    /// after Dispose the null check makes each call do nothing.
    /// </summary>
    void ITtsRtiPlayer.Enqueue(Sentence sentence, LanguageInfo language)
    {
        _ttsRtiPlayer?.Enqueue(sentence, language);
    }

    void ITtsRtiPlayer.Pause()
    {
        _ttsRtiPlayer?.Pause();
    }

    void ITtsRtiPlayer.Resume()
    {
        _ttsRtiPlayer?.Resume();
    }

    float ITtsRtiPlayer.PlaybackRate
    {
        // Without an inner player the rate reads as 1.0, and the setter drops the value.
        get => _ttsRtiPlayer?.PlaybackRate ?? 1.0f;
        set
        {
            if (_ttsRtiPlayer is not null)
            {
                _ttsRtiPlayer.PlaybackRate = value;
            }
        }
    }

    string ITtsRtiPlayer.SpeakerName
    {
        get => _ttsRtiPlayer?.SpeakerName ?? string.Empty;
        set
        {
            if (_ttsRtiPlayer is not null)
            {
                _ttsRtiPlayer.SpeakerName = value;
            }
        }
    }

    private void ReleaseTtsRtiPlayer()
    {
        if (_ttsRtiPlayer is not null)
        {
            // Pause before releasing.
            _ttsRtiPlayer.Pause();

            // Handlers are removed before disposal so the old player can no longer raise events
            // through this wrapper.
            _ttsRtiPlayer.TtsPlaybackStarted -= _ttsRtiPlayer_TTSPlaybackStarted;
            _ttsRtiPlayer.TtsPlaybackCompleted -= _ttsRtiPlayer_TTSPlaybackCompleted;
            _ttsRtiPlayer.TtsPlaybackCanceled -= _ttsRtiPlayer_TTSPlaybackCanceled;
            _ttsRtiPlayer.TtsPlaybackError -= _ttsRtiPlayer_TTSPlaybackError;

            _ttsRtiPlayer.Dispose();
            // Clearing the field makes a second release, or a second Dispose, a no-op.
            _ttsRtiPlayer = null;
        }
    }

    public void Dispose()
    {
        ReleaseTtsRtiPlayer();
    }
}
