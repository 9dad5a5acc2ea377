/*
 * Lets a MenuFlyoutSubItem's children be supplied as a list: assigning MyItems replaces the
 * sub-item's Items with the list's entries.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Extensions;

public static class MenuExtension
{
    public static readonly DependencyProperty MyItemsProperty =
        DependencyProperty.Register("MyItems", typeof(List<MenuFlyoutItem>), typeof(MenuExtension), new PropertyMetadata(new List<MenuFlyoutItem>(), (sender, e) =>
        {
            // Runs only when a different value is assigned, so adding to the same list later does
            // not change the menu; on any other element type the value is only stored.
            if (sender is MenuFlyoutSubItem subItem && e.NewValue is List<MenuFlyoutItem> newItems)
            {
                subItem?.Items.Clear();
                foreach (var item in newItems)
                {
                    subItem?.Items.Add(item);
                }
            }
        }));

    public static List<MenuFlyoutItem> GetMyItems(DependencyObject obj)
        => (List<MenuFlyoutItem>)obj.GetValue(MyItemsProperty);

    public static void SetMyItems(DependencyObject obj, List<MenuFlyoutItem> value)
        => obj.SetValue(MyItemsProperty, value);
}
