/*
 * These members export the current cloud translation channel's QR code as a JPG or PDF through a
 * save picker and save the composed visual summary PNG. They also open the channel's viewer page,
 * run one visual-summary generation task, confirm a new summary template and apply a channel
 * picked elsewhere. The QR, viewer and channel members all read `cloudTranslation.CurrentChannel`,
 * and the PNG download reads `_composedImageBytes`. `RunVisualizeTaskAsync` checks the plan and
 * records usage, or bumps a local counter, before it generates. It then composes, stores and hands
 * the image to its task record, and removes that record from `VisualizeTaskManager` whatever the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using NAudio.Wave;
using Pelbenor.ai.Core.Helpers;
using WinUIEx;
using Windows.Storage.Pickers;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Features;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using CommunityToolkit.Mvvm.Messaging;
using System.Threading.Channels;
using static Pelbenor.ai.Core.Services.VisualizedImageService;
using Microsoft.Windows.AppLifecycle;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Windows.UI;
using VisualizedImageService = Pelbenor.ai.Core.Services.VisualizedImageService;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel : BasePageViewModel,
    IRecipient<LogoutMessage>,
    IRecipient<TranscriptRecordStopMessage>,
    IRecipient<UiLanguageChangedMessage>,
    ITranscriberDelegate
{
    public delegate Task ConnectToCloudTranslationChannelAsyncDelegate(ChannelInfo channel);

    /// <summary>
    /// 翻譯完成後，呼叫端對於沒有使用 async 進行翻譯時可呼叫此介面通知呼叫端
    /// </summary>
    public delegate void TranslationCompletionHandler(Exception? error);
    
    /// <summary>
    /// 翻譯完成後，呼叫端可透過此介面獲取到翻譯處理效能資料
    /// </summary>
    public delegate void TranslationPerformanceHandler(long startTimeTick, long endTimeTick, TextReplacerHelper.TextReplaceResult translationReplacedResult);

    /// <summary>
    /// Does nothing unless a cloud translation channel exists and has a QR code URL; picker cancel
    /// also returns silently. Returns the saved file's path, or null when nothing was saved.
    /// </summary>
    private async Task<string?> SaveQrCodeAsJpgAsync()
    {
        if (cloudTranslation == null)
        {
            return null;
        }

        var channel = cloudTranslation.CurrentChannel;
        if (channel == null || string.IsNullOrEmpty(channel.QrCodeUrl))
        {
            return null;
        }

        try
        {
            var picker = new FileSavePicker();
            // A desktop WinUI app must tie the picker to the main window's handle before
            // `PickSaveFileAsync`, or the picker call fails.
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);
            WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
            picker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
            // The channel code becomes the suggested file name, and a null code leaves the
            // suggestion empty.
            picker.SuggestedFileName = channel.Code ?? "";
            picker.FileTypeChoices.Add("JPEG Image", new List<string> { ".jpg" });

            var file = await picker.PickSaveFileAsync();
            if (file == null)
            {
                return null;
            }

            // The QR code encodes the channel's URL and embeds the plan's QR logo, and the path is
            // returned only after the file has been written.
            await QRCodeUtility.GenerateAndSaveQRCodeWithIconAsJpg(channel.QrCodeUrl, file, 1024, App.SharedPelbenorPlanViewModel.LogoForQrCode);
            return file.Path;
        }
        catch (Exception ex)
        {
            // Picker and QR generation errors go to a message dialog with an empty title and the
            // exception text as body. With no `MyDelegate` they are dropped and the method still
            // returns null.
            MyDelegate?.OnShowMessageDialog(() => (string.Empty, ex.Message));
            return null;
        }
    }

    /// <summary>
    /// Uses the same guards and picker setup as the JPG export but writes a vector PDF, and
    /// likewise returns the saved path or null.
    /// </summary>
    private async Task<string?> SaveQrCodeAsPdfAsync()
    {
        if (cloudTranslation == null)
        {
            return null;
        }

        var channel = cloudTranslation.CurrentChannel;
        if (channel == null || string.IsNullOrEmpty(channel.QrCodeUrl))
        {
            return null;
        }

        try
        {
            var picker = new FileSavePicker();
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);
            WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
            picker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
            picker.SuggestedFileName = channel.Code ?? "";
            picker.FileTypeChoices.Add("PDF", new List<string> { ".pdf" });

            var file = await picker.PickSaveFileAsync();
            if (file == null)
            {
                return null;
            }

            await QRCodeUtility.GenerateVectorQRCodeWithIconAsPdf(channel.QrCodeUrl, file, App.SharedPelbenorPlanViewModel.LogoForQrCode, default, 100f);
            return file.Path;
        }
        catch (Exception ex)
        {
            MyDelegate?.OnShowMessageDialog(() => (string.Empty, ex.Message));
            return null;
        }
    }

    private async Task DownloadVisualSummaryImageAsync()
    {
        // Nothing is offered until a non-empty composed image is held, so the picker never opens
        // for an empty image.
        if (_composedImageBytes == null || _composedImageBytes.Length == 0)
        {
            return;
        }

        try
        {
            // Only a null title falls back to "visual_summary", and an empty title stays empty.
            string suggestedFileName = Transcript.Title ?? "visual_summary";
            var file = await FileAndFolderPickerHelper.PickSaveFileAsync(
                App.MainWindow,
                new Dictionary<string, IList<string>>
                {
                    { "PNG 圖片", new List<string> { ".png" } }
                },
                suggestedFileName,
                PickerLocationId.ComputerFolder);
            if (file == null)
            {
                return;
            }

            // The bytes are written exactly as held, with no re-encoding.
            await Windows.Storage.FileIO.WriteBytesAsync(file, _composedImageBytes);
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the user sees no dialog.
            Logger.Error(ex, "[VisualSummary] 下載圖片失敗");
        }
    }

    private async Task OpenCloudTranslationViewerPageAsync()
    {
        if (cloudTranslation == null)
        {
            return;
        }

        string viewerPageUri = cloudTranslation.GetViewerPageUri();
        string code = cloudTranslation.CurrentChannel?.Code ?? string.Empty;
        // Both the viewer URI and the channel code must be present, otherwise no browser is
        // opened.
        if (string.IsNullOrEmpty(viewerPageUri) || string.IsNullOrEmpty(code))
        {
            return;
        }

        // For a viewer URI "V" and code "AB12" the launched address is "V?s=AB12".
        string url = viewerPageUri + "?s=" + code;
        try
        {
            // Both a malformed URI from `new Uri` and launch failures end in the empty catch
            // below, so nothing is reported.
            await Windows.System.Launcher.LaunchUriAsync(new Uri(url));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The outcome is reported only through `record`, by `Complete`, `Cancel`,
    /// `FailWithQuotaExhausted` or `FailWithApiError`. Exceptions inside are caught rather than
    /// rethrown.
    /// </summary>
    private async Task RunVisualizeTaskAsync(VisualizeTaskRecord record, VisualMode mode, ImageProvider provider, string languageLocale)
    {
        try
        {
            var token = record.Cts.Token;
            // The summary and transcript are read once at the start, so later changes to these
            // properties during the awaits do not reach this task.
            var summaryText = SummaryText;
            var transcript = Transcript;
            // An unrecognized `UiLanguage` makes `CultureInfo` throw, which the general catch
            // turns into an API error on the record.
            var uiCulture = new CultureInfo(MyAppSettings.UiLanguage).Name;
            var title = transcript.Title ?? string.Empty;
            // A transcript without a creation time is stamped with the current local time.
            var createdAt = transcript.CreatedAt ?? DateTime.Now;
            var logoPath = VisualSummaryImageHelper.GetDefaultLogoSvgPath();

            var licenseManager = App.GetService<LicenseManager>();
            // When the license manager exposes visual summary quota, the plan check and
            // server-side usage recording run first. Otherwise only the local statistics counter
            // is incremented.
            if (licenseManager?.VisualSummaryQuotaInfo != null)
            {
                // A missing capability fails the task before any usage is recorded.
                if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.VisualSummary))
                {
                    record.FailWithApiError("Feature not available in current plan.");
                    return;
                }

                var response = await MyPelbenorPlanEngine.RecordVisualSummaryUsage();
                if (response.err)
                {
                    Logger.Warn("[VisualSummary] API 配額扣點失敗 errno={0} msg={1}", response.errno, response.msg);
                    // The code maps errno 120 to quota exhausted, and any other error becomes an
                    // API error carrying the server message.
                    if (response.errno == 120)
                    {
                        record.FailWithQuotaExhausted();
                    }
                    else
                    {
                        record.FailWithApiError(response.msg ?? "Unknown error");
                    }
                    return;
                }
            }
            else
            {
                // A failing local counter is logged and ignored, so generation still proceeds.
                try
                {
                    var statisticsService = App.GetService<VisualSummaryStatisticsService>();
                    if (statisticsService != null)
                    {
                        await statisticsService.IncrementAsync();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn("[VisualSummary] 本地計數更新失敗（不影響後續產圖）: {0}", ex.Message);
                }
            }

            // The token lets cancellation surface as `OperationCanceledException`, which the first
            // catch turns into `record.Cancel()`.
            var result = await VisualizedImageService.GenerateAsync(mode, summaryText, provider, languageLocale, null, null, uiCulture, token);
            if (!result.IsSuccess)
            {
                // Only the second item of `GetVisualizeErrorDisplay` is used, as the text stored
                // on the record.
                string errorMessage = GetVisualizeErrorDisplay(result).Item2;
                Logger.Warn("[VisualSummary] 生成失敗 mode={0} locale={1} kind={2} rawMsg={3}", mode, languageLocale, result.ErrorKind, result.ErrorResponse?.Msg);
                record.FailWithApiError(errorMessage);
                return;
            }

            // Composition runs on the thread pool, and the token only stops it if cancellation
            // came before the work started.
            var imageBytes = await Task.Run(() => ComposeVisualSummaryImage(result, title, createdAt, logoPath), token);
            // The note is saved before the record completes, so a save failure lands in the
            // general catch and fails the record even though an image was produced.
            await MyLibraryService.SaveVisualNoteAsync(transcript, mode, imageBytes, languageLocale);
            record.Complete(imageBytes);
        }
        catch (OperationCanceledException)
        {
            record.Cancel();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "[VisualSummary] 生成失敗 mode={0} locale={1}", mode, languageLocale);
            record.FailWithApiError(ex.Message);
        }
        finally
        {
            try
            {
                // This runs on every exit, including the early returns, so the manager's entry
                // keyed by transcript UUID, mode and locale never outlives the task. A failure
                // here is only logged.
                App.GetService<VisualizeTaskManager>()?.Remove(record.TranscriptUuid, record.Mode, record.LanguageLocale);
            }
            catch (Exception ex)
            {
                Logger.Warn("[VisualSummary] taskManager.Remove 失敗: {0}", ex.Message);
            }
        }
    }

    /// <summary>
    /// The generated image bytes get the powered-by logo, the transcript title and the creation
    /// date added.
    /// </summary>
    private static byte[] ComposeVisualSummaryImage(VisualizedImageService.GenerateResult result, string title, DateTime createdAt, string logoPath) =>
        VisualSummaryImageHelper.ComposeWithPoweredByLogo(result.ImageBytes, logoPath, title, createdAt);

    private (string title, string description) GetConfirmationDialogMessage() =>
        (MyLanguageHelper.Are_you_sure_you_want_to_specify_a_new_summary_template_, MyLanguageHelper.The_software_will_generate_a_more_appropriate_summary_content_ba_);

    private async Task<bool> ShowConfirmationDialogAsync()
    {
        var dialog = new MessageComfirmationDialog
        {
            RequestedTheme = App.MainWindow.ActiveTheme,
            XamlRoot = App.MainWindow.Content.XamlRoot
        };
        // `SetMessage` receives the method as a delegate rather than the two strings themselves.
        dialog.SetMessage(GetConfirmationDialogMessage);

        try
        {
            // Any exception from showing the dialog is swallowed, and the result is then whatever
            // `IsOK` holds.
            await dialog.ShowAsync();
        }
        catch (Exception)
        {
        }

        return dialog.IsOK;
    }

    /// <summary>
    /// Applies the channel chosen in DownstreamManagementWindow to this recording: the transcript's
    /// config takes its id (empty when the channel was stopped) and the connection follows it.
    /// </summary>
    public Task AuditionDownstreamChangeAsync()
    {
        // Without a transcript or transcriber config nothing changes, and a completed task is
        // returned.
        if (Transcript?.TranscriberConfig is not { } config)
            return Task.CompletedTask;

        // When no channel is selected the ID becomes empty.
        config.CloudTranslationConfig.ChannelID = App.GetService<FeaturePages.DownstreamManagementViewModel>().SelectedChannel?.Id ?? "";
        // The connection is brought in line with the config only after the new ID has been stored
        // in it.
        UpdateTranscriptCloudTranslationByConfig();
        return Task.CompletedTask;
    }
}
