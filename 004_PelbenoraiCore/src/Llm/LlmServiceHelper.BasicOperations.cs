using Pelbenor.ai.Core.Llm.Gpt;
using Pelbenor.ai.Core.VisualSummary;
using TelnoVio;
using QuanoDex;

namespace Pelbenor.ai.Core.Llm;


public static class LlmServiceHelper
{
    #region Helper methods

    private static ILlmService LangModelToService(LlmType langModel, IDormetroStone dormetroStone)
    {
        // Every listed model is served by GptService. Any other LlmType throws, and the long-text
        // and conversation helpers catch that and return it as a result.
        return langModel switch
        {
            LlmType.Gpt5p1 or LlmType.Gpt5 or LlmType.Gpt5Mini or LlmType.Gpt5Nano
                or LlmType.Aoai5p1 or LlmType.Aoai5 or LlmType.Aoai5Mini or LlmType.Aoai5Nano
                or LlmType.Gpt4p1 or LlmType.Gpt4p1Mini or LlmType.Gpt4p1Nano
                or LlmType.Aoai4p1 or LlmType.Aoai4p1Mini or LlmType.Aoai4p1Nano
                or LlmType.Gpt4O or LlmType.Gpt4OMini or LlmType.Aoai4O or LlmType.Aoai4OMini
                or LlmType.FgsFineTuned
                or LlmType.Gemini2FlashLite or LlmType.Gemini25Flash or LlmType.Gemini_2_5_Flash_Lite or LlmType.Gemini3Flash
                or LlmType.Gpt5Dot1Reasoning or LlmType.DeepSeekV32 or LlmType.Obdelor
                or LlmType.Pelbenor_Pilot or LlmType.Dormetro_MarianMTModel => GptService.GetInstance(langModel, LangModelToSysPrompts(langModel), dormetroStone),
            _ => throw new ArgumentOutOfRangeException(nameof(langModel), langModel, null),
        };
    }

    private static string LangModelToSysPrompts(LlmType langModel)
    {
        // Only FgsFineTuned gets a built-in system prompt. All other models get an empty one.
        return langModel switch
        {
            LlmType.FgsFineTuned => "你是一個佛學專家，精通中英文佛教詞彙，會將輸入中文翻譯為英文。",
            _ => string.Empty

        };
    }

    /// <summary>
    /// Splits long text into sections of maximum size with intelligent boundary detection
    /// </summary>
    /// <param name="longText">Text to split</param>
    /// <param name="sectionSize">Maximum size of each section</param>
    /// <returns>List of text sections</returns>
    internal static List<string> SplitLongText(string longText, int sectionSize)
    {
        if (longText.Length <= sectionSize)
        {
            // The short path returns the text untrimmed, and it may be empty or whitespace.
            // Callers such as ChatLongTextAsync skip whitespace sections themselves. Passing
            // int.MaxValue always takes this path, so the text is never split.
            return [longText];
        }

        List<string> sections = [];
        var startIndex = 0;

        // sectionSize must be positive. With 0 the length is 0, startIndex never advances and the
        // loop does not end. If no break char falls inside the window, the text is cut hard at
        // sectionSize.
        while (startIndex < longText.Length)
        {
            // Calculate length and last index of this section
            var length = Math.Min(sectionSize, longText.Length - startIndex);
            var endIndex = startIndex + length - 1;

            // Look for the last break point within this section
            var breakChars = new[] { '.', '?', '!', ':', ';', '。', '？', '！', '：', '；', '\n' };
            // LastIndexOfAny searches backward from endIndex to the start of the whole string, so
            // it can return a break that belongs to an earlier section. The check below ignores
            // such a hit.
            var lastBreakIndex = longText.LastIndexOfAny(breakChars, endIndex);

            // If we found a break point within this section, end the section there
            if (lastBreakIndex != -1 && lastBreakIndex >= startIndex)
            {
                // The section ends just after the break character. Example: "Hi. There is more"
                // with sectionSize 10 gives endIndex 9 and a break at 2, so length is 3 and the
                // section is "Hi.". The next section starts at 3.
                length = lastBreakIndex - startIndex + 1;
            }

            // Add the section
            sections.Add(longText.Substring(startIndex, length).Trim());

            // Move to next section
            startIndex += length;
        }

        // Remove any empty sections
        sections = [.. sections.Where(s => !string.IsNullOrWhiteSpace(s))];

        return sections;
    }

