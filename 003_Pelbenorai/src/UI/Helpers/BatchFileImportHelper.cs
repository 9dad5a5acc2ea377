/*
 * Imports several audio files as one transcription batch: the user picks files, resolves name
 * clashes with existing jobs, and is stopped when the total audio length reaches the recording
 * limit from the license manager. After the shared config dialog confirms settings, the plan
 * engine charges the rounded-up total minutes. Only a successful charge saves the config for next
 * time and enqueues the paths on the batch service. Every failure path shows a dialog or returns
 * quietly without enqueuing. Dialog exceptions are swallowed so a failed dialog never reaches the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevWinUI;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.UI.Helpers;

/// <summary>
/// 批次檔案匯入輔助：開啟多檔選檔視窗，依共用轉錄設定一次排入所有檔案。
/// </summary>
public static class BatchFileImportHelper
{
    /// <summary>
    /// 以單一設定面板一次匯入多個檔案。
    /// </summary>
    public static async Task ImportFilesAsBatchAsync(BaseWindow window)
    {
        // A missing window or batch service ends the import silently, because every later dialog
        // needs the window's theme and XamlRoot.
        if (window == null) return;

        var service = App.TryGetService<IFileTranscriptionBatchService>();
        if (service == null) return;

        var files = await FileAndFolderPickerHelper.PickMultipleFilesAsync(
            window,
            new List<string> { ".wav", ".wma", ".mp3", ".m4a", ".mp4", ".aac" },
            PickerLocationId.ComputerFolder,
            PickerViewMode.Thumbnail);
        // A null or empty pick means the user cancelled the picker.
        if (files == null || files.Count == 0) return;

        // Null means the duplicate dialog was cancelled or failed, so the whole batch is dropped.
        // Otherwise the list may be shorter, holding only files whose names are not already in
        // use.
        files = await ResolveDuplicateUploadsAsync(window, files, service);
        if (files == null) return;

        var licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();

        // 投遞前先檢查剩餘可錄時間，低於上限就擋下、不建立工作、不扣點
        int remainingSeconds = 18000;
        // A failed license query is ignored, so the default of 18000 seconds stays as the limit.
        try
        {
            await licenseManager.GetRestrictionInfoAsync("en-US");
            var recordingInfo = licenseManager.RecordingRestrictionInfo;
            // A null restriction info or null LimitSeconds also falls back to 18000.
            remainingSeconds = recordingInfo?.LimitSeconds ?? 18000;
        }
        catch { }

        // 逐檔探測音訊長度
        var validPaths = new List<string>();
        double totalSeconds = 0;
        foreach (var file in files)
        {
            try
            {
                var probe = await FileAndFolderPickerHelper.ProbeAudioAsync(file.Path);
                // Files with no audio track or a zero or negative duration are skipped without a
                // message. They count toward neither the batch nor the total.
                if (!probe.HasAudioTrack || probe.Duration.Ticks <= 0)
                {
                    continue;
                }

                validPaths.Add(file.Path);
                totalSeconds += probe.Duration.TotalSeconds;

                // Probing stops once the total reaches the limit, since the check after the loop
                // will reject the batch anyway. For example, a limit of 600 with files of 400 s
                // and 300 s gives 700 after the second file, so probing breaks. A limit of zero or
                // below turns this check off.
                if (remainingSeconds > 0 && totalSeconds >= remainingSeconds)
                {
                    break;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // A probe error only logs and skips that file, while cancellation is rethrown so
                // it aborts the import.
                App.LogException(ex, $"ImportFilesAsBatchAsync 探測失敗: {file.Name}");
            }
        }

        // The message only appears when no picked file yielded usable audio.
        if (validPaths.Count == 0)
        {
            await ShowMessageAsync(window, () => (
                "不支援的檔案格式",
                "請確認匯入的是正確的音訊檔案。"));
            return;
        }

        if (remainingSeconds > 0 && totalSeconds >= remainingSeconds)
        {
            var planEngine = App.GetService<PelbenorPlanEngine>();
            // The dialog receives the limit in whole minutes by integer division (600 s gives 10;
            // 599 s gives 9), plus whether the plan is basic-limited or an unlimited trial.
            var failedDialog = new FileImportFailedDialog(
                remainingSeconds / 60,
                planEngine.IsBasicLimit() || planEngine.IsUnlimitTrial())
            {
                RequestedTheme = window.ActiveTheme,
                XamlRoot = window.Content.XamlRoot
            };
            try
            {
                await failedDialog.ShowAsync();
            }
            catch { }
            return;
        }

        // 建立共用轉錄設定面板：批次未使用過時以目前場景為基礎建立一份
        var config = BatchTranscriberConfigStore.Load();
        // With no saved batch config yet, a deep copy of the import scene's config is used, so
        // edits here never touch the scene itself. It gets a fresh upper-case GUID as its id.
        if (config == null)
        {
            config = BatchTranscriberConfigStore.DeepClone(ScenesManager.shared.SceneForImport.Config);
            config.Id = Guid.NewGuid().ToString().ToUpper();
        }
        // Only the first valid path is put into the config; every path is handed to the service on
        // enqueue.
        config.SpeechServiceConfig.AudioFilenamePath = validPaths[0];

        var configDialog = new TranscriberConfigDialog(
            window,
            config,
            TranscriberConfigDialogViewModel.ActionType.Create,
            true);

        // Cancelling the dialog, or confirming it with no finished config, ends the import before
        // any charge is made.
        if (!await configDialog.ShowOkCancelAsync()) return;
        if (configDialog.FinishConfig == null) return;

        // 等待飛行動畫結束，最多等兩秒
        if (configDialog.FlyAnimationTask != null)
        {
            // The wait lasts until the fly animation finishes or two seconds pass, whichever comes
            // first, so a stuck animation cannot hold up the import.
            await Task.WhenAny(configDialog.FlyAnimationTask, Task.Delay(TimeSpan.FromSeconds(2)));
        }

        var selectedConfig = configDialog.FinishConfig;
        // Minutes are rounded up, so 61 s of total audio charges 2 minutes and 120 s charges 2.
        int minutesRequired = (int)Math.Ceiling(totalSeconds / 60.0);

        var chargeResult = await App.GetService<PelbenorPlanEngine>().ChargeForBatchImportAsync(selectedConfig, minutesRequired);
        if (chargeResult.err)
        {
            // Error 118 shows the localized message about the account being in use on another
            // device. Any other charge error shows the generic quota message.
            if (chargeResult.errno == 118)
            {
                var lang = App.GetService<LanguageHelper>();
                await ShowMessageAsync(window, () => (lang.Concurrent_Execution_Limit_, lang.This_account_is_currently_in_use_on_another_device__so_this_acti_));
            }
            else
            {
                await ShowMessageAsync(window, () => (
                    "無法建立轉錄任務",
                    "可用的轉錄額度／點數不足，或扣點失敗，請稍後再試。"));
            }
            return;
        }

        // 扣點成功才儲存批次設定，確保下次打開面板時套用
        BatchTranscriberConfigStore.Save(selectedConfig);

        // Missing recognition languages fall back to en-US. The config's own engine is used only
        // when experimental features are on; otherwise Azure is used.
        var options = new FileTranscriptionOption
        {
            Locales = selectedConfig.SpeechServiceConfig.SpeechRecognitionLanguages
                      ?? new[] { "en-US" },
            ContentType = selectedConfig.ContentType,
            EnableSpeakerDiarization = selectedConfig.EnableSpeakerDiarization,
            EnableProfanityFilter = selectedConfig.EnableProfanityFilter,
            WordSetId = selectedConfig.WordSetId,
            Engine = App.GetService<ExperimentalFeatureService>().IsEnabled
                ? selectedConfig.SpeechServiceConfig.Engine
                : SttEngineType.Azure
        };

        await service.EnqueueAsync(validPaths, options);

        // When the config dialog played no fly animation, the main page plays one after enqueuing,
        // with a null source and a default size.
        if (configDialog.FlyAnimationTask == null)
        {
            App.MainWindow?.MainPage.AnimateFileFlyToTaskManager(null, default(Windows.Foundation.Size));
        }
    }

    /// <summary>
    /// 處理原本已經在進行中或已完成、名稱跟本次重複的檔案：可選「全部再轉錄一次」
    /// 或「只轉尚未處理的」；取消回傳 null（整批取消投遞）。
    /// </summary>
    private static async Task<IReadOnlyList<StorageFile>> ResolveDuplicateUploadsAsync(
        BaseWindow window,
        IReadOnlyList<StorageFile> files,
        IFileTranscriptionBatchService service)
    {
        // Names are compared case-insensitively, so "A.wav" clashes with "a.wav".
        var existingNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var job in service.Jobs)
        {
            // Only in-progress or completed jobs count as clashes; jobs in any other state do not
            // block a re-upload.
            if (job.IsInProgress || job.State == FileTranscriptionJobState.Completed)
            {
                existingNames.Add(job.Name);
            }
        }

        var duplicateNames = files
            .Where(file => existingNames.Contains(file.Name))
            .Select(file => file.Name)
            .ToList();
        if (duplicateNames.Count == 0) return files;

        // These are the files whose names do not clash. The dialog offers skipping only when this
        // list is non-empty.
        var skippableFiles = files.Where(file => !existingNames.Contains(file.Name)).ToList();
        var lang = App.GetService<LanguageHelper>();
        // At most five clashing names are listed; an ellipsis line marks any more.
        string displayList = string.Join(Environment.NewLine, duplicateNames.Take(5));
        if (duplicateNames.Count > 5) displayList += Environment.NewLine + "…";

        var dialog = new DuplicateUploadsDialog
        {
            RequestedTheme = window.ActiveTheme,
            XamlRoot = window.Content.XamlRoot
        };
        // The "%@" placeholder in the localized text is replaced with the number of clashing
        // files.
        dialog.SetMessage(() => (
            lang.Number_of_files_with_the_same_name_already_exist_in_the_background_tasks_.Replace("%@", duplicateNames.Count.ToString()),
            displayList,
            lang.Transcribe_them_again_), skippableFiles.Count > 0);

        try
        {
            await dialog.ShowAsync();
        }
        catch
        {
            // An exception from showing the dialog is treated as a cancel.
            return null;
        }

        // A result other than re-transcribe-all or skip-duplicates returns null, which cancels the
        // batch.
        return dialog.Result switch
        {
            DuplicateUploadsDialog.DuplicateUploadsResult.TranscribeAll => files,
            DuplicateUploadsDialog.DuplicateUploadsResult.SkipDuplicates => skippableFiles,
            _ => null
        };
    }

    private static async Task ShowMessageAsync(BaseWindow window, Func<(string title, string content)> contentProvider)
    {
        var dialog = new MessageDialog
        {
            RequestedTheme = window.ActiveTheme,
            XamlRoot = window.Content.XamlRoot
        };
        // The content comes as a delegate and is passed with a null second argument, as the
        // dialog's SetMessage requires.
        dialog.SetMessage(contentProvider, null);
        try
        {
            await dialog.ShowAsync();
        }
        catch (Exception) { }
    }
}
