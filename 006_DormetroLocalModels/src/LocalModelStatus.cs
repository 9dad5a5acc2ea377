/*
 * Immutable snapshot of a local model's phase and byte counts; Percent stays 0 while the total is
 * unknown, and 50 of 200 bytes gives 25.
 */
namespace Dormetro.LocalModels;

// 本機模型下載/狀態的資料模型。`Phase` 沿用本機下載/狀態列舉 ModelPhase。
public sealed record LocalModelStatus
{
    public required ModelPhase Phase { get; init; }
    public required long BytesDownloaded { get; init; }
    // 0 表示總大小尚不可知。
    public required long TotalBytes { get; init; }

    public double Percent => TotalBytes > 0 ? BytesDownloaded * 100.0 / TotalBytes : 0.0;
}