    /// <summary>
    /// Processes long text by splitting into sections and processing each with the specified method
    /// </summary>
    /// <param name="longText">Text to process</param>
    /// <param name="model">AI model to use</param>
    /// <param name="customEnhancer">Function that generates prompts for each section</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="dormetroStone">Service context passed to the model service</param>
    /// <param name="ct">Cancellation token</param>
    /// <param name="isStreamMode">Whether to use streaming mode</param>
    /// <param name="maxSectionSize">Maximum size of each section</param>
    /// <returns>Service complete info</returns>
    internal static async Task<ILlmService.ServiceCompleteInfo> ChatLongTextAsync(string longText, LlmType model,
        Func<string, List<Message>> customEnhancer, ILlmService.ResultHandler resultHandler, IDormetroStone dormetroStone,
        CancellationToken ct, bool isStreamMode, int maxSectionSize)
    {
        try
        {

            var service = LangModelToService(model, dormetroStone);
            var sections = SplitLongText(longText, maxSectionSize);

            foreach (var section in sections)
            {
                // SplitLongText's short path can return a whitespace-only section, and that
                // section is skipped here instead of being sent.
                if (string.IsNullOrWhiteSpace(section))
                    continue;

                // Cancellation is checked only between sections. A section already sent runs until
                // ChatAsync itself observes the token.
                if (ct.IsCancellationRequested)
                    return new ILlmService.ServiceCompleteInfo(new TaskCanceledException(), false);

                List<Message> formattedMessages = customEnhancer(section);

                var result = await service.ChatAsync(formattedMessages,
                    (result, isTextCompleted, isFinished) =>
                    {
                        // Only the last section's own finish is reported as final, so the handler
                        // sees one final signal for the whole text rather than one per section.
                        // Sections are matched by string value, not by position.
                        bool isFinal = sections.Last() == section && isFinished;
                        resultHandler(result, isTextCompleted, isFinal);
                    },
                    ct, isStreamMode);

                // An error or a block stops the remaining sections, and that result goes back to
                // the caller unchanged.
                if (result.IsError || result.IsBlocked)
                    return result;
            }

            // All sections have been sent and none reported an error or a block.
            return new ILlmService.ServiceCompleteInfo(null, false);
        }
        catch (Exception ex)
        {
            // Every exception, including the ArgumentOutOfRangeException for a model with no
            // mapped service, is returned as a result rather than thrown.
            return new ILlmService.ServiceCompleteInfo(ex, false);
        }
    }


    private static async Task<ILlmService.ServiceCompleteInfo> ChatConversationAsync(List<Message> conversation,
        string sessionPrompts,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        CancellationToken ct,
        bool isStreamMode,
        int keepCount)
    {
        try
        {
            var service = LangModelToService(model, dormetroStone);
            // TakeLast keeps the newest keepCount messages. Both branches build a new list, so the
            // Insert below does not change the caller's conversation. A keepCount of 0 or less
            // sends no history at all.
            var recentMessages = keepCount < conversation.Count
                ? conversation.TakeLast(keepCount).ToList()
                : conversation.ToList();
            if (!string.IsNullOrWhiteSpace(sessionPrompts))
            {
                // The system prompt is added after trimming, so keepCount never drops it and it
                // always comes first.
                recentMessages.Insert(0, new Message(Role.System, sessionPrompts));
            }
            var jsonToSend = recentMessages;

            return await service.ChatAsync(jsonToSend,
                new ILlmService.ResultHandler(resultHandler),
                ct, isStreamMode);
        }
        catch (Exception ex)
        {
            return new ILlmService.ServiceCompleteInfo(ex, false);
        }
    }




    #endregion Helper methods




    #region Advanced translation methods

