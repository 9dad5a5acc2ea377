/*
 * Code-behind for the main window. The constructor resolves the licence manager, plan engine and
 * settings, and builds the view model. It also wires the licence-button events and messenger
 * requests, and hooks the camera and HID device helpers, whose callbacks are queued onto the UI
 * dispatcher before they touch the scenes page or the record page. Loaded sets the title bar, then
 * starts the load sequence, meeting detection and history loading. Unloaded drops the messenger
 * registrations and stops meeting detection. Device buttons act on ScenesPage when
 * SelectedModeIndex is 0, and otherwise on the TranscriptRecordPage hosted in
 * TranscriptRecordFrame. Menu handlers open modal windows, change font size and sidebar state, and
 * send licence changes back through the sign-in flow.
 */
namespace Pelbenor.ai.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.Storage;
using Pelbenor.ai.Core.CameraKits;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Services.MeetingDetection;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Account;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Login;


public sealed partial class MainWindowPage : Pelbenor.ai.UI.Base.BaseWindowPage, ISignInFlowHost
{
    // ─────────────────────────────────────────────────────────────
    // Services
    // ─────────────────────────────────────────────────────────────
    private IFileTranscriptionBatchService _fileTranscriptionService;
    private IVisualSummaryBatchService _visualSummaryService;

    private bool _badgeSeenSubscribed;
    /// <summary>
    /// Holds the open background task manager window so a second request brings it forward instead
    /// of opening another. The Closed handler clears it.
    /// </summary>
    private BackgroundTaskManager.BackgroundTaskManagerWindow _backgroundTaskManagerWindow;
    /// <summary>
    /// Same single-instance cache as the background task manager window, for the model manager
    /// window.
    /// </summary>
    private ModelManager.ModelManagerWindow _modelManagerWindow;
    private Transcript _presentedHistoryItem;
    private Transcript _selectedHistoryItem;
    private Button focusListItemOptionButton;
    private bool _transcribeUnlimitPlanBegun;
    private bool _ignorePointerExit;
    private TaskNotificationWindow _taskNotificationWindow;
    private IMeetingDetectorService _meetingDetectorService;
    private MeetingNotificationWindow _notificationWindow;

    private CameraKitHelper MyCameraKitHelper { get; }
    private VocalTranscriberHidHelper MyVocal8Helper { get; }

    private Core.Services.LibraryService MyLibraryService { get; set; }

    private DispatcherTimer mCheckPlanTimer = new DispatcherTimer();

    /// <summary>
    /// Starts as NONE before any licence detection has run.
    /// </summary>
    private com.dormetro.windows.license.enums.LicenseDetectStateEnum CurrentLicenseDetectState = com.dormetro.windows.license.enums.LicenseDetectStateEnum.NONE;

    /// <summary>
    /// Shared sign-in state: the device button handler reads IsIdleInTray, and the deferred launch
    /// steps consume their pending flag from it.
    /// </summary>
    private readonly SignInFlowState _signInFlowState = new();

    #region ISignInFlowHost implementation

    /// <summary>
    /// Gets an <see cref="ILoginDialogHost"/> closure that provides dialog capabilities and owner window reference.
    /// </summary>
    private readonly LoginDialogHost _loginDialogHost = new();

    #endregion
    #region IMAIN PLAN ENGINE

    public PelbenorPlanEngine MyPelbenorPlanEngine { get; }

    /// <summary>
    /// The protected sign-in account chooser workflow so the tray popup stays thin.
    /// </summary>
    private readonly SignedOutAccountChooserPresenter _accountChooserPresenter = new();

    #endregion


    #region APP SETTINGS

    public AppSettings MyAppSettings { get; }
    #endregion

    #region LICENSE MANAGEMENT
    private com.dormetro.windows.license.utils.LicenseManager MyLicenseManager { get; }
    #endregion

    public MainWindowPageViewModel ViewModel
    {
        get;
    }

