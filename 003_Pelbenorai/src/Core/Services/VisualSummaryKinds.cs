namespace Pelbenor.ai.Core.Services;

/// <summary>The image model behind a visual summary; sent to the server as its integer.</summary>
public enum ImageProvider
{
    OpenAI = 0,
    Gemini = 1,
}

/// <summary>The requested image size; Default leaves it to the server.</summary>
public enum ImageResolution
{
    Default = 0,
    Auto = 1,
    K1 = 2,
    K2 = 3,
    K4 = 4,
}

/// <summary>Why a visual summary call failed.</summary>
public enum VisualSummaryErrorKind
{
    /// <summary>The server answered with an error body.</summary>
    ApiError,
    Timeout,
    ConnectionLost,
    NoInternet,
    Other,
}

/// <summary>
/// What a failed batch submit means for the job: None (no classification, retried), Transient
/// (back to the queue) or Fatal (the server refused it; the job fails).
/// </summary>
public enum BatchSubmitError
{
    None,
    Transient,
    Fatal,
}
