// Stand-in for WinUIEx.WindowExtensions (package WinUIEx, not served here); not the real library.
// Window helpers over AppWindow and the window handle.
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

[Flags]
public enum WindowStyle : uint
{
    Maximize = 0x00010000,
    Minimize = 0x00020000,
    ThickFrame = 0x00040000,
    SysMenu = 0x00080000,
    Caption = 0x00C00000,
    Visible = 0x10000000,
}

public static class WindowExtensions
{
    public static nint GetWindowHandle(this Window window) => WinRT.Interop.WindowNative.GetWindowHandle(window);

    private static double Scale(Window window) => window.Content?.XamlRoot?.RasterizationScale ?? 1.0;

    /// <summary>Sets the size in device-independent units.</summary>
    public static void SetWindowSize(this Window window, double width, double height)
    {
        double s = Scale(window);
        window.AppWindow.Resize(new SizeInt32((int)(width * s), (int)(height * s)));
    }

    public static void Move(this Window window, int x, int y) => window.AppWindow.Move(new PointInt32(x, y));

    public static void MoveAndResize(this Window window, double x, double y, double width, double height)
    {
        double s = Scale(window);
        window.AppWindow.MoveAndResize(new RectInt32((int)x, (int)y, (int)(width * s), (int)(height * s)));
    }

    public static void CenterOnScreen(this Window window, double? width = null, double? height = null)
    {
        if (width.HasValue || height.HasValue)
        {
            double s = Scale(window);
            window.SetWindowSize(width ?? window.AppWindow.Size.Width / s, height ?? window.AppWindow.Size.Height / s);
        }
        var area = DisplayArea.GetFromWindowId(window.AppWindow.Id, DisplayAreaFallback.Nearest).WorkArea;
        var size = window.AppWindow.Size;
        window.AppWindow.Move(new PointInt32(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2));
    }

    public static bool Hide(this Window window)
    {
        window.AppWindow.Hide();
        return true;
    }

    public static bool Show(this Window window)
    {
        window.AppWindow.Show();
        return true;
    }

    public static bool BringToFront(this Window window)
    {
        window.AppWindow.Show(true);
        window.AppWindow.MoveInZOrderAtTop();
        return true;
    }

    public static WindowStyle GetWindowStyle(this Window window)
    {
        // The style is built from the presenter's flags, and Visible is set even for a hidden
        // window. WinUIEx, by contrast, reads the window's actual style bits through the Win32
        // window-long call.
        WindowStyle style = WindowStyle.Visible;
        if (window.AppWindow.Presenter is OverlappedPresenter p)
        {
            if (p.IsMaximizable) style |= WindowStyle.Maximize;
            if (p.IsMinimizable) style |= WindowStyle.Minimize;
            if (p.IsResizable) style |= WindowStyle.ThickFrame;
            if (p.HasTitleBar) style |= WindowStyle.Caption | WindowStyle.SysMenu;
        }
        return style;
    }
}
