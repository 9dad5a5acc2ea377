/*
 * Walks the XAML visual tree in both directions: up from an element to its first ancestor of a
 * type, and down to every descendant of a type.
 */
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using MediaDependencyObject = Microsoft.UI.Xaml.DependencyObject;

namespace Pelbenor.ai.Core.Helpers;

public static class VisualHelper
{
    public static T? GetListViewItem<T>(FrameworkElement frameworkElement) where T : class
    {
        // Finds the enclosing ListViewItem and returns its data item cast to T, or null when the
        // content is not a T.
        return GetAncestorOfType<ListViewItem>(frameworkElement).Content as T;
    }

    public static T GetAncestorOfType<T>(FrameworkElement child) where T : FrameworkElement
    {
        var parent = VisualTreeHelper.GetParent(child);
        // Climbs one parent per call until a T is found; reaching the root with no match returns
        // null.
        return parent == null || parent is T ? (T)parent : GetAncestorOfType<T>((FrameworkElement)parent);
    }

    public static IEnumerable<T> FindVisualChildren<T>(MediaDependencyObject depObj) where T : MediaDependencyObject
    {
        if (depObj == null) yield break;
        // Depth-first and lazy: a matching child is yielded before its own descendants, and
        // nothing is walked until enumerated.
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
        {
            var child = VisualTreeHelper.GetChild(depObj, i);

            if (child != null && child is T t)
                yield return t;

            foreach (T childOfChild in FindVisualChildren<T>(child))
                yield return childOfChild;
        }
    }
}
