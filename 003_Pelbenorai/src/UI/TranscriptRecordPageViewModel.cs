/*
 * Backs the transcript page, both while a recording is being transcribed and when a finished
 * transcript is reviewed. OnNavigatedTo loads the title, note and summary, using a stored summary
 * translation in place of the summary when one exists. For a running recording it then applies the
 * config (word sets, RTI, captions, capability flags, cloud translation) and starts the
 * transcriber. For a finished transcript it reads the audio info and assigns guest indexes to
 * speaker-identified sentences. Messenger handlers registered in the constructor update
 * license-driven flags during recording, and OnNavigatedFrom undoes the event hooks and page
 * references that OnNavigatedTo and the constructor set up.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.utils;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using NLog;
using OpenccNetLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using System.Threading;
using System.Reflection;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPageViewModel : BasePageViewModel,
        IRecipient<LogoutMessage>,
        IRecipient<TranscriptRecordStopMessage>,
        IRecipient<UiLanguageChangedMessage>,
        ITranscriberDelegate
    {
        #region Services, delegate and run state

        /// <summary>The page that shows this view model; it renders what the view model cannot bind.</summary>
        public ITranscriptRecordPageViewModelDelegate? MyDelegate { get; set; }
        /// <summary>The page's sentence list, for scrolling to search results.</summary>
        public ListView? MySentencesView { get; set; }

        public PelbenorPlanEngine MyPelbenorPlanEngine;
        private LibraryService MyLibraryService;
        private IWordSetService MyWordSetService;
        private IAutoExportCoordinator MyAutoExportCoordinator;
        public AppSettings MyAppSettings;
        public RuntimeSettings MyRuntimeSettings;
        private IVisualSummaryBatchService? _visualBatchService;

        private Transcriber? mTranscriber;
        public CloudTranslationModule? cloudTranslation;
        private CancellationTokenSource? m_TranslatorCancellationTokenSource;
        private long _sttSeqNo;

        // Audio player of a finished transcript.
        private Windows.Media.Playback.MediaPlayer? mMediaPlayer;
        private Slider? mPlayerSlider;
        private bool mIsDraggingSlider;
        private TimeSpan? mPendingSeekPosition;
        private Sentence? mCurrentFocusSentence;

        // Visual summary in progress.
        private DispatcherTimer? _visualProgressTimer;
        private CancellationTokenSource? _visualizeCts;
        private long _visualizeStartTickMs;
        private byte[]? _composedImageBytes;

        // Autosave, pause keep-alive and device unplug watch of a running transcription.
        private CancellationTokenSource? _autoSaveCts;
        private Task? _autoSaveTask;
        private int _isAutoSaving;
        private CancellationTokenSource? _pauseKeepAliveCts;
        private bool _abortPendingEngineLoad;
        private bool _deviceUnplugWatchSubscribed;
        private string? _watchedMicName;
        private string? _watchedSpeakerName;
        private bool _watchedMicSeparation;
        public const int AutoSaveIntervalSeconds = 10;
        private const string VisualSummaryDurationsKey = "VisualSummaryDurations";
        private const string UnknownSpeakerLabel = "Unknown";
        private Action<Transcript>? FinishTranscriberAction;
        private bool IsTitleChanged;
        private int LastDeductionPointMinutes;
        private DateTime? LastMessageToCloudTranslatorTime;
        private TranscriberConfigDialog? transcriberConfigDialog;
        private LicenseManager.CustomizedLicenseFlags CurrentCustomizedLicenseType;

        /// <summary>
        /// True only for the Developer portal site; it seeds IsGenderIconVisible and is evaluated
        /// again whenever DeveloperApiSiteModeChangedMessage arrives.
        /// </summary>
        private static bool IsDevSite(com.dormetro.windows.license.enums.LicensePortalApiSiteEnum site) => site == com.dormetro.windows.license.enums.LicensePortalApiSiteEnum.Developer;

        #endregion


        #region Property

        /// <summary>
        /// Starts from the site selected when the view model is constructed; the
        /// DeveloperApiSiteModeChangedMessage handler in the constructor updates it afterwards.
        /// </summary>
        [ObservableProperty]
        private bool _isGenderIconVisible = IsDevSite(Api.ApiSite);

        [ObservableProperty]
        private Transcript _transcript = new();

        [ObservableProperty]
        private string _titleText = "";

        /// <summary>
        /// Emptied in the constructor, so each new view model starts without speaker renames.
        /// </summary>
        public Dictionary<string, string> speakerNameReplaceDictionary = new();

        [ObservableProperty]
        private string _noteText = "";

        [ObservableProperty]
        private string _summaryText = "";

        [ObservableProperty]
        private List<SummaryTemplateItem> _summaryTemplates = [];

        [ObservableProperty]
        private string _translatingProgressText = "";

        [ObservableProperty]
        private double _translatingProgress = 50;

        /// <summary>
        /// -1 lies outside every valid character index, so no summary match is current at first.
        /// </summary>
        public int CurrentSummaryMatchStart { get; set; } = -1;



        /// <summary>
        /// Holds the summary as it was when editing began, with line endings normalized to "\r";
        /// CancelSummaryEdit empties it again.
        /// </summary>
        private string _summaryEditOriginalText = "";


        /// <summary>
        /// 當前選中的影像提供商（本地狀態，用戶選擇後在生成此次影像時使用）
        /// </summary>
        [ObservableProperty] 
        private ImageProvider _selectedImageProvider = ImageProvider.Gemini;
        /// <summary>
        /// 本次會話已生成的視覺總結模式（用於顯示 Indicator）
        /// </summary>
        public HashSet<VisualMode> GeneratedVisualModes { get; } = [];

        /// <summary>
        /// Cleared in OnNavigatedFrom and set again in OnNavigatedTo, so it reflects whether the
        /// page is currently shown.
        /// </summary>
        private bool _isPageActive = true;

        #endregion



        #region Player Property

        private bool _audioPlayerSeeking;

        [ObservableProperty]
        private string _playerCurrentTime = "00:00";

        [ObservableProperty]
        private string _playerRemainTime = "00:00";

        /// <summary>
        /// Index 2 in PlaybackRateList is 1.0, so the default rate is normal speed.
        /// </summary>
        [ObservableProperty]
        private int _selectedPlayerRateIndex = 2;

        /// <summary>
        /// Seven rates from 0.5 to 2.0 in steps of 0.25.
        /// </summary>
        private List<double> PlaybackRateList = new List<double>() { 0.5, 0.75, 1.0, 1.25, 1.5, 1.75, 2.0 };

        private TimeSpan mAudioTotalDuration = TimeSpan.Zero;
        private DispatcherTimer mPlayerDurationTimer = new DispatcherTimer();
        private Stopwatch mPlayerStopwatch = new Stopwatch();

        // OpenCC 轉換器
        private Opencc MyOpenCC = new("s2t", false);

        public bool _showAlertRTI = true;

        #endregion


        #region RTI Property

        [ObservableProperty]
        private SpeechRate _speechRate = SpeechRate.Fast;

        [ObservableProperty]
        private string _pauseTimeText = "";

        [ObservableProperty]
        private double _volumeMeter = -45;

        #endregion


        #region Transcriber Property

        [ObservableProperty]
        private string _transcribingTimerText = "";

        private ITtsRtiPlayer MyTtsRtiPlayer { get; } = new TtsRtiPlayer();

        /// <summary>
        /// Starts with the same text as UnknownSpeakerLabel.
        /// </summary>
        private List<string> MyGuest = ["Unknown"];

        #endregion

        #region Cloud Translation
        private readonly string[] DormetroAiDevices = [
            "DORMETRO VOCAL",
            "DORMETRO VC-A10",
            "DORMETRO AI WIRELESS MIC DUO",
            "DORMETRO VOCAL WEARABLE",
            "VOCAL HUB",
            "DORMETRO P2V"
        ];
        [ObservableProperty]
        private ObservableCollection<LanguageInfo> _cloudTranslationLanguages = new();
        public string cloudTranslationEventId = string.Empty;
        public Dictionary<string, int> speakerColorDict = new();
        #endregion

        #region Data

        private DateTime LastCheckActivityTime = DateTime.Now;

        private DateTime LastUpdateVolumeTime = DateTime.Now.AddSeconds(-1);

        private DateTime LastVolumeEnoughTime = DateTime.Now.AddSeconds(-1);

        [ObservableProperty]
        private double _avgDbfs = -160;

        /// <summary>
        /// An SNR of 6 dB is where the middle band starts, and 15 dB is where the high band starts.
        /// </summary>
        private readonly SnrIndicator mSnrIndicator = new(new SnrIndicatorOptions
        {
            SnrMidThresholdDb = 6,
            SnrHighThresholdDb = 15,
        });
        /// <summary>
        /// Starts at construction, so its elapsed time runs from when the view model was created.
        /// </summary>
        private readonly Stopwatch mSnrClock = Stopwatch.StartNew();
        #endregion

        public TranscriptRecordPageViewModel()
        {
            // Services come from the app container; each of these calls expects its service to be
            // registered.
            MyWordSetService = App.GetService<IWordSetService>();
            MyLibraryService = App.GetService<LibraryService>();
            MyAutoExportCoordinator = App.GetService<IAutoExportCoordinator>();
            MyAppSettings = App.GetService<AppSettings>();
            MyRuntimeSettings = App.GetService<RuntimeSettings>();
            MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
            // The visual summary batch service is optional; TryGetService may return null, and
            // then no batch events are hooked.
            _visualBatchService = App.TryGetService<IVisualSummaryBatchService>();
            if (_visualBatchService is not null)
            {
                // Both handlers are removed again in OnNavigatedFrom.
                _visualBatchService.JobCompleted += OnBatchJobCompleted;
                _visualBatchService.JobChanged += OnBatchJobChanged;
            }
            // Resets speaker editing and the speaker name and color maps before any transcript is
            // loaded.
            Transcript.IsEditingSpeaker = false;
            speakerNameReplaceDictionary.Clear();
            speakerColorDict.Clear();
            UpdateVisualSummaryAvailability();

            // 監聽 Developer Dev Site 切換，即時更新 性別 Icon 顯示
            WeakReferenceMessenger.Default.Register<DeveloperApiSiteModeChangedMessage>(this, (r, m) =>
            {
                // The property is set through the dispatcher queue, so the bound value changes on
                // the UI thread.
                bool isDevSite = IsDevSite(m.Value);
                _ = MyDispatcherQueue.TryEnqueue(() => IsGenderIconVisible = isDevSite);
            });

            // 監聽 ForceRefreshLicense（CheckPlanCapabilityJob）完成後，重新評估雲端翻譯
            // 權限狀態。允許雲端翻譯中升級方案（Plan）或新增軟體許可（Option）以解除不足功能，
            // 不需要先停止當前雲端翻譯，也不改動當前翻譯進度。
            WeakReferenceMessenger.Default.Register<CheckPlanCapabilityMessage>(this, (r, m) =>
            {
                // Visual summary availability is refreshed before the IsTranscribing check, so a
                // finished transcript picks up license changes as well.
                UpdateVisualSummaryAvailability();
                if (!Transcript.IsTranscribing)
                    return;

                // The old values are captured so that only a transition from allowed to not
                // allowed triggers a disconnect.
                bool oldValue = CanUseCloudTranslation;
                bool oldTtsValue = HasCloudTranslationTTS;
                //只有ONAIR進入超過點數限制不會主動斷線，User可以選擇結束會議來恢復使用
                _ = MyPelbenorPlanEngine.IsPointLimit();
                // 匯入音檔無法使用雲端翻譯，強制關閉相關 UI 狀態
                bool newValue = !IsImportFile && MyPelbenorPlanEngine.HasCloudTranslationCapability();
                // Writing the new flags before the comparison lets a reconnect requested through
                // the delegate see the new state.
                CanUseCloudTranslation = newValue;
                HasCloudTranslationTTS = MyPelbenorPlanEngine.HasCloudTranslationTtsCapability();

                // Example: allowed before and not allowed now means the delegate is asked to
                // disconnect. Allowed both times, with TTS lost, means only TTS is switched off on
                // a live connection. Not allowed before means nothing is torn down here.
                if (oldValue)
                {
                    if (newValue != oldValue)
                    {
                        //連線 -> 不佳 / 不足
                        //中斷雲端翻譯ws,重連時依權限應該的狀態重連
                        // plan 是Over Limit 但故意不說讓User認為沒有被限制 所以也是以 被斷線這件事有通知為主
                        MyDelegate?.OnDisconnectCloudTranslation();
                    }
                    else
                    {
                        //不允許TTS，連線狀態遇到授權卻允許時，不需斷線修改tts單一開關放行
                        if (oldTtsValue && !HasCloudTranslationTTS)
                        {
                            // TTS is switched off only on a live connection; a module that is not
                            // connected is left alone.
                            if (cloudTranslation != null && cloudTranslation.IsConnected())
                            {
                                // The returned task is discarded, so a failure of the call is not
                                // observed here.
                                _ = cloudTranslation.SetTtsEnabled(false);
                            }
                        }
                    }
                }
                //升級後才可以連線
                if (newValue && cloudTranslation != null && cloudTranslation.IsConnected())
                {
                    // Runs for any connected module that is still allowed, whether or not the
                    // flags changed; the task is not awaited.
                    _ = UpdateLicenseCustomizationAsync(false);//只有在連線可以換的狀態才各自送
                }
            });
        }

        public void OnNavigatedFrom()
        {
            // Marks the page as gone before the teardown below runs.
            _isPageActive = false;
            if (_visualBatchService is not null)
            {
                _visualBatchService.JobCompleted -= OnBatchJobCompleted;
                _visualBatchService.JobChanged -= OnBatchJobChanged;
            }

            // Playback is stopped before the player is released, and the visual summary UI is
            // detached after that.
            MyTtsRtiPlayer?.Dispose();
            DoStopPlay();
            DoReleasePlayer();
            DetachVisualizeUi();

            // Dropping the page references keeps the view model from holding the page once it has
            // left.
            MySentencesView = null;
            MyDelegate = null;
            // Pairs with ActivateMessenger in OnNavigatedTo.
            DeactivateMessenger();
        }

        public void OnNavigatedTo(Transcript transcript, Action<Transcript> stopTranscriberAction)
        {
            // Reverses the teardown in OnNavigatedFrom; the batch service events hooked in the
            // constructor are not hooked again here.
            _isPageActive = true;
            ActivateMessenger();
            // Kept for later use when the transcriber finishes.
            FinishTranscriberAction = stopTranscriberAction;

            var licenseManager = App.GetService<LicenseManager>();
            // The license capability flags are read again on every navigation, so a license change
            // is picked up when the page is opened again.
            CanUseIntelligentAssistant = licenseManager.Capability.HasFlag(
                LicenseManager.CapabilityFlags.TranscriptAssistant);
            CanUseRTI = licenseManager.Capability.HasFlag(
                LicenseManager.CapabilityFlags.RealtimeInterpretation);
            CanUseFloatingWindow = licenseManager.Capability.HasFlag(
                LicenseManager.CapabilityFlags.Caption);

            Transcript = transcript;
            TitleText = transcript.Title;
            // A missing note or summary becomes an empty string, so the bound text is never null.
            NoteText = transcript.DetailData.Note ?? "";
            SummaryText = transcript.DetailData.Summary ?? "";

            // 檢查是否需要顯示摘要翻譯
            string savedTranslateLocale = transcript.SummaryTranslateLocale ?? "";
            // Example: if "en-US" is saved and a translation exists for it, SummaryText shows that
            // translation. If no translation was stored, the saved locale falls back to Off and
            // the original summary stays.
            if (!string.IsNullOrEmpty(savedTranslateLocale) && savedTranslateLocale != LanguageInfo.LocaleForOff)
            {
                var translatedText = transcript.DetailData.GetSummaryTranslation(savedTranslateLocale);
                if (!string.IsNullOrEmpty(translatedText))
                {
                    SummaryText = translatedText;
                }
                else
                {
                    transcript.SummaryTranslateLocale = LanguageInfo.LocaleForOff;
                }
            }

            var templateService = App.GetService<ISummaryTemplateService>();
            // A recording still running is configured and resumed; otherwise the transcript is
            // prepared for playback and review.
            if (transcript.IsTranscribing)
            {
                var config = transcript.TranscriberConfig;
                UpdateTranscriptByConfig(config);
                // The audio file length becomes ticks of 100 ns each; 90 seconds gives 900,000,000
                // ticks.
                TranscribingImportFileTotalTicks = TimeSpan.FromSeconds(config.SpeechServiceConfig.AudioFileSeconds).Ticks;
                SelectedSummaryTemplateItem = templateService.GetTemplateById(config.ContentType);
                SelectedTranslateLanguageInfo = MyLanguageHelper.GetLanguageInfo(transcript.TranslateLocale ?? "", "");
                SelectedSummaryTranslateLanguageInfo = MyLanguageHelper.GetLanguageInfo(transcript.SummaryTranslateLocale ?? "", "");
                // An integer from the config that is not a defined SpeechRate falls back to Fast.
                SpeechRate = Enum.IsDefined(typeof(SpeechRate), config.SpeechRateForRTI) ? (SpeechRate)config.SpeechRateForRTI : SpeechRate.Fast;
                MyTtsRtiPlayer.PlaybackRate = PlaybackRateFromSpeechRate(SpeechRate);
                MyTtsRtiPlayer.SpeakerName = config.SpeakerForRTI;
                // RTI is switched on only when a translation locale is set and the config enables
                // it.
                if (!string.IsNullOrEmpty(config.TranslationLanguageLocale) && config.EnableRTI)
                {
                    IsEnableRTI = true;
                    OnStartOrStopRTI(IsEnableRTI);
                }

                // The caption window is reopened when the config enables captions.
                if (config.EnableCaption)
                {
                    IsOpenCaptionMode = true;
                    OnShowSubtitlesWindow(IsOpenCaptionMode);
                }

                // Set before the capability flags below, because each flag is forced false for an
                // imported file.
                IsImportFile = config.IsImportFile();

                // 根據功能列表設定按鈕顯示
                CanUseCloudTranslation = !IsImportFile && MyPelbenorPlanEngine.HasCloudTranslationCapability();
                // Each of these flags is false for an imported file, whatever the plan allows.
                HasCloudTranslationTTS = !IsImportFile && MyPelbenorPlanEngine.HasCloudTranslationTtsCapability();
                HasCloudTranslationSummarization = !IsImportFile && MyPelbenorPlanEngine.HasCloudTranslationSummarizationCapability();
                CanUseCloudTranslationRealtimeInterpretation = !IsImportFile && MyPelbenorPlanEngine.HasCloudTranslationRealtimeInterpretationCapability();

                // Cloud translation is restored after the capability flags are set, because it
                // returns early when not allowed. A channel picked in channel management while
                // nothing recorded is taken by this recording, as a live change would be.
                if (App.GetService<FeaturePages.DownstreamManagementViewModel>().SelectedChannel is null)
                    UpdateTranscriptCloudTranslationByConfig();
                else
                    _ = AuditionDownstreamChangeAsync();

                // Starts the transcriber only after the config, RTI, captions and cloud
                // translation above are in place.
                StartTranscriber();
            }
            else
            {
                // Finished transcript: only audio info, templates and languages are prepared; no
                // transcriber is started.
                UpdateAudioInfo();

                SelectedSummaryTemplateItem = templateService.GetTemplateById(transcript.ContentType);
                SelectedTranslateLanguageInfo = MyLanguageHelper.GetLanguageInfo(transcript.TranslateLocale ?? "", "");
                SelectedSummaryTranslateLanguageInfo = MyLanguageHelper.GetLanguageInfo(transcript.SummaryTranslateLocale ?? "", "");

                // Example: a sentence with GuestIndex 0 and SpeakerId "" gets SpeakerId "Unknown"
                // and the index for that name. A sentence already marked IsMicSeat == true is
                // skipped and keeps its values.
                if (transcript.IdentifySpeaker)
                {
                    // The registry is seeded from the stored sentences before any index is looked
                    // up.
                    SeedGuestRegistry(transcript.DetailData.Sentences);
                    foreach (Sentence sentence in transcript.DetailData.Sentences)
                    {
                        if (sentence.IsMicSeat == true) continue;
                        if (sentence.GuestIndex == 0)
                        {
                            if (sentence.SpeakerId.Length == 0)
                            {
                                sentence.SpeakerId = UnknownSpeakerLabel;
                            }
                            sentence.GuestIndex = GetGuestIndex(sentence.SpeakerId);
                        }

                        // Recomputed for every sentence not skipped above, including ones that
                        // already had a guest index.
                        sentence.IsMicSeat = IsPhysicalMicSeat(sentence.SpeakerId);
                    }
                }


                // Started without awaiting, so the page opens before the summary locale has been
                // checked.
                _ = EnsureSummaryLocaleAsync();
            }

        }

        private void UpdateTranscriptByConfig(TranscriberConfig config)
        {
            // Copies the recording config into the transcript's fields.
            var transcript = Transcript;

            // The transcript keeps this exact config object.
            transcript.TranscriberConfig = config;

            // Only non-empty spoken locales are added to UsedLocales.
            if (!string.IsNullOrEmpty(config.SpokenLanguageLocale1))
            {
                transcript.UsedLocales.Add(config.SpokenLanguageLocale1);
            }
            if (!string.IsNullOrEmpty(config.SpokenLanguageLocale2))
            {
                transcript.UsedLocales.Add(config.SpokenLanguageLocale2);
            }

            transcript.SpokenLocale1 = config.SpokenLanguageLocale1;
            transcript.SpokenLocale2 = config.SpokenLanguageLocale2;
            // Any non-zero diarization mode counts as speaker identification.
            transcript.IdentifySpeaker = config.DiarizationMode != 0;
            transcript.TranslateLocale = config.TranslationLanguageLocale;
            transcript.ContentType = config.ContentType;

            // The word set helpers depend on the config just stored, so they are rebuilt last.
            UpdateTextReplacerHelpersWithWordSet();
        }

        // 根據 config 的 WordSetId 更新文字校正器 Helper
        public void UpdateTextReplacerHelpersWithWordSet()
        {
            // Without a config it returns at once, and the existing helpers are left as they are.
            if (Transcript?.TranscriberConfig is not { } config) return;

            // New dictionaries replace the old ones, so locales from an earlier config do not
            // linger.
            Transcript.mFuzzyWordTextReplacerHelpers = new();
            Transcript.mTranslationTextReplacerHelpers = new();

            // 若啟用內建詞庫，先嘗試取得 IXDENIA 詞庫
            WordSet? embeddedWordSet = null;
            // The built-in word set applies only when enabled in runtime settings and the plan is
            // one of the two checked; the Ixdenia plan is checked first.
            if (App.GetService<RuntimeSettings>().EnableInternalWordSet)
            {
                var pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
                if (pelbenorPlanEngine.IsIxdeniaPlan())
                {
                    embeddedWordSet = MyWordSetService.IxdeniaWordSet;
                }
                else if (pelbenorPlanEngine.IsCysanixPlan())
                {
                    embeddedWordSet = MyWordSetService.CysanixWordSet;
                }
            }

            // 取得使用者自訂詞庫
            WordSet? wordSet = null;
            // The user word set is looked up by the config's WordSetId; if nothing is found,
            // wordSet stays null.
            if (MyWordSetService.GetWordSet(config.WordSetId) is { } userWordSet)
            {
                wordSet = userWordSet;
            }

            // 若有 IXDENIA 詞庫，與自訂詞庫合併
            if (embeddedWordSet is not null)
            {
                // When both word sets exist, the user set is merged with the built-in one;
                // otherwise whichever exists is used alone.
                if (wordSet is not null)
                {
                    wordSet = wordSet.Merge(embeddedWordSet);
                }
                else
                {
                    wordSet = embeddedWordSet;
                }
            }

            // With no word set at all, GlossaryArray is not touched and both helper dictionaries
            // stay empty.
            if (wordSet is not null)
            {
                // 熱詞來自詞庫 phrase lists（語音辨識）；模糊詞來自詞庫 fuzzy lists（文字校正）
                var wordSetForSpeechRecognition = wordSet;
                // Only phrase lists for languages the recognizer uses feed the glossary.
                var glossaryArray = new List<string>();
                var glossaryPhraseLists = wordSetForSpeechRecognition.PhraseLists
                    .Where(pl => config.SpeechServiceConfig.SpeechRecognitionLanguages.Contains(pl.Locale))
                    .ToList();
                if (glossaryPhraseLists.Count > 0)
                {
                    // A budget of 500 phrases is split evenly by integer division. Two locales
                    // give 250 each; three give 166 each, 498 in total. The Count check prevents a
                    // division by zero.
                    int perLanguage = 500 / glossaryPhraseLists.Count;
                    foreach (var pl in glossaryPhraseLists)
                    {
                        List<string> phrases = wordSetForSpeechRecognition.GetPhrases(pl.Locale);

                        // Take keeps the first perLanguage phrases and drops the rest.
                        glossaryArray.AddRange(phrases.Take(perLanguage));
                    }
                }
                // Assigned even when empty, which clears a glossary from an earlier config.
                config.SpeechServiceConfig.GlossaryArray = glossaryArray;
                // 模糊詞用於文字校正
                foreach (var fw in wordSet.FuzzyWordLists)
                {
                    // When two fuzzy lists share a locale, the later one overwrites the earlier
                    // helper.
                    string locale = fw.Locale;
                    // 只為支援的語言建立替換器
                    if (config.SpeechServiceConfig.SpeechRecognitionLanguages.Contains(locale))
                    {
                        // Each fuzzy word becomes a (original, correction, case-sensitive) tuple
                        // for the replacer.
                        var replacements = fw.FuzzyWords
                            .Select(kvp => Tuple.Create(kvp.Original, kvp.Correction, kvp.CaseSensitive))
                            .ToList();
                        Transcript.mFuzzyWordTextReplacerHelpers[locale] = new TextReplacerHelper(replacements);
                    }
                }

                // Translation helpers are built from the same merged word set.
                UpdateTranslationTextReplacerHelper(config, wordSet);
            }
        }
        public void UpdateTranscriptCloudTranslationByConfig()
        {
            // Both guards return before any connection state or TTS flag is touched.
            if (!CanUseCloudTranslation)
                return;
            if (Transcript?.TranscriberConfig is not { } config)
                return;

            // 讀取音檔的雲端翻譯配置
            EnableCloudTranslationTts = config.CloudTranslationConfig.TtsAvailability;
            // STT refinement marks instant cloud translation unsupported and forces realtime mode
            // off, whatever InstantMode says.
            bool isUnsupported = config.SttRefinementConfig?.Enable ?? false;
            IsUnsupportedCloudInstantTranslation = isUnsupported;
            EnableRealtimeCloudTranslation = !isUnsupported && config.CloudTranslationConfig.InstantMode;

            // 恢復雲端翻譯連接（需在 UI Thread 執行）
            _ = MyDispatcherQueue.TryEnqueue(async () =>
            {
                // 儲存當前頻道 ID 用於後續比對
                string currentChannelId = string.Empty;
                // The ID stays empty unless the module is connected, so a disconnected module
                // reconnects whenever the config names a channel. If the config's ChannelID is
                // also empty, nothing is reconnected.
                if (cloudTranslation != null && cloudTranslation.IsConnected())
                {
                    currentChannelId = cloudTranslation.CurrentChannel?.Id ?? "";
                }

                // 初始化雲端翻譯模組
                if (cloudTranslation == null)
                {
                    // The module is created only if none exists.
                    CreateCloudTranslationModule();
                }


                if (cloudTranslation is not null)
                {
                    // The channel ID comes from the saved config, not from the current connection.
                    string newChannelId = config.CloudTranslationConfig.ChannelID;
                    //如果與上一個頻道在連線狀態，且不同頻道，先斷線再重連到新頻道
                    if (currentChannelId != newChannelId)
                    {
                        // 停止舊連線
                        OnStopCloudTranslation();

                        // 重新取得頻道資訊並連線
                        try
                        {
                            // Checked again after OnStopCloudTranslation, before the channel list
                            // is awaited.
                            if (cloudTranslation == null)
                                return;
                            // A channel is picked by exact ID. If it is not found, the lambda
                            // returns and the TTS update below is skipped.
                            var channels = await cloudTranslation.GetChannelsAsync();
                            var targetChannel = channels.FirstOrDefault(channel => channel.Id == newChannelId);
                            if (targetChannel == null)
                                return;

                            // 再次檢查授權，授權可能降低（如軟體許可過期）
                            var licenseManager = App.GetService<LicenseManager>();
                            // The license is checked again at reconnect time. An incompatible
                            // channel shows a dialog and stops the restore, and the TTS step is
                            // skipped as well.
                            if (!targetChannel.IsCompatibleWith(licenseManager))
                            {
                                MyDelegate?.OnShowMessageDialog(() => (
                                    MyLanguageHelper.Plan_Restriction_Reminder_,
                                    MyLanguageHelper.This_channel_is_temporarily_unavailable_due_to_a_license_downgra_));
                                return;
                            }
                            // A channel already on air is refused with a dialog rather than
                            // joined.
                            if (targetChannel.IsOnAir)
                            {
                                MyDelegate?.OnShowMessageDialog(() => (
                                    MyLanguageHelper.Channel_In_Use_,
                                    MyLanguageHelper.This_channel_is_currently_in_use__Please_choose_another_channel_));
                                return;
                            }
                            // ConnectToCloudTranslationChannelAsync is a delegate; when none is
                            // set, no connection is made.
                            if (ConnectToCloudTranslationChannelAsync != null)
                            {
                                await ConnectToCloudTranslationChannelAsync(targetChannel);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is logged with the channel ID and execution falls through
                            // to the TTS step, which runs only if a connection exists.
                            Logger.Error(ex, "恢復雲端翻譯連接時發生錯誤，頻道 ID：{ChannelId}", newChannelId);
                        }
                    }

                    // 更新TTS設定
                    if (cloudTranslation.IsConnected())
                    {
                        // Runs whether the channel changed or not, so a connection that was kept
                        // also gets the config's TTS setting.
                        await cloudTranslation.SetTtsEnabled(EnableCloudTranslationTts);
                    }

                }
            });
        }

        // 根據 transcriber 配置和使用者選擇的詞庫，建構翻譯校正替換器的 helper
        // 當翻譯語言為「雙向中英」時，根據 speaker 自動判斷來源/目標語言
        public void UpdateTranslationTextReplacerHelper(TranscriberConfig config, WordSet wordSet)
        {
            // Builds one translation replacer per recognized source locale from the word set's
            // bilingual dictionary entries.
            string outputLocale = config.TranslationLanguageLocale;

            // With translation off, the helpers are emptied and no translation cache is
            // initialized.
            if (outputLocale == LanguageInfo.LocaleForOff)
            {
                Transcript.mTranslationTextReplacerHelpers = new();
                return;
            }

            // 清除翻譯快取（切換或重啟服務時重載）
            foreach(var locale in config.SpeechServiceConfig.SpeechRecognitionLanguages)
            {
                // The cache is initialized for every recognition language with this word set's ID,
                // before any helper is built.
                MyWordSetService.InitializeTranslationCache(locale, wordSet.Id);
            }

            // Only locales the dictionary contains can be a source. Helpers for other locales are
            // not touched by this method.
            foreach (var sourceLocale in wordSet.Dictionary.Locales)
            {
                // 只處理本次會議需要的語言
                if (!config.SpeechServiceConfig.SpeechRecognitionLanguages.Contains(sourceLocale))
                    continue;

                string targetLocale = outputLocale;
                // 雙向翻譯模式：根據來源語言決定目標語言
                // 例如：設定「中(臺灣)-英(美國)」→ 中文翻英文, 英文翻中文
                if (outputLocale == LanguageInfo.LocaleForBiT)
                {
                    // Example: with Locale1 zh-TW and Locale2 en-US, zh-TW maps to en-US and en-US
                    // maps to zh-TW. Any other source locale maps to Locale1.
                    targetLocale = sourceLocale == config.SpokenLanguageLocale1
                        ? config.SpokenLanguageLocale2
                        : config.SpokenLanguageLocale1;
                }
                // Pairs with the same source and target, or a target missing from the dictionary,
                // get no helper.
                if (sourceLocale == targetLocale) continue;
                if(!wordSet.Dictionary.Locales.Contains(targetLocale) ) continue;

                var replacements = new List<Tuple<string, string, bool>>();
                // Ordinal comparison, so originals that differ only in letter case are kept as
                // separate keys.
                var addedOriginals = new HashSet<string>(StringComparer.Ordinal);

                foreach (var entry in wordSet.Dictionary.Entries)
                {
                    // Entries lacking either side of the pair are skipped.
                    var keys = entry.GetKeys();
                    // Dictionary 至少要存在一組翻譯
                    if (!keys.Contains(sourceLocale) || !keys.Contains(targetLocale)) continue;

                    var original = entry[sourceLocale];
                    var correction = entry[targetLocale];

                    // Empty or whitespace-only text on either side is skipped.
                    if (original is null || correction is null ||
                        string.IsNullOrWhiteSpace(original) || string.IsNullOrWhiteSpace(correction))
                        continue;

                    //『處理語音轉文字可能會在辨識出的文稿中帶上雙引號，會造成翻譯結果也帶雙引號』的特殊狀況
                    original = original.Replace("\"", "");//不管前後統一把雙引號都刪掉
                    // 替換不支持忽略大小寫(U+00DF變小寫結果不唯一)，但是多個小寫變一個大寫是有可能的，為避免重複的替換條件全忽略
                    if (!addedOriginals.Add(original))
                        continue;
                    // Example: the entries "\"AI\"" and "AI" both become "AI" once quotes are
                    // removed, so only the first is kept. Tuples have the same shape as the fuzzy
                    // word replacements.
                    var replacement = Tuple.Create(original, correction, entry.IsCaseSensitive);
                    replacements.Add(replacement);
                }

                // Stored even when no entry qualified, giving that locale a helper with no
                // replacements.
                Transcript.mTranslationTextReplacerHelpers[sourceLocale] = new TextReplacerHelper(replacements);
            }
        }

        //--------------------------------------------

        /// <summary>
        /// Transcript 的 IsTranscribing 變更時，通知依賴它的 UI 繫結
        /// </summary>
        private void OnTranscriptInnerPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only IsTranscribing changes trigger a refresh; other transcript properties are
            // ignored.
            if (e.PropertyName == nameof(Transcript.IsTranscribing))
                NotifyTranscriptDependentProperties();
        }

        private void NotifyTranscriptDependentProperties()
        {
            // IsVisualizeSectionVisible is computed from Transcript.IsTranscribing, so it has to
            // be raised by hand when that value changes.
            OnPropertyChanged(nameof(IsVisualizeSectionVisible));
            OnPropertyChanged(nameof(IsCopySummaryTextVisible));
            OnPropertyChanged(nameof(IsEditSummaryVisible));
        }

        /// <summary>
        /// 用目前下拉選單顯示的模板（不寫入 Transcript.ContentType）重新產生 GPT 總結；與「編輯」共用等待期 UI。
        /// </summary>
        public async Task ConfirmRegenerateWithCurrentTemplateAsync()
        {
            // Regeneration is refused while recording or when no template with an ID is selected.
            if (Transcript.IsTranscribing)
                return;
            if (SelectedSummaryTemplateItem?.Id == null)
                return;

            // The visual summary state is reset before the dialog, so it is cleared even if the
            // user cancels.
            ResetVisualizeState();

            var confirmed = await ShowConfirmationDialogAsync();
            if (!confirmed)
                return;

            await DoGptSummarize(false, true);
        }

        /// <summary>
        /// True while any of the four summary activities is running.
        /// </summary>
        public bool IsSummaryOperationActive => IsSummarizing || IsSummaryTranslating || IsVisualizing || IsSummaryEditing;
        public bool IsVisualizeSectionVisible => !Transcript.IsTranscribing && !IsSummaryEditing;
        /// <summary>
        /// The visualize button stays enabled while a visual summary is already running; only
        /// summarizing, translating and editing turn it off.
        /// </summary>
        public bool IsVisualizeButtonEnabled => !IsSummarizing && !IsSummaryTranslating && !IsSummaryEditing;
        public bool IsSummaryEditPlaceholderVisible => IsSummaryEditing && string.IsNullOrEmpty(SummaryEditText);

        [RelayCommand]
        private void StartSummaryEdit()
        {
            // CRLF is replaced first, then any remaining LF, so every line break ends up as "\r".
            // Example: "a\r\nb\nc" becomes "a\rb\rc".
            _summaryEditOriginalText = SummaryText.Replace("\r\n", "\r").Replace("\n", "\r");
            // The edit box gets the summary unchanged; only the stored original is normalized.
            SummaryEditText = SummaryText;
            IsSummaryEditing = true;
            // The page fills its rich edit box with the same text.
            MyDelegate?.OnInitializeSummaryRichEditBox(SummaryEditText);
        }

        [RelayCommand]
        private void CancelSummaryEdit()
        {
            // Cancelling discards the draft and clears the search state; SummaryText itself is not
            // changed.
            _summaryEditOriginalText = "";
            HasSummaryPendingChanges = false;
            SummaryEditText = "";
            IsSummaryEditing = false;
            ResetSummarySearchState();
        }
    }
}
