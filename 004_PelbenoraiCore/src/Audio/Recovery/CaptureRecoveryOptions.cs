/*
 * Holds the settings CaptureRecoveryPolicy reads: the restart delays, one per attempt, the stall
 * timeout, how long data must flow before attempts reset, and the stall-detection switch.
 */
namespace Pelbenor.ai.Core.Audio.Recovery;

public sealed class CaptureRecoveryOptions {

    public IReadOnlyList<TimeSpan> RestartDelays { get; init; } = [
        TimeSpan.FromSeconds(1),
        TimeSpan.FromSeconds(2),
        TimeSpan.FromSeconds(5),
    ];

    public TimeSpan StallTimeout { get; init; } = TimeSpan.FromSeconds(10);

    public TimeSpan HealthyResetDuration { get; init; } = TimeSpan.FromSeconds(30);

    public bool EnableStallDetection { get; init; } = true;

}
