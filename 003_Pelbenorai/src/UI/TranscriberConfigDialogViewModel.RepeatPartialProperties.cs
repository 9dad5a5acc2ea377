using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

/// <summary>
/// 轉譯器配置對話框 ViewModel。
/// </summary>
public partial class TranscriberConfigDialogViewModel
    : BaseWindowPageViewModel, IRecipient<UiLanguageChangedMessage>
{
    #region Observable Properties

    /// <summary>是否正在下載模型。</summary>
    [ObservableProperty]
    public partial bool IsModelDownloading { get; set; }

    /// <summary>模型下載進度（0-100）。</summary>
    [ObservableProperty]
    public partial double ModelDownloadPercent { get; set; }

    /// <summary>模型下載狀態文字。</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasModelDownloadStatusText))]
    public partial string ModelDownloadStatusText { get; set; }

    /// <summary>是否可使用多語言功能（依訂閱方案）。</summary>
    [ObservableProperty]
    public partial bool CanUseMultiSttLanguage { get; set; } = false;

    /// <summary>
    /// 實際使用的語言限制數量。
    /// 綁定至 ViewModel 屬性而非 XAML 直接引用。
    /// </summary>
    [ObservableProperty]
    public partial int SttLanguageLimit { get; set; } = 1;

    /// <summary>啟用新增語言按鈕（小於語言限制數量時啟用）。</summary>
    [ObservableProperty]
    public partial bool EnableAddSttLanguage { get; set; }

    /// <summary>語言集合。</summary>
    [ObservableProperty]
    public partial ObservableCollection<LanguageInfo> SttLanguages { get; set; }

    /// <summary>StableTranscribe 分割速度。</summary>
    [ObservableProperty]
    public partial double TranscribeSegmentationSpeed { get; set; }

    /// <summary>是否啟用語意分段。False = 只有「每行講者」單一選項；True = 顯示 Slow / Medium / Fast 速度選項。</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(UseManualSegmentation))]
    public partial bool EnableSemanticSegmentation { get; set; }

    /// <summary>分段控制 Expander 展開狀態。</summary>
    [ObservableProperty]
    public partial bool SegmentationExpanded { get; set; }

    /// <summary>是否可使用 Info+ 模型的講者分類功能（平台允許 + 訂閱 Plus）。</summary>
    [ObservableProperty]
    public partial bool CanUseSpeakerDiarization { get; set; }

    /// <summary>是否啟用講者分類（持久化設定、平台為基準）。</summary>
    [ObservableProperty]
    public partial bool EnableSpeakerDiarization { get; set; }

    /// <summary>講者分類開關是否可操作。</summary>
    [ObservableProperty]
    public partial bool CanToggleSpeakerDiarization { get; set; }

    /// <summary>是否可使用麥克風與桌面音分離功能。</summary>
    [ObservableProperty]
    public partial bool CanUseMicSeparation { get; set; }

    /// <summary>麥克風與桌面音分離功能是否啟用（持久化設定、平台為基準）。</summary>
    [ObservableProperty]
    public partial bool EnableMicSeparation { get; set; }

    /// <summary>目前選取的講者分類模式。</summary>
    [ObservableProperty]
    public partial SpeakerDiarizationMode SelectedDiarizationMode { get; set; }

    /// <summary>是否有任何可用的講者分離方式。</summary>
    [ObservableProperty]
    public partial bool CanUseAnyDiarization { get; set; }

    /// <summary>是否顯示 8-channel 環境音訊需求提示。</summary>
    [ObservableProperty]
    public partial bool ShowMicSeparation8chGuide { get; set; }

    /// <summary>持久化設定：STT 敏感詞過濾是否啟用。</summary>
    [ObservableProperty]
    public partial bool EnableProfanityFilter { get; set; }

    /// <summary>翻譯目標語言綁定。</summary>
    [ObservableProperty]
    public partial LanguageInfo SelectedTranslateLanguageInfo { get; set; }

    /// <summary>持久化設定：同步翻譯模式。</summary>
    [ObservableProperty]
    public partial int TranslateSimultaneousMode { get; set; }

    /// <summary>是否可操作翻譯相關設定。</summary>
    [ObservableProperty]
    public partial bool CanUseSimultaneousTranslation { get; set; }

    /// <summary>是否可操作即時翻譯相關設定。</summary>
    [ObservableProperty]
    public partial bool CanUseRTI { get; set; }

    /// <summary>即時語音翻譯是否啟用。</summary>
    [ObservableProperty]
    public partial bool EnableRTI { get; set; }

    /// <summary>即時語音翻譯功能是否受限（模型不支援或訂閱方案不足）。</summary>
    [NotifyPropertyChangedFor(nameof(IsInstantTranslationTemporarilyRestricted))]
    [ObservableProperty]
    public partial bool IsUnsupportedInstantTranslation { get; set; }

    /// <summary>雲端 API 是否不支援即時語音翻譯。</summary>
    [ObservableProperty]
    public partial bool IsUnsupportedCloudInstantTranslation { get; set; }

    /// <summary>錄音期間為 true，即時語音翻譯 UI 項目禁用。<para>詳見 <see cref="IsInstantTranslationTemporarilyRestricted"/>。</para></summary>
    [NotifyPropertyChangedFor(nameof(IsInstantTranslationTemporarilyRestricted))]
    [ObservableProperty]
    public partial bool IsRecordingRestricted { get; set; }

    /// <summary>當即時語音翻譯功能受限時，顯示的警告訊息。</summary>
    [ObservableProperty]
    public partial string UnsupportedInstantTranslationMessage { get; set; }

    /// <summary>雲端 API 不支援即時語音翻譯時顯示的警告訊息。</summary>
    [ObservableProperty]
    public partial string UnsupportedCloudInstantTranslationMessage { get; set; }

    /// <summary>
    /// System Glossary 功能是否受限（訂閱方案不足）。
    /// </summary>
    [ObservableProperty]
    public partial bool IsUnsupportedSystemGlossary { get; set; }

    /// <summary>即時語音翻譯使用的講者名稱集合。</summary>
    [ObservableProperty]
    public partial ObservableCollection<string> SpeakerNamesForRTI { get; set; }

    #endregion
}
