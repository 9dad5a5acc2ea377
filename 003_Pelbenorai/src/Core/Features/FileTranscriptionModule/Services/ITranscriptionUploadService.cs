namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

// ---- request -------------------------------------------------------------

public sealed class TranscriptionUploadOptions
{
    /// <summary>
    /// Used when no locale is chosen; other fields left null stay unset, so the upload service
    /// decides what to send for them.
    /// </summary>
    public string Locale { get; init; } = "en-US";
    public string? CandidateLocales { get; init; }
    public string LanguageIdentificationMode { get; init; } = "Single";
    public bool DiarizationEnabled { get; init; } = false;
    /// <summary>
    /// No check here that MinSpeakerCount is at most MaxSpeakerCount; both may also be null.
    /// </summary>
    public int? MinSpeakerCount { get; init; }
    public int? MaxSpeakerCount { get; init; }

    public string? Model { get; init; }
    public string? ProfanityFilterMode { get; init; }
    public bool WordLevelTimestampsEnabled { get; init; }
    public bool DisplayFormWordLevelTimestampsEnabled { get; init; }
    public string? PunctuationMode { get; init; }
}

// ---- results -------------------------------------------------------------

public sealed class TranscriptionApiError
{
    /// <summary>
    /// Error body as the API returns it. Errno is -1 when the error came from a local exception,
    /// not from the server.
    /// </summary>
    public bool Err { get; set; }
    public int Errno { get; set; }
    public string? Msg { get; set; }
}

/// <summary>Result of a transcription upload.</summary>
public sealed class TranscriptionUploadResult
{
    public bool IsSuccess { get; private init; }

    /// <summary>Present when IsSuccess is true.</summary>
    public string? JobId { get; private init; }

    /// <summary>Present when an error was returned.</summary>
    public TranscriptionApiError? ErrorResponse { get; private init; }

    /// <summary>
    /// Semantic kind of the failure. Defaults to <see cref="TranscriptionErrorKind.ApiError"/>
    /// when a structured error body is returned. Use
    /// <see cref="FromTransient"/> / <see cref="FromException"/> for retryable failures.
    /// </summary>
    public TranscriptionErrorKind ErrorKind { get; private init; }

    /// <summary>
    /// A success carries only a job id: ErrorResponse stays null and ErrorKind keeps the enum's
    /// default value, which callers should not read on success.
    /// </summary>
    public static TranscriptionUploadResult FromJobId(string jobId)
        => new() { IsSuccess = true, JobId = jobId };

    public static TranscriptionUploadResult FromError(TranscriptionApiError error)
        => new() { IsSuccess = false, ErrorResponse = error, ErrorKind = TranscriptionErrorKind.ApiError };

    /// <summary>
    /// ErrorResponse may be null here, so callers of a transient failure must not assume a message
    /// is present.
    /// </summary>
    public static TranscriptionUploadResult FromTransient(
        TranscriptionErrorKind kind, TranscriptionApiError? error = null)
        => new() { IsSuccess = false, ErrorResponse = error, ErrorKind = kind };

    /// <summary>
    /// Puts the exception message into an error body with Errno -1 so the UI can show it through
    /// the same path as API errors.
    /// </summary>
    public static TranscriptionUploadResult FromException(
        TranscriptionErrorKind kind, Exception ex)
        => new()
        {
            IsSuccess = false,
            ErrorResponse = new TranscriptionApiError { Err = true, Errno = -1, Msg = ex.Message },
            ErrorKind = kind
        };
}

/// <summary>Result of fetching a transcription job.</summary>
public sealed class TranscriptionFetchResult
{
    public TranscriptionResultStatus Status { get; private init; }

    /// <summary>
    /// Server-side execution status. Only meaningful when
    /// <see cref="Status"/> is <see cref="TranscriptionResultStatus.Pending"/>.
    /// Defaults to <c>-1</c> (unknown) for other statuses. Callers MUST check
    /// <see cref="Status"/> first and only trust this value for <c>Pending</c>.
    /// </summary>
    public int ExecutionStatus { get; private init; } = -1;

    /// <summary>Present when Status is <see cref="TranscriptionResultStatus.Completed"/>.</summary>
    public string? ResultJson { get; private init; }

    /// <summary>Present when Status is <see cref="TranscriptionResultStatus.Failed"/> (API job failure, not transport).</summary>
    public TranscriptionApiError? ErrorResponse { get; private init; }

    /// <summary>
    /// Semantic kind of the failure when <see cref="Status"/> is
    /// <see cref="TranscriptionResultStatus.TransientError"/>. Lets the ViewModel pick the right
    /// UI-facing error key without parsing the human-readable <c>Msg</c>.
    /// Only set on <c>TransientError</c>; set to
    /// <see cref="TranscriptionErrorKind.ApiError"/> on <c>Failed</c>.
    /// </summary>
    public TranscriptionErrorKind ErrorKind { get; private init; }

    /// <summary>
    /// Any status other than Pending keeps ExecutionStatus at -1.
    /// </summary>
    public static TranscriptionFetchResult Pending(int executionStatus) => new() { Status = TranscriptionResultStatus.Pending, ExecutionStatus = executionStatus };
    public static TranscriptionFetchResult Completed(string resultJson) => new() { Status = TranscriptionResultStatus.Completed, ResultJson = resultJson };
    public static TranscriptionFetchResult Failed(TranscriptionApiError error) => new() { Status = TranscriptionResultStatus.Failed, ErrorResponse = error, ErrorKind = TranscriptionErrorKind.ApiError };
    /// <summary>
    /// With no exception, ErrorResponse stays null and only ErrorKind describes the failure.
    /// </summary>
    public static TranscriptionFetchResult Transient(TranscriptionErrorKind kind, Exception? ex = null)
		=> new() { Status = TranscriptionResultStatus.TransientError, ErrorKind = kind, ErrorResponse = ex is null ? null : new TranscriptionApiError { Err = true, Errno = -1, Msg = ex.Message } };
}
