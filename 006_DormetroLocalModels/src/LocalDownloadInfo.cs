/*
 * Holds the resume state of one model download: its size, MD5, optional ETag and lifecycle phase.
 * The state is stored locally as JSON so a later run can pick up where this one stopped. Parse and
 * ToJson share one set of options, so ToJson output reads back through Parse.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dormetro.LocalModels;

/// <summary>
/// 模型下載的本機續傳狀態。
/// </summary>
/// <remarks>
/// 設計理由：程式要能跨次執行續傳同一個模型，因此將續傳所需資訊序列化保存於本機。
/// </remarks>
public sealed record LocalDownloadInfo
{
    /// <summary>
    /// The enum converter writes Phase as its member name rather than a number, so renaming a
    /// ModelPhase member stops saved files from parsing.
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new JsonStringEnumConverter() }
    };

    /// <summary>模型 UUID。</summary>
    public required Guid Guid { get; init; }

    /// <summary>模型預期總位元組數（檔案大小）。</summary>
    public required long TotalBytes { get; init; }

    /// <summary>模型檔的 MD5。</summary>
    public required string Md5 { get; init; }

    /// <summary>下載來源的 ETag；無法取得時為 null。</summary>
    public string? ETag { get; init; }

    /// <summary>目前生命週期階段。</summary>
    public required ModelPhase Phase { get; init; }

    /// <summary>將 <paramref name="json"/> 反序列化為狀態資訊，內容為 null 時拋出例外。</summary>
    public static LocalDownloadInfo Parse(string json) =>
        JsonSerializer.Deserialize<LocalDownloadInfo>(json, SerializerOptions)
        ?? throw new JsonException("續傳狀態 json 內容為 null。");

    /// <summary>序列化為 JSON（不縮排）。</summary>
    public string ToJson() => JsonSerializer.Serialize(this, SerializerOptions);
}
