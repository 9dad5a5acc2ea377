namespace Pelbenor.ai.Core.Audio.Analysis;
/// <summary>
/// Shared indicator tuning. Construct this with non-default fields to apply a
/// different preset.
/// </summary>
public sealed class SnrIndicatorOptions
{
   // ───────────── Adaptive signal estimator ─────────────
   /// <summary>Rolling window (seconds) of dBFS peaks.</summary>
   public double SignalWindowSeconds { get; init; } = 5.0;
   /// <summary>Maximum number of noise samples held. Caps memory.</summary>
   public int NoiseSampleCap { get; init; } = 160;
   /// <summary>
   /// Rolling window (seconds) used to capture signal peaks for an indicator.
   /// </summary>
   public double SignalCaptureWindowSeconds { get; init; } = 0.5;

   // ───────────── System-route noise floor capture ─────────────
   /// <summary>
   /// Minimum length (seconds) of audio required before a noise sample is injected.
   /// </summary>
   public double NoiseThresholdSeconds { get; init; } = 2.0;
   /// <summary>Look-back on a speech→silent transition.</summary>
   public double NoiseScrubLookbackSeconds { get; init; } = 0.5;
   /// <summary>A tracked-NOISE candidate older than this is stale and no longer used as the noise reference. 10 s.</summary>
   public double NoiseStaleSeconds { get; init; } = 10.0;
   /// <summary>Minimum gap between successful synthetic injections — 0.5 s ≈ 2 transients/sec.</summary>
   public double SyntheticInjectionIntervalSeconds { get; init; } = 0.5;
   /// <summary>Offset below the system peak used as the synthetic floor (dB).</summary>
   public double SyntheticOffsetDb { get; init; } = -7.0;
   /// <summary>Minimum distinct values in the rolling buffer.</summary>
   public int NoiseMinSamples { get; init; } = 16;
   /// <summary>Floor for the rendered dB.</summary>
   public double DbFloor { get; init; } = -45.0;

   // ───────────── Threshold bands (SNR dB → state) ─────────────
   public double SnrHighThresholdDb { get; init; } = 20.0;
   /// <summary>
   /// With the defaults, a rising state crosses 20.5 dB for high and 10.5 dB for mid, and a falling
   /// state must drop below 17 dB and 7 dB.
   /// </summary>
   public double SnrMidThresholdDb { get; init; } = 10.0;

   // ───────────── Hysteresis ─────────────
   //
   // Effective band for INCREASING quality: threshold + RiseMarginDb.
   // Effective band for DECREASING quality: threshold − FallMarginDb.
   // Keeps state stable through noise wobble around the boundary.
   public double RiseMarginDb { get; init; } = 0.5;
   /// <summary>
   /// The fall margin is larger than the rise margin, so giving up a quality band takes a clearer
   /// drop than entering it.
   /// </summary>
   public double FallMarginDb { get; init; } = 3.0;
}
