using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// One visible row of the flattened template tree: the item, its depth and its expanded and
/// selected state.
/// </summary>
public sealed partial class TemplateTreeRowItem : ObservableObject
{
    public TemplateTreeRowItem(SummaryTemplateItem data, int depth, bool isRoot, bool isSystem)
    {
        Data = data;
        Depth = depth;
        IsRoot = isRoot;
        IsSystem = isSystem;
    }

    public SummaryTemplateItem Data { get; }
    public int Depth { get; }
    public bool IsRoot { get; }
    public bool IsSystem { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ChevronGlyph))]
    private bool _isExpanded;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SelectionIndicatorOpacity))]
    private bool _isSelected;

    public bool ShowChevron => IsRoot || Data.IsFolder;

    // ChevronDown when open, ChevronRight when closed.
    public string ChevronGlyph => IsExpanded ? "\uE70D" : "\uE76C";

    public double SelectionIndicatorOpacity => IsSelected ? 1.0 : 0.0;

    public Thickness IndentMargin => new(Depth * 16, 0, 0, 0);

    public void NotifyTitleChanged() => OnPropertyChanged(nameof(Data));
}
