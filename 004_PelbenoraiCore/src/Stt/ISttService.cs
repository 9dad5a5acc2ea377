/*
 * Contract for a streaming speech recognizer fed with raw PCM. StartPcmPushingAsync configures the
 * format, languages and options, PushPcmStream feeds buffers, and StopAsync ends the session,
 * while results and lifecycle events arrive through the settable delegate properties.
 */
namespace Pelbenor.ai.Core.Stt;

using Microsoft.CognitiveServices.Speech;

public interface ISttService
{
    ISttService.OnTranscribingDelegate OnTranscribing { get; set; }
    ISttService.OnTranscribedDelegate OnTranscribed { get; set; }

    ISttService.OnStartDelegate OnStart { get; set; }
    ISttService.OnStoppedDelegate OnStopped { get; set; }
    ISttService.OnCanceledDelegate OnCanceled { get; set; }
    ISttService.OnConnectedOver3SecondsDelegate OnConnectedOver3Seconds { get; set; }

    /// <summary>
    /// Partial and final results both carry the text, its locale, the offset and duration in ticks,
    /// and an optional speaker ID.
    /// </summary>
    public delegate void OnTranscribingDelegate(string text, string textLocale, long offsetInTicks, long durationInTicks, string? speakerId);

    public delegate void OnTranscribedDelegate(string text, string textLocale, long offsetInTicks, long durationInTicks,
        string? speakerId);

    public delegate void OnStartDelegate();

    public delegate void OnStoppedDelegate();

    public delegate void OnCanceledDelegate(CancellationReason reason, string detail);

    public delegate void OnConnectedOver3SecondsDelegate();

    Task StartPcmPushingAsync(SpeechConfig speechConfig, string[] languages, string[]? glossary, string logFile, int pcmRate, int pcmBits, int pcmChannels, ProfanityOption profanity, int silenceSegmentMs, bool isSpeakerDiarization, long baseOffset);
    bool PushPcmStream(byte[] buffer, int length);
    Task StopAsync();
}
