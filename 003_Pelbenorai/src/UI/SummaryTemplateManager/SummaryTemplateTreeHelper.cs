/*
 * Recursive depth-first walks over a tree of SummaryTemplateItem nodes whose Children list may be
 * null. They test ancestry, find a node's direct parent, gather all leaf templates under a folder
 * and detach a node from wherever it sits. Each walk stops at its first match.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 共用的範本樹狀結構遍歷輔助方法。
/// </summary>
internal static class SummaryTemplateTreeHelper
{
	/// <summary>
	/// 檢查 candidate 是否為 ancestor 的後代。
	/// </summary>
	public static bool IsDescendantOf(SummaryTemplateItem candidate, SummaryTemplateItem ancestor)
	{
		if (ancestor.Children == null)
			return false;

		foreach (SummaryTemplateItem child in ancestor.Children)
		{
			if (child == candidate)
				return true;
			// Only folders are searched deeper; a non-folder is compared but its children are
			// never visited.
			if (child.IsFolder && IsDescendantOf(candidate, child))
				return true;
		}

		return false;
	}

	/// <summary>
	/// 在根清單中搜尋目標項目的直接父節點。
	/// </summary>
	public static SummaryTemplateItem? SearchParent(List<SummaryTemplateItem> siblings, SummaryTemplateItem target)
	{
		foreach (SummaryTemplateItem item in siblings)
		{
			// Unlike the other walks, any item with a Children list is searched, folder or not. A
			// target sitting in the root list itself yields null.
			if (item.Children != null)
			{
				if (item.Children.Contains(target))
					return item;
				SummaryTemplateItem? found = SearchParent(item.Children, target);
				if (found != null)
					return found;
			}
		}
		return null;
	}

	/// <summary>
	/// 遞迴收集資料夾內所有範本（葉節點）。
	/// </summary>
	public static void CollectDescendantTemplates(SummaryTemplateItem folder, List<SummaryTemplateItem> result)
	{
		if (folder.Children == null)
			return;
		foreach (SummaryTemplateItem child in folder.Children)
		{
			if (child.IsFolder)
				CollectDescendantTemplates(child, result);
			else
				result.Add(child);
		}
	}

	/// <summary>
	/// 遞迴從來源項目清單中移除目標項目（含子資料夾內搜尋）。
	/// </summary>
	public static bool RemoveFromTree(List<SummaryTemplateItem> items, SummaryTemplateItem target)
	{
		// Only the first match is removed, from the first list found to contain it, checking the
		// current level before nested folders.
		if (items.Remove(target))
			return true;
		foreach (SummaryTemplateItem item in items)
		{
			if (item.IsFolder && item.Children != null && RemoveFromTree(item.Children, target))
				return true;
		}
		return false;
	}
}
