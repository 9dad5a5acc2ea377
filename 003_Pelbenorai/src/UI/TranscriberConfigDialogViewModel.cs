/*
 * Loads a saved TranscriberConfig into bindable state for a profile dialog, and gates each feature
 * by license capability flags, import-file or batch mode, and the plan engine. The constructor
 * only stores its inputs. Each ActivateMessenger call queues an async load on the dispatcher. That
 * load runs InitCapability first and then copies the config values in a fixed order, because later
 * steps read flags set by earlier ones. A version counter shared with DeactivateMessenger decides
 * whether the finished load starts or stops audio device monitoring. Most properties are
 * CommunityToolkit [ObservableProperty] fields, and NotifyPropertyChangedFor re-raises change
 * notifications for the computed properties that read them.
 */
using System.Collections.ObjectModel;
using com.dormetro.windows.license.utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialogViewModel : BaseWindowPageViewModel, IRecipient<UiLanguageChangedMessage>
{
    /// <summary>
    /// Resolved once from the app's service container in the constructor.
    /// </summary>
    public readonly IWordSetService MyWordSetService;

    /// <summary>
    /// The config passed to the constructor; UpdateConfig reads every initial value from it.
    /// </summary>
    public TranscriberConfig MyConfig { get; private set; }
    /// <summary>
    /// Its Capability flags decide the CanUse... values set in InitCapability and UpdateConfig.
    /// </summary>
    public LicenseManager MyLicenseManager { get; }
    public HashSet<string> UsedLocales;

    #region Basic

    /// <summary>
    /// Besides driving the three Show... properties, batch mode also blocks simultaneous
    /// translation and STT refinement, and it forces the translation language to Off during
    /// UpdateConfig.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowTranslationTab))]
    [NotifyPropertyChangedFor(nameof(ShowSegmentationSpeed))]
    [NotifyPropertyChangedFor(nameof(ShowVoiceInputSource))]
    private bool _isBatchMode;

    /// <summary>
    /// Set in the constructor and set true only after the first queued UpdateConfig finishes in
    /// ActivateMessenger; nothing shown resets it.
    /// </summary>
    public bool IsInitConfigFinished;

    [ObservableProperty]
    private ActionType _myActionType;

    [ObservableProperty]
    private string _title = "";

    [ObservableProperty]
    private bool _showRemainingTime;

    [ObservableProperty]
    private string _remainingTimeText = string.Empty;

    private float? _remainingMinutes;

    [ObservableProperty]
    private TranscriberConfigIcon _builtInIcon = TranscriberConfigIcon.icn_general;

    #endregion Basic

    #region Languages

    /// <summary>
    /// Copied from ExperimentalFeatureService.IsEnabled; when it is false, UpdateConfig ignores the
    /// saved engine and selects Azure.
    /// </summary>
    [ObservableProperty]
    private bool _canUseLocalAsrEngine;

    /// <summary>
    /// An index into SttEngineOptions, chosen at the end of UpdateConfig; a saved engine that is
    /// not in the options falls back to index 0.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SelectedSttEngine))]
    [NotifyPropertyChangedFor(nameof(IsLocalEngine))]
    [NotifyPropertyChangedFor(nameof(IsAzureEngine))]
    [NotifyPropertyChangedFor(nameof(IsWhisperEngine))]
    [NotifyPropertyChangedFor(nameof(IsTaigiEngine))]
    [NotifyPropertyChangedFor(nameof(IsSegmentationSettingApplicable))]
    [NotifyPropertyChangedFor(nameof(IsLanguageSelectionVisible))]
    private int _selectedSttEngineIndex;

    [ObservableProperty]
    private bool _isLocalModelMissing;

    [ObservableProperty]
    private string _localModelMissingMessage = "";

    [ObservableProperty]
    private bool _isModelDownloading;

    [ObservableProperty]
    private double _modelDownloadPercent;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasModelDownloadStatusText))]
    private string _modelDownloadStatusText = "";

    /// <summary>
    /// Holds the same license-derived limit that UpdateConfig writes to SttLanguageLimit.
    /// </summary>
    private int _azureSttLanguageLimit = 1;

    /// <summary>
    /// The default of 2 is always overwritten by UpdateConfig, which yields 1 when multiple
    /// languages are not licensed.
    /// </summary>
    [ObservableProperty]
    private int _sttLanguageLimit = 2;

    [ObservableProperty]
    private bool _enableAddSttLanguage = true;

    [ObservableProperty]
    private ObservableCollection<LanguageInfo> _sttLanguages = new ObservableCollection<LanguageInfo>();

    [ObservableProperty]
    private bool _canUseMultiSttLanguage;

    #endregion Languages

    #region Segmentation

    /// <summary>
    /// Kept at 3.0 unless the saved silence timeout is positive, in which case UpdateConfig
    /// converts that timeout into a speed.
    /// </summary>
    [ObservableProperty]
    private double _transcribeSegmentationSpeed = 3.0; // default val

    [ObservableProperty]
    private bool _segmentationExpanded;

    /// <summary>
    /// UpdateConfig sets this true when the saved silence timeout is zero or negative.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(UseManualSegmentation))]
    private bool _enableSemanticSegmentation = true;

    #endregion Segmentation

    #region Diarization

    [ObservableProperty]
    private bool _canUseSpeakerDiarization;

    [ObservableProperty]
    private bool _enableSpeakerDiarization;

    [ObservableProperty]
    private bool _canToggleSpeakerDiarization;

    [ObservableProperty]
    private bool _canUseMicSeparation;

    [ObservableProperty]
    private bool _enableMicSeparation;

    [ObservableProperty]
    private SpeakerDiarizationMode _selectedDiarizationMode;

    [ObservableProperty]
    private bool _canUseAnyDiarization;

    [ObservableProperty]
    private bool _showMicSeparation8chGuide;

    /// <summary>
    /// The mode that FromFlags derives from the saved diarization and mic-separation flags.
    /// </summary>
    private SpeakerDiarizationMode _configuredDiarizationMode;
    /// <summary>
    /// Set true in UpdateConfig just before the configured mode is assigned and
    /// UpdateDiarizationModeAvailability runs.
    /// </summary>
    private bool _pendingConfiguredDiarizationRestore;

    #endregion Diarization

    #region Profanity Filter

    [ObservableProperty]
    private bool _enableProfanityFilter;

    #endregion Profanity Filter

    #region Translation

    [ObservableProperty]
    private LanguageInfo _selectedTranslateLanguageInfo;

    /// <summary>
    /// Holds 0 or 1; UpdateConfig sets 1 only when simultaneous translation is allowed and the
    /// saved TranslationMode is above 0.
    /// </summary>
    [ObservableProperty]
    private int _translateSimultaneousMode;

    [ObservableProperty]
    private bool _canUseSimultaneousTranslation;

    [ObservableProperty]
    private bool _canUseRTI;

    [ObservableProperty]
    private bool _enableRTI;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsInstantTranslationTemporarilyRestricted))]
    private bool _isUnsupportedInstantTranslation;

    [ObservableProperty]
    private bool _isUnsupportedCloudInstantTranslation;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsInstantTranslationTemporarilyRestricted))]
    private bool _isRecordingRestricted;

    /// <summary>
    /// True when either source flag is true; both fields notify this property when they change.
    /// </summary>
    public bool IsInstantTranslationTemporarilyRestricted => IsUnsupportedInstantTranslation || IsRecordingRestricted;

    [ObservableProperty]
    private string _unsupportedInstantTranslationMessage = "";

    [ObservableProperty]
    private string _unsupportedCloudInstantTranslationMessage = "";

    #endregion Translation

    #region SystemGlossary

    [ObservableProperty]
    private bool _isUnsupportedSystemGlossary;

    #endregion SystemGlossary

    #region RTI

    [ObservableProperty]
    private ObservableCollection<string> _speakerNamesForRTI;

    [ObservableProperty]
    private string _selectedSpeakerForRTI;

    [ObservableProperty]
    private int _speechRateForRTI = 1;

    [ObservableProperty]
    private string _playbackLocaleForRTI = "";

    #endregion RTI

    #region Caption

    [ObservableProperty]
    private bool _canUseCaption;

    [ObservableProperty]
    private bool _enableCaption;

    [ObservableProperty]
    private List<SummaryTemplateItem> _summaryTemplates = new List<SummaryTemplateItem>();

    [ObservableProperty]
    private SummaryTemplateItem _selectedSummaryTemplateItem = SummaryTemplateItem.DefaultTemplate;

    #endregion Caption

    #region SttRefinement

    [ObservableProperty]
    private bool _canUseSttRefinement;

    [ObservableProperty]
    private bool _canUseSttRefinementBasic;

    [ObservableProperty]
    private bool _canUseSttRefinementAdvanced;

    [ObservableProperty]
    private bool _turnOnSttRefinement;

    /// <summary>
    /// Stays Off when STT refinement is unavailable, which in turn leaves the saved cloud instant
    /// mode unforced.
    /// </summary>
    [ObservableProperty]
    private SttRefinementConfig.ModelType _sttRefinementEnableModelType = SttRefinementConfig.ModelType.Off;

    [ObservableProperty]
    private string _sttRefinementContextDescription = string.Empty;

    [ObservableProperty]
    private bool _sttRefinementHideOriginalTranscript;

    #endregion SttRefinement

    #region CloudTranslation

    [ObservableProperty]
    private bool _canUseCloudTranslation = false;

    [ObservableProperty]
    private bool _hasCloudTranslationTTS = false;

    [ObservableProperty]
    private bool _hasCloudTranslationTranslationMode = false;

    private CloudTranslationModule cloudTranslation;

    [ObservableProperty]
    private ObservableCollection<ChannelInfo> _channels;

    [ObservableProperty]
    private ChannelInfo _selectedChannel;

    [ObservableProperty]
    private bool _cloudTranslationInstantMode;

    [ObservableProperty]
    private string _channelTitle = "";

    [ObservableProperty]
    private bool _enableCloudTranslationTts = true;

    #endregion CloudTranslation

    [ObservableProperty]
    private bool _enableMakeTranscription;

    #region InputSource

    // 新增:音量刷新時間戳
    private DateTime mMicLastUpdateTime = DateTime.Now;
    private DateTime mSpeakerLastUpdateTime = DateTime.Now;

    /// <summary>
    /// NAudio capture of the selected microphone.
    /// </summary>
    private WasapiCapture? mMicCapture;

    /// <summary>
    /// NAudio loopback capture, which records what the output device plays.
    /// </summary>
    private WasapiLoopbackCapture? mSpeakerCapture;

    [ObservableProperty]
    private bool _canUseInputMic = true;

    private bool _suppressAudioDeviceHandler;

    [ObservableProperty]
    private bool _canModifyMicrophone = true;

    [ObservableProperty]
    private ObservableCollection<string> _microphoneNames;

    [ObservableProperty]
    private string _selectedMicrophone;

    [ObservableProperty]
    private double _microphoneVolumeMeter = -45;

    [ObservableProperty]
    private bool _showMicrophoneVolumeMeter = true;

    [ObservableProperty]
    private bool _hasMicrophonePermission = true;

    [ObservableProperty]
    private bool _canUseSystemSpeaker = true;

    [ObservableProperty]
    private ObservableCollection<string> _speakerNames;

    [ObservableProperty]
    private string _selectedSpeaker = "";

    [ObservableProperty]
    private bool _showSpeakerVolumeMeter = true;

    [ObservableProperty]
    private double _speakerVolumeMeter = -45;

    [ObservableProperty]
    private string _importAudioFilePath;

    [ObservableProperty]
    private double _importAudioFileSeconds = 0.0;

    [ObservableProperty]
    private bool _isImportFile;

    #endregion InputSource

    #region Glossaries

    public int GlossaryLimit;
    public int FuzzyWordLimit;
    public int TranslationDictionaryLimit;

    [ObservableProperty]
    private ObservableCollection<WordSet> _wordSetList;

    [ObservableProperty]
    private WordSet _selectedWordSet;

    [ObservableProperty]
    private bool _havePresetGlossary;

    [ObservableProperty]
    private bool _canUseSystemGlossary;

    [ObservableProperty]
    private ObservableCollection<SystemGlossaryOption> _systemGlossaryCategoryList;

    [ObservableProperty]
    private SystemGlossaryOption _selectedSystemGlossaryCategory;

    [ObservableProperty]
    private bool _enableCustomGlossary;

    [ObservableProperty]
    private string _customGlossaryString = "";

    [ObservableProperty]
    private string _customGlossaryCountText = "";

    [ObservableProperty]
    private bool _canUseFuzzyWordCorrection;

    [ObservableProperty]
    private string _fuzzyWordCorrectionCountText = "";

    [ObservableProperty]
    private bool _enableFuzzyWordCorrection;

    [ObservableProperty]
    private string _fuzzyWordCorrectionString = "";

    [ObservableProperty]
    private string _fuzzyWordTextBoxPlaceholderText = "";

    [ObservableProperty]
    private bool _canUseTranslationDictionary;

    [ObservableProperty]
    private string _translationDictionaryCountText = "";

    [ObservableProperty]
    private bool _enableTranslationDictionary;

    [ObservableProperty]
    private string _translationDictionaryString = "";

    [ObservableProperty]
    private string _translationTextBoxPlaceholderText = "";

    /// <summary>
    /// The instance never changes, so bindings stay attached; UpdateConfig fills it through
    /// BuildChannelNameItems from the capturer config's channel names.
    /// </summary>
    public ObservableCollection<ChannelNameItem> ChannelNameItems { get; } = new();

    public OnShowLanguageResourceSelectWindow OnShowLanguageResourceSelectWindowDelegate;

    #endregion Glossaries

    /// <summary>
    /// Stores inputs without loading any values. IsBatchMode must be set here because
    /// InitCapability reads it later. The recording restriction is copied straight from the config.
    /// </summary>
    public TranscriberConfigDialogViewModel(TranscriberConfig config, TranscriberConfigDialogViewModel.ActionType actionType, bool isBatchMode = false)
    {
        MyLicenseManager = App.GetService<LicenseManager>();
        MyWordSetService = App.GetService<IWordSetService>();

        MyActionType = actionType;
        MyConfig = config;
        IsBatchMode = isBatchMode;
        IsRecordingRestricted = MyConfig.IsRecordRestricted;

        IsInitConfigFinished = false;
    }

    /// <summary>
    /// Derives the CanUse... flags from the license flags, import-file status and batch mode. An
    /// import file turns off RTI, caption, microphone, system speaker and every cloud translation
    /// flag. It must run before the rest of UpdateConfig, because later steps branch on these
    /// values.
    /// </summary>
    private void InitCapability()
    {
        IsImportFile = MyConfig.IsImportFile();

        // Diarization can't be toggled while modifying a profile during transcription if the
        // config already has it on; in every other case it can be toggled.
        CanToggleSpeakerDiarization = !(MyActionType == ActionType.ModifyInTranscribing && MyConfig.EnableSpeakerDiarization);

        CanUseMultiSttLanguage = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.MultipleTranscriptionLanguage);
        CanUseSpeakerDiarization = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SpeakerDiarzation);
        CanUseRTI = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.RealtimeInterpretation) && !IsImportFile;
        CanUseSimultaneousTranslation = !IsBatchMode && MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SimultaneousTranslationNormal);
        CanUseCaption = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.Caption) && !IsImportFile;

        CanUseInputMic = !IsImportFile;
        CanUseSystemSpeaker = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SystemAudioSource) && !IsImportFile;

        CanUseSystemGlossary = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.ProfessionalGlossary);
        // Any one of the three tiers is enough to enable the feature.
        CanUseFuzzyWordCorrection = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionMini) ||
                                    MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionNormal) ||
                                    MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionMax);
        CanUseTranslationDictionary = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryMini) ||
                                      MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryNormal) ||
                                      MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryMax);
        // The plan engine decides the three cloud translation capabilities, and all three are
        // false for an import file.
        var pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        CanUseCloudTranslation = !IsImportFile && pelbenorPlanEngine.HasCloudTranslationCapability();
        HasCloudTranslationTTS = !IsImportFile && pelbenorPlanEngine.HasCloudTranslationTtsCapability();
        HasCloudTranslationTranslationMode = !IsImportFile && pelbenorPlanEngine.HasCloudTranslationRealtimeInterpretationCapability();
    }

    /// <summary>
    /// Copies MyConfig into properties. Language limits come before languages are added, and STT
    /// refinement comes before cloud translation, since cloud instant mode reads the refinement
    /// model type. Engine selection and its constraints come near the end, and
    /// UpdateEnableMakeTranscription runs last so it sees the final state.
    /// </summary>
    private async Task UpdateConfig()
    {
        InitCapability();

        var config = MyConfig;
        // The "icn_add" marker means a new profile: it gets the localized new-profile title and
        // the general icon. Otherwise an icon string that can't be parsed leaves BuiltInIcon at
        // its current value.
        if (config.BuiltInIcon == "icn_add")
        {
            Title = MyLanguageHelper.New_Profile_;
            BuiltInIcon = TranscriberConfigIcon.icn_general;
        }
        else
        {
            Title = config.Title;
            if (Enum.TryParse(config.BuiltInIcon, out TranscriberConfigIcon icon))
            {
                BuiltInIcon = icon;
            }
        }

        // Tiers give 10, 4 or 2 languages, and 2 when no tier flag is present. For example, only
        // TranscriptionLanguageNormal gives 4, and no multi-language capability gives 1.
        int sttLanguageLimit = 1;
        if (CanUseMultiSttLanguage)
        {
            if (MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranscriptionLanguageMax))
            {
                sttLanguageLimit = 10;
            }
            else if (MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranscriptionLanguageNormal))
            {
                sttLanguageLimit = 4;
            }
            else if (MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranscriptionLanguageMini))
            {
                sttLanguageLimit = 2;
            }
            else
            {
                sttLanguageLimit = 2;
            }
        }

        SttLanguageLimit = sttLanguageLimit;
        _azureSttLanguageLimit = sttLanguageLimit;

        var stt = config.SpeechServiceConfig;
        // Only the first min(saved count, limit) locales are checked. For example, 5 saved with a
        // limit of 4 checks the first 4. Entries whose language info is not on are skipped, so
        // fewer than the limit may be added.
        for (int i = 0; i < Math.Min(stt.SpeechRecognitionLanguages.Length, SttLanguageLimit); i++)
        {
            var sttLang = MyLanguageHelper.GetSttLanguageInfo(stt.SpeechRecognitionLanguages[i], "");
            if (sttLang.IsOn()) SttLanguages.Add(sttLang);
        }
        UpdateEnableAddSttLanguage();
        // A timeout of 0 turns semantic segmentation on, keeps the speed at 3.0 and collapses the
        // panel. A positive timeout converts to a speed and expands the panel.
        int silenceMs = config.SpeechServiceConfig.SilenceSegmentationTimeoutMs;
        EnableSemanticSegmentation = silenceMs <= 0;
        if (!EnableSemanticSegmentation)
        {
            TranscribeSegmentationSpeed = TimeoutMsSpeedConverter.TimeoutMsToSpeed(silenceMs);
        }
        SegmentationExpanded = !EnableSemanticSegmentation;

        _configuredDiarizationMode = SpeakerDiarizationModeExtensions.FromFlags(
            config.EnableSpeakerDiarization, config.EnableMicSeparation);
        _pendingConfiguredDiarizationRestore = true;
        SelectedDiarizationMode = _configuredDiarizationMode;
        UpdateDiarizationModeAvailability();

        BuildChannelNameItems(config.SpeechAudioCapturerConfig.ChannelNames);

        EnableProfanityFilter = config.EnableProfanityFilter;

        var translation = config.TranslationConfig;
        // Saved simultaneous mode is dropped to 0 when the capability is missing, for example in
        // batch mode.
        if (CanUseSimultaneousTranslation && translation.TranslationMode > 0)
        {
            TranslateSimultaneousMode = 1;
        }
        else
        {
            TranslateSimultaneousMode = 0;
        }

        // Without RTI capability the RTI properties keep their field defaults, such as a speech
        // rate of 1.
        if (CanUseRTI)
        {
            EnableRTI = translation.EnableRTI;
            SelectedSpeakerForRTI = translation.SpeakerForRTI;
            SpeechRateForRTI = translation.SpeechRateForRTI;
            PlaybackLocaleForRTI = translation.PlaybackLocaleForRTI;
        }

        // Batch mode shows translation as Off whatever the saved locale is.
        SelectedTranslateLanguageInfo = IsBatchMode ? LanguageInfo.Off : MyLanguageHelper.GetLanguageInfo(translation.LanguageLocale, "");

        ConfigAudioSource(config);
        // 設定摘要範本
        {
            var summaryTemplateService = App.GetService<ISummaryTemplateService>();

            SummaryTemplates = summaryTemplateService.GetAllTemplates();
            // The saved ContentType is used as the template id.
            SelectedSummaryTemplateItem = summaryTemplateService.GetTemplateById(config.ContentType);
        }
        if (CanUseCaption)
        {
            EnableCaption = !IsImportFile && config.EnableCaption;
        }

        ConfigLanguageResources(config);

        // Refinement needs a basic or advanced license and no batch mode.
        CanUseSttRefinementBasic = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementBasic);
        CanUseSttRefinementAdvanced = MyLicenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementAdvanced);
        CanUseSttRefinement = !IsBatchMode && (CanUseSttRefinementBasic || CanUseSttRefinementAdvanced);
        if (CanUseSttRefinement)
        {
            var enableModelType = config.SttRefinementConfig.EnableModelType;
            // A saved model the license lacks is swapped for the other tier. For example, Advanced
            // saved with only the Basic flag becomes Basic, and the reverse also holds.
            if (!CanUseSttRefinementAdvanced && config.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Advanced)
            {
                enableModelType = SttRefinementConfig.ModelType.Basic;
            }
            else if (!CanUseSttRefinementBasic && config.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Basic)
            {
                enableModelType = SttRefinementConfig.ModelType.Advanced;
            }
            TurnOnSttRefinement = enableModelType != SttRefinementConfig.ModelType.Off;
            SttRefinementEnableModelType = enableModelType;
            SttRefinementContextDescription = config.SttRefinementConfig.ContextDescription;
            SttRefinementHideOriginalTranscript = config.SttRefinementConfig.HideOriginalTranscript;
        }

        if (CanUseCloudTranslation)
        {
            var channelID = config.CloudTranslationConfig.ChannelID;
            EnableCloudTranslationTts = config.CloudTranslationConfig.TtsAvailability;
            // Instant mode is forced false whenever a refinement model is active, and otherwise
            // keeps its saved value.
            CloudTranslationInstantMode = (SttRefinementEnableModelType != SttRefinementConfig.ModelType.Off) ? false : config.CloudTranslationConfig.InstantMode;
            // After loading, the channel whose Id matches the saved ChannelID is selected, else
            // the first one; with no channels, SelectedChannel is left unchanged.
            await LoadCloudTranslationChannelsAsync();
            if (Channels != null && Channels.Count > 0)
            {
                SelectedChannel = Channels.FirstOrDefault(channel => channel.Id == channelID) ?? Channels[0];
            }
        }

        // 本機 ASR 引擎（實驗性功能）
        CanUseLocalAsrEngine = App.GetService<ExperimentalFeatureService>().IsEnabled;
        // Array.IndexOf returns -1 for an engine not in SttEngineOptions, which the next line maps
        // to index 0.
        var savedEngine = CanUseLocalAsrEngine ? config.SpeechServiceConfig.Engine : SttEngineType.Azure;
        var engineIdx = Array.IndexOf(SttEngineOptions, savedEngine);
        SelectedSttEngineIndex = engineIdx >= 0 ? engineIdx : 0;
        // Constraints are applied only when the local engine is selected.
        if (IsLocalEngine)
        {
            ApplyEngineConstraints();
        }

        UpdateEnableMakeTranscription();
    }

    /// <summary>
    /// These three are computed from IsBatchMode, whose field notifies them on change.
    /// </summary>
    public bool ShowTranslationTab => !IsBatchMode;
    public bool ShowSegmentationSpeed => !IsBatchMode;
    public bool ShowVoiceInputSource => !IsBatchMode;

    /// <summary>
    /// Changes on every activation and deactivation, so a queued load can tell whether it is still current.
    /// </summary>
    private int _activationVersion;

    /// <summary>
    /// Each activation bumps the version and queues an async load on the UI dispatcher. The load
    /// captures its own version, so a deactivation or a later activation during the awaits can be
    /// detected afterward. The config is reloaded on every activation.
    /// </summary>
    public override void ActivateMessenger()
    {
        base.ActivateMessenger();

        var version = ++_activationVersion;
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            await UpdateConfig();
            IsInitConfigFinished = true;
            await CalculateAndDisplayRemainingTimeAsync();
            // The check runs after both awaits, so only a load that is still the latest starts
            // monitoring; any other load stops monitoring instead.
            if (version == _activationVersion)
            {
                StartMonitoringAudioDevices();
            }
            else
            {
                // Deactivated while loading: stop the captures the load opened.
                StopMonitoringAudioDevices();
            }
        });
    }

/// <summary>
/// Bumps the version so any in-flight load stops monitoring instead of starting it, and stops
/// monitoring at once for the case where no load is pending.
/// </summary>
public override void DeactivateMessenger()
    {
        base.DeactivateMessenger();
        _activationVersion++;
        StopMonitoringAudioDevices();
    }
}
