// Stand-in for the column types of WinUI.TableView (package WinUI.TableView, not served here);
// not the real library. A column knows its header, width and how to build a cell's display and
// editing element for a row.
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace WinUI.TableView;

public abstract partial class TableViewColumn : DependencyObject
{
    public object Header { get; set; }
    public GridLength Width { get; set; } = GridLength.Auto;
    public object Tag { get; set; }
    /// <summary>
    /// CanFilter and CanSort are only stored in this stub, since it has no headers to act on them.
    /// In WinUI.TableView, the column headers use these flags to offer sorting and filtering.
    /// </summary>
    public bool CanFilter { get; set; } = true;
    public bool CanSort { get; set; } = true;
    public bool IsReadOnly { get; set; }
    /// <summary>
    /// Rows here build a cell for every column in Columns, whatever its Visibility. Only
    /// VisibleColumns filters on it. WinUI.TableView does not show a column whose Visibility is
    /// Collapsed.
    /// </summary>
    public Visibility Visibility { get; set; } = Visibility.Visible;

    /// <summary>The row's value for this column (null where the column has no value of its own).</summary>
    public virtual object GetCellContent(object dataItem) => null;

    public abstract FrameworkElement GenerateElement(object dataItem);

    public virtual FrameworkElement GenerateEditingElement(object dataItem) => GenerateElement(dataItem);
}

public abstract partial class TableViewBoundColumn : TableViewColumn
{
    public Binding Binding { get; set; }

    /// <summary>Follows the binding path ("A.B", "[key]") on the row, then applies the converter.</summary>
    public override object GetCellContent(object dataItem)
    {
        var value = ReadPath(dataItem, Binding?.Path?.Path);
        return Binding?.Converter is { } converter
            ? converter.Convert(value, typeof(object), Binding.ConverterParameter, Binding.ConverterLanguage)
            : value;
    }

    internal static object ReadPath(object source, string path)
    {
        if (string.IsNullOrEmpty(path) || path == ".") return source;
        object current = source;
        foreach (var part in path.Split('.'))
        {
            if (current == null) return null;
            if (part.StartsWith('[') && part.EndsWith(']'))
            {
                string key = part[1..^1];
                if (current is System.Collections.IDictionary dict)
                {
                    current = dict.Contains(key) ? dict[key] : null;
                    continue;
                }
                var indexer = current.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.GetIndexParameters() is { Length: 1 } ps && (ps[0].ParameterType == typeof(string) || ps[0].ParameterType == typeof(int)));
                if (indexer == null) return null;
                object arg = indexer.GetIndexParameters()[0].ParameterType == typeof(int) ? int.Parse(key) : key;
                current = indexer.GetValue(current, new[] { arg });
            }
            else
            {
                current = current.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance)?.GetValue(current);
            }
        }
        return current;
    }

    protected Binding CopyBinding(object dataItem) => new()
    {
        Source = dataItem,
        Path = Binding?.Path,
        Mode = IsReadOnly ? BindingMode.OneWay : Binding?.Mode ?? BindingMode.OneWay,
        UpdateSourceTrigger = Binding?.UpdateSourceTrigger ?? UpdateSourceTrigger.Default,
        Converter = Binding?.Converter,
        ConverterParameter = Binding?.ConverterParameter,
    };
}

public partial class TableViewTextColumn : TableViewBoundColumn
{
    public override FrameworkElement GenerateElement(object dataItem)
    {
        var text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        text.SetBinding(TextBlock.TextProperty, CopyBinding(dataItem));
        return text;
    }

    public override FrameworkElement GenerateEditingElement(object dataItem)
    {
        var box = new TextBox();
        box.SetBinding(TextBox.TextProperty, CopyBinding(dataItem));
        return box;
    }
}

public partial class TableViewCheckBoxColumn : TableViewBoundColumn
{
    public override FrameworkElement GenerateElement(object dataItem)
    {
        var box = new CheckBox { IsEnabled = !IsReadOnly };
        box.SetBinding(CheckBox.IsCheckedProperty, CopyBinding(dataItem));
        return box;
    }
}

public partial class TableViewTemplateColumn : TableViewColumn
{
    public DataTemplate CellTemplate { get; set; }
    public DataTemplate EditingTemplate { get; set; }

    public override FrameworkElement GenerateElement(object dataItem) =>
        new ContentPresenter { Content = dataItem, ContentTemplate = CellTemplate };

    public override FrameworkElement GenerateEditingElement(object dataItem) =>
        new ContentPresenter { Content = dataItem, ContentTemplate = EditingTemplate ?? CellTemplate };
}

public partial class TableViewColumnsCollection : ObservableCollection<TableViewColumn>
{
    public IReadOnlyList<TableViewColumn> VisibleColumns => this.Where(c => c.Visibility == Visibility.Visible).ToList();

    public void AddRange(IEnumerable<TableViewColumn> columns)
    {
        foreach (var column in columns) Add(column);
    }
}
