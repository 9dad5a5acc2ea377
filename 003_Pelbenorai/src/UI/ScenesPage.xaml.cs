/*
 * Shows the transcription scene buttons and starts the record, audio-import, custom-scene and tray
 * flows from them. Most flows follow the same order: guard against rapid clicks, convert old
 * language resources into a word set if needed, refresh the recording restriction from
 * LicenseManager and start monitoring it, ask Unlimit plans to confirm when restricted, then open
 * TranscriberConfigDialog and raise StartTranscriberEvent with the final config. Scene lists and
 * the record, import and device scene configs live in ScenesPageViewModel and its MyScenesManager,
 * and flows change those configs in place. LicenseManager capability flags decide whether a scene
 * starts directly, is sent through the dialog, or has unlicensed features switched off before it
 * starts.
 */
using com.dormetro.windows.license.utils;
using DevWinUI;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.SummaryTemplateManager;
using Pelbenor.ai.UI.UserControls;
using Windows.Foundation;
using Windows.Graphics;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.System;

namespace Pelbenor.ai.UI;

public sealed partial class ScenesPage : BasePage
{
    internal ScenesPageViewModel ViewModel { get; }

    public ScenesPage() : base()
    {
        // Assigned before InitializeComponent so the view model already exists when the XAML
        // markup is loaded.
        ViewModel = new ScenesPageViewModel();
        InitializeComponent();
    }

    /// <summary>
    /// Raised with the chosen TranscriberConfig as the sender argument, not the page, so handlers
    /// must cast sender to get the config.
    /// </summary>
    public event RoutedEventHandler? StartTranscriberEvent;
    /// <summary>
    /// Forwards the phrase manager button's own sender and event args unchanged.
    /// </summary>
    public event RoutedEventHandler? OpenPhraseManagerEvent;
    /// <summary>
    /// Falls back to App.MainWindow when the base returns null; the null-forgiving operator assumes
    /// MainWindow is set by the time a dialog is opened.
    /// </summary>
    protected override BaseWindow GetBaseWindow() => base.GetBaseWindow() ?? App.MainWindow!;

    // LeftView 轉錄場景icon顯示
    private static Uri GetSceneImageUri(string builtInIcon, string theme)
    {
        // 检查 builtInIcon 是否是已知类型
        if (builtInIcon.Equals("icn_meeting") ||
            builtInIcon.Equals("icn_meeting_online") ||
            builtInIcon.Equals("icn_meeting_hybrid01") ||
            builtInIcon.Equals("icn_meeting_hybrid02") ||
            builtInIcon.Equals("icn_lecture") ||
            builtInIcon.Equals("icn_general") ||
            builtInIcon.Equals("icn_course") ||
            builtInIcon.Equals("icn_conversation") ||
            builtInIcon.Equals("icn_add") ||
            builtInIcon.Equals("icn_voice_recording") ||
            builtInIcon.Equals("icn_upload") ||
            builtInIcon.Equals("icn_word_sets") ||
            builtInIcon.Equals("icn_PelbenorCam4K") ||
            builtInIcon.Equals("icn_VocalTranscriber"))
        {
            // Known names map to "<name>_<theme>.svg" under AppIconDir, e.g. "icn_lecture" with
            // "dark" gives icn_lecture_dark.svg. string.Equals is ordinal and case-sensitive, so
            // "ICN_LECTURE" gets the general icon.
            return new Uri(Path.Combine(PathHelper.AppIconDir, $"{builtInIcon}_{theme}.svg"));
        }
        // 如果是未知或不支援的 builtInIcon，返回默认图像
        return new Uri(Path.Combine(PathHelper.AppIconDir, $"icn_general_{theme}.svg"));
    }

    /// <summary>
    /// "light" and "dark" are the suffixes the icon files must carry.
    /// </summary>
    public static Uri GetSceneImageLight(string builtInIcon) => GetSceneImageUri(builtInIcon, "light");

    public static Uri GetSceneImageDark(string builtInIcon) => GetSceneImageUri(builtInIcon, "dark");

    /// <summary>
    /// Only the "icn_add" placeholder has no more-menu button.
    /// </summary>
    public static bool SceneHasMoreButton(string builtInIcon) => !builtInIcon.Equals("icn_add");

    /// <summary>
    /// Copy and delete are hidden for both device scenes and the placeholder, while edit (below)
    /// stays available for the device scenes.
    /// </summary>
    public static bool SceneHasCopyButton(string builtInIcon) => !builtInIcon.Equals("icn_PelbenorCam4K") && !builtInIcon.Equals("icn_VocalTranscriber") && !builtInIcon.Equals("icn_add");

    public static bool SceneHasDeleteButton(string builtInIcon) => !builtInIcon.Equals("icn_PelbenorCam4K") && !builtInIcon.Equals("icn_VocalTranscriber") && !builtInIcon.Equals("icn_add");

    public static bool SceneHasEditButton(string builtInIcon) => !builtInIcon.Equals("icn_add");

    /// <summary>
    /// 是否能顯示翻譯按鈕圖示
    /// </summary>
    public static bool IsEnableTranslationButton(string locale)
    {
        // LocaleForOff is the marker for translation switched off, so any other locale shows the
        // button.
        return locale != LanguageInfo.LocaleForOff;
    }

    /// <summary>
    /// 是否能顯示字幕按鈕圖示
    /// </summary>
    public static bool IsEnableSubtitleButton(bool isEnableCaption)
    {
        return isEnableCaption;
    }

    /// <summary>
    /// 是否能顯示TTS按鈕圖示
    /// </summary>
    public static bool IsEnableTtsButton(bool isEnableTts)
    {
        return isEnableTts;
    }

