namespace Dormetro.LocalModels;

/// <summary>
/// 追蹤單一模型操作的進度。
/// </summary>
/// <remarks>
/// 設計理由：大型 AI 模型動輒數 GB，慢網路下載與驗證期間使用者需要看得到進度。
/// 這是純資料 snapshot，上層（例如圖形介面）用它渲染進度條。
/// </remarks>
public sealed record DownloadProgress
{
    /// <summary>正在操作的模型 guid。</summary>
    public required Guid Guid { get; init; }

    /// <summary>目前所在的生命週期階段。</summary>
    public required ModelPhase Phase { get; init; }

    /// <summary>已下載的位元組數。</summary>
    public required long BytesDownloaded { get; init; }

    /// <summary>預期總位元組數；未知時為 <c>0</c>，此時 <see cref="Percent"/> 為 <c>0</c>。</summary>
    public required long TotalBytes { get; init; }

    /// <summary>網速（bytes/s）。</summary>
    public double BytesPerSecond { get; init; }

    /// <summary>預估剩餘時間；無法估算時為 <c>null</c>。</summary>
    public TimeSpan? Eta { get; init; }

    /// <summary>進度百分比（0–100），供進度條使用；總大小未知或為 0 時為 <c>0</c>。</summary>
    public double Percent => TotalBytes <= 0 ? 0 : BytesDownloaded * 100.0 / TotalBytes;
}