    /// <summary>
    /// Services are resolved and ViewModel is created before InitializeComponent, so they already
    /// exist when the XAML content is built.
    /// </summary>
    public MainWindowPage()
    {
        MyLicenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        MyAppSettings = App.GetService<AppSettings>();

        ViewModel = new MainWindowPageViewModel();
        InitializeComponent();
        LicenseStateButton.SwitchToAccountRequested += LicenseStateButton_SwitchToAccountRequested;
        LicenseStateButton.AddAccountRequested += LicenseStateButton_AddAccountRequested;

        Loaded += MainWindowPage_Loaded;
        Unloaded += MainWindowPage_Unloaded;

        // The page is passed as recipient and cast back from r, so the lambda captures nothing.
        // WeakReferenceMessenger keeps only a weak reference to the recipient, and Unloaded
        // unregisters it.
        WeakReferenceMessenger.Default.Register<ShowVisualSummaryRequestMessage>(this, (r, message) =>
        {
            ((MainWindowPage)r).OnShowVisualSummaryRequest(message);
        });

        WeakReferenceMessenger.Default.Register<SplitTranscriptRequestMessage>(this, (r, message) =>
        {
            ((MainWindowPage)r).OnSplitTranscriptRequest(message);
        });

        // The device helpers are created after InitializeComponent because their initialisers call
        // into ScenesPage, an element defined in the XAML.
        MyCameraKitHelper = new CameraKitHelper();
        InitializeCameraKit();
        MyVocal8Helper = new VocalTranscriberHidHelper();
        InitializeVocal8();
    }

    /// <summary>
    /// Resolves the library service again from the container and has the view model reload its own
    /// copy, so both use the same current instance.
    /// </summary>
    private void ReloadLibraryService()
    {
        MyLibraryService = App.GetService<LibraryService>();
        ViewModel.ReloadLibraryService();
    }

    /// <summary>
    /// Device callbacks may arrive off the UI thread, so each one queues its work on
    /// MyDispatcherQueue before touching UI elements.
    /// </summary>
    private void InitializeCameraKit()
    {
        // The 4K scene is only switched on here. Later connection changes set it to the current
        // state in either direction.
        if (MyCameraKitHelper.IsPelbenorCamConnected) { ScenesPage.EnablePelbenorCam4KScene(true); }

        MyCameraKitHelper.OnPelbenorCamChanged = () =>
        {
            _ = MyDispatcherQueue.TryEnqueue(() =>
            {
                ScenesPage.EnablePelbenorCam4KScene(MyCameraKitHelper.IsPelbenorCamConnected);
            });
        };

        // A hold starts the 4K scene in mode 0. In any other mode it stops the running
        // transcriber, and it does nothing if the frame does not host a TranscriptRecordPage.
        MyCameraKitHelper.OnPelbenorSnapshotHold = () =>
        {
            _ = MyDispatcherQueue.TryEnqueue(() =>
            {
                if (ViewModel.SelectedModeIndex == 0)
                {
                    ScenesPage.TryToStartPelbenorCam4KScene();
                }
                else 
                {
                    if (TranscriptRecordFrame.Content is TranscriptRecordPage recordPage)
                    {
                        recordPage.ViewModel.StopTranscriber();
                    }
                }
            });
        };

        // A click toggles pause/resume only outside mode 0. In mode 0 it is ignored.
        MyCameraKitHelper.OnPelbenorSnapshotClick = () =>
        {
            _ = MyDispatcherQueue.TryEnqueue(() =>
            {
                if(ViewModel.SelectedModeIndex != 0)
                {
                    if (TranscriptRecordFrame.Content is TranscriptRecordPage recordPage)
                    {
                        recordPage.ViewModel.PauseResumeTranscriber();
                    }
                }
            });
        };
    }

