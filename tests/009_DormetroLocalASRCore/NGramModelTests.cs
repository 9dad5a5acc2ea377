/*
 * Builds a tiny ARPA trigram model, converts it with ClmWriter, and checks that the ARPA and CLM
 * readers score every token alike, including back-off and the unknown word. Each Score call takes
 * the state returned by the previous one, starting from BeginSentence, so both models walk the
 * same history.
 */
using Dormetro.LocalASR.Core.NGram;
using Dormetro.LocalASR.Core.NGram.Arpa;
using Dormetro.LocalASR.Core.NGram.Clm;
using Xunit;

namespace Pelbenorai.Tests.LocalAsrTests;

public class NGramModelTests
{
    /// <summary>
    /// Each line holds a log10 probability, the n-gram and an optional back-off weight. &lt;s&gt;
    /// gets -99 because it serves only as context and is never predicted.
    /// </summary>
    private const string Arpa = """
        \data\
        ngram 1=5
        ngram 2=3
        ngram 3=1

        \1-grams:
        -1.0 <unk>
        -99 <s> -0.5
        -0.8 </s>
        -0.6 中 -0.3
        -0.7 文 -0.2

        \2-grams:
        -0.3 <s> 中 -0.1
        -0.2 中 文 -0.15
        -0.4 文 </s>

        \3-grams:
        -0.1 <s> 中 文

        \end\
        """;

    [Fact]
    public void ArpaAndClmModelsScoreTheSameWithBackoff()
    {
        var dir = Directory.CreateTempSubdirectory("ngram-").FullName;
        var arpaPath = Path.Combine(dir, "lm.arpa");
        var clmPath = Path.Combine(dir, "lm.clm");
        File.WriteAllText(arpaPath, Arpa);
        var stats = ClmWriter.Convert(arpaPath, clmPath);
        INGramModel arpa = new ArpaLanguageModel(arpaPath), clm = new ClmLanguageModel(clmPath);

        var (a, c) = (arpa.BeginSentence(), clm.BeginSentence());
        var scores = new List<double>();
        // 外 is not in the vocabulary, so it is scored as <unk>.
        foreach (var token in new[] { "中", "文", "文", "中", "外", "</s>" })
        {
            var (arpaScore, nextA) = arpa.Score(a, token);
            var (clmScore, nextC) = clm.Score(c, token);
            Assert.Equal(arpaScore, clmScore, 5);
            scores.Add(arpaScore);
            (a, c) = (nextA, nextC);
        }

        // The conversion keeps every n-gram: 5 unigrams, 3 bigrams and 1 trigram.
        Assert.Equal(new long[] { 5, 3, 1 }, stats.KeptCounts);
        // "<s> 中 文" hits the trigram; "中 文 文" backs off twice: -0.15 + -0.2 + -0.7.
        Assert.Equal(-0.1, scores[1], 9);
        Assert.Equal(-1.05, scores[2], 9);
        Assert.Equal(-0.3 + -1.0, scores[4], 9); // unknown word: back-off of 中, then <unk>
    }
}
