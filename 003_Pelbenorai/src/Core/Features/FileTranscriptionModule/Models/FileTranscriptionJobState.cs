namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;

/// <summary>
/// A file transcription job's stage, stored in the job JSON as its integer: new stages go at the
/// end.
/// </summary>
public enum FileTranscriptionJobState
{
    Queueing,
    Converting,
    Uploading,
    Processing,
    Saving,
    Completed,
    Failed,
}
