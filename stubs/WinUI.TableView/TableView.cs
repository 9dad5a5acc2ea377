// Stand-in for WinUI.TableView.TableView (package WinUI.TableView, not served here); not the real
// library: a ListView whose rows hold one cell per column, with a current cell that can be
// edited. No headers, sorting, filtering or grid lines.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace WinUI.TableView;

/// <summary>A cell position: row index and column index.</summary>
public readonly record struct TableViewCellSlot(int Row, int Column);

public partial class TableView : ListView
{
    /// <summary>
    /// AutoGenerateColumns is only stored in this stub. No columns are ever built from the items'
    /// properties, and the table shows only the columns added to Columns. WinUI.TableView, by
    /// contrast, generates a column for each property of the item type while this is true, which is
    /// its default.
    /// </summary>
    public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(
        nameof(AutoGenerateColumns), typeof(bool), typeof(TableView), new PropertyMetadata(true));

    public static readonly DependencyProperty RowContextFlyoutProperty = DependencyProperty.Register(
        nameof(RowContextFlyout), typeof(FlyoutBase), typeof(TableView), new PropertyMetadata(null));

    public static readonly DependencyProperty RowMinHeightProperty = DependencyProperty.Register(
        nameof(RowMinHeight), typeof(double), typeof(TableView), new PropertyMetadata(40d));

    public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register(
        nameof(CellStyle), typeof(Style), typeof(TableView), new PropertyMetadata(null));

    public TableView()
    {
        Columns.CollectionChanged += (_, _) => RebuildRows();
    }

    public TableViewColumnsCollection Columns { get; } = new();

    public bool AutoGenerateColumns
    {
        get => (bool)GetValue(AutoGenerateColumnsProperty);
        set => SetValue(AutoGenerateColumnsProperty, value);
    }

    public FlyoutBase RowContextFlyout
    {
        get => (FlyoutBase)GetValue(RowContextFlyoutProperty);
        set => SetValue(RowContextFlyoutProperty, value);
    }

    public double RowMinHeight
    {
        get => (double)GetValue(RowMinHeightProperty);
        set => SetValue(RowMinHeightProperty, value);
    }

    public Style CellStyle
    {
        get => (Style)GetValue(CellStyleProperty);
        set => SetValue(CellStyleProperty, value);
    }

    /// <summary>The current cell; setting it ends any edit in progress.</summary>
    public TableViewCellSlot? CurrentCellSlot
    {
        get => _currentCellSlot;
        set
        {
            if (_currentCellSlot == value) return;
            if (IsEditing) SetIsEditing(false);
            _currentCellSlot = value;
        }
    }

    private TableViewCellSlot? _currentCellSlot;

    internal bool IsEditing { get; private set; }

    internal void SetIsEditing(bool value)
    {
        if (IsEditing && !value && _currentCellSlot is { } slot) GetCellFromSlot(slot)?.SetElement();
        IsEditing = value;
    }

    internal TableViewCell GetCellFromSlot(TableViewCellSlot slot) =>
        (ContainerFromIndex(slot.Row) as TableViewRow)?.CellsPresenter?.Cells.FirstOrDefault(c => c.Slot.Column == slot.Column);

    public Task ScrollRowIntoView(int row)
    {
        if (row >= 0 && row < Items.Count) ScrollIntoView(Items[row]);
        return Task.CompletedTask;
    }

    public Task ScrollCellIntoView(TableViewCellSlot slot) => ScrollRowIntoView(slot.Row);

    public void DeselectAll() => SelectedItems.Clear();

    protected override DependencyObject GetContainerForItemOverride() => new TableViewRow();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is TableViewRow;

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        if (element is TableViewRow row)
        {
            row.MinHeight = RowMinHeight;
            row.ContextFlyout = RowContextFlyout;
            row.Build(this, IndexFromContainer(row), item);
        }
    }

    private void RebuildRows()
    {
        for (int i = 0; i < Items.Count; i++)
            if (ContainerFromIndex(i) is TableViewRow row) row.Build(this, i, Items[i]);
    }
}

public partial class TableViewRow : ListViewItem
{
    public TableViewCellsPresenter CellsPresenter { get; private set; }

    internal void Build(TableView table, int index, object item)
    {
        CellsPresenter = new TableViewCellsPresenter();
        int column = 0;
        foreach (var col in table.Columns)
        {
            var cell = new TableViewCell(table, col, item, new TableViewCellSlot(index, column++));
            if (table.CellStyle != null) cell.Style = table.CellStyle;
            CellsPresenter.Add(cell);
        }
        Content = CellsPresenter;
    }
}

public partial class TableViewCellsPresenter : StackPanel
{
    private readonly List<TableViewCell> _cells = new();

    public TableViewCellsPresenter()
    {
        Orientation = Orientation.Horizontal;
    }

    public IReadOnlyList<TableViewCell> Cells => _cells;

    internal void Add(TableViewCell cell)
    {
        _cells.Add(cell);
        Children.Add(cell);
    }
}

public partial class TableViewCell : ContentControl
{
    private readonly TableView _table;
    private readonly object _item;

    internal TableViewCell(TableView table, TableViewColumn column, object item, TableViewCellSlot slot)
    {
        _table = table;
        _item = item;
        Column = column;
        Slot = slot;
        if (column.Width.IsAbsolute) Width = column.Width.Value;
        SetElement();
        Tapped += (_, _) => _table.CurrentCellSlot = Slot;
    }

    public TableViewColumn Column { get; }

    public TableViewCellSlot Slot { get; }

    public bool IsReadOnly => Column.IsReadOnly;

    /// <summary>Shows the editing element and marks the table as editing this cell.</summary>
    internal void PrepareForEdit()
    {
        if (IsReadOnly) return;
        _table.CurrentCellSlot = Slot;
        Content = Column.GenerateEditingElement(_item);
        _table.SetIsEditing(true);
    }

    /// <summary>Shows the display element.</summary>
    internal void SetElement() => Content = Column.GenerateElement(_item);
}
