/*
 * Extension methods that give a WinUI TableView text search, cell highlighting, row removal and
 * spreadsheet-style keyboard editing, reaching the control's non-public members (IsEditing,
 * GetCellFromSlot, SetIsEditing, PrepareForEdit, SetElement, VisibleColumns, Slot) by reflection.
 * ApplyExcelMode installs a zero-padding cell style and hooks PreviewKeyDown and Tapped, and those
 * handlers drive editing through IsCurrentSlotEditing, EnterSlotEditingAsync, EndSlotEditingAsync,
 * SetContentOfCurrentCell and the slot-move methods. CurrentCellSlot is the shared state every
 * editing step reads. Search walks Items against visible text columns and hands the matches to a
 * TableViewSearchSession. Most reflection misses return quietly, but a few paths throw
 * NotSupportedException.
 */
using System.Reflection;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using WinUI.TableView;
using Windows.System;
using Windows.UI.Input.Preview.Injection;

namespace Pelbenor.ai.UI.WordSetUI.Helper;

public static class TableViewExtensions
{
    /// <summary>
    /// Pause in milliseconds after entering edit mode, before selecting the editor's text or
    /// injecting a keystroke, so the editing TextBox has time to load.
    /// </summary>
    private const int DefaultDelayMs = 20;

    /// <summary>
    /// Collects every match at once rather than lazily, one entry per matching cell, so a row can
    /// yield several matches. keySelector runs once per row and its key is stored with each of that
    /// row's matches.
    /// </summary>
    public static TableViewSearchSession StartTextSearch(
        this TableView tableView,
        string keyword,
        bool caseSensitive = false,
        bool wholeWord = false,
        Func<object, object>? keySelector = null,
        CancellationToken cancellationToken = default)
    {
        // Only the first occurrence is tested for whole-word boundaries. Searching "cat" in "cat
        // food" gives m=0, the character at 3 is a space, so it matches. In "catalog cat" the
        // character at 3 is 'a', so it returns false even though a later "cat" stands alone.
        static bool IsMatch(
            string text,
            string l,
            StringComparison cmp,
            bool isWhole)
        {
            var m = text.IndexOf(l, cmp);
            if (m < 0) return false;
            if (!isWhole) return true;

            var p = m == 0 || !char.IsLetterOrDigit(text[m - 1]);
            var n = m + l.Length;
            var o = n >= text.Length || !char.IsLetterOrDigit(text[n]);
            return p & o;
        }

        // An empty keyword would match every cell at index 0, so an empty session is returned
        // instead.
        if (string.IsNullOrEmpty(keyword))
            return new TableViewSearchSession(
                tableView,
                [],
                keySelector);

        // Both comparisons are ordinal, so results do not depend on the current culture.
        var flag = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        // Falls back to all columns, hidden ones included, when VisibleColumns cannot be read.
        var visibleColumns = TryGetVisibleColumns(tableView) ?? tableView.Columns;
        var results = new List<TableViewSearchSession.TableViewCellMatch>();
        // Cache lives only for this search and keeps the GetCellContent lookup to once per column
        // type instead of once per cell.
        var columnTextMethodCache = new Dictionary<Type, System.Reflection.MethodInfo?>();
        foreach (var item in tableView.Items)
        {
            // Checked once per row, so cancellation throws OperationCanceledException between
            // rows, never mid-row.
            cancellationToken.ThrowIfCancellationRequested();

            var rowKey = keySelector?.Invoke(item);
            foreach (var column in visibleColumns)
            {
                // Only text columns are searched, so check-box, template and other column kinds
                // are skipped.
                if (column is not TableViewTextColumn)
                    continue;

                var cellText = GetCellText(column, item, columnTextMethodCache);
                if (string.IsNullOrEmpty(cellText))
                    continue;

                if (!IsMatch(cellText, keyword, flag, wholeWord))
                    continue;

                results.Add(new TableViewSearchSession.TableViewCellMatch(item, column, cellText, rowKey));
            }
        }

        return new TableViewSearchSession(tableView, results, keySelector);
    }

