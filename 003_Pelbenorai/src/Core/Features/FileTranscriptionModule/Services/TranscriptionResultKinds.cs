namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

/// <summary>Why a batch transcription call failed.</summary>
public enum TranscriptionErrorKind
{
    /// <summary>The server answered with an error body.</summary>
    ApiError,
    /// <summary>The server refused the audio for good (bad request, quota); retrying won't help.</summary>
    Rejected,
    Timeout,
    ConnectionLost,
    NoInternet,
    Other,
}

/// <summary>Where a batch transcription job stands on the server.</summary>
public enum TranscriptionResultStatus
{
    Pending,
    Completed,
    Failed,
    TransientError,
}
