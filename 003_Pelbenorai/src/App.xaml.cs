/*
 * Bootstraps the WinUI app: it wires logging and exception hooks, keeps one primary process that
 * receives later launches, and builds an app-wide service container from JSON settings files
 * before it creates the main window, tray menu and hotkeys. Per-user services live in a second
 * container built by InitializeUserContextAsync after sign-in; GetService and TryGetService check
 * that one first, then the base container. License timestamp events that arrive before that
 * container exists are parked under _initializeLock and replayed once it is built. Replaced user
 * containers are kept in a list and disposed at process exit.
 */
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using DevWinUI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Win32.SafeHandles;
using NLog;
using NLog.Extensions.Logging;
using QuanoDex;
using TelnoVio;
using WinAppTools.Extensions;
using WinAppTools.HotKey;
using WinAppTools.HotKey.WindowKey;
using WinAppTools.MultiLanguage;
using WinUIEx;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Services;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Services;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Services.LocalAi;
using Pelbenor.ai.Core.Services.LocalAsr;
using Pelbenor.ai.Core.Services.MeetingDetection;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Settings;
using Pelbenor.ai;
using Windows.System;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.utils;
using com.dormetro.windows.license.enums;
using Application = Microsoft.UI.Xaml.Application;
using LogLevel = NLog.LogLevel;

namespace Pelbenor.ai
{
    /// <summary>
    /// 資料夾結構
    ///
    /// {userFolder} => UserWorkSpaceFolder: 存放用戶 Library 數據的路徑
    ///  - 使用一個 static property 來管理多用戶的工作空間目錄
    ///    - Library
    ///      => _libraryFolderPath = Path.Combine({userFolder}, "Library")
    ///      => _recentFolder = Path.Combine({userFolder}, "Recent")
    ///      => _cloudTranslatedLibraryFilePath: Path.Combine({userFolder}, "library_ai_translation.json")
    ///      => _cloudChattedLibraryFilePath: Path.Combine({userFolder}, "library_ai_chat.json")
    ///      => Platform.Windows 平台的使用者資料夾 PlatformUserWorkSpaceFolder: $"{LocalApplicationData}\\DORMETRO\\VocalAssistant",
    ///
    /// {baseFolder} => PlatformUserWorkSpaceFolder
    /// - {baseFolder}\Localization => LocalizationFolder
    /// - {baseFolder}\plugins => PluginFolder
    /// - {baseFolder}\plugins\OBS_STUDIO_SDK
    /// - {baseFolder}\plugins\OBS_STUDIO_SDK\auth => AuthFolder
    /// - {baseFolder}\plugins\OBS_STUDIO_SDK\logs => obs log
    /// - {baseFolder}\LogFiles => LogFolder
    ///
    /// {appFolder} 執行檔目錄
    /// - {appFolder}\Assets 應用程式資產目錄，包含音效、影像等資源
    /// - {appFolder}\Assets\Audios 使用者提示音效目錄
    ///
    /// </summary>
    public partial class App : Application
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        #region ProperityProvider

        /// <summary>
        /// 取得應用程式啟動時間
        /// </summary>
        public static DateTime AppStartTime { get; private set; }

        /// <summary>
        /// Runs before OnLaunched. The logDir value goes into NLog's global diagnostics context
        /// before the first log call, so any target layout that refers to it already sees it on the
        /// banner write. The handlers are attached before InitializeComponent, so exceptions raised
        /// while XAML resources load are logged too.
        /// </summary>
        public App()
        {
            AppStartTime = DateTime.Now;
            GlobalDiagnosticsContext.Set("logDir", PathHelper.LoggerFolder);
            // The banner prints the start time converted to UTC, while AppStartTime itself keeps
            // local time; for example, a local start of 09:00 at UTC+8 is logged as 01:00.
            var startLabel = $"==================== {AppStartTime.ToUniversalTime():yyyy-MM-dd HH:mm:ss} ====================";
            Logger.Log(NLog.LogLevel.Info, startLabel);
            Logger.Log(NLog.LogLevel.Info, "Application Start");

            // 確保應用程式結束時釋放服務資源
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;
            // This is the XAML Application event. App_UnhandledException marks it handled, so
            // UI-thread exceptions raised through it are logged and shown instead of ending the
            // process.
            UnhandledException += App_UnhandledException;
            this.InitializeComponent();
            // Called after InitializeComponent, so the storage swap for unpackaged runs is in
            // place before OnLaunched constructs MainWindow.
            WinUIExPersistenceSolution();
        }

        /// <summary>
        /// 全域服務容器（優先使用 user，否則 base）
        /// </summary>
        private static IServiceProvider ServiceProvider
        {
            // Throws until OnLaunched has stored the base container. After that it prefers the
            // user container, so between a logout and the next sign-in it returns the base one.
            get
            {
                if (_baseServiceProvider == null)
                    throw new InvalidOperationException("Base ServiceProvider has not been initialized");
                return _userServiceProvider ?? _baseServiceProvider;
            }
        }

        /// <summary>
        /// Holds the app-wide singletons; assigned once in OnLaunched and disposed in
        /// CurrentDomain_ProcessExit.
        /// </summary>
        private static IServiceProvider? _baseServiceProvider = null;
        /// <summary>
        /// Replaced by InitializeUserContextAsync and cleared by ResetUserContext, both under
        /// _initializeLock; the old instance goes to _retiredUserProviders instead of being
        /// disposed at once.
        /// </summary>
        private static IServiceProvider? _userServiceProvider = null;

        /// <summary>
        /// 在使用者登入前會緩存可能因為收到 License Timestamp 更新，因為服務尚未初始化而無法同步
        /// </summary>
        private static long? _pendingSummaryTemplatesTimestamp = null;
        /// <summary>
        /// Parking slot for the statistics file, like the summary-template one above.
        /// InitializeUserContextAsync replays it only when the license carries no quota info of its
        /// own.
        /// </summary>
        private static long? _pendingVisualSummaryStatisticsTimestamp = null;

        /// <summary>
        /// Set in OnLaunched; when it is not the current process, launch arguments are forwarded to
        /// it and this process ends.
        /// </summary>
        private static AppInstance? _mainAppInstance = null;

        // 若 OnLaunched 完成前收到第二次啟動請求，先標記待辦、不要呼叫尚未建立的 MainWindow
        private static readonly object _activationLock = new();
        /// <summary>
        /// Set by OnAppInstanceActivated when a redirected launch arrives before MainWindow exists.
        /// OnLaunched reads and clears it under _activationLock after activating the window.
        /// </summary>
        private static bool _pendingActivation = false;

        /// <summary>
        /// 所有與 DI 相關的服務初始化都在這裡開始設定
        /// 流程：先初始化全域的配置，如 library.json 等等，之後透過 InitializeUserContextAsync 來初始化 User 的專屬服務
        /// </summary>
        /// <returns></returns>
        private static async Task<IServiceProvider> ConfigureServicesAsync()
        {
            // Completes synchronously; only the packaged first-run branch below actually awaits
            // anything.
            await Task.CompletedTask;
            var allServices = new ServiceCollection();
            // Any exception inside this block is logged and swallowed, so the container is still
            // built from whatever was registered before the failure. The check after
            // BuildServiceProvider turns a missing ResourceProvider or LanguageHelper into a hard
            // error.
            try
            {
                // Logging
                allServices.AddLogging(builder => builder.ClearProviders().AddNLog());

                // 本機設定檔（for offline / fallback）
                var runtimeFilePath = Path.Combine(PathHelper.VocalAssistantOutputFolder, RuntimeSettings.DefaultFileName);
                // An existing runtime file is loaded; otherwise a fresh default is created that
                // carries the expected path in FileName.
                var runtimeSettings = File.Exists(runtimeFilePath)
                    ? JsonSettingsSafe.LoadOrDefault<RuntimeSettings>(runtimeFilePath)
                    : new RuntimeSettings { FileName = runtimeFilePath };
                allServices.AddSingleton(typeof(RuntimeSettings), runtimeSettings);
                // Each settings object is loaded once and registered as a ready-made instance, so
                // every consumer gets the same object and sees in-memory changes made by the
                // others.
                var autoExportFileSettings = JsonSettingsSafe.LoadOrDefault<AutoExportFileSettings>(
                    Path.Combine(PathHelper.VocalAssistantOutputFolder, "AutoExportFileSettings.json"));
                allServices.AddSingleton(typeof(AutoExportFileSettings), autoExportFileSettings);
                var customTranslationServiceSettings = JsonSettingsSafe.LoadOrDefault<CustomTranslationServiceSettings>(
                    Path.Combine(PathHelper.VocalAssistantOutputFolder, "CustomTranslationServiceSettings.json"));
                allServices.AddSingleton(typeof(CustomTranslationServiceSettings), customTranslationServiceSettings);
                var developerSettings = JsonSettingsSafe.LoadOrDefault<DeveloperSettings>(
                    Path.Combine(PathHelper.VocalAssistantOutputFolder, "DeveloperSettings.json"));
                allServices.AddSingleton(typeof(DeveloperSettings), developerSettings);

                // App 全域設定（在 Packaged 模式下使用當前 User 的隔離配置）
                string appSettingsPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, "AppSettings.json");
                string subtitlesWindowSettingsPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, "SubtitlesWindowSettings.json");