    /// <summary>
    /// Generates translation of text with dictionary and context support
    /// </summary>
    /// <param name="text">Text to translate</param>
    /// <param name="responseLanguageEnglishTitle">Target language English title</param>
    /// <param name="dictionary">Translation dictionary</param>
    /// <param name="previousTranslationResults">Previous translation results for context</param>
    /// <param name="previousSentences">Previous sentences for context</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isBypassPrompt">Whether to bypass context</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <param name="maxSectionSize">Maximum chunk size</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> TranslateTextAsync(string text,
        string responseLanguageEnglishTitle,
        List<Tuple<string, string, bool>> dictionary,
        List<TranslationResult> previousTranslationResults,
        List<string> previousSentences,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isBypassPrompt = false,
        bool isStreamMode = true,
        int maxSectionSize = 2000)
    {
        // Splits the text at sentence breaks into chunks of at most maxSectionSize characters. The
        // same dictionary and context are applied to every chunk.
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateEnhancedTranslationPrompt(
                responseLanguageEnglishTitle,
                section,
                null,
                dictionary,
                previousTranslationResults,
                previousSentences,
                isBypassPrompt
            ),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            maxSectionSize);
    }

    #endregion Advanced translation methods




    public static async Task<ILlmService.ServiceCompleteInfo> PolishTextAsync(string text,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true,
        int maxSectionSize = 2000)
    {
        // Each chunk is polished on its own, with no context from neighbouring chunks.
        return await ChatLongTextAsync(text,
            model,
            prompts.GeneratePolishPrompt,
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            maxSectionSize);
    }


    #region Summarization methods

    /// <summary>
    /// Extracts nouns from text
    /// </summary>
    /// <param name="text">Text to extract nouns from</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <returns>Service complete info with extracted nouns</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> ExtractNounsAsync(string text,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct)
    {
        // int.MaxValue keeps the text in one piece, so the model sees the whole content at once.
        // Streaming is off here.
        return await ChatLongTextAsync(text,
            model,
            prompts.GenerateNounsExtractionPrompt,
            resultHandler,
            dormetroStone,
            ct, false, int.MaxValue);
    }

    /// <summary>
    /// Generates a title based on content
    /// </summary>
    /// <param name="text">Content to generate title for</param>
    /// <param name="languageTitle">Target language English title</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateTitleAsync(string text,
        string languageTitle,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct)
    {
        // The title is produced in one unsplit request, without streaming.
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateTitlePrompt(
                languageTitle,
                section
            ),
            resultHandler,
            dormetroStone,
            ct, false, int.MaxValue);
    }

    /// <summary>
    /// Summarizes content using a specific template
    /// </summary>
    /// <param name="text">Content to summarize</param>
    /// <param name="languageTitle">Target language English title</param>
    /// <param name="promptTemplate">Template name to use</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateSummarizeTemplateAsync(string text,
        string languageTitle,
        string promptTemplate,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateSummarizePrompt(
                languageTitle,
                promptTemplate,
                section
            ),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    /// <summary>
    /// Summarizes content using enhanced summarization with image generation capability
    /// </summary>
    /// <param name="text">Content to summarize</param>
    /// <param name="languageTitle">Target language English title</param>
    /// <param name="promptTemplate">Template name to use</param>
    /// <param name="imageTypes">List of image visual types to suggest</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateEnhancedSummarizeAsync(string text,
        string languageTitle,
        string promptTemplate,
        List<string> imageTypes,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateEnhancedSummarizePrompt(
                languageTitle,
                promptTemplate,
                section,
                imageTypes
            ),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    /// <summary>
    /// Generates an outline from text with title and content
    /// </summary>
    /// <param name="text">Text to outline</param>
    /// <param name="languageTitle">Target language English title</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateOutlineFromTextAsync(string text,
        string languageTitle,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateOutlineFromTextPrompt(
                languageTitle,
                section),
            resultHandler,
            dormetroStone,
            ct, isStreamMode, int.MaxValue);
    }

    /// <summary>
    /// Generates a summarization using a custom key provider
    /// </summary>
    /// <param name="text">Text to summarize</param>
    /// <param name="responseLanguageLocale">Target language locale</param>
    /// <param name="keyProvider">Function to provide key for summarization</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> GenerateSummarizationAsync(string text,
        string responseLanguageLocale,
        Func<PelbenorPromptCollection, List<Message>> keyProvider,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateSummarizationPrompt(keyProvider, responseLanguageLocale,
                section),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    #endregion Summarization methods

    #region Conversation methods

    /// <summary>
    /// Processes a conversation by sending messages to the AI
    /// </summary>
    /// <param name="conversation">List of conversation messages</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> ConversationAsync(List<Message> conversation,
        string sessionPrompts,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        CancellationToken ct,
        bool isStreamMode, int keepCount)
    {
        return await ChatConversationAsync(conversation, sessionPrompts, model, resultHandler, dormetroStone, ct, isStreamMode, keepCount);
    }

    #endregion Conversation methods

    #region Conversation refinement methods


    /// <summary>
    /// Refines text using conversation context
    /// </summary>
    /// <param name="text">Text to refine</param>
    /// <param name="context">Context for refinement</param>
    /// <param name="previousSentences">Previous sentences for context</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> ConversationRefinementAsync(string text,
        string context,
        List<string> previousSentences,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateConversationRefinementPrompt(
                section,
                context,
                previousSentences
            ),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    /// <summary>
    /// Refine transcription text by fixing errors, improving punctuation and readability
    /// </summary> 
    /// <param name="text">Text to refine</param>
    /// <param name="context">Context for refinement</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> RefineTranscriptionAsync(string text,
        string context,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateRefineTranscriptionPrompt(
                section,
                context
            ),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    /// <summary>
    /// Refine transcription text with speaker diarization by fixing errors, improving punctuation and readability
    /// Preserves speaker markers in [Speaker N] format
    /// </summary> 
    /// <param name="text">Text to refine with speaker markers</param>
    /// <param name="context">Context for refinement</param>
    /// <param name="model">AI model to use</param>
    /// <param name="resultHandler">Handler for streaming results</param>
    /// <param name="prompts">Prompt collection</param>
    /// <param name="isStreamMode">Whether to use streaming</param>
    /// <returns>Service complete info</returns>
    public static async Task<ILlmService.ServiceCompleteInfo> RefineTranscriptionWithSpeakerAsync(string text,
        string context,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            section => prompts.GenerateRefineTranscriptionWithSpeakerPrompt(
                section,
                context
            ),
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    public static async Task<ILlmService.ServiceCompleteInfo> DetectLanguageAsync(string text,
        LlmType model,
        ILlmService.ResultHandler resultHandler,
        IDormetroStone dormetroStone,
        PelbenorPromptCollection prompts,
        CancellationToken ct,
        bool isStreamMode = true)
    {
        return await ChatLongTextAsync(text,
            model,
            prompts.GenerateDetectLanguagePrompt,
            resultHandler,
            dormetroStone,
            ct,
            isStreamMode,
            int.MaxValue);
    }

    #endregion Conversation refinement methods


}

