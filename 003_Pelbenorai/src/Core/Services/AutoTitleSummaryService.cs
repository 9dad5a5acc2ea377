/*
 * Generates a transcript's title and summary in the background through PelbenorLlm and writes the
 * streamed results back on the UI thread. It proceeds only while App.IsUserContextReady holds and
 * the transcript is still in the shared library, and it checks both again before each write. The
 * response language is the transcript's majority locale when the setting asks for it, and the UI
 * culture otherwise. When the summary finishes, the summary and recommended templates are stored
 * and the auto-export coordinator is told to export. On any return before a finished summary,
 * including cancellation and failures, the finally block tells the coordinator that no summary is
 * coming.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Languages;
using Microsoft.UI.Dispatching;
using NLog;
using TelnoVio;
using QuanoDex;
using System.Text;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.Llm;
using Logger = NLog.Logger;

namespace Pelbenor.ai.Core.Services;

public sealed class AutoTitleSummaryService : IAutoTitleSummaryService
{
    /// <summary>
    /// Text of 50 characters or fewer is skipped: a 50-character transcript returns early, while a
    /// 51-character one goes ahead.
    /// </summary>
    private const int MinTextLength = 50;

    /// <summary>
    /// 非同步產生轉錄標題與摘要（自動）。
    /// 僅於「上下文仍有效」（<see cref="App.IsUserContextReady"/>）與「逐字稿仍存在」時更新。
    /// </summary>
    public async Task GenerateTitleAndSummaryAsync(Transcript transcript, bool generateTitle, System.Threading.CancellationToken ct)
    {
        LibraryService library;
        StringBuilder confirmedText;
        StringBuilder responsingText;
        string locale;
        // This flag is set only inside the summary callback, on its finishing chunk, and the
        // finally block reads it.
        var summaryFinished = false;
        try
        {
            if (!App.IsUserContextReady) return;
            library = App.TryGetService<LibraryService>();
            if (library is null) return;
            if (!library.SharedLibrary.Transcripts.Contains(transcript)) return;

            (string allText, string locale) textAndLocale = transcript.DetailData.JoinSentencesTextWithMostLocale();

            string allText = textAndLocale.allText;

            locale = textAndLocale.locale;

            // Returning here still runs the finally block, which clears any summary export the
            // coordinator is waiting on.
            if (allText.Length <= MinTextLength) return;
            var settings = App.GetService<AppSettings>();
            var languageHelper = App.GetService<LanguageHelper>();
            var planEngine = App.GetService<PelbenorPlanEngine>();
            var dormetroStone = App.GetService<DormetroStone>();
            var prompts = App.GetService<PelbenorPromptCollection>();
            var templateService = App.TryGetService<ISummaryTemplateService>();
            if (templateService is null) return;

            // AI 回應語言：依設定使用逐字稿主要語言，否則依 UI 語言。
            var responseLanguage = string.Empty;

            // A) 若使用者選擇「依逐字稿內容」，使用逐字稿語言。
            if (settings.AutoTitleSummaryLanguageType == AutoTitleSummaryLanguageType.TranscriptMajor
                && !string.IsNullOrWhiteSpace(locale))
            {
                // Only used when the setting is TranscriptMajor and the transcript actually has a
                // locale. Otherwise responseLanguage stays empty and the UI-language branch below
                // runs.
                responseLanguage = languageHelper.GetLanguageInfo(locale).englishTitle; // English
            }

            // B) fallback：依 UI 語言產生摘要。
            if (string.IsNullOrWhiteSpace(responseLanguage))
            {
                // Constructing the CultureInfo can throw for an unknown UiLanguage name, and the
                // outer catch logs that.
                var uiCultureInfo = new System.Globalization.CultureInfo(settings.UiLanguage);
                var cultureInfo = languageHelper.GetValidCulture(uiCultureInfo);
                responseLanguage = languageHelper.GetCultureText(cultureInfo); // Chinese (Traditional) 等
                // locale is overwritten with the UI culture name, so SummaryLocale records the
                // language the summary was actually requested in.
                locale = uiCultureInfo.Name;
            }

            if (generateTitle)
            {
                try
                {
                    await PelbenorLlm.GenerateTitleAsync(
                      allText,
                      responseLanguage,
                      planEngine.GetLlmTypeForGenerateTitle(),
                      (resultText, isCompletedText, isFinished) =>
                      {
                          // Each callback replaces Title with resultText on the UI thread, but
                          // only while the transcript is still in the library. The isCompletedText
                          // and isFinished flags are not used here.
                          RunOnUi(() =>
                          {
                              if (library.SharedLibrary.Transcripts.Contains(transcript))
                              {
                                  transcript.Title = resultText;
                                  transcript.ModifiedAt = DateTime.Now;
                              }
                          });
                      }, dormetroStone, prompts, ct
                      );
                }
                catch (OperationCanceledException)
                {
                    // 使用者在標題生成時離開，直接結束
                    return;
                }

                // The context is checked again after the awaited title call, since the user
                // context may have ended while it ran.
                if (!App.IsUserContextReady) return;
            }
            // The summary prompt template is chosen by the transcript's ContentType.
            var selectedTemplate = templateService.GetTemplateById(transcript.ContentType);
            var basePromptTemplate = await templateService.GetPromptTemplateAsync(selectedTemplate);

            // 以強制要求摘要標籤的方式產生摘要。
            var visualModeNames = Pelbenor.ai.Core.VisualSummary.VisualModeMappings.AllPromptTypeNames();
            confirmedText = new StringBuilder();
            responsingText = new StringBuilder();
            try
            {
                var complete = await PelbenorLlm.GenerateEnhancedSummarizeAsync(
                    allText, responseLanguage, basePromptTemplate, visualModeNames,
                    planEngine.GetLlmType(),
                    (resultText, isCompletedText, isFinished) =>
                    {
                        // Chunks are split into confirmed and in-progress text, and only
                        // confirmedText is passed to the parser.
                        if (isCompletedText) confirmedText.Append(resultText);
                        else responsingText.Append(resultText);

                        if (!isFinished) return;

                        // 只有在真的完成時才標記成功。
                        summaryFinished = true;
                        // A snapshot is taken before both builders are cleared, so the parser sees
                        // the full confirmed text.
                        string confirmedSnapshot = confirmedText.ToString();
                        var finalSummary = SummaryResponseParser.ExtractSummary(confirmedSnapshot, isFinished: true);
                        var recommendedTemplates = SummaryResponseParser.ExtractRecommendedTemplates(confirmedSnapshot);

                        confirmedText.Clear();
                        responsingText.Clear();
                        // 產生完成 → 寫回摘要，並通知自動匯出（若逐字稿已不存在則通知摘要不可用）。
                        RunOnUiAsync(async () =>
                        {
                            var coordinator = App.TryGetService<IAutoExportCoordinator>();
                            if (!library.SharedLibrary.Transcripts.Contains(transcript))
                            {
                                coordinator?.NoteSummaryUnavailable(transcript.Uuid);
                                return;
                            }

                            transcript.ModifiedAt = DateTime.Now;
                            transcript.DetailData.Summary = finalSummary;
                            transcript.DetailData.RecommendedTemplates = recommendedTemplates;
                            transcript.SummaryLocale = locale;
                            // NoteSummaryComplete is called after Summary is assigned, because the
                            // coordinator skips transcripts whose DetailData.Summary is empty.
                            coordinator?.NoteSummaryComplete(transcript.Uuid);
                            WeakReferenceMessenger.Default.Send(new UpdateTranscriptAllMessage(transcript));
                            WeakReferenceMessenger.Default.Send(new UpdateHistoryRecordSortMessage(transcript));
                        });
                    },
                    dormetroStone, prompts, ct);

                // A failed or blocked result is only logged. If the finishing chunk never arrived,
                // summaryFinished is still false and the finally block reports the summary as
                // unavailable.
                if (!complete.IsSuccess)
                {
                    // 失敗或被阻擋時記錄例外。
                    App.LogException(
                        complete.Error ?? new Exception($"自動產生摘要失敗（IsBlocked={complete.IsBlocked}）"),
                        nameof(GenerateTitleAndSummaryAsync));
                }
                return;
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
        catch (Exception ex)
        {
            // 自動標題/摘要屬背景產生：失敗不應打斷使用者，只記錄。
            App.LogException(ex);
            return;
        }
        finally
        {
            // Runs on every exit path, including cancellation and exceptions, so a pending summary
            // export is never left waiting on a summary that was not produced.
            if (!summaryFinished)
            {
                App.TryGetService<IAutoExportCoordinator>()?.NoteSummaryUnavailable(transcript.Uuid);
            }
        }
    }

    private static void RunOnUi(Action action)
    {
        var dispatcher = App.MainWindow?.DispatcherQueue;
        if (dispatcher is null || dispatcher.HasThreadAccess) { action(); return; }
        dispatcher.TryEnqueue(() => action());
    }

    private static void RunOnUiAsync(Func<Task> asyncAction)
    {
        var dispatcher = App.MainWindow?.DispatcherQueue;
        // When run inline, the returned task is discarded rather than awaited. When queued, the
        // dispatcher lambda awaits it.
        if (dispatcher is null || dispatcher.HasThreadAccess) { _ = asyncAction(); return; }
        dispatcher.TryEnqueue(async () => await asyncAction());
    }

}