                AppSettings appSettings;
                // Two sources: the JSON file is used when it already exists or when the app runs
                // unpackaged. Otherwise (packaged, no file yet) the values are copied from the
                // older local-settings services and written to the JSON file, so later packaged
                // launches take the first branch.
                if (File.Exists(appSettingsPath) || !PackageHelper.IsAppPackaged())
                {
                    appSettings = JsonSettingsSafe.LoadOrDefault<AppSettings>(appSettingsPath);
                    allServices.AddSingleton(typeof(AppSettings), appSettings);

                    var subtitlesWindowSettings = JsonSettingsSafe.LoadOrDefault<SubtitlesWindowSettings>(subtitlesWindowSettingsPath);
                    // Called before registration, so any correction it makes applies to the
                    // instance every consumer receives.
                    subtitlesWindowSettings.FixOutofRangeSettings();
                    allServices.AddSingleton(typeof(SubtitlesWindowSettings), subtitlesWindowSettings);
                }
                else
                {
                    var fileService = new FileService();
                    var localSettingsService = new LocalSettingsService(fileService);
                    var themeSelectorService = new ThemeSelectorService(localSettingsService);
                    // Both services are awaited through InitializeAsync before their properties
                    // are copied into the new settings objects below.
                    await themeSelectorService.InitializeAsync();
                    var preferredSettingsService = new PreferredSettingsService(localSettingsService);
                    await preferredSettingsService.InitializeAsync();

                    // Copies each stored preference into a new AppSettings; a null
                    // priority-language list becomes an empty List rather than null.
                    appSettings = new AppSettings
                    {
                        QuickStartGuideHadSeen = preferredSettingsService.QuickStartGuideHadSeen,
                        UiLanguage = preferredSettingsService.UiLanguage,
                        ContentFontSize = preferredSettingsService.ContentFontSize,
                        PriorityLanguage = (preferredSettingsService.PriorityLanguage ?? []).ToList(),
                        AiModel = preferredSettingsService.AiModel,
                        AiChatSpokenLanguage = preferredSettingsService.AiChatSpokenLanguage,
                        AiTranslateSpokenLanguage1 = preferredSettingsService.AiTranslateSpokenLanguage1,
                        AiTranslateSpokenLanguage2 = preferredSettingsService.AiTranslateSpokenLanguage2,
                        MicrophoneName = preferredSettingsService.MicrophoneName,
                        VoiceGender = preferredSettingsService.VoiceGender,
                        Theme = themeSelectorService.Theme,
                    };
                    // Saved at once, so the file exists on the next launch and this migration
                    // branch is not taken again.
                    Nucs.JsonSettings.JsonSettings.Save<AppSettings>(appSettings, appSettingsPath);
                    allServices.AddSingleton(typeof(AppSettings), appSettings);

                    var subtitlesWindowSettings = new SubtitlesWindowSettings
                    {
                        TextFontSize = preferredSettingsService.SubtitlesWindowTextFontSize,
                        BackgroundOpacityValue = preferredSettingsService.SubtitlesWindowBackgroundOpacityValue,
                        OriginalTextBrush = preferredSettingsService.SubtitlesWindowOriginalTextBrush,
                        TranslationTextBrush = preferredSettingsService.SubtitlesWindowTranslationTextBrush,
                    };
                    subtitlesWindowSettings.FixOutofRangeSettings();
                    Nucs.JsonSettings.JsonSettings.Save<SubtitlesWindowSettings>(subtitlesWindowSettings, subtitlesWindowSettingsPath);
                    allServices.AddSingleton(typeof(SubtitlesWindowSettings), subtitlesWindowSettings);
                }
                // Both endpoints come from AppSettings and are pushed into static API helpers
                // here, so they take effect for calls made from this point on.
                com.dormetro.windows.suncake.utils.API.SetProductionUrl(appSettings.CloudTranslationApiUrl);
                Api.CustomApiDomain = appSettings.LicensePortalDomain;

                // DORMETRO Stone signaling（單例服務，獨立於 UserContext）
                var dormetroStone = new DormetroStone();
                allServices.AddSingleton(typeof(DormetroStone), dormetroStone);

                // Language helper（Localization）
                var languageHelper = LocalizationHelperBase.CreateInstance<LanguageHelper>("");
                allServices.AddSingleton(typeof(LanguageHelper), languageHelper);
                // The same LanguageHelper instance becomes the ResourceProvider's Locale, so both
                // registrations share one localization object.
                var resourceProvider = new ResourceProvider("", "", "", "", ElementTheme.Light)
                {
                    Locale = languageHelper,
                };
                allServices.AddSingleton(typeof(ResourceProvider), resourceProvider);

                // 單例服務（非 User Scoped）
                var wordsetsTimestamp = JsonSettingsSafe.LoadOrDefault<WordsetsTimestamp>(
                    Path.Combine(PathHelper.VocalAssistantOutputFolder, "WordsetsTimestamp.json"));
                allServices.AddSingleton(typeof(WordsetsTimestamp), wordsetsTimestamp);
                // Created directly instead of by the container, so the license event handler below
                // can capture it; the container hands out this same object.
                var wordSetService = new WordSetService();
                allServices.AddSingleton(typeof(IWordSetService), wordSetService);

