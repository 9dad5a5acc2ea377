using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

/// <summary>
/// The view model for the <see cref="TranscriberConfigDialog"/>.
/// </summary>
public partial class TranscriberConfigDialogViewModel : BaseWindowPageViewModel, CommunityToolkit.Mvvm.Messaging.IRecipient<UiLanguageChangedMessage>
{
    #region RTI

    /// <summary>
    /// Selected speaker to preview RTI audios.
    /// </summary>
    [ObservableProperty]
    private string? _selectedSpeakerForRTI;

    /// <summary>
    /// Playback speech rate (tempo scale) for RTI previews.
    /// </summary>
    [ObservableProperty]
    private int _speechRateForRTI;

    /// <summary>
    /// Locale code for RTI preview voices (e.g., zh-TW, zh-CN, en-US).
    /// </summary>
    [ObservableProperty]
    private string _playbackLocaleForRTI;

    #endregion

    #region SummaryTemplate

    /// <summary>
    /// All available summary templates.
    /// </summary>
    [ObservableProperty]
    private List<SummaryTemplateItem> _summaryTemplates;

    /// <summary>
    /// The currently selected summary template item.
    /// </summary>
    [ObservableProperty]
    private SummaryTemplateItem _selectedSummaryTemplateItem;

    /// <summary>
    /// Whether users can use Caption Mode feature.
    /// </summary>
    [ObservableProperty]
    private bool _canUseCaption;

    /// <summary>
    /// Whether to enable Caption Mode feature.
    /// </summary>
    [ObservableProperty]
    private bool _enableCaption;

    /// <summary>
    /// Whether the user can use the Modern Transcription Mode (STT refinement) feature.
    /// </summary>
    [ObservableProperty]
    private bool _canUseSttRefinement;

    /// <summary>
    /// Whether the user can use the basic Modern Transcription Mode (STT refinement) feature.
    /// </summary>
    [ObservableProperty]
    private bool _canUseSttRefinementBasic;

    /// <summary>
    /// Whether the user can use the advanced Modern Transcription Mode (STT refinement) feature.
    /// </summary>
    [ObservableProperty]
    private bool _canUseSttRefinementAdvanced;

    /// <summary>
    /// Whether to turn on the Modern Transcription Mode (STT refinement).
    /// </summary>
    [ObservableProperty]
    private bool _turnOnSttRefinement;

    /// <summary>
    /// To check how to refine and correct transcript sentences.
    /// </summary>
    [ObservableProperty]
    private SttRefinementConfig.ModelType _sttRefinementEnableModelType;

    /// <summary>
    /// Specific context that could be helpful when calling LLM to refine and correct transcript sentences.
    /// </summary>
    [ObservableProperty]
    private string _sttRefinementContextDescription;

    /// <summary>
    /// Whether to hide the original transcript when Modern Transcription Mode is on (Quick-Transcription view will hide it).
    /// </summary>
    [ObservableProperty]
    private bool _sttRefinementHideOriginalTranscript;

	#endregion

	#region Cloud Translation

    /// <summary>
    /// Whether users can use cloud translation features (based on account policy ICanUseCloudTranslation).
    /// </summary>
    [ObservableProperty]
    private bool _canUseCloudTranslation;

    /// <summary>
    /// Whether this device has text-to-speech (TTS) capability for cloud translation.
    /// </summary>
    [ObservableProperty]
    private bool _hasCloudTranslationTTS;

    /// <summary>
    /// Whether this device has translation mode capability for cloud translation.
    /// </summary>
    [ObservableProperty]
    private bool _hasCloudTranslationTranslationMode;

    /// <summary>
    /// Available translation channels for cloud translation.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ChannelInfo> _channels;

    /// <summary>
    /// The currently selected translation channel.
    /// </summary>
    [ObservableProperty]
    private ChannelInfo _selectedChannel;

    /// <summary>
    /// The currently selected channel title for cloud translation.
    /// </summary>
    [ObservableProperty]
    private string _channelTitle;

    /// <summary>
    /// Whether to enable text-to-speech for cloud translation (only available if HasCloudTranslationTTS is true).
    /// </summary>
    [ObservableProperty]
    private bool _enableCloudTranslationTts;

    /// <summary>
    /// Whether to use instant translation mode for cloud translation (only available if HasCloudTranslationTranslationMode is true).
    /// </summary>
    [ObservableProperty]
    private bool _cloudTranslationInstantMode;

	#endregion

	#region VIBase Related
    /// <summary>
    /// User can use realtime transcription to save all translated contents into file.
    /// </summary>
    [ObservableProperty]
    private bool _enableMakeTranscription;

    /// <summary>
    /// Notice whether the user can use any type of Microphone as Input.
    /// </summary>
    [ObservableProperty]
    private bool _canUseInputMic;

    /// <summary>
    /// A temp list of Microphone names with which users may choose as Input.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<string> _microphoneNames;

    /// <summary>
    /// The Microphone user chooses as Input.
    /// </summary>
    [ObservableProperty]
    private string? _selectedMicrophone;

    /// <summary>
    /// Notice whether the user can change their default Microphone setting.
    /// </summary>
    [ObservableProperty]
    private bool _canModifyMicrophone;

    /// <summary>
    /// A counter for Microphone volume.
    /// </summary>
    [ObservableProperty]
    private double _microphoneVolumeMeter;

    /// <summary>
    /// A Flag to show Microphone volume.
    /// </summary>
    [ObservableProperty]
    private bool _showMicrophoneVolumeMeter;

    /// <summary>
    /// Whether the user has microphone permission.
    /// </summary>
    [ObservableProperty]
    private bool _hasMicrophonePermission;

    /// <summary>
    /// Notice whether the user can use System Speaker as Input, and enable 'some UI will be automatically disabled' logic.
    /// Also notice whether the object is waiting for the user to give device-related authorization.
    /// </summary>
    [ObservableProperty]
    private bool _canUseSystemSpeaker;

    /// <summary>
    /// A temp list of Speaker names with which users may choose as Input.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<string> _speakerNames;

    #endregion
}
