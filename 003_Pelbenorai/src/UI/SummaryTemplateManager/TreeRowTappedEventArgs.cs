/*
 * Event data for a left-tap on a tree row: the row, its possibly null underlying item, and whether
 * Ctrl or Shift was held.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 樹狀列左鍵點擊事件參數（含修飾鍵狀態）。
/// </summary>
internal sealed class TreeRowTappedEventArgs : EventArgs
{
	public TreeRowTappedEventArgs(TemplateTreeRowItem row, bool ctrl, bool shift)
	{
		Row = row;
		IsCtrl = ctrl;
		IsShift = shift;
	}

	public TemplateTreeRowItem Row { get; }
	public SummaryTemplateItem? Item => Row.Data;
	public bool IsCtrl { get; }
	public bool IsShift { get; }
}
