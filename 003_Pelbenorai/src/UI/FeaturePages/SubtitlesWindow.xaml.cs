/*
 * Runs the floating subtitles window, kept as a single static instance that other code opens,
 * closes and temporarily un-pins through static methods. It shows the original and translated
 * subtitle lists and a voice level bar. Its public helper methods turn view-model values into
 * text, visibility, brushes and layout values for the window's XAML bindings. Ctrl+8, Ctrl+9 and
 * Ctrl+0 shortcuts arrive through a process-wide low-level keyboard hook or, as a fallback,
 * through the content grid's KeyDown. A 300 ms timer hides the title bar once the cursor leaves
 * the window, and two bottom-corner grips resize the window by hand.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using System;
using System.Runtime.InteropServices;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using WinRT.Interop;
using WinUIEx;
using Image = Microsoft.UI.Xaml.Controls.Image;
using Windows.System;

using VirtualKey = global::Windows.System.VirtualKey;
using VirtualKeyModifiers = global::Windows.System.VirtualKeyModifiers;
using Point = Windows.Foundation.Point;
using Rect = Windows.Foundation.Rect;
using Grid = Microsoft.UI.Xaml.Controls.Grid;

using DispatcherQueueTimer = Microsoft.UI.Dispatching.DispatcherQueueTimer;
using Color = Windows.UI.Color;
using Window = Microsoft.UI.Xaml.Window;
using UIElement = Microsoft.UI.Xaml.UIElement;
using DependencyObject = Microsoft.UI.Xaml.DependencyObject;
using Brush = Microsoft.UI.Xaml.Media.Brush;
using Sentence = Pelbenor.ai.Core.Models.Sentence;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class SubtitlesWindow
    {
        /// <summary>
        /// The one floating subtitles window, or null while it is closed.
        /// </summary>
        public static SubtitlesWindow? Instance { get; private set; }

        /// <summary>
        /// Polls the cursor every 300 ms after the pointer leaves the content grid. It is only
        /// stopped when the pointer re-enters or the window closes, so it keeps hiding the title
        /// bar while the cursor stays outside.
        /// </summary>
        private readonly DispatcherQueueTimer mCheckCursorTimer;
        /// <summary>
        /// Ensures Tick is subscribed only once, even though Grid_PointerExited runs on every exit.
        /// </summary>
        private bool mCheckCursorTimerHooked;

        /// <summary>
        /// Used by the right-bottom grip to read and set the window size in pixels.
        /// </summary>
        private AppWindow _appWindow;
        private bool _isResizingLeftBottom;
        private bool _isResizingRightBottom;
        /// <summary>
        /// For the left-bottom grip this holds screen coordinates. For the right-bottom grip it
        /// holds coordinates relative to the window content.
        /// </summary>
        private Point _startPointerPosition;
        private Windows.Graphics.RectInt32 _startWindowBounds;

        /// <summary>
        /// One follower per list view; each reports user scrolling back into its own view-model
        /// flag.
        /// </summary>
        private readonly NewestFollower _originalFollower;
        private readonly NewestFollower _translationFollower;

        public SubtitlesWindow()
        {
            InitializeComponent();

            ExtendsContentIntoTitleBar = true;
            SetTitleBar(TitleBar);
            MinWidth = 300;
            MinHeight = 200;
            // The initial pin state comes from the shared view model, so a reopened window keeps
            // the last choice.
            IsAlwaysOnTop = SharedSubtitlesPageViewModel.IsAlwaysOnTop;

            // The timer is created on this window's dispatcher queue, so its ticks run on the UI
            // thread and may touch controls directly.
            mCheckCursorTimer = DispatcherQueue.CreateTimer();
            mCheckCursorTimer.Interval = TimeSpan.FromMilliseconds(300);

            _originalFollower = new NewestFollower(OriginalTextListView, () => ViewModel.IsNewestOnTop, isScrolling => ViewModel.IsOriginalTextListUserScrolling = isScrolling);
            _translationFollower = new NewestFollower(TranslationTextListView, () => ViewModel.IsNewestOnTop, isScrolling => ViewModel.IsTranslationTextListUserScrolling = isScrolling);

            // Both calls need the native window handle, so they run after InitializeComponent.
            RegisterDragEvents();
            InstallKeyboardHook();

            // Teardown on close: stop polling, remove the global hook, and release both followers.
            Closed += (_, _) =>
            {
                mCheckCursorTimer.Stop();
                UninstallKeyboardHook();
                _originalFollower.Detach();
                _translationFollower.Detach();
                // Destroy clears Instance before it closes the window, and Show may already have
                // made a newer window, so only a window that is still the registered instance
                // clears it.
                if (Instance == this)
                {
                    Instance = null;
                }
            };
        }

        /// <summary>
        /// Opens the subtitles window (or brings the open one forward) on the given transcript.
        /// </summary>
        public static void Show(Transcript transcript, bool hasTranslation)
        {
            // Creates the window only on the first call; later calls reuse it and just swap the
            // transcript and flags before activating.
            Instance ??= new SubtitlesWindow();
            Instance.ViewModel.Transcript = transcript;
            Instance.ViewModel.HasTranslation = hasTranslation;
            Instance.Activate();
        }

        /// <summary>
        /// Whether the transcript shown is translated; the shared view model lays the subtitles out
        /// for it, open window or not.
        /// </summary>
        public static void UpdateHasTranslation(bool hasTranslation)
        {
            // Writes to the app-wide view model rather than to Instance, so this works even when
            // no window exists.
            App.SharedSubtitlesPageViewModel.HasTranslation = hasTranslation;
        }

        /// <summary>
        /// Closes the subtitles window if it is open.
        /// </summary>
        public static void Destroy()
        {
            var window = Instance;
            Instance = null;
            window?.Close();
        }

        /// <summary>
        /// Takes the window off always-on-top (so a dialog of the main window can be seen); true when
        /// it was pinned and must be restored.
        /// </summary>
        public static bool SuspendAlwaysOnTop()
        {
            // Pair with RestoreAlwaysOnTop: pass it this return value so that only a window that
            // was pinned gets re-pinned.
            if (Instance is { IsAlwaysOnTop: true } window)
            {
                window.IsAlwaysOnTop = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-pins only when the matching SuspendAlwaysOnTop call returned true and a window is
        /// still open.
        /// </summary>
        public static void RestoreAlwaysOnTop(bool suspended)
        {
            if (suspended && Instance is { } window)
            {
                window.IsAlwaysOnTop = true;
            }
        }

        /// <summary>
        /// Shows the input level on the voice indicator: -60 dBFS and below is empty, 0 dBFS full.
        /// </summary>
        public void UpdateVolumeBar(double volumeInDB)
        {
            // May be called from an audio thread; the work is queued onto the UI thread, where
            // ActualWidth can be read.
            DispatcherQueue.TryEnqueue(() =>
            {
                var level = Math.Clamp((volumeInDB + 60.0) / 60.0, 0.0, 1.0);
                // The mask covers the unfilled part. For example, -30 dB gives level 0.5, so the
                // mask is half the bar's width; -70 dB clamps to 0, so the whole bar is masked.
                ViewModel.VolumeMaskWidth = VolumeBar.ActualWidth * (1.0 - level);
            });
        }

        /// <summary>
        /// Keeps the last lines of the text for the active line limit (index 0 is unlimited, 1 to 5
        /// keep that many lines).
        /// </summary>
        public string ProcessText(string text, int lineLimitIndex)
        {
            // Null text becomes an empty string. A limit of 0 or below returns the text unchanged.
            if (string.IsNullOrEmpty(text) || lineLimitIndex <= 0)
            {
                return text ?? string.Empty;
            }
            var lines = text.Split('\n');
            // Example: "a\nb\nc" with a limit of 2 has 3 lines, so lines[^2..] keeps "b\nc". Text
            // with no more lines than the limit is returned as is.
            return lines.Length <= lineLimitIndex ? text : string.Join('\n', lines[^lineLimitIndex..]);
        }

        private void NewestOriginalButton_Click(object sender, RoutedEventArgs e)
        {
            // Reset comes before the scroll, so the list follows new entries again after the jump.
            _originalFollower.Reset();
            _originalFollower.ScrollToNewest(disableAnimation: false);
        }

        private void NewestTranslationButton_Click(object sender, RoutedEventArgs e)
        {
            _translationFollower.Reset();
            _translationFollower.ScrollToNewest(disableAnimation: false);
        }

        /// <summary>
        /// 處理文本：
        /// - 收到 Sentence.NaN（清空訊號）→ 隱藏
        /// - 其他 → 顯示
        /// </summary>
        /// <param name="sentence"></param>
        /// <returns></returns>
        public Visibility ProcessTextVisibility(Sentence sentence)
        {
            // Sentence.NaN is the clear signal, so the row is hidden rather than shown empty.
            if (sentence == Sentence.NaN)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Shows the translated text only once there is text. Together with the loading method
        /// below, exactly one of the two is visible for any sentence other than NaN, and both are
        /// hidden for NaN.
        /// </summary>
        public Visibility ProcessTranslatedTextVisibility(Sentence sentence, string text)
        {
            if (sentence == Sentence.NaN || string.IsNullOrEmpty(text))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// The inverse of the text check: the loading indicator shows while the text is still null
        /// or empty.
        /// </summary>
        public Visibility ProcessTranslatedTextLoadingVisibility(Sentence sentence, string text)
        {
            if (sentence == Sentence.NaN || !string.IsNullOrEmpty(text))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        private void Grid_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Stopping before starting restarts the 300 ms interval, so the first check comes a
            // full interval after the latest exit.
            mCheckCursorTimer.Stop();

            if (mCheckCursorTimerHooked == false)
            {
                mCheckCursorTimer.Tick += CheckCursorTimer_Tick;
                mCheckCursorTimerHooked = true;
            }

            mCheckCursorTimer.Start();
        }

        private void CheckCursorTimer_Tick(object sender, object? e)
        {
            try
            {
                // Returning early leaves the timer running, so the check resumes on the first tick
                // after the drop-down closes.
                if (MyComboBox.IsDropDownOpen == true)
                {
                    //下拉選單開啟時，不切換標題列的顯示狀態。
                    return;
                }

                POINT cursorPosition = GetCursorPosition(); // 獲取游標位置
                Point cursorPoint = new Point(cursorPosition.X, cursorPosition.Y);

                // 獲取整個視窗的矩形範圍
                var bounds = AppWindow.Position;
                // AppWindow position and size are in screen pixels, the same space as
                // GetCursorPos, so the two can be compared directly.
                var windowBounds = new Rect(bounds.X, bounds.Y, AppWindow.Size.Width, AppWindow.Size.Height);

                // 如果滑鼠不在字幕視窗內
                if (!windowBounds.Contains(cursorPoint))
                {
                    SetTitleBarVisible(false);
                    return;
                }

                // The cursor is back inside the window but the timer keeps running; only
                // Grid_PointerEntered stops it.
                SetTitleBarVisible(true);
            }
            catch
            {

            }
        }

        private void Grid_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            mCheckCursorTimer.Stop();
            SetTitleBarVisible(true);
        }

        private void SetTitleBarVisible(bool isVisible)
        {
            // Both the window flag and the XAML TitleBar element are set, so the Ctrl+8 toggle,
            // which reads IsTitleBarVisible, stays in step with what is drawn.
            this.IsTitleBarVisible = isVisible;
            TitleBar.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        // 將快捷鍵的邏輯抽離成獨立方法，讓兩個地方都可以呼叫它
        private bool TryHandleShortcut(VirtualKey key)
        {
            // The callers check Ctrl first. The numeric VirtualKey values match Win32 virtual-key
            // codes, so the hook's raw vkCode can be cast and switched on here as well.
            switch (key)
            {
                // 1. 切換 Title Bar 顯示/隱藏 (Ctrl + 8 / Numpad 8)
                case VirtualKey.Number8:
                case VirtualKey.NumberPad8:
                    SetTitleBarVisible(!this.IsTitleBarVisible);
                    return true;

                // 2. 切換原文鏡像 (Ctrl + 9 / Numpad 9)
                case VirtualKey.Number9:
                case VirtualKey.NumberPad9:
                    ViewModel.IsMirrorOriginalTextGrid = !ViewModel.IsMirrorOriginalTextGrid;
                    return true;

                // 3. 切換譯文鏡像 (Ctrl + 0 / Numpad 0)
                case VirtualKey.Number0:
                case VirtualKey.NumberPad0:
                    ViewModel.IsMirrorTranslationTextGrid = !ViewModel.IsMirrorTranslationTextGrid;
                    return true;

                default:
                    return false;
            }
        }

        // 視窗焦點路徑的快捷鍵處理
        private void ContentGrid_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // 確認 Ctrl 是否有被同時按住
            var ctrlState = InputKeyboardSource.GetKeyStateForCurrentThread((VirtualKey)VK_CONTROL);
            // Without Ctrl held, plain digit keys pass through to the focused control.
            if (!ctrlState.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down))
            {
                return;
            }

            // 只要有按到我們定義的數字鍵，就 e.Handled = true
            if (TryHandleShortcut(e.Key))
            {
                //這行用於避免：多按快速鍵鍵盤嘟聲聲響
                e.Handled = true;
            }
        }

        private void InstallKeyboardHook()
        {
            try
            {
                // The handle is kept so the hook callback can compare it with the foreground
                // window.
                _windowHandle = WindowNative.GetWindowHandle(this);
                // The delegate is stored in a field so it is not garbage-collected while native
                // code still holds the hook callback.
                _keyboardHookProc = KeyboardHookCallback;

                // A WH_KEYBOARD_LL hook with thread id 0 sees keystrokes for the whole desktop, so
                // the callback filters by foreground window itself.
                _keyboardHookHandle = SetWindowsHookExW(
                    WH_KEYBOARD_LL,
                    _keyboardHookProc,
                    GetModuleHandleW(null),
                    0);

                // A zero handle means installation failed. The shortcuts then work only through
                // ContentGrid_KeyDown, while the window has keyboard focus.
                if (_keyboardHookHandle == nint.Zero)
                {
                    // 安裝失敗 → 記錄 Win32 錯誤碼並退回視窗焦點路徑
                    var winError = Marshal.GetLastWin32Error();
                    App.LogException(
                        new InvalidOperationException($"字幕視窗鍵盤掛鉤安裝失敗，Win32Error={winError}（將退回 ContentGrid.KeyDown）"),
                        nameof(InstallKeyboardHook));
                }
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(InstallKeyboardHook));
            }
        }

        private void UninstallKeyboardHook()
        {
            if (_keyboardHookHandle != nint.Zero)
            {
                // The handle is cleared after unhooking, so a second call (for example a repeated
                // close) does nothing.
                UnhookWindowsHookEx(_keyboardHookHandle);
                _keyboardHookHandle = nint.Zero;
            }
            _keyboardHookProc = null;
        }

        private nint KeyboardHookCallback(int nCode, nint wParam, nint lParam)
        {
            // By the hook contract, codes other than HC_ACTION must go straight to CallNextHookEx
            // without being processed.
            if (nCode == HC_ACTION)
            {
                var msg = (uint)wParam;
                // WM_SYSKEYDOWN is included so combinations that Windows reports as system keys
                // are still caught.
                if (msg == WM_KEYDOWN || msg == WM_SYSKEYDOWN)
                {
                    // GetKeyState's high bit (0x8000) is set while the key is held. The foreground
                    // check keeps the shortcuts from firing while another application is active.
                    if (GetForegroundWindow() == _windowHandle && (GetKeyState(VK_CONTROL) & 0x8000) != 0)
                    {
                        var info = Marshal.PtrToStructure<KBDLLHOOKSTRUCT>(lParam);
                        if (TryHandleShortcut((VirtualKey)info.vkCode))
                        {
                            // A nonzero return swallows the keystroke, so it never reaches the
                            // window and ContentGrid_KeyDown cannot toggle the same setting a
                            // second time.
                            return 1;
                        }
                    }
                }
            }
            return CallNextHookEx(_keyboardHookHandle, nCode, wParam, lParam);
        }

        /// <summary>
        /// 獲取游標位置
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public POINT GetCursorPosition()
        {
            // Returns screen coordinates in pixels and throws when the Win32 call fails.
            if (GetCursorPos(out POINT point))
            {
                return point;
            }
            throw new InvalidOperationException("Unable to get cursor position");
        }

        // 當 ProcessingTextBlock 的大小發生變化時，確保新文字顯示在最下方
        private void ProcessingTextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Scrolls the nearest ancestor ScrollViewer to its end as the text grows, so the
            // newest text stays in view.
            if (sender is FrameworkElement textBlock)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(textBlock);

                // 向上遍歷父容器，直到找到 ScrollViewer
                while (parent != null && !(parent is ScrollViewer))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }

                // Does nothing when no ancestor is a ScrollViewer; the loop stops at the root,
                // where GetParent returns null.
                if (parent is ScrollViewer scrollViewer)
                {
                    // 使用 ChangeView 滾動到最下面
                    scrollViewer.ChangeView(null, scrollViewer.ScrollableHeight, null, false);
                }
            }
        }

        // 通過視覺樹遍歷找到 ScrollViewer
        private static ScrollViewer? FindScrollViewer(DependencyObject parent)
        {
            // Searches exactly two levels down, the children's children, and returns the first
            // ScrollViewer found there. Deeper or shallower viewers are not found, and the result
            // is null then.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                for (int j = 0; j <= VisualTreeHelper.GetChildrenCount(child) - 1; j++)
                {
                    var elementChild = VisualTreeHelper.GetChild(child, j);
                    if (elementChild is ScrollViewer sv)
                        return sv;  // 找到後返回 ScrollViewer
                }
            }
            return null; // 沒有找到 ScrollViewer
        }

        /// <summary>
        /// Makes a text area visible only when the selected mode index equals the mode that area
        /// belongs to.
        /// </summary>
        public Visibility TextModeVisibility(int selectedTextModeIndex, int textMode) =>
            selectedTextModeIndex == textMode ? Visibility.Visible : Visibility.Collapsed;

        // ===================== CloudTranscription × Official_API mirror-and-translate =================
        // `TextMode = 0` 純原文、`TextMode = 1` 純譯文、`TextMode = 2` 原文+譯文雙區。
        //
        // 以「TextBlock 實際綁定的文字」決定各 locale 區的顯示/隱藏與 loading。
        // ==========================================================================================

        private static string Locale1EffectiveText(string textByLocale1, string originalDisplayText, int textModeIndex) =>
            textModeIndex == 0 ? originalDisplayText : textByLocale1;

        /// <summary>
        /// Mode 1 routes the translation display text into locale 2 and mode 0 routes the original
        /// into locale 1 (see the method above); in mode 2 each area shows its own locale text.
        /// </summary>
        private static string Locale2EffectiveText(string textByLocale2, string translationDisplayText, int textModeIndex) =>
            textModeIndex == 1 ? translationDisplayText : textByLocale2;

        /// <summary>
        /// Both wrappers pick the effective text first and then apply the same last-lines limit as
        /// ProcessText.
        /// </summary>
        public string Locale1ProcessText(string textByLocale1, string originalDisplayText, int textModeIndex, int lineLimitIndex) => ProcessText(Locale1EffectiveText(textByLocale1, originalDisplayText, textModeIndex), lineLimitIndex);
        public string Locale2ProcessText(string textByLocale2, string translationDisplayText, int textModeIndex, int lineLimitIndex) => ProcessText(Locale2EffectiveText(textByLocale2, translationDisplayText, textModeIndex), lineLimitIndex);

        /// <summary>
        /// Visibility and loading state are judged on the same effective text that the TextBlock
        /// shows, so the loading indicator never appears over visible text.
        /// </summary>
        public Visibility Locale1ProcessTextVisibility(Sentence sentence, string textByLocale1, string originalDisplayText, int textModeIndex) =>
            ProcessTranslatedTextVisibility(sentence, Locale1EffectiveText(textByLocale1, originalDisplayText, textModeIndex));

        public Visibility Locale2ProcessTextVisibility(Sentence sentence, string textByLocale2, string translationDisplayText, int textModeIndex) =>
            ProcessTranslatedTextVisibility(sentence, Locale2EffectiveText(textByLocale2, translationDisplayText, textModeIndex));

        public Visibility Locale1ProcessTextLoadingVisibility(Sentence sentence, string textByLocale1, string originalDisplayText, int textModeIndex) =>
            ProcessTranslatedTextLoadingVisibility(sentence, Locale1EffectiveText(textByLocale1, originalDisplayText, textModeIndex));

        public Visibility Locale2ProcessTextLoadingVisibility(Sentence sentence, string textByLocale2, string translationDisplayText, int textModeIndex) =>
            ProcessTranslatedTextLoadingVisibility(sentence, Locale2EffectiveText(textByLocale2, translationDisplayText, textModeIndex));

        // localN 區的顏色：本身等於原文的那一欄走 original；等於譯文的那一欄走 translation。
        // textMode=原文：locale1 固定走 original；textMode=譯文：locale2 固定走 translation。
        public SolidColorBrush Locale1TextBrush(bool isLocale1Original, int textModeIndex, SolidColorBrush original, SolidColorBrush translation) =>
            textModeIndex == 0 ? original :
            (isLocale1Original ? original : translation);

        /// <summary>
        /// In mode 2 locale 2 always takes the brush that locale 1 does not. Example:
        /// isLocale1Original false gives locale 1 the translation brush and locale 2 the original
        /// brush.
        /// </summary>
        public SolidColorBrush Locale2TextBrush(bool isLocale1Original, int textModeIndex, SolidColorBrush original, SolidColorBrush translation) =>
            textModeIndex == 1 ? translation :
            (isLocale1Original ? translation : original);

        // ListView 區的鏡像語意：`true` = 180° 鏡像（ScaleY=-1）；`false` = 預設方向（ScaleY=1）。
        public double IsMirrorGridForScaleTransform(bool isMirror) => isMirror ? -1 : 1;

        // `ViewModel.IsNewestOnTop`: `false`→最新字幕在列表底部（向上長）；`true`→最新字幕在列表頂部（向下長）。
        public VerticalAlignment NewestListAlignment(bool isNewestOnTop) => isNewestOnTop ? VerticalAlignment.Top : VerticalAlignment.Bottom;

        /// <summary>
        /// Places the jump-to-newest button 20 px inside whichever edge receives new entries.
        /// </summary>
        public Thickness NewestButtonMargin(bool isNewestOnTop) => isNewestOnTop ? new Thickness(0, 20, 0, 0) : new Thickness(0, 0, 0, 20);

        /// <summary>
        /// Aligned with the list's newest-entry edge, so the button sits where new lines appear.
        /// </summary>
        public VerticalAlignment NewestButtonAlignment(bool isNewestOnTop) => isNewestOnTop ? VerticalAlignment.Top : VerticalAlignment.Bottom;

        // 圖示的上下翻轉：`true`（最新在頂部）= `ScaleY=-1`；`false`（最新在底部）= `ScaleY=1`。
        public double NewestButtonArrowScaleY(bool isNewestOnTop) => isNewestOnTop ? -1 : 1;
        // =========================================== CloudTranscription logic end ====================================================================

        // === MOVE AND RESIZE WINDOW ===
        private void RegisterDragEvents()
        {
            // The AppWindow is reached through the native handle so the grips can resize in
            // pixels.
            var hwnd = WindowNative.GetWindowHandle(this);
            var windowId = Win32Interop.GetWindowIdFromWindow(hwnd);
            _appWindow = AppWindow.GetFromWindowId(windowId);

            // Only the right-bottom grip's handlers are attached in code here.
            ResizeIconRightBottom.PointerPressed += ResizeIconRightBottom_PointerPressed;
            ResizeIconRightBottom.PointerMoved += ResizeIconRightBottom_PointerMoved;
            ResizeIconRightBottom.PointerReleased += ResizeIconRightBottom_PointerReleased;
        }

        private void ResizeIconLeftBottom_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            _isResizingLeftBottom = true;
            // Screen coordinates are used because this grip also moves the window, and
            // window-relative points would shift under the pointer.
            var startCursor = GetCursorPosition();
            _startPointerPosition = new Point(startCursor.X, startCursor.Y);
            _startWindowBounds = new Windows.Graphics.RectInt32(_appWindow.Position.X, _appWindow.Position.Y, _appWindow.Size.Width, _appWindow.Size.Height);

            (sender as UIElement)?.CapturePointer(e.Pointer);
        }

        private void ResizeIconRightBottom_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            _isResizingRightBottom = true;
            // Passing null gives coordinates relative to the window content. This works here
            // because resizing from this corner never moves the window's origin.
            _startPointerPosition = e.GetCurrentPoint(null).Position;
            _startWindowBounds = new Windows.Graphics.RectInt32(_appWindow.Position.X, _appWindow.Position.Y, _appWindow.Size.Width, _appWindow.Size.Height);

            (sender as UIElement)?.CapturePointer(e.Pointer);
        }

        private void ResizeIconLeftBottom_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            if (_isResizingLeftBottom)
            {
                // Screen coordinates stay stable while the window itself is moved.
                var currentCursor = GetCursorPosition();
                var currentPointerPosition = new Point(currentCursor.X, currentCursor.Y);

                // 計算滑鼠移動的變化量
                // 抓左下角向「左下拉」時，寬度應增加、X 應往左平移
                double deltaX = _startPointerPosition.X - currentPointerPosition.X;
                double deltaY = currentPointerPosition.Y - _startPointerPosition.Y;

                int newCalculatedWidth = (int)(_startWindowBounds.Width + deltaX);
                int newCalculatedHeight = (int)(_startWindowBounds.Height + deltaY);

                // 為了保持左下角固定，X 座標也隨著寬度的改變而偏移 (往左移加寬度)
                int newX = _startWindowBounds.X - (int)deltaX;

                // These limits match the constructor's MinWidth and MinHeight. When a move would
                // go below them, nothing is applied and the baseline stays put, so resizing
                // resumes once the cursor comes back into range.
                if (newCalculatedWidth > 300 && newCalculatedHeight > 200)
                {
                    this.MoveAndResize(newX, _startWindowBounds.Y, newCalculatedWidth, newCalculatedHeight);
                    // 更新基準點，讓縮放過程保持平滑不累積誤差
                    _startPointerPosition = currentPointerPosition;
                    // The baseline moves with each applied step, so every delta is measured from
                    // the last applied state.
                    _startWindowBounds = new Windows.Graphics.RectInt32(newX, _startWindowBounds.Y, newCalculatedWidth, newCalculatedHeight);
                }
            }
        }

        private void ResizeIconRightBottom_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            if (_isResizingRightBottom)
            {
                var currentPointerPosition = e.GetCurrentPoint(null).Position;

                // 計算滑鼠移動的變化量
                double deltaX = currentPointerPosition.X - _startPointerPosition.X;
                double deltaY = currentPointerPosition.Y - _startPointerPosition.Y;

                // The current size plus the movement since the last applied point is used, so each
                // step builds on what the window really has.
                int newCalculatedWidth = (int)(_appWindow.Size.Width + deltaX);
                int newCalculatedHeight = (int)(_appWindow.Size.Height + deltaY);

                // Steps that would reach MinWidth or MinHeight are dropped without moving the
                // baseline, so the drag picks up again when the cursor returns.
                if (newCalculatedWidth > this.MinWidth && newCalculatedHeight > this.MinHeight)
                {
                    _appWindow.Resize(new Windows.Graphics.SizeInt32(newCalculatedWidth, newCalculatedHeight));
                    // 更新基準點，讓縮放過程保持平滑不累積誤差
                    _startPointerPosition = currentPointerPosition;
                }
            }
        }

        private void ResizeIconLeftBottom_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Clearing the flag before the capture is released ensures no later move event resizes
            // the window.
            _isResizingLeftBottom = false;
            (sender as UIElement)?.ReleasePointerCapture(e.Pointer);
        }

        private void ResizeIconRightBottom_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Ends the right-bottom drag; further moves over the grip are ignored until the next
            // press.
            _isResizingRightBottom = false;
            (sender as UIElement)?.ReleasePointerCapture(e.Pointer);
        }
        // ===============================
    }
}
