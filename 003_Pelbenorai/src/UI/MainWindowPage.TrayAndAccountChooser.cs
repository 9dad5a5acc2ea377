/*
 * Lets a signed-out user pick a saved account, animates an imported file toward the
 * background-task button, and serves the tray menu. The tray handlers and the account chooser
 * share two objects: `_accountChooserPresenter`, which owns the chooser window, and
 * `_signInFlowState`, which holds one-shot skip/force requests plus running and idle-in-tray
 * flags. Each tray command first defers to an open chooser, then to a sign-in flow already
 * running. Only then does it record a request in `_signInFlowState` and start
 * `SignInLicensePortal` without awaiting it.
 */
using CommunityToolkit.WinUI;
using com.dormetro.windows.license;
using com.dormetro.windows.license.enums;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Text.Json;
using NLog;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Account;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.UserControls;
using Pelbenor.ai.UI.Animations;
using Pelbenor.ai.UI.Helpers;
using WinUIEx;

namespace Pelbenor.ai.UI;
public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
{
    /// <summary>
    /// Returns false only when the app is exiting, or when the chooser ended with the main window
    /// hidden and a tray available; every other path returns true.
    /// </summary>
    private async Task<bool> OfferAccountChooserIfSignedOutAsync()
    {
        // The skip and force requests are one-shot: reading them clears them, so each applies to a
        // single call.
        if (_signInFlowState.ConsumeSkipChooser())
            return true;

        // A pending force request bypasses `CanOfferAccountChooser`; the force flag is only read
        // when no skip was pending.
        if (!_signInFlowState.ConsumeForceChooser() && !CanOfferAccountChooser())
            return true;

        var baseWindow = GetBaseWindow();
        if (baseWindow == null)
            return true;

        // The launch ring is hidden while the chooser is up, and its earlier visibility is saved
        // so the `finally` block can put it back.
        var ringVisibility = LaunchLoadingProgressRing.Visibility;
        LaunchLoadingProgressRing.Visibility = Visibility.Collapsed;
        ChooserPresentation presentation;

        try
        {
            presentation = await _accountChooserPresenter.PresentAsync(baseWindow);
        }
        finally
        {
            // The ring is not restored once the app has started exiting.
            if (!App.IsExiting)
                LaunchLoadingProgressRing.Visibility = ringVisibility;
        }

        if (App.IsExiting)
            return false;

        // A faulted presentation is treated like no chooser at all, and the caller continues.
        if (presentation.Faulted)
            return true;

        switch (presentation.Result)
        {
            case AccountChooserResult.AccountSelected:
                _accountChooserPresenter.RestoreMainWindowIfHidden();
                // A null session and a failed activation both lead to the same alert; the method
                // still returns true afterwards.
                if (presentation.SelectedSession == null ||
                    !MyLicenseManager.ActivateStoredSession(presentation.SelectedSession))
                {
                    await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
                }

                return true;

            case AccountChooserResult.AddAccountRequested:
                _accountChooserPresenter.RestoreMainWindowIfHidden();
                return true;

            // Any other result lands here. If the window was hidden and a tray exists, returning
            // false leaves the app idle in the tray; otherwise the window comes back.
            default:
                if (presentation.MainWindowHidden &&
                    App.TryGetService<IWindowBehaviorService>()?.IsTrayAvailable == true)
                {
                    return false;
                }

                _accountChooserPresenter.RestoreMainWindowIfHidden();
                return true;
        }
    }

    internal void CloseSwitchAccountWindowIfOpen()
    {
        _accountChooserPresenter.CloseIfOpen();
    }

    #region 轉字按下按鈕、主頁面(MainWindowPage)的「點檔案檔」後，「檔案進來動畫」接著從哪開始?
    /// <summary>
    /// Returns null whenever the animation cannot run (feature off, button hidden, layout not
    /// measured, or an exception), so callers must handle a missing `Task`.
    /// </summary>
    public Task? AnimateFileFlyToTaskManager(
        ImageSource? snapshot = null,
        global::Windows.Foundation.Size snapshotSize = default)
    {
        if (!ViewModel.CanUseBackgroundTaskManager)
            return null;

        if (BackgroundTaskManagerButton.Visibility != Visibility.Visible)
            return null;

        // A width of zero means layout has not measured the control yet, so no positions can be
        // computed.
        if (BackgroundTaskManagerButton.ActualWidth <= 0 || MainGrid.ActualWidth <= 0)
            return null;

        try
        {
            // The button centre is converted into `MainGrid` coordinates so the source point and
            // target point share one space.
            var targetCenter = BackgroundTaskManagerButton.TransformToVisual(MainGrid)
                .TransformPoint(new global::Windows.Foundation.Point(
                    BackgroundTaskManagerButton.ActualWidth / 2,
                    BackgroundTaskManagerButton.ActualHeight / 2));

            var sourceCenter = new global::Windows.Foundation.Point(
                MainGrid.ActualWidth / 2,
                MainGrid.ActualHeight / 2);

            // The flight shrinks to the button's smaller side; for a 40×32 button, `targetScale`
            // is 32.
            var targetScale = Math.Min(
                BackgroundTaskManagerButton.ActualWidth,
                BackgroundTaskManagerButton.ActualHeight);

            return FileFlyToTaskManagerAnimator.Play(
                MainGrid,
                sourceCenter,
                targetCenter,
                snapshot,
                snapshotSize,
                (float)targetScale);
        }
        catch
        {
            // 萬一 UI 還沒完全載入完，也不要影響主流程包轉檔~
            return null;
        }
    }
    #endregion

    #region 動態更新「[Logo] MugivoiceAPP   ∨」旁邊，那個下拉更新選單
    /// <summary>
    /// Builds a fresh menu model from the current state on each call. `IsLoggedIn` is true only in
    /// the `Viliable` state, and the model manager item appears only if the experimental service
    /// resolves and is enabled.
    /// </summary>
    public Pelbenor.ai.Core.Services.Interfaces.TrayMenuModel GetTrayMenuModel()
    {
        var profileTitles = ScenesPage.GetTrayPresets()
            .Select(p => Pelbenor.ai.UI.Helpers.SceneTitleLocalizer.GetDisplayTitle(MyLanguageHelper, p.Title))
            .ToList();
    

        return new Pelbenor.ai.Core.Services.Interfaces.TrayMenuModel
        {
            IsTranscribing = ViewModel.IsRecording,
            IsLoggedIn = CurrentLicenseDetectState == LicenseDetectStateEnum.Viliable,
            ProfileTitles = profileTitles,
            OpenMainText = MyLanguageHelper.Open_Lanneno_,
            SignInText = WithEllipsis(MyLanguageHelper.Sign_In_),
            SwitchAccountText = MyLanguageHelper.Switch_Account_,
            ShowSwitchAccount = CanOfferAccountChooser(),
            StartTranscribeText = MyLanguageHelper.Start_transcription_,
            DefaultText = MyLanguageHelper.Default_,
            ImportText = MyLanguageHelper.File_Import_,
            BackgroundTaskManagerText = MyLanguageHelper.Background_Tasks_,
            ModelManagerText = "Model Manager",
            ShowModelManager = App.TryGetService<ExperimentalFeatureService>()?.IsEnabled == true,
            PreferencesText = WithEllipsis(MyLanguageHelper.Settings_),
            CheckUpdateText = MyLanguageHelper.Check_for_updates_,
            ExitText = MyLanguageHelper.Quit_,
        };
    }
    #endregion

    #region 動態更新「[Logo] MugivoiceAPP   ∨」旁邊，那個下拉更新選單
    /// <summary>
    /// Thin forwarders for tray commands. `CheckUpdateAsync(true)` is started without being
    /// awaited.
    /// </summary>
    public void StartDefaultFromTray() => ScenesPage.StartDefaultRecordingFromTray();
    public void StartPresetFromTray(int index) => ScenesPage.StartPresetFromTray(index);
    public void ImportFileFromTray() => ScenesPage.ImportFileFromTray();
    public void ShowBackgroundTaskManagerFromTray() => OpenBackgroundTaskManagerWindow();
    public void CheckUpdateFromTray() => CheckUpdateAsync(true);
    public void ShowModelManagerFromTray() => OpenModelManagerWindow();

    /// <summary>
    /// Priority order: an open chooser is brought forward, then an idle-in-tray state starts
    /// sign-in, and otherwise the main window is simply restored.
    /// </summary>
    public void ShowMainWindowFromTray()
    {
        if (_accountChooserPresenter.IsOpen)
        {
            _accountChooserPresenter.BringToFront();
            return;
        }

        if (_signInFlowState.IsIdleInTray)
        {
            SignInFromTray();
            return;
        }

        WindowHelper.RestoreAndForeground(App.MainWindow);
    }

    public void SignInFromTray()
    {
        // An open chooser is asked to switch to login rather than starting a second flow.
        if (_accountChooserPresenter.IsOpen)
        {
            _accountChooserPresenter.RequestLoginInstead();
            return;
        }

        // A flow already in progress only gets its window foregrounded; no new request is queued.
        if (_signInFlowState.IsRunning)
        {
            WindowHelper.RestoreAndForeground(App.MainWindow);
            return;
        }

        // The login-screen request is recorded before the flow starts, so the flow can see it.
        WindowHelper.RestoreAndForeground(App.MainWindow);
        _signInFlowState.RequestLoginScreen();
        _ = RunSignInFlowFromTrayAsync();
    }

    public void SwitchAccountFromTray()
    {
        if (_accountChooserPresenter.IsOpen)
        {
            _accountChooserPresenter.BringToFront();
            return;
        }

        if (_signInFlowState.IsRunning)
        {
            // When an interrupt succeeds, the running flow handles the switch itself, and nothing
            // more is done here.
            if (TryInterruptLoginForAccountChooser())
                return;

            WindowHelper.RestoreAndForeground(App.MainWindow);
            return;
        }

        // Records a chooser request, then starts the flow unawaited.
        _signInFlowState.RequestAccountChooser();
        _ = RunSignInFlowFromTrayAsync();
    }

    /// <summary>
    /// The callers discard this task, so exceptions are logged here; otherwise they would go
    /// unobserved.
    /// </summary>
    private async Task RunSignInFlowFromTrayAsync()
    {
        try { await SignInLicensePortal(); }
        catch (Exception ex) { App.LogException(ex, nameof(RunSignInFlowFromTrayAsync)); }
    }
    #endregion
}
