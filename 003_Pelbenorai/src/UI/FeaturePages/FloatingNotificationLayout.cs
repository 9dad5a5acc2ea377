using System;
using System.Runtime.InteropServices;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Windows.Graphics;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// Window style and placement shared by the floating notification windows: a borderless,
/// always-on-top toast outside the task switchers, placed at the top centre of a display.
/// </summary>
internal static class FloatingNotificationLayout
{
    [DllImport("user32.dll")]
    private static extern uint GetDpiForWindow(nint hwnd);

    public static void ApplyFloatingStyle(WindowEx window, int widthDip, int heightDip)
    {
        window.IsTitleBarVisible = false;
        window.IsResizable = false;
        window.IsMaximizable = false;
        window.IsMinimizable = false;
        window.IsAlwaysOnTop = true;
        window.IsShownInSwitchers = false;
        if (window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.SetBorderAndTitleBar(false, false);
        }
        window.SetWindowSize(widthDip, heightDip);
    }

    /// <summary>
    /// Sizes the window and moves it to the top centre of the work area of the display holding
    /// <paramref name="sourceWindowHandle"/>, or of the display holding the window itself when none is given.
    /// </summary>
    public static void MoveToTopCenter(WindowEx window, int widthDip, int heightDip, int topMarginDip, nint sourceWindowHandle)
    {
        var displayArea = sourceWindowHandle != 0
            ? DisplayArea.GetFromWindowId(Win32Interop.GetWindowIdFromWindow(sourceWindowHandle), DisplayAreaFallback.Primary)
            : DisplayArea.GetFromWindowId(window.AppWindow.Id, DisplayAreaFallback.Primary);
        var scale = GetDpiForWindow(window.GetWindowHandle()) / 96.0;
        if (scale <= 0)
        {
            scale = 1.0;
        }
        var width = (int)Math.Round(widthDip * scale);
        var height = (int)Math.Round(heightDip * scale);
        var area = displayArea.WorkArea;
        var x = area.X + (area.Width - width) / 2;
        var y = area.Y + (int)Math.Round(topMarginDip * scale);
        window.AppWindow.MoveAndResize(new RectInt32(x, y, width, height));
    }
}
