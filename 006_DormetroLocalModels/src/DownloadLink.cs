namespace Dormetro.LocalModels;

/// <summary>
/// 模型下載連結與有效秒數。
/// </summary>
public sealed record DownloadLink
{
    /// <summary>下載連結。</summary>
    public required string Url { get; init; }

    /// <summary>連結有效秒數。</summary>
    public int ExpiresInSeconds { get; init; }
}
