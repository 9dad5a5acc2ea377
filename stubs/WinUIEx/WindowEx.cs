// Stand-in for WinUIEx.WindowEx (package WinUIEx, not served here); not the real library.
// A Window with the size and presenter properties the app sets, kept on the window's AppWindow.
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;

namespace WinUIEx;

public enum WindowState { Normal, Minimized, Maximized }

public class WindowEx : Window
{
    private static readonly List<WindowEx> _windows = new();
    private double _minWidth, _minHeight, _maxWidth = double.PositiveInfinity, _maxHeight = double.PositiveInfinity;

    /// <summary>Open windows of this type, oldest first.</summary>
    public static IReadOnlyList<WindowEx> AllWindows
    {
        get { lock (_windows) return _windows.ToArray(); }
    }

    public WindowEx()
    {
        lock (_windows) _windows.Add(this);
        Closed += (_, _) => { lock (_windows) _windows.Remove(this); };
        AppWindow.Changed += (_, e) => { if (e.DidSizeChange) ApplyLimits(); };
    }

    private OverlappedPresenter Overlapped => AppWindow.Presenter as OverlappedPresenter;

    private double Scale => Content?.XamlRoot?.RasterizationScale ?? 1.0;

    /// <summary>Width in device-independent units.</summary>
    public double Width
    {
        get => AppWindow.Size.Width / Scale;
        set => this.SetWindowSize(value, Height);
    }

    /// <summary>Height in device-independent units.</summary>
    public double Height
    {
        get => AppWindow.Size.Height / Scale;
        set => this.SetWindowSize(Width, value);
    }

    /// <summary>
    /// The limits are kept here only by resizing the window back after a size change has already
    /// happened. WinUIEx applies them while Windows sizes the window, so a drag never goes past
    /// them there.
    /// </summary>
    public double MinWidth { get => _minWidth; set { _minWidth = value; ApplyLimits(); } }
    public double MinHeight { get => _minHeight; set { _minHeight = value; ApplyLimits(); } }
    public double MaxWidth { get => _maxWidth; set { _maxWidth = value; ApplyLimits(); } }
    public double MaxHeight { get => _maxHeight; set { _maxHeight = value; ApplyLimits(); } }

    private void ApplyLimits()
    {
        double width = Width, height = Height;
        double w = Math.Clamp(width, _minWidth, Math.Max(_minWidth, _maxWidth));
        double h = Math.Clamp(height, _minHeight, Math.Max(_minHeight, _maxHeight));
        if (w != width || h != height) this.SetWindowSize(w, h);
    }

    public bool IsAlwaysOnTop
    {
        get => Overlapped?.IsAlwaysOnTop ?? false;
        set { if (Overlapped != null) Overlapped.IsAlwaysOnTop = value; }
    }

    public bool IsResizable
    {
        get => Overlapped?.IsResizable ?? false;
        set { if (Overlapped != null) Overlapped.IsResizable = value; }
    }

    public bool IsMaximizable
    {
        get => Overlapped?.IsMaximizable ?? false;
        set { if (Overlapped != null) Overlapped.IsMaximizable = value; }
    }

    public bool IsMinimizable
    {
        get => Overlapped?.IsMinimizable ?? false;
        set { if (Overlapped != null) Overlapped.IsMinimizable = value; }
    }

    public bool IsTitleBarVisible
    {
        get => Overlapped?.HasTitleBar ?? false;
        set { Overlapped?.SetBorderAndTitleBar(Overlapped.HasBorder, value); }
    }

    public bool IsShownInSwitchers
    {
        get => AppWindow.IsShownInSwitchers;
        set => AppWindow.IsShownInSwitchers = value;
    }

    public WindowState WindowState
    {
        get => Overlapped?.State switch
        {
            OverlappedPresenterState.Maximized => WindowState.Maximized,
            OverlappedPresenterState.Minimized => WindowState.Minimized,
            _ => WindowState.Normal,
        };
        set
        {
            switch (value)
            {
                case WindowState.Maximized: Overlapped?.Maximize(); break;
                case WindowState.Minimized: Overlapped?.Minimize(); break;
                default: Overlapped?.Restore(); break;
            }
        }
    }

    /// <summary>Shows the window and brings it to the top of the z-order.</summary>
    public bool BringToFront() => WindowExtensions.BringToFront(this);
}
