using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Windows.System;
using WinRT.Interop;

namespace WinAppTools.HotKey.WindowKey;

/// <summary>
/// System-wide hotkeys owned by one window: each is registered with RegisterHotKey on the
/// window's handle, and the WM_HOTKEY messages are read by subclassing the window. Closing the
/// window unregisters them all.
/// </summary>
public class WindowHotkeyManager
{
    private const int WM_HOTKEY = 0x0312;
    private const uint MOD_ALT = 0x0001;
    private const uint MOD_CONTROL = 0x0002;
    private const uint MOD_SHIFT = 0x0004;
    private const uint MOD_WIN = 0x0008;
    private const uint MOD_NOREPEAT = 0x4000;
    private static readonly UIntPtr SubclassId = new(0x484B4D);

    private delegate IntPtr SubclassProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, UIntPtr idSubclass, UIntPtr refData);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

    [DllImport("comctl32.dll")]
    private static extern bool SetWindowSubclass(IntPtr hWnd, SubclassProc pfnSubclass, UIntPtr uIdSubclass, UIntPtr dwRefData);

    [DllImport("comctl32.dll")]
    private static extern bool RemoveWindowSubclass(IntPtr hWnd, SubclassProc pfnSubclass, UIntPtr uIdSubclass);

    [DllImport("comctl32.dll")]
    private static extern IntPtr DefSubclassProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    private sealed record Entry(CustomVirtualKey Key, VirtualKeyModifiers Modifiers, HotkeyCallback Callback, object ExtArgs);

    private readonly IntPtr hwnd;
    // Held in a field so the delegate the window calls is not collected.
    private readonly SubclassProc subclassProc;
    private readonly Dictionary<int, Entry> entries = new();
    private int nextId = 1;

    public WindowHotkeyManager(Microsoft.UI.Xaml.Window window)
    {
        hwnd = WindowNative.GetWindowHandle(window);
        subclassProc = WndProc;
        SetWindowSubclass(hwnd, subclassProc, SubclassId, UIntPtr.Zero);
        window.Closed += (_, _) =>
        {
            foreach (var id in entries.Keys)
            {
                UnregisterHotKey(hwnd, id);
            }
            entries.Clear();
            RemoveWindowSubclass(hwnd, subclassProc, SubclassId);
        };
    }

    /// <summary>
    /// Registers the key and modifiers, replacing an earlier registration of the same pair. False
    /// when Windows refuses it, e.g. because another program holds the combination.
    /// </summary>
    public bool AddOrReplace(CustomVirtualKey key, VirtualKeyModifiers modifiers, HotkeyCallback callback, object extArgs = null)
    {
        Remove(key, modifiers);
        var id = nextId++;
        if (!RegisterHotKey(hwnd, id, ToWin32Modifiers(modifiers) | MOD_NOREPEAT, (uint)key))
        {
            return false;
        }
        entries[id] = new Entry(key, modifiers, callback, extArgs);
        return true;
    }

    /// <summary>
    /// Unregisters the key and modifiers; false when they were not registered.
    /// </summary>
    public bool Remove(CustomVirtualKey key, VirtualKeyModifiers modifiers)
    {
        foreach (var (id, entry) in entries)
        {
            if (entry.Key == key && entry.Modifiers == modifiers)
            {
                UnregisterHotKey(hwnd, id);
                entries.Remove(id);
                return true;
            }
        }
        return false;
    }

    private static uint ToWin32Modifiers(VirtualKeyModifiers modifiers)
    {
        uint result = 0;
        if (modifiers.HasFlag(VirtualKeyModifiers.Menu)) result |= MOD_ALT;
        if (modifiers.HasFlag(VirtualKeyModifiers.Control)) result |= MOD_CONTROL;
        if (modifiers.HasFlag(VirtualKeyModifiers.Shift)) result |= MOD_SHIFT;
        if (modifiers.HasFlag(VirtualKeyModifiers.Windows)) result |= MOD_WIN;
        return result;
    }

    private IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, UIntPtr idSubclass, UIntPtr refData)
    {
        if (msg == WM_HOTKEY && entries.TryGetValue((int)wParam, out var entry)
            && entry.Callback(entry.Key, entry.Modifiers, entry.ExtArgs))
        {
            return IntPtr.Zero;
        }
        return DefSubclassProc(hWnd, msg, wParam, lParam);
    }
}
