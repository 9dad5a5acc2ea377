/*
 * Runs the summary template manager page. It shows a tree with two synthetic root folders:
 * built-in system templates and the user's own templates. User gestures (taps, Ctrl/Shift clicks,
 * arrow keys, right-click menus, drag-and-drop, toolbar buttons) are turned into ViewModel calls.
 * After each change the user rows are rebuilt and a row is reselected. A single selection lives in
 * ViewModel.SelectedItem, while multi-selection state (_multiSelectedItems, an anchor and a Shift
 * cursor) is kept only in this page. Plain clicks may first pass through an unsaved-changes
 * dialog. The ViewModel must finish InitializeAsync before the tree is built.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.UserControls;
using Windows.Storage.Pickers;
using Windows.System;
using WinRT.Interop;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 摘要範本管理頁面。
/// </summary>
public sealed partial class SummaryTemplateManagerPage : BaseWindowPage
{
	/// <summary>
	/// Created before InitializeComponent so that it already exists when the XAML is initialized.
	/// </summary>
	internal SummaryTemplateManagerViewModel ViewModel { get; }

	private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
	/// <summary>
	/// Raised only by CloseButton_Click; the page itself does nothing else on close.
	/// </summary>
	public event RoutedEventHandler ExitEvent;
	/// <summary>
	/// The two root rows are not part of SystemTemplates or MyTemplates and are recognised only by
	/// these ids. Every filter that must exclude roots (multi-select flags, toggling, deleting)
	/// compares Id against them.
	/// </summary>
	private const string SystemRootId = "__system_root__";
	private const string UserRootId = "__user_root__";
	/// <summary>
	/// While true, RowTapped ignores taps, so a second tap during the awaited dialog cannot start
	/// another selection change.
	/// </summary>
	private bool _isShowingUnsavedChangesDialog;
	/// <summary>
	/// Written by ExecuteUnsavedChangesActionAsync and read right after it returns, so RowTapped
	/// can abort switching when saving did not succeed.
	/// </summary>
	private bool _unsavedChangesActionFailed;
	/// <summary>
	/// Holds the multi-selection. The tap, Shift-arrow and Escape paths empty it whenever only one
	/// item would remain, so one selected item is tracked through ViewModel.SelectedItem instead.
	/// </summary>
	private readonly System.Collections.Generic.HashSet<SummaryTemplateItem> _multiSelectedItems = new();
	/// <summary>
	/// Fixed end of Shift ranges; set by Ctrl-clicks, plain clicks, creation, drops and post-delete
	/// selection.
	/// </summary>
	private SummaryTemplateItem _multiSelectAnchor;
	/// <summary>
	/// Moving end of a Shift+Up/Down range; reset to null by Ctrl-clicks, plain clicks and when a
	/// range collapses to one item.
	/// </summary>
	private SummaryTemplateItem _shiftArrowCursor;
	/// <summary>
	/// Replaced on every language change, so code matches roots by Id rather than by instance.
	/// </summary>
	private SummaryTemplateItem _systemRootItem;
	private SummaryTemplateItem _userRootItem;

	public SummaryTemplateManagerPage()
	{
		ViewModel = new SummaryTemplateManagerViewModel();
		InitializeComponent();
		TemplateTreeControl.RowTapped += TemplateTreeControl_RowTapped;
		TemplateTreeControl.RowRightTapped += TemplateTreeControl_RowRightTapped;
		TemplateTreeControl.TreeDropCompleted += TemplateTreeControl_DropCompleted;
		Loaded += OnLoaded;
		ViewModel.UserItemSaved += OnUserItemSaved;
		// The default messenger holds this page as a weak recipient; each UI language change
		// rebuilds every row so the root titles are re-read from the language helper.
		WeakReferenceMessenger.Default.Register<Pelbenor.ai.Core.Messages.UiLanguageChangedMessage>(this, (r, m) =>
		{
			RebuildTreeViewForLanguageChange();
		});
	}

	/// <summary>
	/// Unsubscribes first so a later Loaded does not re-run initialization. The order matters:
	/// BuildTemplateTreeView reads SystemTemplates and MyTemplates, which are only filled once
	/// InitializeAsync has completed.
	/// </summary>
	private async void OnLoaded(object sender, RoutedEventArgs e)
	{
		Loaded -= OnLoaded;
		await ViewModel.InitializeAsync();
		BuildTemplateTreeView();
		SelectSystemRootNode();
	}

	private void OnUserItemSaved(object sender, EventArgs e)
	{
		// 僅觸發選取列的局部刷新,不重建整棵樹。
		if (ViewModel.SelectedItem != null)
		{
			TemplateTreeControl.RefreshRowTitle(ViewModel.SelectedItem);
		}
	}

	/// <summary>
	/// Both roots are folders with IsSysBuiltIn false, so the system root would pass built-in
	/// checks as a user item. That is why callers test the root ids before testing IsSysBuiltIn.
	/// </summary>
	private void BuildTemplateTreeView()
	{
		_systemRootItem = new SummaryTemplateItem
		{
			Id = SystemRootId,
			Type = "folder",
			IsSysBuiltIn = false,
			Title = ViewModel.MyLanguageHelper.System_Templates_
		};
		_userRootItem = new SummaryTemplateItem
		{
			Id = UserRootId,
			Type = "folder",
			IsSysBuiltIn = false,
			Title = ViewModel.MyLanguageHelper.My_Templates_
		};
		TemplateTreeControl.Initialize(_systemRootItem, ViewModel.SystemTemplates, _userRootItem, ViewModel.MyTemplates);
	}

	/// <summary>
	/// Only user rows are rebuilt; the system subtree is untouched. A non-empty multi-selection is
	/// applied again after the rebuild.
	/// </summary>
	private void RebuildUserTemplatesNodes()
	{
		TemplateTreeControl.RebuildUserRows(ViewModel.MyTemplates);
		if (_multiSelectedItems.Count > 0)
		{
			TemplateTreeControl.SetMultiSelection(_multiSelectedItems);
		}
	}

	/// <summary>
	/// New root items are needed because their titles come from the language helper at creation
	/// time. The previous single selection and any multi-selection are highlighted again after
	/// RebuildAllRows.
	/// </summary>
	private void RebuildTreeViewForLanguageChange()
	{
		var currentSelectedItem = ViewModel.SelectedItem;

		_systemRootItem = new SummaryTemplateItem
		{
			Id = SystemRootId,
			Type = "folder",
			IsSysBuiltIn = false,
			Title = ViewModel.MyLanguageHelper.System_Templates_
		};
		_userRootItem = new SummaryTemplateItem
		{
			Id = UserRootId,
			Type = "folder",
			IsSysBuiltIn = false,
			Title = ViewModel.MyLanguageHelper.My_Templates_
		};
		TemplateTreeControl.RebuildAllRows(_systemRootItem, ViewModel.SystemTemplates, _userRootItem, ViewModel.MyTemplates);

		if (currentSelectedItem != null)
			TemplateTreeControl.SetSingleSelection(currentSelectedItem);

		if (_multiSelectedItems.Count > 0)
			TemplateTreeControl.SetMultiSelection(_multiSelectedItems);
	}

	/// <summary>
	/// Highlights the row, switches the ViewModel to the system-root state, then assigns
	/// SelectedItem, in the same order HandleTreeItemSelectedAsync uses for roots.
	/// </summary>
	private void SelectSystemRootNode()
	{
		// 程式結構化選取前先清掉多選快取,與 RowTapped「單選分支」語意一致。
		_multiSelectedItems.Clear();
		if (_systemRootItem != null)
		{
			TemplateTreeControl.SetSingleSelection(_systemRootItem);
		}
		ViewModel.SelectSystemRoot();
		ViewModel.SelectedItem = _systemRootItem;
	}

	/// <summary>
	/// Used as the fallback selection when a delete leaves nothing else to select.
	/// </summary>
	private void SelectUserRootNode()
	{
		// [修改] 理由同 SelectSystemRootNode。
		_multiSelectedItems.Clear();
		if (_userRootItem != null)
		{
			TemplateTreeControl.SetSingleSelection(_userRootItem);
		}
		ViewModel.SelectUserRoot();
		ViewModel.SelectedItem = _userRootItem;
	}

	/// <summary>
	/// Ctrl alone toggles an item, Shift alone selects a range, and any other combination
	/// (including Ctrl+Shift) acts as a plain click. Only the plain-click branch checks for unsaved
	/// changes. Example: with A selected, Ctrl-clicking B seeds the set with A and adds B, giving
	/// {A,B}. Ctrl-clicking A again leaves {B}, which collapses back to a single selection of B
	/// that is then loaded.
	/// </summary>
	private async void TemplateTreeControl_RowTapped(object sender, TreeRowTappedEventArgs e)
	{
		if (_isShowingUnsavedChangesDialog) return;

		var targetItem = e.Item;
		var isCtrl = e.IsCtrl;
		var isShift = e.IsShift;

		if (isCtrl && !isShift)
		{
			_shiftArrowCursor = null;
			// Seeding with the current single item makes the first Ctrl-click form a pair instead
			// of replacing the selection.
			if (_multiSelectedItems.Count == 0 && ViewModel.SelectedItem != null)
				_multiSelectedItems.Add(ViewModel.SelectedItem);

			if (_multiSelectedItems.Remove(targetItem))
			{
				// 取消選取
			}
			else
			{
				_multiSelectedItems.Add(targetItem);
			}

			// The anchor moves to the tapped row even when that row was just deselected.
			_multiSelectAnchor = targetItem;
			TemplateTreeControl.SetMultiSelection(_multiSelectedItems);

			if (_multiSelectedItems.Count == 1)
			{
				var single = _multiSelectedItems.First();
				_multiSelectedItems.Clear();
				_multiSelectAnchor = single;
				TemplateTreeControl.SetSingleSelection(single);
				await HandleTreeItemSelectedAsync(single);
			}
			else if (_multiSelectedItems.Count == 0)
			{
				TemplateTreeControl.ClearSelection();
				ViewModel.ClearSelectionPublic();
			}
			else
			{
				// Passes the count, whether any item is a real user item (not a root and not
				// built-in), and whether any item is built-in.
				ViewModel.SelectMultiple(_multiSelectedItems.Count,
					_multiSelectedItems.Any(i => i.Id != SystemRootId && i.Id != UserRootId && !(i.IsSysBuiltIn ?? false)),
					_multiSelectedItems.Any(i => i.IsSysBuiltIn ?? false));
			}
			return;
		}

		// The range runs from the anchor (or the current item) to the tapped row. Example: visible
		// rows [root, A, B, C] with anchor A; Shift-clicking C selects {A, B, C}.
		if (isShift && !isCtrl)
		{
			var from = _multiSelectAnchor ?? ViewModel.SelectedItem;
			_multiSelectedItems.Clear();
			// With no start point, or when tapping the start itself, only the target is selected,
			// and the set then collapses to a single selection below.
			if (from != null && from != targetItem)
				SelectRangeItems(from, targetItem);
			else
				_multiSelectedItems.Add(targetItem);

			_shiftArrowCursor = targetItem;
			TemplateTreeControl.SetMultiSelection(_multiSelectedItems);

			if (_multiSelectedItems.Count == 1)
			{
				var single = _multiSelectedItems.First();
				_multiSelectedItems.Clear();
				_shiftArrowCursor = null;
				TemplateTreeControl.SetSingleSelection(single);
				await HandleTreeItemSelectedAsync(single);
			}
			else
			{
				ViewModel.SelectMultiple(_multiSelectedItems.Count,
					_multiSelectedItems.Any(i => i.Id != SystemRootId && i.Id != UserRootId && !(i.IsSysBuiltIn ?? false)),
					_multiSelectedItems.Any(i => i.IsSysBuiltIn ?? false));
			}
			return;
		}

		// 單純點選
		var hadMultiSelection = _multiSelectedItems.Count > 0;
		_multiSelectedItems.Clear();
		_multiSelectAnchor = targetItem;
		_shiftArrowCursor = null;

		// 點選當前已選的節點且原本無多選時直接返回,避免重入選取流程覆寫編輯區。
		if (targetItem == ViewModel.SelectedItem)
		{
			// Re-highlights the current item. If a multi-selection was just dropped, the method
			// continues so the ViewModel reloads the item and leaves its multi state.
			TemplateTreeControl.SetSingleSelection(targetItem);
			if (!hadMultiSelection)
				return;
		}

		TemplateTreeControl.SetSingleSelection(targetItem);

		if (ShouldPromptUnsavedChanges())
		{
			// The tree already shows the target, so it is pointed back at the item being edited
			// while the dialog is open. If the user cancels, tree and editor still agree.
			if (ViewModel.SelectedItem != null)
				TemplateTreeControl.SetSingleSelection(ViewModel.SelectedItem);

			_isShowingUnsavedChangesDialog = true;
			var action = await ShowUnsavedChangesDialogAsync();
			_isShowingUnsavedChangesDialog = false;

			if (action == UnsavedChangesAction.Cancel)
			{
				return;
			}
			// After a failed save the selection stays on the edited item; otherwise the target is
			// highlighted again and loaded.
			await ExecuteUnsavedChangesActionAsync(action);
			if (_unsavedChangesActionFailed)
				return;
			TemplateTreeControl.SetSingleSelection(targetItem);
		}

		await HandleTreeItemSelectedAsync(targetItem);
	}

	/// <summary>
	/// The root ids are checked first because both roots are folders with IsSysBuiltIn false and
	/// would otherwise be routed to SelectUserFolder. Next, built-in items split into system folder
	/// or system template, and everything else into user folder or user template.
	/// </summary>
	private async Task HandleTreeItemSelectedAsync(SummaryTemplateItem item)
	{
		// [修改] 自訂樹節點選取處理:依節點所屬樹(系統/使用者)分派至對應狀態切換
		if (item.Id == SystemRootId)
		{
			ViewModel.SelectSystemRoot();
			ViewModel.SelectedItem = item;
			return;
		}
		if (item.Id == UserRootId)
		{
			ViewModel.SelectUserRoot();
			ViewModel.SelectedItem = item;
			return;
		}
		if (item.IsSysBuiltIn ?? false)
		{
			if (item.IsFolder)
			{
				ViewModel.SelectSystemFolder(item);
			}
			else
			{
				await ViewModel.SelectSystemTemplateAsync(item);
			}
			return;
		}
		if (item.IsFolder)
		{
			ViewModel.SelectUserFolder(item);
		}
		else
		{
			await ViewModel.SelectUserTemplateAsync(item);
		}
	}

	/// <summary>
	/// Up and Down are taken as range extensions on the key alone; no modifier is checked here, and
	/// the event is marked handled.
	/// </summary>
	private async void TemplateTreeControl_KeyDown(object sender, KeyRoutedEventArgs e)
	{
		// Up/Down 範圍選取(依可見列重新計算,對齊 RowTapped Shift 分支的語意)
		if (e.Key == VirtualKey.Up || e.Key == VirtualKey.Down)
		{
			e.Handled = true;
			await HandleShiftArrowAsync(e.Key == VirtualKey.Up);
			return;
		}

		// [修改] Task 4.3:Escape 回退到單選狀態 + reload target
		if (e.Key == VirtualKey.Escape && _multiSelectedItems.Count > 0)
		{
			var anchor = _multiSelectAnchor;
			_multiSelectedItems.Clear();
			_shiftArrowCursor = null;
			TemplateTreeControl.ClearSelection();
			if (anchor != null)
			{
				TemplateTreeControl.SetSingleSelection(anchor);
				// [修改] W4:Escape keyboard 路徑(non-tap 路徑,有意保留 reload)
				await HandleTreeItemSelectedAsync(anchor);
			}
			e.Handled = true;
			return;
		}

		// 快捷鍵刪除(使用者樹 only)
		if (e.Key == VirtualKey.Delete && !ViewModel.HasSelectedSystemRootItem)
		{
			if (_multiSelectedItems.Count > 1)
			{
				await DeleteMultiSelectedUserTemplatesAsync(_multiSelectedItems.ToList());
			}
			else
			{
				await DeleteSelectedUserTemplateAsync();
			}
		}
	}

	/// <summary>
	/// The range is recomputed from visible rows each time. Example: rows [S, U, X, Y, Z] with
	/// anchor X. Down moves the cursor to Y and selects {X,Y}; Down again gives {X,Y,Z}. Two Ups
	/// return the cursor to X, so the set is {X}, which collapses to a single selection and clears
	/// the cursor.
	/// </summary>
	private async Task HandleShiftArrowAsync(bool moveUp)
	{
		// [修改] Task 4.3:依可見列重新計算範圍選取
		var visibleRows = TemplateTreeControl.GetVisibleRows();
		var visibleItems = visibleRows.Select(r => r.Data).ToList();
		if (visibleItems.Count == 0) return;

		// 實心節點從 _shiftArrowCursor(fallback _multiSelectAnchor / SelectedItem)取起點
		var cursor = _shiftArrowCursor ?? _multiSelectAnchor ?? ViewModel.SelectedItem;
		if (cursor == null) return;

		var currentIndex = visibleItems.IndexOf(cursor);
		// A start item that is not visible, for example inside a collapsed folder, stops the move.
		if (currentIndex < 0) return;

		var nextIndex = moveUp ? currentIndex - 1 : currentIndex + 1;
		// Nothing happens at the first or last visible row.
		if (nextIndex < 0 || nextIndex >= visibleItems.Count) return;

		var newCursor = visibleItems[nextIndex];
		_shiftArrowCursor = newCursor;

		// Without an anchor, the current item (or the start row) becomes the fixed end, so the
		// first press selects two rows.
		if (_multiSelectAnchor == null)
			_multiSelectAnchor = ViewModel.SelectedItem ?? cursor;

		_multiSelectedItems.Clear();
		var anchor = _multiSelectAnchor;
		if (anchor == newCursor)
			_multiSelectedItems.Add(newCursor);
		else
			SelectRangeItems(anchor, newCursor);

		TemplateTreeControl.SetMultiSelection(_multiSelectedItems);

		if (_multiSelectedItems.Count == 1)
		{
			// 退化為單選,單選取得實心節點後清掉多選快取,以免後續 Shift+Arrow 再觸發範圍重算
			var single = _multiSelectedItems.First();
			_multiSelectedItems.Clear();
			_shiftArrowCursor = null;
			TemplateTreeControl.SetSingleSelection(single);
			await HandleTreeItemSelectedAsync(single);
		}
		else
		{
			ViewModel.SelectMultiple(_multiSelectedItems.Count,
				_multiSelectedItems.Any(i => i.Id != SystemRootId && i.Id != UserRootId && !(i.IsSysBuiltIn ?? false)),
				_multiSelectedItems.Any(i => i.IsSysBuiltIn ?? false));
		}

		// Keeps the moving end visible as the range grows past the viewport.
		TemplateTreeControl.ScrollItemIntoView(newCursor);
	}

	/// <summary>
	/// The system root gets no menu. Right-clicking a member of a multi-selection builds a batch
	/// menu; any other row first becomes the single selection and gets a menu based on its kind.
	/// </summary>
	private async void TemplateTreeControl_RowRightTapped(object sender, TreeRowRightTappedEventArgs e)
	{
		// [修改] 自訂樹右鍵:系統根節點無選單
		var item = e.Item;
		if (item.Id == SystemRootId) return;

		var menu = new MenuFlyout();

		if (_multiSelectedItems.Count > 1 && _multiSelectedItems.Contains(item))
		{
			// [修改] 多選右鍵:排除系統根/使用者根,若所有目標一致停用/啟用
			if (item.Id == UserRootId) return;
			// Snapshots are taken when the menu opens, so the Click handlers act on those items
			// even if the live selection changes afterwards.
			var items = _multiSelectedItems.ToList();
			var toggleableItems = items.Where(i => i.Id != SystemRootId && i.Id != UserRootId).ToList();
			// "Enable" is offered only if every toggleable item is disabled. Example: two disabled
			// items and one enabled item give the "Disable" label.
			var allDisabled = toggleableItems.Count > 0 && toggleableItems.All(i => i.IsDisabled ?? false);
			var toggleLabel = allDisabled
				? ViewModel.MyLanguageHelper.Template_manager_tree_right_click_enable_
				: ViewModel.MyLanguageHelper.Template_manager_tree_right_click_disable_;
			var toggleItem = new MenuFlyoutItem { Text = toggleLabel };
			toggleItem.Click += async (s, args) =>
			{
				if (toggleableItems.Count == 0) return;
				await ViewModel.BatchToggleItemDisabledAsync(toggleableItems);
				TemplateTreeControl.SetMultiSelection(_multiSelectedItems); // 重繪文字
			};
			menu.Items.Add(toggleItem);

			// Batch delete is offered only when no root and no built-in item is in the selection.
			var canDeleteAll = items.All(i => !(i.IsSysBuiltIn ?? false) && i.Id != UserRootId && i.Id != SystemRootId);
			if (canDeleteAll)
			{
				menu.Items.Add(new MenuFlyoutSeparator());
				var deleteItem = new MenuFlyoutItem { Text = ViewModel.MyLanguageHelper.Delete_ };
				deleteItem.Click += async (s, args) =>
				{
					await DeleteMultiSelectedUserTemplatesAsync(items);
				};
				menu.Items.Add(deleteItem);
			}

			menu.ShowAt(TemplateTreeControl, e.Position);
			return;
		}

		// Selecting and loading the item before the menu is built means the Delete and Add
		// handlers, which read ViewModel.SelectedItem or the selected folder, act on this row.
		_multiSelectedItems.Clear();
		TemplateTreeControl.SetSingleSelection(item);

		await HandleTreeItemSelectedAsync(item);

		var isSystemTemplate = item.IsSysBuiltIn ?? false;

		// The user root offers only the Add submenu.
		if (item.Id == UserRootId)
		{
			menu.Items.Add(CreateAddContextSubMenu());
			menu.ShowAt(TemplateTreeControl, e.Position);
			return;
		}

		// User folders get Add and Delete; user templates get Delete; built-in items get only the
		// enable/disable toggle.
		if (!isSystemTemplate)
		{
			if (item.IsFolder)
			{
				menu.Items.Add(CreateAddContextSubMenu());
				menu.Items.Add(new MenuFlyoutSeparator());
			}

			var deleteItem = new MenuFlyoutItem { Text = ViewModel.MyLanguageHelper.Delete_ };
			deleteItem.Click += async (s, args) => { await DeleteSelectedUserTemplateAsync(); };
			menu.Items.Add(deleteItem);

			menu.Items.Add(new MenuFlyoutSeparator());
		}

		var disableItem = new MenuFlyoutItem
		{
			Text = item.IsDisabled == true
				? ViewModel.MyLanguageHelper.Template_manager_tree_right_click_enable_
				: ViewModel.MyLanguageHelper.Template_manager_tree_right_click_disable_
		};
		disableItem.Click += async (s, args) => { await ViewModel.ToggleItemDisabledAsync(item, isSystemTemplate); };
		menu.Items.Add(disableItem);

		menu.ShowAt(TemplateTreeControl, e.Position);
	}

	private void ViewModeSegmented_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (sender is Segmented segmented)
		{
			// Segment index 0 is Markdown mode; any other index turns it off.
			ViewModel.IsMarkdownMode = segmented.SelectedIndex == 0;
		}
	}

	private void CloseButton_Click(object sender, RoutedEventArgs e)
	{
		ExitEvent?.Invoke(this, e);
	}

	/// <summary>
	/// Adds to the set without clearing it, so callers clear it first. If either end is not among
	/// the visible rows, only the target is added.
	/// </summary>
	private void SelectRangeItems(SummaryTemplateItem from, SummaryTemplateItem to)
	{
		var items = TemplateTreeControl.GetVisibleRows().Select(r => r.Data).ToList();
		var fromIndex = items.IndexOf(from);
		var toIndex = items.IndexOf(to);
		if (fromIndex < 0 || toIndex < 0)
		{
			_multiSelectedItems.Add(to);
			return;
		}
		var start = Math.Min(fromIndex, toIndex);
		var end = Math.Max(fromIndex, toIndex);
		for (var i = start; i <= end; i++)
		{
			_multiSelectedItems.Add(items[i]);
		}
	}

	// 右鍵「新增」子選單工廠
	private MenuFlyoutSubItem CreateAddContextSubMenu()
	{
		// Every menu open builds fresh items. Their handlers call GetTargetUserFolder, so the
		// target folder depends on the selection at click time.
		var addSubItem = new MenuFlyoutSubItem { Text = ViewModel.MyLanguageHelper.Add_ };

		var addFolderItem = new MenuFlyoutItem { Text = ViewModel.MyLanguageHelper.Folder_ };
		addFolderItem.Click += AddFolder_Click;
		var addTemplateItem = new MenuFlyoutItem { Text = ViewModel.MyLanguageHelper.Default_Template_ };
		addTemplateItem.Click += AddDefaultTemplate_Click;
		var createTemplateFromTextFileItem = new MenuFlyoutItem { Text = ViewModel.MyLanguageHelper.Create_Template_from_Summary_File_ };
		createTemplateFromTextFileItem.Click += CreateNewTemplateFromImportFile_Click;
		var createTemplateFromPasteItem = new MenuFlyoutItem { Text = ViewModel.MyLanguageHelper.Create_Template_from_Existing_Summary_ };
		createTemplateFromPasteItem.Click += CreateNewTemplateFromPaste_Click;

		addSubItem.Items.Add(addFolderItem);
		addSubItem.Items.Add(addTemplateItem);
		addSubItem.Items.Add(new MenuFlyoutSeparator());
		addSubItem.Items.Add(createTemplateFromTextFileItem);
		addSubItem.Items.Add(createTemplateFromPasteItem);

		return addSubItem;
	}

	/// <summary>
	/// Finds the target parent, the reference sibling and the side. A null parent and sibling means
	/// "append at the top level of My Templates". This applies to root drops, drops with no target,
	/// and drops on the user root.
	/// </summary>
	private async void TemplateTreeControl_DropCompleted(object sender, TreeDropCompletedEventArgs e)
	{
		var dragItems = e.DragItems;
		if (dragItems.Count == 0) return;

		// 解析目標父節點與參考兄弟節點
		SummaryTemplateItem targetParent;
		SummaryTemplateItem targetSibling;
		bool insertBefore;

		if (e.IsRootDrop || e.TargetItem == null || e.TargetItem.Id == UserRootId)
		{
			targetParent = null;
			targetSibling = null;
			insertBefore = false;
		}
		else
		{
			var resolved = e.TargetItem;

			switch (e.Zone)
			{
				case TreeDropCompletedEventArgs.DropZone.Into:
					targetParent = resolved;
					targetSibling = null;
					insertBefore = false;
					break;
				case TreeDropCompletedEventArgs.DropZone.Before:
				case TreeDropCompletedEventArgs.DropZone.After:
					// A null parent from SearchParent means the sibling lies at the top level of
					// MyTemplates.
					targetParent = SummaryTemplateTreeHelper.SearchParent(ViewModel.MyTemplates, resolved);
					targetSibling = resolved;
					insertBefore = e.Zone == TreeDropCompletedEventArgs.DropZone.Before;
					break;
				default:
					return;
			}
		}

		SummaryTemplateItem firstMovedItem = null;

		// 整段 loop 包在 ViewModel batch 內;系統範本以 CopySystemTemplateAtPositionAsync 落位
		ViewModel.BeginBatchOperation();
		try
		{
			foreach (var dragItem in dragItems)
			{
				// Built-in items are copied into the user tree, not moved. The copy is what counts
				// as the first result and as the next After anchor.
				if (dragItem.IsSysBuiltIn ?? false)
				{
					// 系統範本 / 系統摘要 Copy 至使用者區特定位置,走 insertion API 立即落位
					var newItem = await ViewModel.CopySystemTemplateAtPositionAsync(dragItem, targetParent, targetSibling, insertBefore);
					if (firstMovedItem == null) firstMovedItem = newItem;
					if (targetSibling != null && !insertBefore)
					{
						// Example: dropping [P, Q] after S inserts P after S, then Q after P,
						// giving S, P, Q. With Before the sibling stays S, so P and Q both land
						// before S, giving P, Q, S. Either way the dragged order is kept.
						targetSibling = newItem; // After 連續多項:把新項當作下一個 After 的錨點
					}
					continue;
				}

				// An item dropped onto or beside itself is skipped.
				if (dragItem == targetParent || dragItem == targetSibling) continue;

				// 防止移入自身後代
				if (dragItem.IsFolder && targetParent != null &&
					SummaryTemplateTreeHelper.IsDescendantOf(targetParent, dragItem))
				{
					continue;
				}

				await ViewModel.MoveUserTemplateAsync(dragItem, targetParent, targetSibling, insertBefore);
				if (firstMovedItem == null) firstMovedItem = dragItem;

				if (targetSibling != null && !insertBefore)
				{
					targetSibling = dragItem;
				}
			}
		}
		finally
		{
			await ViewModel.EndBatchOperationAsync();
		}

		// A drop of several items ends with no selection before the first moved item is selected
		// alone.
		if (dragItems.Count > 1)
		{
			_multiSelectedItems.Clear();
			TemplateTreeControl.ClearSelection();
		}

		// Rows are rebuilt before any folder is expanded, so expansion applies to the new rows.
		RebuildUserTemplatesNodes();

		if (_userRootItem != null)
		{
			TemplateTreeControl.EnsureExpanded(_userRootItem);
		}
		if (e.Zone == TreeDropCompletedEventArgs.DropZone.Into && e.TargetItem != null)
		{
			TemplateTreeControl.EnsureExpanded(e.TargetItem);
		}
		else if (targetParent != null)
		{
			TemplateTreeControl.EnsureExpanded(targetParent);
		}

		// The first moved or copied item is selected and loaded; later ones only move.
		if (firstMovedItem != null)
		{
			_multiSelectAnchor = firstMovedItem;
			TemplateTreeControl.SetSingleSelection(firstMovedItem);
			await HandleTreeItemSelectedAsync(firstMovedItem);
		}
	}

	/// <summary>
	/// Pending changes count only while a system template, user template or user folder is being
	/// edited; root and system-folder states never prompt.
	/// </summary>
	private bool ShouldPromptUnsavedChanges()
	{
		// 未儲存檢查:僅在可編輯的選取狀態下提示
		return ViewModel.HasTemplatePendingChanges
			&& ViewModel.SelectionState is TemplateSelectionState.SystemTemplate
				or TemplateSelectionState.UserTemplate
				or TemplateSelectionState.UserFolder;
	}

	private enum UnsavedChangesAction { Save, DontSave, Cancel }

	/// <summary>
	/// A dialog that throws, or any result other than Save or DontSave, maps to Cancel, so
	/// RowTapped keeps the current selection.
	/// </summary>
	private async Task<UnsavedChangesAction> ShowUnsavedChangesDialogAsync()
	{
		try
		{
			var dialog = new UnsavedChangesDialog
			{
				XamlRoot = XamlRoot,
				RequestedTheme = CurrentTheme // [新增] 跟隨主視窗 Theme
			};

			await dialog.ShowAsync().AsTask();

			return dialog.Result switch
			{
				UnsavedChangesDialog.UnsavedChangesResult.Save => UnsavedChangesAction.Save,
				UnsavedChangesDialog.UnsavedChangesResult.DontSave => UnsavedChangesAction.DontSave,
				_ => UnsavedChangesAction.Cancel
			};
		}
		catch (Exception ex)
		{
			Logger.Error(ex, $"顯示未儲存變更對話框時發生錯誤");
			return UnsavedChangesAction.Cancel;
		}
	}

	/// <summary>
	/// Resets the failure flag for each call. Save on a system template copies it into My Templates
	/// instead of saving it in place, and that path never sets the flag. For user items, changes
	/// still pending after SaveCommand mark the save as failed. DontSave runs CancelCommand to
	/// discard the edits.
	/// </summary>
	private async Task ExecuteUnsavedChangesActionAsync(UnsavedChangesAction action)
	{
		_unsavedChangesActionFailed = false;
		try
		{
			if (action == UnsavedChangesAction.Save)
			{
				// 系統範本 / 系統摘要:另存為使用者模板
				if (ViewModel.SelectionState == TemplateSelectionState.SystemTemplate)
				{
					await ViewModel.CopySystemTemplateToMyTemplatesAsync(ViewModel.TemplateName, ViewModel.EditorContent);
					RebuildUserTemplatesNodes();
					if (_userRootItem != null)
						TemplateTreeControl.EnsureExpanded(_userRootItem);
					return;
				}
				await ViewModel.SaveCommand.ExecuteAsync(null);
				// SaveAsync logs its own failures and leaves the changes pending.
				_unsavedChangesActionFailed = ViewModel.HasTemplatePendingChanges;
			}
			else
				ViewModel.CancelCommand.Execute(null);
		}
		catch (Exception ex)
		{
			Logger.Error(ex, "執行未儲存變更決策時發生錯誤");
			_unsavedChangesActionFailed = true;
		}
	}

	// [修改] Task 1.3:系統範本儲存功能,點擊後彈出確認再呼叫 ViewModel
	private async void SaveSystemTemplate_Click(object sender, RoutedEventArgs e)
	{
		var confirmed = await ShowSaveToMyTemplatesDialogAsync();
		if (!confirmed) return;

		var newItem = await ViewModel.CopySystemTemplateToMyTemplatesAsync(ViewModel.TemplateName, ViewModel.EditorContent);

		RebuildUserTemplatesNodes();
		if (_userRootItem != null)
			TemplateTreeControl.EnsureExpanded(_userRootItem);
		_multiSelectAnchor = newItem;
		TemplateTreeControl.SetSingleSelection(newItem);
		// 選取新範本以更新右側編輯區
		await ViewModel.SelectUserTemplateAsync(newItem);
	}

	// 系統範本另存為使用者範本的確認對話框
	private async Task<bool> ShowSaveToMyTemplatesDialogAsync()
	{
		try
		{
			var dialog = new MessageComfirmationDialog
			{
				RequestedTheme = CurrentTheme // [新增] 跟隨主視窗 Theme
			};
			dialog.XamlRoot = XamlRoot;
			dialog.SetMessage(
				() => (
					ViewModel.MyLanguageHelper.Save_to_My_Templates_,
					ViewModel.MyLanguageHelper.This_default_system_template_will_be_saved_as_a_new_template_in_
				)
			);
			dialog.SetButtonName(() => (ViewModel.MyLanguageHelper.Save_, ViewModel.MyLanguageHelper.Cancel_));
			await dialog.ShowAsync();
			return dialog.IsOK;
		}
		catch (Exception ex)
		{
			Logger.Error(ex, "顯示儲存系統範本確認對話框時發生錯誤");
			return false;
		}
	}

	// 刪除確認對話框
	private async Task<bool> ShowConfirmDeleteDialogAsync(bool hasFolder = false)
	{
		try
		{
			var dialog = new MessageComfirmationDialog
			{
				RequestedTheme = CurrentTheme // [新增] 跟隨主視窗 Theme
			};
			dialog.XamlRoot = XamlRoot;
			dialog.SetMessage(
				() => (
					ViewModel.MyLanguageHelper.Delete_selected_items_,
					hasFolder
						? ViewModel.MyLanguageHelper.All_templates_and_subfolders_in_the_selected_folder_will_also_be_
						: ViewModel.MyLanguageHelper.Are_you_sure_you_want_to_delete_the_selected_items__This_action_
				)
			);
			dialog.SetButtonName(() => (ViewModel.MyLanguageHelper.Delete_, ViewModel.MyLanguageHelper.Cancel_));
			await dialog.ShowAsync();
			return dialog.IsOK;
		}
		catch (Exception ex)
		{
			Logger.Error(ex, "顯示刪除確認對話框時發生錯誤");
			return false;
		}
	}

	// 統一解析「目前選取 → 新增/匯入目標資料夾」邏輯
	private SummaryTemplateItem GetTargetUserFolder()
	{
		var selectedItem = ViewModel.SelectedItem;
		if (selectedItem == null) return null;
		if (!(selectedItem.IsSysBuiltIn ?? false) &&
			selectedItem.IsFolder && selectedItem.Id != UserRootId)
		{
			return selectedItem;
		}
		if (!(selectedItem.IsSysBuiltIn ?? false) && !selectedItem.IsFolder)
		{
			// 使用者範本上下文:向上搜尋其父資料夾
			var parent = SummaryTemplateTreeHelper.SearchParent(ViewModel.MyTemplates, selectedItem);
			if (parent != null && parent.IsFolder && parent.Id != UserRootId)
				return parent;
		}
		return null;
	}

	/// <summary>
	/// Both the user root and the target folder are expanded so the new row is visible before it is
	/// highlighted and loaded.
	/// </summary>
	private async void AddDefaultTemplate_Click(object sender, RoutedEventArgs e)
	{
		var targetFolder = GetTargetUserFolder();

		var defaultContent = ViewModel.MyLanguageHelper.Blank_template_preset_content_;

		var newItem = await ViewModel.AddTemplateAsync(ViewModel.MyLanguageHelper.Untitled_Template_, targetFolder, defaultContent);
		RebuildUserTemplatesNodes();

		if (_userRootItem != null)
			TemplateTreeControl.EnsureExpanded(_userRootItem);
		if (targetFolder != null)
			TemplateTreeControl.EnsureExpanded(targetFolder);
		_multiSelectAnchor = newItem;
		TemplateTreeControl.SetSingleSelection(newItem);
		// 新增節點後立即觸發選取處理,畫面右側才會更新
		await ViewModel.SelectUserTemplateAsync(newItem);
	}

	/// <summary>
	/// Mirrors AddDefaultTemplate_Click, but a new folder only needs its state set, so no content
	/// is loaded.
	/// </summary>
	private async void AddFolder_Click(object sender, RoutedEventArgs e)
	{
		var targetFolder = GetTargetUserFolder();

		var newItem = await ViewModel.AddFolderAsync(ViewModel.MyLanguageHelper.Untitled_Folder_, targetFolder);
		RebuildUserTemplatesNodes();

		if (_userRootItem != null)
			TemplateTreeControl.EnsureExpanded(_userRootItem);
		if (targetFolder != null)
			TemplateTreeControl.EnsureExpanded(targetFolder);
		_multiSelectAnchor = newItem;
		TemplateTreeControl.SetSingleSelection(newItem);
		// 新增資料夾後選取該資料夾
		ViewModel.SelectUserFolder(newItem);
	}

	private async void CreateNewTemplateFromImportFile_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// In a desktop WinUI app the picker must be tied to the main window handle before it
			// can be shown.
			var picker = new FileOpenPicker();
			var hwnd = WindowNative.GetWindowHandle(App.MainWindow);
			InitializeWithWindow.Initialize(picker, hwnd);
			picker.ViewMode = PickerViewMode.Thumbnail;
			picker.FileTypeFilter.Add(".pdf");
			picker.FileTypeFilter.Add(".docx");
			picker.FileTypeFilter.Add(".doc");
			picker.FileTypeFilter.Add(".txt");

			var file = await picker.PickSingleFileAsync();
			// A cancelled picker returns null and nothing is created.
			if (file == null) return;

			// The target folder is read after the picker closes, from the selection at that
			// moment.
			var targetFolder = GetTargetUserFolder();
			SummaryTemplateItem newItem;
			try
			{
				newItem = await ViewModel.ImportFileAndCreateTemplateAsync(file, targetFolder);
			}
			catch (PdfPasswordRequiredException)
			{
				await ShowImportFileErrorAsync(() => (
					MyLanguageHelper.Cannot_Upload_Encrypted_PDF_,
					MyLanguageHelper.This_PDF_is_encrypted_and_can_t_be_analyzed__Remove_the_encrypti_
				));
				return;
			}
			catch (Exception aiEx)
			{
				Logger.Warn(aiEx, "AI trim failed / empty content during import");
				return;
			}
			if (newItem == null)
				return;
			OnNewTemplateCreated(newItem, targetFolder);
		}
		catch (Exception ex)
		{
			Logger.Warn(ex, "Import file picker failed");
		}
	}

	private async void CreateNewTemplateFromPaste_Click(object sender, RoutedEventArgs e)
	{
		// Without a base window the paste dialog cannot be created.
		var baseWindow = GetBaseWindow();
		if (baseWindow == null) return;

		var dialog = new PasteSummaryDialog(baseWindow);
		if (!await dialog.ShowOkCancelAsync()) return;

		var pastedText = dialog.PastedText;
		// Blank or whitespace-only text is ignored without calling the ViewModel.
		if (string.IsNullOrWhiteSpace(pastedText)) return;

		var targetFolder = GetTargetUserFolder();
		var newItem = await ViewModel.ImportTextAndCreateTemplateAsync(pastedText, targetFolder);
		if (newItem == null)
			return;
		OnNewTemplateCreated(newItem, targetFolder);
	}

	/// <summary>
	/// Shared finish for the file and paste imports: rebuild, make the new row visible, then
	/// highlight it.
	/// </summary>
	private void OnNewTemplateCreated(SummaryTemplateItem newItem, SummaryTemplateItem targetFolder)
	{
		RebuildUserTemplatesNodes();

		if (_userRootItem != null)
			TemplateTreeControl.EnsureExpanded(_userRootItem);
		if (targetFolder != null)
			TemplateTreeControl.EnsureExpanded(targetFolder);

		_multiSelectAnchor = newItem;
		TemplateTreeControl.SetSingleSelection(newItem);
		// 程式結構化選取:此處不呼叫 ViewModel.SelectUserTemplateAsync
	}

	// [v1.13.2] 通用匯入失敗對話框
	private async Task ShowImportFileErrorAsync(Func<(string Title, string Detail)> contentProvider)
	{
		try
		{
			var dialog = new MessageDialog
			{
				XamlRoot = XamlRoot,
				RequestedTheme = this.RequestedTheme // 跟隨頁面 Theme
			};

			dialog.SetMessage(contentProvider);

			await dialog.ShowAsync().AsTask();
		}
		catch (Exception ex)
		{
			Logger.Error(ex, $"顯示匯入失敗對話框時發生錯誤");
		}
	}

	// toolbar Delete 路徑支援多選
	private async void DeleteButton_Click(object sender, RoutedEventArgs e)
	{
		if (_multiSelectedItems.Count > 1)
		{
			await DeleteMultiSelectedUserTemplatesAsync(_multiSelectedItems.ToList());
		}
		else
		{
			await DeleteSelectedUserTemplateAsync();
		}
	}

	/// <summary>
	/// Folders trigger the subfolder warning. The folder's descendant templates are collected
	/// before the ViewModel call removes the folder.
	/// </summary>
	private async Task DeleteSelectedUserTemplateAsync()
	{
		if (ViewModel.HasSelectedSystemRootItem) return;
		var itemToDelete = ViewModel.SelectedItem;
		if (itemToDelete == null) return;

		if (!await ShowConfirmDeleteDialogAsync(itemToDelete.IsFolder))
			return;

		// 刪除前收集後代範本
		List<SummaryTemplateItem> descendantTemplates = null;
		if (itemToDelete.IsFolder)
		{
			descendantTemplates = new List<SummaryTemplateItem>();
			SummaryTemplateTreeHelper.CollectDescendantTemplates(itemToDelete, descendantTemplates);
		}

		// 刪除後欲選取的目標項目 — 先算好再動刪除
		var postTarget = FindPostDeleteSelection(new[] { itemToDelete });

		await ViewModel.DeleteUserTemplateAsync(itemToDelete, descendantTemplates);
		RebuildUserTemplatesNodes();

		await SelectAfterDeleteAsync(postTarget);
	}

	/// <summary>
	/// 多選刪除:批次刪除多個使用者範本 / 資料夾。
	/// 刪除後優先選取下一個兄弟項目,無則回退到前一個兄弟項目。
	/// </summary>
	private async Task DeleteMultiSelectedUserTemplatesAsync(List<SummaryTemplateItem> items)
	{
		// An empty list returns before any dialog is shown.
		if (items.Count == 0) return;

		if (!await ShowConfirmDeleteDialogAsync(items.Any(i => i.IsFolder)))
			return;

		// 先算好欲選取的目標
		var postTarget = FindPostDeleteSelection(items);

		// 整段包在 ViewModel batch 內
		ViewModel.BeginBatchOperation();
		try
		{
			foreach (var item in items)
			{
				List<SummaryTemplateItem> descendantTemplates = null;
				if (item.IsFolder)
				{
					descendantTemplates = new List<SummaryTemplateItem>();
					// Each folder's descendant templates are collected just before that folder is
					// deleted.
					SummaryTemplateTreeHelper.CollectDescendantTemplates(item, descendantTemplates);
				}
				await ViewModel.DeleteUserTemplateAsync(item, descendantTemplates);
			}
		}
		finally
		{
			await ViewModel.EndBatchOperationAsync();
		}

		// The deleted items must leave the multi-selection before the rebuild, or it would
		// highlight them again.
		_multiSelectedItems.Clear();
		TemplateTreeControl.ClearSelection();

		RebuildUserTemplatesNodes();

		await SelectAfterDeleteAsync(postTarget);
	}

	/// <summary>
	/// Null means nothing nearby survived, so the user root is selected instead.
	/// </summary>
	private async Task SelectAfterDeleteAsync(SummaryTemplateItem target)
	{
		if (target == null)
		{
			SelectUserRootNode();
			return;
		}

		_multiSelectAnchor = target;
		TemplateTreeControl.SetSingleSelection(target);

		// 資料夾直接設定狀態,範本則重新載入內容。
		if (target.IsFolder)
		{
			ViewModel.SelectUserFolder(target);
		}
		else
		{
			await ViewModel.SelectUserTemplateAsync(target);
		}
	}

	/// <summary>
	/// 以 <paramref name="itemsToDelete"/> 中第一個頂層項目為錨點,
	/// 依以下優先順序回傳【欲選取目標】:
	/// 1. 同層級錨點之後第一個未被刪除的兄弟項目
	/// 2. 同層級最後一個未被刪除的兄弟項目(無下一個時)
	/// 3. 父資料夾(無任何兄弟可選時)
	/// 回傳 null 表示改選上層根資料夾。
	/// </summary>
	private SummaryTemplateItem FindPostDeleteSelection(IReadOnlyList<SummaryTemplateItem> itemsToDelete)
	{
		// Example: siblings [A,B,C,D]. Deleting {B,C} uses anchor B; the rest are [A,D], and D is
		// the first after B, so D is chosen. Deleting {C,D} leaves no later survivor, so the last
		// remaining sibling B is chosen. Deleting all four returns the parent, which is null at
		// the top level.
		var deleteSet = new HashSet<SummaryTemplateItem>(itemsToDelete);

		// 只挑頂層(非任何被刪除項目子孫的)項目作為錨點
		// 避免「刪 A 後又刪 A 的子孫,算補選取時被搞亂」
		var topLevelItems = itemsToDelete
			.Where(item => !itemsToDelete.Any(other =>
				other != item && other.IsFolder && SummaryTemplateTreeHelper.IsDescendantOf(item, other)))
			.ToList();

		if (topLevelItems.Count == 0) return null;

		var anchor = topLevelItems[0];
		var parent = SummaryTemplateTreeHelper.SearchParent(ViewModel.MyTemplates, anchor);
		// With no parent, the anchor is a top-level item and its siblings are MyTemplates itself.
		var siblings = parent?.Children ?? ViewModel.MyTemplates;

		// 兄弟節點中排除所有要刪除的項目
		var remaining = siblings.Where(s => !deleteSet.Contains(s)).ToList();
		if (remaining.Count == 0) return parent;

		// The anchor's position is looked up in the full sibling list, so survivors on either side
		// of it can be compared with it.
		var anchorIdx = siblings.IndexOf(anchor);

		// 優先選取錨點之後的項目;若不存在則選錨點之前的項目
		return remaining.FirstOrDefault(s => siblings.IndexOf(s) > anchorIdx)
			?? remaining.Last();
	}
}
