/*
 * Decides whether the app may exit and, if it may, shuts down its helpers. It also loads the
 * transcript history, keeps the Manage Task badge in step with the file transcription and visual
 * summary batch services, maps credit-deduction failures to alerts, and handles history-list and
 * toolbar events. GetExitBlockReason is read by both HasBlockingWork and HandledExitApp, so the
 * close pre-check and the exit handler see the same three flags. LoadHistoryAsync stores the two
 * service references and subscribes the job handlers, and ResetTaskBadgeOnLogout removes them
 * again. Badge recomputation is posted to the dispatcher queue, so it runs on the page's queue
 * whichever thread raises the job events.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI.Controls;
using CsvHelper;
using DevWinUI;
using DocumentFormat.OpenXml.Packaging;
using Markdig;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Web.WebView2.Core;
using NAudio.CoreAudioApi;
using OpenccNetLib;
using System.Net.WebSockets;
using System.Text.Json;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Login;
using Pelbenor.ai.UI.Settings;
using Windows.ApplicationModel.DataTransfer;
using Windows.Globalization;
using Windows.Storage;
using Windows.System;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Windows.Graphics;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Helpers;
using WinRT.Interop;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.enums;

namespace Pelbenor.ai.UI
{
    public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
    {
        // MARK: - Shutdown Services

        // MARK: - Exit Blocking Reasons

        /// <summary>
        /// Synchronous check of the exit-blocking flags (Visualize, Recording, transcript edit).
        /// This is the single source of truth that <see cref="HasBlockingWork"/> and
        /// <see cref="HandledExitApp"/> rely on, so that the window-close pre-check and
        /// the actual exit handler agree on whether any work is in progress.
        /// </summary>
        private ExitBlockReason GetExitBlockReason()
        {
            // Checked in a fixed order: a running visual summary wins over recording, which wins
            // over a transcript split or merge. Only the first match is reported and alerted. A
            // missing VisualizeTaskManager service counts as no active tasks, because null
            // compared with true is false.
            if (App.TryGetService<VisualizeTaskManager>()?.HasActiveTasks == true)
                return ExitBlockReason.VisualizeRunning;
            if (ViewModel.IsRecording)
                return ExitBlockReason.Recording;
            if (IsTranscriptEditProcessing())
                return ExitBlockReason.TranscriptEditProcessing;
            return ExitBlockReason.None;
        }

        private static bool IsTranscriptEditProcessing()
        {
            // A null service yields null, and null == true is false, so an unregistered edit
            // service never blocks exit.
            return App.TryGetService<ITranscriptEditService>()?.IsProcessing == true;
        }

        private void AlertTranscriptEditInProgress()
        {
            // The dialog is only enqueued, so HandledExitApp can return false at once without
            // waiting for the alert to be shown or dismissed.
            MyDispatcherQueue.TryEnqueue(async () =>
            {
                var h = App.GetService<LanguageHelper>();
                await AlertMessage(() =>
                    (h.Transcript_Processing_in_Progress_,
                     h.A_transcript_is_currently_being_split_or_merged__Please_wait_for_));
            });
        }

        /// <summary>
        /// True for any of the three reasons. This is the same check HandledExitApp makes, so a
        /// caller can know in advance that the exit will be refused.
        /// </summary>
        public bool HasBlockingWork() => GetExitBlockReason() != ExitBlockReason.None;

        public bool HandledExitApp()
        {
            // Any blocking reason enqueues its alert and returns false, which leaves the app
            // running. The cleanup below runs only when the reason is None.
            switch (GetExitBlockReason())
            {
                case ExitBlockReason.VisualizeRunning:
                    MyDispatcherQueue.TryEnqueue(async () =>
                    {
                        await AlertMessage(() =>
                            (MyLanguageHelper.Generating_Visual_Summary_,
                             MyLanguageHelper.Do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_));
                    });
                    return false;

                case ExitBlockReason.Recording:
                    MyDispatcherQueue.TryEnqueue(async () =>
                    {
                        var h = App.GetService<LanguageHelper>();
                        await AlertMessage(() =>
                            (h.Voice_Transcription_in_Progress_,
                             h.Your_voice_is_currently_being_transcribed__Please_complete_your_));
                    });
                    return false;

                case ExitBlockReason.TranscriptEditProcessing:
                    AlertTranscriptEditInProgress();
                    return false;
            }

            // The app is marked as exiting before any window or helper is torn down, so every
            // later shutdown step runs with the flag already set.
            App.MarkExiting();
            SubtitlesWindow.Destroy();
            App.CloseChannelLevelMonitor();
            CloseSwitchAccountWindowIfOpen();
            StopMeetingDetection();
            MyVocal8Helper.Dispose();
            MyCameraKitHelper.Dispose();

            // Only enterprise-mode sessions with a detected license state are logged out. The
            // logout is only enqueued, so this method returns true before LogoutAsync has
            // finished, or even started.
            if (CurrentLicenseDetectState != LicenseDetectStateEnum.NONE && MyLicenseManager.CurrentMode == LicenseModeEnum.Enterprise)
            {
                MyDispatcherQueue.TryEnqueue(async () =>
                {
                    await MyPelbenorPlanEngine.LogoutAsync();
                });
            }
            App.CloseDeveloperWindow();
            return true;
        }

        /// <summary>
        /// Builds the dialog content from two plain strings that are already resolved when the call
        /// is made.
        /// </summary>
        public async Task AlertMessage(string title, string description)
        {
            await ShowMessageDialogAsync(dialog => dialog.SetMessage(title, description));
        }
        
        /// <summary>
        /// The provider is handed to SetMessage unevaluated, so the dialog reads the title and
        /// description itself instead of receiving fixed strings.
        /// </summary>
        public async Task AlertMessage(Func<(string title, string description)> contentProvider)
        {
            await ShowMessageDialogAsync(dialog => dialog.SetMessage(contentProvider));
        }
        
        // MARK: - History List

        private async Task LoadHistoryAsync()
        {
            // History is loaded from the drive before the shared Transcripts collection is
            // assigned to the view model.
            await MyLibraryService.LoadFromDriveAsync();
            ViewModel.HistoryItems = MyLibraryService.SharedLibrary.Transcripts;

            // Initialize sort state
            ViewModel.CurrentSortCategory = MyAppSettings.HistorySortType;
            ViewModel.IsAscending = MyAppSettings.HistorySortByAscending;
            
            ViewModel.FilterAndSortRecords();

            // Handlers are detached from the previous service before the reference is replaced.
            // Calling LoadHistoryAsync again, even when the same instance comes back, therefore
            // leaves each handler subscribed once.
            if (_fileTranscriptionService != null)
            {
                _fileTranscriptionService.JobCompleted -= OnFileTranscriptionJobCompleted;
                _fileTranscriptionService.JobsChanged -= OnTaskBadgeJobsChanged;
                _fileTranscriptionService.JobChanged -= OnFileTranscriptionJobChanged;
            }

            _fileTranscriptionService = App.TryGetService<IFileTranscriptionBatchService>();
            if (_fileTranscriptionService != null)
            {
                _fileTranscriptionService.JobCompleted += OnFileTranscriptionJobCompleted;
                _fileTranscriptionService.JobsChanged += OnTaskBadgeJobsChanged;
                _fileTranscriptionService.JobChanged += OnFileTranscriptionJobChanged;
            }

            // Same detach-then-attach sequence for the visual summary service, which has no
            // JobCompleted subscription here.
            if (_visualSummaryService != null)
            {
                _visualSummaryService.JobsChanged -= OnTaskBadgeJobsChanged;
                _visualSummaryService.JobChanged -= OnVisualSummaryJobChanged;
            }

            _visualSummaryService = App.TryGetService<IVisualSummaryBatchService>();
            if (_visualSummaryService != null)
            {
                _visualSummaryService.JobsChanged += OnTaskBadgeJobsChanged;
                _visualSummaryService.JobChanged += OnVisualSummaryJobChanged;
            }

            // The tracker is a single shared instance, and ResetTaskBadgeOnLogout does not remove
            // this handler. The flag keeps it to one subscription for the page's lifetime.
            if (!_badgeSeenSubscribed)
            {
                BatchJobBadgeTracker.Instance.SeenStateChanged += OnTaskBadgeJobsChanged;
                _badgeSeenSubscribed = true;
            }
            // Computes the initial badge from jobs the services already hold.
            UpdateTaskBadge();
        }

        private void OnFileTranscriptionJobCompleted(object? sender, FileTranscriptionJob job)
        {
            // A finished file job reruns FilterAndSortRecords on the dispatcher queue, so the
            // history list is rebuilt after the job ends.
            MyDispatcherQueue.TryEnqueue(() =>
            {
                ViewModel.FilterAndSortRecords();
            });
        }

        /// <summary>Changes to the job list or the seen state only refresh the Manage Task badge.</summary>
        private void OnTaskBadgeJobsChanged(object? sender, EventArgs e)
        {
            // Recomputes the whole badge instead of reading the event arguments, so the same
            // handler serves both services and the tracker.
            UpdateTaskBadge();
        }

        private void OnFileTranscriptionJobChanged(object? sender, FileTranscriptionJob job)
        {
            // Every state change refreshes the badge; only Completed and Failed also raise a
            // notification.
            UpdateTaskBadge();
            if (job.State == FileTranscriptionJobState.Completed)
            {
                // The %@ placeholder in the localized template is replaced with the job name. With
                // a transcript UUID, the action sends ShowVisualSummaryRequestMessage with no
                // mode, which OnShowVisualSummaryRequest turns into ShowTranscript. Without one,
                // the action opens the background task manager window.
                NotifyBackgroundTaskIfNeeded(
                    true,
                    MyLanguageHelper.Transcription_completed_,
                    MyLanguageHelper.XXX_has_been_transcribed_.Replace("%@", job.Name),
                    string.IsNullOrEmpty(job.TranscriptUuid)
                        ? OpenBackgroundTaskManagerWindow
                        : () => WeakReferenceMessenger.Default.Send(new ShowVisualSummaryRequestMessage(job.TranscriptUuid)));
            }
            else if (job.State == FileTranscriptionJobState.Failed)
            {
                // The first argument is false for failures and true for completions. A failed job
                // always gets the task manager as its action, whatever its UUID.
                NotifyBackgroundTaskIfNeeded(
                    false,
                    MyLanguageHelper.Transcription_failed_,
                    MyLanguageHelper.XXX_failed_to_transcribe_.Replace("%@", job.Name),
                    OpenBackgroundTaskManagerWindow);
            }
        }

        private void OnVisualSummaryJobChanged(object? sender, VisualSummaryJob job)
        {
            UpdateTaskBadge();
            if (job.State == VisualSummaryJobState.Completed)
            {
                // Unlike the file job action, this message carries the job's Mode and
                // LanguageLocale, so the record page opens the visual summary in that mode and
                // locale instead of the plain transcript.
                NotifyBackgroundTaskIfNeeded(
                    true,
                    MyLanguageHelper.Visual_summary_ready_,
                    MyLanguageHelper.This_visual_summary_for_XXX_is_ready_.Replace("%@", job.Name),
                    string.IsNullOrEmpty(job.TranscriptUuid)
                        ? OpenBackgroundTaskManagerWindow
                        : () => WeakReferenceMessenger.Default.Send(new ShowVisualSummaryRequestMessage(
                            job.TranscriptUuid,
                            job.Mode,
                            job.LanguageLocale)));
            }
            else if (job.State == VisualSummaryJobState.Failed)
            {
                NotifyBackgroundTaskIfNeeded(
                    false,
                    MyLanguageHelper.Visual_summary_failed_,
                    MyLanguageHelper.This_visual_summary_for_XXX_failed_.Replace("%@", job.Name),
                    OpenBackgroundTaskManagerWindow);
            }
        }

        /// <summary>Drop badge subscriptions + kind; service instances would otherwise keep stale tasks visible after logout.</summary>
        private void ResetTaskBadgeOnLogout()
        {
            // Setting the fields to null also makes UpdateTaskBadge and HasUnreadTask treat both
            // services as absent until LoadHistoryAsync runs again.
            if (_fileTranscriptionService != null)
            {
                _fileTranscriptionService.JobCompleted -= OnFileTranscriptionJobCompleted;
                _fileTranscriptionService.JobsChanged -= OnTaskBadgeJobsChanged;
                _fileTranscriptionService.JobChanged -= OnFileTranscriptionJobChanged;
                _fileTranscriptionService = null;
            }

            if (_visualSummaryService != null)
            {
                _visualSummaryService.JobsChanged -= OnTaskBadgeJobsChanged;
                _visualSummaryService.JobChanged -= OnVisualSummaryJobChanged;
                _visualSummaryService = null;
            }

            // Set directly rather than through UpdateTaskBadge, so the badge is cleared without
            // consulting any jobs.
            ViewModel.TaskBadgeState = MainWindowPageViewModel.TaskBadgeKind.None;
        }

        /// <summary>Unread failure first, then in progress, then unread success; none otherwise.</summary>
        private void UpdateTaskBadge()
        {
            // Runs on the dispatcher queue. Priority example: one unread failed file job plus one
            // running visual summary gives Failed. Once that failure has been seen, the result is
            // InProgress. With nothing running and only an unseen completed job, it is Completed.
            MyDispatcherQueue.TryEnqueue(() =>
            {
                bool inProgress =
                    _fileTranscriptionService?.Jobs.Any(j => j.IsInProgress) == true ||
                    _visualSummaryService?.Jobs.Any(j => j.IsInProgress) == true;
                var kind = MainWindowPageViewModel.TaskBadgeKind.None;
                // Unread failures are checked first. HasUnreadTask(failed: false) is evaluated
                // only when there is no unread failure and nothing in progress.
                bool failedUnread = HasUnreadTask(failed: true);
                if (failedUnread)
                    kind = MainWindowPageViewModel.TaskBadgeKind.Failed;
                else if (inProgress)
                    kind = MainWindowPageViewModel.TaskBadgeKind.InProgress;
                else if (HasUnreadTask(failed: false))
                    kind = MainWindowPageViewModel.TaskBadgeKind.Completed;
                ViewModel.TaskBadgeState = kind;
            });
        }

        /// <summary>
        /// A job counts as unread when it is in the target state and its FinishedAt, or its
        /// CreatedAt if FinishedAt is null, is later than the tracker's last-seen time for its
        /// kind. For example, with last seen at t=10, a job finished at t=12 is unread and one
        /// finished at t=8 is not. An equal time counts as seen. File jobs are checked before
        /// visual summary jobs, and the first match returns true.
        /// </summary>
        private bool HasUnreadTask(bool failed)
        {
            var tracker = BatchJobBadgeTracker.Instance;
            if (_fileTranscriptionService != null)
            {
                var seen = tracker.GetLastSeen(BatchJobBadgeTracker.TaskKind.FileTranscription);
                var target = failed ? FileTranscriptionJobState.Failed : FileTranscriptionJobState.Completed;
                if (_fileTranscriptionService.Jobs.Any(j => j.State == target && (j.FinishedAt ?? j.CreatedAt) > seen))
                    return true;
            }
            if (_visualSummaryService != null)
            {
                var seen = tracker.GetLastSeen(BatchJobBadgeTracker.TaskKind.VisualSummary);
                var target = failed ? VisualSummaryJobState.Failed : VisualSummaryJobState.Completed;
                if (_visualSummaryService.Jobs.Any(j => j.State == target && (j.FinishedAt ?? j.CreatedAt) > seen))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Recording is cleared and the list refreshed first. The flag is reset before the await,
        /// so a second stop arriving during the await does not end the unlimited-plan operation
        /// twice.
        /// </summary>
        private async void OnTranscriptRecordPage_StopTranscriber(Transcript transcript)
        {
            ViewModel.IsRecording = false;
            ViewModel.FilterAndSortRecords();

            if (_transcribeUnlimitPlanBegun)
            {
                _transcribeUnlimitPlanBegun = false;
                await MyPelbenorPlanEngine.EndUnlimitPlanOperationAsync();
            }
        }

        // MARK: - Main Timeline Page

        private void OnScenesPage_StartTranscriber(object sender, RoutedEventArgs e)
        {
            // The progress ring is made visible first. The handler is then deferred to a later
            // dispatcher pass, which gives the UI thread a chance to show the ring before
            // StartTranscribeHandler runs.
            StartTranscribingLoadingProgressRing.Visibility = Visibility.Visible;

            MyDispatcherQueue.TryEnqueue(async () =>
            {
                StartTranscribeHandler(sender);
            });
        }

        // MARK: - Private Func

        private bool HandleCreditsDeductionError(ResponseMessage responseMessage)
        {
            // Cases are tested in order: account errnos, credit errnos, HTTP states, then any
            // other nonzero errno. An errno match therefore wins over an HTTP error state. Every
            // path returns false, so the effect lies in which alert is sent and whether logout is
            // triggered. With errno 0 and HttpErrorStateEnum.Non, no alert is sent.
            int errno = responseMessage.errno;
            HttpErrorStateEnum httpErrorState = responseMessage.httpErrorState;
            string msg = responseMessage.msg;

            // MARK: - Account Issues
            if (errno == 95)
            {
                ShowErrorAndLogout(MyLanguageHelper.Account_Duplication_Notice_, MyLanguageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_); // duplicate login
                return false;
            }

            // The errno is appended to the title; errno 96, for example, gives the expired-sign-in
            // title followed by (96).
            if (errno == 45 ||
                errno == 96 ||
                errno == 97)
            {
                ShowErrorAndLogout($"{MyLanguageHelper.Sign_in_Expired_Notification_} ({errno})", MyLanguageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_);
                return false;
            }

            // MARK: - Response Formatting
            if (errno == 80 ||
                errno == 83)
            {
                // IsPointLimit picks between the out-of-credits wording and the transcription-time
                // wording for errnos 80 and 83.
                if (MyPelbenorPlanEngine.IsPointLimit())
                {
                    ShowError($"{MyLanguageHelper.You_ve_run_out_of_credits_} ({errno})", MyLanguageHelper.Add_more_credits_to_continue_);
                }
                else
                {
                    ShowError($"{MyLanguageHelper.Insufficient_transcription_time_} ({errno})", MyLanguageHelper.Sorry__your_transcription_time_has_been_used_up__and_transcripti_);
                }
                return false;
            }

            if (errno == 400)
            {
                // Uses the provider overload, so the strings are read when the alert is built, not
                // here.
                ShowError(() =>
                    (MyLanguageHelper.You_ve_run_out_of_credits_,
                     MyLanguageHelper.Transcription_has_stopped__Add_more_credits_to_begin_a_new_one_));
                return false;
            }

            // MARK: - HTTP Errors
            if (httpErrorState == HttpErrorStateEnum.NotAccept)
            {
                ShowError(() =>
                    (MyLanguageHelper.Server_Temporarily_Unresponsive_,
                     MyLanguageHelper.No_server_response_received_at_the_moment__and_the_task_has_been_));
                return false;
            }

            // Timeout, network error and connection refused all map to the same disconnection
            // alert.
            if (httpErrorState == HttpErrorStateEnum.ServerResponseTimeout ||
                httpErrorState == HttpErrorStateEnum.NetworkError ||
                httpErrorState == HttpErrorStateEnum.ConnectionRefused)
            {
                ShowError(() =>
                    (MyLanguageHelper.Network_Disconnection_Notice_,
                     MyLanguageHelper.Network_disconnection_detected__Current_operation_will_be_termin_));
                return false;
            }

            // Any other HTTP state falls back to a generic title with the server's msg as the
            // description.
            if (httpErrorState != HttpErrorStateEnum.Non)
            {
                ShowError("Error", msg);
                return false;
            }

            // A nonzero errno that matched nothing above gets a title naming points or times
            // according to IsPointLimit, with an empty description.
            if (errno != 0)
            {
                if (MyPelbenorPlanEngine.IsPointLimit())
                {
                    ShowError($"Deduction points failed ({errno})", "");
                }
                else
                {
                    ShowError($"Deduction times failed ({errno})", "");
                }
            }

            return false;
        }

        private void ShowError(string title, string message)
        {
            // Errors are broadcast as AlertErrorMessage on the default messenger rather than shown
            // here; whichever recipient is registered displays them.
            WeakReferenceMessenger.Default.Send(new AlertErrorMessage((title, message)));
        }
        private void ShowError(Func<(string title, string description)> contentProvider)
        {
            WeakReferenceMessenger.Default.Send(new AlertErrorMessage(contentProvider));
        }

        private void ShowErrorAndLogout(string title, string message)
        {
            ShowError(title, message);

            // The alert is sent first, then LicenseChangedMessage(true), both on the default
            // messenger in that order.
            WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
        }

        private async void TwoWayTranslationButton_Click(object sender, RoutedEventArgs e)
        {
            // Each toolbar button returns early on a rapid repeat click, so a burst of clicks
            // cannot open several modal windows.
            if (App.IsRapidClick())
                return;

            // The modal is parented to this page's base window, centered on it, and awaited.
            var translateWindow = new AiTranslateModalWindow(GetBaseWindow());
            await translateWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        }

        private async void AiChatButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
                return;

            var chatWindow = new AiChatModalWindow(GetBaseWindow());
            await chatWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        }

        private async void TextAssistantButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
                return;

            var assistantWindow = new TextAssistantModalWindow(GetBaseWindow());
            await assistantWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        }

        // MARK: - Transcript Edit (split / merge)
        private void HistoryListView_RightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            // Right-click context menu: if the item under the cursor is not already part
            // of the current selection, select it so the menu reflects the right-clicked item.
            // The smart-menu logic uses SelectedItems to decide whether to enable Merge.
            if (sender is ListView lv)
            {
                if ((e.OriginalSource as FrameworkElement)?.DataContext is Transcript clicked
                    && !lv.SelectedItems.Contains(clicked))
                {
                    lv.SelectedItem = clicked;
                }

                // Recomputed on every right tap from the Transcript items only, after the clicked
                // item has been selected if needed.
                ViewModel.UpdateCanMergeSelectedTranscripts(
                    lv.SelectedItems.OfType<Transcript>().ToList());
            }
        }

        private void OnSplitTranscriptRequest(SplitTranscriptRequestMessage message)
        {
            // The lambda is async and returns void, so an exception escaping it would reach no
            // caller; it is logged under TranscriptEdit instead.
            DispatcherQueue.TryEnqueue(async () =>
            {
                try
                {
                    await ViewModel.RunSplitAsync(message.Transcript, message.Sentence);
                }
                catch (Exception ex)
                {
                    App.LogException(ex, "TranscriptEdit");
                }
            });
        }

        private void OnShowVisualSummaryRequest(ShowVisualSummaryRequestMessage message)
        {
            DispatcherQueue.TryEnqueue(() =>
            {
                if (ViewModel.IsRecording)
                {
                    // Recording takes priority — bring main window to foreground, don't switch pages.
                    if (App.MainWindow != null)
                        WindowHelper.RestoreAndForeground(App.MainWindow);
                    return;
                }

                // An unknown UUID does nothing, not even bringing the window to the foreground.
                var transcript = ViewModel.FindHistoryItemByUuid(message.TranscriptUuid);
                if (transcript == null)
                    return;

                // Navigation happens only when a different item is requested. The record page
                // receives the transcript and the stop callback as a tuple. Asking again for the
                // item already presented keeps the current page and only changes its mode below.
                if (!ReferenceEquals(transcript, _presentedHistoryItem))
                {
                    _presentedHistoryItem = transcript;
                    ViewModel.SelectedHistoryItem = transcript;
                    var tupleForNavigation = new Tuple<Transcript, Action<Transcript>>(
                        transcript,
                        OnTranscriptRecordPage_StopTranscriber);
                    TranscriptRecordFrame.Navigate(typeof(TranscriptRecordPage), tupleForNavigation);
                    HistoryListView.ScrollIntoView(transcript);
                }

                // Read after any navigation, so the mode is applied to the page that now shows the
                // requested transcript.
                if (TranscriptRecordFrame.Content is TranscriptRecordPage page)
                {
                    // Switch TranscriptRecordPage into visual summary mode when a mode is given.
                    if (message.Mode.HasValue)
                        page.ShowVisualSummary(message.Mode.Value, message.Locale);
                    else
                        page.ShowTranscript();
                }

                // The window is restored and brought forward after the page is prepared, both when
                // it navigated and when it kept the current page.
                if (App.MainWindow != null)
                    WindowHelper.RestoreAndForeground(App.MainWindow);
            });
        }

        private void HistoryListView_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (sender is ListView listView)
            {
                // Only a tap on the item already presented toggles the page through
                // SwitchPresentTranscript; taps on other items do nothing in this handler.
                if ((e.OriginalSource as FrameworkElement)?.DataContext == _presentedHistoryItem)
                {
                    if (TranscriptRecordFrame.Content is TranscriptRecordPage page)
                    {
                        page.SwitchPresentTranscript();
                    }
                }
            }
        }

        private void ModesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the index reports no selection but SelectedItem is still set, the item is
            // cleared so the two agree.
            if (ModesListView.SelectedIndex == -1 && ModesListView.SelectedItem != null)
            {
                ModesListView.SelectedItem = null;
            }
        }

        private void FilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every text change reruns the filter and sort over the whole history.
            ViewModel.FilterAndSortRecords();
        }

        private void HistoryListViewItem_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            if (sender is StackPanel itemPanel)
            {
                // The panel's DataContext identifies which list item's option button is shown.
                UpdateListItemOptionButtonVisibility(itemPanel.DataContext, true);
            }
        }

        private void HistoryListViewItem_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            // While _ignorePointerExit is set, leaving the item does not hide its option button,
            // so the button stays visible.
            if (_ignorePointerExit)
                return;

            if (sender is StackPanel itemPanel)
            {
                UpdateListItemOptionButtonVisibility(itemPanel.DataContext, false);
            }
        }
    }
}
