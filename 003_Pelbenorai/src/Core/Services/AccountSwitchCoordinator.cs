/*
 * Switches the active account to a stored session, or adds a new one, by driving LicenseManager
 * through a fixed sequence. A switch validates the target, skips it if it is already current, asks
 * the caller's guard, activates the stored session, makes one round trip to check the token, runs
 * the caller's relogin and then broadcasts LoggedInUserChangeMessage. Adding an account runs the
 * guard, then the caller's login dialog, then the same relogin and broadcast. Every early exit
 * returns before relogin and before the message is sent.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services.Interfaces;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 多帳號切換/新增的狀態協調：呼叫端提供 Guard 與 Relogin 委派，
/// Coordinator 負責從 LicenseManager 面組裝必要參數，驅動
/// License 層還原狀態、廣播 LoggedInUserChangeMessage。
/// </summary>
public class AccountSwitchCoordinator : IAccountSwitchCoordinator
{
    private readonly LicenseManager _licenseManager;
    private readonly IMessenger _messenger;

    public AccountSwitchCoordinator(LicenseManager licenseManager, IMessenger? messenger = null)
    {
        _licenseManager = licenseManager;
        // With no messenger passed in, the broadcast goes through WeakReferenceMessenger.Default,
        // so only recipients registered there receive it.
        _messenger = messenger ?? WeakReferenceMessenger.Default;
    }

    /// <summary>
    /// Cheap checks run before the guard, so the guard is not asked about an invalid target or a
    /// no-op switch. Each abort maps to its own AccountSwitchOutcome value, which lets callers tell
    /// the cases apart.
    /// </summary>
    public async Task<AccountSwitchOutcome> SwitchToAccountAsync(
        com.dormetro.windows.license.structs.UserSession target,
        Func<Task<bool>> guardAsync,
        Func<Task> reloginAsync)
    {
        var log = NLog.LogManager.GetCurrentClassLogger();

        if (target == null || !target.IsValid)
        {
            log.Warn($"[SwitchAccount] coordinator abort: target null or invalid (isValid={target?.IsValid})");
            return AccountSwitchOutcome.InvalidTarget;
        }
        if (IsCurrent(target))
        {
            log.Info($"[SwitchAccount] coordinator abort: already current (userId={target.User?.UserId})");
            return AccountSwitchOutcome.AlreadyCurrent;
        }
        if (!await guardAsync())
        {
            log.Info("[SwitchAccount] coordinator abort: guard returned false");
            return AccountSwitchOutcome.Blocked;
        }

        log.Info($"[SwitchAccount] coordinator activating target userId={target.User?.UserId}");
        // Activation comes before the usability check because that check reads LicenseManager's
        // Token and detect state, and those only reflect the target after activation. If the check
        // then fails, the method returns SignInExpired without calling relogin or sending the
        // message.
        if (!_licenseManager.ActivateStoredSession(target))
        {
            log.Warn($"[SwitchAccount] coordinator abort: activate failed (userId={target.User?.UserId})");
            return AccountSwitchOutcome.ActivateFailed;
        }
        if (!await IsTargetSessionUsableAsync())
        {
            log.Warn($"[SwitchAccount] coordinator abort: target sign-in expired (userId={target.User?.UserId})");
            return AccountSwitchOutcome.SignInExpired;
        }

        await reloginAsync();
        log.Info("[SwitchAccount] coordinator relogin done, current userId=" + _licenseManager.userId);
        // The message carries a null payload, so receivers have to read the new user from
        // LicenseManager themselves.
        _messenger.Send(new LoggedInUserChangeMessage(null));
        return AccountSwitchOutcome.Succeeded;
    }

    public async Task<bool> AddAccountAsync(
        Func<Task<bool>> guardAsync,
        Func<Task<bool>> showLoginDialogAsync,
        Func<Task> reloginAsync)
    {
        var log = NLog.LogManager.GetCurrentClassLogger();
        // Relogin and the broadcast happen only when both the guard and the login dialog return
        // true.
        if (!await guardAsync())
        {
            log.Info("[AddAccount] coordinator abort: guard returned false");
            return false;
        }
        if (!await showLoginDialogAsync())
        {
            log.Info("[AddAccount] coordinator abort: login dialog cancelled or failed");
            return false;
        }

        await reloginAsync();
        log.Info("[AddAccount] coordinator relogin done, current userId=" + _licenseManager.userId);
        _messenger.Send(new LoggedInUserChangeMessage(null));
        return true;
    }

    /// <summary>
    /// 啟用後做一次輕量往返，確認 token 仍可用。
    /// 成功回 true；偵測到 SignIn 失效回 false。發生例外時回 true，交由 relogin 處理。
    /// </summary>
    private async Task<bool> IsTargetSessionUsableAsync()
    {
        try
        {
            // The second value of the tuple is ignored. An empty Token counts as unusable even
            // when the detected state is not SignInExpired.
            var (state, _) = await _licenseManager.DetectLicenseAccessPermissionAsync();
            return !string.IsNullOrEmpty(_licenseManager.Token)
                && state != com.dormetro.windows.license.enums.LicenseDetectStateEnum.SignInExpired;
        }
        catch (Exception ex)
        {
            NLog.LogManager.GetCurrentClassLogger().Warn($"[SwitchAccount] verify target failed => {ex.Message}");
            // An exception counts as usable, so the switch continues and the relogin step is left
            // to deal with the failure.
            return true;
        }
    }

    /// <summary>
    /// 比對使用者 ID 與當前模式；「同帳號但另一模式／另一站台」也允許切。
    /// </summary>
    private bool IsCurrent(com.dormetro.windows.license.structs.UserSession target)
    {
        // A target is current only when LicenseMode, ApiSiteMode and a non-empty userId all match.
        // For example, the same userId on a different ApiSiteMode gives false and the switch goes
        // ahead. If the current userId is empty, nothing is ever treated as current.
        var sameMode = target.LicenseMode == _licenseManager.CurrentMode
                       && target.ApiSiteMode == _licenseManager.ApiSiteMode;
        return sameMode
               && !string.IsNullOrEmpty(_licenseManager.userId)
               && target.User?.UserId == _licenseManager.userId;
    }
}
