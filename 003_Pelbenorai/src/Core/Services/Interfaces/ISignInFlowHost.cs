namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// How the login dialog resolved. Completed = signed in (dialog hidden sign-in,
/// MainViewModel completes the add-account switch = bound-switch path).
/// SwitchAccountRequested = user asked to go back to the account chooser.
/// Cancelled = user cancelled / closed the dialog.
/// </summary>
public enum SignInLoginOutcome
{
    /// <summary>
    /// Completed means signed in; the add-account switch is finished elsewhere.
    /// </summary>
    Completed,
    /// <summary>
    /// The caller loops back to the account chooser instead of ending the flow.
    /// </summary>
    SwitchAccountRequested,
    /// <summary>
    /// Cancelled ends this pass without signing in.
    /// </summary>
    Cancelled
}

/// <summary>
/// View-side services the sign-in workflow needs. Every member delegates to UI
/// the host already owns (auth/overlay presenters, the hidden launch splash, the
/// WM_CLOSE-to-tray handler, the FIFO drain) or to WindowsUtil calls.
/// Implemented by MainWindow.
/// </summary>
public interface ISignInFlowHost
{
    /// <summary>Resets per-attempt login UI state.</summary>
    void ResetForAttempt();

    /// <summary>Clears the cross-instance login interrupt flag.</summary>
    void ResetLoginInterruptRequest();

    /// <summary>
    /// Offers the chooser only when there are remembered accounts to switch to
    /// (current signed-in account plus at least one stored candidate session).
    /// Returns true when the chooser actually appeared.
    /// </summary>
    Task<bool> OfferAccountChooserAsync();

    /// <summary>Shows the login dialog / DORMETRO license page until sign-in, cancel, switch, or interrupt.</summary>
    Task<SignInLoginOutcome> RunLoginAsync();

    /// <summary>Hides the hidden-launch busy indicator and its host window.</summary>
    void HideLaunchBusyIndicator();

    /// <summary>The WM_CLOSE-to-tray handler: hide the main window, show the tray tip.</summary>
    void HideMainWindowToTray();

    /// <summary>Starts the once-per-window free-plan watchdog (login verified).</summary>
    void StartPlanWatchdog();

    /// <summary>
    /// Post-sign-in launch steps that may run once the user is verified signed in
    /// or has been offered the free plan, while waiting for restore-or-free-plan:
    /// the configured service-key provisioner call, CUE milestones 2/3, and the
    /// FIFO drain. Background queueing must not hide the main window and switch init.
    /// </summary>
    Task RunDeferredLaunchStepsAsync();
}
