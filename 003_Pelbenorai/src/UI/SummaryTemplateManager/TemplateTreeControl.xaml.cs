/*
 * Shows a system template tree and a user template tree as one flat list in a ListView, where each
 * row carries its depth and a row's descendants follow it directly. Host code fills the list
 * through Initialize or the Rebuild methods and drives selection through the Set/Clear methods.
 * Taps, right taps, keys and drop results go back to the host as events, and this control never
 * moves templates itself. Expanding inserts a folder's child rows after it, and collapsing removes
 * the deeper rows that follow it. Drag state is kept in fields from DragItemsStarting through
 * DragOver until Drop or DragItemsCompleted passes it to ConsumeDropAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using NLog;
using Pelbenor.ai.Core.Models;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

public sealed partial class TemplateTreeControl : UserControl
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The flat row list shown by the ListView. Tree shape comes only from row order plus Depth:
    /// the rows after a row that have a greater Depth are its visible descendants, and CollapseRow
    /// and RebuildUserRows depend on that.
    /// </summary>
    private readonly BulkObservableCollection<TemplateTreeRowItem> _rows = new();
    private TemplateTreeRowItem? _systemRootRow;
    private TemplateTreeRowItem? _userRootRow;
    /// <summary>
    /// Items being dragged, set in DragItemsStarting and cleared by Drop or DragItemsCompleted.
    /// DragOver rejects every position while it is null or empty.
    /// </summary>
    private List<SummaryTemplateItem>? _dragSourceItems;
    /// <summary>
    /// Target computed by the latest DragOver. It is reset on every DragOver and DragLeave, so Drop
    /// only sees the position that was last accepted.
    /// </summary>
    private PendingDropTarget? _pendingDropTarget;
    /// <summary>
    /// Row whose hover-expand timer is running. StartHoverExpand uses it so that repeated DragOver
    /// calls over the same row don't restart the 700 ms delay.
    /// </summary>
    private TemplateTreeRowItem? _hoverExpandTargetRow;
    private CancellationTokenSource? _hoverExpandCts;
    /// <summary>
    /// True when any dragged item is built in. The drag then offers Copy instead of Move, and the
    /// host gets IsSystemCopy.
    /// </summary>
    private bool _isDraggingSystemItems;

    private sealed class PendingDropTarget
    {
        public TemplateTreeRowItem? TargetRow { get; init; }
        public InternalDropZone Zone { get; init; }
        public bool IsRootDrop { get; init; }
    }

    private enum InternalDropZone
    {
        Before,
        Into,
        After
    }

    /// <summary>
    /// Guard so that Drop and DragItemsCompleted, which can both reach ConsumeDropAsync for one
    /// gesture, raise TreeDropCompleted only once.
    /// </summary>
    private bool _isConsumingDrop;

    internal event EventHandler<TreeRowTappedEventArgs>? RowTapped;
    internal event EventHandler<TreeRowRightTappedEventArgs>? RowRightTapped;
    public event EventHandler<Microsoft.UI.Xaml.Input.KeyRoutedEventArgs>? TreeKeyDown;
    internal event EventHandler<TreeDropCompletedEventArgs>? TreeDropCompleted;

    public TemplateTreeControl()
    {
        InitializeComponent();
        // The ListView is bound once to _rows, so every later change goes through collection
        // notifications, never through a new ItemsSource.
        TreeListView.ItemsSource = _rows;
    }

    /// <summary>
    /// Builds the list from scratch. Both roots start expanded, but only their direct children are
    /// added at depth 1, so deeper folders start collapsed whatever their earlier state.
    /// </summary>
    public void Initialize(SummaryTemplateItem systemRoot, List<SummaryTemplateItem> systemItems,
        SummaryTemplateItem userRoot, List<SummaryTemplateItem> userItems)
    {
        _rows.Clear();
        // Any drag in progress or pending hover-expand refers to rows that are about to be
        // dropped, so it is discarded.
        _dragSourceItems = null;
        _pendingDropTarget = null;
        CancelHoverExpand();

        // The roots' Children are replaced by the given lists, so ExpandRow and CalculateDropZone
        // read these lists for the roots.
        systemRoot.Children = systemItems;
        userRoot.Children = userItems;

        _systemRootRow = new TemplateTreeRowItem(systemRoot, depth: 0, isRoot: true, isSystem: true)
        {
            IsExpanded = true
        };
        _rows.Add(_systemRootRow);
        foreach (var child in BuildRowsForItems(systemItems, 1, true))
            _rows.Add(child);

        _userRootRow = new TemplateTreeRowItem(userRoot, depth: 0, isRoot: true, isSystem: false)
        {
            IsExpanded = true
        };
        _rows.Add(_userRootRow);
        foreach (var child in BuildRowsForItems(userItems, 1, false))
            _rows.Add(child);
    }

    /// <summary>
    /// Replaces only the rows below the user root, keeping the system section and its scroll
    /// position. The user section is always last, so every row after the user root belongs to it.
    /// </summary>
    public void RebuildUserRows(List<SummaryTemplateItem> userItems)
    {
        CancelHoverExpand();
        if (_userRootRow == null) return;
        _userRootRow.Data.Children = userItems;
        var userRootIndex = _rows.IndexOf(_userRootRow);
        if (userRootIndex < 0) return;

        // Snapshot expanded state from existing rows before clearing
        var expandedIds = new HashSet<string>();
        for (int i = userRootIndex + 1; i < _rows.Count; i++)
        {
            if (_rows[i].IsExpanded && _rows[i].Data.Id != null)
                expandedIds.Add(_rows[i].Data.Id!);
        }

        // Number of old rows to remove, e.g. user root at index 5 with 10 rows gives 10 - 6 = 4
        // rows.
        var count = _rows.Count - (userRootIndex + 1);
        var newRows = _userRootRow.IsExpanded
            ? BuildRowsForItemsWithExpandedState(userItems, 1, false, expandedIds)
            : new List<TemplateTreeRowItem>();
        // One Reset notification instead of one per row; a collapsed user root gets an empty
        // range, so its section simply empties.
        _rows.ReplaceRange(userRootIndex + 1, count, newRows);
    }

    /// <summary>
    /// Full rebuild that keeps expanded folders by Id and the selected row. Roots are expanded only
    /// if their Id was in the snapshot; after Initialize both roots are expanded, so they stay
    /// expanded.
    /// </summary>
    public void RebuildAllRows(SummaryTemplateItem systemRoot, List<SummaryTemplateItem> systemItems,
        SummaryTemplateItem userRoot, List<SummaryTemplateItem> userItems)
    {
        CancelHoverExpand();
        // Snapshot expanded state by item Id before clearing
        var expandedIds = new HashSet<string>();
        foreach (var row in _rows)
        {
            if (row.IsExpanded && row.Data.Id != null)
                expandedIds.Add(row.Data.Id);
        }
        // Only the first selected row is kept; any multi-selection shrinks to that single item.
        var selectedItem = _rows.FirstOrDefault(r => r.IsSelected)?.Data;

        _rows.Clear();
        _dragSourceItems = null;
        _pendingDropTarget = null;

        systemRoot.Children = systemItems;
        userRoot.Children = userItems;

        _systemRootRow = new TemplateTreeRowItem(systemRoot, 0, true, true)
        {
            IsExpanded = expandedIds.Contains(systemRoot.Id)
        };
        _rows.Add(_systemRootRow);
        if (_systemRootRow.IsExpanded)
        {
            foreach (var child in BuildRowsForItemsWithExpandedState(systemItems, 1, true, expandedIds))
                _rows.Add(child);
        }

        _userRootRow = new TemplateTreeRowItem(userRoot, 0, true, false)
        {
            IsExpanded = expandedIds.Contains(userRoot.Id)
        };
        _rows.Add(_userRootRow);
        if (_userRootRow.IsExpanded)
        {
            foreach (var child in BuildRowsForItemsWithExpandedState(userItems, 1, false, expandedIds))
                _rows.Add(child);
        }

        if (selectedItem != null)
        {
            // The selection is found again through GetRow's equality check on Data. If the new
            // lists hold other instances or the item now sits inside a collapsed folder, nothing
            // is reselected.
            var row = GetRow(selectedItem);
            if (row != null) row.IsSelected = true;
        }
    }

    /// <summary>
    /// Selection lives in each row's IsSelected flag, not in the ListView's own selection, so every
    /// row is cleared before one is set.
    /// </summary>
    public void SetSingleSelection(SummaryTemplateItem item)
    {
        foreach (var r in _rows) r.IsSelected = false;
        var row = GetRow(item);
        if (row != null)
        {
            row.IsSelected = true;
            ScrollItemIntoView(item);
        }
    }

    /// <summary>
    /// Only visible rows can be selected; items inside collapsed folders have no row and are
    /// skipped without notice.
    /// </summary>
    public void SetMultiSelection(IEnumerable<SummaryTemplateItem> items)
    {
        var itemSet = items.ToHashSet();
        foreach (var r in _rows) r.IsSelected = itemSet.Contains(r.Data);
    }

    public void ClearSelection()
    {
        foreach (var r in _rows) r.IsSelected = false;
    }

    /// <summary>
    /// Linear scan of visible rows; returns null for any item hidden under a collapsed folder.
    /// </summary>
    internal TemplateTreeRowItem? GetRow(SummaryTemplateItem item) =>
        _rows.FirstOrDefault(r => r.Data == item);

    internal IReadOnlyList<TemplateTreeRowItem> GetVisibleRows() => _rows;

    public void EnsureExpanded(SummaryTemplateItem item)
    {
        var row = GetRow(item);
        if (row != null && !row.IsExpanded) ExpandRow(row);
    }

    public void ScrollItemIntoView(SummaryTemplateItem item)
    {
        // Deferred at low priority so the lookup and scroll run after pending row changes and
        // layout. The row is looked up again at that point because it may have been removed by
        // then.
        DispatcherQueue.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () =>
        {
            var row = GetRow(item);
            if (row != null) TreeListView.ScrollIntoView(row);
        });
    }

    public void RefreshRowTitle(SummaryTemplateItem item) => GetRow(item)?.NotifyTitleChanged();

    // ── Expand / Collapse ──

    private static List<TemplateTreeRowItem> BuildRowsForItems(List<SummaryTemplateItem> items, int depth, bool isSystem)
    {
        // Creates rows for one level only, with no nested rows, for Initialize and ExpandRow.
        var result = new List<TemplateTreeRowItem>();
        foreach (var item in items)
            result.Add(new TemplateTreeRowItem(item, depth, false, isSystem));

        return result;
    }

    /// <summary>
    /// Recursive build for the rebuild paths: each expanded folder's subtree rows are placed right
    /// after it, which keeps the depth-ordering rule of _rows.
    /// </summary>
    private static List<TemplateTreeRowItem> BuildRowsForItemsWithExpandedState(List<SummaryTemplateItem> items, int depth, bool isSystem, HashSet<string> expandedIds)
    {
        var result = new List<TemplateTreeRowItem>();
        foreach (var item in items)
        {
            var row = new TemplateTreeRowItem(item, depth, false, isSystem);
            result.Add(row);
            // A folder with no children is never marked expanded, even when its Id is in the set.
            if (item.IsFolder && item.Children != null && item.Children.Count > 0 && expandedIds.Contains(item.Id))
            {
                row.IsExpanded = true;
                result.AddRange(BuildRowsForItemsWithExpandedState(item.Children, depth + 1, isSystem, expandedIds));
            }
        }
        return result;
    }

    private void ToggleExpand(TemplateTreeRowItem row)
    {
        if (row.IsExpanded)
            CollapseRow(row);
        else
            ExpandRow(row);
    }

    private void ExpandRow(TemplateTreeRowItem row)
    {
        // An empty folder is only flagged as expanded; there are no rows to insert.
        if (row.Data.Children == null || row.Data.Children.Count == 0)
        {
            row.IsExpanded = true;
            return;
        }

        row.IsExpanded = true;
        // Children are inserted one by one right after the folder at Depth + 1, so each notifies
        // separately; only direct children appear.
        var idx = _rows.IndexOf(row) + 1;
        var childRows = BuildRowsForItems(row.Data.Children, row.Depth + 1, row.IsSystem);
        for (int i = 0; i < childRows.Count; i++)
            _rows.Insert(idx + i, childRows[i]);
    }

    private void CollapseRow(TemplateTreeRowItem row)
    {
        row.IsExpanded = false;
        var idx = _rows.IndexOf(row) + 1;
        // Removes the contiguous run of deeper rows, which is the whole visible subtree. It stops
        // at the first row at the same or lower depth, e.g. the next sibling.
        while (idx < _rows.Count && _rows[idx].Depth > row.Depth)
            _rows.RemoveAt(idx);
    }

    // ── Events ──

    private void TreeListView_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // Walks up from the tapped element. A Button found before the ListViewItem means the
        // chevron was hit, and ChevronButton_Click handles that, so no RowTapped is raised.
        if (e.OriginalSource is not DependencyObject dObj) return;

        // 檢查是否點在 Button 上（Chevron 按鈕）
        var current = dObj;
        while (current != null)
        {
            if (current is Button) return;
            if (current is ListViewItem) break;
            current = VisualTreeHelper.GetParent(current);
        }

        if (current is not ListViewItem container) return;
        if (container.Content is not TemplateTreeRowItem row) return;

        // Modifier keys are read from the keyboard state at tap time so the host can apply Ctrl
        // toggle and Shift range selection.
        var kbState = Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Control);
        var shiftState = Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Shift);
        var isCtrl = kbState.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);
        var isShift = shiftState.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);

        RowTapped?.Invoke(this, new TreeRowTappedEventArgs(row, isCtrl, isShift));
    }

    private void ChevronButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button btn && btn.Tag is TemplateTreeRowItem row)
            ToggleExpand(row);
    }

    private void TreeListView_RightTapped(object sender, RightTappedRoutedEventArgs e)
    {
        if (e.OriginalSource is not DependencyObject dObj) return;
        var current = dObj;
        while (current != null && current is not ListViewItem)
            current = VisualTreeHelper.GetParent(current);
        if (current is not ListViewItem container) return;
        if (container.Content is not TemplateTreeRowItem row) return;
        // Position is relative to this control, for the host to place a context menu.
        var pos = e.GetPosition(this);
        RowRightTapped?.Invoke(this, new TreeRowRightTappedEventArgs(row, pos));
    }

    private void TreeListView_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Plain Up and Down are handled here so the ListView's own focus movement doesn't fight
        // the row-based selection. Shift+Up or Down goes to the host as TreeKeyDown, already
        // marked handled.
        if (e.Key == Windows.System.VirtualKey.Up || e.Key == Windows.System.VirtualKey.Down)
        {
            e.Handled = true;
            var shiftState = Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Shift);
            var isShift = shiftState.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);
            if (isShift)
            {
                TreeKeyDown?.Invoke(this, e);
                return;
            }
            var current = _rows.FirstOrDefault(r => r.IsSelected);
            int curIdx = current != null ? _rows.IndexOf(current) : -1;
            // With no selected row curIdx is -1, so Down picks row 0 and Up gives -2, which is
            // rejected below.
            int nextIdx = e.Key == Windows.System.VirtualKey.Up ? curIdx - 1 : curIdx + 1;
            if (nextIdx < 0 || nextIdx >= _rows.Count) return;
            // Moving is reported as a plain tap on the next row; the host decides how selection
            // changes.
            RowTapped?.Invoke(this, new TreeRowTappedEventArgs(_rows[nextIdx], false, false));
            return;
        }
        TreeKeyDown?.Invoke(this, e);
    }

    // ── Drag & Drop ──

    private void TreeListView_DragItemsStarting(object sender, DragItemsStartingEventArgs e)
    {
        _dragSourceItems = null;
        _pendingDropTarget = null;

        // The ListView must report exactly one item; several items are gathered below from the
        // rows' IsSelected flags instead.
        if (e.Items.Count != 1 || e.Items[0] is not TemplateTreeRowItem row)
        {
            e.Cancel = true;
            return;
        }

        // Root 行不允許拖曳
        if (row.IsRoot)
        {
            e.Cancel = true;
            CancelHoverExpand();
            return;
        }

        // 多選 + 拖曳：使用所有已選取行（根據 Selection 狀態判斷）
        if (row.IsSelected)
        {
            // Dragging a selected row drags every selected non-root row, not only the one under
            // the pointer.
            _dragSourceItems = _rows.Where(r => r.IsSelected && !r.IsRoot).Select(r => r.Data).ToList();
            if (_dragSourceItems.Count == 0)
                _dragSourceItems = new List<SummaryTemplateItem> { row.Data };
            // 去除被選中的父資料夾已包含的子孫（避免重複搬移）
            _dragSourceItems = _dragSourceItems
                .Where(item => !_dragSourceItems.Any(other => !ReferenceEquals(other, item) && other.IsFolder && SummaryTemplateTreeHelper.IsDescendantOf(item, other)))
                .ToList();
        }
        else
        {
            _dragSourceItems = new List<SummaryTemplateItem> { row.Data };
        }

        // One built-in item is enough to make the whole drag a copy.
        _isDraggingSystemItems = _dragSourceItems!.Any(item => item.IsSysBuiltIn == true);
        e.Data.RequestedOperation = _isDraggingSystemItems ? DataPackageOperation.Copy : DataPackageOperation.Move;
    }

    private async void TreeListView_DragItemsCompleted(object sender, DragItemsCompletedEventArgs e)
    {
        // 保存拖曳狀態，然後清除（防止快速二次拖曳殘留）
        var dragItems = _dragSourceItems;
        var pending = _pendingDropTarget;
        var wasSystemCopy = _isDraggingSystemItems;
        _dragSourceItems = null;
        _pendingDropTarget = null;
        _isDraggingSystemItems = false;

        if (dragItems == null || dragItems.Count == 0)
            return; // 無有效拖曳來源，跳過

        // Cancelled or refused drags end here; when Drop has already run, the fields were cleared
        // there and the null check above returns first.
        if (e.DropResult != DataPackageOperation.Move && e.DropResult != DataPackageOperation.Copy)
            return; // 拖曳取消，不處理

        await ConsumeDropAsync(dragItems, pending, wasSystemCopy);
    }

    private void TreeListView_DragOver(object sender, DragEventArgs e)
    {
        // Starts as refused with no target, so every early return below rejects the drop at this
        // position.
        e.AcceptedOperation = DataPackageOperation.None;
        _pendingDropTarget = null;

        if (_dragSourceItems == null || _dragSourceItems.Count == 0)
            return;

        // 取得 drop 位置的 row
        TemplateTreeRowItem? targetRow = GetRowFromDragEvent(e);

        if (targetRow == null)
        {
            // 空白處 drop → 放到最後（如果在 user root 列之後）
            if (_userRootRow != null)
            {
                var userRootContainer = TreeListView.ContainerFromItem(_userRootRow) as ListViewItem;
                if (userRootContainer != null)
                {
                    var posY = e.GetPosition(userRootContainer).Y;
                    // Above the user root row's top means the pointer is in the system section's
                    // area, so the drop is refused. If that container isn't realized, the check is
                    // skipped and the drop is allowed.
                    if (posY < 0)
                    {
                        UpdateDropIndicator(null, null);
                        return;
                    }
                }
            }

            e.AcceptedOperation = _isDraggingSystemItems ? DataPackageOperation.Copy : DataPackageOperation.Move;
            ApplyDragUIOverride(e);

            // A blank-area drop becomes a root drop with no target row; the host gets IsRootDrop
            // with zone Into.
            _pendingDropTarget = new PendingDropTarget { IsRootDrop = true };
            UpdateDropIndicator(null, null);
            UpdateDragCountBadge(e);
            CancelHoverExpand();
            return;
        }

        var targetItem = targetRow.Data;

        // Nothing can be dropped on or inside the system section.
        if (targetRow.IsSystem || targetRow == _systemRootRow)
        {
            UpdateDropIndicator(null, null);
            CancelHoverExpand();
            return;
        }

        // Dropping onto one of the dragged items is refused.
        if (_dragSourceItems.Contains(targetItem))
        {
            UpdateDropIndicator(null, null);
            CancelHoverExpand();
            return;
        }

        // 不能拖入自己子孫下
        if (IsTargetInAnySourceSubtree(targetItem))
        {
            e.DragUIOverride.Caption = "";
            UpdateDropIndicator(null, null);
            CancelHoverExpand();
            return;
        }

        // 計算 drop zone
        var lvContainer = TreeListView.ContainerFromItem(targetRow) as ListViewItem;
        // Without a realized container y is 0, so the zone becomes Before, or Into for an empty
        // folder.
        var posY2 = lvContainer != null ? e.GetPosition(lvContainer).Y : 0;
        var zone = CalculateDropZone(lvContainer, targetRow, posY2);

        _pendingDropTarget = new PendingDropTarget
        {
            TargetRow = targetRow,
            Zone = zone,
            IsRootDrop = targetRow == _userRootRow
        };

        e.AcceptedOperation = _isDraggingSystemItems ? DataPackageOperation.Copy : DataPackageOperation.Move;
        ApplyDragUIOverride(e);
        // The badge is updated after the indicator, because UpdateDropIndicator hides it each
        // time.
        UpdateDropIndicator(lvContainer, zone);
        UpdateDragCountBadge(e);

        // hover-expand
        if (zone == InternalDropZone.Into && targetRow.Data.IsFolder && !targetRow.IsExpanded)
            StartHoverExpand(targetRow);
        else
            CancelHoverExpand();
    }

    /// <summary>
    /// Like DragItemsCompleted, it takes and clears the shared drag fields first, so whichever
    /// handler runs second finds nothing to consume.
    /// </summary>
    private async void TreeListView_Drop(object sender, DragEventArgs e)
    {
        // 保存並清除欄位，防止快速二次 drop 讀取殘留值
        var dragItems = _dragSourceItems;
        var target = _pendingDropTarget;
        var wasSystemCopy = _isDraggingSystemItems;
        _dragSourceItems = null;
        _pendingDropTarget = null;
        _isDraggingSystemItems = false;

        if (dragItems == null || dragItems.Count == 0)
            return;

        await ConsumeDropAsync(dragItems, target, wasSystemCopy);
    }

    private void TreeListView_DragLeave(object sender, DragEventArgs e)
    {
        _pendingDropTarget = null;
        UpdateDropIndicator(null, null);
        CancelHoverExpand();
    }

    /// <summary>
    /// Turns the pending target into TreeDropCompleted. With no target the zone defaults to Into
    /// and IsRootDrop to true, which the host treats as a drop at the user root level.
    /// </summary>
    private async Task ConsumeDropAsync(List<SummaryTemplateItem> dragItems, PendingDropTarget? target, bool isSystemCopy = false)
    {
        // 防止 DragItemsCompleted 和 Drop 同時觸發兩次
        if (_isConsumingDrop) return;
        // Set before the event is raised; handlers run synchronously, so a re-entrant call during
        // them or during the yield returns at once.
        _isConsumingDrop = true;

        try
        {
            // 必須先清除 drop indicator，否則拖曳結束後殘留的指示線會變成「半點半線」
            UpdateDropIndicator(null, null);
            CancelHoverExpand();

            var dropZone = target?.Zone switch
            {
                InternalDropZone.Before => TreeDropCompletedEventArgs.DropZone.Before,
                InternalDropZone.After => TreeDropCompletedEventArgs.DropZone.After,
                _ => TreeDropCompletedEventArgs.DropZone.Into
            };

            TreeDropCompleted?.Invoke(this, new TreeDropCompletedEventArgs
            {
                DragItems = dragItems,
                TargetItem = target?.TargetRow?.Data,
                Zone = dropZone,
                IsRootDrop = target?.IsRootDrop ?? true,
                IsSystemCopy = isSystemCopy
            });

            // yield to allow Drop event to fully complete
            await Task.Yield();
        }
        finally
        {
            // 確保即使例外也釋放鎖
            _isConsumingDrop = false;
        }
    }

    // ── 引擎 ──

    private TemplateTreeRowItem? GetRowFromDragEvent(DragEventArgs e)
    {
        // First walks up from the event source to a ListViewItem. If that fails, it hit-tests at
        // the pointer in window coordinates. Exceptions are logged and give null, which DragOver
        // treats as a blank-area drop.
        try
        {
            var source = e.OriginalSource as DependencyObject;
            while (source != null && source is not ListViewItem)
                source = VisualTreeHelper.GetParent(source);

            if (source is ListViewItem container && container.Content is TemplateTreeRowItem row)
                return row;

            var listViewPoint = TreeListView.TransformToVisual(null).TransformPoint(e.GetPosition(TreeListView));
            var elements = VisualTreeHelper.FindElementsInHostCoordinates(listViewPoint, TreeListView);
            var item = elements.OfType<ListViewItem>().FirstOrDefault();
            return item?.Content as TemplateTreeRowItem;
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "GetRowFromDragEvent 座標轉換失敗");
            return null;
        }
    }

    private static InternalDropZone CalculateDropZone(ListViewItem? lvi, TemplateTreeRowItem row, double yInItem)
    {
        // Falls back to a height of 32 when the container is missing or not yet measured.
        var itemHeight = lvi?.ActualHeight > 0 ? lvi.ActualHeight : 32;

        // y is clamped to the row, e.g. -3 becomes 0, so a slightly outside pointer still maps to
        // the nearest edge zone.
        var yRelative = Math.Max(0, Math.Min(yInItem, itemHeight));
        if (row.Data.IsFolder)
        {
            // An empty folder is Into across its whole height.
            if (row.Data.Children == null || row.Data.Children.Count == 0)
                return InternalDropZone.Into;
            // A folder with children uses 20/60/20 bands; with height 40, y = 5 < 8 is Before, y =
            // 35 > 32 is After, y = 20 is Into.
            if (yRelative < itemHeight * 0.2) return InternalDropZone.Before;
            if (yRelative > itemHeight * 0.8) return InternalDropZone.After;
            return InternalDropZone.Into;
        }
        else
        {
            // A plain item splits at half height, e.g. with height 32, y = 10 is Before and y = 20
            // is After.
            if (yRelative < itemHeight * 0.5) return InternalDropZone.Before;
            return InternalDropZone.After;
        }
    }

    private void UpdateDropIndicator(ListViewItem? lvi, InternalDropZone? zone)
    {
        // All three indicator elements are hidden first, so any call with a null row or zone just
        // clears them.
        DropLine.Visibility = Visibility.Collapsed;
        DropHighlight.Visibility = Visibility.Collapsed;
        DragCountBadge.Visibility = Visibility.Collapsed;

        if (lvi == null || zone == null) return;

        try
        {
            // The row's top-left corner is mapped into the overlay canvas, so the line or
            // highlight follows the row as the list scrolls.
            var transform = lvi.TransformToVisual(DropIndicatorCanvas);
            var pos = transform.TransformPoint(new Point(0, 0));
            double w = lvi.ActualWidth;
            double h = lvi.ActualHeight > 0 ? lvi.ActualHeight : 28;

            switch (zone)
            {
                // Before draws the line at the row's top edge, After at its bottom edge (top +
                // height), and Into outlines the whole row.
                case InternalDropZone.Before:
                    Microsoft.UI.Xaml.Controls.Canvas.SetLeft(DropLine, pos.X);
                    Microsoft.UI.Xaml.Controls.Canvas.SetTop(DropLine, pos.Y);
                    DropLine.Width = w;
                    DropLine.Visibility = Visibility.Visible;
                    break;

                case InternalDropZone.After:
                    Microsoft.UI.Xaml.Controls.Canvas.SetLeft(DropLine, pos.X);
                    Microsoft.UI.Xaml.Controls.Canvas.SetTop(DropLine, pos.Y + h);
                    DropLine.Width = w;
                    DropLine.Visibility = Visibility.Visible;
                    break;

                case InternalDropZone.Into:
                    Microsoft.UI.Xaml.Controls.Canvas.SetLeft(DropHighlight, pos.X);
                    Microsoft.UI.Xaml.Controls.Canvas.SetTop(DropHighlight, pos.Y);
                    DropHighlight.Width = w;
                    DropHighlight.Height = h;
                    DropHighlight.Visibility = Visibility.Visible;
                    break;
            }
        }
        catch { /* 忽略座標轉換失敗 */ }
    }

    private void UpdateDragCountBadge(DragEventArgs e)
    {
        int count = _dragSourceItems?.Count ?? 0;
        // The badge is only shown for two or more items; it sits 14 px right and 4 px below the
        // pointer.
        if (count <= 1)
        {
            DragCountBadge.Visibility = Visibility.Collapsed;
        }
        else
        {
            var pos = e.GetPosition(DropIndicatorCanvas);
            DragCountText.Text = count.ToString();
            Microsoft.UI.Xaml.Controls.Canvas.SetLeft(DragCountBadge, pos.X + 14);
            Microsoft.UI.Xaml.Controls.Canvas.SetTop(DragCountBadge, pos.Y + 4);
            DragCountBadge.Visibility = Visibility.Visible;
        }
    }

    private void ApplyDragUIOverride(DragEventArgs e)
    {
        bool isMulti = (_dragSourceItems?.Count ?? 0) > 1;
        // For several items the single dragged preview is hidden and the count badge shows the
        // number instead; the caption and glyph stay hidden in every case.
        e.DragUIOverride.IsContentVisible = !isMulti;
        e.DragUIOverride.IsCaptionVisible = false;
        e.DragUIOverride.IsGlyphVisible = false;
        e.DragUIOverride.Caption = "";
    }

    // ── Hover-expand ──

    private void StartHoverExpand(TemplateTreeRowItem targetRow)
    {
        if (_hoverExpandTargetRow == targetRow) return;

        _hoverExpandTargetRow = targetRow;
        // The previous source is cancelled before it is disposed, so its pending continuation sees
        // cancellation.
        _hoverExpandCts?.Cancel();
        _hoverExpandCts?.Dispose();
        _hoverExpandCts = new CancellationTokenSource();
        var ct = _hoverExpandCts.Token;

        // ContinueWith runs even when the delay is cancelled, so the token is checked there. It is
        // checked again on the UI thread, because cancellation can happen between queuing and
        // running.
        Task.Delay(700, ct).ContinueWith(_ =>
        {
            if (!ct.IsCancellationRequested)
            {
                DispatcherQueue.TryEnqueue(() =>
                {
                    if (!ct.IsCancellationRequested)
                        ExpandRow(targetRow);
                });
            }
        }, TaskScheduler.Default);
    }

    /// <summary>
    /// Clears the target row too, so a later StartHoverExpand on the same row starts a new timer
    /// instead of returning early.
    /// </summary>
    private void CancelHoverExpand()
    {
        _hoverExpandTargetRow = null;
        _hoverExpandCts?.Cancel();
        _hoverExpandCts?.Dispose();
        _hoverExpandCts = null;
    }

    private bool IsTargetInAnySourceSubtree(SummaryTemplateItem target)
    {
        // Checks every dragged folder, so a target below any one of them is caught.
        if (_dragSourceItems == null) return false;
        foreach (var source in _dragSourceItems)
        {
            if (source.IsFolder && SummaryTemplateTreeHelper.IsDescendantOf(target, source))
                return true;
        }
        return false;
    }

    // ── Rows 批次更新支援 ──

    /// <summary>
    /// 暫停 ObservableCollection 通知後批次替換指定範圍的項目，完成後發出一次 Reset 通知。
    /// 解決大量 Insert/RemoveAt 觸發 ListView 渲染時序問題。
    /// </summary>
    private sealed class BulkObservableCollection<T> : ObservableCollection<T>
    {
        private bool _suppressNotifications;

        protected override void OnCollectionChanged(
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotifications)
                base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Removes count items at index and then inserts newItems there, with all per-item
        /// notifications suppressed. The finally raises a single Reset, even if an exception
        /// stopped the loop partway.
        /// </summary>
        public void ReplaceRange(int index, int count, IList<T> newItems)
        {
            _suppressNotifications = true;
            try
            {
                for (int i = 0; i < count; i++)
                    RemoveAt(index);
                for (int i = 0; i < newItems.Count; i++)
                    Insert(index + i, newItems[i]);
            }
            finally
            {
                _suppressNotifications = false;
                OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
