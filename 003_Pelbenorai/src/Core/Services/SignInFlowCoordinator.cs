/*
 * Drives the sign-in gate through an ISignInFlowHost. A loop offers the account chooser and then a
 * login, and it ends on a completed login, a cancel, or a declined chooser. A cancel or a decline
 * (unless the app is exiting) moves the state to IdleInTray, clears service tokens and stops
 * recording-restriction monitoring. After a completed login, three setup steps run in order. Each
 * is isolated so a failure is only logged. A plan-capability check and the watchdog follow, and
 * the busy indicator is always hidden before the deferred launch steps run.
 */
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using global::com.dormetro.windows.license.structs;
using global::com.dormetro.windows.license.utils;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 登入閘門流程的本體：
///   1) 反覆執行「帳號選擇 → 登入」，直到登入成功或使用者放棄。
///   2) 使用者放棄時把 SignInFlowState 推進 IdleInTray 狀態。
///   3) 登入成功後依序執行登入後初始化步驟，再跑延後的啟動步驟。
/// </summary>
public class SignInFlowCoordinator(
    LicenseManager licenseManager,
    PelbenorPlanEngine planEngine,
    IWindowBehaviorService windowBehaviorService,
    IServiceKeyProvisioner serviceKeyProvisioner,
    IWordSetService wordSetService,
    Func<bool> isExiting,
    IMessenger? messenger = null) : ISignInFlowCoordinator
{
    /// <summary>
    /// The messenger can be injected and defaults to the shared WeakReferenceMessenger.
    /// </summary>
    private readonly IMessenger _messenger = messenger ?? WeakReferenceMessenger.Default;

    public async Task RunAgainAsync(ISignInFlowHost host, SignInFlowState state, bool needSignOut)
    {
        // 需要先登出：登出成功後通知使用者變更，並移除 registry 中記錄的帳號 Mail。
        if (needSignOut)
        {
            var childAppId = await planEngine.LogoutAsync();
            // Only a successful logout broadcasts a null user and removes the stored mail. The
            // flow runs again either way.
            if (childAppId)
            {
                _messenger.Send(new LoggedInUserChangeMessage(null));
                licenseManager.RemoveAccountMailFromRegedit();
            }
        }

        await RunAsync(host, state);
    }

    public async Task RunAsync(ISignInFlowHost host, SignInFlowState state)
    {
        // Both flags are cleared so a rerun started from the tray begins from a clean state.
        state.ClearIdleInTray();
        host.ResetLoginInterruptRequest();

        while (true)
        {
            // Runs at the top of every attempt, including retries after a failed login.
            host.ResetForAttempt();

            // 先提供帳號選擇；使用者放棄則不再嘗試登入。
            if (!await host.OfferAccountChooserAsync())
            {
                // 使用者在 Account Chooser 直接放棄：App 正在結束就直接離開，否則轉入 IdleInTray。
                if (isExiting())
                {
                    // When the app is exiting, it returns without marking IdleInTray or hiding
                    // anything.
                    return;
                }

                await AbortIntoTrayAsync(host, state);
                return;
            }

            var outcome = await host.RunLoginAsync();
            if (outcome == SignInLoginOutcome.Completed)
            {
                break;
            }

            if (outcome == SignInLoginOutcome.Cancelled)
            {
                await AbortIntoTrayAsync(host, state);
                return;
            }

            // Any outcome other than Completed or Cancelled clears the interrupt request, asks for
            // the chooser again and loops. The loop has no retry limit.
            host.ResetLoginInterruptRequest();
            state.RequestAccountChooser();
        }

        // 每一步可單獨失敗不阻斷整個登入流程；失敗以 Logger.Warn 留下紀錄
        try
        {
            // The order is restriction monitoring, then key provisioning, then the plan word set.
            // A throw in one is logged and the next still runs.
            await RunPostSignInStepAsync(CheckRecordingDurationRestrictionAsync, "轉錄時長限制");
            await RunPostSignInStepAsync(serviceKeyProvisioner.ProvisionAsync, "AI 服務金鑰供裝");
            await RunPostSignInStepAsync(LoadBdWordSetIfNeededAsync, "方案專屬詞庫");

            // These two calls are not isolated. If either throws, the finally still hides the
            // indicator, but the deferred launch steps are skipped.
            _messenger.Send(new CheckPlanCapabilityMessage(""));
            host.StartPlanWatchdog();
        }
        finally
        {
            // 登入成功但某一步失敗時忙碌球會卡住，必須在 try/finally 收掉
            host.HideLaunchBusyIndicator();
        }

        await host.RunDeferredLaunchStepsAsync();
    }

    /// <summary>
    /// The description appears only in the warning text.
    /// </summary>
    private async Task RunPostSignInStepAsync(Func<Task> step, string description)
    {
        try
        {
            await step();
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "登入後初始化步驟失敗，略過並繼續：" + description);
        }
    }

    private async Task AbortIntoTrayAsync(ISignInFlowHost host, SignInFlowState state)
    {
        // 使用者放棄登入 → 切到 IdleInTray，
        // 並以 IsTrayAvailable flag 控制是否真的 hide window。
        state.MarkIdleInTray();

        // Without a tray, the main window stays visible even though the state is IdleInTray.
        if (windowBehaviorService.IsTrayAvailable)
        {
            host.HideMainWindowToTray();
        }

        host.HideLaunchBusyIndicator();

        // 清空上一段殘留的 Token，下次登入時再賦予。
        VisualizedImageService.SetToken(string.Empty);
        // Both token holders are set to an empty string and are filled again on the next sign-in.
        TranscriptionBatchApiService.SetToken(string.Empty);

        // 停止錄音時長限制監控並重新確認方案能力
        await planEngine.StopRecordRestrictionMonitoringAsync();
        _messenger.Send(new CheckPlanCapabilityMessage(""));
    }

    /// <summary>
    /// 取得錄音時長限制資訊並啟動限制監控
    /// </summary>
    private async Task CheckRecordingDurationRestrictionAsync()
    {
        await licenseManager.GetRestrictionInfoAsync("en-US");
        // Read only after the restriction fetch has been awaited.
        var restrictionInfo = licenseManager.RecordingRestrictionInfo;

        await planEngine.StartRecordRestrictionMonitoringAsync(restrictionInfo);
    }

    private async Task LoadBdWordSetIfNeededAsync()
    {
        // Ixdenia is checked first. A plan that is neither Ixdenia nor Cysanix loads no word set.
        if (planEngine.IsIxdeniaPlan())
        {
            await wordSetService.LoadIxdeniaWordSetAsync();
        }
        else if (planEngine.IsCysanixPlan())
        {
            await wordSetService.LoadCysanixWordSetAsync();
        }
    }

    #region NLog

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    #endregion
}
