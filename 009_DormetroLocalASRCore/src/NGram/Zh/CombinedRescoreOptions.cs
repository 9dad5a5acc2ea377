/*
 * Immutable tuning weights, penalties and limits for combined rescoring, each with a default that
 * an init assignment can override.
 */
namespace Dormetro.LocalASR.Core.NGram.Zh;

internal sealed record CombinedRescoreOptions
{
    public int BeamWidth { get; init; } = 12;

    public int FuzzyCap { get; init; } = 20;

    public double AcousticWeight { get; init; } = 1.0;

    public double KeepBonus { get; init; } = 0.75;

    public double ToneDiffPenalty { get; init; } = -1.0;

    public double FuzzyPenalty { get; init; } = -2.0;

    public double ExactPoolStrength { get; init; } = 1.0;

    public double FuzzyPoolStrength { get; init; } = 1.0;

    public double LmWeight { get; init; } = 1.0;

    public double AcousticFloor { get; init; } = -0.8;

    public double WordBonus { get; init; } = 0.45;

    public double LowLmThreshold { get; init; } = -3.0;

    public double ProposalMinGain { get; init; } = 1.0;

    /// <summary>
    /// Returns the same defaults whatever variant string is passed.
    /// </summary>
    public static CombinedRescoreOptions ForNemotronVariant(string variant) => new();
}
