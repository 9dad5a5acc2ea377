// Stand-in for the visual-tree and dispatcher helpers of CommunityToolkit.WinUI (package
// CommunityToolkit.WinUI.Extensions, not served here); not the real library.
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace CommunityToolkit.WinUI;

public static class DependencyObjectExtensions
{
    /// <summary>The first element of type T below this one in the visual tree (breadth first).</summary>
    public static T FindDescendant<T>(this DependencyObject element) where T : DependencyObject
    {
        var queue = new Queue<DependencyObject>();
        queue.Enqueue(element);
        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(current, i);
                if (child is T match) return match;
                queue.Enqueue(child);
            }
        }
        return null;
    }
}

public static class FrameworkElementExtensions
{
    /// <summary>The logical children of a panel, content control, border or user control, recursively.</summary>
    public static IEnumerable<FrameworkElement> FindChildren(this FrameworkElement element)
    {
        IEnumerable<object> direct = element switch
        {
            Panel panel => panel.Children,
            ContentControl cc => new[] { cc.Content },
            Border border => new[] { border.Child },
            UserControl uc => new[] { uc.Content },
            _ => Array.Empty<object>(),
        };
        foreach (var child in direct.OfType<FrameworkElement>())
        {
            yield return child;
            foreach (var grandChild in child.FindChildren())
                yield return grandChild;
        }
    }
}

public static class DispatcherQueueExtensions
{
    /// <summary>Runs the action on the queue's thread and completes when it has run.</summary>
    public static Task EnqueueAsync(this DispatcherQueue dispatcher, Action function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
    {
        if (dispatcher.HasThreadAccess)
        {
            try { function(); return Task.CompletedTask; }
            catch (Exception e) { return Task.FromException(e); }
        }
        var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        if (!dispatcher.TryEnqueue(priority, () =>
            {
                try { function(); tcs.SetResult(); }
                catch (Exception e) { tcs.SetException(e); }
            }))
            tcs.SetException(new InvalidOperationException("Failed to enqueue the operation."));
        return tcs.Task;
    }

    /// <summary>Runs the asynchronous function on the queue's thread and completes when it has finished.</summary>
    public static Task EnqueueAsync(this DispatcherQueue dispatcher, Func<Task> function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
    {
        if (dispatcher.HasThreadAccess)
        {
            try { return function() ?? Task.CompletedTask; }
            catch (Exception e) { return Task.FromException(e); }
        }
        var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        if (!dispatcher.TryEnqueue(priority, async () =>
            {
                try { await function(); tcs.SetResult(); }
                catch (Exception e) { tcs.SetException(e); }
            }))
            tcs.SetException(new InvalidOperationException("Failed to enqueue the operation."));
        return tcs.Task;
    }
}
