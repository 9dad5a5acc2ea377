/*
 * Request to open the visual summary preview for one transcript. It can optionally force a visual
 * mode and an output locale, both null by default.
 */
#nullable enable

using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Messages;

/// <summary>
/// 觸發開啟指定逐字稿的視覺化摘要預覽。
/// </summary>
public sealed class ShowVisualSummaryRequestMessage
{
    /// <summary>
    /// Identifies which transcript to preview.
    /// </summary>
    public string TranscriptUuid { get; }

    /// <summary>強制模式；null 代表依內容自動路由。</summary>
    public VisualMode? Mode { get; }

    /// <summary>視覺化輸出語系；null 代表未指定。</summary>
    public string? Locale { get; }

    public ShowVisualSummaryRequestMessage(string transcriptUuid, VisualMode? mode = null, string? locale = null)
    {
        TranscriptUuid = transcriptUuid;
        Mode = mode;
        Locale = locale;
    }
}
