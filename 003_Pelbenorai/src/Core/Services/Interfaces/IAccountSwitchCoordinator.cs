/*
 * Declares switching to a session and adding an account, with callers passing the guard, login
 * dialog and relogin steps as delegates; a switch reports one of six outcomes.
 */
using com.dormetro.windows.license.structs;

namespace Pelbenor.ai.Core.Services.Interfaces;

public enum AccountSwitchOutcome
{
    Succeeded,
    AlreadyCurrent,
    Blocked,
    InvalidTarget,
    ActivateFailed,
    SignInExpired,
}

public interface IAccountSwitchCoordinator
{
    public Task<AccountSwitchOutcome> SwitchToAccountAsync(
        UserSession target,
        Func<Task<bool>> guardAsync,
        Func<Task> reloginAsync);
    public Task<bool> AddAccountAsync(Func<Task<bool>> guardAsync, Func<Task<bool>> showLoginDialogAsync, Func<Task> reloginAsync);
}