    /// <summary>
    /// Mirrors the camera wiring for the HID transcriber device.
    /// </summary>
    private void InitializeVocal8()
    {
        if (MyVocal8Helper.IsVocalTranscriberConnected) { ScenesPage.EnableVocalTranscriberScene(true); }

        MyVocal8Helper.OnVocalTranscriberChanged = () =>
        {
            _ = MyDispatcherQueue.TryEnqueue(() =>
            {
                ScenesPage.EnableVocalTranscriberScene(MyVocal8Helper.IsVocalTranscriberConnected);
            });
        };

        MyVocal8Helper.OnVocalTranscriberError = (ex) =>
        {

        };

        MyVocal8Helper.OnVocalTranscriberButton = () =>
        {
            _ = MyDispatcherQueue.TryEnqueue(() =>
            {
                // 在登入授權流程中（含待機在工具列）時，忽略實體按鈕事件 ─ 不得在登入過程中觸發轉譯
                if (_signInFlowState.IsIdleInTray) { return; }

                if (ViewModel.SelectedModeIndex == 0)
                {
                    ScenesPage.TryToStartVocalTranscriberScene();
                }
                else
                {
                    if (TranscriptRecordFrame.Content is TranscriptRecordPage recordPage)
                    {
                        recordPage.ViewModel.StopTranscriber();
                    }
                }
            });
        };

        // Monitoring starts only after every callback is assigned, so no device event can arrive
        // before its handler exists.
        MyVocal8Helper.StartMonitor();
    }

    /// <summary>
    /// The stopwatch measures only the synchronous part of Loaded. OnLoadActionAsync and
    /// LoadHistoryAsync are started without awaiting them, so their later work is not in the logged
    /// elapsed time.
    /// </summary>
    private void MainWindowPage_Loaded(object sender, RoutedEventArgs e)
    {
        var sw = Stopwatch.StartNew();
        App.GetService<Pelbenor.ai.Core.Services.FacilityLogger>().LogDebug($"[Startup] MainWindowPage_Loaded 開始執行");

        App.MainWindow.SetTitleBar(MyWindowTitleBar);

        //Need to check machine SN first for Localhost if any existing license SN is present
        // The start: update check, proxy, licence mode, word sets, release notes, then sign-in.
        OnLoadActionAsync(this, true);

        InitializeMeetingDetection();

        App.GetService<Pelbenor.ai.Core.Services.FacilityLogger>().LogDebug($"[Startup] MainWindowPage_Loaded 結束  elapsed={sw.ElapsedMilliseconds}ms");

        // ── LibraryDataStage ──
        // LoadHistoryAsync fetches the transcript / library list.
        LoadHistoryAsync();
    }

    /// <summary>
    /// Returns at once when ConsumeDeferredLaunchSteps reports false. Otherwise it awaits the
    /// quick-start guide, then the preset guide, and then starts meeting detection, in that order.
    /// </summary>
    private async Task RunDeferredLaunchStepsIfNeededAsync()
    {
        if (!_signInFlowState.ConsumeDeferredLaunchSteps())
        {
            return;
        }

        await ShowQuickStartGuideDialogAsync();
        await ShowPresetGuideIfNeeded();
        InitializeMeetingDetection();
    }

    /// <summary>
    /// Also detaches itself from Unloaded, so a later unload does not repeat the cleanup. Removing
    /// the SizeChanged handler has no effect if it was never attached.
    /// </summary>
    private void MainWindowPage_Unloaded(object sender, RoutedEventArgs e)
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
        ViewModel.DeactivateMessenger();

        SizeChanged -= MainWindowPage_SizeChanged;
        Unloaded -= MainWindowPage_Unloaded;

