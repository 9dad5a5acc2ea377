// Job: the background-task list of file transcriptions (FileTranscriptionJobStore) kept in a
// temporary user folder: saved, loaded at start, and purged after the retention period.
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Helpers;
using Pelbenorai.Tests.App;
using Xunit;
using State = Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState;

namespace Pelbenorai.Tests.Library;

[Collection(AppUserFolderCollection.Name)]
public sealed class FileTranscriptionJobStoreTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("jobs-").FullName;

    public FileTranscriptionJobStoreTests() => PathHelper.SetCurrentUser(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// FinishedAt is set only when finished is true and the state is Completed or Failed (the "is"
    /// pattern binds tighter than &amp;&amp;); ageDays moves CreatedAt and FinishedAt the same
    /// number of days back.
    /// </summary>
    private static FileTranscriptionJob Job(string name, State state, string? serverJobId = null, int ageDays = 0, bool finished = true) => new()
    {
        Name = name,
        State = state,
        JobId = serverJobId,
        AudioStagingPath = name + ".wav",
        CreatedAt = DateTimeOffset.Now.AddDays(-ageDays),
        FinishedAt = finished && state is State.Completed or State.Failed ? DateTimeOffset.Now.AddDays(-ageDays) : null,
    };

    [Fact]
    public async Task SavedJobsLoadBackWithInterruptedStepsResumed()
    {
        new FileTranscriptionJobStore().Save([
            Job("converting", State.Converting),
            Job("uploading", State.Uploading, serverJobId: null),
            Job("saving", State.Saving, serverJobId: "srv-1"),
            Job("done", State.Completed, serverJobId: "srv-2"),
        ]);
        // Saving runs in the background; the file appears once it is written.
        for (var i = 0; i < 100 && !File.Exists(PathHelper.MyFileTranscriptionBatchJobsPath); i++)
            await Task.Delay(50);

        // A new store reads the file at PathHelper.MyFileTranscriptionBatchJobsPath, so nothing is
        // carried over in memory from the store that saved.
        var loaded = new FileTranscriptionJobStore().Load();

        Assert.Equal(["converting", "uploading", "saving", "done"], loaded.Select(j => j.Name));
        // Order is kept. Jobs stopped while converting or uploading come back as Queueing; a
        // saving job that already has a server job id comes back as Processing and keeps "srv-1";
        // completed jobs are unchanged.
        Assert.Equal([State.Queueing, State.Queueing, State.Processing, State.Completed], loaded.Select(j => j.State));
        Assert.Equal("srv-1", loaded[2].JobId);
    }

    [Fact]
    public void PurgeDropsEndedJobsPastTheRetentionAndTheirStagedAudio()
    {
        // The staging folder has to exist before the staged audio files can be written into it.
        Directory.CreateDirectory(PathHelper.BatchAudioStagingFolder);
        var jobs = new List<FileTranscriptionJob>
        {
            Job("old-done", State.Completed, ageDays: 31),
            Job("old-failed-unfinished", State.Failed, ageDays: 40, finished: false),
            Job("old-running", State.Processing, serverJobId: "srv", ageDays: 40),
            Job("recent-done", State.Completed, ageDays: 29),
        };
        foreach (var job in jobs)
            File.WriteAllBytes(job.AudioStagingFullPath, [0]);

        // With days 30: old-done (31 days) is dropped; old-failed-unfinished has no FinishedAt but
        // is 40 days old and Failed, so it is dropped too; old-running is still Processing and
        // stays; recent-done at 29 days stays. Purge returns the removed jobs and takes them out
        // of the list passed in.
        var purged = new FileTranscriptionJobStore().Purge(jobs, days: 30);

        Assert.Equal(["old-done", "old-failed-unfinished"], purged.Select(j => j.Name));
        Assert.Equal(["old-running", "recent-done"], jobs.Select(j => j.Name));
        // Staged audio is deleted only for the purged jobs; the kept jobs' files stay.
        Assert.All(purged, j => Assert.False(File.Exists(j.AudioStagingFullPath)));
        Assert.All(jobs, j => Assert.True(File.Exists(j.AudioStagingFullPath)));
    }
}
