namespace Pelbenor.ai.Core.Audio.Analysis
{
    public sealed class ChannelAnalyzerOptions
    {
        /// <summary>
        /// Length of each analysis window; 0.1 s equals 4800 samples at 48 kHz.
        /// </summary>
        public double AnalysisWindowSeconds { get; init; } = 0.1;
        /// <summary>
        /// Presumably a fraction of the loudest channel's energy a channel must reach to count as
        /// active.
        /// </summary>
        public double EnergyThresholdRatio { get; init; } = 0.2;
        /// <summary>
        /// Floor below which a window is treated as silence regardless of the ratio.
        /// </summary>
        public double MinimumAbsoluteEnergy { get; init; } = 0.005;
        /// <summary>
        /// 300 s of history at 0.1 s windows keeps up to 3000 windows.
        /// </summary>
        public double HistoryRetentionSeconds { get; init; } = 300.0;

        // ---- Per-channel lock options ----
        /// <summary>
        /// Number of consecutive below-threshold windows required before channel locking
        /// allows a different channel to lock.
        /// </summary>
        public int UnlockGracePeriodWindows { get; init; } = 3;

        /// <summary>
        /// If a competing channel's average energy exceeds this multiple of the locked
        /// channel's energy, the grace period is bypassed and the lock moves immediately.
        /// </summary>
        public double ForceUnlockEnergyRatio { get; init; } = 3.0;

        /// <summary>
        /// Multiple of <see cref="MinimumAbsoluteEnergy"/> used for the low-energy fallback
        /// attribution.
        /// </summary>
        public double LowEnergyFallbackEnergyRatio { get; init; } = 2.0;

        /// <summary>Second-order high-pass cutoff frequency in Hz.</summary>
        public double HpfCutoffHz { get; init; } = 180.0;

        /// <summary>
        /// Q factor for the high-pass filter.
        /// 0.707 = maximally flat (Butterworth).
        /// </summary>
        public double HpfQ { get; init; } = 0.70710678118; // Butterworth

        /// <summary>Enables or disables the second-order high-pass filter.</summary>
        public bool HpfEnabled { get; init; } = true;

        /// <summary>
        /// Enables per-channel lock/unlock state.
        /// </summary>
        public bool ChannelLockingEnabled { get; init; } = true;

        /// <summary>
        /// Minimum fraction of the window a channel must have been locked for
        /// before it is attributed.
        /// </summary>
        public double LockAttributionQuorumRatio { get; init; } = 0.5;
    }
}
