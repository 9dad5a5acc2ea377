// Stand-in for the CameraKit SDK (a camera vendor's device SDK that can't be had here): the
// notification hub the SDK posts device events through, a plain name-to-observers registry.
namespace CameraKit.Core.ToolKit;

public delegate void NotificationHandler(string notificationName, object? sender, object? userInfo);

public sealed class NotificationCenter
{
    private readonly Dictionary<string, List<NotificationHandler>> observers = new();

    public static NotificationCenter SharedCenter { get; } = new();

    public void RegisterObserver(string notificationName, NotificationHandler handler)
    {
        lock (observers)
        {
            if (!observers.TryGetValue(notificationName, out var list))
            {
                observers[notificationName] = list = new List<NotificationHandler>();
            }
            list.Add(handler);
        }
    }

    public void UnRegisterObserver(string notificationName, NotificationHandler handler)
    {
        lock (observers)
        {
            if (observers.TryGetValue(notificationName, out var list))
            {
                list.Remove(handler);
            }
        }
    }

    public void PostNotification(string notificationName, object? sender, object? userInfo)
    {
        NotificationHandler[] handlers;
        lock (observers)
        {
            handlers = observers.TryGetValue(notificationName, out var list) ? list.ToArray() : [];
        }
        foreach (var handler in handlers)
        {
            handler(notificationName, sender, userInfo);
        }
    }
}
