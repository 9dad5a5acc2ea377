/*
 * A modal child window. On construction it makes the parent BaseWindow its native owner, copies
 * the parent's size and theme, and adds itself to a static list of open modals. ShowModal centres
 * it on a screen or on the parent, then activates and shows it; ShowModalAsync wraps that in a
 * task that completes when the window closes. The Escape handler is attached at the first
 * activation. On close the window leaves the list, re-enables and raises the parent unless the app
 * is exiting, and drops its parent and handlers. CloseAllOpen flags the exit and closes every
 * listed modal, newest first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Windowing;
using Windows.System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using WinAppTools.Native;
using WinRT.Interop;
using Windows.Graphics;
using Microsoft.UI.Xaml.Controls;
using WinUIEx;
using Microsoft.UI.Xaml.Media;
using System.Runtime.InteropServices;
using Microsoft.UI;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.UI.Base;


public class BaseModalWindow : BaseWindow
{
    public enum ModalType
    {
        ScreenCenter,

        ParentCenter
    }

    public enum BackdropType { None, Mica, Acrylic }

    public enum SizeStyle { Small, Medium, Large }

    /// <summary>The window's system backdrop, set from XAML.</summary>
    public BackdropType WindowBackdropType
    {
        // Uses the compiler-provided backing field through the C# field keyword.
        get => field;
        set
        {
            field = value;
            // A value of None assigns null, which removes any backdrop set before.
            SystemBackdrop = value switch
            {
                BackdropType.Mica => new MicaBackdrop(),
                BackdropType.Acrylic => new DesktopAcrylicBackdrop(),
                _ => null
            };
        }
    }

    /// <summary>A fixed window size in place of the parent's size, set from XAML.</summary>
    public SizeStyle WindowSizeStyle
    {
        get => field;
        set
        {
            field = value;
            // Any value other than Small or Medium gives 960×720. The size is applied at once, so
            // a style set after construction replaces the parent-sized dimensions.
            var (width, height) = value switch { SizeStyle.Small => (480, 400), SizeStyle.Medium => (720, 540), _ => (960, 720) };
            this.SetWindowSize(width, height);
        }
    }

    /// <summary>
    /// Shared by every modal: a window is added in the constructor and removed in its Closed
    /// handler.
    /// </summary>
    private static readonly List<BaseModalWindow> _openWindows = new();

    /// <summary>
    /// 是否有未關閉的 ModalWindow。供 MainWindow 判斷是否應阻止使用者關閉視窗。
    /// </summary>
    internal static bool HasOpenWindow => _openWindows.Count > 0;

    /// <summary>
    /// 應用程式是否正在退出進程中。為 true 時 ModalWindow 會略過「重新啟用父視窗」，
    /// 避免訊息迴圈結束前父視窗被喚醒後異端關閉。
    /// </summary>
    internal static bool IsApplicationExiting { get; private set; }

    /// <summary>
    /// 強制關閉所有開啟的 ModalWindow。供 Exit 流程在關閉 MainWindow 前呼叫，
    /// 避免未關閉的 ModalWindow 阻擋程序結束。
    /// </summary>
    internal static void CloseAllOpen()
    {
        IsApplicationExiting = true;
        // Each Close raises Closed, and that handler removes the window from _openWindows. The
        // loop therefore iterates a copy, because changing the list during a foreach over it would
        // throw.
        var snapshot = new List<BaseModalWindow>(_openWindows);
        // 逆序關閉，避免父子關係問題
        snapshot.Reverse();
        foreach (var w in snapshot)
        {
            try
            {
                // Set before Close so that the Closed handler skips re-enabling and raising the
                // parent.
                w._isClosingForAppExit = true;
                w.Close();
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(CloseAllOpen));
            }
        }

        // Windows still listed here are those whose Close threw or did not raise Closed.
        if (_openWindows.Count > 0)
        {
            var names = string.Join(", ", _openWindows.ConvertAll(w => w.GetType().Name));
            var logger = NLog.LogManager.GetCurrentClassLogger();
            logger.Warn($"結束程式時仍有 {_openWindows.Count} 個 Modal 視窗未關閉: {names}");
        }
    }
    private bool _isClosingForAppExit;

    public BaseWindow? mParentWindow { get; private set; }


    /// <summary>
    /// 是否啟用 Esc 關閉視窗。當視窗內有 ContentDialog 時建議設為 false。
    /// </summary>
    public bool EnableEscapeToClose { get; set; }
    /// <summary>
    /// 當按下 Esc 鍵時觸發事件。設定 <c>e.Cancel = true</c> 可以取消關閉。
    /// </summary>
    public event EventHandler<EscapeKeyEventArgs>? EscapeKeyPressed;

    public BaseModalWindow(BaseWindow parentWindow)
    {
        mParentWindow = parentWindow;

        IntPtr parentHandle = WindowNative.GetWindowHandle(parentWindow);

        IntPtr thisHandle = WindowNative.GetWindowHandle(this);
        // GWL_HWNDPARENT sets the native owner, which keeps this window above the parent in
        // z-order.
        NativeMethods.SetWindowLongPtr(thisHandle, NativeConstants.GWL_HWNDPARENT, parentHandle);

        // parentHandle is captured as a local, so re-enabling the parent still works after
        // mParentWindow is set to null below.
        this.Closed += (_, _) =>
        {
            _openWindows.Remove(this);
            if (!_isClosingForAppExit)
            {
                NativeMethods.EnableWindow(parentHandle, true);
                mParentWindow?.BringToFront();
            }
            mParentWindow = null;

            // Unsubscribe the preview key handler attached on activation.
            if (this.Content is UIElement contentElement)
            {
                contentElement.PreviewKeyDown -= OnContentPreviewKeyDown;
            }
            // Clears all subscribers so the closed window holds no references to them.
            EscapeKeyPressed = null;
        };

        this.ExtendsContentIntoTitleBar = true;
        WindowHelper.SetWindowSizeControl(this, false, false, false);

        AppWindow.TitleBar.PreferredHeightOption =
            Microsoft.UI.Windowing.TitleBarHeightOption.Collapsed;

        // 設定 ModalWindow 的尺寸與父視窗相同
        this.SetWindowSize(parentWindow.Width, parentWindow.Height);

        SetRequestedTheme(parentWindow.ActiveTheme);

        // Defer Content-dependent subscriptions until the window is Activated:
        // WinUIEx's Content assignment path calls path_activation() which can run very early
        // (before Content is in the visual tree), and touching Content.XamlRoot / its events
        // then crashes with `bad_cast to __IUIElementOverrides_Raw`.
        this.Activated += OnBaseModalWindowActivated;
        // Registered only after the setup above succeeds, so a window whose constructor threw is
        // never listed.
        _openWindows.Add(this);
    }

    private void OnBaseModalWindowActivated(object sender, WindowActivatedEventArgs e)
    {
        // One-shot handler: later activations must not attach PreviewKeyDown a second time.
        this.Activated -= OnBaseModalWindowActivated;

        // Content is now live in the visual tree. Wire Content-based handlers.
        if (this.Content is UIElement contentElement)
        {
            contentElement.PreviewKeyDown += OnContentPreviewKeyDown;
        }

    }

    private void OnContentPreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // The key is seen in the preview (tunnelling) phase, before any child control handles it.
        // When EnableEscapeToClose is false, Escape passes through untouched.
        if (e.Key == VirtualKey.Escape && EnableEscapeToClose)
        {
            // 若焦點在 ContentDialog 內（不論 Handled 狀態），交由 ContentDialog 自行處理。
            if (IsFocusInsideContentDialog())
            {
                return;
            }

            var args = new EscapeKeyEventArgs();
            EscapeKeyPressed?.Invoke(this, args);
            if (!args.Cancel)
            {
                // If a subscriber set Cancel, the window stays open and the key is left unhandled
                // for the controls below.
                Close();
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// 檢查焦點是否在當前視窗內的 ContentDialog 上。
    /// </summary>
    private bool IsFocusInsideContentDialog()
    {
        if (this.Content?.XamlRoot is null)
        {
            return false;
        }

        // Walks from the focused element up through its visual parents. Any ContentDialog ancestor
        // means focus is inside a dialog; reaching the root returns false.
        var focused = FocusManager.GetFocusedElement(Content.XamlRoot) as DependencyObject;
        while (focused is not null)
        {
            if (focused is ContentDialog)
            {
                return true;
            }

            focused = VisualTreeHelper.GetParent(focused);
        }

        return false;
    }

   

    public void ShowModal(ModalType modalType, DisplayArea? targetScreen = null)
    {
        switch (modalType)
        {
            case ModalType.ScreenCenter:
                SetScreenCenterPosition(targetScreen);
                break;
            case ModalType.ParentCenter:
                SetParentCenterPosition();
                break;
            default:
                SetScreenCenterPosition(targetScreen);
                break;
        }

        // Positions the window before showing it. Activate comes before AppWindow.Show so that the
        // window is shown already activated.
        Activate();
        AppWindow.Show();
    }
    public Task ShowModalAsync(ModalType modalType)
    {
        // The task never faults or cancels. It completes only when Closed fires.
        var tcs = new TaskCompletionSource();

        // 訂閱關閉事件
        this.Closed += OnClosed;

        ShowModal(modalType);

        return tcs.Task;

        void OnClosed(object sender, WindowEventArgs e)
        {
            this.Closed -= OnClosed;
            // TrySetResult instead of SetResult, so a second completion attempt cannot throw.
            tcs.TrySetResult();
        }
    }
    private void SetScreenCenterPosition(DisplayArea? targetScreen = null)
    {
        // 獲取主要顯示器
        var display = targetScreen ?? DisplayArea.GetFromWindowId(AppWindow.Id, DisplayAreaFallback.Nearest) ?? throw new InvalidOperationException();

        // 獲取顯示器工作區
        RectInt32 workArea = display.WorkArea;

        // 計算居中座標
        PointInt32 position = AppWindow.Position;
        // Example: a work area at X=0 with width 1920 and a window 720 wide gives X = 0 + (1920 −
        // 720) / 2 = 600. A window wider than the work area gets a negative offset and extends
        // past both edges equally.
        position.X = workArea.X + ((workArea.Width - AppWindow.Size.Width) / 2);
        position.Y = workArea.Y + ((workArea.Height - AppWindow.Size.Height) / 2);

        // 設定視窗位置
        AppWindow.Move(position);
    }

    private void SetParentCenterPosition()
    {
        // If the parent reference has been cleared, the window is not moved and keeps its current
        // position.
        if (mParentWindow is BaseWindow windowForCenterPosition)
        {
            // AppWindow positions and sizes are physical pixels, while this.Width and this.Height
            // are scaled by the parent's rasterization scale. Example: a parent at (100,100) with
            // size 1600×1000 and scale 1.5, and a modal of 720×540, gives a centre of (900,600)
            // and a target of (900 − 540, 600 − 405) = (360,195).
            var parentXamlRasterizationScale = windowForCenterPosition.Content.XamlRoot.RasterizationScale;
            var parentCenterPosition = windowForCenterPosition.AppWindow.Position;
            var parentCenterX = parentCenterPosition.X + (windowForCenterPosition.AppWindow.Size.Width / 2.0d);
            var parentCenterY = parentCenterPosition.Y + (windowForCenterPosition.AppWindow.Size.Height / 2.0d);
            
            var targetPosition = new PointInt32((int)(parentCenterX - ((this.Width * parentXamlRasterizationScale) / 2.0d)), (int)(parentCenterY - ((this.Height * parentXamlRasterizationScale) / 2.0d)));

            AppWindow.Move(targetPosition);
        }
        
    }
}

public class EscapeKeyEventArgs : EventArgs
{
    /// <summary>
    /// Set to true by an EscapeKeyPressed subscriber to keep the window open.
    /// </summary>
    public bool Cancel { get; set; }
}
