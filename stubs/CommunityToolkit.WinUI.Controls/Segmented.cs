// Stand-in for CommunityToolkit.WinUI.Controls.Segmented and SegmentedItem (packages
// CommunityToolkit.WinUI.Controls.*, not served here); not the real library: a ListView with
// one selected item, without the segmented look.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CommunityToolkit.WinUI.Controls;

public partial class Segmented : ListView
{
    public Segmented()
    {
        SelectionMode = ListViewSelectionMode.Single;
    }

    protected override DependencyObject GetContainerForItemOverride() => new SegmentedItem();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is SegmentedItem;
}

public partial class SegmentedItem : ListViewItem
{
}
