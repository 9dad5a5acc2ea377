/*
 * Declares the Win32 interop for a low-level keyboard hook on this window: the callback signature,
 * the native event struct, constants and imports, and fields for the window handle, the hook
 * handle and the callback delegate.
 */
using Microsoft.UI.Dispatching;
using System.Runtime.InteropServices;       // すべて P/Invoke
using Pelbenor.ai.UI.UserControls;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class SubtitlesWindow : WindowEx
{
    /// <summary>
    /// Hook callback signature: wParam holds the message id, such as WM_KEYDOWN or WM_SYSKEYDOWN,
    /// and lParam points to a KBDLLHOOKSTRUCT.
    /// </summary>
    private delegate nint LowLevelKeyboardProc(int nCode, nint wParam, nint lParam);

    public struct POINT { public int X, Y; }

    [StructLayout(LayoutKind.Sequential)]
    private struct KBDLLHOOKSTRUCT
    {
        public uint vkCode;
        public uint scanCode;
        public uint flags;
        public uint time;
        public nint dwExtraInfo;
    }

    private const int WH_KEYBOARD_LL = 13;
    private const int HC_ACTION = 0;
    private const uint WM_KEYDOWN = 0x0100;
    private const uint WM_SYSKEYDOWN = 0x0104;
    private const int VK_CONTROL = 0x11;

    private nint _windowHandle;
    private nint _keyboardHookHandle;
    /// <summary>
    /// Holding the delegate in a field stops it from being garbage collected while native code can
    /// still call it through the hook.
    /// </summary>
    private LowLevelKeyboardProc? _keyboardHookProc;

    [DllImport("user32.dll", SetLastError = true)]
    private static extern nint SetWindowsHookExW(int idHook, LowLevelKeyboardProc lpfn, nint hMod, uint dwThreadId);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool UnhookWindowsHookEx(nint hhk);

    [DllImport("user32.dll")]
    private static extern nint CallNextHookEx(nint hhk, int nCode, nint wParam, nint lParam);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern nint GetModuleHandleW(string? lpModuleName);

    [DllImport("user32.dll")]
    private static extern nint GetForegroundWindow();

    [DllImport("user32.dll")]
    private static extern short GetKeyState(int nVirtKey);

    [DllImport("user32.dll")]
    private static extern bool GetCursorPos(out POINT lpPoint);
}
