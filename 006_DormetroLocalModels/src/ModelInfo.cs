using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dormetro.LocalModels;

/// <summary>
/// 模型的 info 型錄（model info catalog）。
/// 每顆模型一份，存放於 {guid}.json 檔。
/// 以 Json 序列化，欄位名稱為 camelCase。
/// </summary>
public sealed record ModelInfo
{
    /// <summary>
    /// The same options are used by Parse and ToJson, so a catalog written by ToJson reads back
    /// with the same camelCase field names.
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    /// <summary>型錄 schema 版本。</summary>
    public required int SchemaVersion { get; init; }

    public required Guid Guid { get; init; }

    public required string Role { get; init; }

    public required string DisplayName { get; init; }

    public required string Origin { get; init; }

    /// <summary>量化格式；可為 null。</summary>
    public string? Quantization { get; init; }

    public required IReadOnlyList<string> Languages { get; init; }

    /// <summary>型錄發佈日；json 中為 ISO 8601 字串 "yyyy-MM-dd"。</summary>
    public required DateOnly PublishedDate { get; init; }

    /// <summary>
    /// GetModelStatus reports Zip.SizeBytes as both downloaded and total bytes once a model is
    /// available.
    /// </summary>
    public required ModelZipInfo Zip { get; init; }

    public required IReadOnlyList<ModelFileInfo> Files { get; init; }

    /// <summary>由 json 字串反序列化；格式不符時擲 JsonException。</summary>
    public static ModelInfo Parse(string json)
    {
        // Deserialize can return null for the literal json "null", which is turned into a
        // JsonException so callers only ever see one failure type.
        return JsonSerializer.Deserialize<ModelInfo>(json, SerializerOptions)
            ?? throw new JsonException("型錄 json 內容為 null。");
    }

    /// <summary>序列化為 json，欄位名稱為 camelCase、PublishedDate 為 ISO 8601 字串。</summary>
    public string ToJson() => JsonSerializer.Serialize(this, SerializerOptions);
}

/// <summary>型錄所描述那個 zip 檔本身的資訊。</summary>
public sealed record ModelZipInfo
{
    /// <summary>
    /// Size of the whole zip package, not the sum of the unpacked Files sizes.
    /// </summary>
    public required long SizeBytes { get; init; }

    /// <summary>zip 檔完整內容的 MD5 字串。</summary>
    public required string Md5 { get; init; }
}

/// <summary>模型包內單一檔案的資訊。</summary>
public sealed record ModelFileInfo
{
    /// <summary>檔案名稱。</summary>
    public required string Name { get; init; }

    public required long SizeBytes { get; init; }
}