    /// <summary>
    /// An out-of-range row is ignored, but columnIndex is not range-checked. The row is scrolled in
    /// first so its container exists, then the slot is set and scrolled to.
    /// </summary>
    public static async Task HighlightCellAsync(
        this TableView tableView,
        int rowIndex,
        int columnIndex,
        bool beginEdit = false)
    {
        if (rowIndex < 0 || rowIndex >= tableView.Items.Count) return;
        await tableView.ScrollRowIntoView(rowIndex);

        var slot = new TableViewCellSlot(rowIndex, columnIndex);
        tableView.CurrentCellSlot = slot;
        await tableView.ScrollCellIntoView(slot);

        // Gives the dispatcher a turn so the row just scrolled into view can be realized before
        // ContainerFromIndex is queried. Without it TryGetCell may find no row and nothing gets
        // focus.
        await Task.Yield();

        var cell = tableView.TryGetCell(rowIndex, columnIndex);
        cell?.Focus(FocusState.Keyboard);

        if (!beginEdit || cell is null || cell.IsReadOnly)
            return;

        // TableView: begin editing
        var prepareMethod = cell.GetType().GetMethod(
            "PrepareForEdit",
            System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Public);
        // A missing PrepareForEdit throws here, whereas EnterSlotEditingAsync returns quietly in
        // the same case.
        if (prepareMethod is null)
            throw new NotSupportedException();

        prepareMethod.Invoke(cell, null);
    }

    /// <summary>
    /// Removes from ItemsSource, not from Items. When a current cell exists, only that cell's row
    /// is removed, and SelectedItems and ignoreData are not consulted. Otherwise every selected
    /// item except ignoreData, compared by reference, is removed.
    /// </summary>
    public static async Task RemoveSelectedAsync(this TableView tableView, object? ignoreData = null)
    {
        var items = tableView?.ItemsSource as System.Collections.IList;
        if (items is null || items.IsReadOnly)
            return;

        List<object?> selectedList = [];

        // The null check on tableView already happened through the null-conditional above, since a
        // null table makes items null.
        if (tableView!.CurrentCellSlot == null)
            selectedList = [.. tableView.SelectedItems.Where(d => d != ignoreData)];
        else
            selectedList = [tableView.Items[tableView.CurrentCellSlot.Value.Row]];

        if (selectedList.Count == 0)
            return;

        // Selection is cleared and the dispatcher gets a turn before any item leaves the list, so
        // selection changes are processed while the items still exist.
        tableView.DeselectAll();
        await Task.Yield();

        // Iterates the copied list, so removing items does not change the collection being
        // enumerated.
        foreach (var item in selectedList)
            items.Remove(item);
    }

    /// <summary>
    /// Writes content into the row object through the current column's binding path. With the
    /// default null it clears the cell, which is how Back and Delete work. Any invalid slot, null
    /// row, unbound column or blank path makes it a no-op.
    /// </summary>
    public static void SetContentOfCurrentCell(this TableView tableView, object? content = null)
    {
        if (tableView is null)
            return;

        // True when CurrentCellSlot is null; otherwise the value is bound to slot.
        if (tableView.CurrentCellSlot is { } slot == false)
            return;

        if (slot.Row < 0 || slot.Row >= tableView.Items.Count)
            return;

        if (slot.Column < 0 || slot.Column >= tableView.Columns.Count)
            return;

        var item = tableView.Items[slot.Row];
        if (item is null)
            return;

        var column = tableView.Columns[slot.Column] as TableViewBoundColumn;
        if (column is null)
            return;

        var path = column.Binding?.Path?.Path;
        if (string.IsNullOrWhiteSpace(path))
            return;

        // The null-forgiving operator is sound here because the whitespace check above has ruled
        // out null.
        TrySetPropertyByPath(item, path!, content);
    }

