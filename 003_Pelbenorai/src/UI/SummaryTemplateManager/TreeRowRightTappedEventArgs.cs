/*
 * Event data for a right-tap on a tree row: the row, its underlying item (which may be null) and
 * the pointer position.
 */
using Pelbenor.ai.Core.Models;
using Windows.Foundation;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 樹狀列右鍵點擊事件參數。
/// </summary>
internal sealed class TreeRowRightTappedEventArgs : EventArgs
{
	public TreeRowRightTappedEventArgs(TemplateTreeRowItem row, Point position)
	{
		Row = row;
		Position = position;
	}

	public TemplateTreeRowItem Row { get; }
	public SummaryTemplateItem? Item => Row.Data;
	public Point Position { get; }
}
