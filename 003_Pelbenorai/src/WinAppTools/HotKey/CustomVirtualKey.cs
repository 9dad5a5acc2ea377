using Windows.System;

namespace WinAppTools.HotKey;

/// <summary>
/// Keys a hotkey can use, valued as their Win32 virtual-key codes.
/// </summary>
public enum CustomVirtualKey : uint
{
    D = 0x44,
    L = 0x4C,
}

/// <summary>
/// Runs when a registered hotkey is pressed; extArgs is the object given at registration. True
/// marks the key press as handled.
/// </summary>
public delegate bool HotkeyCallback(CustomVirtualKey key, VirtualKeyModifiers modifiers, object extArgs);
