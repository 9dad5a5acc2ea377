/*
 * Hooks the main window once, and both initializers share that hook: whichever runs first fixes
 * the window handle, and later calls only replace their callbacks. Tray clicks arrive as a private
 * message. A left click opens the window. A right click rebuilds the menu from the model provider,
 * shows it and maps the returned id back to a TrayMenuActions call. Session-end messages are
 * answered only once SessionEndActions are set. SetTranscribingState only swaps the tooltip.
 * Dispose takes the icon away first and then the hook.
 */
using System.Runtime.InteropServices;
using Pelbenor.ai.Core.Services.Interfaces;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// The main window's system-level behaviour: the tray icon (Shell_NotifyIcon) with its menu built
/// from <see cref="TrayMenuModel"/>, and log-off/shut-down handling. Both hook the main window's
/// procedure through a window subclass.
/// </summary>
public sealed class WindowBehaviorService : IWindowBehaviorService
{
    /// <summary>
    /// These are Win32 values under their header names, passed straight to the native calls
    /// declared below.
    /// </summary>
    private const uint WM_QUERYENDSESSION = 0x0011;
    private const uint WM_ENDSESSION = 0x0016;
    private const uint WM_LBUTTONUP = 0x0202;
    private const uint WM_RBUTTONUP = 0x0205;
    /// <summary>
    /// The shell posts this private message to the window for icon events. It lies in the WM_APP
    /// range (0x8000 to 0xBFFF), so it cannot clash with system messages.
    /// </summary>
    private const uint WM_TRAYICON = 0x8000 + 0x51; // WM_APP + n
    private const uint NIM_ADD = 0, NIM_MODIFY = 1, NIM_DELETE = 2;
    private const uint NIF_MESSAGE = 0x1, NIF_ICON = 0x2, NIF_TIP = 0x4;
    private const uint MF_STRING = 0x0, MF_GRAYED = 0x1, MF_POPUP = 0x10, MF_SEPARATOR = 0x800;
    private const uint TPM_RIGHTBUTTON = 0x2, TPM_RETURNCMD = 0x100;
    private const int IDI_APPLICATION = 32512;

    /// <summary>
    /// These are the menu item ids that TrackPopupMenu returns. They start at 1 because 0 means the
    /// menu was dismissed. Profile entries use 100 plus their index, so the profile at index 2 gets
    /// id 102.
    /// </summary>
    private const int CmdOpenMain = 1, CmdImport = 2, CmdBackgroundTasks = 3, CmdModelManager = 4, CmdPreferences = 5,
        CmdCheckUpdate = 6, CmdSignIn = 7, CmdSwitchAccount = 8, CmdExit = 9, CmdStartDefault = 10, CmdProfileBase = 100;

