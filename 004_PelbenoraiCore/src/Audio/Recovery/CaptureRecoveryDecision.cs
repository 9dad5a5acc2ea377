/*
 * Describes the outcome of a recovery check as an action kind plus the delay to wait before
 * restarting; None and GiveUp both carry a zero delay.
 */
namespace Pelbenor.ai.Core.Audio.Recovery;

/// <summary>
/// 錄音恢復決策
/// </summary>
/// <param name="Kind"></param>
/// <param name="RestartDelay"></param>
public readonly record struct CaptureRecoveryDecision(CaptureRecoveryActionKind Kind, TimeSpan RestartDelay) {
    public static readonly CaptureRecoveryDecision None = new(CaptureRecoveryActionKind.None, TimeSpan.Zero);
    public static readonly CaptureRecoveryDecision GiveUp = new(CaptureRecoveryActionKind.GiveUp, TimeSpan.Zero);
}
