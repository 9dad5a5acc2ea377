/*
 * Holds three UI actions of the transcript record page: copying composed image bytes to the
 * clipboard as a bitmap, switching the translation language, and clearing the current cloud
 * channel's history after confirmation. A language switch first cancels any running translation,
 * then may charge translation points and record the target language. It then resets the progress
 * properties and starts TranslateSentencesAsync in the background. That run owns the cancellation
 * source stored in m_TranslatorCancellationTokenSource, so the next switch can stop it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Streams;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
{
    /// <summary>
    /// Returns false without touching the clipboard when there are no image bytes, and true once
    /// the bytes have been set as a bitmap.
    /// </summary>
    internal async Task<bool> TryCopyComposedImageToClipboardAsync()
    {
        if (_composedImageBytes == null || _composedImageBytes.Length == 0)
            return false;

        try
        {
            var ms = new InMemoryRandomAccessStream();
            using (var writer = new DataWriter(ms.GetOutputStreamAt(0)))
            {
                writer.WriteBytes(_composedImageBytes);
                await writer.StoreAsync();
            }
            // Moves the stream back to its first byte so whatever reads the stream reference gets
            // the whole image.
            ms.Seek(0);

            var streamRef = RandomAccessStreamReference.CreateFromStream(ms);
            var dp = new DataPackage();
            dp.SetBitmap(streamRef);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dp);
            return true;
        }
        catch (Exception ex)
        {
            // Any failure is logged and reported as false instead of being thrown to the caller.
            Logger.Error(ex, "[VisualSummary] 複製圖片失敗");
            return false;
        }
    }

    /// <summary>
    /// 變更翻譯語言：必要時扣除翻譯點數，再於背景翻譯逐字稿
    /// </summary>
    private async Task ChangeTranslationLanguageAsync(LanguageInfo languageInfo)
    {
        // 停止之前的翻譯任務
        if (m_TranslatorCancellationTokenSource != null)
        {
            // Cancelling comes first, so a run from an earlier choice stops even when the new
            // choice is off or the transcript has no sentences.
            m_TranslatorCancellationTokenSource.Cancel();
            m_TranslatorCancellationTokenSource.Dispose();
            m_TranslatorCancellationTokenSource = null;
        }

        // Choosing off records that language for deduction tracking, hides the progress display
        // and starts no new translation.
        if (languageInfo.IsOff())
        {
            DeductionPointsTranslateLanguage = MyLanguageHelper.GetLanguageInfo(languageInfo.Locale ?? "", "");
            IsShowTranslateProgress = false;
            return;
        }

        // Takes a copy of the sentences, so the background run works over a fixed list that later
        // additions to the transcript do not change.
        var currentSentences = Transcript.DetailData?.Sentences.ToList() ?? new List<Sentence>();
        var totalItemCount = currentSentences.Count;
        if (totalItemCount <= 0)
            return;

        // Point charging and recording the language only happen when the plan is not limited;
        // otherwise translation starts without them.
        if (!MyPelbenorPlanEngine.IsPlanLimit())
        {
            // 雙語轉譯時，目標語言為最後一句的另一個語言
            var targetLanguageInfo = languageInfo;
            if (languageInfo.IsBidirectionalTranslation())
            {
                // For example, with spoken locales A and B, a last sentence in A gives target B,
                // and a last sentence in B or any other locale gives A.
                var locale = currentSentences[totalItemCount - 1].TextLocale == Transcript.SpokenLocale1
                    ? Transcript.SpokenLocale2
                    : Transcript.SpokenLocale1;
                targetLanguageInfo = MyLanguageHelper.GetLanguageInfo(locale ?? "", "");
            }

            // 檢查是否已有該語言的翻譯記錄
            bool isTranslated = Transcript.DetailData != null && Transcript.DetailData.TranslatedLanguages.Contains(targetLanguageInfo.Locale);

            // Points are charged unless the transcript is finished and already lists the target,
            // or the last sentence already has a non-empty translation for it.
            if (!(!Transcript.IsTranscribing && isTranslated || currentSentences[totalItemCount - 1].GetTranslation(targetLanguageInfo.Locale).Length > 0))
            {
                ResponseMessage result = await DecreaseUnchargedTranslationPoints(MyPelbenorPlanEngine.IsPointLimit());
                // Network errors do not block the switch, so translation still runs when the
                // server cannot be reached.
                if (result.err && result.httpErrorState != HttpErrorStateEnum.NetworkError)
                {
                    ShowDeductionPointsOrTimeErrorMessage(result, false);
                    IsShowTranslateProgress = false;
                    return;
                }

                DeductionPointsTranslateLanguage = MyLanguageHelper.GetLanguageInfo(languageInfo.Locale ?? "", "");
            }

            // Only a finished transcript records the new language, and the message tells
            // recipients that its detail data changed.
            if (!Transcript.IsTranscribing && Transcript.DetailData != null && !Transcript.DetailData.TranslatedLanguages.Contains(targetLanguageInfo.Locale))
            {
                Transcript.DetailData?.TranslatedLanguages.Add(targetLanguageInfo.Locale);
                WeakReferenceMessenger.Default.Send(new UpdateTranscriptDetailDataMessage(Transcript));
            }
        }

        m_TranslatorCancellationTokenSource = new CancellationTokenSource();
        var cancellationTokenSource = new CancellationTokenSource();
        // The field and the background run share this one source, so a later call's Cancel reaches
        // this run.
        m_TranslatorCancellationTokenSource = cancellationTokenSource;

        TranslatingProgress = 0;
        TranslatingProgressText = "0";
        IsShowTranslateProgress = true;

        // Runs on the thread pool, and this method returns without waiting for the translation to
        // finish.
        _ = Task.Run(() => TranslateSentencesAsync(languageInfo, currentSentences, totalItemCount, cancellationTokenSource));
    }

    /// <summary>
    /// 確認後清除目前頻道的使用紀錄
    /// </summary>
    private async Task ClearChannelHistoryAsync()
    {
        if (cloudTranslation == null || cloudTranslation.CurrentChannel == null)
        {
            MyDelegate?.OnShowMessageDialog(() => (MyLanguageHelper.Error_, "Channel is not connected."));
            return;
        }

        try
        {
            var dialog = new MessageComfirmationDialog
            {
                RequestedTheme = App.MainWindow.ActiveTheme,
                XamlRoot = App.MainWindow.Content.XamlRoot
            };

            // 設定對話框初始化時的訊息
            dialog.SetMessage(() => (MyLanguageHelper.Clear_History_, MyLanguageHelper.Are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_));

            // Errors raised while showing the dialog are ignored, and IsOK alone decides whether
            // the purge runs.
            try
            {
                await dialog.ShowAsync();
            }
            catch (Exception)
            {
            }

            if (dialog.IsOK)
            {
                await cloudTranslation.PurgeAsync(cloudTranslation.CurrentChannel);
            }
        }
        catch (Exception ex)
        {
            // Failures from building the dialog or from the purge are shown as an error dialog
            // instead of being thrown.
            MyDelegate?.OnShowMessageDialog(() => (MyLanguageHelper.Error_, ex.Message));
        }
    }
}
