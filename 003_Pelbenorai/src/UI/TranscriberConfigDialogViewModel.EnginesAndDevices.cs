/*
 * Backs the transcriber settings dialog's engine, language, diarization, translation, audio-device
 * and remaining-time settings. ApplyEngineConstraints, AddSttLanguage and RemoveSttLanguage each
 * end with the same refresh sequence: add-language flag, transcribe-button flag, translation
 * validation, then glossary preset. The device lists are rebuilt by UpdateMicrophones,
 * UpdateSpeakers and UpdateSpeakersForRTI, and index 0 of each list always holds the Off or
 * Default placeholder that the name getters and the transcribe-button rule compare against. A
 * UI-language change re-localizes titles, device lists and messages in place, reusing cached
 * values instead of recalculating. StartMonitoringAudioDevices and StopMonitoringAudioDevices must
 * be called as a pair, because the latter also unsubscribes and releases the capture objects.
 */
using Microsoft.UI.Dispatching;
using Dormetro.LocalModels;
using Microsoft.Windows.ApplicationModel.Resources;
using NLog;
using System.Collections.ObjectModel;
using System.Linq;
using Pelbenor.ai.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using WinRT;
using Microsoft.UI.Xaml.Controls;
using Windows.Graphics;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Services.LocalAi;
using Pelbenor.ai.Core.Services.LocalAsr;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialogViewModel : BaseWindowPageViewModel, IRecipient<UiLanguageChangedMessage>
{
    /// <summary>
    /// Builds a throwaway TranscriberConfig from the dialog's current values and asks the plan
    /// engine for its point consumption. It then passes that rate, plus the selected channel's
    /// language count and capacity, to the license manager for minutes left. On an invalid result
    /// or an exception, it hides the text and clears the cached minutes, so Receive cannot rebuild
    /// stale text.
    /// </summary>
    public async Task CalculateAndDisplayRemainingTimeAsync()
    {
        PelbenorPlanEngine planEngine = App.GetService<PelbenorPlanEngine>();
        // Imported files and plans without a point limit show no estimate, so nothing is computed.
        if (IsImportFile || !planEngine.IsPointLimit())
        {
            ShowRemainingTime = false;
            return;
        }

        try
        {
            // Only the fields that feed the point calculation are filled in; this object is not
            // kept after the call.
            TranscriberConfig tempConfig = new TranscriberConfig
            {
                SpeechServiceConfig = new SpeechServiceConfig
                {
                    SpeechRecognitionLanguages = SttLanguages.Select(x => x.locale).ToArray(),
                    EnableSpeakerDiarization = EnableSpeakerDiarization,
                    EnableMicSeparation = EnableMicSeparation
                },
                TranslationConfig = new TranslationConfig
                {
                    EnableRTI = EnableRTI,
                    LanguageLocale = SelectedTranslateLanguageInfo.Locale,
                    TranslationMode = TranslateSimultaneousMode
                },
                SttRefinementConfig = new SttRefinementConfig
                {
                    EnableModelType = SttRefinementEnableModelType
                },
                CloudTranslationConfig = new CloudTranslationConfig
                {
                    TtsAvailability = EnableCloudTranslationTts,
                    InstantMode = CloudTranslationInstantMode
                }
            };

            // The second argument is true only when a channel with a non-empty Id is selected; the
            // Off entry added in LoadCloudTranslationChannelsAsync has Id "", so it counts as no
            // channel. The int cast drops any fractional part.
            var pointConsuming = (int)planEngine.GetCurrentPointConsuming(
                tempConfig,
                !string.IsNullOrEmpty(SelectedChannel?.Id ?? String.Empty),
                false
            );

            // With no real channel, both the language count and the capacity stay null. A channel
            // whose Languages is null also yields a null count.
            int? transcribeLanguages = !string.IsNullOrEmpty(SelectedChannel?.Id ?? String.Empty)
                ? SelectedChannel?.Languages?.Length
                : null;
            int? capacityLimit = !string.IsNullOrEmpty(SelectedChannel?.Id ?? String.Empty)
                ? SelectedChannel?.Capacity
                : null;
            var remainingMinutes = await MyLicenseManager.GetTranscriptRemainingTime(
                pointConsuming,
                1,
                0,
                transcribeLanguages,
                capacityLimit,
                "en-US");
            
            // Null or negative means invalid; zero is accepted and shown as "0" minutes.
            if (!remainingMinutes.HasValue || remainingMinutes.Value < 0)
            {
                ShowRemainingTime = false;
                RemainingTimeText = string.Empty;
                _remainingMinutes = null;
                LogManager.GetCurrentClassLogger().Warn(
                    "GetTranscriptRemainingTime 回傳無效值: {RemainingMinutes}。已清空顯示文字",
                    remainingMinutes);
                return;
            }

            // Cached so Receive can rebuild the text in a new UI language without calling the
            // license manager again.
            _remainingMinutes = remainingMinutes.Value;
            ShowRemainingTime = true;
            RemainingTimeText = BuildRemainingTimeText(_remainingMinutes.Value);
        }
        catch (Exception ex)
        {
            ShowRemainingTime = false;
            RemainingTimeText = string.Empty;
            _remainingMinutes = null;
            LogManager.GetCurrentClassLogger().Error(ex, "計算剩餘時間出現異常。");
        }
    }

    /// <summary>
    /// Splits minutes into whole hours and minutes, truncating rather than rounding. For example,
    /// 135.7 gives (int)(135.7/60)=2 hours and (int)135.7 % 60 = 15 minutes, so the result is "2 H
    /// 15 M" with localized labels. For 45.9, hours is 0, so only "45 M" is shown.
    /// </summary>
    private string BuildRemainingTimeText(float remainMinutes)
    {
        int remainHours = (int)(remainMinutes / 60d);
        int remainMins = (int)remainMinutes % 60;

        var remainingTimeText = $"{MyLanguageHelper.Estimated_usable_time_}: ";
        if (remainHours > 0)
        {
            remainingTimeText += $"{remainHours} {MyLanguageHelper.H_} {remainMins} {MyLanguageHelper.M_}";
        }
        else
        {
            remainingTimeText += $"{remainMins} {MyLanguageHelper.M_}";
        }

        return remainingTimeText;
    }
    /// <summary>The recognition backend mapped from the combo's index.</summary>
    public SttEngineType SelectedSttEngine =>
        SelectedSttEngineIndex >= 0 && SelectedSttEngineIndex < SttEngineOptions.Length
            ? SttEngineOptions[SelectedSttEngineIndex]
            : SttEngineType.Azure;

    /// <summary>
    /// Every engine other than Azure counts as local; an out-of-range index maps to Azure, so it
    /// counts as not local.
    /// </summary>
    public bool IsLocalEngine => SelectedSttEngine != SttEngineType.Azure;

    public bool IsAzureEngine => SelectedSttEngine == SttEngineType.Azure;

    public bool IsWhisperEngine => SelectedSttEngine == SttEngineType.LocalWhisper;

    public bool IsTaigiEngine => SelectedSttEngine == SttEngineType.LocalWhisperTaigi;

    /// <summary>Speaker segmentation + timeout sliders only mean something for Azure.</summary>
    public bool IsSegmentationSettingApplicable => IsAzureEngine;

    /// <summary>
    /// The spoken-language picker is hidden for Taigi, whose recognition language is fixed.
    /// </summary>
    public bool IsLanguageSelectionVisible => !IsTaigiEngine;

    /// <summary>
    /// An empty status text, which is what a successful download leaves, hides the status line.
    /// </summary>
    public bool HasModelDownloadStatusText => !string.IsNullOrEmpty(ModelDownloadStatusText);

    /// <summary>
    /// The attribute also generates a cancel command whose cancellation arrives here through ct.
    /// Only OperationCanceledException is caught, so other exceptions leave this method, but the
    /// finally block still clears the busy flag and re-applies the engine constraints.
    /// </summary>
    [RelayCommand(IncludeCancelCommand = true)]
    private async Task DownloadSpeechModelAsync(CancellationToken ct)
    {
        var service = App.GetService<LocalAiModelService>();
        IsModelDownloading = true;
        ModelDownloadStatusText = "Preparing…";
        ModelDownloadPercent = 0;
        try
        {
            // The Progress callback sets the percent and maps the phase to text. Downloading shows
            // the percent, and Extracting or Verifying show "Installing…". Any other phase keeps
            // the previous text.
            var progress = new Progress<DownloadProgress>(p =>
            {
                ModelDownloadPercent = p.Percent;
                ModelDownloadStatusText = p.Phase switch
                {
                    ModelPhase.Downloading => $"Downloading… {p.Percent:F0}%",
                    ModelPhase.Extracting or ModelPhase.Verifying => "Installing…",
                    _ => ModelDownloadStatusText
                };
            });
            // Fetch the exact bundle for the selected (engine, language) — not every speech model.
            var lang = SttLanguages.Count > 0 ? SttLanguages[0].locale : "";
            // Downloads only the bundle for this engine and the first spoken language; an empty
            // list passes "" as the language.
            bool ok = await service.DownloadBundleAsync(SelectedSttEngine, lang, progress: progress, ct: ct);
            // On failure, the service's RequiresSignIn flag picks between the sign-in message and
            // the generic retry message.
            ModelDownloadStatusText = ok
                ? ""
                : (service.RequiresSignIn ? "Sign-in required (token expired?)" : "Download failed — see log, or retry to resume");
        }
        catch (OperationCanceledException)
        {
            ModelDownloadStatusText = "Paused — download again to resume";
        }
        finally
        {
            IsModelDownloading = false;
            // Re-checking the constraints re-resolves the model paths, so a completed download
            // clears IsLocalModelMissing and can enable the transcribe button.
            ApplyEngineConstraints();
        }
    }

    /// <summary>
    /// Encodes the per-engine capability table on the sttLanguages list:
    ///  - Local runs cap the list at 1 and drop any extra.
    ///  - Taigi replaces the list with Taigi itself.
    ///  - Local engines force diarization to "None".
    ///  - A local engine whose model bundle is not on this machine marks the model as missing.
    /// </summary>
    public void ApplyEngineConstraints()
    {
        // The local branch caps the list, pins Taigi, turns diarization off and checks the model;
        // the Azure branch only restores its limit.
        if (IsLocalEngine)
        {
            SttLanguageLimit = 1;
            // Removes from the end, so the first selected language is the one that survives the
            // cap.
            while (SttLanguages.Count > 1)
                SttLanguages.RemoveAt(SttLanguages.Count - 1);

            if (IsTaigiEngine)
            {
                // Taigi is one model, so it owns the whole list.
                SttLanguages.Clear();
                var taigi = MyLanguageHelper.GetSttLanguageInfo("zh-TW", "");
                // If the zh-TW entry is not on, the list stays empty, and
                // UpdateEnableMakeTranscription then keeps the transcribe button disabled.
                if (taigi.IsOn())
                    SttLanguages.Add(taigi);
            }

            // Goes through UserSelectDiarizationMode so the pending configured-mode restore is
            // cancelled; otherwise UpdateDiarizationModeAvailability could later bring back a mode
            // that local engines do not use.
            UserSelectDiarizationMode(SpeakerDiarizationMode.Off);

            // Every engine recognises one of its own bundled languages, so the bundle this machine does not
            // have means the transcribe button must be held back until the model has been downloaded.
            var engine = SelectedSttEngine;
            var locale = SttLanguages.Count > 0 ? SttLanguages[0].locale : "";
            // The model counts as missing whenever the provider cannot resolve paths for this
            // engine and the first language, or "" if the list is empty.
            IsLocalModelMissing = !App.GetService<LocalAsrEngineProvider>()
                .TryResolveModelPaths(engine, locale, out _, out _, out _);
            if (IsLocalModelMissing)
            {
                // Bytes are divided by 1048576 (1024×1024) and shown with F0 rounding. For
                // example, 157286400 bytes reads "about 150 MB". When nothing remains, the shorter
                // message without a size is used.
                long remainingBytes = App.GetService<LocalAiModelService>().GetBundleRemainingBytes(engine, locale);
                LocalModelMissingMessage = remainingBytes > 0
                    ? $"On-device recognition needs the speech model (about {remainingBytes / 1048576d:F0} MB to download)."
                    : "On-device recognition needs the speech model.";
            }
        }
        else
        {
            // Azure gets its own stored limit back and is never reported as missing a model.
            SttLanguageLimit = _azureSttLanguageLimit;
            IsLocalModelMissing = false;
        }

        // The same refresh order is used in AddSttLanguage and RemoveSttLanguage.
        UpdateEnableAddSttLanguage();
        UpdateEnableMakeTranscription();
        ValidateTranslationAvailable();
        UpdatePresetGlossarySetting();
    }

    /// <summary>Folder of the app's sample files, which the dialog's download button copies from.</summary>
    public string BackendSampleDirectory => System.IO.Path.Combine(System.AppContext.BaseDirectory, "Assets", "Samples");

    /// <summary>Name of the word set sample file in <see cref="BackendSampleDirectory"/>.</summary>
    public string BackendSampleFileDisplayName => "WordSetSample.csv";

    /// <summary>
    /// A locale that is already listed is ignored, with no refresh. The count limit is not checked
    /// here; it is reflected only through EnableAddSttLanguage.
    /// </summary>
    public void AddSttLanguage(LanguageInfo languageInfo)
    {
        bool exists = SttLanguages.Any(x => x.locale.Equals(languageInfo.locale));
        if (exists) return;

        SttLanguages.Add(languageInfo);
        UpdateEnableAddSttLanguage();
        UpdateEnableMakeTranscription();
        ValidateTranslationAvailable();
        UpdatePresetGlossarySetting();
    }
    /// <summary>
    /// Removal goes through the collection's Remove; when the item is not in the list, nothing is
    /// removed, but the refresh sequence still runs.
    /// </summary>
    public void RemoveSttLanguage(LanguageInfo languageInfo)
    {
        SttLanguages.Remove(languageInfo);
        UpdateEnableAddSttLanguage();
        UpdateEnableMakeTranscription();
        ValidateTranslationAvailable();
        UpdatePresetGlossarySetting();
    }

    /// <summary>
    /// Out-of-range indexes are ignored. Only translation validation runs, since the count does not
    /// change. The new entry is not checked against the other languages for duplicates.
    /// </summary>
    public void ReplaceSttLanguage(LanguageInfo languageInfo, int index)
    {
        if (index >= 0 && index < SttLanguages.Count)
        {
            SttLanguages[index] = languageInfo;
            ValidateTranslationAvailable();
        }
    }

    private void UpdateEnableAddSttLanguage()
    {
        // For example, with a limit of 1 and one language already chosen, adding is disabled.
        EnableAddSttLanguage = SttLanguages.Count < SttLanguageLimit;
    }

    /// <summary>
    /// 計算屬性：當不使用語意分段時為 true
    /// </summary>
    public bool UseManualSegmentation => !EnableSemanticSegmentation;

    /// <summary>
    /// 計算屬性：當不使用語意分段時的手動超時值（毫秒）
    /// </summary>
    public int TranscribeSegmentationTimeoutMs => !EnableSemanticSegmentation 
        ? TimeoutMsSpeedConverter.SpeedToTimeoutMs(TranscribeSegmentationSpeed) 
        : 0;

    /// <summary>
    /// 僅當「語者區分」與「麥克風分軌」都可用時才啟用 Combined 聚合模式。
    /// </summary>
    public bool CanUseCombinedDiarization => CanUseSpeakerDiarization && CanUseMicSeparation;

    /// <summary>
    /// Always produces exactly eight rows, indexed 1 to 8. A channel missing from saved, a null
    /// name, or a null saved dictionary gives an empty name.
    /// </summary>
    private void BuildChannelNameItems(IReadOnlyDictionary<int, string>? saved)
    {
        ChannelNameItems.Clear();
        for (int i = 1; i <= 8; i++)
        {
            string name = "";
            if (saved != null && saved.TryGetValue(i, out var s))
                name = s ?? "";
            ChannelNameItems.Add(new ChannelNameItem { Index = i, Name = name });
        }
    }

    /// <summary>
    /// Blank names are left out and the others are trimmed, so feeding the result back to
    /// BuildChannelNameItems restores the same non-blank names.
    /// </summary>
    public Dictionary<int, string> GetChannelNames()
    {
        var dict = new Dictionary<int, string>();
        foreach (var item in ChannelNameItems)
        {
            if (!string.IsNullOrWhiteSpace(item.Name))
                dict[item.Index] = item.Name.Trim();
        }
        return dict;
    }

    public void UserSelectDiarizationMode(SpeakerDiarizationMode mode)
    {
        // An explicit choice wins over the configured mode that UpdateDiarizationModeAvailability
        // would otherwise restore once capabilities arrive.
        _pendingConfiguredDiarizationRestore = false;
        SelectedDiarizationMode = mode;
    }

    /// <summary>
    /// 8ch 偵測。
    /// 回傳「經過驗證後的有效模式」；指引框顯示狀態透過 <see cref="ShowMicSeparation8chGuide"/> 傳遞：
    ///   - 單純 UI 偵測，不向 driver 下 activate 指令。
    /// </summary>
    public async Task<SpeakerDiarizationMode> ValidateMicSeparation8chAsync(SpeakerDiarizationMode mode)
    {
        // Cleared on every call, so the guide shows only when this particular check fails.
        ShowMicSeparation8chGuide = false;

        // S0/S1：不需要 8ch 檢查（None/SpeakerDiarization）
        bool requiresMicSeparation = mode is SpeakerDiarizationMode.Microphone or SpeakerDiarizationMode.Combined;
        // Modes that do not need mic separation, or any mode while separation is unavailable, come
        // back unchanged and never show the guide.
        if (!requiresMicSeparation || !CanUseMicSeparation)
            return mode;

        string? micId = GetSelectedMicrophoneDeviceId();

        // With no matching device id, the count stays 0 and is judged by the same policy as a real
        // count.
        int channelCount = 0;
        if (micId != null)
        {
            // Reading the shared channel count runs on a worker thread so the dialog stays
            // responsive.
            channelCount = await Task.Run(() => MmDeviceFormatController.GetSharedChannelCount(micId));
        }

        if (SpeakerDiarizationModePolicy.IsSeparableChannelCount(channelCount))
            return mode;

        // Guide 顯示（讓 UI 告知需要 8ch 並提供還原入口）
        ShowMicSeparation8chGuide = true;

        // 降級
        return SpeakerDiarizationModePolicy.ResolveEffectiveMode(mode, isSeparable: false);
    }

    /// <summary>
    /// 進行 8ch 偵測並套用驗證後的模式。
    /// </summary>
    private async Task ValidateAndApplyMicSeparation8chAsync(SpeakerDiarizationMode mode)
    {
        var validated = await ValidateMicSeparation8chAsync(mode);
        // Assigns only when the validated mode differs, so an unchanged mode raises no extra
        // change notification.
        if (validated != SelectedDiarizationMode)
            SelectedDiarizationMode = validated;
    }

    /// <summary>
    /// Called when the capability flags change. It refreshes the Combined flag, then either
    /// restores the configured mode once it becomes available, or moves an unavailable current mode
    /// down to the policy's equivalent, and finally to Off.
    /// </summary>
    private void UpdateDiarizationModeAvailability()
    {
        OnPropertyChanged(nameof(CanUseCombinedDiarization));
        CanUseAnyDiarization = CanUseSpeakerDiarization || CanUseMicSeparation;

        // 待 capability list 可用就在此時回復使用者配置的模式。
        if (_pendingConfiguredDiarizationRestore &&
            SpeakerDiarizationModePolicy.IsModeAvailable(_configuredDiarizationMode, CanUseSpeakerDiarization, CanUseMicSeparation))
        {
            _pendingConfiguredDiarizationRestore = false;
            SelectedDiarizationMode = _configuredDiarizationMode;
            // 回復配置模式時一併進行 8ch 偵測（fire-and-forget）
            _ = ValidateAndApplyMicSeparation8chAsync(_configuredDiarizationMode);
            return;
        }

        // 若目前或持久化的模式在新 capability list 下已不可用，降級至有效等效模式而非無條件歸 S0。
        if (!SpeakerDiarizationModePolicy.IsModeAvailable(SelectedDiarizationMode, CanUseSpeakerDiarization, CanUseMicSeparation))
        {
            var effective = SpeakerDiarizationModePolicy.ResolveEffectiveMode(SelectedDiarizationMode, CanUseMicSeparation);
            // If the policy's fallback is itself unavailable under the new flags, Off is used.
            SelectedDiarizationMode = SpeakerDiarizationModePolicy.IsModeAvailable(effective, CanUseSpeakerDiarization, CanUseMicSeparation)
                ? effective
                : SpeakerDiarizationMode.Off;
        }
    }

    /// <summary>
    /// Bidirectional translation needs exactly two spoken languages; any other count turns
    /// translation Off. With two, the playback locale is moved onto the target language's locale
    /// when it is not one of them. One-way translation always plays back the target locale.
    /// </summary>
    private void ValidateTranslationAvailable()
    {
        var lang = SelectedTranslateLanguageInfo;
        if (lang.IsBidirectionalTranslation())
        {
            // When the bidirectional translate option is checked but not exactly 2 languages are selected
            if (SttLanguages.Count != 2)
            {
                SelectedTranslateLanguageInfo = LanguageInfo.Off;
            }
            else if (!SttLanguages.Any(x => x.locale.Equals(PlaybackLocaleForRTI)))
            {
                PlaybackLocaleForRTI = lang.locale;
            }
        }
        else
        {
            PlaybackLocaleForRTI = SelectedTranslateLanguageInfo.locale;
        }

        UpdateUnsupportInstantTranslation();
    }

    /// <summary>
    /// Forces TranslateSimultaneousMode to 0 and shows a reason whenever instant translation cannot
    /// be used. The reason is checked in order: recording restriction first, then transcript
    /// enhancement, then an unsupported language. In bidirectional mode, any spoken language
    /// without instant support counts; otherwise, only an active target language does.
    /// </summary>
    private void UpdateUnsupportInstantTranslation()
    {
        LanguageInfo? unsupportLanguage = null;
        var lang = SelectedTranslateLanguageInfo;
        if (lang.IsBidirectionalTranslation())
        {
            unsupportLanguage = SttLanguages.FirstOrDefault(x => !x.supportInstantTranslate);
        }
        else if (lang.IsOn() && !lang.supportInstantTranslate)
        {
            unsupportLanguage = lang;
        }

        if (unsupportLanguage != null || IsRecordingRestricted || TurnOnSttRefinement)
        {
            if (TranslateSimultaneousMode > 0)
            {
                TranslateSimultaneousMode = 0;
            }

            if (IsRecordingRestricted)
            {
                UnsupportedInstantTranslationMessage = MyLanguageHelper.The_real_time_translation_feature_is_currently_unavailable_;
            }
            else if (TurnOnSttRefinement)
            {
                string text = MyLanguageHelper.Is_not_currently_supported_in_instant_translation_mode_;
                UnsupportedInstantTranslationMessage = text.Replace("%@", MyLanguageHelper.Transcript_Enhancement_);
            }
            else
            {
                string text = MyLanguageHelper.Is_not_currently_supported_in_instant_translation_mode_;
                // unsupportLanguage is non-null here, because the other two triggers of this
                // branch were false.
                UnsupportedInstantTranslationMessage = text.Replace("%@", unsupportLanguage.LocalizedTitle);
            }

            IsUnsupportedInstantTranslation = true;
        }
        else
        {
            UnsupportedInstantTranslationMessage = "";
            IsUnsupportedInstantTranslation = false;
        }
    }

    /// <summary>
    /// Starts from an empty list and a new module configured with the mapped license mode, token
    /// and site. A failure to set the site is only logged, and loading continues. The Off entry
    /// with an empty Id is always first, with the server's channels after it.
    /// </summary>
    private async Task LoadCloudTranslationChannelsAsync()
    {
        Channels = [];
        cloudTranslation = new CloudTranslationModule();
        var licenseMode = MyLicenseManager.CurrentMode == com.dormetro.windows.license.enums.LicenseModeEnum.Enterprise
            ? com.dormetro.windows.suncake.enums.LicenseModeEnum.Enterprise
            : com.dormetro.windows.suncake.enums.LicenseModeEnum.Standard;
        cloudTranslation.SetLicenseMode(licenseMode);
        cloudTranslation.SetToken(MyLicenseManager.Token);

        try
        {
            var cloudSite = Pelbenor.ai.Core.Helpers.ApiSiteHelper.ToCloudTranslationSite(com.dormetro.windows.license.utils.Api.ApiSite);
            cloudTranslation.SetApiSite(cloudSite);
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Error("TranscriberConfigDialog 雲端翻譯設定 service site 失敗: " + ex.Message);
        }
        
        Channels.Add(new ChannelInfo
        {
            Title = MyLanguageHelper.Off_,
            Id = ""
        });
        if (cloudTranslation == null) return;
        var channels = await cloudTranslation.GetChannelsAsync();
        foreach (var channel in channels)
            Channels.Add(channel);
    }

    /// <summary>
    /// Needs at least one spoken language, and either an imported file or a microphone or speaker
    /// other than the Off entry at index 0. A local engine additionally needs its model present.
    /// </summary>
    private void UpdateEnableMakeTranscription()
    {
        // A missing local model holds the button back until it has been downloaded.
        EnableMakeTranscription = SttLanguages.Count > 0
            && (IsImportFile
                || SelectedMicrophone != MicrophoneNames[0]
                || SelectedSpeaker != SpeakerNames[0])
            && (!IsLocalEngine || !IsLocalModelMissing);
    }

    #region   multi lang

    /// <summary>
    /// Re-localizes everything already on screen after a UI language change. Errors are logged
    /// rather than thrown back to the message sender.
    /// </summary>
    public void Receive(UiLanguageChangedMessage message)
    {
        try
        {
            // 更新佔位符文字
            UpdatePlaceholderText();
            MyLanguageHelper.LanguageInfoTitleLocalization(SelectedTranslateLanguageInfo);

            // LanguageInfo 為 class，需透過索引寫回才能通知 UI 更新
            for (int i = 0; i < SttLanguages.Count; i++)
            {
                var info = SttLanguages[i];
                MyLanguageHelper.LanguageInfoTitleLocalization(info);
                // Writing each item back at its index raises a replace notification, which makes
                // the list redraw the new title.
                SttLanguages[i] = info;
            }

            if (CanUseSystemGlossary)
                UpdatePresetGlossarySetting();

            UpdateWordSetList(GetSelectedWordSetId());
            RefreshAudioDeviceNames();
            RefreshCloudTranslationChannelNames();
            RefreshUnsupportedMessages();
            RefreshFunctionBindingTexts();
            if (ShowRemainingTime && _remainingMinutes.HasValue)
                RemainingTimeText = BuildRemainingTimeText(_remainingMinutes.Value);
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Error(ex, "轉錄設定對話框套用新語系時發生異常。");
        }
    }

    private void RefreshAudioDeviceNames()
    {
        // Raised while the lists are rebuilt, so code that checks this flag can tell these
        // selection changes apart from user choices; the finally block lowers it even if a rebuild
        // throws.
        _suppressAudioDeviceHandler = true;
        try
        {
            UpdateMicrophones(SelectedMicrophone ?? "");
            UpdateSpeakers(SelectedSpeaker ?? "");
            UpdateSpeakersForRTI(SelectedSpeakerForRTI ?? "");
        }
        finally
        {
            _suppressAudioDeviceHandler = false;
        }
        UpdateEnableMakeTranscription();
    }

    /// <summary>
    /// Only the Off entry, recognised by its empty Id, has a title owned by the app. The
    /// SelectedChannel notification makes the bound selection redraw.
    /// </summary>
    private void RefreshCloudTranslationChannelNames()
    {
        if (Channels == null)
            return;

        foreach (var channel in Channels)
        {
            if (string.IsNullOrEmpty(channel.Id))
                channel.Title = MyLanguageHelper.Off_;
        }
        OnPropertyChanged(nameof(SelectedChannel));
    }

    private void RefreshUnsupportedMessages()
    {
        UpdateUnsupportInstantTranslation();
        // The cloud instant-translation message is rebuilt only while it is showing.
        if (IsUnsupportedCloudInstantTranslation)
            UnsupportedCloudInstantTranslationMessage = MyLanguageHelper.Is_not_currently_supported_in_instant_translation_mode_.Replace("%@", MyLanguageHelper.Transcript_Enhancement_);
    }

    /// <summary>
    /// Re-raising these properties makes bindings read them again, so any localized text derived
    /// from them follows the new language.
    /// </summary>
    private void RefreshFunctionBindingTexts()
    {
        OnPropertyChanged(nameof(SelectedDiarizationMode));
        OnPropertyChanged(nameof(TranslateSimultaneousMode));
        OnPropertyChanged(nameof(CloudTranslationInstantMode));
        OnPropertyChanged(nameof(SpeechRateForRTI));
        OnPropertyChanged(nameof(PlaybackLocaleForRTI));
        OnPropertyChanged(nameof(SttRefinementEnableModelType));
        OnPropertyChanged(nameof(EnableSemanticSegmentation));
        OnPropertyChanged(nameof(SelectedSummaryTemplateItem));
    }

    #endregion

    /// <summary>
    /// Seeds each list with its placeholder before rebuilding, so comparisons against index 0 work
    /// from the start. The microphone is locked for some configurations, and while editing during
    /// transcription with mic separation on. The saved speaker is used only when the system speaker
    /// is allowed; otherwise "" falls back to Off.
    /// </summary>
    private void ConfigAudioSource(TranscriberConfig config)
    {
        MicrophoneNames = [MyLanguageHelper.Off_];
        SpeakerNames = [MyLanguageHelper.Off_];
        SpeakerNamesForRTI = [MyLanguageHelper.Default_];

        CanModifyMicrophone = !config.IsPelbenorCam4KConfig() 
            && !config.IsVocalTranscriberConfig() 
            && (MyActionType != ActionType.ModifyInTranscribing || !config.EnableMicSeparation);
        
        UpdateMicrophones(config.SpeechAudioCapturerConfig.InputMicrophone);
        string tempSpeakerForUpdate = CanUseSystemSpeaker ? config.SpeechAudioCapturerConfig.InputSpeaker : "";
        UpdateSpeakers(tempSpeakerForUpdate);
        UpdateSpeakersForRTI(config.SpeakerForRTI);

        ImportAudioFilePath = config.SpeechServiceConfig.AudioFilenamePath;
        ImportAudioFileSeconds = config.SpeechServiceConfig.AudioFileSeconds;
    }

    public string? GetSelectedMicrophoneDeviceId()
    {
        var name = SelectedMicrophone;
        if (string.IsNullOrEmpty(name)) return null;
        // Matches by display name, so Off, Default or a device that has disappeared gives null.
        return AudioDeviceMonitor.Instance.Microphones.Find(m => m.Name == name)?.Id;
    }

    public string GetSelectedMicrophoneName()
    {
        // The placeholder at index 0 means no microphone and is reported as "".
        if (SelectedMicrophone == MicrophoneNames[0]) return "";
        return SelectedMicrophone ?? "";
    }

    public string GetSelectedSpeakerName()
    {
        if (SelectedSpeaker == SpeakerNames[0]) return "";
        return SelectedSpeaker ?? "";
    }

    public string GetSelectedSpeakerForRTIName()
    {
        // Here the placeholder at index 0 is reported as "Default", the same value used when
        // nothing is selected.
        if (SelectedSpeakerForRTI == SpeakerNamesForRTI[0]) return "Default";
        return SelectedSpeakerForRTI ?? "Default";
    }

    public void StartMonitoringAudioDevices()
    {
        // Each call adds another subscription, so it should be matched by one
        // StopMonitoringAudioDevices.
        AudioDeviceMonitor.Instance.DeviceListChanged += OnDeviceListChanged;
    }

    public void StopMonitoringAudioDevices()
    {
        AudioDeviceMonitor.Instance.DeviceListChanged -= OnDeviceListChanged;
        // Any capture still running is stopped and disposed here, so the dialog holds no device
        // after it stops monitoring.
        mMicCapture?.StopRecording();
        mMicCapture?.Dispose();
        mMicCapture = null;

        mSpeakerCapture?.StopRecording();
        mSpeakerCapture?.Dispose();
        mSpeakerCapture = null;
    }

    private void OnDeviceListChanged(object? sender, AudioDeviceChangedEventArgs e)
    {
        // Device events are marshalled onto the dispatcher before the bound lists are touched.
        // Passing the current names keeps each selection when its device still exists.
        MyDispatcherQueue.TryEnqueue(() =>
        {
            UpdateMicrophones(SelectedMicrophone ?? "");
            UpdateSpeakers(SelectedSpeaker ?? "");
            UpdateSpeakersForRTI(SelectedSpeakerForRTI ?? "");
        });
    }

    private void Instance_DeviceAdded(object? sender, AudioDeviceChangedEventArgs e)
    {
        // Only the list for the affected direction is rebuilt: capture devices update the
        // microphones, and render devices update both speaker lists.
        if (e.Flow == NAudio.CoreAudioApi.DataFlow.Capture)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                UpdateMicrophones(SelectedMicrophone ?? "");
            });
        }
        else if (e.Flow == NAudio.CoreAudioApi.DataFlow.Render)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                UpdateSpeakers(SelectedSpeaker ?? "");
                UpdateSpeakersForRTI(SelectedSpeakerForRTI ?? "");
            });
        }
    }

    private void Instance_DeviceRemoved(object? sender, AudioDeviceChangedEventArgs e)
    {
        // Mirrors Instance_DeviceAdded: a removed device drops out of its list, and a selection
        // that pointed at it falls back to the placeholder.
        if (e.Flow == NAudio.CoreAudioApi.DataFlow.Capture)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                UpdateMicrophones(SelectedMicrophone ?? "");
            });
        }
        else if (e.Flow == NAudio.CoreAudioApi.DataFlow.Render)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                UpdateSpeakers(SelectedSpeaker ?? "");
                UpdateSpeakersForRTI(SelectedSpeakerForRTI ?? "");
            });
        }
    }

    /// <summary>
    /// Builds Off, then Default when at least one microphone exists, then every device name. An
    /// exact name match is checked after Default, so it wins. With no match, the selection falls
    /// back to Off; for example, an unplugged "USB Mic" leaves Off selected.
    /// </summary>
    private void UpdateMicrophones(string currentDeviceName)
    {
        string? selectedDevice = null;
        var allDevices = new ObservableCollection<string>() { MyLanguageHelper.Off_ };
        currentDeviceName ??= "";
        var microphones = AudioDeviceMonitor.Instance.Microphones;

        if (microphones.Count > 0)
        {
            allDevices.Add(MyLanguageHelper.Default_);
            if (AudioDeviceNameLocalizer.IsLocalizedDefaultDeviceName(MyLanguageHelper, currentDeviceName))
            {
                selectedDevice = MyLanguageHelper.Default_;
            }
        }
        foreach (var device in microphones)
        {
            allDevices.Add(device.Name);
            if (device.Name == currentDeviceName)
            {
                selectedDevice = device.Name;
            }
        }

        MicrophoneNames = allDevices;
        selectedDevice ??= allDevices[0];
        SelectedMicrophone = selectedDevice;
    }

    /// <summary>
    /// Same rules as UpdateMicrophones, applied to render devices.
    /// </summary>
    private void UpdateSpeakers(string currentDeviceName)
    {
        string? selectedDevice = null;
        var allDevices = new ObservableCollection<string>() { MyLanguageHelper.Off_ };
        currentDeviceName ??= "";
        var speakers = AudioDeviceMonitor.Instance.Speakers;

        if (speakers.Count > 0)
        {
            allDevices.Add(MyLanguageHelper.Default_);
            if (AudioDeviceNameLocalizer.IsLocalizedDefaultDeviceName(MyLanguageHelper, currentDeviceName))
            {
                selectedDevice = MyLanguageHelper.Default_;
            }
        }
        foreach (var device in speakers)
        {
            allDevices.Add(device.Name);
            if (device.Name == currentDeviceName)
            {
                selectedDevice = device.Name;
            }
        }

        SpeakerNames = allDevices;
        selectedDevice ??= allDevices[0];
        SelectedSpeaker = selectedDevice;
    }

    /// <summary>
    /// The playback list for translation has no Off entry: it starts with Default, which is also
    /// the fallback when the current name matches no speaker.
    /// </summary>
    private void UpdateSpeakersForRTI(string currentDeviceName)
    {
        string? selectedDevice = null;
        var allDevices = new ObservableCollection<string>() { MyLanguageHelper.Default_ };

        selectedDevice = allDevices.First();
        var speakers = AudioDeviceMonitor.Instance.Speakers;
        foreach (var device in speakers)
        {
            allDevices.Add(device.Name);
            if (device.Name == currentDeviceName)
            {
                selectedDevice = device.Name;
            }
        }

        SpeakerNamesForRTI = allDevices;
        SelectedSpeakerForRTI = selectedDevice;
    }
}
