// Older variants from TranscriptRecordPageViewModel.LanguageAndPlayerChanges.cs (another program version: OriginalSummaryText, Transcript.OriginalSummary/SpokenLocale, TryGetLanguageInfoFromLocale, an image type with ReferenceUrl/ImageSource, ImageFormat, VisualSummarizer, MyLocalizationManager). SetOriginal/TranslatedTextDisplayed are uncalled; the download command now runs DownloadVisualSummaryImageAsync (TranscriptRecordPageViewModel.QrCodeAndVisualImage.cs). Kept out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System.Text;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Windows.ApplicationModel.DataTransfer;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel
{
    /// <summary>設置為原文顯示</summary>
    private void SetOriginalTextDisplayed(){
        // 優先使用 VM 屬性（啟動時已由 OnNavigatedTo 填充），否則 fallback 到 Transcript
        var originalSummary = OriginalSummaryText ?? Transcript.OriginalSummary;
        // A null, empty or whitespace original summary falls back to DetailData.Summary.
        if (!String.IsNullOrWhiteSpace(originalSummary)){
            SummaryText = originalSummary;
        }
        else{
            SummaryText = Transcript.DetailData.Summary;
        }
        Transcript.SummaryTranslateLocale = LanguageInfo.LocaleForOff; // 表示未進行翻譯
        // The selected language changes only when the spoken locale resolves to a known language;
        // otherwise the previous selection stays.
        if (MyLanguageHelper.TryGetLanguageInfoFromLocale(Transcript.SpokenLocale, out var spokenLanguage)){
            SelectedTranslateLanguageInfo = spokenLanguage;
        }
        // 隱藏顯示區 loading 旋轉圈（Transcript.DetailData.Summary 已存在，離線時也應可見）
        IsGettingSummary = false;
    }

    /// <summary>設置為翻譯文字顯示</summary>
    private void SetTranslatedTextDisplayed(){
        // A translated summary is shown only when it has visible text, and then the transcript's
        // locale is set to the one stored with it.
        if (!String.IsNullOrWhiteSpace(TranslatedSummaryText)){
            SummaryText = TranslatedSummaryText;
            Transcript.SummaryTranslateLocale = TranslatedSummaryTranslateLocale;
            if (MyLanguageHelper.TryGetLanguageInfoFromLocale(Transcript.SummaryTranslateLocale, out var translateLanguage)){
                SelectedTranslateLanguageInfo = translateLanguage;
            }
        }
        else{
            SetOriginalTextDisplayed(); //回到原文
        }
    }

    [RelayCommand]
    private async Task OnDownloadVisualizedImageAsync()
    {
        // Returns silently when there is no image or its update has not completed.
        if (VisualizedImage == null || !VisualizedImage.IsUpdateCompleted) {
            return;
        }

        // Every failure below, including network, base64 decoding or file writing, is caught and
        // logged as a warning, so the command never surfaces an error to its caller.
        try {
            // 使用 FileSavePicker 讓使用者選擇路徑和檔名
            var picker = new Windows.Storage.Pickers.FileSavePicker();
            
            // 初始化 Picker
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(
                (Application.Current as App)?.Window ?? new Microsoft.UI.Xaml.Window()
            );
            // The save picker is bound to the app window's handle, or to a freshly created
            // window's handle when the app window is unavailable, as WinUI desktop pickers
            // require.
            WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
            
            // 使用選中的圖片格式作為副檔名選項
            var selectedFormat = ImageFormat;
            // Maps the format case-insensitively to an extension: "JPEG" or "jpg" gives .jpg,
            // "webp" gives .webp, and anything else, such as "bmp", gives .png; a null ImageFormat
            // throws and lands in the catch.
            string formatExtension = selectedFormat.ToLower() switch {
                "jpeg" or "jpg" => ".jpg",
                "webp" => ".webp",
                _ => ".png"
            };
            
            // Only that one extension is offered, so the saved file type follows the selected
            // format.
            picker.FileTypeChoices.Add(MyLocalizationManager.GetString("ChooseImageFormat"), new List<string>() { formatExtension });
            picker.SuggestedFileName = $"{MyLocalizationManager.GetString("Pelbenor_Visualizer")}{formatExtension}";
            picker.DefaultFileExtension = formatExtension;
            
            var file = await picker.PickSaveFileAsync();
            // A null file means the user cancelled the dialog, so nothing is written.
            if (file == null) {
                Logger.Info("使用者取消了儲存對話框");
                return;
            }

            Logger.Info($"使用者選擇儲存路徑: {file.Path}");

            // 重新從 base64 或 url 取得原始圖片資料
            byte[] imageBytes;
            // Generated images with a non-empty ReferenceUrl are fetched again over HTTP; every
            // other case treats ReferenceUrl as base64 data.
            if (VisualizedImage.ImageSource == VisualizedImageSourceState.Generated && !String.IsNullOrEmpty(VisualizedImage.ReferenceUrl)) {
                using var httpClient = new HttpClient();
                imageBytes = await httpClient.GetByteArrayAsync(VisualizedImage.ReferenceUrl);
                Logger.Info("從 URL 重新下載圖片用於下載");
            }
            else {
                var base64Data = VisualizedImage.ReferenceUrl;
                // A data URI prefix is stripped by keeping only the text after the first comma,
                // when that comma is not the first character.
                if (base64Data.StartsWith("data:image")) {
                    var commaIndex = base64Data.IndexOf(',');
                    if (commaIndex > 0) {
                        base64Data = base64Data.Substring(commaIndex + 1);
                    }
                }
                // Malformed base64 throws FormatException, which the catch below handles.
                imageBytes = Convert.FromBase64String(base64Data);
                Logger.Info("從 base64 取得圖片用於下載");
            }

            // 根據選中的格式轉換圖片
            var outputFormat = ImageFormat;
            // The bytes are re-encoded to ImageFormat so the content matches the extension chosen
            // above.
            var convertedBytes = Pelbenor.ai.VisualSummarizer.VisualPrompts.ConvertImageToFormat(imageBytes, outputFormat);
            Logger.Info($"轉換下載圖片為 {outputFormat} 格式");

            // 使用 SDK Library 將檔案寫入使用者指定的位置
            using var stream = await file.OpenStreamForWriteAsync();
            // The stream is flushed before the notification, so the file is complete when its path
            // is reported.
            await stream.WriteAsync(convertedBytes, 0, convertedBytes.Length);
            await stream.FlushAsync();

            Logger.Info($"開始下載視覺化圖片至: {file.Path}");

            await MyDelegate.ShowSystemNotificationAsyncSafe ("Pelbenor Visualize", MyLocalizationManager.GetString("DownloadCompletedMessage"),file.Path);
        }
        catch (Exception ex) {
            Logger.Warn($"下載視覺化圖片時發生錯誤: {ex.Message}");
        }
    }
}
