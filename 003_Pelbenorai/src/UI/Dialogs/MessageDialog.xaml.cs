using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Dialogs;

/// <summary>
/// 使用者視窗（警示對話框）。
/// 進行語系與 UI 綁定時，改 <see cref="SetMessage(Func{(string title, string description)}, Func{string}?)"/>
/// 提供 lazy 內容即可：
/// 語系切換時會透過 <see cref="UiLanguageChangedMessage"/> 重新解析，並套用在
/// <see cref="MessageTitle"/>、<see cref="MessageDescription"/>、<see cref="btnOK"/>。
/// </summary>
public sealed partial class MessageDialog : ContentDialog
{
    /// <summary>
    /// 取內容的 lazy provider；語系切換時會被呼叫以重填
    /// <see cref="MessageTitle"/>、<see cref="MessageDescription"/>，
    /// 透過 <see cref="SetMessage(Func{(string title, string description)}, Func{string}?)"/> 設定。
    /// </summary>
    private Func<(string title, string description)>? _contentProvider;

    /// <summary>
    /// 取按鈕文字的 lazy provider；語系切換時會被呼叫以重填 <see cref="btnOK"/>，
    /// 透過 <see cref="SetMessage(Func{(string title, string description)}, Func{string}?)"/> 設定。
    /// </summary>
    private Func<string>? _buttonTextProvider;

    /// <summary>
    /// 取得目前介面語言的文字資源。
    /// </summary>
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    /// <summary>
    /// 初始化 <see cref="MessageDialog"/> 的新執行個體。
    /// </summary>
    public MessageDialog()
    {
        // MessageTitle, MessageDescription and btnOK exist only after this call.
        InitializeComponent();

        // 訂閱 UI 語言切換訊號，重新套用本對話框內容，避免僅在開啟時讀一次語系。
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, static (r, _) =>
            ((MessageDialog)r).OnUiLanguageChanged());
        // Unregistering on Closed stops language updates to a dismissed dialog.
        Closed += (_, _) => WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    /// <summary>
    /// 設定警示框的訊息標題與內容文字（靜態字串）。
    /// </summary>
    /// <param name="title">訊息標題。</param>
    /// <param name="description">訊息內容。</param>
    /// <param name="btnText">確認按鈕的自訂文字（可為 <see langword="null"/>）。</param>
    public void SetMessage(string title, string description, string? btnText = null)
    {
        // Without a provider, a language change only refreshes the button; title and description
        // keep these strings.
        _contentProvider = null;
        // A given btnText is captured as a fixed value. Null means the button follows the current
        // language's OK text.
        _buttonTextProvider = btnText == null ? null : () => btnText;
        ApplyContent(title, description);
    }

    /// <summary>
    /// 透過 lazy provider 設定標題、內容與按鈕文字；每次語系切換都會被重新呼叫。
    /// </summary>
    /// <param name="contentProvider">回傳 (title, description) 的 provider。</param>
    /// <param name="btnTextProvider">回傳按鈕文字的 provider（可為 <see langword="null"/>，
    /// 此時退回到 <see cref="LanguageHelper.OK_"/> 的 default 行為）。</param>
    public void SetMessage(Func<(string title, string description)> contentProvider, Func<string>? btnTextProvider = null)
    {
        // Both providers are replaced together; a null btnTextProvider drops any earlier button
        // text.
        _contentProvider = contentProvider;
        _buttonTextProvider = btnTextProvider;
        ApplyContent();
    }

    /// <summary>
    /// 將目前 provider 的值套到 UI；provider 不存在時直接略過（避免蓋掉靜態 SetMessage 寫入的內容）。
    /// </summary>
    private void ApplyContent()
    {
        // Returning here keeps the static SetMessage texts from being overwritten.
        if (_contentProvider == null) return;
        var (title, description) = _contentProvider();
        ApplyContent(title, description);
    }

    /// <summary>
    /// 直接套用指定的標題、內容與按鈕文字（內部用）。
    /// </summary>
    /// <param name="title">標題。</param>
    /// <param name="description">訊息內容。</param>
    private void ApplyContent(string title, string description)
    {
        // The button text is written together with title and description, so every content update
        // refreshes all three.
        MessageTitle.Text = title;
        MessageDescription.Text = description;
        // 按鈕文字一律更新；沒有 provider 時使用目前語系的 OK 文字。
        btnOK.Content = _buttonTextProvider?.Invoke() ?? MyLanguageHelper.OK_;
    }

    /// <summary>
    /// 介面語言切換時排入 UI 執行緒重新套用內容與按鈕文字，確保按鈕執行緒安全。
    /// </summary>
    private void OnUiLanguageChanged()
    {
        // Updates go through the dialog's DispatcherQueue so controls are touched on their own
        // thread. If there is none, the change is skipped.
        DispatcherQueue?.TryEnqueue(() =>
        {
            // Exceptions from caller-supplied providers are logged instead of escaping the queued
            // callback.
            try
            {
                // 有 provider 時以 provider 為準；
                // 沒有時只重填 OK 按鈕文字、保留靜態 SetMessage 寫入的內容。
                if (_contentProvider != null) ApplyContent();
                else btnOK.Content = _buttonTextProvider?.Invoke() ?? MyLanguageHelper.OK_;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex, "警示對話框套用新語系時發生異常。");
            }
        });
    }

    /// <summary>
    /// 關閉對話框。
    /// </summary>
    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        Hide();
    }

    /// <summary>
    /// 設定訊息說明文字的對齊方式。
    /// </summary>
    /// <param name="alignment">文字對齊方式。</param>
    public void SetMessageAlignment(TextAlignment alignment)
    {
        MessageDescription.TextAlignment = alignment;
    }
}
