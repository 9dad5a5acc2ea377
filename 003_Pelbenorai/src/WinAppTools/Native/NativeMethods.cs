using System;
using System.Runtime.InteropServices;

namespace WinAppTools.Native;

public static class NativeConstants
{
    /// <summary>
    /// SetWindowLongPtr index of a window's owner.
    /// </summary>
    public const int GWL_HWNDPARENT = -8;
}

/// <summary>
/// Win32 window calls of user32.dll.
/// </summary>
public static class NativeMethods
{
    [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
    private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

    [DllImport("user32.dll", EntryPoint = "SetWindowLongW", SetLastError = true)]
    private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool EnableWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bEnable);

    /// <summary>
    /// Sets a window value and returns the previous one. 32-bit Windows has no SetWindowLongPtr
    /// export, so there it goes to SetWindowLong.
    /// </summary>
    public static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
    {
        if (IntPtr.Size == 8)
        {
            return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
        }
        return new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
    }
}
