// Job: word-set export and import as .vws/.vwss archives.
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Xunit;

namespace Pelbenorai.Tests.App;

/// <summary>
/// The word-set manager's export and import (.vws and .vwss). The archive password is hidden
/// data, so the test hands the archive helper its own.
/// </summary>
public class WordSetTests
{
    private readonly string _folder = Directory.CreateTempSubdirectory("wordsets").FullName;

    private static WordSet Sample(string title, params string[] phrases)
    {
        var wordSet = new WordSet(title, "");
        wordSet.PhraseLists.Add(new PhraseList("en-US", phrases));
        return wordSet;
    }

    [Fact]
    public async Task ExportedArchivesImportTheSameSetsAndNeedTheirPassword()
    {
        var one = Path.Combine(_folder, "one.vws");
        var all = Path.Combine(_folder, "all.vwss");
        await WordSetHelper.CompressWordSetToFileAsync(Sample("Export me", "Pelbenor"), "test password", one);
        await WordSetHelper.CompressWordSetsToFileAsync(new List<WordSet> { Sample("A", "x"), Sample("B", "y", "z") }, "test password", all);

        var back = await WordSetHelper.ExtractVwsToWordSet(one, "test password");
        var backAll = await WordSetHelper.ExtractVwssToWordSets(all, "test password");

        Assert.Equal("Export me", back.Title);
        Assert.Equal("Pelbenor", back.PhraseLists.Single().Phrases.Single().Text);
        Assert.Equal(new[] { "A", "B" }, backAll.Select(w => w.Title));
        Assert.Equal(new[] { "y", "z" }, backAll[1].PhraseLists.Single().Phrases.Select(p => p.Text));
        await Assert.ThrowsAnyAsync<Exception>(() => WordSetHelper.ExtractVwsToWordSet(one, "wrong password"));
    }
}
