/*
 * Shows a resizable task-manager modal window that stays cloaked until its page has loaded, with a
 * one-second timer as a fallback. StatusPalette maps a task's failed or completed flags to a
 * status color and a faint tint brush. The constructor sets up the title bar, size and icon, and
 * its Closed handler stops the timer and cleans up the page's view model. The _isClosed flag,
 * shared with ShowModalDeferred, keeps a late reveal from uncloaking a closed window.
 */
using Microsoft.UI.Windowing;
using Pelbenor.ai.Core.Helpers;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using NLog;
using DevWinUI;
using System;
using Windows.UI.Text;
using WinAppTools.Native;
using WinRT.Interop;
using WinUIEx;
using Microsoft.UI.Dispatching;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.BackgroundTaskManager
{
    internal static class StatusPalette
    {
        private static readonly Windows.UI.Color Orange = Windows.UI.Color.FromArgb(255, 255, 149, 0);
        private static readonly Windows.UI.Color Green = Windows.UI.Color.FromArgb(255, 52, 199, 89);
        private static readonly Windows.UI.Color Red = Windows.UI.Color.FromArgb(255, 255, 59, 48);

        /// <summary>
        /// Failed wins over completed: (true, true) gives Red, (false, true) gives Green, and
        /// (false, false) gives Orange.
        /// </summary>
        public static Windows.UI.Color ColorFor(bool isFailed, bool isCompleted)
            => isFailed ? Red : isCompleted ? Green : Orange;

        /// <summary>
        /// Keeps the color's RGB but sets alpha to 38 of 255, about 15% opacity.
        /// </summary>
        public static Brush TintBrush(Windows.UI.Color color)
            => new SolidColorBrush(Windows.UI.Color.FromArgb(38, color.R, color.G, color.B));
    }

    public sealed partial class BackgroundTaskManagerWindow : BaseModalWindow
    {
        /// <summary>
        /// Kept as a field so the Closed handler can stop a reveal that is still pending.
        /// </summary>
        private DispatcherQueueTimer? _revealFallbackTimer;
        private bool _isClosed;

        public LanguageHelper MyLanguageHelper { get; }

        public BackgroundTaskManagerWindow(BaseWindow parentWindow) : base(parentWindow)
        {
            MyLanguageHelper = App.GetService<LanguageHelper>();
            InitializeComponent();

            // 清除擁有者視窗（GWLP_HWNDPARENT）
            NativeMethods.SetWindowLongPtr(WindowNative.GetWindowHandle(this), -8, IntPtr.Zero);

            ExtendsContentIntoTitleBar = true;

            // 啟用視窗大小控制（調整大小）
            WindowHelper.SetWindowSizeControl(this, false, false, true);

            // 使用標準標題列高度
            AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

            // 設定最小視窗尺寸
            MinWidth = 800;
            MinHeight = 400;

            // 設定視窗標題和大小
            this.SetWindowSize(900, 550);
            Title = "任務管理";
            AppWindow.SetIcon(PathHelper.AppWindowIco);

            // 設定標題列區域
            SetTitleBar(AppTitleBar);

            // 設定父視窗
            BackgroundTaskManagerPage.OwnerWindow = this;

            Closed += (_, _) =>
            {
                _isClosed = true;
                _revealFallbackTimer?.Stop();
                BackgroundTaskManagerPage?.ViewModel?.Cleanup();
            };
        }

        public void ShowModalDeferred(ModalType modalType, Microsoft.UI.Windowing.DisplayArea targetScreen)
        {
            var hwnd = WindowNative.GetWindowHandle(this);
            var revealed = false;

            // Both the Loaded path and the timer call this, and whichever fires first wins; the
            // local revealed flag makes the second call a no-op.
            void Reveal()
            {
                if (_isClosed || revealed) return;
                revealed = true;
                _revealFallbackTimer?.Stop();
                WindowHelper.SetWindowCloak(hwnd, false);
                BringToFront();
            }

            // Low priority lets queued layout and render work run before uncloaking.
            BackgroundTaskManagerPage.Loaded += (_, _) =>
                DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, Reveal); // first paint 後
            _revealFallbackTimer = DispatcherQueue.CreateTimer();
            _revealFallbackTimer.Interval = TimeSpan.FromMilliseconds(1000);  // 保底
            _revealFallbackTimer.IsRepeating = false;
            _revealFallbackTimer.Tick += (_, _) => Reveal();
            _revealFallbackTimer.Start();

            // Cloaking before ShowModal lets the window be shown invisibly, so no unpainted frame
            // appears before Reveal.
            WindowHelper.SetWindowCloak(hwnd, true);
            ShowModal(modalType, targetScreen);
        }
    }
}