    /// <summary>
    /// Laid out field by field like the shell's wide-character icon structure, with the strings
    /// inlined as 128, 256 and 64 UTF-16 characters. Marshal.SizeOf therefore gives the full size
    /// that NewIconData puts in cbSize.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct NOTIFYICONDATA
    {
        public int cbSize;
        public IntPtr hWnd;
        public uint uID;
        public uint uFlags;
        public uint uCallbackMessage;
        public IntPtr hIcon;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szTip;
        public uint dwState;
        public uint dwStateMask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string szInfo;
        public uint uVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szInfoTitle;
        public uint dwInfoFlags;
        public Guid guidItem;
        public IntPtr hBalloonIcon;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct POINT { public int X; public int Y; }

    /// <summary>
    /// comctl32 calls this for each message sent to the subclassed window.
    /// </summary>
    private delegate IntPtr SubclassProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, IntPtr idSubclass, IntPtr refData);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)] private static extern bool Shell_NotifyIcon(uint message, ref NOTIFYICONDATA data);
    [DllImport("comctl32.dll")] private static extern bool SetWindowSubclass(IntPtr hWnd, SubclassProc proc, IntPtr id, IntPtr refData);
    [DllImport("comctl32.dll")] private static extern bool RemoveWindowSubclass(IntPtr hWnd, SubclassProc proc, IntPtr id);
    [DllImport("comctl32.dll")] private static extern IntPtr DefSubclassProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    [DllImport("user32.dll")] private static extern IntPtr LoadIcon(IntPtr hInstance, IntPtr name);
    [DllImport("kernel32.dll")] private static extern IntPtr GetModuleHandle(string? name);
    [DllImport("user32.dll")] private static extern IntPtr CreatePopupMenu();
    [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern bool AppendMenu(IntPtr menu, uint flags, IntPtr id, string? text);
    [DllImport("user32.dll")] private static extern int TrackPopupMenu(IntPtr menu, uint flags, int x, int y, int reserved, IntPtr hWnd, IntPtr rect);
    [DllImport("user32.dll")] private static extern bool DestroyMenu(IntPtr menu);
    [DllImport("user32.dll")] private static extern bool GetCursorPos(out POINT point);
    [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// This one delegate instance is used for both SetWindowSubclass and RemoveWindowSubclass.
    /// Removal identifies the subclass by this callback together with id zero.
    /// </summary>
    private readonly SubclassProc _subclassProc;
    /// <summary>
    /// The handle fixed by the first successful EnsureSubclass call. It is the icon's callback
    /// window, the menu owner and the window the subclass is removed from.
    /// </summary>
    private IntPtr _hwnd;
    private bool _subclassed;
    /// <summary>
    /// Becomes true only after a successful NIM_ADD. It guards the later modify and delete calls.
    /// </summary>
    private bool _iconAdded;
    /// <summary>
    /// Decides which tooltip text NewIconData fills in.
    /// </summary>
    private bool _isTranscribing;
    private Func<TrayMenuModel>? _menuModelProvider;
    private TrayMenuActions? _trayActions;
    private SessionEndActions? _sessionEndActions;

    public WindowBehaviorService()
    {
        // Kept in a field so the delegate handed to native code is not collected.
        _subclassProc = WindowProc;
    }

    public bool IsTrayAvailable => _iconAdded;

    /// <summary>
    /// Returns whether the icon is shown. A repeat call replaces the menu provider and actions but
    /// does not add a second icon. After a failed add, the next call tries again.
    /// </summary>
    public bool InitializeSystemTray(IntPtr mainWindowHwnd, Func<TrayMenuModel> menuModelProvider, TrayMenuActions actions)
    {
        _menuModelProvider = menuModelProvider;
        _trayActions = actions;
        // This must run first: it sets _hwnd, which NewIconData puts in the icon data as the
        // window that gets the click messages.
        EnsureSubclass(mainWindowHwnd);

        if (!_iconAdded)
        {
            // Tries the executable's own icon resource under id IDI_APPLICATION. If there is none,
            // it falls back to the system's stock application icon.
            var icon = LoadIcon(GetModuleHandle(null), IDI_APPLICATION);
            if (icon == IntPtr.Zero) icon = LoadIcon(IntPtr.Zero, IDI_APPLICATION);
            var data = NewIconData(NIF_MESSAGE | NIF_ICON | NIF_TIP);
            data.hIcon = icon;
            // If the add fails, _iconAdded stays false, so IsTrayAvailable reports no tray.
            _iconAdded = Shell_NotifyIcon(NIM_ADD, ref data);
        }
        return _iconAdded;
    }

    /// <summary>
    /// Stores the callbacks for WM_QUERYENDSESSION and WM_ENDSESSION. Until this runs, both
    /// messages go to DefSubclassProc.
    /// </summary>
    public void InitializeSessionEndHandling(IntPtr mainWindowHwnd, SessionEndActions actions)
    {
        _sessionEndActions = actions;
        EnsureSubclass(mainWindowHwnd);
    }

    public void ShowMainWindow() => _trayActions?.ShowMainWindow();

    public void ExitApplication() => _trayActions?.ExitApp();

    /// <summary>
    /// The state is stored even while there is no icon, so a later add shows the current tooltip.
    /// </summary>
    public void SetTranscribingState(bool isTranscribing)
    {
        _isTranscribing = isTranscribing;
        if (_iconAdded)
        {
            // Only the tip flag is set, so NIM_MODIFY changes the tooltip and leaves the icon and
            // callback message as they are.
            var data = NewIconData(NIF_TIP);
            Shell_NotifyIcon(NIM_MODIFY, ref data);
        }
    }

    /// <summary>
    /// Removes the icon before the subclass and resets both flags, so a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (_iconAdded)
        {
            var data = NewIconData(0);
            Shell_NotifyIcon(NIM_DELETE, ref data);
            _iconAdded = false;
        }
        if (_subclassed)
        {
            RemoveWindowSubclass(_hwnd, _subclassProc, IntPtr.Zero);
            _subclassed = false;
        }
    }

    /// <summary>
    /// Builds the structure that every shell call uses. hWnd together with uID 1 identifies this
    /// icon, so add, modify and delete all have to carry the same window handle.
    /// </summary>
    private NOTIFYICONDATA NewIconData(uint flags) => new()
    {
        cbSize = Marshal.SizeOf<NOTIFYICONDATA>(),
        hWnd = _hwnd,
        uID = 1,
        uFlags = flags,
        uCallbackMessage = WM_TRAYICON,
        szTip = _isTranscribing ? "Pelbenor.ai (transcribing)" : "Pelbenor.ai",
        szInfo = string.Empty,
        szInfoTitle = string.Empty,
    };

    /// <summary>
    /// Subclasses at most once. A later call with another handle is ignored, and _hwnd keeps the
    /// first window.
    /// </summary>
    private void EnsureSubclass(IntPtr hwnd)
    {
        if (_subclassed) return;
        _hwnd = hwnd;
        // If this fails, _subclassed stays false, and the next initializer call tries again with
        // the handle it is given.
        _subclassed = SetWindowSubclass(hwnd, _subclassProc, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Handles tray clicks and, once session-end actions are set, the two end-session messages.
    /// Every other message, and these two when their guard fails, passes to DefSubclassProc.
    /// </summary>
    private IntPtr WindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, IntPtr idSubclass, IntPtr refData)
    {
        switch (msg)
        {
            case WM_TRAYICON:
                // The shell puts the mouse message in the low word of lParam. For example, a right
                // click arrives as 0x0205 and opens the menu. Other mouse events, such as moves,
                // are consumed without any action.
                uint mouse = (uint)((long)lParam & 0xFFFF);
                if (mouse == WM_LBUTTONUP) _trayActions?.ShowMainWindow();
                else if (mouse == WM_RBUTTONUP) ShowTrayMenu();
                return IntPtr.Zero;
            // A nonzero result lets the log-off or shut-down go ahead; zero is the request to hold
            // it.
            case WM_QUERYENDSESSION when _sessionEndActions != null:
                // Ask Windows to wait while work that must not be cut off is running.
                return _sessionEndActions.CanExitNow() ? new IntPtr(1) : IntPtr.Zero;
            // A zero wParam means the session end was called off, so nothing is done and the
            // message goes to the default procedure.
            case WM_ENDSESSION when _sessionEndActions != null && wParam != IntPtr.Zero:
                _sessionEndActions.ExitNow();
                return IntPtr.Zero;
        }
        return DefSubclassProc(hWnd, msg, wParam, lParam);
    }

    /// <summary>
    /// Builds a fresh menu from the current model on each right-click, shows it at the cursor and
    /// waits until it closes. DestroyMenu runs in finally, so it runs even if the chosen action
    /// throws.
    /// </summary>
    private void ShowTrayMenu()
    {
        // No menu is shown until InitializeSystemTray has supplied both the provider and the
        // actions.
        if (_menuModelProvider == null || _trayActions == null) return;
        var model = _menuModelProvider();
        var menu = CreatePopupMenu();
        try
        {
            AppendMenu(menu, MF_STRING, CmdOpenMain, model.OpenMainText);
            AppendMenu(menu, MF_SEPARATOR, IntPtr.Zero, null);
            if (model.IsLoggedIn)
            {
                var start = CreatePopupMenu();
                // While transcribing, every start entry is greyed out, so none of their ids can
                // come back from the menu.
                uint busy = model.IsTranscribing ? MF_GRAYED : 0;
                AppendMenu(start, MF_STRING | busy, CmdStartDefault, model.DefaultText);
                // The profile at index i gets id 100 + i. Dispatch subtracts the base to recover
                // i.
                for (int i = 0; i < model.ProfileTitles.Count; i++)
                    AppendMenu(start, MF_STRING | busy, CmdProfileBase + i, model.ProfileTitles[i]);
                // With MF_POPUP, the id argument carries the submenu handle. Destroying the parent
                // menu also destroys this submenu.
                AppendMenu(menu, MF_POPUP, start, model.StartTranscribeText);
                AppendMenu(menu, MF_STRING, CmdImport, model.ImportText);
                AppendMenu(menu, MF_STRING, CmdBackgroundTasks, model.BackgroundTaskManagerText);
                if (model.ShowModelManager) AppendMenu(menu, MF_STRING, CmdModelManager, model.ModelManagerText);
                AppendMenu(menu, MF_STRING, CmdPreferences, model.PreferencesText);
                AppendMenu(menu, MF_STRING, CmdCheckUpdate, model.CheckUpdateText);
            }
            else
            {
                AppendMenu(menu, MF_STRING, CmdSignIn, model.SignInText);
            }
            // Switch account can appear whether the user is signed in or not; only the model's
            // flag decides.
            if (model.ShowSwitchAccount) AppendMenu(menu, MF_STRING, CmdSwitchAccount, model.SwitchAccountText);
            AppendMenu(menu, MF_SEPARATOR, IntPtr.Zero, null);
            AppendMenu(menu, MF_STRING, CmdExit, model.ExitText);

            // The menu closes properly only when its owner is the foreground window.
            SetForegroundWindow(_hwnd);
            GetCursorPos(out var point);
            // TPM_RETURNCMD makes the call return the chosen id instead of posting WM_COMMAND. It
            // returns 0 when the menu is dismissed.
            int command = TrackPopupMenu(menu, TPM_RETURNCMD | TPM_RIGHTBUTTON, point.X, point.Y, 0, _hwnd, IntPtr.Zero);
            Dispatch(command);
        }
        finally
        {
            DestroyMenu(menu);
        }
    }

    /// <summary>
    /// Maps a menu id to its action. The 0 from a dismissed menu matches no case, so nothing runs.
    /// </summary>
    private void Dispatch(int command)
    {
        var a = _trayActions!;
        switch (command)
        {
            case CmdOpenMain: a.ShowMainWindow(); break;
            case CmdImport: a.ImportFile(); break;
            case CmdBackgroundTasks: a.OpenBackgroundTaskManager(); break;
            case CmdModelManager: a.OpenModelManager(); break;
            case CmdPreferences: a.OpenPreferences(); break;
            case CmdCheckUpdate: a.CheckUpdate(); break;
            case CmdSignIn: a.SignIn(); break;
            case CmdSwitchAccount: a.SwitchAccount(); break;
            case CmdExit: a.ExitApp(); break;
            case CmdStartDefault: a.StartDefault(); break;
            // This case must stay after the fixed ids. For example, id 103 starts the profile at
            // index 3, in the order of ProfileTitles.
            case >= CmdProfileBase: a.StartProfile(command - CmdProfileBase); break;
        }
    }
}
