/*
 * Describes a finished tree drop: the dragged items, the target item, and whether they go before,
 * into or after it. It also flags root drops and cross-application copies.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 拖放完成事件參數。
/// </summary>
internal sealed class TreeDropCompletedEventArgs : EventArgs
{
	public SummaryTemplateItem? TargetItem { get; init; }
	public DropZone Zone { get; init; }
	public bool IsRootDrop { get; init; }
	public List<SummaryTemplateItem> DragItems { get; init; } = [];

	/// <summary>
	/// 標記是否為跨應用程式複製。
	/// </summary>
	public bool IsSystemCopy { get; init; }

	public enum DropZone { Before, Into, After }
}
