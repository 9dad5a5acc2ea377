/*
 * Shows Markdown text as HTML inside a WebView2 and keeps that page in step with the app's theme,
 * font size, margin and background. Property-change callbacks and messenger messages all lead to
 * methods that queue JavaScript on the captured UI dispatcher. The first content update creates
 * the CoreWebView2 and navigates to a full page built from the current property values. Later
 * updates wait on pageLoadedTcs, then swap only the inner HTML of main-content. Copying goes
 * through a script copy handler that writes plain text and HTML with a source line appended, then
 * posts a message that the control re-raises as CopyCompleted.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Markdig;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Text.Encodings.Web;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Windows.System;
using Windows.UI;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;

namespace Pelbenor.ai.UI.UserControls;

/// <summary>
/// Pelbenor.ai 的 Markdown 檢視器，用以顯示帶有 Markdown 格式的訊息。
/// </summary>
public sealed partial class MarkdownViewerUserControl : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// 紀錄器：用以紀錄此類別的執行過程。
    /// </summary>
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    #region 屬性
    /// <summary>
    /// Markdown source to render; defaults to null, and every change of the effective value
    /// re-renders through UpdateMarkdownContent.
    /// </summary>
    public static readonly DependencyProperty MainTextProperty =  DependencyProperty.Register(nameof(MainText),typeof(string),typeof(MarkdownViewerUserControl),
        new PropertyMetadata(null, OnMainTextChanged));

    public string MainText
    {
        get => (string)GetValue(MainTextProperty);
        set => SetValue(MainTextProperty, value);
    }

    private static void OnMainTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // 將事件源物件轉換成 MarkdownViewerUserControl。
        MarkdownViewerUserControl control = (MarkdownViewerUserControl)d;
        // The new value can be null or empty, in which case UpdateMarkdownContent falls back to
        // PlaceholderText.
        control.UpdateMarkdownContent((string)e.NewValue);
    }

    /// <summary>
    /// Defaults to 0.0, which counts as unset: InitialHtmlContent then reads ContentFontSize from
    /// AppSettings instead.
    /// </summary>
    public static readonly DependencyProperty TextFontSizeProperty = DependencyProperty.Register(nameof(TextFontSize), typeof(double),
        typeof(MarkdownViewerUserControl),
        new PropertyMetadata(0.0, OnTextFontSizeChanged));

    public double TextFontSize
    {
        get => (double)GetValue(TextFontSizeProperty);
        set => SetValue(TextFontSizeProperty, value);
    }

    private static void OnTextFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // 將事件源物件轉換成 MarkdownViewerUserControl。
        MarkdownViewerUserControl control = (MarkdownViewerUserControl)d;
        double newFontSize = (double)e.NewValue;
        // Zero or negative sizes send no script, so the page keeps its previous size rather than
        // receiving "0px".
        if (newFontSize > 0)
        {
            control.UpdateTextFontSize(newFontSize);
        }
    }

    /// <summary>
    /// CSS margin text applied to the main-content div, such as "12px 16px"; the default "0px"
    /// leaves the content flush with the page edges.
    /// </summary>
    public static readonly DependencyProperty MainContentMarginProperty = DependencyProperty.Register(nameof(MainContentMargin), typeof(string),
        typeof(MarkdownViewerUserControl),
        new PropertyMetadata("0px", OnMainContentMarginChanged));

    public string MainContentMargin
    {
        get => (string)GetValue(MainContentMarginProperty);
        set => SetValue(MainContentMarginProperty, value);
    }

    private static void OnMainContentMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // 將事件源物件轉換成 MarkdownViewerUserControl。
        MarkdownViewerUserControl control = (MarkdownViewerUserControl)d;
        // Only reaches a page that already exists; before the core is created, InitialHtmlContent
        // reads the current MainContentMargin into the initial markup.
        control.UpdateMainContentMargin((string)e.NewValue);
    }

    public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register(nameof(PlaceholderText), typeof(string),
        typeof(MarkdownViewerUserControl),
        new PropertyMetadata(null, OnPlaceholderTextChanged));

    public string PlaceholderText
    {
        get => (string)GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }

    /// <summary>
    /// MainText 為空時顯示的佔位文字；變更時若目前無實際內容也要重新產生 HTML，
    /// 否則 MainText 先於 PlaceholderText 賦值時會永遠顯示空白。
    /// </summary>
    private static void OnPlaceholderTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        MarkdownViewerUserControl control = (MarkdownViewerUserControl)d;
        // When real Markdown is present, a placeholder change does not affect what is shown, so no
        // re-render is needed.
        if (string.IsNullOrEmpty(control.MainText))
        {
            // Passing the current empty MainText makes UpdateMarkdownContent choose the new
            // placeholder and mark it with the placeholder class.
            control.UpdateMarkdownContent(control.MainText);
        }
    }

    /// <summary>
    /// Background painted behind the HTML; the default is a transparent SolidColorBrush.
    /// </summary>
    public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register(nameof(BackgroundColor), typeof(Brush),
        typeof(MarkdownViewerUserControl),
        new PropertyMetadata(new SolidColorBrush(Microsoft.UI.Colors.Transparent), OnBackgroundColorChanged));

    public Brush BackgroundColor
    {
        get => (Brush)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }

    private static void OnBackgroundColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // 將事件源物件轉換成 MarkdownViewerUserControl。
        MarkdownViewerUserControl control = (MarkdownViewerUserControl)d;
        // UpdateBackgroundColor renders any brush that is not a SolidColorBrush, such as a
        // gradient, as transparent.
        control.UpdateBackgroundColor((Brush)e.NewValue);
    }
    #endregion

    #region 事件
    /// <summary>
    /// Raised on the UI dispatcher after the page script reports a copy; IsSelection tells whether
    /// only the selected part was copied.
    /// </summary>
    public event EventHandler<CopyCompletedEventArgs> CopyCompleted;
    #endregion

    #region 屬性
    /// <summary>
    /// Theme used by InitialHtmlContent to choose the page's data-theme; Light maps to "light" and
    /// every other value maps to "dark".
    /// </summary>
    private ElementTheme currentTheme;

    public ElementTheme CurrentTheme
    {
        // SetField raises PropertyChanged only when the value actually changes.
        get => currentTheme; set => SetField(ref currentTheme, value);
    }
    #endregion

    /// <summary>
    /// Registers for theme and font-size messages here. Loaded re-registers because Unloaded drops
    /// all registrations and the control can be loaded again later.
    /// </summary>
    public MarkdownViewerUserControl()
    {
        InitializeComponent();

        // Resolving the theme up front means the first page is built with the right colors before
        // any ThemeChangedMessage arrives.
        CurrentTheme = App.GetService<AppSettings>().Theme.Actual();
        
        // Setting this runs OnTextFontSizeChanged; its queued script only takes effect once a
        // CoreWebView2 exists, and until then InitialHtmlContent reads this value.
        TextFontSize = App.GetService<AppSettings>().ContentFontSize;

        // WeakReferenceMessenger holds the recipient weakly; registering the same recipient twice
        // for one message type throws, which is why Loaded unregisters first.
        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (_, m) =>
        {
            var theme = m.Value.Actual();
            // CurrentTheme is stored as well as pushed to the page, so a page first built later
            // still uses the latest theme.
            this.CurrentTheme = theme;
            UpdateTheme(theme);
        });

        WeakReferenceMessenger.Default.Register<ContentFontSizeChangedMessage>(this, (_, m) =>
        {
            // Applies the size straight to the page without updating TextFontSize;
            // CopySelectedOrAllAsync later resyncs that property from AppSettings.
            UpdateTextFontSize(m.Value);
        });

        // On the first Loaded the constructor's registrations still exist, so each one is removed
        // before it is added again to avoid the duplicate-registration exception.
        Loaded += (s, e) =>
        {
            WeakReferenceMessenger.Default.Unregister<ThemeChangedMessage>(this);
            WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (_, m) =>
            {
                var theme = m.Value.Actual();
                this.CurrentTheme = theme;
                UpdateTheme(theme);
            });

            WeakReferenceMessenger.Default.Unregister<ContentFontSizeChangedMessage>(this);
            WeakReferenceMessenger.Default.Register<ContentFontSizeChangedMessage>(this, (_, m) =>
            {
                UpdateTextFontSize(m.Value);
            });

            // If the core already exists, for example when the control is loaded again after an
            // unload, the handlers detached in Unloaded are restored here; -= before += keeps
            // exactly one subscription.
            if (MarkdownWebView2.CoreWebView2 != null)
            {
                // NavigationCompleted is not part of this set: it is attached only when the core
                // is created and is never detached in Unloaded.
                MarkdownWebView2.CoreWebView2.ContextMenuRequested -= CoreWebView2_ContextMenuRequested;
                MarkdownWebView2.CoreWebView2.ContextMenuRequested += CoreWebView2_ContextMenuRequested;

                MarkdownWebView2.CoreWebView2.NavigationStarting -= CoreWebView2_NavigationStarting;
                MarkdownWebView2.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;

                MarkdownWebView2.CoreWebView2.WebMessageReceived -= CoreWebView2_WebMessageReceived;
                MarkdownWebView2.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;
            }
        };

        Unloaded += (s, e) =>
        {
            // Drops both message registrations so an unloaded control receives no theme or
            // font-size updates.
            WeakReferenceMessenger.Default.UnregisterAll(this);
            // The CoreWebView2 itself stays alive across an unload; only its event handlers are
            // detached, and Loaded reattaches them.
            if (MarkdownWebView2.CoreWebView2 != null)
            {
                MarkdownWebView2.CoreWebView2.ContextMenuRequested -= CoreWebView2_ContextMenuRequested;
                MarkdownWebView2.CoreWebView2.NavigationStarting -= CoreWebView2_NavigationStarting;
                MarkdownWebView2.CoreWebView2.WebMessageReceived -= CoreWebView2_WebMessageReceived;
            }
        };
    }

    #region 私有方法與事件
    /// <summary>
    /// UI 執行緒的分派器; 用來確保在 UI 執行緒上進行 UI 操作，因為 WebView2 屬於 UI 的元件。
    /// </summary>
    private DispatcherQueue MyDispatcherQueue { get; } = DispatcherQueue.GetForCurrentThread();
    /// <summary>
    /// Resolved once from the app's service container when the control is constructed.
    /// </summary>
    private LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    /// <summary>
    /// Completes when the first page has loaded; null until the core is being created.
    /// </summary>
    private TaskCompletionSource<bool>? pageLoadedTcs;

    /// <summary>
    /// 產生初始 HTML 的函式，包括根據主題設定顏色等樣式。
    /// </summary>
    /// <param name="html">HTML content.</param>
    /// <param name="isPlaceholder">是否為佔位文字（以 is-placeholder 標記供 CSS 染成次要前景色）。</param>
    /// <returns>HTML string.</returns>
    private string InitialHtmlContent(string html, bool isPlaceholder)
    {
        // 1. 根據目前的主題選擇不同的 HTML 標籤，以切換顏色。
        //    注意: Dark 主題的元素需要要有 data-theme='dark' 屬性，Light 主題的元素需要要有 data-theme='light' 屬性;
        //    而在程式掛載時,會依照系統主題設定 data-theme。
        string selectedTheme = CurrentTheme == ElementTheme.Light ? "light" : "dark";

        // 2. 取得字體大小設定
        double fontSize = TextFontSize > 0 ? TextFontSize : App.GetService<AppSettings>().ContentFontSize;
        // A size of 16 becomes "16px", which is written into the body's inline font-size style.
        string fontSizeStr = $"{fontSize}px";

        // 2.5 取得背景色（html/body 不自帶底色，需明確塞入以避免關閉換行等情境透出 WebView2 預設白底）
        Color bgColor = (BackgroundColor as SolidColorBrush)?.Color ?? Microsoft.UI.Colors.Transparent;

        // 3. 使用 CSS 與 data-theme (自定義) 動態切換 hover 超連結的顏色。
        string initialHtml = $@"
                <!DOCTYPE html>
                <html>
                <head>
                    <meta charset=""utf-8"">

                    <style>
                    html, body {{
                        /* 重置瀏覽器預設 margin（body 預設 8px），讓 MainContentMargin 能精準生效 */
                        margin: 0;
                        background-color: {ColorToCssRgba(bgColor)};
                    }}

                    :root[data-theme='dark'] {{
                        color: white;
                    }}

                    :root[data-theme='light'] {{
                        color: black;
                    }}

                    /* Placeholder 文字顏色：對齊 WinUI 3 TextControlPlaceholderForeground（60% 透明度） */
                    :root[data-theme='dark'] #main-content.is-placeholder {{
                        color: rgba(255,255,255,0.6);
                    }}

                    :root[data-theme='light'] #main-content.is-placeholder {{
                        color: rgba(0,0,0,0.6);
                    }}

                    /* 移除首/末子元素的外邊距，避免 <p>、<h1> 等預設 margin 與 main-content 發生 margin collapse 撐出多餘 gap */
                    #main-content > :first-child {{
                        margin-top: 0;
                    }}

                    #main-content > :last-child {{
                        margin-bottom: 0;
                    }}
                    </style>
                    <script>
                    // 防止 Ctrl + 滾輪縮放
                    window.addEventListener('wheel', function(e) {{
                            if (e.ctrlKey) {{
                                e.preventDefault();
                            }}
                        }}, {{ passive: false }});

                    // 僅允許 Ctrl+A / Ctrl+C
                    document.addEventListener('keydown', function(e) {{
                            if (e.ctrlKey) {{
                                const allowed = ['a', 'c'];
                                const key = e.key.toLowerCase();
                                if (!allowed.includes(key)) {{
                                    e.preventDefault();
                                    e.stopPropagation();
                                }}
                            }}
                        }}, true);

                    // 將目前選取內容轉為 HTML 片段
                    function getSelectionHtml() {{
                        const sel = window.getSelection();
                        if (!sel || sel.rangeCount === 0) return '';
                        const container = document.createElement('div');
                        for (let i = 0; i < sel.rangeCount; i++) {{
                            container.appendChild(sel.getRangeAt(i).cloneContents());
                        }}
                        return container.innerHTML;
                    }}

                    document.addEventListener('copy', function (e) {{
                        const sel = window.getSelection();
                        const selectedText = sel ? sel.toString() : '';
                        const sourceText = '\n\nGenerated by Pelbenor.ai from DORMETRO <https://Pelbenor.example>';

                        // 純文字版（貼到純文字欄位的退路）
                        const plain = (selectedText || document.getElementById('main-content')?.innerText || '') + sourceText;

                        // 取選取的 HTML（若無選取則取整個 main-content）
                        let fragmentHtml = getSelectionHtml();
                        if (!fragmentHtml) {{
                            const container = document.getElementById('main-content');
                            fragmentHtml = container ? container.innerHTML : '';
                        }}

                        // 在 HTML 片段末端附上來源文字（避免被清除成文字，使用 <small>）
                        const attributionHtml = '<br><small>Generated by Pelbenor.ai from DORMETRO &lt;https://Pelbenor.example&gt;</small>';
                        const htmlWithAttr = fragmentHtml + attributionHtml;

                        // 同時設定 text/plain 與不含任何表頭的 text/html（避免 Version:0.9... 被貼出）
                        e.clipboardData.setData('text/plain', plain);
                        e.clipboardData.setData('text/html', htmlWithAttr);
                        e.preventDefault();
                        // 通知 C# 顯示複製成功 Toast（WebView2 攔截 Ctrl+C，無法由 WinUI 3 KeyboardAccelerator 捕捉）
                        // 一併帶回此次是「選取部分」或「全部」，供外層切換 Toast 訊息
                        // 注意：C# 「複製全部」分支會先 selectAll 再 copy，此時 getSelection 為整篇，
                        // 故以 __pelbenorForceCopyAll 旗標為準（按鈕路徑由 C# 權威指定），用後立即重置。
                        const isSelection = !window.__pelbenorForceCopyAll && !!selectedText;
                        window.__pelbenorForceCopyAll = false;
                        window.chrome.webview?.postMessage(isSelection ? 'copied:selection' : 'copied:all');
                    }});

                    document.documentElement.setAttribute('data-theme', '{selectedTheme}');
                    </script>
                </head>
                <body style='font-size: {fontSizeStr};'>
                    <div id='main-content' class='{(isPlaceholder ? "is-placeholder" : "")}' style='margin: {MainContentMargin};'>
                        <p>{html}</p>
                    </div>
                </body>
                </html>";
        // The Markdown HTML goes in raw inside a paragraph in main-content, while the head script
        // blocks Ctrl+wheel zoom and every Ctrl shortcut except A and C. That script also replaces
        // the copy event and sets data-theme as the page is parsed.
        return initialHtml;
    }

    /// <summary>
    /// Changes only the margin of the main-content div in the live page; the value is inserted
    /// between single quotes in the script.
    /// </summary>
    private void UpdateMainContentMargin(string margin)
    {
        // 確保在 UI 執行緒上呼叫 CoreWebView2 的方法，因為 CoreWebView2 屬於 UI 元件的一部分。
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            if (MarkdownWebView2.CoreWebView2 != null)
            {
                try
                {
                    // COMException or ObjectDisposedException from a core torn down while this
                    // call was queued is swallowed, so the update is simply lost.
                    await MarkdownWebView2.CoreWebView2.ExecuteScriptAsync($"var el = document.getElementById('main-content'); if (el) el.style.margin = '{margin}';");
                }
                catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or ObjectDisposedException)
                {
                }
            }
        });
    }

    /// <summary>
    /// A size of 18 produces the script document.body.style.fontSize = '18px'; nothing happens if
    /// no CoreWebView2 exists yet.
    /// </summary>
    private void UpdateTextFontSize(double textFontSize)
    {
        // 確保在 UI 執行緒上呼叫 CoreWebView2 的方法，因為 CoreWebView2 屬於 UI 元件的一部分。
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            if (MarkdownWebView2.CoreWebView2 != null)
            {
                try
                {
                    await MarkdownWebView2.CoreWebView2.ExecuteScriptAsync($"document.body.style.fontSize = '{textFontSize}px';");
                }
                catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or ObjectDisposedException)
                {
                }
            }
        });

    }

    /// <summary>
    /// Builds CSS with invariant culture so the alpha always uses a dot: A = 128 gives 128 / 255.0
    /// = 0.502, so opaque white is rgba(255,255,255,1.000) and half-transparent black is
    /// rgba(0,0,0,0.502).
    /// </summary>
    private static string ColorToCssRgba(Color color)
    {
        return FormattableString.Invariant($"rgba({color.R},{color.G},{color.B},{(color.A / 255.0):F3})");
    }

    /// <summary>
    /// Sets both html and body, matching the initial stylesheet, so neither element falls back to
    /// the WebView's own background.
    /// </summary>
    private void UpdateBackgroundColor(Brush brush)
    {
        // 確保在 UI 執行緒上呼叫 CoreWebView2 的方法，因為 CoreWebView2 屬於 UI 元件的一部分。
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            if (MarkdownWebView2.CoreWebView2 != null)
            {
                try
                {
                    // Brushes without a single color fall back to transparent, the same rule
                    // InitialHtmlContent uses.
                    Color color = (brush as SolidColorBrush)?.Color ?? Microsoft.UI.Colors.Transparent;
                    string cssColor = ColorToCssRgba(color);
                    await MarkdownWebView2.CoreWebView2.ExecuteScriptAsync(
                        $"document.documentElement.style.backgroundColor = '{cssColor}'; document.body.style.backgroundColor = '{cssColor}';"
                    );
                }
                catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or ObjectDisposedException)
                {
                }
            }
        });
    }

    /// <summary>
    /// Renders the Markdown and either builds the page (first call) or replaces the content of
    /// main-content (every later call). The parse runs on the caller's thread; only the WebView
    /// work is queued on the dispatcher.
    /// </summary>
    private void UpdateMarkdownContent(string message)
    {
        // 1. 守衛條件; 若 MainText 為 null，則檢查 PlaceholderText 是否有值，若有則使用,
        //    而 isPlaceholder 標記目前的內容只是顯示佔位文字
        string finalMd = !string.IsNullOrEmpty(message) ? message :
                         (!string.IsNullOrEmpty(PlaceholderText) ? PlaceholderText : "");
        // isPlaceholder is true only when the message is empty and a placeholder exists: message
        // null with placeholder "Ask..." gives true, and both empty give finalMd "" and false.
        bool isPlaceholder = string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(finalMd);

        // 使用 Markdig 解析 Markdown，同時 DisableHtml 確保內容中的 HTML 代碼不會被執行
        var pipeline = new MarkdownPipelineBuilder().DisableHtml()
                                           .UseAutoLinks()
                                           .Build();

        // 2. 轉換目前訊息為 HTML 格式。
        string html = Markdig.Markdown.ToHtml(finalMd, pipeline);

        // 3. 確保在 UI 執行緒上呼叫 CoreWebView2 的方法，因為 CoreWebView2 屬於 UI 元件的一部分。
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            // 初始化 WebView2，並在其內容區載入初始 HTML 與相關設定。
            if (MarkdownWebView2.CoreWebView2 == null && pageLoadedTcs == null)
            {
                // Assigned before the first await, so an update queued while creation is in
                // progress skips this branch and waits on the task instead of creating a second
                // core.
                pageLoadedTcs = new TaskCompletionSource<bool>();
                try
                {
                    // Uses the app's own WebView2 user data folder; the null browser folder
                    // selects the installed WebView2 runtime.
                    string userDataFolder = PathHelper.MyWebView2Folder;
                    Microsoft.Web.WebView2.Core.CoreWebView2Environment env = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateWithOptionsAsync(null, userDataFolder, null);

                    // Set before the core is created so no default white shows before the
                    // transparent or themed page paints.
                    MarkdownWebView2.DefaultBackgroundColor = Microsoft.UI.Colors.Transparent;
                    await MarkdownWebView2.EnsureCoreWebView2Async(env);

                    if (MarkdownWebView2.CoreWebView2 != null)
                    {
                        // Attached before NavigateToString so the first navigation's completion
                        // cannot be missed; it resolves the task that later updates await.
                        MarkdownWebView2.CoreWebView2.NavigationCompleted -= CoreWebView2_NavigationCompleted;
                        MarkdownWebView2.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;

                        // 0. 載入包含目前內容與樣式的初始 HTML。
                        MarkdownWebView2.NavigateToString(InitialHtmlContent(html, isPlaceholder));

                        // 1. 移除所有快捷功能選項，只保留複製。
                        MarkdownWebView2.CoreWebView2.ContextMenuRequested -= CoreWebView2_ContextMenuRequested;
                        // The context-menu handler trims the menu to the copy item.
                        MarkdownWebView2.CoreWebView2.ContextMenuRequested += CoreWebView2_ContextMenuRequested;

                        // 2. 攔截超連結導向，強制使用預設瀏覽器開啟。
                        MarkdownWebView2.CoreWebView2.NavigationStarting -= CoreWebView2_NavigationStarting;
                        // Web links are sent to the system browser instead of replacing the
                        // rendered page.
                        MarkdownWebView2.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;

                        // 3. 監聽 JavaScript 訊息，於複製成功時顯示 Toast。
                        MarkdownWebView2.CoreWebView2.WebMessageReceived -= CoreWebView2_WebMessageReceived;
                        // Receives the copied:selection or copied:all message posted by the page's
                        // copy handler.
                        MarkdownWebView2.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;
                    }
                    else
                    {
                        // Callers already waiting see false and return; resetting to null lets the
                        // next content change try creation again.
                        pageLoadedTcs?.TrySetResult(false);
                        pageLoadedTcs = null;
                    }

                    // 此分支（第一次建立 CoreWebView2）已把內容與樣式寫進初始 HTML，不需再更新。
                    return;
                }
                catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or ObjectDisposedException or InvalidOperationException)
                {
                    // Same cleanup as a failed creation: waiters stop with false, and the next
                    // update starts creation from scratch.
                    pageLoadedTcs?.TrySetResult(false);
                    pageLoadedTcs = null;
                    // WebView2 尚未就緒即收到內容變更時（例如控制項仍在卸載中），
                    // 須吞掉例外並中止本次載入，而非讓例外傳播到整個應用程式的未處理例外。
                    // 若控制項仍在視覺樹中（IsLoaded == true），內容將顯示為空白，故以警告記錄。
                    // 若 IsLoaded == false，代表控制項已被卸載，於下次顯示時會再次初始化，故以除錯記錄即可。
                    if (this.IsLoaded)
                    {
                        Logger.Warn(ex, "MarkdownViewer WebView2 初始化失敗（控制項仍在視覺樹中），內容將顯示為空白");
                    }
                    else
                    {
                        Logger.Debug(ex, "MarkdownViewer WebView2 初始化於控制項卸載期間中止，將於下次顯示時重新初始化");
                    }
                    // The content from this call is dropped; a later MainText or PlaceholderText
                    // change triggers a new attempt.
                    return;
                }
            }

            // Copied to a local first because a failing creation can set the field to null while
            // this call waits.
            var pageLoaded = pageLoadedTcs;
            // After the first page has loaded, the task is already complete, so later updates
            // continue at once; a false result or a missing core ends the call.
            if ((pageLoaded != null && !await pageLoaded.Task) || MarkdownWebView2.CoreWebView2 == null)
            {
                return;
            }

            // 直接操作 HTML 元素設置文字內容。
            // 使用 JavaScriptEncoder 進行安全編碼，防止 XSS 與特殊字元導致的 syntax error。
            string safeHtml = JavaScriptEncoder.Default.Encode(html);
            // Clearing className for real content removes the dimmed placeholder color as soon as
            // text arrives.
            string classNameStr = isPlaceholder ? "is-placeholder" : "";

            // 使用 try/catch 防護 ExecuteScriptAsync：控制項於排隊期間被卸載時，
            // CoreWebView2 可能已被釋放而拋出例外。
            try
            {
                // 加入 IIFE 包裹 (function(){...})()，確保變數宣告被限制在區塊作用域內。
                // 避免在重複載入時因再次宣告相同的 const 變數而拋出 Uncaught SyntaxError。
                await MarkdownWebView2.CoreWebView2.ExecuteScriptAsync($@"(function(){{
                                var el = document.getElementById('main-content');
                                if (el) {{
                                    el.className = '{classNameStr}';
                                    el.innerHTML = '{safeHtml}';
                                }}
                            }})();");
            }
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or ObjectDisposedException)
            {
            }
        });
    }

    /// <summary>
    /// TrySetResult makes later navigations harmless, since the task can complete only once; after
    /// a failed creation the field is null and nothing happens.
    /// </summary>
    private void CoreWebView2_NavigationCompleted(CoreWebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
        pageLoadedTcs?.TrySetResult(true);
    }

    /// <summary>
    /// Walks the menu backwards so RemoveAt does not shift items still to be checked: [back, copy,
    /// selectAll] loses selectAll, keeps copy, then loses back, leaving [copy].
    /// </summary>
    private void CoreWebView2_ContextMenuRequested(CoreWebView2 sender, CoreWebView2ContextMenuRequestedEventArgs args)
    {
        // 只保留 "copy" 選項，隱藏其他的功能選項。
        var items = args.MenuItems;
        var allowed = new[] { "copy" };
        for (int i = items.Count - 1; i >= 0; i--)
        {
            var mi = items[i];
            if (!Array.Exists(allowed, n => n == mi.Name))
            {
                items.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Checks the URI again on its own; only absolute http or https addresses are passed to the
    /// launcher, and its result is discarded.
    /// </summary>
    private void LaunchInDefaultBrowser(string uriString)
    {
        // 確認 URI 格式是否正確，並使用系統預設瀏覽器開啟。
        if (Uri.TryCreate(uriString, UriKind.Absolute, out var uri))
        {
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                _ = Launcher.LaunchUriAsync(uri);
            }
        }
    }

    /// <summary>
    /// Only absolute http and https navigations are cancelled and redirected; navigations with
    /// other schemes are left to proceed.
    /// </summary>
    private void CoreWebView2_NavigationStarting(CoreWebView2 sender, CoreWebView2NavigationStartingEventArgs args)
    {
        // 任何被導向的 HTTP/HTTPS 連結，使用系統預設瀏覽器開啟。
        if (Uri.TryCreate(args.Uri, UriKind.Absolute, out var uri))
        {
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                // Cancelling first keeps the WebView on the rendered Markdown page while the link
                // opens outside it.
                args.Cancel = true;
                LaunchInDefaultBrowser(args.Uri);
            }
        }
    }

    /// <summary>
    /// 處理來自 JavaScript 的訊息：
    /// - "copied:selection" / "copied:all"：WebView2 攔截 Ctrl+C 後，透過此訊息通知 C# 顯示複製成功 Toast。
    /// </summary>
    private void CoreWebView2_WebMessageReceived(CoreWebView2 sender, CoreWebView2WebMessageReceivedEventArgs args)
    {
        // Any other message text is ignored.
        var msg = args.TryGetWebMessageAsString();
        if (msg == "copied:selection" || msg == "copied:all")
        {
            // JS 端已依 window.__pelbenorForceCopyAll 旗標區分，「複製全部」必定帶 "all"。
            bool isSelection = msg == "copied:selection";
            // Queued on the UI dispatcher so CopyCompleted subscribers can touch UI elements
            // directly.
            MyDispatcherQueue.TryEnqueue(() =>
            {
                CopyCompleted?.Invoke(this, new CopyCompletedEventArgs { IsSelection = isSelection });
            });
        }
    }
    #endregion

    /// <summary>
    /// Switches colors by changing only the root data-theme attribute, which the page stylesheet
    /// keys on, so the content is not rebuilt.
    /// </summary>
    private void UpdateTheme(ElementTheme theme)
    {
        // 確保在 UI 執行緒上呼叫 CoreWebView2 的方法，因為 CoreWebView2 屬於 UI 元件的一部分。
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            if (MarkdownWebView2.CoreWebView2 != null)
            {
                try
                {
                    // Light maps to "light"; any other value, including Default, maps to "dark",
                    // the same rule as InitialHtmlContent.
                    string selectedTheme = theme == ElementTheme.Light ? "light" : "dark";
                    await MarkdownWebView2.CoreWebView2.ExecuteScriptAsync(
                        $"document.documentElement.setAttribute('data-theme', '{selectedTheme}');"
                    );
                }
                catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or ObjectDisposedException)
                {
                }
            }
        });
    }

    /// <summary>
    /// 複製 WebView2 內容至剪貼簿：
    /// - 有選取文字時 → document.execCommand('copy') 複製選取部分；
    /// - 無選取時 → selectAll + copy 複製整篇，並清除選取避免畫面殘留藍色 highlight。
    /// </summary>
    /// <param name="forceAll">true 時略過選取判斷，一律 selectAll + copy 整篇。預設 false。</param>
    public async Task CopySelectedOrAllAsync(bool forceAll = false)
    {
        // 以目前 AppSettings 的字級同步一次。
        TextFontSize = App.GetService<AppSettings>().ContentFontSize;

        // With no CoreWebView2 the method does nothing: nothing is copied and CopyCompleted is not
        // raised.
        var webView = MarkdownWebView2;
        if (webView?.CoreWebView2 != null)
        {
            // Stays null when forceAll is true, so the whole-document branch runs.
            string selectedText = null;
            if (!forceAll)
            {
                // ExecuteScriptAsync 回傳 JSON 編碼的字串，須反序列化為純文字。
                var selJson = await webView.ExecuteScriptAsync("window.getSelection().toString();");
                // The script result is JSON, such as "\"hello\"", which becomes hello; an empty
                // selection comes back as "\"\"" and becomes an empty string.
                selectedText = System.Text.Json.JsonSerializer.Deserialize<string>(selJson);
            }
            // A selection of only whitespace counts as no selection and copies the whole document.
            // Either branch fires the page's copy handler, which posts the message that raises
            // CopyCompleted.
            if (!forceAll && !string.IsNullOrWhiteSpace(selectedText))
            {
                // 僅有選取文字時，Ctrl+C / 複製功能會複製選取的文字
                await webView.ExecuteScriptAsync("document.execCommand('copy');");

                // 點擊後聚焦核心，否則快捷鍵可能失效
                webView.Focus(FocusState.Programmatic);
            }
            else
            {
                // 無選取文字，則選取整個文件並執行複製操作；複製完成後清除選取避免畫面殘留藍色 highlight。
                // __pelbenorForceCopyAll 旗標強制 copied handler 將訊息判定為「全部複製」。
                await webView.ExecuteScriptAsync(
                    "window.__pelbenorForceCopyAll = true; document.execCommand('selectAll'); document.execCommand('copy'); window.getSelection().removeAllRanges();");
            }
        }
    }

    /// <summary>
    /// Raised through SetField for CurrentTheme; the dependency properties do not use it.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// 成員屬性更改通知器。
    /// </summary>
    /// <param name="propertyName">The name of the property that changed.</param>
    private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        // propertyName is filled with the calling property's name by CallerMemberName.
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false and raises nothing when the value is unchanged: setting CurrentTheme to Dark
    /// twice raises PropertyChanged only once.
    /// </summary>
    private bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}

/// <summary>
/// Event data for CopyCompleted; IsSelection is init-only and set from the message the page posted.
/// </summary>
public class CopyCompletedEventArgs : EventArgs
{
    /// <summary>true 表示成功複製了使用者選取的文字，false 表示無選取時回退為複製整篇。</summary>
    public bool IsSelection { get; init; }
}
