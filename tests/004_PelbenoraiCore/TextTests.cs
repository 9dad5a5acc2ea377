/*
 * Covers three areas of text handling. The segment aggregator's treatment of partial and final
 * speech results. The JSON round trip of a word set with its phrases, fuzzy corrections and
 * translations. The text replacer's longest-match and case rules.
 */
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Stt;
using Xunit;

namespace Pelbenorai.Tests.PelbenoraiCore;

public class TextTests
{
    [Fact]
    public void CompletedSentenceReplacesItsPartialsAndIsExtractedOnce()
    {
        var aggregator = new SegmentAggregator();
        aggregator.Add(false, "hello", "en-US", 0, 5_000_000, "Guest-1");
        aggregator.Add(false, "hello wor", "en-US", 0, 8_000_000, "Guest-1");
        // This partial from speaker Unknown does not show up in the cache. Of the two Guest-1
        // partials only the later one remains.
        aggregator.Add(false, "ignored", "en-US", 0, 1_000_000, "Unknown");
        Assert.Equal("hello wor", Assert.Single(aggregator.ExtractUnCompletedCache()).Text);

        // The final result with the same start offset supersedes the partials.
        aggregator.Add(true, "Hello world.", "en-US", 0, 9_000_000, "Guest-1");

        Assert.Empty(aggregator.ExtractUnCompletedCache());
        Assert.Equal("Hello world.", Assert.Single(aggregator.ExtractCompletedSegments()).Text);
        // Extracting empties the list, so a second call returns nothing.
        Assert.Empty(aggregator.ExtractCompletedSegments());
    }

    [Fact]
    public void WordSetSurvivesJsonRoundTrip()
    {
        var set = new WordSet("Meeting", "terms");
        set.AddPhrase("en-US", "Pelbenor");
        set.AddFuzzyWord("en-US", "open ai", "OpenAI");
        set.AddTranslation(new Dictionary<string, string> { ["en-US"] = "meeting", ["zh-TW"] = "會議" });

        var copy = WordSet.FromJson(set.ToJson());

        Assert.Equal((set.Id, "Meeting"), (copy.Id, copy.Title));
        Assert.Equal(["Pelbenor"], copy.GetPhrases("en-US"));
        Assert.Equal("OpenAI", Assert.Single(copy.GetFuzzyWords("en-US")).Correction);
        Assert.Equal("會議", copy.Translate("meeting", "en-US", "zh-TW"));
    }

    [Fact]
    public void LoadedWordSetDictionaryTracksLocalesOfNewEntries()
    {
        // The set is loaded from JSON before anything is added, so the test covers the dictionary
        // that FromJson restores rather than one built by the constructor.
        var copy = WordSet.FromJson(new WordSet("Meeting", "terms").ToJson());

        copy.AddTranslation(new Dictionary<string, string> { ["en-US"] = "meeting", ["ja-JP"] = "会議" });

        Assert.True(copy.Dictionary.SupportsLocale("ja-JP"));
    }

    [Fact]
    public void ReplacerPrefersLongestPhraseAndHonoursCase()
    {
        // Each tuple holds the search text, its replacement and a case-sensitive flag.
        var replacer = new TextReplacerHelper([
            Tuple.Create("open ai", "OpenAI", false),
            Tuple.Create("open", "Open", false),
            Tuple.Create("GPT", "GPT-4.1", true),
        ]);

        var result = replacer.Replace("Open AI ships gpt and GPT");

        // The mixed-case two-word input matches the longer case-insensitive phrase ahead of its
        // one-word prefix. Lowercase "gpt" is left alone because its rule is case-sensitive.
        // replacedItems joins the replacements with semicolons.
        Assert.Equal("OpenAI ships gpt and GPT-4.1", result.replacedText);
        Assert.Equal("OpenAI;GPT-4.1", result.replacedItems);
        Assert.Equal("OpenAI", replacer.Replace("open ai.").FullyReplacedText);
    }
}
