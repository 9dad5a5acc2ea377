/*
 * Checks the prompt collection, built either from a JSON string or by the parameterless
 * GetInstance. Every generator's messages must contain the inputs it was given and no leftover
 * "{{" marker. Meeting minutes must merge a short final segment, Split must pack whole sentences,
 * and Message must round-trip through System.Text.Json. Each test reads only the message lists
 * that the generators return.
 */
using TelnoVio;
using Xunit;

namespace Pelbenorai.Tests.TelnoVioTests;

public class PromptCollectionTests
{
    [Fact]
    public void PolishPromptFromJsonFillsTheTextPlaceholder()
    {
        // The JSON names its own placeholder token through text_placeholder, so the collection
        // must substitute whatever token is named there. The polish entry is an ordered list of
        // role and content pairs.
        const string json = """
        {"version": 1, "text_placeholder": "{{TEXT}}",
         "polish": [{"role": "system", "content": "Polish it."}, {"role": "user", "content": "Text: {{TEXT}}"}]}
        """;
        var collection = PelbenorPromptCollection.GetInstance(json);

        var prompt = collection.GeneratePolishPrompt("hello world");

        // The messages come back in JSON order, so index 1 is the user message, where "Text:
        // {{TEXT}}" has become "Text: hello world".
        Assert.Equal(2, prompt.Count);
        Assert.Equal(Role.User, prompt[1].Role);
        Assert.Equal("Text: hello world", prompt[1].Content);
        // Prompts are also reachable by their JSON key.
        Assert.True(collection.StringKeyedPrompts.ContainsKey("polish"));
    }

    [Fact]
    public void ShippedCollectionLoadsAndEveryGeneratorFillsItsPlaceholders()
    {
        var c = PelbenorPromptCollection.GetInstance();
        var dict = new Dictionary<string, string> { ["src"] = "dst" };
        // Each case pairs a deferred generator call with the strings that must appear in its
        // output, so that one loop can apply the same checks to every generator. Where the
        // language is null, the expected text is the collection's own specifier string, so the
        // test does not depend on its wording.
        var cases = new (Func<List<Message>> Make, string[] Expected)[]
        {
            (() => c.GenerateTranslationPrompt("Klingon", "TXT"), ["Klingon", "TXT"]),
            (() => c.GenerateTranslationPrompt("Klingon", "TXT", dict), ["Klingon", "TXT", "dst"]),
            (() => c.GenerateConversationRefinementPrompt("TXT", "CTX", ["PREV"]), ["TXT", "CTX", "PREV"]),
            (() => c.GenerateEnhancedTranslationPrompt("Klingon", "TXT", "HINT"), ["Klingon", "TXT", "HINT"]),
            (() => c.GeneratePolishPrompt("TXT"), ["TXT"]),
            (() => c.GenerateRefineTranscriptionPrompt("TXT", "CTX"), ["TXT", "CTX"]),
            (() => c.GenerateRefineTranscriptionWithSpeakerPrompt("TXT", "CTX"), ["TXT", "CTX"]),
            (() => c.GenerateNounsExtractionPrompt("TXT"), ["TXT"]),
            (() => c.GenerateTitlePrompt("Klingon", "TXT"), ["Klingon", "TXT"]),
            (() => c.GenerateSummarizePrompt("Klingon", "TPL", "TXT"), ["Klingon", "TPL", "TXT"]),
            (() => c.GenerateEnhancedSummarizePrompt("Klingon", "TPL", "TXT", ["chart"]), ["Klingon", "TPL", "TXT", "chart"]),
            (() => c.GenerateEnhancedSummarizePrompt(null, "TPL", "TXT"), [c.SameAsInputSpecifierString, "TPL", "TXT"]),
            (() => c.GenerateSummarizationPrompt(p => p.Meeting, null, "TXT"), [c.PrimaryLanguageSpecifierString, "TXT"]),
            (() => c.GenerateSummarizationPrompt("medical_consultation", "Klingon", "TXT"), ["Klingon", "TXT"]),
            (() => c.GenerateOutlineFromDocumentPrompt("Klingon"), ["Klingon"]),
            (() => c.GenerateOutlineFromTextPrompt("Klingon", "TXT"), ["Klingon", "TXT"]),
            (() => c.GenerateDetectLanguagePrompt("TXT"), ["TXT"]),
            (() => c.GenerateExtractTextFromImagePrompt(), []),
        };
        foreach (var (make, expected) in cases)
        {
            // Contents are joined with newlines so that one search covers every message, whatever
            // its role. Any "{{" left in the result means a placeholder went unfilled.
            var text = string.Join("\n", make().Select(m => m.Content));
            Assert.DoesNotContain("{{", text);
            Assert.All(expected, e => Assert.Contains(e, text));
        }
    }

    [Fact]
    public void MeetingMinutesMergesAShortLastSegmentIntoThePreviousOne()
    {
        var c = PelbenorPromptCollection.GetInstance();
        // Three sentences of 600, 600 and 300 characters, each counted with its period. The two
        // expected segments show that the 300-character tail is merged into the second segment.
        var text = new string('a', 599) + "." + new string('b', 599) + "." + new string('c', 299) + ".";

        var content = string.Join("\n", c.GenerateMeetingMinutesPrompt("Klingon", text).Select(m => m.Content));

        Assert.Contains("the 2 transcript segments", content);
        Assert.Contains("Klingon", content);
        // text[600..] is the second and third sentences together, so they must appear in the
        // prompt as one contiguous piece.
        Assert.Contains(text[600..], content);
    }

    /// <summary>
    /// With a limit of 100 the whole text fits in one chunk. With a limit of 5 each sentence
    /// becomes its own chunk and keeps its leading space, even though " How are you?" is longer
    /// than 5, so a sentence is not cut to fit.
    /// </summary>
    [Theory]
    [InlineData("A. B? C", 100, new[] { "A. B? C" })]
    [InlineData("Hi. How are you?", 5, new[] { "Hi.", " How are you?" })]
    public void SplitPacksWholeSentencesIntoChunks(string text, uint maxLength, string[] expected)
    {
        Assert.Equal(expected, PelbenorPromptCollection.GetInstance().Split(text, maxLength));
    }

    [Fact]
    public void MessageRoundTripsThroughSystemTextJson()
    {
        // Default serializer options are used, so Role and Content must survive without custom
        // settings.
        var json = System.Text.Json.JsonSerializer.Serialize(new Message(Role.Assistant, "hi"));

        var back = System.Text.Json.JsonSerializer.Deserialize<Message>(json);

        Assert.Equal(Role.Assistant, back.Role);
        Assert.Equal("hi", back.Content);
    }
}