    public void EnablePelbenorCam4KScene(bool hasPelbenorCam)
    {
        // The flag is stored on the view model first, then UpdateCustomScenesConfig rebuilds the
        // scene list.
        ViewModel.HasPelbenorCam = hasPelbenorCam;
        ViewModel.UpdateCustomScenesConfig();
    }

    public void EnableVocalTranscriberScene(bool hasVocalTranscriber)
    {
        ViewModel.HasVocalTranscriber = hasVocalTranscriber;
        ViewModel.UpdateCustomScenesConfig();
    }

    public void TryToStartPelbenorCam4KScene()
    {
        // Runs only if this config is in MyCustomScenesConfig and its grid container is realized;
        // otherwise nothing happens.
        TryToStartCustomScene(ViewModel.MyScenesManager.SceneForPelbenorCam4K.Config);
    }

    public void TryToStartVocalTranscriberScene()
    {
        TryToStartCustomScene(ViewModel.MyScenesManager.SceneForVocalTranscriber.Config);
    }

    /// <summary>
    /// async void handler; exceptions from StartRecordSceneAsync are not caught here, unlike the
    /// tray entry point.
    /// </summary>
    private async void RecordButton_Click(object sender, RoutedEventArgs e)
    {
        await StartRecordSceneAsync();
    }

    public async Task StartRecordSceneAsync()
    {
        if (App.IsRapidClick())
        {
            return;
        }

        // This is the stored record-scene config, changed in place. MaxRecordSeconds and
        // IsRecordRestricted are written before any dialog opens, so they stay on it even if the
        // user cancels later.
        var config = ViewModel.MyScenesManager.SceneForRecord.Config;
        var pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        var licenseManager = App.GetService<LicenseManager>();

        // 先取得最新的錄音限制資訊（無論什麼方案都需要）
        await licenseManager.GetRestrictionInfoAsync("en-US");
        // Read from the manager after the refresh call above has completed.
        var restrictionInfo = licenseManager.RecordingRestrictionInfo;
        
        // 設定最大錄音時間，但不設定 IsRecordRestricted（讓它保持 false）
        config.MaxRecordSeconds = restrictionInfo.LimitSeconds;
        // Reset on every run so a confirmation given in an earlier run does not carry over.
        config.IsRecordRestricted = false;

        // 開始監控錄音限制
        await pelbenorPlanEngine.StartRecordRestrictionMonitoringAsync(restrictionInfo);

        // 檢查 Unlimit+ / Unlimit Trial 是否會被限制
        if (pelbenorPlanEngine.IsPlanUnlimit() && restrictionInfo.IsRestricted)
        {
            // 顯示警告對話框
            if (!await ShowRestrictionWarningDialog(restrictionInfo.LimitSeconds))
            {
                // Restriction monitoring started above stays started even when the user backs out
                // here.
                return; // 用戶取消，不進行錄音
            }
            
            // 用戶確認繼續錄音，此時才將 IsRecordRestricted 設為 true
            config.IsRecordRestricted = true;
        }
        // Basic/Point 方案或不會被限制的情況，IsRecordRestricted 保持 false

        if (config.NeedToConvertLanguageResourcesToWordSet())
        {
            await ConvertLanguageResourcesToWordSet(config);
            // If conversion did not clear the need (see ConvertLanguageResourcesToWordSet), the
            // flow stops without a message.
            if (config.NeedToConvertLanguageResourcesToWordSet())
            {
                return;
            }
            // Saves the converted config before the dialog, so the conversion sticks even if the
            // dialog is cancelled.
            ViewModel.UpdateRecordScene(config);
        }

        BaseWindow window = GetBaseWindow();
        TranscriberConfigDialog dialog = new(window, config, TranscriberConfigDialogViewModel.ActionType.Create);
        bool result = await dialog.ShowOkCancelAsync();

        // Cancelling leaves the stored record scene with only the changes made above.
        if (!result) return;

        TranscriberConfig? newConfig = dialog.FinishConfig;
        if (newConfig != null)
        {
            // Order matters: unlicensed features are switched off first, so both the saved scene
            // and the started transcriber get the reduced config.
            EnsureCapabilitiesToTranscribe(newConfig);
            ViewModel.UpdateRecordScene(newConfig);
            StartTranscriberEvent?.Invoke(newConfig, new RoutedEventArgs());
        }
    }