/// <summary>
/// Parser for Outline generation model output.
/// Expected format:
/// [Title]...[/Title]
/// [Text]...[/Text]
/// </summary>
public static class OutlineResponseParser
{
    private const string TextOpen = "[Text]";
    private const string TextClose = "[/Text]";
    private const string TitleOpen = "[Title]";
    private const string TitleClose = "[/Title]";

    /// <summary>
    /// Extracts the content between [Text] and [/Text] tags.
    /// During streaming, may return partial content before the closing tag.
    /// </summary>
    public static string ExtractContent(string raw, bool isFinished)
    {
        if (string.IsNullOrEmpty(raw)) return string.Empty;

        // Only the first [Text] tag counts. Any text before it is discarded.
        var openIdx = raw.IndexOf(TextOpen, StringComparison.Ordinal);
        if (openIdx < 0)
        {
            // If [Text] not found and not finished, return empty (waiting for more data)
            if (!isFinished) return string.Empty;
            // If finished but no [Text] tag, treat entire content as the outline
            return raw;
        }

        var contentStart = openIdx + TextOpen.Length;
        var content = raw[contentStart..];

        // Trim a leading newline right after the opening tag for cleanliness
        if (content.StartsWith("\r\n", StringComparison.Ordinal))
            content = content[2..];
        else if (content.StartsWith("\n", StringComparison.Ordinal))
            content = content[1..];

        var closeIdx = content.IndexOf(TextClose, StringComparison.Ordinal);
        if (closeIdx >= 0)
        {
            // A complete block is trimmed. Anything after [/Text] is ignored.
            return content[..closeIdx].Trim();
        }

        if (!isFinished)
        {
            // During streaming, check if we're in the middle of writing the closing tag
            for (var i = TextClose.Length - 1; i >= 1; i--)
            {
                var partialTag = TextClose[..i];
                if (content.EndsWith(partialTag, StringComparison.Ordinal))
                {
                    // Holds back a trailing prefix of the closing tag so a half-streamed tag is
                    // never shown. Prefixes are tried longest first. Example: "abc[/Te" returns
                    // "abc". This partial result is not trimmed, unlike the complete one.
                    return content[..^i];
                }
            }
        }

        return content;
    }
    /// <summary>
    /// Extracts the [Title][/Title] tag from the given raw string.
    /// </summary>
    public static string ExtractTitle(string raw)
    {
        if (string.IsNullOrEmpty(raw)) return string.Empty;

        var openIdx = raw.IndexOf(TitleOpen, StringComparison.Ordinal);
        // A reply without [Title] yields an empty title, never the raw text.
        if (openIdx < 0) return string.Empty;

        var contentStart = openIdx + TitleOpen.Length;
        var content = raw[contentStart..];

        // The title should always be complete
        var closeIdx = content.IndexOf(TitleClose, StringComparison.Ordinal);
        if (closeIdx >= 0)
        {
            content = content[..closeIdx];
        }

        return content.Trim();
    }


}