                // LicenseManager 需要先創建以取得 SessionCacheBaseDirectory
                var licenseMode = LicenseModeEnum.Personal;
                // Built eagerly because its events are subscribed right here and the lambdas
                // capture it; it is registered only after the handlers are attached.
                var licenseManager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT, "VOCAL Assistant", licenseMode);
                // Word-set updates go straight to the base-scoped service, and a null NewValue is
                // ignored. The handler is async, so the event raiser does not wait for the sync to
                // finish.
                licenseManager.OnWordSetsTimestampDidUpdate += async (sender, e) =>
                {
                    if (e.NewValue.HasValue)
                    {
                        await wordSetService.SyncWordSets(e.NewValue.Value);
                    }
                };
                // Each file entry is routed by name. Entries without a new value, and names other
                // than the two below, are skipped. Both targets are user-scoped, so each case
                // either syncs the live user service or, when no user container exists yet, parks
                // the timestamp for InitializeUserContextAsync to replay.
                licenseManager.OnFilesTimestampDidUpdate += async (sender, e) =>
                {
                    if (e.Files == null) return;

                    foreach (var file in e.Files)
                    {
                        if (!file.NewValue.HasValue) continue;

                        switch (file.FileName)
                        {
                            case "SummaryTemplates.vst":
                                // Looks only in the user container; while that container is null
                                // the pattern match fails and the else branch parks the value.
                                if (_userServiceProvider?.GetService(typeof(ISummaryTemplateService)) is ISummaryTemplateService summaryTemplateSyncService)
                                {
                                    await summaryTemplateSyncService.SyncAsync(file.NewValue.Value);
                                }
                                else
                                {
                                    // Only the latest timestamp is kept. For example, updates 100
                                    // and then 120 before sign-in leave 120 to be replayed.
                                    lock (_initializeLock)
                                    {
                                        _pendingSummaryTemplatesTimestamp = file.NewValue.Value;
                                    }
                                }
                                break;

                            case "VisualSummary.statistics":
                                // When a user container exists but the license carries quota info,
                                // the sync is skipped and the timestamp is dropped, not parked.
                                // Parking happens only when there is no user container.
                                if (_userServiceProvider?.GetService(typeof(VisualSummaryStatisticsService)) is VisualSummaryStatisticsService visualSummaryRefreshService)
                                {
                                    // 有效的組織 License quota 由中央端決定，不覆蓋記憶體中的配額數值
                                    if (licenseManager.VisualSummaryQuotaInfo == null)
                                    {
                                        await visualSummaryRefreshService.SyncAsync(file.NewValue.Value);
                                    }
                                }
                                else
                                {
                                    lock (_initializeLock)
                                    {
                                        _pendingVisualSummaryStatisticsTimestamp = file.NewValue.Value;
                                    }
                                }
                                break;
                        }
                    }
                };
                // Every message from the license manager is logged at Error level, whatever its
                // content.
                licenseManager.OnLogMessage += (sender, message) => Logger.Log(LogLevel.Error, message);
                allServices.AddSingleton(typeof(LicenseManager), licenseManager);

                // 登入流程協調服務（單例）：此處只做 DI 注入
                allServices.AddSingleton<IAccountSessionQuery>(serviceProvider => new AccountSessionQuery(
                    licenseManager,
                    serviceProvider.GetRequiredService<ExperimentalFeatureService>()));
                // These coordinators are base-container singletons. Factory registrations resolve
                // their dependencies only on first request, so services registered later in this
                // method, such as ExperimentalFeatureService and IWindowBehaviorService, are still
                // available to them.
                allServices.AddSingleton<IAccountSwitchCoordinator>(new AccountSwitchCoordinator(licenseManager));
                allServices.AddSingleton<IServiceKeyProvisioner>(serviceProvider => new ServiceKeyProvisioner(
                    licenseManager,
                    serviceProvider.GetRequiredService<DormetroStone>()));
                // The last argument is a delegate, so the coordinator reads IsExiting at the
                // moment it needs it rather than a copy taken now.
                allServices.AddSingleton<ISignInFlowCoordinator>(serviceProvider => new SignInFlowCoordinator(
                    licenseManager,
                    serviceProvider.GetRequiredService<PelbenorPlanEngine>(),
                    serviceProvider.GetRequiredService<IWindowBehaviorService>(),
                    serviceProvider.GetRequiredService<IServiceKeyProvisioner>(),
                    serviceProvider.GetRequiredService<IWordSetService>(),
                    () => IsExiting));

                allServices.AddSingleton<PelbenorPlanEngine>(serviceProvider => new PelbenorPlanEngine());
                allServices.AddSingleton<FacilityLogger>();

                // TelnoVio（單例，因為是靜態資料）
                var pelbenorPromptCollection = PelbenorPromptCollection.GetInstance();
                allServices.AddSingleton(typeof(PelbenorPromptCollection), pelbenorPromptCollection);

                // GlossaryHelper（單例）
                var glossaryHelper = new GlossaryHelper();
                allServices.AddSingleton(typeof(GlossaryHelper), glossaryHelper);

                // VisualizeTaskManager（單例）
                allServices.AddSingleton(typeof(VisualizeTaskManager), new VisualizeTaskManager());

                // AutoUpdateHelper（單例）
                var autoUpdateHelper = new AutoUpdateHelper(PathHelper.UserLocalDataFolder, appSettings);
                // Receives the same AppSettings object registered above, so changes made through
                // either reference are visible to both.
                allServices.AddSingleton(typeof(AutoUpdateHelper), autoUpdateHelper);

                // WindowBehaviorService（單例，系統級）
                var windowBehaviorService = new WindowBehaviorService();
                allServices.AddSingleton(typeof(IWindowBehaviorService), windowBehaviorService);

                // StartupSettingService（單例，系統級 – 管理開機自啟）
                var startupSettingService = new StartupSettingService();
                allServices.AddSingleton(typeof(IStartupSettingService), startupSettingService);

                // MeetingDetectorService（單例，系統級）
                allServices.AddSingleton(typeof(IMeetingDetectorService), new MeetingDetectorService());

                // Local ASR 服務（單例，系統級）
                allServices.AddSingleton<LocalAsrEngineProvider>(serviceProvider => new LocalAsrEngineProvider());

                // Local AI Model 服務（單例，系統級）
                allServices.AddSingleton<LocalAiModelService>(serviceProvider => new LocalAiModelService());

                // ReleaseNoteService（單例 – 更新後顯示版更內容）
                allServices.AddSingleton(typeof(IReleaseNoteService), new ReleaseNoteService(appSettings));

                // 逐字稿修訂服務（單例）
                allServices.AddSingleton(typeof(ITranscriptEditService), new TranscriptEditService());
                allServices.AddSingleton(typeof(Core.Services.ExperimentalFeatureService), new Core.Services.ExperimentalFeatureService());
                // Registered by type, so the container constructs it on first request and can
                // inject only services from this base container, never from the user container.
                allServices.AddSingleton<UI.FeaturePages.DownstreamManagementViewModel>();
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.Error, $"ConfigureServices Exception: {e}");
                LogException(e);
            }

            // Built even after a caught failure, so a partial set of registrations still yields a
            // container.
            var provider = allServices.BuildServiceProvider();

            // 必要服務註冊檢查：ResourceProvider / LanguageHelper 任何一個是 null，XAML resources 就無法 merge
            // 與其讓 OnLaunched 拿到 null，不如在這裡 fail fast 並丟出真正的例外訊息
            if (provider.GetService(typeof(ResourceProvider)) == null ||
                provider.GetService(typeof(LanguageHelper)) == null)
            {
                // Fail fast: OnLaunched resolves LanguageHelper right after this, and the XAML
                // resources depend on both services.
                throw new InvalidOperationException(
                    "ConfigureServices 未能註冊必要服務（ResourceProvider/LanguageHelper），請查看先前的 'ConfigureServices Exception' 記錄以取得真正原因。");
            }

            return provider;
        }

        /// <summary>
        /// 重置 Userservice，用於登出流程
        /// </summary>
        public static void ResetUserContext()
        {
            // 取消進行中的使用者背景操作（上傳等），讓長循環提早結束
            IServiceProvider? previousProvider;
            // After this lock, GetService falls back to the base container. User-scoped services
            // such as LibraryService then throw from GetService, and return null from
            // TryGetService, until the next InitializeUserContextAsync.
            lock (_initializeLock)
            {
                // The source is cancelled but not replaced here. InitializeUserContextAsync swaps
                // in a fresh one, so UserContextCancellationToken stays cancelled between logout
                // and the next sign-in.
                _userContextCts.Cancel();

                // 退休先前的 UserServiceProvider，由 ProcessExit 處理最終釋放
                previousProvider = _userServiceProvider;
                _userServiceProvider = null;
                _isUserContextInitialized = false;
                _currentUserId = string.Empty;

                // 清除舊使用者的待處理時間戳，防止在新使用者登入後執行過期的 SyncAsync
                _pendingSummaryTemplatesTimestamp = null;
                _pendingVisualSummaryStatisticsTimestamp = null;

                if (previousProvider != null)
                {
                    _retiredUserProviders.Add(previousProvider);
                }
            }

            // Disposal runs outside the lock, so a slow Dispose does not hold up other lock users.
            // Only the two batch services are stopped now; the rest of the container waits for
            // process exit.
            DisposeBackgroundService(previousProvider, typeof(IFileTranscriptionBatchService));
            DisposeBackgroundService(previousProvider, typeof(IVisualSummaryBatchService));
        }

        /// <summary>
        /// 釋放使用者容器內已被物件化的背景服務（停止定時器並中斷正在進行的重試）。
        /// 若該服務尚未被存取過（lazy），此處不主動建構以免憑空啟動定時器。
        /// </summary>
        private static void DisposeBackgroundService(IServiceProvider? provider, Type serviceType)
        {
            // In the user container both batch services are registered as ready-made instances, so
            // GetService returns those existing objects. A null provider, or a service that is not
            // IDisposable, makes this a no-op, and exceptions from Dispose are logged, not
            // rethrown.
            try
            {
                (provider?.GetService(serviceType) as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Error, $"登出釋放背景服務 {serviceType.Name} 時發生錯誤: {ex}");
            }
        }

        /// <summary>
        /// 初始化使用者上下文（Split Container）
        /// </summary>
        /// <param name="licenseMode">授權模式，用於決定資料夾命名格式</param>
        public static async Task InitializeUserContextAsync(LicenseModeEnum licenseMode, string userId)
        {
            await Task.CompletedTask;

            // Blank ids are rejected before any state changes.
            if (string.IsNullOrWhiteSpace(userId))
                throw new ArgumentException("User ID cannot be null or empty", nameof(userId));

            lock (_initializeLock)
            {
                // The rebuild is skipped only when the flag is set and the id matches. After
                // ResetUserContext the flag is false, so even the same user gets a fresh
                // container.
                if (_isUserContextInitialized && _currentUserId == userId)
                {
                    Logger.Log(LogLevel.Info, $"使用者上下文已初始化（使用者: {userId}），跳過重複初始化");
                    return;
                }
            }

            try
            {
                // 以全新 token 取代使用者範圍
                var oldUserCts = _userContextCts;
                // The new token source is installed before the old one is disposed, so reads of
                // the field after the swap get the new source. If logout ran first, the old one
                // was already cancelled by ResetUserContext.
                _userContextCts = new CancellationTokenSource();
                oldUserCts.Dispose();

                // The order matters: folder mode first, then the migration check, then the user
                // id, and only then the migration, which moves files into a subfolder named after
                // the user.
                PathHelper.SetUserFolderMode(licenseMode);

                // 在設置使用者 ID 之前檢查是否需要遷移舊版資料
                bool needsMigration = ShouldMigrateLegacyData();

                // 設置當前使用者 ID
                PathHelper.SetCurrentUser(userId);

                // 若需要遷移，將舊版資料移至多使用者架構
                if (needsMigration)
                {
                    MigrateLegacyDataToMultiUserArchitecture(userId);
                }

                // Every user-scoped service below is created eagerly and registered as an
                // instance; the container only hands them out.
                var userServices = new ServiceCollection();

                // Library Service（當前使用者的書櫃）
                var libraryService = new LibraryService();
                userServices.AddSingleton(typeof(LibraryService), libraryService);

                // SummaryTemplates 同步標記
                var summaryTemplatesTimestamp = JsonSettingsSafe.LoadOrDefault<SummaryTemplatesTimestamp>(
                    Path.Combine(PathHelper.UserOutputFolder, "SummaryTemplatesTimestamp.json"));
                userServices.AddSingleton(typeof(SummaryTemplatesTimestamp), summaryTemplatesTimestamp);

                // VisualSummaryStatistics（當前使用者的配額與統計）
                string visualSummaryStatisticsDirectory = Path.Combine(PathHelper.UserOutputFolder, "VisualSummaryStatistics");
                // The directory is created first so the statistics file has a folder to be written
                // into; LoadOrDefault reads from inside it.
                if (!Directory.Exists(visualSummaryStatisticsDirectory))
                    Directory.CreateDirectory(visualSummaryStatisticsDirectory);
                var visualSummaryStatistics = JsonSettingsSafe
                    .LoadOrDefault<VisualSummaryStatistics>(Path.Combine(visualSummaryStatisticsDirectory, "statistics.json"));
                userServices.AddSingleton(typeof(VisualSummaryStatistics), visualSummaryStatistics);
                // The service wraps the same statistics instance that was registered just above.
                var visualSummaryStatisticsService = new VisualSummaryStatisticsService(visualSummaryStatistics);
                userServices.AddSingleton(typeof(VisualSummaryStatisticsService), visualSummaryStatisticsService);

                // SummaryTemplateService（專屬於使用者）
                var summaryTemplateService = new SummaryTemplateService(summaryTemplatesTimestamp);
                // System templates load before user templates, and both finish before the service
                // becomes reachable through the container.
                await summaryTemplateService.LoadSystemTemplatesAsync();
                await summaryTemplateService.LoadUserTemplatesAsync();
                userServices.AddSingleton(typeof(ISummaryTemplateService), summaryTemplateService);

                // AutoTitleSummaryService（User Scoped，需要在切換帳號時重建）
                userServices.AddSingleton(typeof(IAutoTitleSummaryService), new AutoTitleSummaryService());

                // AutoExportCoordinator（User Scoped，與 AutoTitleSummaryService 一起在切換帳號時重建）
                userServices.AddSingleton(typeof(IAutoExportCoordinator), new AutoExportCoordinator());

                // BatchService（User Scoped，需要在每次切換帳號時重建）
                userServices.AddSingleton(typeof(IVisualSummaryBatchService), new VisualSummaryBatchService());
                // Both batch services exist as soon as the container does, which is why
                // DisposeBackgroundService finds real instances to stop on logout.
                userServices.AddSingleton(typeof(IFileTranscriptionBatchService), new FileTranscriptionBatchService());

                // 建立使用者專屬服務提供者
                IServiceProvider? replacedProvider;
                // The container is swapped under the lock. A previous one, left by an account
                // switch without logout, is retired and its batch services are stopped, as in
                // ResetUserContext.
                lock (_initializeLock)
                {
                    replacedProvider = _userServiceProvider;
                    _userServiceProvider = userServices.BuildServiceProvider();
                    if (replacedProvider != null)
                    {
                        _retiredUserProviders.Add(replacedProvider);
                    }
                }
                DisposeBackgroundService(replacedProvider, typeof(IFileTranscriptionBatchService));
                DisposeBackgroundService(replacedProvider, typeof(IVisualSummaryBatchService));

                // 初始化期間收到的 SummaryTemplates timestamp 同步新的使用者範圍服務
                long? pendingTimestamp;
                // The parked value is read and cleared under the lock, then synced outside it. A
                // timestamp that arrives after the container swap goes straight to the live
                // service through the license handler instead.
                lock (_initializeLock)
                {
                    pendingTimestamp = _pendingSummaryTemplatesTimestamp;
                    _pendingSummaryTemplatesTimestamp = null;
                }
                if (pendingTimestamp.HasValue)
                {
                    await summaryTemplateService.SyncAsync(pendingTimestamp.Value);
                }

                // 初始化期間收到的 VisualSummaryStatistics timestamp 同步配額。
                // 若有效 License 已指定 quota（VisualSummaryQuotaInfo 非 null），遠端值不可覆蓋中央配額
                long? pendingStatisticsTimestamp;
                lock (_initializeLock)
                {
                    pendingStatisticsTimestamp = _pendingVisualSummaryStatisticsTimestamp;
                    _pendingVisualSummaryStatisticsTimestamp = null;
                }
                // GetService checks the new user container and then the base container for
                // LicenseManager. When the license has quota info, the parked value is discarded
                // without syncing.
                if (pendingStatisticsTimestamp.HasValue && GetService<LicenseManager>()?.VisualSummaryQuotaInfo == null)
                {
                    await visualSummaryStatisticsService.SyncAsync(pendingStatisticsTimestamp.Value);
                }

                // 原子性設置初始化標記與使用者 ID
                lock (_initializeLock)
                {
                    // Set only after the container, the template loads and the replays have
                    // finished; if anything above throws, the flag stays false and the next call
                    // rebuilds.
                    _isUserContextInitialized = true;
                    _currentUserId = userId;
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.Error, $"InitializeUserContextAsync Exception: {e}");
                LogException(e);
                // Rethrown after logging. Changes already made above, such as the new token
                // source, folder mode and current user, stay in place.
                throw;  // 重新抛出异常，让调用者知道初始化失败
            }
        }

        /// <summary>
        /// Null until OnLaunched constructs it; OnAppInstanceActivated, BringMainWindowToForeground
        /// and ExitApplication each check for that.
        /// </summary>
        public static MainWindow MainWindow { get; private set; }

        /// <summary>
        /// 應用程式是否正在關閉
        /// </summary>
        public static bool IsExiting { get; private set; }

        /// <summary>
        /// The flag only ever moves from false to true; nothing shown resets it.
        /// </summary>
        internal static void MarkExiting() => IsExiting = true;

        /// <summary>
        /// 應用程式結束：透過主視窗的 ExitApp 關閉，然後離開。
        /// </summary>
        public static void ExitApplication()
        {
            // Three paths: with no window the app exits directly; off the UI thread the call
            // re-queues itself on the window's dispatcher; on the UI thread it asks the window to
            // exit and then ends the app only if the exit flag was set meanwhile.
            var window = MainWindow;
            if (window == null)
            {
                Application.Current?.Exit();
                return;
            }
            var queue = window.DispatcherQueue;
            if (queue != null && !queue.HasThreadAccess)
            {
                queue.TryEnqueue(ExitApplication);
                return;
            }
            // Repeated requests, for example from the tray and from session end, do nothing once
            // an exit is under way.
            if (IsExiting) return;
            try
            {
                window.ExitApp();
            }
            catch (Exception e)
            {
                LogException(e, "ExitApplication");
            }
            // 只有已標記結束時才呼叫 Application.Exit
            if (!IsExiting) return;
            // When ExitApp leaves IsExiting false, the method has already returned above and the
            // process keeps running.
            try
            {
                Application.Current?.Exit();
            }
            catch (Exception ex)
            {
                LogException(ex, "ExitApplication");
            }
        }

        /// <summary>
        /// MainWindow & Subtitles 共用的 ViewModel，確保兩個 Page 綁定到相同的 ViewModel
        /// </summary>
        public static SubtitlesPageViewModel SharedSubtitlesPageViewModel { get; private set; }
        /// <summary>
        /// MainWindow & Plan 共用的的 PelbenorPlanViewModel
        /// </summary>
        public static PelbenorPlanViewModel SharedPelbenorPlanViewModel { get; private set; }

        #endregion

        #region SettingsWindow

        /// <summary>
        /// Non-null only while the modal settings window is showing; the finally block in
        /// OpenSettingsWindowAsync resets it when the modal ends.
        /// </summary>
        private static SettingsWindow? _settingsWindow = null;

        /// <summary>
        /// 打開 SettingsWindow（只允許同時存在一個 window 實例）
        /// </summary>
        public static async Task OpenSettingsWindowAsync(BaseWindow parentWindow)
        {
            if (_settingsWindow != null)
            {
                _settingsWindow.BringToFront();
                return;
            }
            // The overlay is shown before the modal and hidden in finally, so it is removed even
            // when showing the window throws. It always targets MainWindow, whatever parentWindow
            // is passed.
            MainWindow.ShowWindowOverlay();
            try
            {
                _settingsWindow = new SettingsWindow(parentWindow);
                await _settingsWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            }
            finally
            {
                _settingsWindow = null;
                MainWindow.HideWindowOverlay();
            }
        }

        /// <summary>
        /// 關閉已開啟的設定視窗
        /// </summary>
        public static void CloseSettingsWindowIfOpen()
        {
            // Does nothing when no settings window is open.
            _settingsWindow?.Close();
        }
        #endregion

        /// <summary>
        /// Created by InitHotKey for the first window it is given; later calls reuse that manager
        /// even if a different window is passed.
        /// </summary>
        private WindowHotkeyManager hotkeyManager;
        /// <summary>
        /// Single-instance trackers; each is cleared by its window's Closed handler so the next
        /// open call creates a new window.
        /// </summary>
        private static ChannelLevelMonitorWindow? MyChannelLevelMonitorWindow = null;
        private static DeveloperWindow? MyDeveloperWindow = null;

        /// <summary>
        /// As async void, this is not awaited by the framework, so a redirected launch can arrive
        /// before MainWindow is set; OnAppInstanceActivated handles that case by parking the
        /// request.
        /// </summary>
        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            // The first process to register the fixed key becomes the primary; later processes
            // find it owned elsewhere and forward their activation to it.
            _mainAppInstance = AppInstance.FindOrRegisterForKey("Pelbenor.ai_MainApp");
            if (!_mainAppInstance.IsCurrent)
            {
                // 非主實例：將啟動參數轉給主實例後結束
                AppActivationArguments originalArgs = AppInstance.GetCurrent().GetActivatedEventArgs();
                await _mainAppInstance.RedirectActivationToAsync(originalArgs);
                // Kill ends the secondary right after its activation has been handed over, so it
                // never builds services or windows.
                Process.GetCurrentProcess().Kill();
                return;
            }
            else
            {
                // 主實例：後續啟動請求會以 Activated 事件交給這個實例
                _mainAppInstance.Activated += OnAppInstanceActivated;
            }

            Logger.Log(LogLevel.Info, "Application Event => OnLaunched");

            // 在所有基礎服務初始化之前先遷移套件內的舊資料
            MigrateDataFromPackageIfNeed();

            // The package data move runs before this, because ConfigureServicesAsync reads its
            // settings files from the output folder that data is moved into.
            _baseServiceProvider = await ConfigureServicesAsync();

            // The shared view models are created after the base container exists and before
            // MainWindow is constructed.
            SharedSubtitlesPageViewModel = new SubtitlesPageViewModel();
            SharedPelbenorPlanViewModel = new PelbenorPlanViewModel();
            // Awaited before InitAppSettings reads the language helper's culture list.
            await GetService<LanguageHelper>().BuildLanguageInfoPicker();

            InitAppSettings();

            base.OnLaunched(args);

            MainWindow = new MainWindow();
            // 當主視窗關閉時，釋放 VAC SafeFileHandle
            MainWindow.Closed += (_, _) => VacSafeFileHandle?.Dispose();
            // Activated can fire many times; the handler detaches itself on the first call, so
            // hotkeys are registered once.
            MainWindow.Activated += MainWindow_Activated;

            // SessionEnd（登出／關機）處理
            var windowBehaviorSvc = GetService<IWindowBehaviorService>();
            // One native window handle serves both session-end and tray setup. Each setup has its
            // own try/catch, so a failure in one stops neither the other nor the launch.
            var mainWindowHandle = WinRT.Interop.WindowNative.GetWindowHandle(MainWindow);
            try
            {
                // CanExitNow lets the session-end handler ask whether MainWindow has blocking
                // work; ExitNow goes through ExitApplication, so shutdown takes the same path as a
                // user exit.
                windowBehaviorSvc.InitializeSessionEndHandling(mainWindowHandle, new SessionEndActions
                {
                    CanExitNow = () => !MainWindow.HasBlockingWork(),
                    ExitNow = () => ExitApplication(),
                });
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Warn, $"InitializeSessionEndHandling 失敗: {ex}");
            }

            // 系統匣選單：各項動作在 UI 執行緒上執行，並導航至 MainWindowPage 對應功能
            var trayPage = MainWindow.MainPage;
            // Stays false when tray setup throws or reports failure. Later code uses it to decide
            // whether the window may be hidden and whether to subscribe to transcription state.
            var trayReady = false;
            try
            {
                // The menu model is supplied through a delegate, so it is produced whenever the
                // tray calls it rather than once here. Each tray action is queued onto the UI
                // thread through RunOnUiThread.
                trayReady = windowBehaviorSvc.InitializeSystemTray(
                    mainWindowHandle,
                    () => trayPage.GetTrayMenuModel(),
                    new TrayMenuActions
                    {
                        ShowMainWindow = () => RunOnUiThread(() =>
                        {
                            try { trayPage.ShowMainWindowFromTray(); }
                            catch (Exception ex) { LogException(ex); }
                        }),
                        SignIn = () => RunOnUiThread(() =>
                        {
                            try { trayPage.SignInFromTray(); }
                            catch (Exception ex) { LogException(ex); }
                        }),
                        SwitchAccount = () => RunOnUiThread(() =>
                        {
                            try { trayPage.SwitchAccountFromTray(); }
                            catch (Exception ex) { LogException(ex); }
                        }),
                        StartDefault = () => RunOnUiThread(() =>
                        {
                            // The main window is restored and brought to the foreground before the
                            // session starts, so the start happens with the window visible.
                            WindowHelper.RestoreAndForeground(MainWindow);
                            trayPage.StartDefaultFromTray();
                        }),
                        StartProfile = (int index) => RunOnUiThread(() =>
                        {
                            // The profile index comes from the tray menu and is passed to the page
                            // unchanged.
                            WindowHelper.RestoreAndForeground(MainWindow);
                            trayPage.StartPresetFromTray(index);
                        }),
                        ImportFile = () => RunOnUiThread(() =>
                        {
                            WindowHelper.RestoreAndForeground(MainWindow);
                            trayPage.ImportFileFromTray();
                        }),
                        OpenBackgroundTaskManager = () => RunOnUiThread(() =>
                        {
                            trayPage.ShowBackgroundTaskManagerFromTray();
                        }),
                        OpenModelManager = () => RunOnUiThread(() =>
                        {
                            trayPage.ShowModelManagerFromTray();
                        }),
                        OpenPreferences = () => RunOnUiThread(async () =>
                        {
                            // This async lambda becomes an async void Action, so this try/catch is
                            // what logs failures from OpenSettingsWindowAsync.
                            try
                            {
                                WindowHelper.RestoreAndForeground(MainWindow);
                                await OpenSettingsWindowAsync(MainWindow);
                            }
                            catch (Exception ex) { LogException(ex); }
                        }),
                        CheckUpdate = () => RunOnUiThread(() =>
                        {
                            WindowHelper.RestoreAndForeground(MainWindow);
                            trayPage.CheckUpdateFromTray();
                        }),
                        ExitApp = () => RunOnUiThread(() => ExitApplication()),
                    });
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Warn, $"InitializeSystemTray 失敗: {ex}");
            }

            // 系統匣準備完成後，才接上轉錄狀態變更訊息
            if (trayReady)
            {
                // Registered only when the tray exists, since the message only updates its
                // transcribing state; WeakReferenceMessenger holds the App recipient weakly.
                WeakReferenceMessenger.Default.Register<App, TranscriptionStateChangedMessage>(this, (r, m) => RunOnUiThread(() =>
                    windowBehaviorSvc.SetTranscribingState(m.Value)));
            }

            // 開機自啟初始化
            try { await GetService<IStartupSettingService>().InitializeAtStartupAsync(); }
            catch (Exception ex) { NLog.LogManager.GetCurrentClassLogger().Log(LogLevel.Warn, $"InitializeAtStartupAsync 失敗: {ex}"); }

            // 帶有 --minimized 或由開機自啟工作啟動時，最小化到系統匣
            bool startMinimized = Environment.GetCommandLineArgs().Any(a => a.Equals("--minimized", StringComparison.OrdinalIgnoreCase));
            // The command-line switch is checked first; only an MSIX launch without it asks
            // whether the startup task triggered the activation.
            if (!startMinimized && RuntimeHelper.IsMSIX)
            {
                startMinimized = IsLaunchedByStartupTask();
            }

            // Activate runs in both cases, so MainWindow is fully created before AppWindow.Hide is
            // called.
            MainWindow.Activate();
            if (startMinimized && trayReady)
            {
                MainWindow.AppWindow.Hide();
            }
            else if (startMinimized)
            {
                // 系統匣初始化失敗時不隱藏視窗，避免視窗失聯
                NLog.LogManager.GetCurrentClassLogger().Log(LogLevel.Warn, "系統匣初始化失敗，取消最小化啟動以避免視窗失聯");
            }

            // 若在 MainWindow 建構前已收到第二次啟動請求，現在才將視窗帶到前景
            bool deferredActivation;
            // Read and reset under the same lock OnAppInstanceActivated uses. A request is either
            // parked and seen here or, arriving later, handled directly because MainWindow is
            // already set.
            lock (_activationLock)
            {
                deferredActivation = _pendingActivation;
                _pendingActivation = false;
            }
            if (deferredActivation)
            {
                BringMainWindowToForeground();
            }
        }

        /// <summary>
        /// 收到其他實例的啟動請求：MainWindow 尚未建立時先標記待辦，否則帶到前景
        /// </summary>
        private void OnAppInstanceActivated(object sender, AppActivationArguments args)
        {
            // The null check and the flag set happen under the lock OnLaunched uses to read and
            // clear that flag.
            lock (_activationLock)
            {
                if (MainWindow == null)
                {
                    _pendingActivation = true;
                    return;
                }
            }
            BringMainWindowToForeground();
        }

        /// <summary>
        /// 將 MainWindow 帶回前景（在視窗的 dispatcher 上執行）
        /// </summary>
        private static void BringMainWindowToForeground()
        {
            var window = MainWindow;
            if (window == null)
            {
                return;
            }
            // The work is queued onto the window's dispatcher; the TryEnqueue result is not
            // checked, and exceptions inside are logged under this method's name.
            window.DispatcherQueue?.TryEnqueue(() =>
            {
                try
                {
                    window.MainPage.ShowMainWindowFromTray();
                }
                catch (Exception ex)
                {
                    LogException(ex, "BringMainWindowToForeground");
                }
            });
        }

        /// <summary>
        /// 此啟動是否由 Windows 開機自啟工作觸發
        /// </summary>
        private static bool IsLaunchedByStartupTask()
        {
            // Any failure while reading the activation arguments counts as not launched by the
            // startup task.
            try
            {
                var args = AppInstance.GetCurrent().GetActivatedEventArgs();
                return args?.Kind == ExtendedActivationKind.StartupTask;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 初始化 App 的語言設定
        /// </summary>
        private void InitAppSettings()
        {
            var languageHelper = GetService<LanguageHelper>();
            var appSettings = GetService<AppSettings>();

            // AI 的口說語言不跟隨 UI Language 而改變

            string preferUiLocale = appSettings.UiLanguage;
            // An empty UiLanguage means follow the system: the current UI culture is mapped to a
            // supported culture and its enum-member string stored back. The value is written to
            // appSettings but saved only in the first-run branch below.
            if (preferUiLocale == "")
            {
                // 跟隨 windows 系統顯示的 Language
                var validUiCulture = languageHelper.GetValidCulture(CultureInfo.CurrentUICulture);
                preferUiLocale = validUiCulture.ToEnumMemberAttrValue();
                appSettings.UiLanguage = preferUiLocale;
            }

            Tuple<LocaleCulture, LanguageInfo> cultureInfo;
            // First throws when nothing matches; the catch then takes the first entry whose enum
            // string starts with the system's two-letter language code, or entry 0 if none does.
            // For example, an unknown stored value with system language "de" picks the first entry
            // starting with "de", else UiLanguageInfos[0].
            try
            {
                cultureInfo = languageHelper.UiLanguageInfos
                                            .First(x => x.Item1.ToEnumMemberAttrValue().Equals(preferUiLocale) || x.Item2.Locale.Equals(preferUiLocale));
            }
            catch
            {
                cultureInfo = languageHelper.UiLanguageInfos.FirstOrDefault(x => x.Item1.ToEnumMemberAttrValue().StartsWith(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName), languageHelper.UiLanguageInfos[0]);
            }

            // On first run the spoken languages are seeded from the UI language. The second
            // translate language is en-US unless the first already is, then es-ES: if
            // GetSttLanguageInfo returns ja-JP the pair is ja-JP and en-US; if it returns en-US
            // the pair is en-US and es-ES.
            if (!appSettings.QuickStartGuideHadSeen)
            {
                var defaultSpokenLanguageInfo = languageHelper.GetSttLanguageInfo(preferUiLocale, "en-US");

                appSettings.AiTranslateSpokenLanguage1 = defaultSpokenLanguageInfo.Locale;
                appSettings.AiTranslateSpokenLanguage2 = defaultSpokenLanguageInfo.Locale != "en-US" ? "en-US" : "es-ES";
                // 只有快速入門的預設值，不是遷移
                appSettings.AiChatSpokenLanguage = defaultSpokenLanguageInfo.Locale;

                appSettings.Save();
            }
            // Uses the culture chosen above, which may differ from the stored string when the
            // fallback path was taken.
            languageHelper.SetCulture(cultureInfo.Item1); // 切換 UI 語言
        }

        /// <summary>
        /// MainWindow 啟動後一次性的快捷鍵註冊並釋放此事件，避免累積多個處理程序
        /// </summary>
        private void MainWindow_Activated(object sender, WindowActivatedEventArgs args)
        {
            MainWindow.Activated -= MainWindow_Activated;
            InitHotKey(MainWindow);
        }

        public void InitHotKey(Microsoft.UI.Xaml.Window tarWindow)
        {
            if (hotkeyManager == null)
            {
                hotkeyManager = new WindowHotkeyManager(tarWindow);
            }

            // Ctrl+D opens the developer window and Ctrl+Shift+L opens the channel level monitor;
            // each handler returns true after opening.
            hotkeyManager.AddOrReplace(CustomVirtualKey.D, VirtualKeyModifiers.Control, HotkeyOpenDeveloperWindow);
            hotkeyManager.AddOrReplace(CustomVirtualKey.L, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift, HotkeyOpenChannelLevelMonitor);
        }

        public void RemoveHotKey()
        {
            // Uses the same key and modifier pairs as InitHotKey and needs InitHotKey to have run
            // first, since hotkeyManager is created there.
            hotkeyManager.Remove(CustomVirtualKey.D, VirtualKeyModifiers.Control);
            hotkeyManager.Remove(CustomVirtualKey.L, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift);
        }

        private bool HotkeyOpenDeveloperWindow(CustomVirtualKey key, VirtualKeyModifiers modifiers, object extArgs)
        {
            OpenDeveloperWindow();
            return true;
        }

        private bool HotkeyOpenChannelLevelMonitor(CustomVirtualKey key, VirtualKeyModifiers modifiers, object extArgs)
        {
            OpenChannelLevelMonitor();
            return true;
        }

        /// <summary>
        /// 開啟頻道音量監看視窗（只允許一個實例）
        /// </summary>
        public static void OpenChannelLevelMonitor()
        {
            // A new window gets the main window's theme and a Closed hook; an existing one is
            // reactivated and raised instead.
            if (MyChannelLevelMonitorWindow == null)
            {
                var window = new ChannelLevelMonitorWindow();
                window.Closed += ChannelLevelMonitorWindow_Closed;
                // Needs MainWindow to exist, because its ActiveTheme is read here.
                window.SetRequestedTheme(MainWindow.ActiveTheme);
                window.Activate();

                window.BringToFront();

                MyChannelLevelMonitorWindow = window;
            }
            else
            {
                MyChannelLevelMonitorWindow.Activate();
                MyChannelLevelMonitorWindow.BringToFront();
            }
        }

        /// <summary>
        /// 關閉頻道音量監看視窗
        /// </summary>
        public static void CloseChannelLevelMonitor()
        {
            MyChannelLevelMonitorWindow?.Close();
        }

        private static void ChannelLevelMonitorWindow_Closed(object sender, WindowEventArgs args)
        {
            // The handler is detached and the field cleared only when the sender is a Window;
            // clearing it lets the next OpenChannelLevelMonitor call create a fresh window.
            var window = sender as Microsoft.UI.Xaml.Window;
            if (window != null)
            {
                window.Closed -= ChannelLevelMonitorWindow_Closed;
                MyChannelLevelMonitorWindow = null;
            }
        }

        /// <summary>
        /// 開啟開發者視窗（只允許一個實例）
        /// </summary>
        public static void OpenDeveloperWindow()
        {
            // Unlike the channel monitor, a second request while the window exists does nothing;
            // the window is not reactivated.
            if (MyDeveloperWindow == null)
            {
                var window = new DeveloperWindow();
                window.Closed += DeveloperWindow_Closed;
                window.SetRequestedTheme(MainWindow.ActiveTheme);
                window.Activate();

                window.BringToFront();
                MyDeveloperWindow = window;
            }
        }

        /// <summary>
        /// 翻新所有內部工具
        /// </summary>
        public static void UpdateDeveloperWindow()
        {
            // Does nothing when no developer window is open.
            if (MyDeveloperWindow != null)
                MyDeveloperWindow.UpdateContainer();
        }

        /// <summary>
        /// 強制開啟雲端翻譯按鈕
        /// </summary>
        public static bool IsDeveloperForceOpenCloudTranslation()
        {
            return false;
        }

        private static void DeveloperWindow_Closed(object sender, WindowEventArgs args)
        {
            var window = sender as Microsoft.UI.Xaml.Window;
            if (window != null)
            {
                window.Closed -= DeveloperWindow_Closed;
                MyDeveloperWindow = null;
            }
        }

        public static void CloseDeveloperWindow()
        {
            MyDeveloperWindow?.Close();
        }

        /// <summary>
        /// 把結果寫入 log 檔案
        /// </summary>
        /// <param name="e"></param>
        /// <param name="featureMessage"></param>
        private static void WriteErrorToLocaleLog(Exception e, string featureMessage = "Unhandled Exception")
        {
            // Writes at Fatal level with featureMessage as the text and the exception attached.
            // Through LogException the text is the calling member's name, for example
            // "ExitApplication".
            var logger = LogManager.GetCurrentClassLogger();
            LogEventInfo eventInfo = LogEventInfo.Create(NLog.LogLevel.Fatal, logger.Name, featureMessage);
            eventInfo.Exception = e;
            logger.Log(eventInfo);
        }

        /// <summary>
        /// 把結果寫入 SysEventLog
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="featureMessage"></param>
        private static void WriteErrorToSysEventLog(Exception ex, string featureMessage = "Unhandled Exception")
        {
            try
            {
                // Writes under the "Application Error" source. If writing the entry fails, the
                // failure goes to the NLog file instead, so the caller does not receive that
                // exception.
                var log = new EventLog() { Source = "Application Error" };
                log.WriteEntry($"Pelbenor.ai: {featureMessage}{Environment.NewLine}" +
                    $"{ExceptionIgnoreFilePathMessage(ex)}", EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                WriteErrorToLocaleLog(e);
            }
        }

        /// <summary>
        /// Disposal order: the live user container, then each retired one, then the base container.
        /// The retired list is copied and cleared under the lock, and each entry is disposed in its
        /// own try/catch so one failure does not skip the rest. NLog is flushed and shut down last,
        /// after all error logging here.
        /// </summary>
        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            // 清理所有非托管資源
            try
            {
                (_userServiceProvider as IDisposable)?.Dispose();

                // 釋放先前登出時退休的容器
                List<IServiceProvider> retired;
                lock (_initializeLock)
                {
                    retired = new List<IServiceProvider>(_retiredUserProviders);
                    _retiredUserProviders.Clear();
                }
                foreach (var provider in retired)
                {
                    try
                    {
                        (provider as IDisposable)?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(LogLevel.Error, $"釋放已退休的 UserServiceProvider 時發生錯誤: {ex}");
                    }
                }

                (_baseServiceProvider as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Error, $"ProcessExit 清理資源時發生錯誤: {ex}");
            }
            LogManager.Flush();
            LogManager.Shutdown();
        }

        private void CurrentDomainOnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // The NLog file receives every such exception, while the system event log receives an
            // entry only when the runtime reports that the process is terminating.
            var ex = (Exception)e.ExceptionObject;
            WriteErrorToLocaleLog(ex);
            if (e.IsTerminating)
            {
                WriteErrorToSysEventLog(ex);
            }
        }

        private void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            LogException(e.Exception);
            // SetObserved is called after logging, so the runtime treats the task exception as
            // handled.
            e.SetObserved();
        }

        private async void App_UnhandledException(object sender, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
        {
            // Handled must be set before the first await, because the event returns to the
            // framework at that await; afterwards the user sees a message box with the
            // path-stripped text.
            e.Handled = true;
            LogException(e.Exception);
            await AlertExceptionAsync(e.Exception);
        }

        #region GetService
        /// <summary>
        /// 改為 public，讓需要透過 IServiceProvider 構造的 ViewModel 能取得依賴服務
        /// </summary>
        public static T GetService<T>() where T : class
        {
            // 優先從使用者服務中獲取
            if (_userServiceProvider != null)
            {
                // Lookup order: the user container when present, then the base container; a type
                // found in neither throws ArgumentException. Because user registrations win, a
                // type registered in both containers resolves to the user instance while a user
                // context is active.
                if (_userServiceProvider.GetService(typeof(T)) is T userService)
                    return userService;
            }

            // 回退到基礎服務
            if (_baseServiceProvider?.GetService(typeof(T)) is T baseService)
                return baseService;

            throw new ArgumentException(
                $"{typeof(T)} is not registered in any ServiceProvider. " +
                $"This service may only be available after InitializeUserContextAsync is called.");
        }

        /// <summary>
        /// 檢查使用者容器是否已就緒
        /// </summary>
        public static bool IsUserContextReady => _userServiceProvider != null;

        /// <summary>
        /// 當前使用者容器範圍的取消權杖；登出時會被取消
        /// </summary>
        public static CancellationToken UserContextCancellationToken => _userContextCts.Token;

        /// <summary>
        /// 取得服務，找不到時回傳 null
        /// </summary>
        public static T? TryGetService<T>() where T : class
        {
            // Same order as GetService, but returns null instead of throwing, including when the
            // base container has not been built yet.
            if (_userServiceProvider != null)
            {
                if (_userServiceProvider.GetService(typeof(T)) is T userService)
                    return userService;
            }

            return _baseServiceProvider?.GetService(typeof(T)) as T;
        }
        #endregion
        /// <summary>
        /// 去掉例外堆疊中的絕對路徑，只保留行號
        /// </summary>
        public static string ExceptionIgnoreFilePathMessage(Exception ex)
        {
            // Starts with the HResult in hex; for example, -2146233088 is printed as 0x80131500.
            string Message = $"Error HResult: 0x{ex.HResult:X}" + $"{Environment.NewLine}";
            var messages = ex.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (var msg in messages)
            {
                var slipResult = msg.Split([" in "], StringSplitOptions.None);
                var removeFilePathMessage = slipResult.First();
                if (slipResult.Length == 2)
                {
                    removeFilePathMessage += " " + slipResult[1].Split([".cs:line "], StringSplitOptions.None).Last();
                }
                Message += $"{removeFilePathMessage}\n";
            }
            return Message;
        }

        /// <summary>
        /// 寫入所有記錄 Exception 的地方
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="memberName"></param>
        public static void LogException(Exception ex, [CallerMemberName] string memberName = "")
        {
            // Each exception is written to both the NLog file and the Windows event log, labelled
            // with the caller's member name unless a label is passed, as ExitApplication and
            // BringMainWindowToForeground do.
            WriteErrorToLocaleLog(ex, memberName);
            WriteErrorToSysEventLog(ex, memberName);
        }

        /// <summary>
        /// 顯示例外訊息
        /// </summary>
        /// <param name="ex"></param>
        public static async Task AlertExceptionAsync(Exception ex)
        {
            // Shows the path-stripped text from ExceptionIgnoreFilePathMessage rather than the raw
            // exception text.
            await DevWinUI.MessageBox.ShowErrorAsync(ExceptionIgnoreFilePathMessage(ex), "Pelbenor.ai Exception");
        }

        /// <summary>
        /// 非 Packaged 模式下，改用檔案保存 WinUIEx 的視窗狀態
        /// </summary>
        private void WinUIExPersistenceSolution()
        {
            // Packaged runs keep the WinUIEx default storage; only unpackaged runs switch to the
            // JSON file.
            if (!PackageHelper.IsAppPackaged())
            {
                WindowManager.PersistenceStorage = new FilePersistence(PathHelper.MyWinUIExPersistencePath);
            }
        }

        /// <summary>
        /// Dictionary backed by a JSON file: the constructor loads string values from the file, and
        /// each successful mutation rewrites the whole file. Only string values round-trip, because
        /// loading skips non-string JSON values and Save writes only entries whose value is a
        /// string.
        /// </summary>
        private class FilePersistence : IDictionary<string, object>
        {
            private readonly string _file;
            private readonly Dictionary<string, object> _data = [];

            public FilePersistence(string filename)
            {
                _file = filename;
                try
                {
                    // A missing, unreadable or malformed file is ignored by the empty catch and
                    // leaves the dictionary empty.
                    if (File.Exists(filename) && JsonNode.Parse(File.ReadAllText(filename)) is JsonObject o)
                        foreach (var kv in o)
                            if (kv.Value is JsonValue value && value.TryGetValue(out string s))
                                _data[kv.Key] = s;
                }
                catch { }
            }

            private void Save()
            {
                var o = new JsonObject();
                foreach (var kv in _data)
                    if (kv.Value is string s)
                        o.Add(kv.Key, s);
                // The file is overwritten in full on each save; an exception here reaches the
                // caller of the mutating member.
                File.WriteAllText(_file, o.ToJsonString());
            }

            /// <summary>
            /// Reading a missing key throws KeyNotFoundException as Dictionary does; each
            /// assignment saves at once.
            /// </summary>
            public object this[string key] { get => _data[key]; set { _data[key] = value; Save(); } }

            public ICollection<string> Keys => _data.Keys;

            public ICollection<object> Values => _data.Values;

            public int Count => _data.Count;

            public bool IsReadOnly => false;

            public void Add(string key, object value) { _data.Add(key, value); Save(); }

            public void Add(KeyValuePair<string, object> item) { _data.Add(item.Key, item.Value); Save(); }

            public void Clear() { _data.Clear(); Save(); }

            public bool Contains(KeyValuePair<string, object> item) => _data.Contains(item);

            public bool ContainsKey(string key) => _data.ContainsKey(key);

            public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_data).CopyTo(array, arrayIndex);

            public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _data.GetEnumerator();

            public bool Remove(string key)
            {
                var removed = _data.Remove(key);
                if (removed) Save();
                return removed;
            }

            public bool Remove(KeyValuePair<string, object> item)
            {
                var removed = ((ICollection<KeyValuePair<string, object>>)_data).Remove(item);
                if (removed) Save();
                return removed;
            }

            public bool TryGetValue(string key, [MaybeNullWhen(false)] out object value) => _data.TryGetValue(key, out value);

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// Started when the type's static fields are initialized, so calls within the first second
        /// after that already count as rapid.
        /// </summary>
        private static readonly Stopwatch _clickStopwatch = Stopwatch.StartNew();
        private const int MinClickIntervalMs = 1000;

        // 登出時退休、等待結束時釋放的使用者容器
        private static readonly List<IServiceProvider> _retiredUserProviders = new();

        // 使用者範圍背景工作的取消來源
        private static CancellationTokenSource _userContextCts = new();

        // 使用者上下文初始化狀態
        private static bool _isUserContextInitialized = false;
        private static string _currentUserId = string.Empty;

        // 使用者初始化防護鎖
        private static readonly object _initializeLock = new object();

        /// <summary>
        /// A rapid click does not restart the timer, so the interval is measured from the last
        /// accepted click. Example: accepted at 0 ms, calls at 400 and 900 ms return true, and a
        /// call at 1200 ms returns false and restarts the timer.
        /// </summary>
        public static bool IsRapidClick()
        {
            if (_clickStopwatch.ElapsedMilliseconds < MinClickIntervalMs)
            {
                return true;
            }

            _clickStopwatch.Restart(); // 重置計時器
            return false;
        }

        /// <summary>
        /// 在 MainWindow 的 DispatcherQueue 上執行
        /// </summary>
        internal static void RunOnUiThread(Action action)
        {
            // MainWindow must be set. The action is always queued, even when the caller is already
            // on the UI thread, and the TryEnqueue result is not checked.
            MainWindow.DispatcherQueue?.TryEnqueue(() => action());
        }

        /// <summary>
        /// 第一次必須先遷移套件的資料到新的工作目錄
        /// </summary>
        private void MigrateDataFromPackageIfNeed()
        {
            // Runs only while the user workspace folder does not exist yet. The old location is
            // looked up in three package families in order, and the first one that exists is used.
            if (Directory.Exists(PathHelper.UserWorkspaceFolder)) return;

            // 將工作目錄從套件的 LocalCache 目錄下移動到 LocalAppData\DORMETRO 底下
            // 先取得 app 的根目錄
            string localAppdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string packagesFolder = Path.Combine(localAppdata, "Packages");
            string _sourceDir = Path.Combine(packagesFolder, PackageHelper.FamilyName_Store, @"LocalCache\Local\DORMETRO\VocalAssistant");
            if (!Directory.Exists(_sourceDir))
            {
                _sourceDir = Path.Combine(packagesFolder, PackageHelper.FamilyName_Desktop, @"LocalCache\Local\DORMETRO\VocalAssistant");
            }
            if (!Directory.Exists(_sourceDir))
            {
                _sourceDir = Path.Combine(packagesFolder, PackageHelper.FamilyName_Beta, @"LocalCache\Local\DORMETRO\VocalAssistant");
            }
            // No legacy folder in any of the three families means there is nothing to move.
            if (!Directory.Exists(_sourceDir)) return;

            // library.json 存在即表示本機已經遷移完了
            if (File.Exists(Path.Combine(PathHelper.VocalAssistantOutputFolder, "library.json")))
                return;

            // Top-level files and then subfolders are moved one by one, and the emptied source
            // folder is deleted afterwards. An exception part-way stops the remaining moves,
            // leaves the items already moved in place, and is written only to the console.
            var destDir = PathHelper.VocalAssistantOutputFolder;
            try
            {
                if (!Directory.Exists(_sourceDir))
                {
                    throw new DirectoryNotFoundException("來源資料夾不存在：" + _sourceDir);
                }

                // Check write permissions on destination
                if (!HasWritePermission(destDir))
                {
                    throw new UnauthorizedAccessException("目標資料夾無寫入權限：" + destDir);
                }

                // 如果目標資料夾不存在，創建它
                Directory.CreateDirectory(destDir);

                // 遍歷來源資料夾中的所有檔案
                foreach (var file in Directory.GetFiles(_sourceDir))
                {
                    var fileName = Path.GetFileName(file);
                    var destFile = Path.Combine(destDir, fileName);
                    // File.Move without overwrite throws when the destination already has a file
                    // of that name, which ends the loop through the catch below.
                    File.Move(file, destFile); // 移動檔案
                }

                // 遍歷來源資料夾中的所有子資料夾
                foreach (var folder in Directory.GetDirectories(_sourceDir))
                {
                    var destFolder = Path.Combine(destDir, Path.GetFileName(folder));
                    Directory.Move(folder, destFolder); // 移動資料夾
                }

                // 刪除已清空的來源資料夾
                Directory.Delete(_sourceDir);

                Console.WriteLine("來源內容已成功移動到目標資料夾！");
            }
            catch (Exception ex)
            {
                // 捕獲並顯示任何例外
                Console.WriteLine("發生錯誤：" + ex.Message);
            }
        }

        /// <summary>
        /// 檢查目標資料夾是否存在寫入權限
        /// </summary>
        /// <param name="directoryPath"> 指定的資料夾路徑 </param>
        /// <returns> 是否有寫入權限 </returns>
        private static bool HasWritePermission(string directoryPath)
        {
            try
            {
                // Probes by creating and deleting a file with a new GUID name; an exception of any
                // kind yields false.
                var testFilePath = Path.Combine(directoryPath, System.Guid.NewGuid().ToString());
                using (File.Create(testFilePath)) { } // 嘗試建立檔案
                File.Delete(testFilePath); // 刪除測試檔案
                return true; // 能成功建立檔案表示有寫入權限
            }
            catch
            {
                return false; // 遇到例外表示沒有寫入權限
            }
        }

        /// <summary>
        /// 判斷是否需要遷移舊版資料
        /// 只有在個人工作目錄，且本機尚未有該資料夾時才遷移
        /// </summary>
        /// <returns>是否需要進行資料遷移</returns>
        private static bool ShouldMigrateLegacyData()
        {
            // 目錄如果是 organization 則無須進行遷移
            if (PathHelper.UserWorkspaceFolder != PathHelper.PersonalUserWorkspaceFolder)
                return false;

            // 若本機已存在工作資料夾則無需再遷移
            if (Directory.Exists(PathHelper.UserWorkspaceFolder))
                return false;

            // True only when the workspace is the personal one and does not exist on disk yet.
            return true;
        }

        /// <summary>
        /// 將舊版文件結構遷移到新的多使用者架構
        /// </summary>
        private static void MigrateLegacyDataToMultiUserArchitecture(string userId)
        {
            if (string.IsNullOrWhiteSpace(userId))
                throw new ArgumentException("User ID cannot be null or empty", nameof(userId));

            try
            {
                // The target is a folder named after the user id inside the current workspace
                // folder.
                string currentUserFolder = Path.Combine(PathHelper.UserWorkspaceFolder, userId);

                // 確保新使用者的工作區目錄存在
                if (!Directory.Exists(currentUserFolder))
                    Directory.CreateDirectory(currentUserFolder);

                // 檢查舊資料夾結構並遷移
                var oldFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                {
                    "data",
                    "audios",
                    "library.json",
                    "library_ai_chat.json",
                    "library_ai_translation.json"
                };

                // Only the five listed names are moved, matched case-insensitively. Files and
                // folders share one set, so each name matches whichever kind it turns out to be on
                // disk.
                string oldBaseFolder = PathHelper.VocalAssistantOutputFolder;

                foreach (var file in Directory.GetFiles(oldBaseFolder))
                {
                    var fileName = Path.GetFileName(file);
                    if (oldFolders.Contains(fileName))
                    {
                        string newFilePath = Path.Combine(currentUserFolder, fileName);
                        try
                        {
                            // A moved file overwrites any file of the same name in the user
                            // folder, and a failed move is skipped without logging.
                            File.Move(file, newFilePath, overwrite: true);
                        }
                        catch (Exception)
                        {
                            // 若檔案被佔用或發生其他錯誤，繼續執行
                            // 不中斷整個遷移過程，其他檔案仍可遷移成功
                        }
                    }
                }

                foreach (var folder in Directory.GetDirectories(oldBaseFolder))
                {
                    var folderName = Path.GetFileName(folder);
                    if (oldFolders.Contains(folderName))
                    {
                        string newFolderPath = Path.Combine(currentUserFolder, folderName);
                        try
                        {
                            // Directory.Move throws when the target folder already exists; such
                            // failures are logged and the loop moves on to the next folder.
                            Directory.Move(folder, newFolderPath);
                        }
                        catch (Exception ex)
                        {
                            string message = $"遷移資料夾失敗 {folderName}：{ex.Message}";
                            Logger.Log(LogLevel.Error, message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = $"遷移舊版資料時發生錯誤：{ex.Message}";
                Logger.Log(LogLevel.Error, message);
            }
        }

        private static SafeFileHandle VacSafeFileHandle = null;
    }
}
