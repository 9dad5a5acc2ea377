using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using QuanoDex;
using Pelbenor.ai.Core.Llm;
using TelnoVio;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// LLM 服務呼叫入口點
/// </summary>
public static class PelbenorLlm
{
    /// <summary>
    /// This value is the replacement model used by FgsModelWorkAround. It must be set before any
    /// call that goes through that method, or the field's default enum value is used.
    /// </summary>
    public static LlmType DefaultLlmType;

    /// <summary>
    /// 透過參數傳進來的 model 是引用所以直接覆寫變數的值
    /// </summary>
    /// <param name="model"></param>
    private static void FgsModelWorkAround(ref LlmType model)
    {
        // PelbenorFgsBot is replaced by DefaultLlmType, and every other value is left as it is. If
        // DefaultLlmType is itself PelbenorFgsBot, the value stays PelbenorFgsBot.
        model = model == LlmType.FgsFineTuned ? DefaultLlmType : model;
    }

    /// <summary>
    /// 執行翻譯
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="responseLanguageEnglishTitle">回覆語言</param>
    /// <param name="dictionary">專有名詞</param>
    /// <param name="previousTranslationResults">累積段落多語言翻譯結果</param>
    /// <param name="previousSentences">已完成翻譯句子</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <param name="maxSectionSize">最大區塊大小</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> TranslateTextAsync(string text, string responseLanguageEnglishTitle
        , List<Tuple<string, string, bool>> dictionary, List<TranslationResult> previousTranslationResults, List<string> previousSentences
        , LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct, bool isStreamMode = true, int maxSectionSize = 2000)
    {
        // Translation is the one call that keeps PelbenorFgsBot as the model. Instead of swapping it
        // for the default, it turns on the prompt bypass in the helper. Calling FgsModelWorkAround
        // before this line would make isBypassPrompt always false.
        var isBypassPrompt = model == LlmType.FgsFineTuned;
        // The helper call is wrapped in Task.Run, so any synchronous work it does before its first
        // await runs off the caller's thread, such as the UI thread.
        return await Task.Run(() =>
                LlmServiceHelper.TranslateTextAsync(text, responseLanguageEnglishTitle, dictionary, previousTranslationResults
                    , previousSentences, model, resultHandler, dormetroStone, prompts, ct, isBypassPrompt, isStreamMode, maxSectionSize));
    }

    /// <summary>
    /// 兩步驟翻譯
    /// </summary>
    /// <param name="sourceText">原始文字</param>
    /// <param name="intermediateLocaleEnglishTitle">中間語言地區</param>
    /// <param name="targetLanguageEnglishTitle">目標語言</param>
    /// <param name="intermediateChatModel">中間翻譯模型類型</param>
    /// <param name="targetChatModel">目標翻譯模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <param name="maxSectionSize">最大區塊大小</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> TwoStepTranslateTextAsync(string sourceText, string intermediateLocaleEnglishTitle, string targetLanguageEnglishTitle,
        LlmType intermediateChatModel, LlmType targetChatModel,
        ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct, bool isStreamMode = true,
        int maxSectionSize = 2000)
    {
        var confirmedText = new StringBuilder();
        // The returned info describes only the intermediate step; the second step is started from
        // the callback and is not awaited, so this call can finish before any target-language text
        // arrives. The intermediate step runs with streaming off, and the caller's isStreamMode
        // and maxSectionSize apply only to the second step.
        return await TranslateTextAsync(sourceText, intermediateLocaleEnglishTitle, new List<Tuple<string, string, bool>>(), new List<TranslationResult>(), new List<string>(),
                intermediateChatModel, (resultText, isCompletedText, isFinished) =>
                {
                    // Only completed pieces are collected, so partial output from the first step
                    // never reaches the second step.
                    if (isCompletedText) confirmedText.Append(resultText);
                    if (!isFinished) return;
                    // The second translation starts only after the first step reports isFinished,
                    // so it always receives the full confirmed intermediate text. It runs detached
                    // from the handler, so the first step's completion is not held up by it.
                    Task.Run(async () =>
                    {
                        try
                        {
                            // The second step starts with empty dictionary, history and sentence
                            // lists, so earlier context from the caller is not carried into it.
                            // The target model is passed unchanged, so PelbenorFgsBot keeps its
                            // bypass behaviour here as well.
                            await TranslateTextAsync(confirmedText.ToString(), targetLanguageEnglishTitle, new List<Tuple<string, string, bool>>(), new List<TranslationResult>(), new List<string>(),
                                targetChatModel, resultHandler, dormetroStone, prompts, ct, isStreamMode, maxSectionSize);
                        }
                        catch (Exception e)
                        {
                            // A failure in the second step cannot reach the caller's await, so it
                            // is reported through the handler with the completed and finished
                            // flags both true. Callers therefore treat an exception message as the
                            // final result text.
                            resultHandler(e.Message, true, true);
                        }
                    });
                }, dormetroStone, prompts, ct, false);
    }

    /// <summary>
    /// 執行對話生成
    /// </summary>
    /// <param name="messages">聊天訊息列表</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    ///  <param name="keepCount">保留的對話輪數(一般是偶數)</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> ConversationAsync(List<Message> messages,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, CancellationToken ct, bool isStreamMode = true, int keepCount = 20)
    {
        // The swap happens before Task.Run, so the helper never sees PelbenorFgsBot for chat. Chat
        // passes an empty string as the helper's second argument.
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.ConversationAsync(messages, "", model, resultHandler, dormetroStone, ct, isStreamMode, keepCount));
    }

    /// <summary>
    /// 執行潤飾
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <param name="maxSectionSize">最大切割長度</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> PolishTextAsync(string text,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct,
        bool isStreamMode = true, int maxSectionSize = 2000)
    {
        // The model is swapped before the work is moved to the background, so the helper only ever
        // gets a concrete model.
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.PolishTextAsync(text, model, resultHandler, dormetroStone, prompts, ct, isStreamMode, maxSectionSize));
    }

    /// <summary>
    /// 執行關鍵字萃取
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> ExtractNounsAsync(string text,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct)
    {
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.ExtractNounsAsync(text, model, resultHandler, dormetroStone, prompts, ct));
    }

    /// <summary>
    /// 執行標題生成
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="languageTitle">聊天內容語言名稱</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateTitleAsync(string text, string languageTitle,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct)
    {
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.GenerateTitleAsync(text, languageTitle, model, resultHandler, dormetroStone, prompts, ct));
    }

    /// <summary>
    /// 執行會話精煉
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="context">前文精煉結果內文</param>
    /// <param name="previousSentences">已完成精煉句子</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> ConversationRefinementAsync(string text, string context,
        List<string> previousSentences,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct, bool isStreamMode = false)
    {
        // Conversation refinement does not swap PelbenorFgsBot, so the model is passed through as
        // given. Unlike the other calls, streaming is off by default here.
        return await Task.Run(() =>
                LlmServiceHelper.ConversationRefinementAsync(text, context, previousSentences, model, resultHandler, dormetroStone, prompts, ct,
                    isStreamMode));
    }

    /// <summary>
    /// 執行轉錄精煉
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="context">前文精煉結果內文</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateTranscriptRefinementAsync(string text, string context,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct,
        bool isStreamMode = true)
    {
        // Transcript refinement passes the model through unchanged, with no PelbenorFgsBot swap.
        return await Task.Run(() =>
                LlmServiceHelper.RefineTranscriptionAsync(text, context, model, resultHandler, dormetroStone, prompts, ct,
                    isStreamMode));
    }

    /// <summary>
    /// 執行說話人轉錄精煉
    /// </summary>
    /// <param name="text">輸入文字 (含 [SPK0], [SPK1] 等標記)</param>
    /// <param name="context">前文精煉結果內文</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateSpeakerTranscriptRefinementAsync(string text, string context,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct,
        bool isStreamMode = true)
    {
        // Speaker transcript refinement also passes the model through unchanged. The text is
        // expected to keep its speaker tags, such as [SPK0], for the helper.
        return await Task.Run(() =>
                LlmServiceHelper.RefineTranscriptionWithSpeakerAsync(text, context, model, resultHandler, dormetroStone, prompts, ct,
                    isStreamMode));
    }

    /// <summary>
    /// 執行摘要產生
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="languageTitle">摘要語言</param>
    /// <param name="promptTemplate">摘要範本</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateSummarizeTemplateAsync(string text, string languageTitle,
        string promptTemplate,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct,
        bool isStreamMode = true)
    {
        // Summary generation swaps PelbenorFgsBot for the default model the same way polishing and
        // outlining do.
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.GenerateSummarizeTemplateAsync(text, languageTitle, promptTemplate, model, resultHandler, dormetroStone, prompts, ct,
                    isStreamMode));
    }

    /// <summary>
    /// 執行增強摘要產生
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="languageTitle">摘要語言</param>
    /// <param name="promptTemplate">摘要範本</param>
    /// <param name="imageTypes">圖片類型清單</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateEnhancedSummarizeAsync(string text, string languageTitle,
        string promptTemplate, List<string> imageTypes,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct,
        bool isStreamMode = true)
    {
        // The enhanced summary gets the same model swap. The image type list is passed to the
        // helper unchanged.
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.GenerateEnhancedSummarizeAsync(text, languageTitle, promptTemplate, imageTypes, model, resultHandler, dormetroStone, prompts,
                    ct, isStreamMode));
    }

    /// <summary>
    /// 執行大綱產生
    /// </summary>
    /// <param name="text">輸入文字</param>
    /// <param name="languageTitle">摘要語言</param>
    /// <param name="model">聊天模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用 SSE 串流模式</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateOutlineFromTextAsync(string text, string languageTitle,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct,
        bool isStreamMode = true)
    {
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.GenerateOutlineFromTextAsync(text, languageTitle, model, resultHandler, dormetroStone, prompts, ct, isStreamMode));
    }

    /// <summary>
    /// 偵測文本語言
    /// </summary>
    /// <param name="text">要偵測語言的文字</param>
    /// <param name="model">LLM 模型類型</param>
    /// <param name="resultHandler">結果處理器</param>
    /// <param name="dormetroStone">奇石SDK</param>
    /// <param name="prompts">提示詞產生器</param>
    /// <param name="ct">取消權杖</param>
    /// <param name="isStreamMode">是否使用串流模式(預設 true)</param>
    /// <returns></returns>
    public static async Task<ILlmService.ServiceCompleteInfo> DetectLanguageAsync(string text,
        LlmType model, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone, PelbenorPromptCollection prompts, CancellationToken ct, bool isStreamMode = true)
    {
        FgsModelWorkAround(ref model);
        return await Task.Run(() =>
                LlmServiceHelper.DetectLanguageAsync(text, model, resultHandler, dormetroStone, prompts, ct, isStreamMode));
    }
}