/// <summary>
/// Parser for Summary agent output.
/// Expected format:
/// [Text] ... [/Text]
/// [Recommand] Infographic, KeyPointLink [/Recommand]
/// </summary>
public static class SummaryResponseParser
{
    private const string TextOpen = "[Text]";
    private const string TextClose = "[/Text]";
    private const string RecommandOpen = "[Recommand]";
    private const string RecommandClose = "[/Recommand]";

    /// <summary>
    /// Extracts the content between [Text] and [/Text] tags.
    /// During streaming, may return partial content before the closing tag.
    /// </summary>
    public static string ExtractSummary(string raw, bool isFinished)
    {
        if (string.IsNullOrEmpty(raw)) return string.Empty;

        // Mirrors OutlineResponseParser.ExtractContent so both parsers treat streamed output the
        // same way.
        var openIdx = raw.IndexOf(TextOpen, StringComparison.Ordinal);
        if (openIdx < 0)
        {
            // If [Text] not found and not finished, return empty (waiting for more data)
            if (!isFinished) return string.Empty;
            // If finished but no [Text] tag, fallback to old behavior—return entire content
            return raw;
        }

        var contentStart = openIdx + TextOpen.Length;
        var content = raw[contentStart..];

        // Trim a leading newline right after the opening tag for cleanliness
        if (content.StartsWith("\r\n", StringComparison.Ordinal))
            content = content[2..];
        else if (content.StartsWith("\n", StringComparison.Ordinal))
            content = content[1..];

        var closeIdx = content.IndexOf(TextClose, StringComparison.Ordinal);
        if (closeIdx >= 0)
        {
            // Found complete closing tag
            return content[..closeIdx].Trim();
        }

        if (!isFinished)
        {
            // During streaming, check if we're in the middle of writing the closing tag
            // e.g., seeing "[", "[/", "[/T" etc. Return content up to where the partial tag begins
            for (var i = TextClose.Length - 1; i >= 1; i--)
            {
                var partialTag = TextClose[..i];
                if (content.EndsWith(partialTag, StringComparison.Ordinal))
                {
                    // Example: content "point one\n[/" returns "point one\n" until more data
                    // arrives.
                    return content[..^i];
                }
            }
        }

        // No complete or partial closing tag, return all content
        return content;
    }

    /// <summary>
    /// Extracts recommended templates from the [Recommand] tag.
    /// Returns empty list if [Recommand] tag not found (backward compatibility).
    /// </summary>
    public static List<VisualMode> ExtractRecommendedTemplates(string raw)
    {
        if (string.IsNullOrEmpty(raw)) return [];

        var openIdx = raw.IndexOf(RecommandOpen, StringComparison.Ordinal);
        if (openIdx < 0) return [];

        var contentStart = openIdx + RecommandOpen.Length;
        var content = raw[contentStart..];

        // If [/Recommand] is missing, the rest of the reply is read as the list.
        var closeIdx = content.IndexOf(RecommandClose, StringComparison.Ordinal);
        if (closeIdx >= 0)
        {
            content = content[..closeIdx];
        }

        // Parse comma-separated template names
        var names = content.Split(',')
            .Select(s => s.Trim())
            .Where(s => !string.IsNullOrWhiteSpace(s));

        // Use the centralized VisualModeMappings parser
        return names
            .Select(VisualModeMappings.TryParsePromptTypeName)
            .Where(m => m != null)
            .Select(m => m!.Value)
            .ToList();
    }
}
