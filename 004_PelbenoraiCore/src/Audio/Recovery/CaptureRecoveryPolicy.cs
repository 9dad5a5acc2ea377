/*
 * Tracks one capture session and turns error, stall and restart-failure events into restart or
 * give-up decisions. Callers must call OnStarted first; until then every method does nothing or
 * returns None. A restart request consumes the next entry of RestartDelays and sets
 * awaitingRestart, which blocks further error and tick requests until OnRestarted or
 * OnRestartFailed clears it. Steady data for HealthyResetDuration after a restart resets the
 * attempt counter. Once the delays run out, gaveUp latches, and every later call is ignored or
 * returns None.
 */
namespace Pelbenor.ai.Core.Audio.Recovery;

public sealed class CaptureRecoveryPolicy {
    private readonly CaptureRecoveryOptions options;

    private bool started;
    private bool gaveUp;

    /// <summary>
    /// True between a Restart decision and the caller reporting OnRestarted or OnRestartFailed, so
    /// repeated errors or ticks during that window cannot consume extra attempts.
    /// </summary>
    private bool awaitingRestart;
    
    private int restartAttempts;
    private TimeSpan lastActivityAt;
    /// <summary>
    /// Time the current run of data began; set by the first data after start or restart and cleared
    /// by every restart request, so the stable period is measured only from fresh data.
    /// </summary>
    private TimeSpan? healthySince;

    public CaptureRecoveryPolicy(CaptureRecoveryOptions options) {
        this.options = options ?? throw new ArgumentNullException(nameof(options));
    }

    public void OnStarted(TimeSpan now) {
        started = true;
        lastActivityAt = now;
    }

    public void OnDataReceived(TimeSpan now) {
        if (!started || gaveUp) {
            return;
        }

        // 每一幀收到資料，都代表目前這一輪錄音仍然是活的
        lastActivityAt = now;

        // 只有在重試過的情況下，才需要有所謂「恢復成功」的判定
        healthySince ??= now;

        // Example with the 30 s default: data first arrives at 100 s after a restart, so the
        // counter goes back to 0 on the first frame at or after 130 s, restoring the full 1 s, 2
        // s, 5 s sequence.
        if (restartAttempts > 0) {
            var stableDuration = now - healthySince;
            if (stableDuration is not null && stableDuration >= options.HealthyResetDuration) {
                // 給他一次新生機會
                restartAttempts = 0;
            }
        }
    }

    /// <summary>
    /// 錄音過程中發生了什麼無法補救的錯誤(USB RemoteIO OR WASAPI DataAvailable爆炸)
    /// </summary>
    /// <param name="now"></param>
    /// <param name="deviceStillPresent"></param>
    /// <returns></returns>
    public CaptureRecoveryDecision OnCaptureError(TimeSpan now, bool deviceStillPresent = true) {
        // 如果從來沒開始，就忽略
        if (!started || gaveUp || awaitingRestart) {
            return CaptureRecoveryDecision.None;
        }

        // A device that has gone away gets no restart and uses up no attempt.
        if (!deviceStillPresent) {
            return CaptureRecoveryDecision.None;
        }

        var decision = RequestRestart();
        return decision;
    }
    /// <summary>
    /// 循環偵錯死掉了沒有
    /// </summary>
    /// <param name="now"></param>
    /// <param name="isPaused"></param>
    /// <returns></returns>
    public CaptureRecoveryDecision OnTick(TimeSpan now, bool isPaused) {
        if (!started || gaveUp || awaitingRestart) {
            return CaptureRecoveryDecision.None;
        }

        if (!options.EnableStallDetection || isPaused) {
            return CaptureRecoveryDecision.None;
        }

        var sinceLastActivity = now - lastActivityAt;
        // Stall needs a gap strictly longer than the timeout: with 10 s, a gap of exactly 10 s
        // still returns None.
        if (sinceLastActivity <= options.StallTimeout) {
            return CaptureRecoveryDecision.None;
        }

        var decision = RequestRestart();

        return decision;

    }

    /// <summary>
    /// 重新啟動失敗後再次嘗試，依序延遲 1s、2s、5s，用盡後放棄(GiveUp)
    /// </summary>
    /// <param name="now"></param>
    /// <param name="deviceStillPresent"></param>
    /// <returns></returns>
    public CaptureRecoveryDecision OnRestartFailed(TimeSpan now, bool deviceStillPresent = true) {
        if (!started || gaveUp) {
            return CaptureRecoveryDecision.None;
        }

        // Cleared before asking again, because RequestRestart itself sets it, and the failed
        // attempt must not keep blocking later decisions.
        awaitingRestart = false;
        
        if (!deviceStillPresent) {
            return CaptureRecoveryDecision.None;
        }

        var decision = RequestRestart();
        return decision;
    }

    public void OnRestarted(TimeSpan now) {
        if (!started || gaveUp) {
            return;
        }

        awaitingRestart = false;
        lastActivityAt = now;
        // The stable period restarts from the next data after the restart, not from the restart
        // itself.
        healthySince = null;
    }

    private CaptureRecoveryDecision RequestRestart() {
        // With the three default delays, requests 1 to 3 get 1 s, 2 s and 5 s; the fourth returns
        // GiveUp and latches gaveUp. An empty delay list gives up on the first request.
        if (restartAttempts >= options.RestartDelays.Count) {
            gaveUp = true;
            return CaptureRecoveryDecision.GiveUp;
        }

        var delay = options.RestartDelays[restartAttempts];
        restartAttempts++;
        awaitingRestart = true;
        // Reset here so time before the failure cannot count toward the healthy duration.
        healthySince = null;

        return new CaptureRecoveryDecision(CaptureRecoveryActionKind.Restart, delay);
    }
}