    /// <summary>
    /// Each call adds both handlers again without removing earlier ones, so calling it twice on one
    /// table makes every key and tap be processed twice.
    /// </summary>
    public static void ApplyExcelMode(this TableView tableView)
    {
        tableView.Padding = new(-16, 0, 0, 0);
        tableView.RowMinHeight = 0;

        // Derives from the app's DefaultTableViewCellStyle when that resource exists, so its other
        // setters still apply. Otherwise BasedOn is null and only the two setters below take
        // effect.
        var style = new Microsoft.UI.Xaml.Style(typeof(TableViewCell))
        {
            BasedOn = App.Current.Resources.TryGetValue(
                "DefaultTableViewCellStyle", out var baseStyle)
            ? baseStyle as Microsoft.UI.Xaml.Style : null,
        };

        // disable inner padding of TableViewCell
        style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));

        // disable margin of TableViewCell
        style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0)));

        tableView.CellStyle = style;

        tableView.PreviewKeyDown += TableView_PreviewKeyDown;
        // handledEventsToo makes taps that a cell or editor already handled still reach
        // TableView_Tapped.
        tableView.AddHandler(
            UIElement.TappedEvent,
            new TappedEventHandler(TableView_Tapped),
            handledEventsToo: true);
    }

    /// <summary>
    /// Reads the table-wide IsEditing flag, not a per-cell one. It returns false when there is no
    /// current slot, the property is missing or non-bool, or reflection throws.
    /// </summary>
    public static bool IsCurrentSlotEditing(this TableView tableView)
    {
        if (tableView is null)
            return false;

        // True when CurrentCellSlot is null, giving the same early return as the slot pattern
        // elsewhere.
        if (tableView.CurrentCellSlot is { } == false)
            return false;

        try
        {
            var editingProp = tableView.GetType().GetProperty("IsEditing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (editingProp is null)
                return false;

            var val = editingProp.GetValue(tableView);
            return val is bool isEditing && isEditing;
        }
        catch
        { return false; }
    }

    /// <summary>
    /// Does nothing if the table is already editing, the slot's cell is not realized, the cell
    /// reports read-only, or PrepareForEdit is missing. With selectFullContent, it waits
    /// DefaultDelayMs, then focuses the cell's TextBox and selects all its text, so the next typed
    /// character replaces the old content. Every exception is swallowed.
    /// </summary>
    public static async Task EnterSlotEditingAsync(this TableView tableView, bool selectFullContent = false)
    {
        if (tableView.CurrentCellSlot is not TableViewCellSlot slot)
            return;

        try
        {
            var editingProp = tableView.GetType().GetProperty("IsEditing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var val = editingProp?.GetValue(tableView);
            if (val is bool isEditing && isEditing)
                return;

            var getCellFromSlotMethod = tableView.GetType().GetMethod("GetCellFromSlot", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (getCellFromSlotMethod == null)
                return;

            if (getCellFromSlotMethod.Invoke(tableView, [slot]) is not TableViewCell cell)
                return;

            // A missing or non-bool IsReadOnly leaves val not a true bool, so the cell is treated
            // as editable.
            val = cell.GetType().GetProperty("IsReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(cell);
            if (val is bool isReadonly && isReadonly)
                return;

            var prepareMethod = cell.GetType().GetMethod("PrepareForEdit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (prepareMethod == null)
                return;

            // EnqueueAsync runs the lambda on the table's UI thread and completes only after the
            // inner awaits finish, so callers awaiting this method see the delay and selection
            // done.
            await tableView.DispatcherQueue.EnqueueAsync(async () =>
            {
                try
                {
                    prepareMethod.Invoke(cell, null);

                    if (!selectFullContent)
                        return;

                    await Task.Delay(DefaultDelayMs);

                    // If the TextBox is not found or not yet loaded after the delay, editing still
                    // starts but nothing is selected.
                    if (cell.FindDescendant<TextBox>() is TextBox textBox && textBox.IsLoaded)
                    {
                        textBox.Focus(FocusState.Keyboard);
                        textBox.SelectAll();
                        return;
                    }
                }
                catch { }
            });
        }
        catch { }
    }

    /// <summary>
    /// Leaves edit mode on the current slot by calling SetIsEditing(false) on the table and then
    /// SetElement on the cell, both on the UI thread. It runs only when IsEditing reads as true.
    /// Each method is invoked null-conditionally, so a missing one just skips its step.
    /// </summary>
    public static async Task EndSlotEditingAsync(this TableView tableView)
    {
        try
        {
            if (tableView?.CurrentCellSlot is not TableViewCellSlot)
                return;

            var editingProp = tableView.GetType().GetProperty("IsEditing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var val = editingProp?.GetValue(tableView);
            if (val is not bool isEditing || isEditing == false)
                return;

            var getCellFromSlotMethod = tableView.GetType().GetMethod("GetCellFromSlot", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (getCellFromSlotMethod == null)
                return;

            // Looked up with NonPublic only, unlike the other lookups, so a public SetIsEditing
            // would not be found.
            var setIsEditingMethod = tableView.GetType().GetMethod("SetIsEditing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var cell = getCellFromSlotMethod.Invoke(tableView, [tableView.CurrentCellSlot.Value]);
            if (cell is null)
                return;

            var setElementMethod = cell.GetType().GetMethod("SetElement", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            await tableView.DispatcherQueue.EnqueueAsync(() =>
            {
                try
                {
                    setIsEditingMethod?.Invoke(tableView, [false]);
                    setElementMethod?.Invoke(cell, null);
                }
                catch { }
            });
        }
        catch { }
    }

    /// <summary>
    /// Injects a key-down then a key-up of the same virtual key at system level, so it reaches
    /// whatever element has focus, here the TextBox that EnterSlotEditingAsync focused. No modifier
    /// state is sent. If TryCreate returns null, nothing happens.
    /// </summary>
    public static void SimulateTextInput(this TableView tableView, VirtualKey key)
    {
        var injector = InputInjector.TryCreate();
        if (injector is null)
            return;

        var input = new InjectedInputKeyboardInfo
        {
            VirtualKey = (ushort)key,
            KeyOptions = InjectedInputKeyOptions.None
        };
        var outp = new InjectedInputKeyboardInfo
        {
            VirtualKey = (ushort)key,
            KeyOptions = InjectedInputKeyOptions.KeyUp
        };
        injector.InjectKeyboardInput([input, outp]);
    }

    /// <summary>
    /// Ends any active edit before changing the slot. No bounds are checked here, so callers must
    /// keep rowIndex and columnIndex in range.
    /// </summary>
    public static async Task MoveSelectedSlotAsync(
    this TableView tableView,
    int rowIndex,
    int columnIndex)
    {
        if (tableView is null)
            return;

        // If editing, end editing first (commit)
        if (tableView.IsCurrentSlotEditing())
            await tableView.EndSlotEditingAsync();

        tableView.CurrentCellSlot = new(rowIndex, columnIndex);
    }

    public static async Task MoveSelectedSlotUpAsync(this TableView tableView)
    {
        if (tableView.CurrentCellSlot is not TableViewCellSlot slot)
            return;

        // On row 0 this gives -1, and the check below leaves the slot unchanged.
        var newRow = slot.Row - 1;

        if (newRow >= 0)
            await tableView.MoveSelectedSlotAsync(newRow, slot.Column);
    }

    public static async Task MoveSelectedSlotDownAsync(this TableView tableView)
    {
        if (tableView.CurrentCellSlot is not TableViewCellSlot slot)
            return;

        var newRow = slot.Row + 1;

        // Stops at the last row: with 5 items, moving down from row 4 gives 5, which is not below
        // 5.
        if (newRow < tableView.Items.Count)
            await tableView.MoveSelectedSlotAsync(newRow, slot.Column);
    }

    /// <summary>
    /// Reads VisibleColumns from the column collection by reflection. It returns null when the
    /// property is missing or its value is not an IReadOnlyList&lt;TableViewColumn&gt;.
    /// </summary>
    public static IReadOnlyList<TableViewColumn>? TryGetVisibleColumns(
        this TableView tableView)
    {
        var colProp = tableView.Columns.GetType().GetProperty(
            "VisibleColumns",
            System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.NonPublic);

        var colVal = colProp?.GetValue(tableView.Columns);
        if (colVal is IReadOnlyList<TableViewColumn> vc)
            return vc;

        return null;
    }

    // -----------------
    // Helper functions
    // -----------------
    private static TableViewCell? TryGetCell(
        this TableView tableView,
        int rowIndex,
        int columnIndex)
    {
        if (rowIndex < 0 || rowIndex >= tableView.Items.Count)
            return null;

        // ContainerFromIndex yields no TableViewRow for rows that are not realized, so only rows
        // currently generated can be found.
        if (tableView.ContainerFromIndex(rowIndex) is not TableViewRow row)
            return null;

        // Matches each cell by the column stored in its Slot rather than its position in the Cells
        // list, so the order of cells in the presenter does not matter.
        foreach (var cell in EnumerateRowCells(row))
        {
            if (TryGetCellColumnIndex(cell) == columnIndex)
                return cell;
        }

        return null;
    }

    /// <summary>
    /// Looks for a GetCellContent taking the exact row type, then one taking object, and caches the
    /// result per column type, null included. A cached null throws NotSupportedException for every
    /// later cell of that type. If invocation fails, the row's own ToString is used as the cell
    /// text and searched instead.
    /// </summary>
    private static string? GetCellText(
        object column,
        object rowData,
        Dictionary<Type, System.Reflection.MethodInfo?> cache)
    {
        var colType = column.GetType();
        if (!cache.TryGetValue(colType, out var method))
        {
            method = colType.GetMethod(
                         "GetCellContent",
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public |
                         System.Reflection.BindingFlags.NonPublic,
                         [rowData.GetType()])
                     ?? colType.GetMethod(
                         "GetCellContent",
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public |
                         System.Reflection.BindingFlags.NonPublic,
                         [typeof(object)]);
            cache[colType] = method;
        }

        if (method == null)
            throw new NotSupportedException();

        try
        {
            var res = method.Invoke(column, [rowData]);
            return res?.ToString();
        }
        catch
        {
            return rowData.ToString();
        }
    }

    /// <summary>
    /// Because this is an iterator, the NotSupportedException for a row without a
    /// TableViewCellsPresenter is raised on the first MoveNext, inside TryGetCell's loop, not when
    /// this is called.
    /// </summary>
    private static IEnumerable<TableViewCell> EnumerateRowCells(TableViewRow row)
    {
        foreach (var child in FindChild<TableViewCellsPresenter>(row)?.Cells ?? throw new NotSupportedException())
            yield return child;
    }

    /// <summary>
    /// Tries a Slot property, then a Slot field, and returns -1 when neither yields an int Column,
    /// so that cell never matches a valid column index.
    /// </summary>
    private static int TryGetCellColumnIndex(TableViewCell cell)
    {
        var propInfo = cell.GetType().GetProperty("Slot",
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public |
                         System.Reflection.BindingFlags.NonPublic);
        if (propInfo != null)
        {
            var slotObj = propInfo.GetValue(cell);
            var col = TryGetSlotColumn(slotObj);
            if (col >= 0)
                return col;
        }

        var fieldInfo = cell.GetType().GetField("Slot",
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public |
                         System.Reflection.BindingFlags.NonPublic);
        if (fieldInfo != null)
        {
            var slotObj = fieldInfo.GetValue(cell);
            var col = TryGetSlotColumn(slotObj);
            if (col >= 0)
                return col;
        }

        return -1;
    }

    /// <summary>
    /// The slot arrives boxed, so Column is read by reflection as a property or else a field. A
    /// null slot or non-int value gives -1.
    /// </summary>
    private static int TryGetSlotColumn(object? slotObj)
    {
        if (slotObj is null)
            return -1;

        var colProp = slotObj.GetType().GetProperty("Column",
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public |
                         System.Reflection.BindingFlags.NonPublic);
        var colVal = colProp?.GetValue(slotObj);
        if (colVal is int ic)
            return ic;

        var colField = slotObj.GetType().GetField("Column",
                         System.Reflection.BindingFlags.Instance |
                         System.Reflection.BindingFlags.Public |
                         System.Reflection.BindingFlags.NonPublic);
        colVal = colField?.GetValue(slotObj);
        if (colVal is int ic2)
            return ic2;

        return -1;
    }

    /// <summary>
    /// Breadth-first search that tests the root itself first, so it returns the shallowest match,
    /// or the root when the root is already a TChild.
    /// </summary>
    private static TChild? FindChild<TChild>(DependencyObject root) where TChild : DependencyObject
    {
        Queue<DependencyObject> queue = [];
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            var node = queue.Dequeue();
            if (node is TChild target)
                return target;

            var count = VisualTreeHelper.GetChildrenCount(node);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(node, i);
                if (child is not null)
                    queue.Enqueue(child);
            }
        }

        return null;
    }

    /// <summary>
    /// Walks a dotted path such as "Word.Text": it reads Word from the row, then sets Text on that
    /// object. A null intermediate value, an unknown or read-only property, or a segment like
    /// "Items[0]" that names no property ends it without writing. Type mismatches thrown by
    /// SetValue are swallowed.
    /// </summary>
    private static void TrySetPropertyByPath(object target, string path, object? tarValue = null)
    {
        try
        {
            var parts = path.Split('.');
            object? currentObj = target;

            for (var i = 0; i < parts.Length; i++)
            {
                if (currentObj is null)
                    return;

                var prop = currentObj.GetType().GetProperty(parts[i],
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

                if (prop is null)
                    return;

                if (i == parts.Length - 1)
                {
                    if (!prop.CanWrite)
                        return;

                    // A null value for a non-nullable value type becomes that type's default: an
                    // int property gets 0. An int? or string property gets null as given.
                    var value = prop.PropertyType.IsValueType && Nullable.GetUnderlyingType(prop.PropertyType) is null && tarValue is null ?
                        Activator.CreateInstance(prop.PropertyType) :
                        tarValue;

                    prop.SetValue(currentObj, value);
                    return;
                }
                else
                {
                    currentObj = prop.GetValue(currentObj);
                }
            }
        }
        catch { /* Ignored */ }
    }

    /// <summary>
    /// Letters and digits start editing with full selection and then re-send the key so it lands in
    /// the editor. Enter starts editing without selection. Back and Delete clear the cell when it
    /// is not editing. Up and Down end any edit and move one row. Other keys pass through to the
    /// table.
    /// </summary>
    private static async void TableView_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (sender is not TableView tb)
            return;

        switch (e.Key)
        {
            case >= VirtualKey.Number0 and <= VirtualKey.Number9 or
            >= VirtualKey.A and <= VirtualKey.Z or
            >= VirtualKey.NumberPad0 and <= VirtualKey.NumberPad9:

                if (!tb.IsCurrentSlotEditing())
                {
                    await tb.EnterSlotEditingAsync(selectFullContent: true);
                    await Task.Delay(DefaultDelayMs);
                    // Rechecked so that a failed entry, such as on a read-only cell, sends no
                    // keystroke. Because editing is now active, the injected key comes back
                    // through this handler without being intercepted again.
                    if (tb.IsCurrentSlotEditing())
                        tb.SimulateTextInput(e.Key);
                    e.Handled = true;
                }
                break;

            case VirtualKey.Enter:
                if (!tb.IsCurrentSlotEditing())
                {
                    await tb.EnterSlotEditingAsync();
                    e.Handled = true;
                }
                break;

            case VirtualKey.Back:
            case VirtualKey.Delete:
                if (!tb.IsCurrentSlotEditing())
                {
                    // Passes no content, so the bound property becomes null, or the default value
                    // for a non-nullable value type.
                    tb.SetContentOfCurrentCell();
                    e.Handled = true;
                }
                break;

            case VirtualKey.Up:
                // Safe to call when not editing, since EndSlotEditingAsync returns early when
                // IsEditing is false.
                await tb.EndSlotEditingAsync();
                await tb.MoveSelectedSlotUpAsync();
                e.Handled = true;
                break;

            case VirtualKey.Down:
                await tb.EndSlotEditingAsync();
                await tb.MoveSelectedSlotDownAsync();
                e.Handled = true;
                break;

            case VirtualKey.LeftButton:
            case VirtualKey.RightButton:
                // Ignored
                break;
        }
    }

    /// <summary>
    /// Every tap on the table, handled ones included, tries to edit whatever CurrentCellSlot holds
    /// at that moment, with its text fully selected.
    /// </summary>
    private static async void TableView_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (sender is not TableView tb)
            return;

        await tb.EnterSlotEditingAsync(selectFullContent: true);
    }
}