        StopMeetingDetection();
    }

    /// <summary>
    /// Shows the guide only while QuickStartGuideHadSeen is false. It does not set that flag
    /// itself. Exceptions are logged and not rethrown.
    /// </summary>
    private async Task ShowQuickStartGuideIfNeeded()
    {
        try
        {
            var attr = !MyAppSettings.QuickStartGuideHadSeen;


            if (attr)
            {
                Dialogs.QuickStartGuideDialog window = new(GetBaseWindow());
                await window.ShowAsync();
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex);
        }
    }

    /// <summary>
    /// Wraps the preset guide so a failure is logged and does not stop the caller's remaining
    /// steps, such as meeting detection in the deferred launch steps.
    /// </summary>
    private async Task ShowPresetGuideIfNeeded()
    {
        try
        {
            await ShowPresetGuideDialogAsync();
        }
        catch (Exception ex)
        {
            App.LogException(ex);
        }
    }

    public override FrameworkElement TitleBar => MyWindowTitleBar;
    /// <summary>
    /// Walks the title bar's children on each access, so the array reflects the current visual
    /// tree.
    /// </summary>
    public override FrameworkElement[] TitleBarElements => MyWindowTitleBar.FindChildren().ToArray();

    /// <summary>
    /// Runs a start-up stage of the main content on the UI thread once the current work there is
    /// done, so the stage's cost falls after the window's first layout.
    /// </summary>
    private void ScheduleMainContentStageWork(Action work)
    {
        // Low priority lets pending higher-priority UI work, such as layout, run before the stage.
        MyDispatcherQueue.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () => work());
    }

    /// <summary>
    /// Recomputes the hittable title bar regions whenever a title bar element changes size.
    /// </summary>
    private void TitleBarElements_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        SetRegionsHittableForCustomTitleBar();
    }

    private void MainWindowPage_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        ToggleSidebarWhenWindowSizeChanged(e.NewSize);
    }

    /// <summary>
    /// Remembers the user's last explicit sidebar choice. Automatic hiding below 1000 wide does not
    /// change it, so widening the window again brings the sidebar back only if the user wanted it.
    /// </summary>
    private bool PreferShowSidebar = true;

    private void ToggleSidebarButton_Click(object sender, RoutedEventArgs e)
    {
        // Showing the sidebar in a window under 1000 wide widens it to 1024. The resulting
        // SizeChanged sees a width of at least 1000 with PreferShowSidebar true, so the sidebar
        // stays shown.
        bool state = !ViewModel.IsShowSidebar;
        ViewModel.IsShowSidebar = state;
        PreferShowSidebar = state;

        var baseWindow = GetBaseWindow();
        if (baseWindow != null)
        {
            if (state == true && baseWindow.Width < 1000) { baseWindow.Width = 1024; }
        }
    }

    /// <summary>
    /// Below 1000 the sidebar is always hidden. At 1000 or more it is shown only when preferred,
    /// and never hidden, so a width of 1200 with the preference false leaves the current state as
    /// it is.
    /// </summary>
    private void ToggleSidebarWhenWindowSizeChanged(Size newSize)
    {
        if (newSize.Width < 1000) { ViewModel.IsShowSidebar = false; }
        else
        {
            if (PreferShowSidebar) { ViewModel.IsShowSidebar = true; }
        }
    }

    private void OnFontDecreaseButton_Click(object sender, RoutedEventArgs e)
    {
        // Steps down by 0.5 with a floor of 8, so 8.3 becomes 8. Each click saves the settings.
        double value = Math.Max(8, MyAppSettings.ContentFontSize - 0.5);

        MyAppSettings.ContentFontSize = value;
        MyAppSettings.Save();
    }

    private void OnFontIncreaseButton_Click(object sender, RoutedEventArgs e)
    {
        // Steps up by 0.5 with a ceiling of 128, so 127.8 becomes 128.
        double value = Math.Min(128, MyAppSettings.ContentFontSize + 0.5);
            
        MyAppSettings.ContentFontSize = value;
        MyAppSettings.Save();
    }

    private void LicenseStateButton_SecretGestureDetected(object sender, RoutedEventArgs e)
    {
        App.OpenDeveloperWindow();
    }

    private void LogoutButton_Click(object sender, RoutedEventArgs e)
    {
        // The work is queued on the dispatcher and returns early when
        // EnsureSafeForAccountActionAsync refuses. The custom speech endpoint is cleared before
        // the logout message goes out, and then sign-in restarts with true. Any failure is logged
        // and reported with the switch-account-failed alert.
        _ = MyDispatcherQueue.TryEnqueue(async () =>
        {
            try
            {
                if (!await EnsureSafeForAccountActionAsync(SignOutBusyMessage))
                {
                    return;
                }

                App.GetService<Core.Settings.RuntimeSettings>().CustomSttEndpoint = string.Empty;
                WeakReferenceMessenger.Default.Send(new LogoutMessage(true));
                await SignInLicensePortalAgain(true);
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(LogoutButton_Click));
                await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
            }
        });
    }

    private void MoreButton_Click(object sender, RoutedEventArgs e)
    {
        // Re-evaluated each time the More menu opens, so the item follows ScenesPage's current
        // CanUseCloudTranslation value.
        CloudTranslationChannelManagementMenuFlyoutItem.Visibility = ScenesPage.ViewModel.CanUseCloudTranslation ? Visibility.Visible : Visibility.Collapsed;
    }

    private async void OnOpenSettings_Click(object sender, RoutedEventArgs e)
    {
        await App.OpenSettingsWindowAsync(GetBaseWindow());
    }

    /// <summary>
    /// Appends a single ellipsis character to the text.
    /// </summary>
    private string WithEllipsis(string text) => text + "…";

    private async void OnSummaryTemplateManager_Click(object sender, RoutedEventArgs e)
    {
        // The overlay is removed in finally, so it disappears even when the template manager
        // window fails to open.
        App.MainWindow.ShowWindowOverlay();
        try
        {
            var summaryTemplateManagerWindow = new SummaryTemplateManager.SummaryTemplateManagerWindow(GetBaseWindow());
            await summaryTemplateManagerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(OnSummaryTemplateManager_Click));
        }
        finally
        {
            App.MainWindow.HideWindowOverlay();
        }
    }

    private void OnPhraseManager_Click(object sender, RoutedEventArgs e)
    {
        var wordSetManager = new WordSetUI.WordSetManager(GetBaseWindow());
        wordSetManager.ShowModal(BaseModalWindow.ModalType.ParentCenter);
    }

    private async void OnCloudTranslationChannelManagement_Click(object sender, RoutedEventArgs e)
    {
        // Stays false when the window throws or returns anything other than OK, so a change is
        // applied to a live recording only after a confirmed edit, and only when a
        // TranscriptRecordPage is hosted.
        bool changedDownstreamSetting = false;

        try
        {
            var downstreamVM = App.GetService<DownstreamManagementViewModel>();
            var downstreamWindow = new DownstreamManagementWindow(downstreamVM, GetBaseWindow());
            var result = await downstreamWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            changedDownstreamSetting = result == MyResult.OK;
        }
        catch (Exception ex)
        {
            App.LogException(ex, "OnCloudTranslationChannelManagement_Click: show failed");
        }

        if (changedDownstreamSetting && ViewModel.IsRecording)
        {
            if (TranscriptRecordFrame.Content is TranscriptRecordPage recordPage)
            {
                await recordPage.ViewModel.AuditionDownstreamChangeAsync();
            }
        }
    }

    /// <summary>
    /// Passes false where logout passes true, so the licence is reloaded through the same sign-in
    /// path without a sign-out.
    /// </summary>
    private async Task RefreshLicenseAfterChangeAsync()
    {
        // The changed licence is reloaded through the sign-in flow, without signing out.
        await SignInLicensePortalAgain(false);
    }

    private async void OnLicense_Click(object sender, RoutedEventArgs e)
    {
        await OpenLicenseInformationAsync();
    }

    private async void RedeemCode_Click(object sender, RoutedEventArgs e)
    {
        var redeemInputWindow = new License.RedeemWindow.LicenseRedeemInputWindow(GetBaseWindow());
        await redeemInputWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);

        // The licence is refreshed only after a successful redemption. A cancelled or failed
        // redemption changes nothing.
        if (redeemInputWindow.RedeemSucceeded)
        {
            await RefreshLicenseAfterChangeAsync();
        }
    }

    private async void OnQuickStart_Click(object sender, RoutedEventArgs e)
    {
        Dialogs.QuickStartGuideDialog window = new(GetBaseWindow());
        await window.ShowAsync();
    }
    
    private void OnUserGuide_Click(object sender, RoutedEventArgs e)
    {
        OpenUserGuide();
    }

    private async void OnSupport_Click(object sender, RoutedEventArgs e)
    {
        ProcessLauncher.OpenUrlWithBrowser(Pelbenor.ai.Common.ExternalUrls.Support);
    }

    private async void OnCheckUpdate_Click(object sender, RoutedEventArgs e)
    {
        await CheckUpdateAsync(true);
    }

    private async void OnAbout_Click(object sender, RoutedEventArgs e)
    {
        // The about box is the app name and version in the page's message dialog.
        await AlertMessage(MyLanguageHelper.About_, $"Pelbenor.ai {ProjectHelper.GetVersion()}");
    }

    private void BackgroundTaskManagerButton_Click(object sender, RoutedEventArgs e)
    {
        OpenBackgroundTaskManagerWindow();
    }

    /// <summary>
    /// When the owner window is hidden or minimised, the window is centred on the owner's display
    /// area. Otherwise it is centred on the owner and no frame is passed. Nothing opens when
    /// GetBaseWindow returns null.
    /// </summary>
    internal void OpenBackgroundTaskManagerWindow()
    {
        if (_backgroundTaskManagerWindow is not null)
        {
            _backgroundTaskManagerWindow.Activate();
            _backgroundTaskManagerWindow.BringToFront();
            return;
        }

        var owner = GetBaseWindow();
        if (owner is null)
        {
            return;
        }

        var window = MyPageProvider.GetService<BackgroundTaskManager.BackgroundTaskManagerWindow>();
        _backgroundTaskManagerWindow = window;
        // The identity check keeps a late Closed event from an older window from clearing the
        // reference to a newer one.
        window.Closed += (s, args) =>
        {
            if (_backgroundTaskManagerWindow == window)
            {
                _backgroundTaskManagerWindow = null;
            }
        };

        window.SetRequestedTheme(owner.ActiveTheme);
        var isOwnerMinimized = owner.AppWindow.Presenter is OverlappedPresenter presenter && (presenter.State == OverlappedPresenterState.Minimized);
        var modalType = !owner.AppWindow.IsVisible || isOwnerMinimized ? BaseModalWindow.ModalType.ScreenCenter : BaseModalWindow.ModalType.ParentCenter;
        var frame = (owner.AppWindow.IsVisible && !isOwnerMinimized) ? null : WindowHelper.GetDisplayAreaForWindow(owner);

        window.ShowModalDeferred(modalType, frame);
    }

    internal void CloseBackgroundTaskManagerWindow()
    {
        _backgroundTaskManagerWindow?.Close();
    }

    /// <summary>
    /// Does nothing unless experimental features are enabled. It otherwise follows the same reuse
    /// and placement rules as the background task manager, but opens the window with ShowModal.
    /// </summary>
    internal void OpenModelManagerWindow()
    {
        if (!App.GetService<ExperimentalFeatureService>().IsEnabled)
        {
            return;
        }

        if (_modelManagerWindow is not null)
        {
            _modelManagerWindow.Activate();
            _modelManagerWindow.BringToFront();
            return;
        }

        var owner = GetBaseWindow();
        if (owner is null)
        {
            return;
        }

        var window = MyPageProvider.GetService<ModelManager.ModelManagerWindow>();
        _modelManagerWindow = window;
        window.Closed += (s, args) =>
        {
            if (_modelManagerWindow == window)
            {
                _modelManagerWindow = null;
            }
        };

        window.SetRequestedTheme(owner.ActiveTheme);
        var isOwnerMinimized = owner.AppWindow.Presenter is OverlappedPresenter presenter && (presenter.State == OverlappedPresenterState.Minimized);
        var modalType = !owner.AppWindow.IsVisible || isOwnerMinimized ? BaseModalWindow.ModalType.ScreenCenter : BaseModalWindow.ModalType.ParentCenter;
        var frame = (owner.AppWindow.IsVisible && !isOwnerMinimized) ? null : WindowHelper.GetDisplayAreaForWindow(owner);

        window.ShowModal(modalType, frame);
    }

    /// <summary>
    /// Reports the view model's recording flag.
    /// </summary>
    public bool IsTranscribing => ViewModel.IsRecording;

    private async void OnRestoreHistory_Click(object sender, RoutedEventArgs e)
    {
        // The history list is reloaded after the restore so it shows the restored library; merge
        // does the same.
        await MyLibraryService.RestoreLibraryAsync();
        await LoadHistoryAsync();
    }

    private async void OnMergeHistory_Click(object sender, RoutedEventArgs e)
    {
        await MyLibraryService.MergeLibraryAsync();
        await LoadHistoryAsync();
    }

    private void OnDiagnosticTool_Click(object sender, RoutedEventArgs e)
    {
        var window = new UI.Diagnostic.DiagnosticToolWindow(GetBaseWindow());
        // The modal task is discarded, so the handler returns while the diagnostic window is still
        // open.
        _ = window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
    }
}
