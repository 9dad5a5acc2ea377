/*
 * Translates the stored transcript summary into a chosen language and streams the model output
 * into SummaryText. It also charges summary usage against the user's plan and turns server errors
 * into alerts or a forced logout. It resolves the locale that summaries are written in, and plays
 * the transcript audio with a seek slider and sentence highlighting that follows the playback
 * position. DoInitPlayer creates the MediaPlayer lazily. DoStartPlay then starts a one-second
 * DispatcherTimer that updates the time labels, while PositionChanged events move the focused
 * sentence. The slider handlers share mIsDraggingSlider and mPendingSeekPosition with these
 * callbacks, so timer and position updates pause during a drag and a seek made before the media
 * opens is applied later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
using NLog;
using QuanoDex;
using Pelbenor.ai.Core.Audio;
using static Pelbenor.ai.Core.Audio.Mp4Remuxer;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using TelnoVio;
using WinAppTools.MultiLanguage;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Windows.Media.Playback;
using LanguageDetection;

namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel, ITranscriberDelegate
    {
        // MARK: - Summary & Translation
        private async Task DoGptSummaryTranslate(LanguageInfo languageInfo)
        {
            // A missing DetailData or summary becomes an empty string, which skips all translation
            // and falls through to the final spinner reset.
            var summary = Transcript.DetailData?.Summary ?? "";

            // 選擇關閉翻譯時，直接回原文，維持摘要顯示
            if (languageInfo.IsOff())
            {
                // With translation off, the original summary is shown again and no model call is
                // made.
                SummaryText = summary;
                IsSummaryTranslating = false;
                return;
            }

            // The spinner is raised before the cache lookup, so each early return below must clear
            // it itself or leave that to a result handler.
            IsSummaryTranslating = true;

            if (summary.Length > 0)
            {
                var detailData = Transcript.DetailData;
                if (detailData != null)
                {
                    var translationLanguageInfo = languageInfo;
                    // A non-empty stored translation for the target locale is shown directly, and
                    // no model call is made.
                    var summaryTranslation = detailData.GetSummaryTranslation(translationLanguageInfo.Locale);
                    if (summaryTranslation.Length > 0)
                    {
                        SummaryText = summaryTranslation; // 如果有寫檔，直接替換到摘要翻譯中
                        IsSummaryTranslating = false;
                        return; // 如果已經有翻譯過了，直接替換不需要再翻譯
                    }

                    // Both services come from the app container on each call and are passed to
                    // whichever translate path runs below.
                    var dormetroStone = App.GetService<DormetroStone>();
                    var promptCollection = App.GetService<PelbenorPromptCollection>();

                    // This model type can be replaced with PelbenorLlm.DefaultLlmType further down
                    // when the summary's source language is not zh-TW.
                    var llmType = MyPelbenorPlanEngine.GetLlmType();

                    // 當選擇 DeepSeek V3.2 且語言組合為「zh-TW → non-en」時，走兩步驟翻譯
                    if (llmType == LlmType.DeepSeekV32)
                    {
                        // 決定來源語系：優先使用 Transcript.SummaryLocale，若為空則自動偵測
                        var sourceLocale = Transcript.SummaryLocale ?? string.Empty;
                        // The source locale comes from Transcript.SummaryLocale if it is set.
                        // Otherwise it comes from language detection, and if detection gives
                        // nothing it comes from the current UI culture.
                        if (string.IsNullOrEmpty(sourceLocale))
                        {
                            string? detectedIso639_2 = null;
                            try
                            {
                                var detector = new LanguageDetector();
                                detector.AddAllLanguages();
                                // At most the first 500 characters are sampled, so a 120-character
                                // summary is checked whole. Any detector exception is ignored and
                                // leaves the result null, which sends the code to the UI-language
                                // fallback.
                                detectedIso639_2 = detector.Detect(summary.Substring(0, Math.Min(500, summary.Length)));
                            }
                            catch
                            {
                                // ignore detection errors
                            }

                            // Detection returns a three-letter code. "zho" is pinned to zh-TW. Any
                            // other code is reverse-looked-up by value in LocaleIsoMappingUnique
                            // to find its key, which is then turned into a full locale through
                            // GetLanguageInfo.
                            if (!string.IsNullOrEmpty(detectedIso639_2))
                            {
                                if (detectedIso639_2 == "zho") sourceLocale = "zh-TW";
                                else
                                {
                                    var iso6391 = LanguageHelper.LocaleIsoMappingUnique.FirstOrDefault(x => x.Value == detectedIso639_2).Key;
                                    var info = MyLanguageHelper.GetLanguageInfo(iso6391, "");
                                    sourceLocale = info.locale;
                                }
                            }
                            else
                            {
                                // 退而求其次：使用 UI 語系
                                sourceLocale = MyLanguageHelper.UiLanguageInfos.First(x => x.Item1 == MyLanguageHelper.CurrentCulture).Item2.locale;
                            }
                        }

                        { // Start a new scope for this block to isolate its variables

                            // Routing: a zh-TW source with a non-English target takes the two-step
                            // path, for example zh-TW to ja-JP. A zh-TW source with an en-* target
                            // keeps DeepSeekV32 for a single call. Any other source, such as
                            // fr-FR, switches to the default model type for a single call.
                            bool isSourceZhTW = sourceLocale == "zh-TW";
                            // Only locales that begin with "en-" count as English here, so en-US
                            // and en-GB both skip the two-step path.
                            bool targetIsNotEnglish = !translationLanguageInfo.Locale.StartsWith("en-"); // 只要不是英文系列都走兩步驟翻譯
                            if (isSourceZhTW && targetIsNotEnglish)
                            {
                                // 當來源語系為ZHTW，目標語系不是英文系列都走兩步驟翻譯
                                var responsingTwoStepText = new StringBuilder();// 最後顯示結果，第一步的暫存
                                // Nothing is appended to confirmedTwoStepText on this path. Each
                                // display update is therefore this prefix plus the cleaned
                                // streaming buffer.
                                var confirmedTwoStepText = new StringBuilder();// 最後顯示結果，第二步的確認資料
                                var englishInfo = MyLanguageHelper.GetLanguageInfo("en-US", "");
                                // Each chunk goes through RemoveThinkTag before it is used. An
                                // interrupted call shows only that chunk, which is the error text
                                // on failure, and clears the spinner. Otherwise the chunk joins
                                // the buffer, and the whole buffer is cleaned again in pick-result
                                // mode and redrawn, so the view is replaced with the full text
                                // each time instead of having text appended.
                                ILlmService.ResultHandler twoStepResultHandler = (newText, isInterrupted, isEnd) =>
                                {
                                    // DeepSeek V4/V3.2：只啟用 thinking（tag 名稱相同）
                                    newText = RemoveThinkTag(newText, isPickResult: false);

                                    if (isInterrupted)
                                    {
                                        UpdateSummaryTranslationViewTextAsync(newText);
                                        IsSummaryTranslating = false;
                                        return;
                                    }

                                    responsingTwoStepText.Append(newText);

                                    var pickResultText = confirmedTwoStepText.ToString() + RemoveThinkTag(responsingTwoStepText.ToString(), isPickResult: true);

                                    UpdateSummaryTranslationViewTextAsync(pickResultText);

                                    if (isEnd)
                                    {
                                        // The buffer is emptied at the end so that a later call of
                                        // this same handler starts from empty text.
                                        responsingTwoStepText.Clear();
                                        IsSummaryTranslating = false;
                                    }
                                    return;
                                };
                                // The call receives the English title as the intermediate
                                // language, the target title, DeepSeekV32 and the default model
                                // type. CancellationToken.None means nothing on this page can
                                // cancel it.
                                var twoStepTranslationResult = await PelbenorLlm.TwoStepTranslateTextAsync(
                                    summary,
                                    englishInfo.englishTitle,
                                    translationLanguageInfo.englishTitle,
                                    LlmType.DeepSeekV32,
                                    PelbenorLlm.DefaultLlmType,
                                    twoStepResultHandler,
                                    dormetroStone, promptCollection, CancellationToken.None
                                    );

                                if (!twoStepTranslationResult.IsSuccess)
                                {
                                    // A failed result is turned into a message and sent through
                                    // the handler as interrupted and ended. That replaces the view
                                    // text with the message and clears the spinner.
                                    twoStepResultHandler(GetLlmServiceCompleteInfoString(twoStepTranslationResult), true, true);
                                }
                                // Returning here keeps the single-step path below from translating
                                // the summary a second time.
                                return;
                            }
                            else if (!isSourceZhTW)
                            {
                                // 當來源語系不是 zh-TW 使用 default LlmType
                                llmType = PelbenorLlm.DefaultLlmType;
                            }
                        } // End of the scoped block
                    }

                    // This is the single-step path, taken for every case that did not return
                    // above, using llmType as possibly changed by the routing.
                    var responsingText = new StringBuilder();
                    var confirmedText = new StringBuilder();

                    // Summary translation passes empty context lists (anti-stacking approach)
                    ILlmService.ResultHandler resultHandler = (newText, isInterrupted, isEnd) =>
                        {
                            // DeepSeek V4/V3.2：只啟用 thinking（tag 名稱相同）
                            newText = RemoveThinkTag(newText, isPickResult: false);

                            // This mirrors the two-step handler: an interruption replaces the view
                            // text with the chunk and stops the spinner.
                            if (isInterrupted)
                            {
                                UpdateSummaryTranslationViewTextAsync(newText);
                                IsSummaryTranslating = false;
                                return;
                            }
                            
                            responsingText.Append(newText);

                            // The full cleaned buffer is re-rendered on every chunk, because
                            // think-tag cleanup may need more than one chunk to see a whole tag
                            // span.
                            var pickResultText = confirmedText.ToString() + RemoveThinkTag(responsingText.ToString(), isPickResult: true);

                            UpdateSummaryTranslationViewTextAsync(pickResultText);
                            
                            if (isEnd)
                            {
                                // No confirmedText stacking for summary translation
                                responsingText.Clear();
                                IsSummaryTranslating = false;
                            }
                            return;
                        };
                    // Along with the target title, the three empty context lists, the chosen
                    // llmType and the handler are passed. The result is not written back to
                    // DetailData here.
                    var result = await PelbenorLlm.TranslateTextAsync(summary, translationLanguageInfo.englishTitle, 
                        new List<Tuple<string, string, bool>>(), new List<TranslationResult>(), new List<string>(), 
                        llmType, resultHandler, dormetroStone, promptCollection, CancellationToken.None
                    );
                    
                    // Failures go through the handler as interrupted and ended, so the error text
                    // replaces the summary view and the spinner is cleared.
                    if (!result.IsSuccess)
                    {
                        resultHandler(GetLlmServiceCompleteInfoString(result), true, true);
                    }

                    // 尚未寫入翻譯內容在摘要內容中，故該部份先關閉，讓使用者每次重開都需翻譯。
                    return;
                }
            }
            
            // Reached only when the summary is empty or DetailData is null, so there was nothing
            // to translate.
            IsSummaryTranslating = false;
        }

        /// <summary>
        /// A word count below 1 returns false without contacting the server. Server errors are
        /// always logged.
        /// </summary>
        private async Task<bool> RequestSummaryDeductionPoints(int wordCount)
        {
            if (wordCount < 1)
            {
                return false;
            }

            var isPerMinute = MyPelbenorPlanEngine.IsPointLimit();
            // The second argument is the inverse of IsPointLimit, so point-limited plans pass
            // false and other plans pass true.
            var responseMessage = await MyPelbenorPlanEngine.DecreaseTranscriptSummaryUsage(wordCount, !isPerMinute);
            if (responseMessage.err)
            {
                LogManager.GetCurrentClassLogger().Warn($"Summary Deduction Points Failed => ErrorNo:{responseMessage.errno}, HttpErrorState:{responseMessage.httpErrorState}, ErrorMsg:{responseMessage.msg}, WordCount: {wordCount}");
            }

            // On plans without point limits the deduction is best-effort: true comes back even
            // when the server reported an error.
            if (!isPerMinute)
            {
                return true;
            }
            
            if (responseMessage.err)
            {
                // Under point limits a failed deduction shows an alert and returns false. For
                // errno 80 or 83 this shows the "add more credits to continue" text, because
                // isPerMinutePointDeduction is false.
                ShowDeductionPointsOrTimeErrorMessage(responseMessage, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks an alert in three stages. The first switch maps errno to a title, a message and a
        /// forced-logout flag. The second switch fills still-empty titles from the HTTP error
        /// state. A point-limit fallback then covers any remaining non-zero errno. For example,
        /// errno 0 with ServerResponseTimeout shows the unresponsive-server alert, and errno 12
        /// with state Non on a point plan shows "Deduction points failed" with message "12".
        /// </summary>
        private void ShowDeductionPointsOrTimeErrorMessage(ResponseMessage responseMessage, bool isPerMinutePointDeduction = false)
        {
            var licenseManager = App.GetService<LicenseManager>();

            // The tuple gives both switch stages and the fallback the errno and HTTP state
            // together without reading responseMessage again.
            var errorInfo = (responseMessage.errno, responseMessage.httpErrorState);
            (string title, string message, bool forcedLogout) = errorInfo.Item1 switch
            {
                95 => (MyLanguageHelper.Account_Duplication_Notice_,
                    MyLanguageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_,
                    true),
                80 or 83 => (
                    MyPelbenorPlanEngine.IsPointLimit()
                        ? $"{MyLanguageHelper.You_ve_run_out_of_credits_} ({errorInfo.Item1})"
                        : $"{MyLanguageHelper.Insufficient_transcription_time_} ({errorInfo.Item1})",
                    MyPelbenorPlanEngine.IsPointLimit()
                        ? (isPerMinutePointDeduction
                            ? MyLanguageHelper.Transcription_has_stopped__Add_more_credits_to_begin_a_new_one_
                            : MyLanguageHelper.Add_more_credits_to_continue_)
                        : MyLanguageHelper.Sorry__your_transcription_time_has_been_used_up__and_transcripti_,
                    false),
                400 => (MyLanguageHelper.You_ve_run_out_of_credits_,
                    MyLanguageHelper.Your_current_transcription_settings_are_not_supported_in_the_Fre_, false),
                45 or 96 or 97 => ($"{MyLanguageHelper.Sign_in_Expired_Notification_} ({errorInfo.Item1})",
                    MyLanguageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_,
                    true),
                _ => (string.Empty, string.Empty, false)
            } switch
            {
                ("", _, _) when errorInfo.Item2 == HttpErrorStateEnum.ServerResponseTimeout => (
                    MyLanguageHelper.Server_Temporarily_Unresponsive_,
                    MyLanguageHelper.No_server_response_received_at_the_moment__and_the_task_has_been_,
                    false),
                ("", _, _) when errorInfo.Item2 is HttpErrorStateEnum.NetworkError
                or HttpErrorStateEnum.NetworkError or HttpErrorStateEnum.NetworkError => (
                    MyLanguageHelper.Network_Disconnection_Notice_,
                    MyLanguageHelper.Network_disconnection_detected__Current_operation_will_be_termin_,
                    false),
                ("", _, _) when errorInfo.Item2 != HttpErrorStateEnum.Non => ("Error", responseMessage.msg,
                    false),
                var unchanged => unchanged
            };

            // Only on point-limited plans does an otherwise unmapped non-zero errno still produce
            // a generic alert. On other plans it stays silent.
            if (MyPelbenorPlanEngine.IsPointLimit())
            {
                if (string.IsNullOrEmpty(title) && errorInfo.Item1 != 0)
                {
                    (title, message, forcedLogout) = ("Deduction points failed", $"{errorInfo.Item1}", false);
                }
            }
            // An empty title at this point means no alert is sent.
            if (!string.IsNullOrEmpty(title))
            {
                WeakReferenceMessenger.Default.Send(new AlertErrorMessage((title, message)));
                // 帳號登入重複，清理資料，強迫登出
                if (forcedLogout)
                {
                    // The forced-logout message goes out only after the alert, and only for the
                    // errno values marked true above: 95, 45, 96 and 97.
                    WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
                }
            }
        }

        /// <summary>
        /// When no transcription is running the button is always enabled. During transcription it
        /// is enabled only while no progress is shown, and that state is also pushed to the config
        /// dialog if the dialog exists.
        /// </summary>
        public Boolean ShouldEnableTranslationLanguageButton(Boolean isShowProgress)
        {
            if (!Transcript.IsTranscribing)
            {
                return true;
            }
            
            transcriberConfigDialog?.EnableTranslationLanguageButton(!isShowProgress);
            
            return !isShowProgress;
        }

        // MARK: - Summary Locale Helpers
        // 若 SummaryLocale 為空且設定非「跟隨主要原文語言」，根據設定值填入捷徑 locale
        private bool TryResolveAndSetSummaryLocale()
        {
            // Returns true only when SummaryLocale was actually changed. A current value that
            // GetLanguageInfo reports as on is kept and returns false.
            var current = Transcript.SummaryLocale ?? string.Empty;
            // 已有 SummaryLocale 且為已知 on（支援摘要）的值，不需要解析
            if (!string.IsNullOrWhiteSpace(current) && MyLanguageHelper.GetLanguageInfo(current, "").IsOn())
            {
                return false;
            }
            // GetSummaryLocale repeats the same check on current. That check fails here, so the
            // result comes from the settings-based helper.
            var resolved = GetSummaryLocale();
            if (string.IsNullOrWhiteSpace(resolved) || resolved == current)
            {
                // An empty resolution, or one equal to the current value, leaves the transcript
                // untouched, and no save follows.
                return false;
            }
            // This changes only the in-memory transcript. EnsureSummaryLocaleAsync is the caller
            // that saves it.
            Transcript.SummaryLocale = resolved;
            return true;
        }

        private async Task EnsureSummaryLocaleAsync()
        {
            try
            {
                // Saving happens only when the locale was actually changed, which avoids a file
                // write on every call.
                if (!TryResolveAndSetSummaryLocale())
                {
                    return;
                }
                // 立即寫檔
                if (MyLibraryService.SharedLibrary.Transcripts.Contains(Transcript))
                {
                    // Only transcripts already in the shared library are saved. Failures are
                    // logged and not rethrown, so callers do not need their own try block.
                    await MyLibraryService.UpdateTranscriptAsync(Transcript);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "確保 SummaryLocale 失敗");
            }
        }

        /// <summary>
        /// Returns the existing SummaryLocale when it is an enabled language. Otherwise the shared
        /// helper decides from Transcript.DetailData and the summary-locale setting.
        /// </summary>
        private string GetSummaryLocale()
        {
            var current = Transcript.SummaryLocale ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(current) && MyLanguageHelper.GetLanguageInfo(current, "").IsOn())
            {
                return current;
            }
            // 交由共用 Helper 解析（依 TtsSummaryLocaleSetting 決定）
            return MyLanguageHelper.ResolveSummaryLocaleBySetting(Transcript.DetailData);
        }

        /// <summary>
        /// Holds the sentence last picked by ApplyCurrentSentence, even while user scrolling keeps
        /// SelectedSentence from following it.
        /// </summary>
        public Sentence? CurrentPlaybackSentence => mCurrentFocusSentence;

        #region Player

        /// <summary>
        /// The index must be within PlaybackRateList. DoStartPlay passes SelectedPlayerRateIndex.
        /// </summary>
        private double GetPlaybackRateByIndex(int index)
        {
            return PlaybackRateList[index]; 
        }

        /// <summary>
        /// The toolkit generates PlayButtonCommand from this method, dropping the "On" prefix. The
        /// pause and stop commands below follow the same rule.
        /// </summary>
        [RelayCommand]
        private void OnPlayButton()
        {
            DoStartPlay();
        }

        [RelayCommand]
        private void OnPauseButton()
        {
            DoPausePlay();
        }

        [RelayCommand]
        private void OnStopButton()
        {
            DoStopPlay();
        }
        #endregion

        #region IntelligentAssistant

        /// <summary>
        /// Opens the assistant window for this transcript, centred on its parent.
        /// </summary>
        [RelayCommand]
        private async Task OnOpenIntelligentAssistantButton()
        {
            var reportFilePickerModalWindow = new AiChatIntelligentAssistantModalWindow(Transcript, App.MainWindow);
            await reportFilePickerModalWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        }

        #endregion

        #region Player
        /// <summary>
        /// Declared async void, so callers cannot await it, and the remux await is wrapped in its
        /// own try block. The duration and availability are reset first, so a transcript with no
        /// readable audio ends up reported as unavailable.
        /// </summary>
        private async void UpdateAudioInfo()
        {
            mAudioTotalDuration = TimeSpan.Zero;
            IsAudioAvailable = false; // reset until metadata is confirmed found
            if (Transcript.Audio is string audioFilePath)
            {
                var dstFolder = PathHelper.MyAudioDataOutputFolder;
                // Find file, typically .wav may deleted after transcription
                var srcFilePath = PathHelper.GetAudioFilePath(audioFilePath);
                var srcFileExtension = System.IO.Path.GetExtension(srcFilePath);
                var srcFileName = System.IO.Path.GetFileNameWithoutExtension(srcFilePath);
                var m4aFilePath = System.IO.Path.Combine(dstFolder, srcFileName + ".m4a");

                // Post-crash recovery: if an AppCompat m4a is missing its indexes (stsc/stsz/stco/
                // stts/stss), remux it in place before TagLib tries to read the duration. The
                // remuxer is idempotent — clean files are skipped.
                try
                {
                    // Only an .m4a with the source's base name in the output folder is checked for
                    // remux, whatever the source extension is.
                    if (System.IO.File.Exists(m4aFilePath))
                    {
                        var needs = await Task.Run(() => Mp4Remuxer.NeedsRemux(m4aFilePath));
                        if (needs)
                        {
                            // The recovering flag is raised only when a remux is actually run. The
                            // finally block lowers it even if the check or the remux throws.
                            IsRecoveringAudio = true;
                            var result = await Task.Run(() => Mp4Remuxer.RemuxInPlace(m4aFilePath));
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.LogException(ex, "Audio remux failed");
                }
                finally
                {
                    IsRecoveringAudio = false;
                }
                
                // Candidates are probed with the source extension first. For source "meeting.wav"
                // the order is .wav, .m4a, .mp3, .wma. An extension outside the list, such as
                // .flac, is not removed but still goes first, giving five candidates.
                var supportedExtensions = new List<string> { ".m4a", ".mp3", ".wma", ".wav" };
                supportedExtensions.Remove(srcFileExtension);
                supportedExtensions.Insert(0, srcFileExtension); // Insert raw file extension first
                foreach (var outputFileExtension in supportedExtensions)
                {
                    
                    // Each candidate is looked up in the output folder under the source's base
                    // name, not in the source file's own folder.
                    var dstFilePath = System.IO.Path.Combine(dstFolder, srcFileName + outputFileExtension);
                    if (System.IO.File.Exists(dstFilePath))
                    {
                        try
                        {
                            // Use TagLib# to read metadata including duration
                            using var file = TagLib.File.Create(dstFilePath);
                            var duration = file.Properties.Duration;
                            // The hour field is shown only when the duration is one hour or
                            // longer, so 59 minutes 30 seconds reads 59:30.
                            string format = duration.Hours > 0 ? "hh\\:mm\\:ss" : "mm\\:ss";
                            var totalTime = duration;
                            mAudioTotalDuration = totalTime;
                            // Before playback the position is zero, so the current time shows
                            // 00:00, the remaining time equals the total, and the percentage is 0.
                            var currentTime = new TimeSpan(0, 0, 0);
                            var remainTime = totalTime - currentTime;
                            var percent = 0.0;
                            if (totalTime.Ticks > 0)
                            {
                                percent = currentTime / totalTime * 100;
                            }
                            PlayerCurrentTime = currentTime.ToString(format);
                            PlayerRemainTime = remainTime.ToString(format);
                            PlayerPositionPercentage = percent;

                            AudioTotalTime = totalTime.ToString(format);
                            TranscribingImportFileTotalTicks = duration.Ticks;

                            // Update Transcript.Audio only if different file found
                            if (outputFileExtension != srcFileExtension)
                            {
                                Transcript.Audio = dstFilePath;
                            }

                            // The first candidate that TagLib can read wins. A file that throws is
                            // logged and the next extension is tried.
                            IsAudioAvailable = true;
                            break;
                        }
                        catch (Exception ex)
                        {
                            App.LogException(ex, $"UpdateAudioInfo {outputFileExtension} Exists, but");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Any existing player is released first, so attaching a slider resets playback.
        /// handledEventsToo lets these handlers receive pointer events that the Slider has already
        /// marked as handled.
        /// </summary>
        public void SetPlayerSlider(Slider slider)
        {
            DoReleasePlayer();
            
            slider.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(Slider_PointerPressed), handledEventsToo: true);
            slider.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(Slider_PointerReleased), handledEventsToo: true);
            slider.AddHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(Slider_PointerCanceled), handledEventsToo: true);
            slider.AddHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(Slider_PointerCaptureLost), handledEventsToo: true);
            slider.ValueChanged += Slider_ValueChanged;
            mPlayerSlider = slider;
        }

        /// <summary>
        /// The player's NaturalDuration is used once the media has opened and reports it. Before
        /// that, the TagLib duration read earlier is used.
        /// </summary>
        private TimeSpan GetAudioTotalDuration()
        {
            var player = mMediaPlayer;
            if (player != null)
            {
                var nativeDuration = player.PlaybackSession.NaturalDuration;
                if (nativeDuration.Ticks > 0)
                {
                    return nativeDuration;
                }
            }

            return mAudioTotalDuration;
        }

        private void UpdatePlayerTimeDisplay(TimeSpan currentTime, TimeSpan totalTime)
        {
            // A zero or negative total leaves the previous labels in place, because no meaningful
            // remaining time can be shown.
            if (totalTime.Ticks <= 0)
            {
                return;
            }

            var remainTime = totalTime - currentTime;
            var format = totalTime.Hours > 0 ? "hh\\:mm\\:ss" : "mm\\:ss";
            PlayerCurrentTime = currentTime.ToString(format);
            PlayerRemainTime = remainTime.ToString(format);
        }

        private void Slider_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            mIsDraggingSlider = true;
        }

        private void Slider_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
        {
            // Update time display while dragging so the user sees position feedback
            if (mIsDraggingSlider && sender is Slider slider)
            {
                var totalTime = GetAudioTotalDuration();
                var currentTime = totalTime.Ticks > 0 ? totalTime * slider.Value / 100 : TimeSpan.Zero;
                UpdatePlayerTimeDisplay(currentTime, totalTime);
            }
        }

        /// <summary>
        /// Ending a drag creates the player if needed and computes the target time. If the media
        /// has already opened, the player pauses, seeks, and resumes when IsPlaying is set.
        /// Otherwise the target stays in mPendingSeekPosition for MediaPlayer_MediaOpened.
        /// </summary>
        private void Slider_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            mIsDraggingSlider = false;
            if (sender is Slider slider)
            {
                DoInitPlayer();
                var totalTime = GetAudioTotalDuration();
                var currentTime = totalTime.Ticks > 0 ? totalTime * slider.Value / 100 : TimeSpan.Zero;
                // Save target position in case MediaOpened hasn't fired yet
                mPendingSeekPosition = currentTime;
                var player = mMediaPlayer;
                if (player != null && player.PlaybackSession.NaturalDuration.Ticks > 0)
                {
                    player.Pause();
                    player.PlaybackSession.Position = currentTime;
                    mPendingSeekPosition = null;
                    if (IsPlaying)
                        player.Play();
                }

                PlayerPositionPercentage = slider.Value;
                UpdatePlayerTimeDisplay(currentTime, totalTime);
            }
        }

        private void Slider_PointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            // A cancelled press only ends the drag without seeking, so timer updates resume from
            // the real playback position.
            mIsDraggingSlider = false;
        }

        private void Slider_PointerCaptureLost(object sender, PointerRoutedEventArgs e)
        {
            // Lost capture is handled like a cancelled press: dragging stops and no seek is made.
            mIsDraggingSlider = false;
        }

        /// <summary>
        /// Handlers are detached before Dispose so no late events reach a released player. The
        /// slider reference and any pending seek are also dropped.
        /// </summary>
        private void DoReleasePlayer()
        {
            if (mMediaPlayer is { } player)
            {
                player.MediaOpened -= MediaPlayer_MediaOpened;
                player.PlaybackSession.PositionChanged -= PlaybackSession_PositionChanged;
                player.Pause();
                player.Dispose();
                mMediaPlayer = null;
            }

            if (mPlayerSlider is not null)
            {
                mPlayerSlider = null;
            }

            mPendingSeekPosition = null;
        }

        /// <summary>
        /// A player is created only when none exists, the resolved audio file exists, and TagLib
        /// reads a positive duration. Any exception is swallowed and leaves no player, so the play
        /// commands then do nothing.
        /// </summary>
        private void DoInitPlayer()
        {
            if (mMediaPlayer == null)
            {
                if (Transcript.Audio is string audioFilePath)
                {
                    var resolvedPath = PathHelper.GetAudioFilePath(audioFilePath);
                    if (System.IO.File.Exists(resolvedPath))
                    {
                        try
                        {
                            using var file = TagLib.File.Create(resolvedPath);
                            var duration = file.Properties.Duration;
                            if (duration.Ticks > 0)
                            {
                                mAudioTotalDuration = duration;
                                mMediaPlayer = new();
                                mMediaPlayer.MediaOpened += MediaPlayer_MediaOpened;
                                mMediaPlayer.PlaybackSession.PositionChanged += PlaybackSession_PositionChanged;
                                mMediaPlayer.Source = Windows.Media.Core.MediaSource.CreateFromUri(new Uri(resolvedPath));
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        private void MediaPlayer_MediaOpened(MediaPlayer sender, object args)
        {
            // Applies a seek requested before the media opened. It is cleared so the seek happens
            // only once.
            if (mPendingSeekPosition is { } pendingPos)
            {
                sender.PlaybackSession.Position = pendingPos;
                mPendingSeekPosition = null;
            }
        }

        /// <summary>
        /// Playing creates the player if needed, sets IsPlaying, restarts the timer, moves the
        /// highlight to the current position, and applies the selected rate before Play, so the new
        /// rate takes effect immediately.
        /// </summary>
        private void DoStartPlay()
        {
            DoInitPlayer();
            if (mMediaPlayer is { } player)
            {
                var nativeDuration = player.PlaybackSession.NaturalDuration;
                var curTime = player.PlaybackSession.Position;
                IsPlaying = true;

                DoStartTimer();

                // Sync highlight to the sentence at the current position immediately
                // so the highlight and player stay in sync when resuming from pause
                ApplyCurrentSentence(curTime);

                player.PlaybackRate = GetPlaybackRateByIndex(SelectedPlayerRateIndex);
                player.Play();
            }
        }

        private void DoPausePlay()
        {
            // Pause and stop both keep the current position. Rewinding to zero happens only in the
            // timer tick when playback reaches the end.
            DoStopPlayerTimer();
            IsPlaying = false;
            try
            {
                mMediaPlayer?.Pause();
            }
            catch (Exception ex)
            {
            }
        }

        private void DoStopPlay()
        {
            DoStopPlayerTimer();
            IsPlaying = false;
            mMediaPlayer?.Pause();
        }

        /// <summary>
        /// DoStartTimer builds new instances of both on every start, so this stops only the ones
        /// from the latest start.
        /// </summary>
        private void DoStopPlayerTimer()
        {
            mPlayerStopwatch.Stop();
            mPlayerDurationTimer.Stop();
        }

        private Sentence? FindSentenceAt(TimeSpan position)
        {
            // Sentences must be sorted by ascending OffsetMilliseconds. With offsets 0, 4000 and
            // 9000, a position of 5.5 s picks the second sentence. With a first offset of 1200 and
            // a position of 500 ms, it returns null.
            var sentences = Transcript.DetailData.Sentences;
            if (sentences.Count == 0) return null;
            // Binary search: find the last sentence whose OffsetMilliseconds <= position
            var ms = position.TotalMilliseconds;
            int lo = 0, hi = sentences.Count - 1, result = -1;
            while (lo <= hi)
            {
                int mid = lo + (hi - lo) / 2;
                if (sentences[mid].OffsetMilliseconds <= ms) { result = mid; lo = mid + 1; }
                else hi = mid - 1;
            }
            return result >= 0 ? sentences[result] : null;
        }

        private void ApplyCurrentSentence(TimeSpan position)
        {
            var newSentence = FindSentenceAt(position);
            // Auto-scroll is asked for only when the focused sentence changes to a non-null one
            // and the user is not scrolling manually.
            if (mCurrentFocusSentence != newSentence && newSentence != null && !IsUserScrolling)
            {
                MyDelegate?.OnSentenceAutoScroll(newSentence);
            }
            // The focus always follows playback, but SelectedSentence is left alone while the user
            // scrolls, so manual browsing is not pulled back.
            mCurrentFocusSentence = newSentence;
            if (!IsUserScrolling)
            {
                this.SelectedSentence = newSentence;
            }
        }

        private void PlaybackSession_PositionChanged(MediaPlaybackSession sender, object args)
        {
            try
            {
                // The position is read before queuing, and the highlight update runs on
                // MyDispatcherQueue. The check is skipped while a drag is in progress so the
                // highlight does not jump.
                var position = sender.Position;
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    if (mIsDraggingSlider) return;
                    ApplyCurrentSentence(position);
                });
            }
            catch (Exception ex)
            {
            }
        }

        private void DoStartTimer()
        {
            // A new one-second timer is created on each start. It drives the time labels and the
            // end-of-playback check.
            mPlayerDurationTimer = new DispatcherTimer();
            mPlayerDurationTimer.Interval = new TimeSpan(0, 0, 1);
            mPlayerDurationTimer.Tick += (object s, object e) =>
            {
                if (mMediaPlayer is { } player)
                {
                    var nativeDuration = player.PlaybackSession.NaturalDuration;
                    var currentTime = player.Position;
                    var remainTime = nativeDuration - currentTime;
                    var percent = 0.0;
                    if (nativeDuration.Ticks > 0)
                    {
                        percent = currentTime / nativeDuration * 100;
                    }
                    var format = nativeDuration.Hours > 0 ? "hh\\:mm\\:ss" : "mm\\:ss";

                    // Labels and percentage are left unchanged during a drag, so the thumb
                    // position the user set is not overwritten.
                    if (!mIsDraggingSlider)
                    {
                        PlayerCurrentTime = currentTime.ToString(format);
                        PlayerRemainTime = remainTime.ToString(format);
                        PlayerPositionPercentage = percent;
                    }

                    // Check if playback is complete
                    if (remainTime.TotalSeconds < 0.1)
                    {
                        PlayerPositionPercentage = 0;
                        player.Position = TimeSpan.Zero;
                        OnStopButton();
                        // Update display directly
                        var newTotal = player.PlaybackSession.NaturalDuration;
                        var newCurrent = player.Position;
                        var newRemain = newTotal - newCurrent;
                        PlayerCurrentTime = newCurrent.ToString(format);
                        PlayerRemainTime = newRemain.ToString(format);
                    }
                }
            };
            mPlayerDurationTimer.Start();
            mPlayerStopwatch = new Stopwatch();
            mPlayerStopwatch.Start();
        }



        /// <summary>
        /// Maps a SpeechRate to a player rate. Any value not listed plays at 1.
        /// </summary>
        float PlaybackRateFromSpeechRate(SpeechRate rate)
        {
            return rate switch
            {
                SpeechRate.Normal => 1f,
                SpeechRate.Fast => 1.25f,
                SpeechRate.VeryFast => 1.75f,
                _ => 1f
            };
        }
        #endregion

        #region RTI
        [RelayCommand]
        private void OnRTIButton(bool value)
        {
            // Real-time translation points are charged only when turning the feature on, the
            // config has EnableRTI set, and a translation language other than off is selected.
            if (value)
            {
                if (Transcript.TranscriberConfig is { EnableRTI: true } transcriberConfig && transcriberConfig.TranslationConfig.LanguageLocale != LanguageInfo.LocaleForOff)
                {
                    UpdateFeaturePoints(PointConsumingTypeEnum.RealTimeTranslation, true);
                }
                else
                {
                    UpdateFeaturePoints(PointConsumingTypeEnum.RealTimeTranslation, false);
                }
                
            }
            else
            {
                UpdateFeaturePoints(PointConsumingTypeEnum.RealTimeTranslation, false);
            }
            
            // The feature is switched on or off whether or not points were charged.
            OnStartOrStopRTI(value);
        }
        #endregion
    }
}