    private async void ImportAudioButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        try
        {
            // Holding Shift and Alt (VirtualKey.Menu) while clicking picks the single-file legacy
            // import; otherwise the batch importer runs.
            var shiftState = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);
            var altState = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Menu);
            bool isLegacyRequested = shiftState.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down)
                && altState.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);

            if (isLegacyRequested)
            {
                await ImportAudioSceneLegacyAsync();
                return;
            }

            await BatchFileImportHelper.ImportFilesAsBatchAsync(GetBaseWindow());
        }
        catch (Exception ex)
        {
            // Failures are only logged; the user sees no message.
            LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Error, $"ImportAudioButton_Click 失敗: {ex}");
        }
    }
    /// <summary>
    /// Same restriction sequence as StartRecordSceneAsync, but on the import scene config, followed
    /// by file picking, probing and duration and balance checks before the dialog.
    /// </summary>
    public async Task ImportAudioSceneLegacyAsync()
    {
        var config = ViewModel.MyScenesManager.SceneForImport.Config;
        var pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        var licenseManager = App.GetService<LicenseManager>();

        // 先取得最新的錄音限制資訊（無論什麼方案都需要）
        await licenseManager.GetRestrictionInfoAsync("en-US");
        var restrictionInfo = licenseManager.RecordingRestrictionInfo;
        
        // 設定最大轉錄時間，但不設定 IsRecordRestricted（讓它保持 false）
        config.MaxRecordSeconds = restrictionInfo.LimitSeconds;
        config.IsRecordRestricted = false;

        // 開始監控錄音限制
        await pelbenorPlanEngine.StartRecordRestrictionMonitoringAsync(restrictionInfo);

        // 檢查 Unlimit+ / Unlimit Trial 是否會被限制
        if (pelbenorPlanEngine.IsPlanUnlimit() && restrictionInfo.IsRestricted)
        {
            // 顯示警告對話框
            if (!await ShowRestrictionWarningDialog(restrictionInfo.LimitSeconds))
            {
                return; // 用戶取消，不進行錄音
            }

            // 用戶確認繼續錄音，此時才將 IsRecordRestricted 設為 true
            config.IsRecordRestricted = true;
        }
        // Basic/Point 方案或不會被限制的情況，IsRecordRestricted 保持 false

        if (config.NeedToConvertLanguageResourcesToWordSet())
        {
            await ConvertLanguageResourcesToWordSet(config);
            if (config.NeedToConvertLanguageResourcesToWordSet())
            {
                return;
            }
            ViewModel.UpdateImportScene(config);
        }

        BaseWindow window = GetBaseWindow();

        // Audio and mp4 container extensions the picker offers.
        List<string> filter =
        [
            ".wav",
            ".wma",
            ".mp3",
            ".m4a",
            ".mp4",
            ".aac"
        ];
        var pickedFile = await FileAndFolderPickerHelper.PickSingleFileAsync(window, filter, PickerLocationId.ComputerFolder, PickerViewMode.Thumbnail);
        // A null result means the user closed the picker.
        if (pickedFile is null || pickedFile.FileType == ".csv")
        {
            return;
        }

        // Stays 0 unless the probe succeeds and every check below passes.
        double audioSeconds = 0;
        try
        {
            var audioProbeResult = await FileAndFolderPickerHelper.ProbeAudioAsync(pickedFile.Path);
            // Files without an audio track show a format message and end the import.
            if (!audioProbeResult.HasAudioTrack)
            {
                MessageDialog dialog = new()
                {
                    RequestedTheme = window.ActiveTheme,
                    XamlRoot = window.Content.XamlRoot
                };
                var languageHelper = App.GetService<LanguageHelper>();
                dialog.SetMessage(() => (
                    languageHelper.Unsupported_File_Format_,
                    languageHelper.Please_ensure_that_you_import_with_the_correct_image_or_audio_fi_
                ));
                // Errors while showing the dialog are ignored; the flow returns either way.
                try
                {
                    await dialog.ShowAsync();
                }
                catch { }
                return;
            }

            TimeSpan duration = audioProbeResult.Duration;
            // Integer division truncates the limit to whole minutes: MaxRecordSeconds 5400 gives
            // 90, and 3630 gives 60, so a 60.4-minute file is rejected even though 3630 s is 60.5
            // minutes. A limit under 60 s gives 0, so any file with audio length is rejected.
            int shouldLimit = config.MaxRecordSeconds / 60;
            bool exceedsDuration = duration.TotalMinutes > shouldLimit;

            // The length check runs first, so the zero-duration branch below is reached only by
            // files within the limit.
            if (exceedsDuration)
            {
                // 超過時長：顯示錯誤對話框（根據 Plan 類型決定訊息內容）
                FileImportFailedDialog dialog = new(shouldLimit, pelbenorPlanEngine.IsBasicLimit() || pelbenorPlanEngine.IsUnlimitTrial())
                {
                    RequestedTheme = window.ActiveTheme,
                    XamlRoot = window.Content.XamlRoot,
                };
                try
                {
                    await dialog.ShowAsync();
                }
                catch { }

                return;
            }
            else if (duration.Ticks == 0)
            {
                // 時長為零：顯示錯誤對話框
                MessageDialog dialog = new()
                {
                    RequestedTheme = window.ActiveTheme,
                    XamlRoot = window.Content.XamlRoot,
                };
                // A probe that reports zero ticks passes any non-negative limit check above and
                // lands here as an import failure.
                var languageHelper = App.GetService<LanguageHelper>();
                dialog.SetMessage(() => (
                    languageHelper.File_Import_Failed_,
                    languageHelper.Error_
                ));
                try
                {
                    await dialog.ShowAsync();
                }
                catch { }

                return;
            }
            else
            {
                // When IsPointLimit() is true the balance check is skipped. Otherwise minutes are
                // rounded up, e.g. 125 s gives Ceiling(2.08) = 3 minutes to check against the
                // balance.
                audioSeconds = duration.TotalSeconds;

                // 檢查轉錄時間是否不足
                if (pelbenorPlanEngine.IsPointLimit()
                    || pelbenorPlanEngine.CheckEnoughToDecreaseTranscribePoint((int)Math.Ceiling(audioSeconds / 60)))
                {
                    // 可繼續流程
                }
                else
                {
                    // 顯示不足對話框
                    MessageDialog dialog = new()
                    {
                        RequestedTheme = window.ActiveTheme,
                        XamlRoot = window.Content.XamlRoot
                    };
                    var languageHelper = App.GetService<LanguageHelper>();
                    dialog.SetMessage(() => (
                        languageHelper.Insufficient_transcription_time_,
                        languageHelper.Sorry__your_available_transcription_time_is_insufficient_to_proc_));
                    try
                    {
                        await dialog.ShowAsync();
                    }
                    catch { }
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the probe or the dialogs is logged and ends the import before the
            // config is touched.
            App.LogException(ex, "ImportAudioSceneLegacyAsync");
            return;
        }
        // The picked path and length go onto the stored import config before the dialog, so a
        // cancel leaves them there.
        config.SpeechServiceConfig.AudioFilenamePath = pickedFile.Path;
        config.SpeechServiceConfig.AudioFileSeconds = audioSeconds;

        TranscriberConfigDialog dialog1 = new(window, config, TranscriberConfigDialogViewModel.ActionType.Create);
        bool result1 = await dialog1.ShowOkCancelAsync();

        if (!result1)
        {
            return;
        }

        var newConfig = dialog1.FinishConfig;
        if (newConfig != null)
        {
            // Same order as the record flow: switch off unlicensed features, save the import
            // scene, then start.
            EnsureCapabilitiesToTranscribe(newConfig);
            ViewModel.UpdateImportScene(newConfig);
            StartTranscriberEvent?.Invoke(newConfig, new RoutedEventArgs());
        }
    }

    private async void SceneButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        if (sender is SceneButtonUserControl button)
        {
            // Walks up the visual tree from the button until it reaches the GridViewItem that
            // holds it.
            DependencyObject viewItem = VisualTreeHelper.GetParent(button);
            while (viewItem is not null and not GridViewItem)
            {
                viewItem = VisualTreeHelper.GetParent(viewItem);
            }

            TranscriberConfig? config = null;
            // IndexFromContainer returns -1 when the container does not belong to that grid, so
            // the second grid is tried next.
            int index = MyGridView.IndexFromContainer(viewItem);
            if (index >= 0 && index < MyGridView.Items.Count)
            {
                config = (TranscriberConfig)MyGridView.Items[index];
            }
            else
            {
                index = MyGridView2.IndexFromContainer(viewItem);
                if (index >= 0 && index < MyGridView2.Items.Count)
                {
                    config = (TranscriberConfig)MyGridView2.Items[index];
                }
            }

            // Neither grid held the clicked item.
            if (config is null)
            {
                return;
            }
            
            await StartSceneCoreAsync(config);
        }
    }

    private async Task StartSceneCoreAsync(TranscriberConfig config)
    {
        var licenseManager = App.GetService<LicenseManager>();
        var pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();

        // Starts from the scene's own ShouldVerify. Every check below can only set it to true,
        // never back to false.
        bool needVerify = config.ShouldVerify;
        if (config.NeedToConvertLanguageResourcesToWordSet())
        {
            await ConvertLanguageResourcesToWordSet(config);
            if (config.NeedToConvertLanguageResourcesToWordSet())
            {
                return;
            }
            // Old and new are the same object here, so the stored scene is refreshed with the
            // converted config.
            ViewModel.UpdateCustomScene(config, config);
        }
        // The placeholder opens the dialog in Edit mode and skips the capability and device checks
        // below; its dialog result is added as a new scene.
        bool isNewSceneButton = config.IsAddNewScene();
        var actionType = TranscriberConfigDialogViewModel.ActionType.Create;
        if (isNewSceneButton)
        {
            actionType = TranscriberConfigDialogViewModel.ActionType.Edit;
        }
        else
        {
            // 如果 Scene 所帶的 config.Feature 在目前的 Plan 中權限不足，說明此場景功能不支持，所以需要提示 User 會自動開啟編輯畫面。
            List<Func<string>> list = [];
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.MultipleTranscriptionLanguage))
            {
                if (config.SpokenLanguageLocale2 != "")
                {
                    list.Add(() => MyLanguageHelper.Bilingual_Recognition_);
                }
            }
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SpeakerDiarzation))
            {
                if (config.EnableSpeakerDiarization)
                {
                    list.Add(() => MyLanguageHelper.Speaker_Diarization_);
                }
            }
            // The Basic and Advanced checks share one label. EnableModelType holds a single value,
            // so at most one of them adds it.
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementBasic))
            {
                if (config.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Basic)
                {
                    list.Add(() => MyLanguageHelper.Transcript_Enhancement_);
                }
            }
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementAdvanced))
            {
                if (config.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Advanced)
                {
                    list.Add(() => MyLanguageHelper.Transcript_Enhancement_);
                }
            }
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.RealtimeInterpretation))
            {
                if (config.EnableRTI)
                {
                    list.Add(() => MyLanguageHelper.AI_Real_Time_Interpretation_);
                }
            }
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.ContinuousTranslation))
            {
                // Any non-zero TranslationMode counts as continuous translation.
                if (config.TranslationMode > 0)
                {
                    list.Add(() => MyLanguageHelper.Translation_Mode___Instant_);
                }
            }
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.Caption))
            {
                if (config.EnableCaption)
                {
                    list.Add(() => MyLanguageHelper.Floating_Subtitle_Window_);
                }
            }
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SystemAudioSource))
            {
                // A non-empty InputSpeaker means device (system) audio capture is requested.
                if (config.InputSpeaker != "")
                {
                    list.Add(() => MyLanguageHelper.Capture_device_audio_);
                }
            }
            // If anything is unlicensed, the scene is never started directly. The user can only
            // choose to edit it through the upgrade dialog, and either way the method returns.
            if (list.Count > 0)
            {
                NeedUpgradeToTranscribeMessageDialog dialog = new(GetBaseWindow(), list);
                try
                {
                    await dialog.ShowAsync();
                    if (dialog.IsEdit)
                    {
                        await EditSceneAsync(config);
                    }
                }
                catch (Exception) { }
                return;
            }

            // A scene with neither a microphone nor a speaker source always goes through the
            // dialog.
            if (string.IsNullOrEmpty(config.InputMicrophone) && string.IsNullOrEmpty(config.InputSpeaker))
            {
                needVerify = true;
            }
            else
            {
                var indevices = AudioDeviceMonitor.Instance.Microphones;
                if (config.InputMicrophone != "")
                {
                    // Thanks to the short-circuit, microphone permission is requested only when at
                    // least one microphone is present.
                    if (indevices.Count == 0 || !await AudioCapturePermissions.RequestMicrophonePermission())
                    {
                        needVerify = true;
                    }
                    else if (indevices.Find(m => m.Name == config.InputMicrophone) is null)
                    {
                        // The configured name has no exact match. Device scenes look for a
                        // microphone whose name contains the device text and rewrite the config's
                        // microphone name in place.
                        if (config.IsPelbenorCam4KConfig())
                        {
                            var micDevice = indevices.Find(m => m.Name.Contains("PelbenorCam 4K"));
                            if (micDevice != null)
                            {
                                // user is not using the right microphone device name, fix it.
                                config.SpeechAudioCapturerConfig.InputMicrophone = micDevice.Name;
                            }
                            else
                            {
                                needVerify = true;
                            }
                        }
                        else if (config.IsVocalTranscriberConfig())
                        {
                            var micDevice = indevices.Find(m => m.Name.Contains("VOCAL TRANSCRIBER"));
                            if (micDevice != null)
                            {
                                // user is not using the right microphone device name, fix it.
                                config.SpeechAudioCapturerConfig.InputMicrophone = micDevice.Name;
                            }
                            else
                            {
                                needVerify = true;
                            }
                        }
                        else if (!AudioDeviceNameLocalizer.IsLocalizedDefaultDeviceName(MyLanguageHelper, config.InputMicrophone))
                        {
                            // Other scenes accept a missing name only when it is the localized
                            // name of the default device.
                            needVerify = true;
                        }
                    }
                }
                var outdevices = AudioDeviceMonitor.Instance.Speakers;
                if (config.InputSpeaker != "")
                {
                    // The speaker source has the same rule: an exact name match or the localized
                    // default name, otherwise verify.
                    if (outdevices.Count == 0)
                    {
                        needVerify = true;
                    }
                    else if (outdevices.Find(m => m.Name == config.InputSpeaker) is null
                        && !AudioDeviceNameLocalizer.IsLocalizedDefaultDeviceName(MyLanguageHelper, config.InputSpeaker))
                    {
                        needVerify = true;
                    }
                }

                // The channel check runs only when nothing has failed yet, diarization uses the
                // microphone (Microphone or Combined), and the microphone is a VocalTranscriber
                // array.
                if (!needVerify
                    && config.DiarizationMode is SpeakerDiarizationMode.Microphone or SpeakerDiarizationMode.Combined
                    && MicArrayDevice.IsVocalTranscriber(config.InputMicrophone))
                {
                    // 麥克風存在，檢查是否能分離音訊
                    int channelCount = 0;
                    // If the name is not found, channelCount stays 0 and the separability check
                    // decides on that value.
                    if (indevices.Find(m => m.Name == config.InputMicrophone) is { } micDevice)
                    {
                        // The device format query runs on a thread-pool thread rather than the UI
                        // thread.
                        channelCount = await Task.Run(() =>
                            MmDeviceFormatController.GetSharedChannelCount(micDevice.Id));
                    }

                    if (!SpeakerDiarizationModePolicy.IsSeparableChannelCount(channelCount))
                    {
                        needVerify = true;
                    }
                }
            }
        }

        // Every path that gets this far refreshes the restriction, including the placeholder.
        // Scenes stopped by the upgrade dialog above never reach it.
        await licenseManager.GetRestrictionInfoAsync("en-US");

        // 先取得錄音限制資訊（確保是最新的）
        var restrictionInfo = licenseManager.RecordingRestrictionInfo;
        
        // 設定最大錄音時間，但不設定 IsRecordRestricted（讓它保持 false）
        config.MaxRecordSeconds = restrictionInfo.LimitSeconds;
        // Reset per run, as in the record flow.
        config.IsRecordRestricted = false;

        // 開始監控錄音限制（無論什麼方案都要開始監控）
        await pelbenorPlanEngine.StartRecordRestrictionMonitoringAsync(restrictionInfo);

        // 檢查 Unlimit+ / Unlimit Trial 是否會被限制
        if (pelbenorPlanEngine.IsPlanUnlimit() && restrictionInfo.IsRestricted)
        {
            // 顯示警告對話框
            if (!await ShowRestrictionWarningDialog(restrictionInfo.LimitSeconds))
            {
                return; // 用戶取消，不進行操作
            }

            // 用戶確認繼續，此時才將 IsRecordRestricted 設為 true
            config.IsRecordRestricted = true;
            
            // Unlimit+ Plan 被限制時，禁止使用連續轉換
            if (config.TranslationMode > 0)
            {
                // While restricted, a scene with a non-zero TranslationMode is not changed
                // automatically; it is sent through the dialog instead.
                needVerify = true;
            }
        }

        // If nothing forced verification, the stored config starts as it is, without the dialog.
        if (needVerify)
        {
            BaseWindow window = GetBaseWindow();

            TranscriberConfigDialog dialog = new(window, config, actionType);
            bool okResult = await dialog.ShowOkCancelAsync();

            if (!okResult)
            {
                return;
            }

            TranscriberConfig? newConfig = dialog.FinishConfig;
            if (newConfig != null)
            {
                // The placeholder's result is added as a new scene and is not started.
                if (isNewSceneButton)
                {
                    AddNewCustomScene(newConfig);
                    return;
                }

                // The stored scene is replaced, and the new config is the one that starts.
                ViewModel.UpdateCustomScene(config, newConfig);
                config = newConfig;
            }
        }

        // The event carries the result of DeepClone, not the stored scene object.
        StartTranscriberEvent?.Invoke(config.DeepClone(), new RoutedEventArgs());
    }

    // Called from tray context menu to get available preset configurations.
    public IReadOnlyList<TranscriberConfig> GetTrayPresets()
    {
        // Exclude the "Add new scene" placeholder button if present.
        return ViewModel.MyCustomScenesConfig.Where(c => !c.IsAddNewScene()).ToList();
    }

    // Called from tray to start the default recording flow.
    public async void StartDefaultRecordingFromTray()
    {
        // This async void entry point catches and logs everything, so a failure in the record flow
        // cannot escape from the tray call.
        try
        {
            await StartRecordSceneAsync();
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Error, $"StartDefaultRecordingFromTray 失敗: {ex}");
        }
    }

    // Called from tray to import an audio file and start import flow.
    public async void ImportFileFromTray()
    {
        try
        {
            // The tray always uses the batch importer; the Shift+Alt legacy path is available only
            // from the button.
            await BatchFileImportHelper.ImportFilesAsBatchAsync(GetBaseWindow());
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Error, $"ImportFileFromTray 失敗: {ex}");
        }
    }

    // Called from tray to start an arbitrary preset by index (0-based).
    public async void StartPresetFromTray(int index)
    {
        try
        {
            // The index counts only real presets; the placeholder is filtered out, so it can
            // differ from the position in MyCustomScenesConfig.
            var presets = GetTrayPresets();
            // Out-of-range indexes are ignored without a message.
            if (index < 0 || index >= presets.Count) return;
            var config = presets[index];
            // This starts the scene directly, without the rapid-click guard or the grid lookup
            // used by button clicks.
            await StartSceneCoreAsync(config);
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Error, $"StartPresetFromTray 失敗: {ex}");
        }
    }

    private async void SceneButton_EditClicked(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        if (sender is SceneButtonUserControl button)
        {
            DependencyObject viewItem = VisualTreeHelper.GetParent(button);
            while (viewItem is not null and not GridViewItem)
            {
                viewItem = VisualTreeHelper.GetParent(viewItem);
            }

            // Only MyGridView is searched for the clicked item.
            int index = MyGridView.IndexFromContainer(viewItem);
            TranscriberConfig config = (TranscriberConfig)MyGridView.Items[index];

            await EditSceneAsync(config);
        }
    }

    /// <summary>
    /// Device scenes first have their microphone set to a detected device whose name contains the
    /// device text. If none is found, the name is left unchanged.
    /// </summary>
    private async Task EditSceneAsync(TranscriberConfig config)
    {
        // 檢查是否為 PelbenorCam 4K 場景，如果是則自動設定 InputMicrophone
        if (config.IsPelbenorCam4KConfig())
        {
            var modelDevice = AudioDeviceMonitor.Instance.Microphones.Find(m => m.Name.Contains("PelbenorCam 4K"));
            if (modelDevice is not null)
            {
                config.SpeechAudioCapturerConfig.InputMicrophone = modelDevice.Name;
            }
        }
        // 檢查是否為 VocalTranscriber 場景，如果是則自動設定 InputMicrophone
        else if (config.IsVocalTranscriberConfig())
        {
            var modelDevice = AudioDeviceMonitor.Instance.Microphones.Find(m => m.Name.Contains("VOCAL TRANSCRIBER"));
            if (modelDevice is not null)
            {
                config.SpeechAudioCapturerConfig.InputMicrophone = modelDevice.Name;
            }
        }

        BaseWindow window = GetBaseWindow();

        TranscriberConfigDialog dialog = new(window, config, TranscriberConfigDialogViewModel.ActionType.Edit);
        bool result = await dialog.ShowOkCancelAsync();

        if (!result)
        {
            return;
        }

        TranscriberConfig? newConfig = dialog.FinishConfig;
        if (newConfig != null)
        {
            // The custom scene list is always updated. Device scenes are also copied into their
            // own scene slots below.
            ViewModel.UpdateCustomScene(config, newConfig);

            if (newConfig.IsPelbenorCam4KConfig())
            {
                // 如果是 PelbenorCam 4K 場景，也更新 HasPelbenorCam 場景
                ViewModel.UpdatePelbenorCam4KScene(newConfig);
            }
            else if (newConfig.IsVocalTranscriberConfig())
            {
                ViewModel.UpdateVocalTranscriberScene(newConfig);
            }
        }
    }

    private void SceneButton_CopyClicked(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        if (sender is SceneButtonUserControl button)
        {
            DependencyObject viewItem = VisualTreeHelper.GetParent(button);
            while (viewItem is not null and not GridViewItem)
            {
                viewItem = VisualTreeHelper.GetParent(viewItem);
            }

            // Stays null if neither grid holds the item, and the check below then returns.
            TranscriberConfig config = null!;
            int index = MyGridView.IndexFromContainer(viewItem);
            if (index >= 0 && index < MyGridView.Items.Count)
            {
                config = (TranscriberConfig)MyGridView.Items[index];
            }
            else
            {
                index = MyGridView2.IndexFromContainer(viewItem);
                if (index >= 0 && index < MyGridView2.Items.Count)
                {
                    config = (TranscriberConfig)MyGridView2.Items[index];
                }
            }
            if (config == null) return;

            // A copy of the scene goes into the list through AddNewCustomScene, which also scrolls
            // to it; the source scene is not changed.
            TranscriberConfig newConfig = config.DeepClone();

            AddNewCustomScene(newConfig);
        }
    }

    private void SceneButton_DeleteClicked(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        if (sender is SceneButtonUserControl button)
        {
            DependencyObject viewItem = VisualTreeHelper.GetParent(button);
            while (viewItem is not null and not GridViewItem)
            {
                viewItem = VisualTreeHelper.GetParent(viewItem);
            }

            int index = MyGridView.IndexFromContainer(viewItem);
            // Only MyGridView is searched, as in the edit handler.
            TranscriberConfig config = (TranscriberConfig)MyGridView.Items[index];

            ViewModel.RemoveCustomScene(config);
        }
    }

    /// <summary>
    /// Any error from showing the guide dialog is ignored.
    /// </summary>
    private async void PresetInfoButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        PresetGuideDialog dialog = new(GetBaseWindow());
        try
        {
            await dialog.ShowAsync();
        }
        catch (Exception) { }
    }

    private void OnPhraseManager_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;
        // The click is forwarded only after the rapid-click guard.
        OpenPhraseManagerEvent?.Invoke(sender, e);
    }

    private async void AbstractTemplateButton_Click(object sender, RoutedEventArgs e)
    {
        BaseWindow window = GetBaseWindow();
        // The overlay is shown on App.MainWindow even if GetBaseWindow returned another window,
        // and is hidden once the modal returns.
        App.MainWindow.ShowWindowOverlay();
        SummaryTemplateManagerWindow dialog = new SummaryTemplateManagerWindow(window);
        await dialog.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        App.MainWindow.HideWindowOverlay();
    }

    private async void LiveChannelsManagementButton_Click(object sender, RoutedEventArgs e)
    {
        var baseWindow = GetBaseWindow();
        // Without cloud translation a fixed "Not Support" message is shown instead of the channel
        // manager.
        if (ViewModel.CanUseCloudTranslation)
        {
            App.MainWindow.ShowWindowOverlay();
            LiveTranslationChannelManagementModalWindow dialog = new(baseWindow);
            await dialog.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            App.MainWindow.HideWindowOverlay();
        }
        else
        {
            // This dialog takes XamlRoot from the page itself, not from the window's content.
            MessageDialog dialog = new()
            {
                RequestedTheme = baseWindow.ActiveTheme,
                XamlRoot = XamlRoot
            };
            dialog.SetMessage(
                "Not Support",
                "");
            
            try
            {
                await dialog.ShowAsync();
            }
            catch (Exception) { }
        }
    }

    private async Task OpenMicrophoneSettingsAsync()
    {
        // Opens the Windows microphone privacy settings page through the ms-settings URI scheme.
        await Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-microphone"));
    }

    private void TryToStartCustomScene(TranscriberConfig config)
    {
        // The index found in MyCustomScenesConfig is used as a MyGridView container index.
        var index = ViewModel.MyCustomScenesConfig.IndexOf(config);
        if (index < 0) return;
        // ContainerFromIndex returns null for items whose container is not realized, and then
        // nothing happens.
        if (MyGridView.ContainerFromIndex(index) is GridViewItem viewItem &&
            viewItem.ContentTemplateRoot is SceneButtonUserControl button)
        {
            // Calling the click handler directly goes through its rapid-click guard and the whole
            // start flow.
            SceneButton_Click(button, new RoutedEventArgs());
        }
    }

    private void AddNewCustomScene(TranscriberConfig newConfig)
    {
        // The scene is added first; its container exists only after the next layout pass, which
        // the handler below waits for.
        ViewModel.AddCustomScene(newConfig);

        // 刷新完 LayoutManager 後就會更新 Item 的位置,待它更新完位置後調整 Viewer 的顯示區域
        void OnLayoutUpdated(object? sender, object e)
        {
            // Runs on the first LayoutUpdated after the add and always unsubscribes itself, so the
            // scroll is tried only once even if no container was found.
            if (MyGridView.ContainerFromItem(newConfig) is FrameworkElement itemElement)
            {
                Point elementPosition = itemElement
                    .TransformToVisual(MyScrollViewer)
                    .TransformPoint(new Point(0, 0));

                // The target offset is the item's position relative to the viewer plus the current
                // offset, e.g. an item at 120 with offset 300 scrolls to 420, which puts the item
                // at the top. Passing false keeps the scroll animated.
                MyScrollViewer.ChangeView(
                    null,
                    elementPosition.Y + MyScrollViewer.VerticalOffset,
                    null,
                    false);
            }

            // 取消事件訂閱
            MyGridView.LayoutUpdated -= OnLayoutUpdated;
        }

        // 訂閱一次性事件
        MyGridView.LayoutUpdated += OnLayoutUpdated;
    }

    /// <summary>
    /// 依目前方案權限關閉不支援的功能
    /// </summary>
    private static void EnsureCapabilitiesToTranscribe(TranscriberConfig newConfig)
    {
        // Switches off, in place, each feature the current plan lacks, so a config can be saved
        // and started even if it was built under a larger plan.
        var licenseManager = App.GetService<LicenseManager>();
        // 雙語籤 -> 單語籤
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.MultipleTranscriptionLanguage)
            && newConfig.SpeechServiceConfig.SpeechRecognitionLanguages.Length > 0)
        {
            // Keeps only the first recognition language, e.g. two languages become just the first
            // one.
            newConfig.SpeechServiceConfig.SpeechRecognitionLanguages = [newConfig.SpeechServiceConfig.SpeechRecognitionLanguages[0]];
        }
        // 說話者分離 -> 無
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SpeakerDiarzation)
            && newConfig.EnableSpeakerDiarization)
        {
            // The check reads EnableSpeakerDiarization on the config, but the write goes through
            // SpeechServiceConfig.
            newConfig.SpeechServiceConfig.EnableSpeakerDiarization = false;
        }
        // 基礎字且籤優化 -> 關閉
        // 進階字且籤優化 -> 關閉
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementBasic)
            && newConfig.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Basic
            || (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementAdvanced)
                && newConfig.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Advanced))
        {
            // && binds tighter than ||, so either Basic without the basic flag or Advanced without
            // the advanced flag switches refinement Off.
            newConfig.SttRefinementConfig.EnableModelType = SttRefinementConfig.ModelType.Off;
        }
        // 即時口譯 -> 關閉
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.RealtimeInterpretation)
            && newConfig.EnableRTI)
        {
            newConfig.TranslationConfig.EnableRTI = false;
        }
        // 連續轉換 -> 關閉
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.ContinuousTranslation)
            && newConfig.TranslationMode > 0)
        {
            newConfig.TranslationConfig.TranslationMode = 0;
        }
        // 是否啟用浮動字幕視窗 -> 關閉
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.Caption)
            && newConfig.EnableCaption)
        {
            newConfig.EnableCaption = false;
        }
        // 擷取裝置音效 -> 關閉
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SystemAudioSource)
            && newConfig.InputSpeaker != "")
        {
            newConfig.SpeechAudioCapturerConfig.InputSpeaker = "";
        }
        // The three glossary-related checks below form an else-if chain, so only the first one
        // whose capability is missing acts. For example, a plan without ProfessionalGlossary gets
        // its system glossary set to "Off", while fuzzy correction and the dictionary are left as
        // they are.
        var language = newConfig.LanguageResourcesConfig;
        // 系統稿本 -> 關閉
        if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.ProfessionalGlossary))
        {
            if (language.SystemGlossaryCategory != "Off")
            {
                language.SystemGlossaryCategory = "Off";
            }
        }
        // 模糊校正 -> 關閉
        else if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionMini)
            && !licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionNormal)
            && !licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.FuzzyWordCollectionMax))
        {
            // Fuzzy correction is switched off only when none of the three tiers is licensed.
            if (language.EnableFuzzyWordCorrection)
            {
                language.EnableFuzzyWordCorrection = false;
            }
        }
        // 翻譯字典 -> 關閉
        else if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryMini)
            && !licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryNormal)
            && !licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranslationDictionaryMax))
        {
            // The dictionary is switched off only when none of the three tiers is licensed.
            if (language.EnableTranslationDictionary)
            {
                language.EnableTranslationDictionary = false;
            }
        }
    }

    /// <summary>
    /// 轉換 LanguageResourcesConfig 為 WordSet
    /// </summary>
    private async Task ConvertLanguageResourcesToWordSet(TranscriberConfig config)
    {
        // Does nothing unless the config still needs conversion.
        if (config.NeedToConvertLanguageResourcesToWordSet())
        {
            var wordSetService = App.GetService<IWordSetService>();
            // Copies the recognition languages so the list is independent of the config's array.
            List<string> sourceLocales = [.. config.SpeechServiceConfig.SpeechRecognitionLanguages];
            List<(string SourceLanguage, string TargetLanguage)> translationLocales = [];
            // b2t
            if (config.TranslationLanguageLocale == LanguageInfo.LocaleForBiT)
            {
                // Bidirectional mode pairs the two spoken languages both ways, e.g. A and B give
                // (A,B) and (B,A).
                translationLocales.Add((config.SpokenLanguageLocale1, config.SpokenLanguageLocale2));
                translationLocales.Add((config.SpokenLanguageLocale2, config.SpokenLanguageLocale1));
            }
            // 翻譯目標語言 != Off
            else if (config.TranslationLanguageLocale != LanguageInfo.LocaleForOff)
            {
                // Each recognition language other than the target is paired with it, e.g. [A,B]
                // with target B gives only (A,B).
                foreach (var targetLocale in sourceLocales)
                {
                    if (targetLocale != config.TranslationLanguageLocale)
                    {
                        translationLocales.Add((targetLocale, config.TranslationLanguageLocale));
                    }
                }
            }

            // The same source list is passed for both locale parameters.
            var (_, _, newWordSetCreated) = await wordSetService.ImportWordSetFromLanguageResourcesAsync(
                config.Title,
                config.LanguageResourcesConfig,
                sourceLocales,
                sourceLocales,
                translationLocales);
            // The config changes only when a new word set was created. Otherwise it is left as it
            // is, and the callers' second check stops their flow.
            if (newWordSetCreated is WordSet newWordSet)
            {
                if (config.EnableCustomGlossary
                    || config.EnableFuzzyWordCorrection
                    || config.EnableTranslationDictionary)
                {
                    // The word set is linked only when at least one of the three language-resource
                    // features is on.
                    config.WordSetId = newWordSet.Id;
                }
                // The old resources are cleared in every case where a word set was created, even
                // if none of the features is on.
                config.LanguageResourcesConfig = new();
            }
        }
    }

    /// <summary>
    /// 顯示 Unlimit+ / Unlimit Trial 方案限制警告對話框
    /// </summary>
    private async Task<bool> ShowRestrictionWarningDialog(int maxRecordSeconds)
    {
        var window = GetBaseWindow();
        MessageComfirmationDialog dialog = new()
        {
            RequestedTheme = window.ActiveTheme,
            XamlRoot = window.Content.XamlRoot
        };

        // The message replaces "%@" with whole minutes from integer division, e.g. 1800 s gives 30
        // and 1799 s gives 29.
        dialog.SetMessageAlignment(TextAlignment.Left);

        // 計算時間限制（秒轉分鐘）
        int limitMinutes = maxRecordSeconds / 60;

        // 設定警告訊息
        dialog.SetMessage(() => (
            MyLanguageHelper.Features_Temporarily_Adjusted_,
            $"{MyLanguageHelper.Due_to_recent_high_usage__some_features_are_temporarily_adjusted_}\n-{MyLanguageHelper.Task_duration_per_session__minutes_.Replace("%@", limitMinutes.ToString())}\n-{MyLanguageHelper.Instant_translation__Temporarily_disabled__full_sentence_transla_}\n\n{MyLanguageHelper.You_may_start_a_new_transcription_task_as_usual_}"
        ));

        dialog.SetButtonName(() => (MyLanguageHelper.OK_, MyLanguageHelper.Cancel_));

        try
        {
            await dialog.ShowAsync();
            // IsOK is true only when OK is pressed; callers treat false as a cancel.
            return dialog.IsOK;
        }
        catch (Exception)
        {
            // An error while showing the dialog is treated as a cancel, so the calling flow stops.
            return false;
        }
    }
}
