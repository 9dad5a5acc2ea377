/*
 * Init-only settings read when building a Whisper engine: the voice-activity threshold and its
 * gap, padding and duration limits for speech segments, thread count, language code, preview
 * interval and GPU selection.
 */
namespace Dormetro.LocalASR.Core.Whisper;

public sealed class WhisperEngineOptions
{
    public float VadThreshold { get; init; } = 0.5f;
    public float VadThresholdGap { get; init; } = 0.15f;
    public TimeSpan PaddingDuration { get; init; } = TimeSpan.FromMilliseconds(200);
    public TimeSpan MinSpeechDuration { get; init; } = TimeSpan.FromMilliseconds(500);
    public TimeSpan MaxSegmentDuration { get; init; } = TimeSpan.FromSeconds(20);

    public int? Threads { get; init; }
    public string Language { get; init; } = "en";
    public TimeSpan PreviewInterval { get; init; } = TimeSpan.Zero;

    public bool UseGpu { get; init; } = true;
    public int GpuDevice { get; init; } = 0;
}
