/*
 * Loads chat prompt templates from JSON, taken from a string, from bytes or from an embedded
 * resource, and turns them into message lists ready to send. GetInstance parses the JSON twice:
 * once into the named template properties, and once into StringKeyedPrompts, which maps every
 * top-level key whose value is a non-empty array to its messages. Each Generate method picks a
 * template list and builds new Message objects. In their content, placeholder tokens (also read
 * from the JSON) are replaced by the caller's language, text, context or JSON-encoded data, and
 * the stored templates stay unchanged. Split cuts long text into sentence-aligned chunks for the
 * meeting-minutes prompt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoVio.Converters;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace TelnoVio
{
    /// <summary>
    /// One chat message, made of a role and its text. Both templates and generated prompts are
    /// lists of these. There is no parameterless constructor, so Newtonsoft builds it through the
    /// constructor and matches the role and content keys to the parameter names.
    /// </summary>
    public class Message
    {
        public Message(Role role, string content)
        {
            Role = role;
            Content = content;
        }
        [System.Text.Json.Serialization.JsonPropertyName("role")]
        public Role Role { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("content")]
        public String Content { get; set; }
    }

    /// <summary>
    /// A source sentence paired with its translation, passed to GenerateEnhancedTranslationPrompt
    /// as a reference example. Its values are set only through the constructor.
    /// </summary>
    public class TranslationResult
    {
        public TranslationResult(String original, String translation)
        {
            Original = original; Translation = translation;
        }
        [System.Text.Json.Serialization.JsonPropertyName("original")]
        public String Original { get; private set; }
        [System.Text.Json.Serialization.JsonPropertyName("translation")]
        public String Translation { get; private set; }
    }

    public class PelbenorPromptCollection
    {
        [JsonProperty("version")]
        public UInt32 Version { get; set; }
        /// <summary>
        /// Each placeholder value is the literal token looked up in template content and handed to
        /// String.Replace. Replace throws if that token is null or empty, so the JSON must define
        /// every token the called method uses.
        /// </summary>
        [JsonProperty("localized_language_name_placeholder")]
        public String LocalizedLanguageNamePlaceholder { get; set; }
        [JsonProperty("language_specifier_string_placeholder")]
        public String LanguageSpecifierStringPlaceholder { get; set; }
        [JsonProperty("prompt_template_placeholder")]
        public String PromptTemplatePlaceholder { get; set; }
        [JsonProperty("context_placeholder")]
        public String ContextPlaceholder { get; set; }
        [JsonProperty("text_placeholder")]
        public String TextPlaceholder { get; set; }
        [JsonProperty("dictionary_placeholder")]
        public String DictionaryPlaceholder { get; set; }
        [JsonProperty("segments_count_placeholder")]
        public String SegmentsCountPlaceholder { get; set; }
        [JsonProperty("allowed_image_types_placeholder")]
        public String AllowedImageTypesPlaceholder { get; set; }
        /// <summary>
        /// LanguageSpecifierString is a template that holds the localized-language-name token. The
        /// Primary and SameAsInput strings are the fixed alternatives used when no language is
        /// given.
        /// </summary>
        [JsonProperty("language_specifier_string")]
        public String LanguageSpecifierString { get; set; }
        [JsonProperty("primary_language_specifier_string")]
        public String PrimaryLanguageSpecifierString { get; set; }
        [JsonProperty("same_as_input_specifier_string")]
        public String SameAsInputSpecifierString { get; set; }
        /// <summary>
        /// Each list below is one prompt template, bound by its JSON key. A key missing from the
        /// JSON leaves its property null.
        /// </summary>
        [JsonProperty("translate")]
        public List<Message> Translate { get; set; }
        [JsonProperty("conversationRefinement")]
        public List<Message> ConversationRefinement { get; set; }
        [JsonProperty("enhancedTranslate")]
        public List<Message> EnhancedTranslate { get; set; }
        [JsonProperty("translateWithDictionary")]
        public List<Message> TranslateWithDictionary { get; set; }
        [JsonProperty("polish")]
        public List<Message> Polish { get; set; }
        [JsonProperty("refineTranscription")]
        public List<Message> RefineTranscription { get; set; }
        [JsonProperty("refineTranscriptionWithSpeaker")]
        public List<Message> RefineTranscriptionWithSpeaker { get; set; }
        [JsonProperty("generateTitle")]
        public List<Message> GenerateTitle { get; set; }
        [JsonProperty("summarize")]
        public List<Message> Summarize { get; set; }
        [JsonProperty("enhancedSummarize")]
        public List<Message> EnhancedSummarize { get; set; }
        [JsonProperty("enhancedSummarizeWithoutRecommand")]
        public List<Message> EnhancedSummarizeWithoutRecommand { get; set; }
        [JsonProperty("general")]
        public List<Message> General { get; set; }
        [JsonProperty("meeting")]
        public List<Message> Meeting { get; set; }
        [JsonProperty("meeting2")]
        public List<Message> Meeting2 { get; set; }
        [JsonProperty("meeting3")]
        public List<Message> Meeting3 { get; set; }
        [JsonProperty("meeting4")]
        public List<Message> Meeting4 { get; set; }
        [JsonProperty("meeting5")]
        public List<Message> Meeting5 { get; set; }
        [JsonProperty("meetingMinutes")]
        public List<Message> MeetingMinutes { get; set; }
        [JsonProperty("speech")]
        public List<Message> Speech { get; set; }
        [JsonProperty("speech2")]
        public List<Message> Speech2 { get; set; }
        [JsonProperty("interview")]
        public List<Message> Interview { get; set; }
        [JsonProperty("interview2")]
        public List<Message> Interview2 { get; set; }
        [JsonProperty("course")]
        public List<Message> Course { get; set; }
        [JsonProperty("legalConsultation")]
        public List<Message> LegalConsultation { get; set; }
        [JsonProperty("medical_consultation")]
        public List<Message> MedicalConsultation { get; set; }
        [JsonProperty("preoperative_briefing")]
        public List<Message> PreoperativeBriefing { get; set; }
        [JsonProperty("dental_preoperative_briefing")]
        public List<Message> DentalPreoperativeBriefing { get; set; }
        [JsonProperty("health_checkup_explanation")]
        public List<Message> HealthCheckupExplanation { get; set; }
        [JsonProperty("moreDetail")]
        public List<Message> MoreDetail { get; set; }
        [JsonProperty("extractNouns")]
        public List<Message> ExtractNouns { get; set; }
        [JsonProperty("generateOutlineFromDocument")]
        public List<Message> GenerateOutlineFromDocument { get; set; }
        [JsonProperty("generateOutlineFromText")]
        public List<Message> GenerateOutlineFromText { get; set; }
        [JsonProperty("extractTextFromImage")]
        public List<Message> ExtractTextFromImage { get; set; }
        [JsonProperty("detectLanguage")]
        public List<Message> DetectLanguage { get; set; }

        /// <summary>
        /// Set only by GetInstance, from the same JSON, so it stays null on an instance made with
        /// new. Keys are the raw JSON keys, compared case-sensitively.
        /// </summary>
        public Dictionary<String, List<Message>> StringKeyedPrompts { get; private set; }
        private static readonly JsonSerializerOptions DefaultJsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Never,
            Converters = { new CaseInsensitiveEnumConverter<Role>() }
        };

        /// <summary>
        /// With null or empty text, the embedded resource "TelnoVio.prompt_collection.json" is used
        /// instead; a FileNotFoundException is thrown when that resource is absent.
        /// </summary>
        public static PelbenorPromptCollection GetInstance(string jsonText = null)
        {
            // Non-empty text is parsed directly. Otherwise the resource text is read first, and
            // the same two-pass parse follows in both branches, so the typed properties and the
            // keyed map always come from identical text.
            if (!String.IsNullOrEmpty(jsonText))
            {
                var obj = JsonConvert.DeserializeObject<PelbenorPromptCollection>(jsonText);
                obj.StringKeyedPrompts = obj.GenerateStringKeyedPrompts(jsonText);
                return obj;
            }
            else
            {
                // GetManifestResourceStream returns null rather than throwing when no resource has
                // this name, which is why stream is checked below.
                using (Stream stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("TelnoVio." + GlobalConst.DefaultJsonName))
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            jsonText = reader.ReadToEnd();
                        }
                    }
                    else
                    {
                        throw new FileNotFoundException();
                    }
                }
                var obj = JsonConvert.DeserializeObject<PelbenorPromptCollection>(jsonText);
                obj.StringKeyedPrompts = obj.GenerateStringKeyedPrompts(jsonText);
                return obj;
            }
        }

        /// <summary>
        /// An empty string behaves like null here: it loads the embedded resource instead of
        /// failing.
        /// </summary>
        public static PelbenorPromptCollection CreateInstanceFromJsonString(String jsonString)
        {
            return GetInstance(jsonString);
        }

        /// <summary>
        /// The bytes are decoded as UTF-8 first. A null array makes GetString throw
        /// ArgumentNullException, and an empty array decodes to an empty string, which loads the
        /// embedded resource.
        /// </summary>
        public static PelbenorPromptCollection CreateInstanceFromJsonData(Byte[] jsonData)
        {
            return GetInstance(Encoding.UTF8.GetString(jsonData));
        }

        /// <summary>
        /// Reads the top level as a map from string to object. Newtonsoft leaves nested arrays as
        /// JArray, so only array-valued keys become entries: scalars such as version and the
        /// placeholder strings are skipped, and an empty array adds nothing. Example:
        /// {"polish":[{...}],"general":[],"version":3} yields a single entry, polish.
        /// </summary>
        private Dictionary<String, List<Message>> GenerateStringKeyedPrompts(String jsonString)
        {
            Dictionary<String, List<Message>> prompts = new Dictionary<String, List<Message>>();
            var items = JsonConvert.DeserializeObject<Dictionary<String, Object>>(jsonString);
            foreach (var item in items)
            {
                if (item.Value is JArray array)
                {
                    var content = ArrayToMessagesList(array);
                    if (content.Any())
                    {
                        prompts[item.Key] = content;
                    }
                }
            }
            return prompts;
        }

        /// <summary>
        /// Each element is turned back into JSON text and deserialized on its own into a Message,
        /// so the array order is kept.
        /// </summary>
        private List<Message> ArrayToMessagesList(JArray array)
        {
            List<Message> messages = new List<Message>();

                foreach (var item in array)
                {
                    var message = JsonConvert.DeserializeObject<Message>(item.ToString());
                    messages.Add(message);
                }
            
            return messages;
        }

        /// <summary>
        /// Packs the history and the new sentence into one indented JSON object, {"history": [...],
        /// "message": text}, which replaces the text token. A null previousSentences is written as
        /// "history": null.
        /// </summary>
        public List<Message> GenerateConversationRefinementPrompt(
            String text, String context, List<String> previousSentences)
        {
            var obj = new Dictionary<String, Object>();
            obj["history"] = previousSentences;
            obj["message"] = text;
            try
            {
                var jsonString = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
                // Context replaces its token before the JSON does. A text-token string inside the
                // context value is therefore also replaced by the JSON.
                return ConversationRefinement.ConvertAll(message =>
                    new Message(message.Role, message.Content
                    .Replace(ContextPlaceholder, context)
                    .Replace(TextPlaceholder, jsonString)));
            }
            catch (JsonSerializationException)
            {
                // A serialization failure gives the caller an empty list instead of an exception.
                return new List<Message>();
            }
        }

        /// <summary>
        /// Lets the caller choose any template list, for example c =&gt; c.Summarize. A null or
        /// empty language uses PrimaryLanguageSpecifierString as it is. Otherwise the language name
        /// is put into LanguageSpecifierString, and that result fills the language-specifier token
        /// before the text token is filled.
        /// </summary>
        public List<Message> GenerateSummarizationPrompt(
            Func<PelbenorPromptCollection, List<Message>> selector,
            String language, String text)
        {
            var languageSpecifierString = String.IsNullOrEmpty(language) ? PrimaryLanguageSpecifierString :
                LanguageSpecifierString.Replace(LocalizedLanguageNamePlaceholder, language);
            return selector(this).ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Does the same substitution as the selector overload, but finds the template by its JSON
        /// key, for example "meeting2".
        /// </summary>
        public List<Message> GenerateSummarizationPrompt(
            String keyString, String language, String text)
        {
            // Unlike most Generate methods, an unknown key or an empty-array key gives null, not
            // an empty list. StringKeyedPrompts must already be set, so the instance has to come
            // from GetInstance.
            if (!StringKeyedPrompts.ContainsKey(keyString))
            {
                return null;
            }
            var languageSpecifierString = String.IsNullOrEmpty(language) ? PrimaryLanguageSpecifierString :
                LanguageSpecifierString.Replace(LocalizedLanguageNamePlaceholder, language);
            return StringKeyedPrompts[keyString].ConvertAll(message =>
                new Message(message.Role, message.Content.Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Chooses the template by whether a glossary is given. A non-empty dictionary is
        /// serialized as an indented JSON object, for example {"cat": "chat"}, and fills the
        /// dictionary token of TranslateWithDictionary. A null or empty dictionary falls through to
        /// the plain Translate template.
        /// </summary>
        public List<Message> GenerateTranslationPrompt(
            String language, String text, Dictionary<String, String> dictionary = null)
        {
            if (dictionary == null)
            {
                dictionary = new Dictionary<String, String>();
            }
            if (dictionary.Count > 0)
            {
                var jsonData = JsonConvert.SerializeObject(dictionary, Newtonsoft.Json.Formatting.Indented);
                return TranslateWithDictionary.ConvertAll(
                    message => new Message(message.Role, message.Content.
                    Replace(LocalizedLanguageNamePlaceholder, language).
                    Replace(DictionaryPlaceholder, jsonData).
                    Replace(TextPlaceholder, text)));
            }
            // The language name goes straight into the localized-name token here, without the
            // specifier string that the summarization methods use.
            return Translate.ConvertAll(
                message => new Message(message.Role, message.Content.
                Replace(LocalizedLanguageNamePlaceholder, language).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Builds one JSON payload holding the input, the target language and the context, and puts
        /// it in place of the text token of EnhancedTranslate. For language "French", text "Hi" and
        /// no other arguments, the payload is {"context": {"previous_sentences": []}, "input":
        /// "Hi", "target_language": "French"}.
        /// </summary>
        public List<Message> GenerateEnhancedTranslationPrompt(
            String language, String text, String hint = null,
            List<Tuple<String, String, Boolean>> dictionary = null,
            List<TranslationResult> references = null,
            List<String> previousSentences = null, Boolean isBypass = false)
        {
            // Bypass skips every template and returns the raw text as a single user message, so no
            // placeholders or context apply.
            if (isBypass)
            {
                return new List<Message> { new Message(Role.User, text) };
            }
            var obj = new Dictionary<String, Object>();
            var context = new Dictionary<String, Object>();
            // Null lists become empty lists, so the count checks below work and previous_sentences
            // is written as [] rather than null.
            if (dictionary == null)
            {
                dictionary = new List<Tuple<String, String, Boolean>>();
            }
            if (references == null)
            {
                references = new List<TranslationResult>();
            }
            if (previousSentences == null)
            {
                previousSentences = new List<String>();
            }
            if (references.Count > 0)
            {
                try
                {
                    // The round trip through JSON turns each TranslationResult into a plain string
                    // map of its two properties. If that fails, references are left out without
                    // notice and the rest of the payload is still built.
                    var jsonString = JsonConvert.SerializeObject(references);
                    context["references"] = JsonConvert.DeserializeObject<List<Dictionary<
                        String, String>>>(jsonString);
                }
                catch (JsonSerializationException)
                {
                }
            }
            if (dictionary.Count > 0)
            {
                // Each tuple becomes one glossary entry. For example, ("cat", "chat", false) gives
                // {"source": "cat", "target": "chat", "caseSensitive": false}.
                var jsonArray = dictionary.Select(tuple =>
                new Dictionary<String, Object>
                {
                        { "source", tuple.Item1 },
                        { "target", tuple.Item2 },
                        { "caseSensitive", tuple.Item3 }
                }).ToList();
                context["dictionary"] = jsonArray;
            }
            // This is written every time, so context is never empty and the context key always
            // appears in the payload.
            context["previous_sentences"] = previousSentences;
            // A null hint is left out, but an empty string is kept as "hint": "".
            if (hint != null)
            {
                context["hint"] = hint;
            }
            if (context.Count > 0)
            {
                obj["context"] = context;
            }
            obj["input"] = text;
            obj["target_language"] = language;
            try
            {
                // The payload is indented JSON, and the language also fills the localized-name
                // token directly. A serialization failure returns an empty list.
                var jsonString = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
                return EnhancedTranslate.ConvertAll(
                    message => new Message(message.Role, message.Content.
                    Replace(LocalizedLanguageNamePlaceholder, language).
                    Replace(TextPlaceholder, jsonString)));
            }
            catch (JsonSerializationException)
            {
                return new List<Message>();
            }
        }

        public List<Message> GeneratePolishPrompt(String text)
        {
            // Only the text token is replaced. ConvertAll creates fresh Message objects, so the
            // stored template keeps its tokens for the next call.
            return Polish.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Context fills its token before the text does, so any text token inside the context
        /// string is replaced by the text too.
        /// </summary>
        public List<Message> GenerateRefineTranscriptionPrompt(
            String text, String context)
        {
            return RefineTranscription.ConvertAll(
                message => new Message(message.Role, message.Content.
                Replace(ContextPlaceholder, context).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Same substitution as GenerateRefineTranscriptionPrompt, applied to the speaker-aware
        /// template.
        /// </summary>
        public List<Message> GenerateRefineTranscriptionWithSpeakerPrompt(
            String text, String context)
        {
            return RefineTranscriptionWithSpeaker.ConvertAll(
                message => new Message(message.Role, message.Content.
                Replace(ContextPlaceholder, context).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Replaces only the text token in the ExtractNouns template.
        /// </summary>
        public List<Message> GenerateNounsExtractionPrompt(String text)
        {
            return ExtractNouns.ConvertAll(
                message => new Message(message.Role, message.Content.
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Continues an earlier exchange. The result is the original prompt, then the model's
        /// response as an assistant message, then the moreDetail messages: for example 2 + 1 + 1 =
        /// 4 messages. The moreDetail messages are the stored objects and their placeholders are
        /// not replaced. A missing or empty moreDetail array returns an empty list.
        /// </summary>
        public List<Message> GenerateMoreDetailPrompt(
            List<Message> prompt, String responseText)
        {
            if (!StringKeyedPrompts.ContainsKey("moreDetail"))
            {
                return new List<Message>();
            }
            var message = new Message(Role.Assistant, responseText);
            return prompt.Concat(new[] { message }).Concat(
                StringKeyedPrompts["moreDetail"]).ToList();
        }

        /// <summary>
        /// Groups text into chunks of whole sentences. A sentence ends after '.', '?', their
        /// full-width forms '。' and '？', or a newline. A chunk stays within maxLength unless a
        /// single sentence is longer on its own; such a sentence is never cut. Empty chunks are
        /// never returned. Example: "Ab. Cd. Ef." with maxLength 8 gives "Ab. Cd." and " Ef.", with
        /// the leading space kept.
        /// </summary>
        public List<String> Split(String text, UInt32 maxLength = 100)
        {
            var result = new List<String>();
            var segment = "";
            var delimiters = new HashSet<Char> { '.', '。', '?', '？', '\n' };
            var content = "";
            foreach (var c in text)
            {
                // Checked on every character. As soon as the finished sentences in content plus
                // the sentence being built would exceed maxLength, content is emitted. This
                // happens before the delimiter step attaches the sentence.
                segment += c; if (content.Length > 0 && content.Length + segment.Length > maxLength)
                {
                    result.Add(content);
                    content = "";
                }
                if (delimiters.Contains(c))
                {
                    content += segment;
                    segment = "";
                }
            }
            // Trailing text with no delimiter still becomes the last sentence.
            content += segment;
            if (!String.IsNullOrEmpty(content))
            {
                result.Add(content);
            }
            return result;
        }

        /// <summary>
        /// Splits the text into sentence chunks and sends them as a JSON string array in place of
        /// the text token. The segment-count token is filled with the number of chunks. An unknown
        /// key returns null.
        /// </summary>
        public List<Message> GenerateMeetingMinutesPrompt(
            String language, String text)
        {
            if (!StringKeyedPrompts.ContainsKey("meetingMinutes"))
            {
                return null;
            }
            // Text of up to 3000 characters is cut into 1000-character chunks, longer text into
            // 1500-character chunks. For example, 3200 characters might split into 1480, 1490 and
            // 230.
            var segments = text.Length <= 3000 ? Split(text, 1000) : Split(text, 1500);
            if (segments.Count > 1)
            {
                // A final chunk of at most 500 characters is merged into the chunk before it, so
                // the 3200 example becomes 1480 and 1720. A merged chunk can therefore exceed the
                // chunk limit. Empty text gives no segments, a count of 0 and the array [].
                if (segments.Last().Length > 0 && segments.Last().Length <= 500)
                {
                    var i = segments.Count - 1;
                    segments[i - 1] += segments[i];
                    segments.RemoveAt(i);
                }
            }
            var jsonData = JsonConvert.SerializeObject(segments);
            var languageSpecifierString = String.IsNullOrEmpty(language) ? PrimaryLanguageSpecifierString :
                LanguageSpecifierString.Replace(LocalizedLanguageNamePlaceholder, language);
            return StringKeyedPrompts["meetingMinutes"].ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(SegmentsCountPlaceholder, segments.Count.ToString()).
                Replace(TextPlaceholder, jsonData)));
        }

        /// <summary>
        /// An empty language uses the primary specifier, as in the summarization methods.
        /// </summary>
        public List<Message> GenerateTitlePrompt(String language, String text)
        {
            var languageSpecifierString = String.IsNullOrEmpty(language) ? PrimaryLanguageSpecifierString :
                LanguageSpecifierString.Replace(LocalizedLanguageNamePlaceholder, language);
            return GenerateTitle.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Fills the specifier first, then the caller's prompt template, then the text. Because
        /// promptTemplate is inserted before the text replacement, a text token inside
        /// promptTemplate is replaced too.
        /// </summary>
        public List<Message> GenerateSummarizePrompt(
            String language, String promptTemplate, String text)
        {
            var languageSpecifierString = String.IsNullOrEmpty(language) ? PrimaryLanguageSpecifierString :
                LanguageSpecifierString.Replace(LocalizedLanguageNamePlaceholder, language);
            return Summarize.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(PromptTemplatePlaceholder, promptTemplate).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// A non-empty imageTypes list selects EnhancedSummarize and fills the allowed-types token
        /// with the types joined by ", ", for example "png, jpeg". Otherwise
        /// EnhancedSummarizeWithoutRecommand is used and that token becomes an empty string. Unlike
        /// GenerateSummarizePrompt, an empty language uses SameAsInputSpecifierString.
        /// </summary>
        public List<Message> GenerateEnhancedSummarizePrompt(
            String language, String promptTemplate, String text,
            List<String> imageTypes = null)
        {
            if (imageTypes == null)
            {
                imageTypes = new List<String>();
            }
            var messages = imageTypes.Count > 0 ? EnhancedSummarize :
            EnhancedSummarizeWithoutRecommand;
            var joinedImageTypes = String.Join(", ", imageTypes);
            var languageSpecifierString = String.IsNullOrEmpty(language) ? SameAsInputSpecifierString :
                LanguageSpecifierString.Replace(LocalizedLanguageNamePlaceholder, language);
            return messages.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(PromptTemplatePlaceholder, promptTemplate).
                Replace(TextPlaceholder, text).
                Replace(AllowedImageTypesPlaceholder, joinedImageTypes)));
        }

        /// <summary>
        /// Only the language specifier is filled, because this template carries no text. An empty
        /// language means the same language as the input.
        /// </summary>
        public List<Message> GenerateOutlineFromDocumentPrompt(String language)
        {
            var languageSpecifierString = String.IsNullOrEmpty(language) ?
                SameAsInputSpecifierString : LanguageSpecifierString.Replace(
                    LocalizedLanguageNamePlaceholder, language);
            return GenerateOutlineFromDocument.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString)));
        }

        public List<Message> GenerateOutlineFromTextPrompt(
            String language, String text)
        {
            var languageSpecifierString = String.IsNullOrEmpty(language) ?
                SameAsInputSpecifierString : LanguageSpecifierString.Replace(
                    LocalizedLanguageNamePlaceholder, language);
            return GenerateOutlineFromText.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(LanguageSpecifierStringPlaceholder, languageSpecifierString).
                Replace(TextPlaceholder, text)));
        }

        /// <summary>
        /// Returns the stored template list itself, not a copy, so any change a caller makes to it
        /// stays in this instance.
        /// </summary>
        public List<Message> GenerateExtractTextFromImagePrompt()
        {
            return ExtractTextFromImage;
        }

        /// <summary>
        /// Replaces only the text token in the DetectLanguage template.
        /// </summary>
        public List<Message> GenerateDetectLanguagePrompt(String text)
        {
            return DetectLanguage.ConvertAll(message =>
                new Message(message.Role, message.Content.
                Replace(TextPlaceholder, text)));
        }
    }
}
