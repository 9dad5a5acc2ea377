/*
 * Backs the main page's history list item menus, background-task and meeting notifications, the
 * periodic license and plan check, and account switching. The option button on each history item
 * is tied to its context flyout through _ignorePointerExit and focusListItemOptionButton: a click
 * sets them, hovering respects them, and the flyout's Closed handler resets them. Meeting detector
 * events are queued to the UI dispatcher, filtered by app settings, sign-in state and recording
 * state, and shown in one reusable notification window. Start and end prompts carry per-app
 * context keys so an end event can dismiss the matching start prompt. A 60-second DispatcherTimer
 * checks license access and forces a new sign-in when access is lost. Account switch and add
 * actions first pass EnsureSafeForAccountActionAsync, then hand off to coordinators that call back
 * into this page.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using com.dormetro.windows.license.utils;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.Core.Services.MeetingDetection;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Services.Interfaces;
using NLog;
using Pelbenor.ai.UI.Login;
using CommunityToolkit.Mvvm.Messaging;

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// Main window PageView, action PageView.
    /// </summary>
    public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
    {
        /// <summary>
        /// Changes the opacity of the option button inside an item's container. Nothing happens
        /// when the item has no realized container, when the template root is not a StackPanel, or
        /// while _ignorePointerExit is set. That flag keeps a pointer exit from hiding the button
        /// that an open flyout is anchored to.
        /// </summary>
        private void UpdateListItemOptionButtonVisibility(object item, bool isVisible)
        {
            if (HistoryListView.ContainerFromItem(item) is ListViewItem container)
            {
                if (container.ContentTemplateRoot is StackPanel panel)
                {
                    // Find the Button by Name
                    if (panel.FindName("OptionButton") is Microsoft.UI.Xaml.Controls.Button optionButton)
                    {
                        if (!_ignorePointerExit)
                        {
                            // Show/hide the button based on pointer hover
                            optionButton.Opacity = isVisible ? 1 : 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up from the clicked button to the item's StackPanel and selects and scrolls to the
        /// item. It recomputes merge availability, remembers the button for the Closed handler,
        /// then opens the panel's context flyout at the button.
        /// </summary>
        private void HistoryListViewItemOptionButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.UI.Xaml.Controls.Button button = (Microsoft.UI.Xaml.Controls.Button)sender;
            StackPanel panel = FindParent<StackPanel>(button);

            if (panel != null)
            {
                // Set before the flyout-type check. HistoryListViewItemSharedFlyout_Closed clears
                // it again.
                _ignorePointerExit = true;
                ListViewItem listViewItem = FindParent<ListViewItem>(panel);
                if (listViewItem != null)
                {
                    // Selecting the clicked item here makes the menu act on it even if the pointer
                    // never selected it.
                    HistoryListView.SelectedItem = listViewItem.Content;
                    HistoryListView.ScrollIntoView(listViewItem.Content);
                }

                if (panel.ContextFlyout is not MenuFlyout flyoutMenu)
                {
                    return;
                }

                // Runs after the selection change above, so merge availability reflects the
                // selection that includes the clicked item.
                var selItems = HistoryListView.SelectedItems.OfType<Transcript>().ToList();
                ViewModel.UpdateCanMergeSelectedTranscripts(selItems);
                // Stored so that the flyout's Closed handler knows which button to hide again.
                focusListItemOptionButton = button;

                flyoutMenu.ShowAt(button);

                // Show button when clicked (ensure it stays visible after MenuFlyout is shown)
                button.Opacity = 1;
            }
        }

        /// <summary>
        /// Returns the nearest visual ancestor of type T, or null when the root is reached. The
        /// child itself is never tested, so passing a T returns its T ancestor, not itself.
        /// </summary>
        private T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            while (true)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(child);

                if (parent == null)
                {
                    return null; //The top of the VisualTree has been reached and no parent has been found.
                }

                if (parent is T typedParent)
                {
                    return typedParent;
                }

                child = parent;
            }
        }

        private void HistoryListViewItemSharedFlyout_Closed(object sender, object e)
        {
            // The hide and the flag reset are queued to run on the UI thread after the Closed
            // event has been raised. Until the reset, hover changes still cannot alter the button.
            DispatcherQueue.TryEnqueue(() =>
            {
                if (focusListItemOptionButton != null)
                {
                    //hiding the item option button
                    focusListItemOptionButton.Opacity = 0;
                    focusListItemOptionButton = null;
                }
                _ignorePointerExit = false;
            });
        }

        /// <summary>
        /// Creates the task notification window on first use and reuses it afterwards. The Closed
        /// handler clears the field only when it still holds this same instance, so an older window
        /// closing late cannot drop a newer one.
        /// </summary>
        private TaskNotificationWindow EnsureTaskNotificationWindow()
        {
            if (_taskNotificationWindow == null)
            {
                var window = new TaskNotificationWindow();
                window.Closed += (_, _) =>
                {
                    if (_taskNotificationWindow == window)
                        _taskNotificationWindow = null;
                };
                _taskNotificationWindow = window;
            }
            return _taskNotificationWindow;
        }

        /// <summary>
        /// Each outcome has its own setting: success checks NotifyOnBackgroundTaskCompleted and
        /// failure checks NotifyOnBackgroundTaskFailed. Showing is queued to the UI dispatcher, so
        /// the window is created and used on the UI thread.
        /// </summary>
        private void NotifyBackgroundTaskIfNeeded(bool success, string title, string detail, Action onView)
        {
            if (success && !MyAppSettings.NotifyOnBackgroundTaskCompleted)
                return;
            if (!success && !MyAppSettings.NotifyOnBackgroundTaskFailed)
                return;

            MyDispatcherQueue.TryEnqueue(() =>
                EnsureTaskNotificationWindow().ShowNotification(success, title, detail, onView));
        }

        internal void CloseTaskNotificationWindowIfOpen()
        {
            // The reference is dropped right away instead of waiting for the window's Closed
            // handler to clear it.
            _taskNotificationWindow?.Close();
            _taskNotificationWindow = null;
        }


        /**
         *  Meeting detection related methods and handlers
         **/
        private MeetingNotificationWindow EnsureNotificationWindow()
        {
            // Uses the same lazy pattern as EnsureTaskNotificationWindow, guarded by the same
            // instance check in Closed.
            if (_notificationWindow == null)
            {
                var window = new MeetingNotificationWindow();
                window.Closed += (_, _) =>
                {
                    if (_notificationWindow == window)
                        _notificationWindow = null;
                };
                _notificationWindow = window;
            }
            return _notificationWindow;
        }

        private void InitializeMeetingDetection()
        {
            // The handler is attached before Start, so events raised once detection runs reach
            // OnMeetingEventDetected. StopMeetingDetection undoes both steps.
            _meetingDetectorService = App.GetService<IMeetingDetectorService>();
            _meetingDetectorService.MeetingEventDetected += OnMeetingEventDetected;
            _meetingDetectorService.Start();
        }

        private void StopMeetingDetection()
        {
            // Returns early when InitializeMeetingDetection never ran.
            if (_meetingDetectorService == null) return;

            _meetingDetectorService.MeetingEventDetected -= OnMeetingEventDetected;
            _meetingDetectorService.Stop();

            // Also removes any meeting prompt still on screen.
            _notificationWindow?.Close();
            _notificationWindow = null;
        }

        /// <summary>
        /// Only Started and Ended events are acted on, and each is handled on the UI thread through
        /// the dispatcher queue. Any other event type is ignored.
        /// </summary>
        private void OnMeetingEventDetected(object sender, MeetingEvent evt)
        {
            if (evt.EventType == MeetingEventType.Started)
            {
                MyDispatcherQueue.TryEnqueue(() => HandleMeetingStarted(evt));
            }
            else if (evt.EventType == MeetingEventType.Ended)
            {
                MyDispatcherQueue.TryEnqueue(() => HandleMeetingEnded(evt));
            }
        }

        private void HandleMeetingStarted(MeetingEvent evt)
        {
            // The start prompt appears only when all of these hold: the page is not idle in the
            // tray, the app is not in DisabledMeetingApps, the start dialog is enabled, and
            // nothing is recording.
            if (_signInFlowState.IsIdleInTray) return;
            if (MyAppSettings.DisabledMeetingApps.Contains(evt.AppName)) return;

            if (!MyAppSettings.EnableMeetingStartDialog) return;
            if (ViewModel.IsRecording) return;

            EnsureNotificationWindow().ShowNotification(
                () => (
                    ViewModel.MyLanguageHelper.XXX_is_using_the_microphone_.Replace("%@", evt.AppName),
                    ViewModel.MyLanguageHelper.Open_Lanneno_to_start_transcription_,
                    ViewModel.MyLanguageHelper.Open_Lanneno_),
                () =>
                {
                    // Recording is checked again on click, because it may have started between
                    // showing the prompt and the click.
                    if (ViewModel.IsRecording) return;
                    BringMainWindowToFront();
                    StartRecordSceneObservingFaults();
                },
                contextKey: StartContextKey(evt.AppName),
                sourceWindowHandle: evt.SourceWindowHandle);
        }

        private void HandleMeetingEnded(MeetingEvent evt)
        {
            // Dismissal comes before every filter, so a stale start prompt for this app is removed
            // even when no end prompt will follow. When it is dismissed, the field is cleared too.
            if (_notificationWindow?.DismissIfContext(StartContextKey(evt.AppName)) == true)
                _notificationWindow = null;

            if (_signInFlowState.IsIdleInTray) return;
            if (MyAppSettings.DisabledMeetingApps.Contains(evt.AppName)) return;
            if (!MyAppSettings.EnableMeetingEndDialog) return;
            // The end prompt is offered only while recording, the reverse of the start prompt's
            // rule.
            if (!ViewModel.IsRecording) return;

            EnsureNotificationWindow().ShowNotification(
                () => (
                    ViewModel.MyLanguageHelper.XXX_stopped_using_the_microphone_.Replace("%@", evt.AppName),
                    ViewModel.MyLanguageHelper.Open_Lanneno_to_stop_transcription_,
                    ViewModel.MyLanguageHelper.Open_Lanneno_),
                () =>
                {
                    if (!ViewModel.IsRecording) return;
                    BringMainWindowToFront();
                    // Setting SelectedModeIndex to -1 is the action taken on click. It runs only
                    // if recording is still active at that moment.
                    ViewModel.SelectedModeIndex = -1;
                },
                contextKey: EndContextKey(evt.AppName),
                sourceWindowHandle: evt.SourceWindowHandle);
        }

        /// <summary>
        /// Wraps StartRecordSceneAsync for the prompt's synchronous callback. Exceptions are caught
        /// and logged here because an async void method has no task through which a caller could
        /// observe them.
        /// </summary>
        private async void StartRecordSceneObservingFaults()
        {
            try
            {
                await ScenesPage.StartRecordSceneAsync();
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "會議偵測啟動轉錄流程失敗");
            }
        }

        private static void BringMainWindowToFront()
        {
            // Does nothing when App.MainWindow is not a MainWindow.
            if (App.MainWindow is not MainWindow mainWindow) return;
            WindowHelper.RestoreAndForeground(mainWindow);
        }

        /// <summary>
        /// The different prefixes keep a start key and an end key for the same app from ever
        /// matching.
        /// </summary>
        private static string StartContextKey(string appName) => $"start:{appName}";
        private static string EndContextKey(string appName) => $"end:{appName}";

        /// <summary>
        /// Auto-presents the release notes dialog when there is content
        /// the user hasn't seen yet.
        /// </summary>
        private void ShowReleaseNotesIfNeeded()
        {
            // Without a base window or a registered release-note service, nothing is shown.
            BaseWindow baseWindow = GetBaseWindow();
            if (baseWindow == null)
            {
                return;
            }

            IReleaseNoteService releaseNotes = App.TryGetService<IReleaseNoteService>();
            if (releaseNotes == null)
            {
                return;
            }

            // Fire-and-forget.
            _ = releaseNotes.AutoPresentIfNeededAsync(baseWindow);
        }

        /// <summary>
        /// Manual entry point for presenting the release notes.
        /// </summary>
        private void OnReleaseNotes_Click(object sender, RoutedEventArgs e)
        {
            BaseWindow baseWindow = GetBaseWindow();
            if (baseWindow == null)
            {
                return;
            }

            // If the service is not registered, the null-conditional call skips presenting.
            App.TryGetService<IReleaseNoteService>()?.PresentManually(baseWindow);
        }

        internal bool TryInterruptLoginForAccountChooser()
        {
            return _loginDialogHost.TryInterruptForAccountChooser();
        }

        private async Task SignInLicensePortal()
        {
            // The using block ends the flow scope when RunAsync completes or throws.
            // ConfigureAwait(true) resumes on the UI context, which the disposal and later UI work
            // run on.
            using (_signInFlowState.BeginFlow())
            {
                await App.GetService<ISignInFlowCoordinator>().RunAsync(this, _signInFlowState).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Clears every per-user piece of UI state before a new sign-in attempt. This covers the
        /// task manager window and badge, the user context, the license state, the plan timer, the
        /// record frame, the history lists and the selection. SelectedModeIndex returns to 0.
        /// </summary>
        public void ResetForAttempt()
        {
            CloseBackgroundTaskManagerWindow();
            ResetTaskBadgeOnLogout();
            App.ResetUserContext();
            CurrentLicenseDetectState = LicenseDetectStateEnum.ProductNotFeasible;
            ViewModel.ApiSite = Api.ApiSite;
            LaunchLoadingProgressRing.Visibility = Visibility.Visible;
            StopCheckPlanTimer();
            // The back stack is cleared before navigating to a blank Page, so no earlier user's
            // page stays reachable through back navigation.
            TranscriptRecordFrame.BackStack.Clear();
            TranscriptRecordFrame.Navigate(typeof(Page));
            ViewModel.FilterMyRecordModels = [];
            ViewModel.HistoryItems = [];
            ViewModel.SelectedHistoryItem = null;
            ViewModel.SelectedHistoryIndex = -1;
            ViewModel.SelectedModeIndex = 0;
        }

        public void ResetLoginInterruptRequest()
        {
            _loginDialogHost.ResetInterruptRequest();
        }

        /// <summary>
        /// These public members form the ISignInFlowHost surface that the sign-in coordinator
        /// calls. Each forwards to a private worker of this page.
        /// </summary>
        public Task<bool> OfferAccountChooserAsync()
        {
            return OfferAccountChooserIfSignedOutAsync();
        }

        public Task<SignInLoginOutcome> RunLoginAsync()
        {
            return LoginWorker();
        }

        public void HideLaunchBusyIndicator()
        {
            LaunchLoadingProgressRing.Visibility = Visibility.Collapsed;
        }

        public void HideMainWindowToTray()
        {
            App.MainWindow?.AppWindow?.Hide();
        }

        public void StartPlanWatchdog()
        {
            StartCheckPlanTimer();
        }

        public Task RunDeferredLaunchStepsAsync()
        {
            return RunDeferredLaunchStepsIfNeededAsync();
        }

        private async Task SignInLicensePortalAgain(bool needSignOut)
        {
            using (_signInFlowState.BeginFlow())
            {
                // Same flow scope as SignInLicensePortal. needSignOut is passed through to
                // RunAgainAsync.
                await App.GetService<ISignInFlowCoordinator>().RunAgainAsync(this, _signInFlowState, needSignOut).ConfigureAwait(true);
            }
        }

        private void StopCheckPlanTimer()
        {
            // The handler is detached before stopping. This method uses mCheckPlanTimer directly,
            // so StartCheckPlanTimer must have created it first.
            mCheckPlanTimer.Tick -= MCheckPlanTimer_Tick;
            mCheckPlanTimer.Stop();
        }

        private void StartCheckPlanTimer()
        {
            // Each start builds a new timer that ticks on the UI thread every 60 seconds.
            mCheckPlanTimer = new Microsoft.UI.Xaml.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(60)
            };
            mCheckPlanTimer.Tick += MCheckPlanTimer_Tick;
            mCheckPlanTimer.Start();
        }

        /// <summary>
        /// Each tick checks license access and takes one of three paths. An error with
        /// httpErrorState Non, or no error with an empty token, stops recording and the timer,
        /// shows an alert, and reruns sign-in with sign-out. An error with any other httpErrorState
        /// is only logged, and the tick goes on to the plan checks. With no error, the plan is
        /// determined, the capability message is broadcast, and the record-time reminder is shown
        /// if a limit is reached.
        /// </summary>
        private async void MCheckPlanTimer_Tick(object sender, object e)
        {
            var (state, msg) = await MyLicenseManager.DetectLicenseAccessPermissionAsync(); 
            if (msg?.err == true)
            {
                if (msg?.httpErrorState is HttpErrorStateEnum.Non)
                {
                    WeakReferenceMessenger.Default.Send(new TranscriptRecordStopMessage(""));
                    // These values are copied into locals that the alert's text callback reads
                    // when it runs.
                    var languageHelper = MyLanguageHelper;
                    bool isDeviceLimitReached = msg?.errno == 95;
                    var errno = msg?.errno;
                    // The timer is stopped before the alert is awaited, so later ticks cannot open
                    // more alerts while this one is open.
                    StopCheckPlanTimer();
                    await AlertMessage(() =>
                    {
                        // errno 95 selects the account-duplication texts. Any other errno gets the
                        // expired-sign-in texts with the code appended, for example "(12)" for
                        // errno 12.
                        if (isDeviceLimitReached)
                        {
                            return (languageHelper.Account_Duplication_Notice_,
                                languageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_);
                        }
                        else
                        {
                            return (languageHelper.Sign_in_Expired_Notification_,
                                $"{languageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_} ({errno})");
                        }
                    });

                    await SignInLicensePortalAgain(true);
                    return;
                }

                LogManager.GetCurrentClassLogger().Error($"License detection failed => Message: {msg?.msg}");
            }
            else if (MyLicenseManager.Token == string.Empty)
            {
                WeakReferenceMessenger.Default.Send(new TranscriptRecordStopMessage(""));
                var languageHelper = MyLanguageHelper;
                var errno = msg?.errno;
                StopCheckPlanTimer();
                await AlertMessage(() =>
                {
                    return (languageHelper.Sign_in_Expired_Notification_,
                        $"{languageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_} ({errno})");
                });

                await SignInLicensePortalAgain(true);
                return;
            }

            // Reached after a successful check or a logged non-Non HTTP error.
            MyPelbenorPlanEngine.DeterminePlan();

            WeakReferenceMessenger.Default.Send(new CheckPlanCapabilityMessage(""));

            if (MyPelbenorPlanEngine.IsPlanLimit())
            {
                MyPelbenorPlanEngine.ShowRecordTimeReminderDialog();
            }
        }

        private Task<LoginDialogResult> ShowLoginDialogAsync(LicenseModeEnum mode, bool allowCancel)
        {
            // Passes GetBaseWindow() as the dialog owner, whatever that method returns.
            return _loginDialogHost.ShowAsync(GetBaseWindow(), mode, allowCancel);
        }

        private void SwitchLicenseApiProxy(LicenseModeEnum mode)
        {
            string apiDomain = Api.GetApiSiteDomain(mode);
            WebProxy proxy = ProxyHelper.GetSystemWebProxy($"https://{new Uri(apiDomain).Host}:443");
            if (proxy != null)
            {
                Api.SetProxy(proxy);
            }
        }

        /// <summary>
        /// The order matters. The user id and context are set first, then the library service is
        /// reloaded for the new user before history is loaded. History is loaded again only when
        /// the merge reports a count above 0. A failed merge is logged without failing the switch,
        /// while errors from the earlier steps propagate to the caller.
        /// </summary>
        private async Task SwitchUserAsync(LicenseModeEnum licenseMode, string userId)
        {
            ApimContext.CurrentUserId = userId;
            await App.InitializeUserContextAsync(licenseMode, userId);
            ReloadLibraryService();
            await LoadHistoryAsync();
            try
            {
                var migrated = await MyLibraryService.MergeLibraryIfNeededAsync();
                if (migrated > 0)
                {
                    await LoadHistoryAsync();
                }
            }
            catch (Exception ex)
            {
                App.LogException(ex, "SwitchUserAsync");
            }
        }

        /// <summary>
        /// An account action goes ahead only when no work is cut short by it. A running
        /// transcription is ended once the user confirms <paramref name="busyMessage"/>; a visual
        /// summary or a transcript edit in progress refuses the action with its alert.
        /// </summary>
        private async Task<bool> EnsureSafeForAccountActionAsync(string busyMessage)
        {
            switch (GetExitBlockReason())
            {
                case ExitBlockReason.None:
                    return true;
                case ExitBlockReason.Recording:
                    // If the user declines, the action is refused. If they confirm, a stop message
                    // is sent and true is returned without waiting for recording to end.
                    if (!await ShowMessageWithConfirmationAsync(busyMessage))
                        return false;
                    WeakReferenceMessenger.Default.Send(new TranscriptRecordStopMessage(""));
                    return true;
                case ExitBlockReason.VisualizeRunning:
                    await AlertMessage(() =>
                        (MyLanguageHelper.Generating_Visual_Summary_,
                         MyLanguageHelper.Do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_));
                    return false;
                // Every other ExitBlockReason value is handled as a transcript edit in progress.
                default:
                    AlertTranscriptEditInProgress();
                    return false;
            }
        }

        private string SwitchAccountBusyMessage =>
            MyLanguageHelper.Transcribed_Are_you_sure_you_want_to_end_this_task_and_switch_account_;

        private string AddAccountBusyMessage =>
            MyLanguageHelper.Transcribed_Are_you_sure_you_want_to_end_this_task_and_add_an_account_;

        private string SignOutBusyMessage =>
            MyLanguageHelper.Transcribed_Are_you_sure_you_want_to_end_this_task_and_sign_out_;

        private string SwitchAccountFailedTitle =>
            MyLanguageHelper.Unable_to_Switch_Account_;

        private string SwitchAccountFailedMessage =>
            MyLanguageHelper.This_account_could_not_be_selected__Please_sign_in_to_the_accoun_;

        private async void LicenseStateButton_SwitchToAccountRequested(UserSession session)
        {
            try
            {
                // The coordinator receives the safety check as a callback and SignInLicensePortal
                // as its sign-in route. Any exception becomes the same failure alert used for
                // failed outcomes.
                var outcome = await App.GetService<IAccountSwitchCoordinator>().SwitchToAccountAsync(
                    session,
                    () => EnsureSafeForAccountActionAsync(SwitchAccountBusyMessage),
                    SignInLicensePortal);

                await HandleSwitchOutcomeAsync(outcome);
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "切換帳號失敗");
                await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
            }
        }

        private async Task HandleSwitchOutcomeAsync(AccountSwitchOutcome outcome)
        {
            // InvalidTarget and ActivateFailed share the failure alert. SignInExpired alerts and
            // then starts a full sign-in. Any other outcome does nothing here.
            switch (outcome)
            {
                case AccountSwitchOutcome.InvalidTarget:
                case AccountSwitchOutcome.ActivateFailed:
                    await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
                    break;
                case AccountSwitchOutcome.SignInExpired:
                    await AlertMessage(MyLanguageHelper.Sign_in_Expired_Notification_,
                        MyLanguageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_);
                    await SignInLicensePortal();
                    break;
            }
        }

        private async void LicenseStateButton_AddAccountRequested()
        {
            try
            {
                // The coordinator receives the safety check, the login dialog, and the sign-in
                // route as callbacks. A thrown exception shows the switch failure alert.
                await App.GetService<IAccountSwitchCoordinator>().AddAccountAsync(
                    () => EnsureSafeForAccountActionAsync(AddAccountBusyMessage),
                    ShowAddAccountLoginDialogAsync,
                    SignInLicensePortal);
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "新增帳號失敗");
                await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
            }
        }

        /// <summary>
        /// Shows the cancellable login dialog for the current mode, setting the proxy for that mode
        /// on every pass. Enterprise is shown only when the current mode is Enterprise; any other
        /// mode shows Personal. A SwitchMode result flips the mode and loops to reopen the dialog;
        /// any other result ends the loop.
        /// </summary>
        private async Task<bool> ShowAddAccountLoginDialogAsync()
        {
            while (true)
            {
                SwitchLicenseApiProxy(MyLicenseManager.CurrentMode);

                bool isEnterprise = MyLicenseManager.CurrentMode == LicenseModeEnum.Enterprise;
                var result = await ShowLoginDialogAsync(
                    isEnterprise ? LicenseModeEnum.Enterprise : LicenseModeEnum.Personal,
                    allowCancel: true).ConfigureAwait(true);

                if (result.Outcome == LoginDialogOutcome.SwitchMode)
                {
                    MyLicenseManager.SwitchLicenseMode(isEnterprise
                        ? LicenseModeEnum.Personal
                        : LicenseModeEnum.Enterprise);
                    continue;
                }

                return IsAddAccountLoginSucceeded(result);
            }
        }

        /// <summary>
        /// Counts as success only when the dialog was submitted, the license state is Viliable, and
        /// a non-empty userId was set by the login.
        /// </summary>
        private bool IsAddAccountLoginSucceeded(LoginDialogResult result)
        {
            if (result.Outcome != LoginDialogOutcome.Submitted)
            {
                return false;
            }

            return result.State == LicenseDetectStateEnum.Viliable &&
                   !string.IsNullOrEmpty(MyLicenseManager.userId);
        }

        /// <summary>
        /// True only when signed out and at least one saved account is available for
        /// selection. A failure here yields false.
        /// </summary>
        private bool CanOfferAccountChooser()
        {
            try
            {
                // A missing IAccountSessionQuery service counts as zero accounts, so the chooser
                // is not offered.
                return MyLicenseManager.IsSignedOut() &&
                       (App.TryGetService<IAccountSessionQuery>()?.GetAccounts().Count ?? 0) > 0;
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "判斷是否提供選擇帳號失敗，視為不提供");
                return false;
            }
        }
    }
}
