/*
 * Routes chat, translation, polishing, phrase extraction, title and summary requests to an
 * LLMService chosen from a ChatModel value, and builds the message lists from a prompt collection
 * resolved through App.GetService. Each public task first builds its messages. It then either
 * hands them to Chat, which wraps the caller's callbacks, or, for text over 2000 characters,
 * splits the text with SplitArticle and sends the pieces one after another through ChatAsync. One
 * stopped field is shared by all these paths: each request clears it when it starts, Stop sets it,
 * and the wrappers check it before passing results on. Most tasks replace the fine-tuned model
 * with GPT-4.1 first, while the translation paths keep it and send it the bare text as one user
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Models;
using WinAppTools.Extensions;
using TelnoVio;

namespace Pelbenor.ai.Core.Services.GPT;

public class LLMHelper
{
    /// <summary>
    /// 處理結果回傳的委託
    /// </summary>
    /// <param name="result">結果字串</param>
    /// <param name="isFinished">是否完成</param>
    public delegate void ResultHandler(string result, bool isFinished);

    /// <summary>
    /// 完成時的回調委託
    /// </summary>
    /// <param name="error">如果有錯誤，此為錯誤對象</param>
    public delegate void CompletionHandler(Exception error);

    /// <summary>
    /// Models offered to the caller, with the EnumMember strings as the readable name of each
    /// value. Only the GPT, Aoai and TALDATEC values get their own case in GetService; the rest
    /// fall through to its default.
    /// </summary>
    public enum ChatModel
    {
        [EnumMember(Value = "GPT-4 Turbo")]
        Gpt4Turbo,

        /// <summary>
        /// https://openai.com/index/hello-gpt-4o
        /// </summary>
        [EnumMember(Value = "GPT-4o")]
        Gpt4o,

        /// <summary>
        /// https://openai.com/index/gpt-4o-mini-advancing-cost-efficient-intelligence/
        /// </summary>
        [EnumMember(Value = "GPT-4o mini")]
        Gpt4oMini,

        [EnumMember(Value = "GPT-4.1")]
        Gpt4p1,

        /// <summary>
        /// https://openai.com/index/gpt-4.1/
        /// </summary>
        [EnumMember(Value = "GPT-4.1 nano")]
        Gpt4p1Nano,

        /// <summary>
        /// The Aoai values use the same model families as the GPT entries above, but GetService
        /// builds them with the Azure provider.
        /// </summary>
        [EnumMember(Value = "AOAI 4o")] Aoai4o,

        [EnumMember(Value = "AOAI 4o mini")]
        Aoai4oMini,

        [EnumMember(Value = "Aoai 4.1")] Aoait4p1,

        [EnumMember(Value = "Aoai 4.1 nano")]
        Aoai4p1Nano,
        [EnumMember(Value = "O1")] O1,
        [EnumMember(Value = "O1 Mini")] O1Mini,
        [EnumMember(Value = "Gemini 15 Pro")] Gemini15Pro,
        [EnumMember(Value = "Gemini 15 Flash")] Gemini15Flash,
        [EnumMember(Value = "Claude 3 Haiku")] Claude3Haiku,
        [EnumMember(Value = "Claude 3.5 Sonet")] Claude35Sonet,

        [EnumMember(Value = "Llama 3.1:8B")] Llama31_8B,

        [EnumMember(Value = "Llama 3.1:70B")] Llama31_70B,

        [EnumMember(Value = "Llama 3.2:1B")] Llama32_1B,
        [EnumMember(Value = "Llama 3.2:3B")] Llama32_3B,
        [EnumMember(Value = "Gemma 2:9B")] Gemma2_9B,
        [EnumMember(Value = "Gemma 2:27B")] Gemma2_27B,
        [EnumMember(Value = "Phi 3.0 Mini")] Phi3Mini,
        [EnumMember(Value = "Phi 3.0 Medium")] Phi3Medium,
        [EnumMember(Value = "TALDATEC Fine-Tuned")] TALDATEC_FineTuned,
    }

    /// <summary>
    /// Shared by every request on this instance. It is reset to false as each request starts and
    /// set by Stop, by a completion in Chat, or by the first error in the long-text loops. The
    /// result wrappers read it to mute output.
    /// </summary>
    private bool stopped;

    /// <summary>
    /// Swaps TALDATEC_FineTuned for Gpt4p1 and leaves every other value alone, so chat, polish,
    /// extraction, title and summary tasks run on a general model. The translate paths skip this
    /// call and keep the fine-tuned service.
    /// </summary>
    private static void TaldatecModelWorkAround(ref ChatModel model)
    {
        model = (model == ChatModel.TALDATEC_FineTuned) ? ChatModel.Gpt4p1 : model;
    }

    /// <summary>
    /// Only sets the flag. A request already sent keeps running, but the wrappers drop its later
    /// results, and a long-text loop stops before its next section.
    /// </summary>
    public void Stop()
    {
        stopped = true;
    }
    #region Member functions

    /// <summary>
    /// Builds a new GPTService on each call. The plain GPT values use the default provider and the
    /// Aoai values pass Provider.Azure.
    /// </summary>
    public LLMService GetService(ChatModel model)
    {
        LLMService rtnService = null;
        switch (model)
        {
            case ChatModel.Gpt4oMini:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4oMini);
                break;
            case ChatModel.Gpt4o:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4o);
                break;
            case ChatModel.Gpt4p1:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4p1);
                break;
            case ChatModel.Gpt4p1Nano:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4p1Nano);
                break;
            case ChatModel.Aoai4oMini:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4oMini, GPTService.Provider.Azure);
                break;
            case ChatModel.Aoai4o:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4o, GPTService.Provider.Azure);
                break;
            case ChatModel.Aoait4p1:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4p1, GPTService.Provider.Azure);
                break;
            case ChatModel.Aoai4p1Nano:
                rtnService = new GPTService(GPTService.SupportedModel.Gpt4p1Nano, GPTService.Provider.Azure);
                break;
            case ChatModel.TALDATEC_FineTuned:
                // The custom model carries its own model id and system prompt, plus a third
                // argument read by key from a registered service and passed through FromBase64.
                rtnService = new GPTService(GPTService.SupportedModel.Custom(
                    "ft:gpt-4o-2024-08-06:dormetro-corp::BGVItSDQ",
                    "你是一個佛學專家，精通中英文佛教詞彙，會將輸入中文翻譯為英文。",
                    App.GetService<QuanoDex.DormetroStone>().ToString("RallyOpenNipponAITaldatec4o").FromBase64()));
                break;
        }
        // Any value without a case, such as Gpt4Turbo, O1, or the Gemini, Claude, Llama, Gemma and
        // Phi entries, leaves rtnService null and falls back to GPT-4o mini, so the method never
        // returns null.
        return rtnService ?? new GPTService(GPTService.SupportedModel.Gpt4oMini);
    }

    public void Chat(List<Message> messages,
        ChatModel model,
        ResultHandler resultHandler,
        CompletionHandler completion, bool isStreamMode)
    {
        var service = GetService(model);
            
        // Wrap the original resultHandler with the stopped check
        ResultHandler resultHandlerWrapper = (result, isFinished) =>
        {
            if (!stopped)
            {
                resultHandler?.Invoke(result, isFinished);
            }
        };

        // Wrap the original completion with the stopped check
        CompletionHandler completionWrapper = (error) =>
        {
            // The completion runs at most once. Setting stopped first also mutes any late result
            // callbacks, and leaves a request that the completion starts on this helper running.
            if (!stopped)
            {
                stopped = true;
                completion?.Invoke(error);
            }
        };
        // Cleared only after the wrappers exist but before the request is sent, so a Stop from an
        // earlier request does not silence this one. If Stop is called while this request runs,
        // neither results nor the completion reach the caller.
        stopped = false;
        if (service != null)
        {
            // GetService never returns null, so this check always passes.
            service.Chat(messages, resultHandlerWrapper, completionWrapper, isStreamMode);
        }
    }
    /// <summary>
    /// Cuts the article into pieces of at most sectionSize characters, each ending after the last
    /// sentence mark or newline inside it. For example, with 5000 characters, size 2000 and a
    /// period at index 1500, the first piece covers 0–1500 (length 1501) and the next search starts
    /// at 1501. A mark at or before start is ignored and the full length is used, so every pass
    /// moves forward. An empty article gives an empty list. Pieces are trimmed, so some may be
    /// blank.
    /// </summary>
    private static List<string> SplitArticle(string article, int sectionSize)
    {
        List<string> sections = new List<string>();
        int start = 0;

        while (start < article.Length)
        {
            // 決定下一段的理論長度
            int length = Math.Min(sectionSize, article.Length - start);

            // 從理論終止位置開始向回尋找最近的斷點
            int potentialEnd = start + length - 1;
            // LastIndexOfAny searches backward from potentialEnd toward the beginning of the whole
            // string, so a hit can lie before start; the check below discards such a hit.
            int lastPunctuation = article.LastIndexOfAny(new char[] { '.', '?', '!', ':', ';', '。', '？', '！', '：', '；', '\n' }, potentialEnd);

            // 如果找到斷點，且它確實在NextText的範圍內
            if (lastPunctuation != -1 && lastPunctuation > start)
            {
                // 調整結束位置為最後一個斷點的位置
                length = lastPunctuation - start + 1;
            }

            // 添加到結果集
            sections.Add(article.Substring(start, length).Trim());

            // 更新開始位置
            start += length;
        }

        return sections;
    }
    /// <summary>
    /// Splits the text into pieces of up to 2000 characters and awaits one translation per
    /// non-blank piece, in order, streaming every piece through the same result wrapper. Unlike in
    /// Chat, the completion wrapper here only records the first error and sets stopped, which ends
    /// the loop before the next piece.
    /// </summary>
    private async Task TranslateLongTextAsync(string text, string responseLanguageEnglishTitle, ChatModel model, ResultHandler resultHandler, CompletionHandler completion, bool isStreamMode)
    {
        var service = GetService(model);

        // Wrap the original resultHandler with the stopped check
        ResultHandler resultHandlerWrapper = (result, isFinished) =>
        {
            if (!stopped)
            {
                resultHandler?.Invoke(result, isFinished);
            }
        };

        // Wrap the original completion with the stopped check
        Exception resultException = null;
        CompletionHandler completionWrapper = (error) =>
        {
            if (error != null && !stopped)
            {
                stopped = true;
                resultException = error;
            }
        };
        stopped = false;

        // 分割文章
        List<string> sections = SplitArticle(text, 2000); // async translation don't need more context

        // 使用增強的翻譯提示詞（不傳遞上下文，因為是異步翻譯）
        var promptCollection = App.GetService<PelbenorPromptCollection>();
        foreach (var section in sections)
        {
            if (stopped) break;
            if (!string.IsNullOrWhiteSpace(section))
            {
                var translationMessages = promptCollection.GenerateEnhancedTranslationPrompt(responseLanguageEnglishTitle, section);
                
                // HACK: workaround for translation.
                if (model == ChatModel.TALDATEC_FineTuned)
                {
                    // The fine-tuned model gets only the raw piece as a user message, without the
                    // enhanced prompt built above.
                    translationMessages = [new Message(Role.User, section)];
                }
                    
                await service.ChatAsync(translationMessages, resultHandlerWrapper, completionWrapper, isStreamMode);
            }
        }
        // Called directly rather than through a wrapper, so it fires once even after Stop broke
        // the loop; resultException is null unless a piece failed.
        completion?.Invoke(resultException);
    }
    private async Task PolishLongTextAsync(string text, ChatModel model, ResultHandler resultHandler, CompletionHandler completion, bool isStreamMode)
    {
        // When RunPolishTask has already mapped the model, this repeated mapping changes nothing.
        TaldatecModelWorkAround(ref model);
            
        var service = GetService(model);

        // Wrap the original resultHandler with the stopped check
        ResultHandler resultHandlerWrapper = (result, isFinished) =>
        {
            if (!stopped)
            {
                resultHandler?.Invoke(result, isFinished);
            }
        };

        // Wrap the original completion with the stopped check
        Exception resultException = null;
        CompletionHandler completionWrapper = (error) =>
        {
            if (error != null && !stopped)
            {
                stopped = true;
                resultException = error;
            }
        };
        stopped = false;

        // 分割文章
        List<string> sections = SplitArticle(text, 2000);

        // 使用統一的async模式進行潤飾
        var promptCollection = App.GetService<PelbenorPromptCollection>();
        foreach (var section in sections)
        {
            if (stopped) break;
            if (!string.IsNullOrWhiteSpace(section))
            {
                var polishMessages = promptCollection.GeneratePolishPrompt(section);
                await service.ChatAsync(polishMessages, resultHandlerWrapper, completionWrapper, isStreamMode);
            }
        }
        completion?.Invoke(resultException);
    }

    /// <summary>
    /// 初始對話給予聊天紀錄的前20句句子。過程中會使用全部句子，但發送時基於成本但則捨前存後。
    /// </summary>
    /// <param name="texts"></param>
    /// <param name="resultHandler"></param>
    public void RunChatTask(List<ChatSentence> texts, ChatModel model, ResultHandler resultHandler, CompletionHandler completion, bool isStreamMode = true)
    {
        TaldatecModelWorkAround(ref model);

        List<Message> messages = new List<Message>();
        int totalCount = texts.Count;
        // Sends only the last 20 sentences. With 25 sentences, Skip(5) and Take(20) keep items
        // 5–24; with 8, Skip(0) and Take(8) keep all. Each sentence becomes an assistant message
        // when IsFromGpt is set and a user message otherwise, in the original order.
        int itemsToTake = Math.Min(20, totalCount);

        foreach (var text in texts.Skip(Math.Max(0, totalCount - 20)).Take(itemsToTake).ToList())
        {
            if (text.IsFromGpt)
            {
                messages.Add(new Message(Role.Assistant, text.Text));
            }
            else
            {
                messages.Add(new Message(Role.User, text.Text));
            }
        }
        Chat(messages, model, resultHandler, completion, isStreamMode);
    }
    /// <summary>
    /// 聊天回應助理。NOTE:與一般聊天不同唯Prefix要考量在delimiter中（考量與後續聊天的分隔界線）
    /// </summary>
    /// <param name="prefixMessage"></param>
    /// <param name="texts"></param>
    /// <param name="resultHandler"></param>
    /// <param name="completion"></param>
    /// <param name="isStreamMode"></param>
    public void RunChatIntelligentAssistantTask(string prefixMessage, List<ChatSentence> texts, ChatModel model, ResultHandler resultHandler, CompletionHandler completion, bool isStreamMode = true)
    {
        TaldatecModelWorkAround(ref model);

        List<Message> messages = new List<Message>();
        // Two system messages, the fixed assistant prompt and then the caller's prefix, come
        // before the trimmed history, which follows the same last-20 rule as RunChatTask.
        messages.Add(new Message(Role.System, Global.AiChatIntelligentAssistantPromptString));
        messages.Add(new Message(Role.System, prefixMessage));

        int totalCount = texts.Count;
        int itemsToTake = Math.Min(20, totalCount);
            
        foreach (var text in texts.Skip(Math.Max(0, totalCount - 20)).Take(itemsToTake).ToList())
        {
            if (text.IsFromGpt)
            {
                messages.Add(new Message(Role.Assistant, text.Text));
            }
            else
            {
                messages.Add(new Message(Role.User, text.Text));
            }
        }
        Chat(messages, model, resultHandler, completion, isStreamMode);
    }

    public void RunChatExtractPhrasesTask(string text,
        ChatModel model,
        ResultHandler resultHandler,
        CompletionHandler completion)
    {
        TaldatecModelWorkAround(ref model);

        var messages = App.GetService<PelbenorPromptCollection>().GenerateNounsExtractionPrompt(text);
        // Streaming is forced off for extraction, as it is for titles.
        Chat(messages, model, resultHandler, completion, false);
    }

    public void RunPolishTask(string text,
        ChatModel model,
        ResultHandler resultHandler,
        CompletionHandler completion, bool isStreamMode = true)
    {
        TaldatecModelWorkAround(ref model);

        // Texts over 2000 characters go to PolishLongTextAsync on a thread-pool task that is not
        // awaited, so this method returns at once and results arrive only through the callbacks.
        // Shorter texts use one Chat call.
        if (text.Length > 2000)
        {
            Task.Run(async () => await PolishLongTextAsync(text, model, resultHandler, completion, isStreamMode));
        }
        else
        {
            var messages = App.GetService<PelbenorPromptCollection>().GeneratePolishPrompt(text);
            Chat(messages, model, resultHandler, completion, isStreamMode);
        }
    }

    public void RunTranslateTask(string text,
        string responseLanguageEnglishTitle,
        ChatModel model,
        ResultHandler resultHandler,
        CompletionHandler completion,
        bool isStreamMode = true,
        List<TranslationResult> previousTranslations = null,
        List<string> previousSentences = null)
    {
        // The long path starts without being awaited and does not receive previousTranslations or
        // previousSentences. Only texts of 2000 characters or fewer use these lists as context in
        // the prompt.
        if (text.Length > 2000)
        {
            Task.Run(async () => await TranslateLongTextAsync(text, responseLanguageEnglishTitle, model, resultHandler, completion, isStreamMode));
        }
        else
        {
            var messages = App.GetService<PelbenorPromptCollection>().GenerateEnhancedTranslationPrompt(responseLanguageEnglishTitle, text, references: previousTranslations, previousSentences: previousSentences);
            
            if (model == ChatModel.TALDATEC_FineTuned)  // HACK: workaround for translation.
            {
                messages = [new Message (Role.User, text) ];
            }
            Chat(messages, model, resultHandler, completion, isStreamMode);
        }
    }
    public async Task RunTranslateTaskAsync(string text,
        string responseLanguageEnglishTitle,
        ChatModel model,
        ResultHandler resultHandler,
        CompletionHandler completion,
        bool isStreamMode = true)
    {
        // Always takes the piece-by-piece path, even for short text, and lets the caller await its
        // end.
        await TranslateLongTextAsync(text, responseLanguageEnglishTitle, model, resultHandler, completion, isStreamMode);
    }
    public void RunGenerateTitleTask(string text,
        string languageTitle,
        ChatModel model,
        ResultHandler resultHandler,
        CompletionHandler completion)
    {
        TaldatecModelWorkAround(ref model);
        var messages = App.GetService<PelbenorPromptCollection>().GenerateTitlePrompt(languageTitle, text);
        Chat(messages, model, resultHandler, completion, false);
    }

    /// <summary>
    /// Plain holder of a source string, its translation and a locale, all set by the constructor
    /// and changeable through setters.
    /// </summary>
    public class TranslationPair
    {
        public string Original { get; set; }
        public string Translation { get; set; }
        public string Locale { get; set; }

        public TranslationPair(string original, string translation, string locale)
        {
            Original = original;
            Translation = translation;
            Locale = locale;
        }
    }

    public void RunSummarizeTask(string text, string contentType, string responseLanguageLocale, ChatModel model,
        ResultHandler resultHandler, CompletionHandler completion,
        bool isStreamMode = true)
    {
        TaldatecModelWorkAround(ref model);
        // The key path chooses, from the content type string, which prompt list in the collection
        // the summarization prompt is built from.
        var keyPath = MakeSummarizeKeyPath(contentType);
        var messages = App.GetService<PelbenorPromptCollection>().GenerateSummarizationPrompt(keyPath, responseLanguageLocale, text);
        Chat(messages, model, resultHandler, completion, isStreamMode);
    }

    /// <summary>
    /// Compares contentType with the EnumMember strings of Transcript.ContentTypes and returns a
    /// selector for the matching prompt list. A null or unknown string keeps the General selector.
    /// The lambdas are static, so they capture nothing and only read the collection passed in
    /// later.
    /// </summary>
    private static Func<PelbenorPromptCollection, List<TelnoVio.Message>> MakeSummarizeKeyPath(string contentType)
    {
        // Default case
        Func<PelbenorPromptCollection, List<Message>> keyPath = static c => c.General;

        if (contentType == Transcript.ContentTypes.GeneralDetailed.ToEnumMemberAttrValue())
        {
            // GeneralDetailed selects the MeetingMinutes prompt list, not a list of its own name.
            keyPath = static c => c.MeetingMinutes;
        }
        else if (contentType == Transcript.ContentTypes.Meeting.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.Meeting;
        }
        else if (contentType == Transcript.ContentTypes.Speech.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.Speech;
        }
        else if (contentType == Transcript.ContentTypes.Interview.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.Interview;
        }
        else if (contentType == Transcript.ContentTypes.Course.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.Course;
        }
        else if (contentType == Transcript.ContentTypes.LegalCaseConsultation.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.LegalConsultation;
        }
        else if (contentType == Transcript.ContentTypes.MedicalConsultation.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.MedicalConsultation;
        }
        else if (contentType == Transcript.ContentTypes.PreoperativeBriefing.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.PreoperativeBriefing;
        }
        else if (contentType == Transcript.ContentTypes.DentalPreoperativeBriefing.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.DentalPreoperativeBriefing;
        }
        else if (contentType == Transcript.ContentTypes.HealthCheckupExplanation.ToEnumMemberAttrValue())
        {
            keyPath = static c => c.HealthCheckupExplanation;
        }
        return keyPath;
    }

    #endregion
}
