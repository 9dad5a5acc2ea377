// Job: the transcript library (LibraryService) on a temporary user folder: a transcript is added,
// loaded again, renamed and deleted with its audio and visual notes.
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenorai.Tests.App;
using Xunit;

namespace Pelbenorai.Tests.Library;

/// <summary>
/// xUnit runs tests in the same collection one after another, so no other test in that collection
/// changes PathHelper's current user while this test writes under its own folder.
/// </summary>
[Collection(AppUserFolderCollection.Name)]
public sealed class LibraryServiceTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each run gets its own empty folder and sees no
    /// files from another run.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("library-").FullName;

    /// <summary>
    /// Set before any library call, because every path checked below (audio, detail data, visual
    /// notes) is derived from the current user.
    /// </summary>
    public LibraryServiceTests() => PathHelper.SetCurrentUser(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// A new LibraryService that reads the drive, so any assertion on its result sees only what was
    /// written to disk, not another instance's memory.
    /// </summary>
    private static async Task<LibraryService> LoadedAsync()
    {
        var library = new LibraryService();
        await library.LoadFromDriveAsync();
        return library;
    }

    [Fact]
    public async Task TranscriptIsAddedLoadedRenamedAndDeletedWithItsFiles()
    {
        var library = await LoadedAsync();
        var first = new Transcript { Uuid = Guid.NewGuid().ToString(), Title = "Weekly", Audio = "weekly.m4a" };
        first.DetailData.Sentences.Add(new Sentence("Hello there", "Guest-1", 0, 10_000_000, null, "en-US"));
        // The audio is written before the transcript is added, so the check after the delete shows
        // the file was removed, not that it never existed.
        await File.WriteAllBytesAsync(PathHelper.GetAudioFilePath(first.Audio), [1, 2, 3]);
        await library.AddTranscriptToLibraryAsync(first);
        await library.SaveVisualNoteAsync(first, VisualMode.MindMap, [0x89, (byte)'P'], "en-US");
        var second = new Transcript { Uuid = Guid.NewGuid().ToString(), Title = "Review" };
        await library.AddTranscriptToLibraryAsync(second);

        // A new library on the same folder finds both, the newest first, each with its own detail data.
        var loaded = await LoadedAsync();
        Assert.Equal(["Review", "Weekly"], loaded.SharedLibrary.Transcripts.Select(t => t.Title));
        var weekly = loaded.SharedLibrary.Transcripts[1];
        Assert.Equal("Hello there", Assert.Single(weekly.DetailData.Sentences).Text);
        Assert.Empty(loaded.SharedLibrary.Transcripts[0].DetailData.Sentences);
        Assert.True(loaded.AnyVisualNoteExists(weekly));

        weekly.Title = "Weekly sync";
        await loaded.UpdateTranscriptAsync(weekly);
        // After a rename the transcript stays at index 1, so renaming doesn't change the order on
        // a new load.
        Assert.Equal("Weekly sync", (await LoadedAsync()).SharedLibrary.Transcripts[1].Title);

        // One call removes the detail data, the audio and the visual note; the other transcript
        // stays.
        await loaded.DeleteTranscriptAsync(weekly);
        Assert.False(File.Exists(PathHelper.GetAudioFilePath("weekly.m4a")));
        Assert.False(File.Exists(PathHelper.GetDetailDataFilePath(weekly.Uuid)));
        Assert.False(loaded.AnyVisualNoteExists(weekly));
        Assert.Equal(["Review"], (await LoadedAsync()).SharedLibrary.Transcripts.Select(t => t.Title));
    }
}
