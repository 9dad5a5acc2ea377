// Older form of MainWindowPage.MainWindowPage_Loaded (MainWindowPage.xaml.cs): its tray-at-launch block (BackToTrayHelper, UiBehaviorSettings, App.IsStayOnTrayAfterLaunch), main-content stage (MainContentViewModel, SpeechProcessEngine), ITaskNotificationService, launch guide, badge animation and seed-list calls name members that exist nowhere; App.OnLaunched does the tray through IWindowBehaviorService and SignInFlowCoordinator loads the built-in word sets. The live Loaded keeps the title bar, OnLoadActionAsync, meeting detection and history load. Out of the build.
using System;
using System.Diagnostics;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage
{
    private async void MainWindowPage_Loaded(object sender, RoutedEventArgs e)
    {
        var sw = Stopwatch.StartNew();
        App.GetService<Pelbenor.ai.Core.Services.FacilityLogger>().LogDebug($"[Startup] MainWindowPage_Loaded 開始執行");

        // Content metadata and the speech engine are assigned inside the scheduled stage work, not
        // at once, so their cost falls inside that stage and its elapsed time is logged on its
        // own.
        ScheduleMainContentStageWork(() =>
        {
            var s = Stopwatch.StartNew();
            MainContentPageMetaData = MainContentViewModel.MyPageMetaData;
            ViewModel.SpeechProcessEngine = App.GetService<SpeechProcessEngine>();
            App.GetService<Pelbenor.ai.Core.Services.FacilityLogger>().LogDebug(
                $"[Startup] 初始化-MainContentStage 結束  elapsed={s.ElapsedMilliseconds}ms");
        });

        App.MainWindow.SetTitleBar(MyWindowTitleBar);

        UiBehaviorSettings uiBehaviorSettings = await BackToTrayHelper.LoadSettingsAsync();
        // The window goes to the tray at launch only when it was not started by user sign-in and
        // the setting says to go back to the tray on minimize.
        bool shouldEnterTray = !IsStartWithUserLogin() && uiBehaviorSettings.BackToTrayOption == BackToTrayOptions.OnMinimized;

        //pass to App for LaunchActivated logic
        App.IsStayOnTrayAfterLaunch = shouldEnterTray;

        // Direct sign-in after entering the tray applies only when the window is headed for the
        // tray, so both conditions must hold; otherwise the window opens normally.
        bool shouldDirectSignInAfterTrayEnter = shouldEnterTray && ShouldRestoreDirectSignInState();
        if (shouldDirectSignInAfterTrayEnter)
        {
            //pre-set Welcome displayed to prevent MainWindow flashing before Tray hide
            ViewModel.IsWelcomeMessageDisplayed = true;
        }

        UnlockWindowSize();
        EnsureTrayStateAsync();

        // Placement on a display area is skipped when the window goes straight from the tray to
        // sign-in, so it is not moved or shown before being hidden.
        if (!shouldDirectSignInAfterTrayEnter)
        {
            App.MainWindow.PickOpenBoundsForDisplayArea();
        }

        //Tray icon at system start-up should not show notification
        if (!shouldEnterTray)
        {
            App.GetService<ITaskNotificationService>().Activate(NotificationQueue);
        }

        //Need to check machine SN first for Localhost if any existing license SN is present
        // The start: update check, proxy, licence mode, word sets, release notes, then sign-in.
        OnLoadActionAsync(this, true);

        var triggerSwitch = new Action(BeginMultiLanguageTypingToggleBadgeAnimation);
        ScenesPage.ViewModel.SceneSettingsTriggerSwitch = triggerSwitch;
        App.GetService<Pelbenor.ai.Core.Services.FacilityLogger>().LogDebug($"[Startup] ScenesPage.ViewModel.SceneSettingsTriggerSwitch wired");

        _ = TryLoadImageForCustomizedMenuItemAsync();
        _ = TryShowLaunchGuideAsync();

        _ = App.GetService<IWordSetService>().EnsureSeedListsAsync();

        InitializeMeetingDetection();
        RefreshMeetingButtonState();

        App.GetService<Pelbenor.ai.Core.Services.FacilityLogger>().LogDebug($"[Startup] MainWindowPage_Loaded 結束  elapsed={sw.ElapsedMilliseconds}ms");

        // ── LibraryDataStage ──
        // Runs AFTER ContentDataStage completes (RunLaunchOnContentDataStage guarantees it).
        // LoadHistoryAsync fetches the transcript / library list.
        // HistoryListView / TextProcessingMode are still Collapsed at this point,
        // so this does NOT trigger any visual-tree flip.
        LoadHistoryAsync();
    }
}
