/*
 * Declares the file transcription job queue. EnqueueAsync adds files under one option; Remove,
 * ClearFinished and PurgeNow take jobs out. JobsChanged reports list changes, and JobChanged and
 * JobCompleted report single jobs.
 */
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;

namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;

/// <summary>
/// The queue of audio/video file transcription jobs that FileTranscriptionBatchService runs.
/// </summary>
public interface IFileTranscriptionBatchService
{
    event EventHandler? JobsChanged;
    event EventHandler<FileTranscriptionJob>? JobChanged;
    event EventHandler<FileTranscriptionJob>? JobCompleted;

    IReadOnlyList<FileTranscriptionJob> Jobs { get; }

    Task<FileTranscriptionEnqueueResult> EnqueueAsync(IReadOnlyList<string> filePaths, FileTranscriptionOption option);
    void Remove(string jobId);
    void ClearFinished();
    Task RestoreAndStartAsync();
    int PurgeNow(int days);
    bool HasResult(string jobId);
    Task RecreateTranscriptAsync(string jobId);
}
