using Newtonsoft.Json;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;

/// <summary>
/// Serialized with Newtonsoft into the persisted job JSON, so renaming a JsonProperty name breaks
/// reading jobs saved earlier.
/// </summary>
public sealed class FileTranscriptionOption
{
    [JsonProperty("contentType")]
    public string ContentType { get; set; } = "General";

    [JsonProperty("enableSpeakerDiarization")]
    public bool EnableSpeakerDiarization { get; set; }

    [JsonProperty("minSpeakerCount")]
    public int? MinSpeakerCount { get; set; }

    [JsonProperty("maxSpeakerCount")]
    public int? MaxSpeakerCount { get; set; }

    /// <summary>
    /// Never null after construction; an empty array means no locale was set.
    /// </summary>
    [JsonProperty("languageLocales")]
    public string[] Locales { get; set; } = Array.Empty<string>();

    [JsonProperty("enableProfanityFilter")]
    public bool EnableProfanityFilter { get; set; }

    [JsonProperty("wordLevelTimestampsEnabled")]
    public bool WordLevelTimestampsEnabled { get; set; }

    [JsonProperty("wordSetID")]
    public string? WordSetId { get; set; }

    /// <summary>
    /// Stored as the enum's integer, so reordering or renumbering SttEngineType changes the meaning
    /// of saved jobs.
    /// </summary>
    [JsonProperty("sttEngine")]
    [JsonConverter(typeof(Pelbenor.ai.Core.Helpers.IntegerEnumConverter))]
    public SttEngineType Engine { get; set; }
}

/// <summary>
/// A persisted queue entry. State, RetryCount and the timestamps survive restarts through JSON, so
/// new fields need defaults that still read correctly from older files.
/// </summary>
public sealed class FileTranscriptionJob
{
    /// <summary>Unique job identifier, an upper-case GUID.</summary>
    [JsonProperty("id")]
    public string Id { get; set; } = Guid.NewGuid().ToString().ToUpper();

    /// <summary>Cloud ASR API job ID. Empty until upload succeeds. Local/offline batch jobs always leave this <see langword="null"/>.</summary>
	[JsonProperty("jobID")]
	public string? JobId { get; set; }

    /// <summary>Staging file path. Empty until the file is copied to the temp directory.</summary>
    [JsonProperty("audioStagingPath")]
    public string AudioStagingPath { get; set; } = string.Empty;

    /// <summary>
    /// Only the relative staging name is stored; the full path is rebuilt on each read, and an
    /// empty name gives an empty path rather than a directory.
    /// </summary>
    [JsonIgnore]
    public string AudioStagingFullPath =>
        string.IsNullOrEmpty(AudioStagingPath) ? string.Empty :
        Helpers.PathHelper.GetBatchAudioStagingPath(AudioStagingPath);

    /// <summary>Duration of the source media in seconds.</summary>
    [JsonProperty("audioDuration")]
    public double AudioDurationSeconds { get; set; }

    /// <summary>Source file name without extension.</summary>
    [JsonProperty("name")]
    public string Name { get; set; } = string.Empty;

    /// <summary>User-selected locale code, e.g. "en-US".</summary>
    [JsonProperty("locale")]
    public string Locale { get; set; } = string.Empty;

    /// <summary>
    /// Replaced by the deserializer when present; if "option" is missing, a default instance with
    /// Engine at the enum's default is used.
    /// </summary>
    [JsonProperty("option")]
    public FileTranscriptionOption Option { get; set; } = new();

    // Lifecycle — serialized as integer (IntegerEnumConverter).
    [JsonProperty("state")]
    [JsonConverter(typeof(Pelbenor.ai.Core.Helpers.IntegerEnumConverter))]
    public FileTranscriptionJobState State { get; set; }

    /// <summary>
    /// Only meaningful once the job has failed; other states may leave it null.
    /// </summary>
    [JsonProperty("errorMessage")]
    public string? ErrorMessage { get; set; }

    /// <summary>Retry attempts so far.</summary>
    [JsonProperty("retryCount")]
    public int RetryCount { get; set; }

    /// <summary>Time of the last attempt.</summary>
    [JsonProperty("lastAttemptAt")]
    [JsonConverter(typeof(Pelbenor.ai.Core.Helpers.Iso8601UtcDateTimeOffsetConverter))]
    public DateTimeOffset? LastAttemptAt { get; set; }

    /// <summary>
    /// Set from the local clock at construction and overwritten by the stored value on load.
    /// </summary>
    [JsonProperty("createdAt")]
    [JsonConverter(typeof(Pelbenor.ai.Core.Helpers.Iso8601UtcDateTimeOffsetConverter))]
    public DateTimeOffset CreatedAt { get; set; } = DateTimeOffset.Now;

    /// <summary>When the job reached a terminal state.</summary>
    [JsonProperty("finishedAt")]
    [JsonConverter(typeof(Pelbenor.ai.Core.Helpers.Iso8601UtcDateTimeOffsetConverter))]
    public DateTimeOffset? FinishedAt { get; set; }
    /// <summary>Cloud transcript UUID. Null for local jobs.</summary>
    [JsonProperty("transcriptUUID")]
    public string? TranscriptUuid { get; set; }

    /// <summary>Inline transcript JSON populated when the job completes.</summary>
    [JsonProperty("result")]
    public string? ResultJson { get; set; }

    /// <summary>True when <see cref="Option"/>.Engine selects a local engine.</summary>
    [JsonIgnore]
    public bool RunsLocally => Option.Engine != SttEngineType.Azure;

    /// <summary>True while the job has not reached a terminal state.</summary>
    [JsonIgnore]
    public bool IsInProgress => !IsEnded;

    /// <summary>True when the job has reached a terminal state.</summary>
    [JsonIgnore]
    public bool IsEnded => State is FileTranscriptionJobState.Completed or FileTranscriptionJobState.Failed;
}

/// <summary>
/// Exactly one of three shapes: Ok with jobs, QuotaOut with a message and QuotaExhausted set, or
/// Fail with a message.
/// </summary>
public sealed class FileTranscriptionEnqueueResult
{
	/// <summary>
	/// When false, check QuotaExhausted first to tell a quota failure apart from other errors.
	/// </summary>
	public bool Success { get; init; }

	/// <summary>True when the failure was caused by exhausted transcription quota.</summary>
	public bool QuotaExhausted { get; init; }

	public string? ErrorMessage { get; init; }

	/// <summary>
	/// Jobs accepted on <see cref="Success"/>, in enqueue order. Empty on
	/// failure. Never null.
	/// </summary>
	public IReadOnlyList<FileTranscriptionJob> Jobs { get; init; } = Array.Empty<FileTranscriptionJob>();

	/// <summary>
	/// The list passed in is stored as it is, so callers should not change it afterwards.
	/// </summary>
	public static FileTranscriptionEnqueueResult Ok(IReadOnlyList<FileTranscriptionJob> jobs) =>
		new() { Success = true, Jobs = jobs };

	public static FileTranscriptionEnqueueResult QuotaOut(string message) =>
		new() { Success = false, QuotaExhausted = true, ErrorMessage = message };

	public static FileTranscriptionEnqueueResult Fail(string message) =>
		new() { Success = false, ErrorMessage = message };
}
