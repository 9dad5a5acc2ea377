using Newtonsoft.Json;

using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Features.VisualSummaryModule.Models;

/// <summary>
/// 視覺摘要作業
/// </summary>
public sealed class VisualSummaryJob
{
    /// <summary>
    /// 作業 ID
    /// </summary>
    [JsonProperty("id")] public string Id { get; set; } = Guid.NewGuid().ToString().ToUpper();
    /// <summary>
    /// 作業名稱
    /// </summary>
    [JsonProperty("name")] public string Name { get; set; } = string.Empty;

    /// <summary>
    /// 轉錄逐字稿 UUID（用來查 HistoryItem）
    /// </summary>
    [JsonProperty("transcriptUUID")] public string TranscriptUuid { get; set; } = string.Empty;

    /// <summary>
    /// 摘要內容
    /// </summary>
    [JsonProperty("summary")] public string Summary { get; set; } = string.Empty;

    /// <summary>
    /// Provider 識別值（對應 <see cref="ImageProvider"/> 的 int 值）
    /// </summary>
    [JsonProperty("providerRawValue")]
    public int ProviderRawValue { get; set; } = 1;

    /// <summary>
    /// 模式穩定類型名稱。
    /// </summary>
    [JsonProperty("modeTypeName")]
    public string? ModeTypeName { get; set; }

    /// <summary>
    /// 作業開始時使用的生成語系（ISO-639）。歷史作業可能為 null。
    /// </summary>
    [JsonProperty("languageLocale")]
    public string? LanguageLocale { get; set; }

    /// <summary>執行期 provider（從 ProviderRawValue 解析）。</summary>
    [JsonIgnore]
    public ImageProvider Provider
        => (ImageProvider)ProviderRawValue;

    /// <summary>執行期 mode（從 ModeTypeName 解析）。</summary>
    [JsonIgnore]
    public VisualMode Mode
        => !string.IsNullOrEmpty(ModeTypeName)
            ? VisualModeMappings.TryParsePromptTypeName(ModeTypeName).GetValueOrDefault()
            : default;

    /// <summary>
    /// 圖片解析度（null → Auto）
    /// </summary>
    [JsonProperty("resolutionRawValue")]
    public int? ResolutionRawValue { get; set; } = 0;

    /// <summary>執行期 resolution（從 ResolutionRawValue 解析，null → Auto）</summary>
    [JsonIgnore]
    public ImageResolution Resolution
        => ResolutionRawValue is int raw ? (ImageResolution)raw : ImageResolution.Auto;

    /// <summary>
    /// Pelbenor-api 端 batch job ID
    /// </summary>
    [JsonProperty("jobID")]
    public string? JobId { get; set; }

    /// <summary>
    /// 作業狀態
    /// </summary>
    [JsonProperty("state")]
    [JsonConverter(typeof(IntegerEnumConverter))]
    public VisualSummaryJobState State { get; set; }

    /// <summary>
    /// 建立時間 — 等候清單排序用
    /// </summary>
    [JsonProperty("createdAt")]
    [JsonConverter(typeof(Iso8601UtcDateTimeOffsetConverter))]
    public DateTimeOffset CreatedAt { get; set; } = DateTimeOffset.Now;

    /// <summary>
    /// 失敗時的錯誤訊息（if failed）
    /// </summary>
    [JsonProperty("errorMessage")]
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// 完成時間 — 清理已完成作業用
    /// </summary>
    [JsonProperty("finishedAt")]
    [JsonConverter(typeof(Iso8601UtcDateTimeOffsetConverter))]
    public DateTimeOffset? FinishedAt { get; set; }

    /// <summary>
    /// 預期使用時間 (秒)
    /// </summary>
    [JsonProperty("expectedDurationSeconds")]
    public double ExpectedDurationSeconds { get; set; } = 120;

    /// <summary>
    /// 是否可被取消
    /// </summary>
    [JsonIgnore]
    public bool IsInProgress
        => State is VisualSummaryJobState.Queueing or VisualSummaryJobState.Processing;

    /// <summary>
    /// 是否已結束（成功/失敗）
    /// </summary>
    [JsonIgnore]
    public bool IsEnded
        => State is VisualSummaryJobState.Completed or VisualSummaryJobState.Failed;
}
