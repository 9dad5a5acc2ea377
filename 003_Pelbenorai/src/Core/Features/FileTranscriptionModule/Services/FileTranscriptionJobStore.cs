using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

/// <summary>
/// Keeps the file transcription jobs in a JSON file of the current user, and their staged audio.
/// </summary>
public sealed class FileTranscriptionJobStore
{
    private readonly SafeJsonManagerAsync<List<FileTranscriptionJob>> _manager =
        new(PathHelper.MyFileTranscriptionBatchJobsPath);

    /// <summary>
    /// Loads the job list once at start. A job caught mid-step when the app stopped goes back to the
    /// queue, or keeps waiting on the server when it already has a server job id.
    /// </summary>
    public List<FileTranscriptionJob> Load()
    {
        try
        {
            var loaded = _manager.Load() ?? [];
            foreach (var job in loaded)
            {
                if (job.IsInProgress && job.State != FileTranscriptionJobState.Queueing)
                {
                    job.State = string.IsNullOrEmpty(job.JobId) ? FileTranscriptionJobState.Queueing : FileTranscriptionJobState.Processing;
                }
            }
            return loaded;
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(Load));
            return [];
        }
    }

    public void Save(IEnumerable<FileTranscriptionJob> jobs)
    {
        var list = jobs as List<FileTranscriptionJob> ?? jobs.ToList();
        _ = _manager.SaveAsync(list).ContinueWith(t =>
        {
            if (t.Exception != null)
                App.LogException(t.Exception, nameof(Save));
        }, TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Removes from <paramref name="jobs"/> the ended jobs whose FinishedAt (else CreatedAt) is more
    /// than <paramref name="days"/> days ago, deletes their staged audio, and returns them.
    /// </summary>
    public List<FileTranscriptionJob> Purge(List<FileTranscriptionJob> jobs, int days = 30)
    {
        var cutoff = DateTimeOffset.Now.AddDays(-days);
        var expired = jobs.Where(j => j.IsEnded && (j.FinishedAt ?? j.CreatedAt) < cutoff).ToList();
        if (expired.Count > 0)
        {
            jobs.RemoveAll(j => expired.Contains(j));
            foreach (var job in expired)
                DeleteStagingAudio(job);
        }
        return expired;
    }

    /// <summary>Deletes the job's staged copy of its audio; a missing file is fine.</summary>
    public void DeleteStagingAudio(FileTranscriptionJob job)
    {
        var path = job.AudioStagingFullPath;
        if (string.IsNullOrEmpty(path))
            return;
        try
        {
            if (File.Exists(path))
                File.Delete(path);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(DeleteStagingAudio));
        }
    }
}
