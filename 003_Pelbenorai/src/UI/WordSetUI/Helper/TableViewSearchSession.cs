/*
 * Holds the cells found by a table search together with a cursor over them, and can highlight the
 * cursor's cell in the owning TableView. Matches are built elsewhere and passed to the internal
 * constructor. Count and CurrentIndex raise PropertyChanged so that bindings update. The cursor
 * starts before the first match, so one of the Move methods must be called before
 * HighlightCurrentAsync does anything. The row and column are looked up again each time a cell is
 * highlighted.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using WinUI.TableView;

namespace Pelbenor.ai.UI.WordSetUI.Helper;

/// <summary>
/// 表示一個可導覽的搜尋工作階段，使用時必須先建立搜尋工作階段再取得項目進行搜尋
/// </summary>
public sealed class TableViewSearchSession : INotifyPropertyChanged
{
    private readonly List<TableViewCellMatch> matches;
    private readonly TableView                tableView;
    /// <summary>
    /// Maps a row item to an identity key; rows are matched through it when a match carries a Key.
    /// </summary>
    private readonly System.Func<object, object?> keySelector;


    public List<TableViewCellMatch> Matches => matches;

    internal TableViewSearchSession(
        TableView tableView,
        List<TableViewCellMatch> matches,
        System.Func<object, object?> keySelector)
    {
        this.tableView = tableView;
        this.matches = matches;
        this.keySelector = keySelector;

        // Count is assigned only here, so it reflects the list as given at construction.
        Count = matches.Count;
    }

    private int count;

    /// <summary>
    /// 搜尋項目數量，值變更時觸發 PropertyChanged 事件
    /// </summary>
    public int Count
    {
        get => count;
        private set => SetField(ref count, value);
    }

    /// <summary>
    /// A value of -1 means there is no current match; Current stays null until MoveFirst or
    /// MoveLast is called.
    /// </summary>
    private int currentIndex = -1;

    /// <summary>
    /// 顯示項目之間進行移動時，會變更此索引值，值變更時觸發 PropertyChanged 事件
    /// </summary>
    public int CurrentIndex
    {
        get => currentIndex;
        private set => SetField(ref currentIndex, value);
    }

    public bool HasResults => matches.Count > 0;

    public TableViewCellMatch? Current
    {
        get
        {
            if (CurrentIndex < 0 || CurrentIndex >= matches.Count)
                return null;

            return matches[CurrentIndex];
        }
    }

    public bool MoveFirst()
    {
        if (!HasResults)
            return false;

        CurrentIndex = 0;
        return true;
    }

    public bool MoveNext()
    {
        if (!HasResults)
            return false;

        // The cursor does not wrap around. With 3 matches and index 2, this returns false and the
        // index stays at 2; from -1 it moves to 0.
        if (CurrentIndex + 1 >= matches.Count)
            return false;

        CurrentIndex++;
        return true;
    }

    public bool MovePrevious()
    {
        if (!HasResults)
            return false;

        // Returns false at index 0 and also at -1, so MovePrevious cannot start a fresh session.
        if (CurrentIndex - 1 < 0)
            return false;

        CurrentIndex--;
        return true;
    }

    public bool MoveLast()
    {
        if (!HasResults)
            return false;

        CurrentIndex = matches.Count - 1;
        return true;
    }

    public async Task HighlightCurrentAsync(bool beginEdit = true)
    {
        if (Current is null)
            return;

        var resolved = ResolvePosition(Current);

        // If the row or column can no longer be found, nothing is highlighted and no error is
        // raised.
        if (resolved is not { } position)
            return;

        await tableView.HighlightCellAsync(
            position.itemIndex,
            position.columnIndex,
            beginEdit);
    }

    private (int itemIndex, int columnIndex)? ResolvePosition(TableViewCellMatch match)
    {
        var itemIndex = -1;

        // With a key, a row counts as found when its selected key is equal by Equals, so an item
        // replaced by one with an equal key still resolves. Without a key, the exact item instance
        // must still be present.
        if (keySelector is not null && match.Key is not null)
        {
            for (var i = 0; i < tableView.Items.Count; i++)
            {
                var item = tableView.Items[i];

                if (Equals(keySelector(item), match.Key))
                {
                    itemIndex = i;
                    break;
                }
            }
        }
        else
        {
            for (var i = 0; i < tableView.Items.Count; i++)
            {
                if (tableView.Items[i] == match.DataItem)
                {
                    itemIndex = i;
                    break;
                }
            }
        }

        if (itemIndex < 0)
            return null;

        // The column index is counted among the visible columns when that list is available. A
        // matched column that is hidden gives -1, so the method returns null.
        var columns = tableView.TryGetVisibleColumns() ?? tableView.Columns;

        var columnIndex = -1;

        for (var i = 0; i < columns.Count; i++)
        {
            if (columns[i] == match.Column)
            {
                columnIndex = i;
                break;
            }
        }

        if (columnIndex < 0)
            return null;

        return (itemIndex, columnIndex);
    }

    public sealed record TableViewCellMatch(
        object DataItem,
        WinUI.TableView.TableViewColumn Column,
        string Text,
        object? Key);

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        // Equal values return early without raising the event; for example, MoveFirst when already
        // at 0 notifies nothing.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
