/*
 * Declares the player contract for real-time interpretation: callers enqueue each sentence with
 * its language, can pause and resume, and can set the rate and speaker name, while start,
 * completion, cancel and error events report how playback went.
 */
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Services;

public delegate void TTSPlaybackEventHandler(object? sender, TTSPlaybackEventArgs e);

/// <summary>
/// Speaks translated sentences for real-time interpretation (RTI), one after another.
/// </summary>
public interface ITtsRtiPlayer : IDisposable
{
    event TTSPlaybackEventHandler? TtsPlaybackStarted;
    event TTSPlaybackEventHandler? TtsPlaybackCompleted;
    event TTSPlaybackEventHandler? TtsPlaybackCanceled;
    event EventHandler<Exception>? TtsPlaybackError;

    float PlaybackRate { get; set; }
    string SpeakerName { get; set; }

    void Enqueue(Sentence sentence, LanguageInfo language);
    void Pause();
    void Resume();
}
