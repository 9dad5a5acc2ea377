// Job: splitting and merging transcripts (TranscriptEditService) on generated WAV audio in a
// temporary user folder. Media Foundation, which cuts and joins the audio, is Windows-only: here an
// edit that reaches the audio step fails there, and a failed edit must leave no half behind.
using NAudio.Wave;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenorai.Tests.App;
using Xunit;

namespace Pelbenorai.Tests.Library;

[Collection(AppUserFolderCollection.Name)]
public sealed class TranscriptEditTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("edit-").FullName;
    private readonly TranscriptEditService _service = new();

    public TranscriptEditTests()
    {
        PathHelper.SetCurrentUser(_dir);
        PathHelper.EnsureUserDirectoriesExist();
    }

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>A saved transcript with one sentence a second; its audio, when asked for, is a WAV
    /// of that many seconds although the transcript names an .m4a file.</summary>
    private static async Task<Transcript> SavedAsync(string title, int seconds, bool withAudio)
    {
        var transcript = new Transcript { Uuid = Guid.NewGuid().ToString(), Title = title, CreatedAt = DateTime.Now };
        transcript.Audio = transcript.Uuid + ".m4a";
        for (var i = 0; i < seconds; i++)
            transcript.DetailData.Sentences.Add(new Sentence($"{title} {i}", "", i * 10_000_000L, 8_000_000, null, "en-US"));
        await transcript.SaveDetailData();
        if (withAudio)
        {
            using var writer = new WaveFileWriter(Path.ChangeExtension(PathHelper.GetAudioFilePath(transcript.Audio), ".wav"), new WaveFormat(16000, 16, 1));
            writer.Write(new byte[32000 * seconds], 0, 32000 * seconds);
        }
        return transcript;
    }

    private static string[] Landed() =>
        [.. Directory.GetFiles(PathHelper.MyDetailDataOutputFolder), .. Directory.GetFiles(PathHelper.MyAudioDataOutputFolder)];

    [Fact]
    public async Task SplitNeedsSentencesOnBothSidesAndEditsNeedTheAudio()
    {
        var withAudio = await SavedAsync("a", 3, withAudio: true);
        var silent = await SavedAsync("b", 2, withAudio: false);

        foreach (var index in new[] { 0, 3 })
            Assert.Equal(TranscriptEditError.InvalidSplitPoint,
                (await Assert.ThrowsAsync<TranscriptEditException>(() => _service.SplitAsync(withAudio, index))).Error);
        Assert.Equal(TranscriptEditError.AudioMissing,
            (await Assert.ThrowsAsync<TranscriptEditException>(() => _service.SplitAsync(silent, 1))).Error);
        Assert.Equal(TranscriptEditError.AudioMissing,
            (await Assert.ThrowsAsync<TranscriptEditException>(() => _service.MergeAsync(withAudio, silent))).Error);
        Assert.False(_service.IsProcessing);
    }

    [Fact]
    public async Task EditThatFailsAtTheAudioStepLeavesNothingBehind()
    {
        var first = await SavedAsync("a", 3, withAudio: true);
        var second = await SavedAsync("b", 2, withAudio: true);
        var before = Landed();

        // The stored .m4a name is missing, so each edit finds the .wav beside it and reaches the audio step.
        Assert.Equal(TranscriptEditError.ExportFailed,
            (await Assert.ThrowsAsync<TranscriptEditException>(() => _service.SplitAsync(first, 1))).Error);
        Assert.Equal(TranscriptEditError.ExportFailed,
            (await Assert.ThrowsAsync<TranscriptEditException>(() => _service.MergeAsync(second, first))).Error);

        Assert.Equal(before.Order(), Landed().Order());
        Assert.False(_service.IsProcessing);
        Assert.Empty(Directory.Exists(AudioEditor.TempRootFolder) ? Directory.GetDirectories(AudioEditor.TempRootFolder) : []);
    }
}
