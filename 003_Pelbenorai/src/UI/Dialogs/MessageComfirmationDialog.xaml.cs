using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Dialogs;

/// <summary>
/// 確認對話框（是/否）。
/// 進行語系與 UI 綁定時，改 <see cref="SetMessage(Func{(string title, string description)})"/>
/// 與 <see cref="SetButtonName(Func{(string confirmText, string cancelText)})"/> 提供 lazy 內容即可：
/// 語系切換時會透過 <see cref="UiLanguageChangedMessage"/> 重新解析，並套用在
/// <see cref="MessageTitle"/>、<see cref="MessageDescription"/>、<see cref="ConfirmBtn"/>、<see cref="CancelBtn"/>。
/// </summary>
public sealed partial class MessageComfirmationDialog : ContentDialog
{
    /// <summary>
    /// 取得目前是否為確認狀態。
    /// </summary>
    public bool IsOK = false;

    /// <summary>
    /// 取內容的 lazy provider；語系切換時會被呼叫以重填
    /// <see cref="MessageTitle"/>、<see cref="MessageDescription"/>，
    /// 透過 <see cref="SetMessage(Func{(string title, string description)})"/> 設定。
    /// </summary>
    private Func<(string title, string description)>? _contentProvider;

    /// <summary>
    /// 取按鈕文字的 lazy provider；語系切換時會被呼叫以重填
    /// <see cref="ConfirmBtn"/>、<see cref="CancelBtn"/>，
    /// 透過 <see cref="SetButtonName(Func{(string confirmText, string cancelText)})"/> 設定。
    /// </summary>
    private Func<(string confirmText, string cancelText)>? _buttonTextProvider;

    /// <summary>
    /// 取得目前介面語言的文字資源。
    /// </summary>
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    /// <summary>
    /// 初始化 <see cref="MessageComfirmationDialog"/> 的新執行個體。
    /// </summary>
    public MessageComfirmationDialog()
    {
        // ConfirmBtn and CancelBtn exist only after InitializeComponent, so ApplyButtonText must
        // follow it.
        InitializeComponent();
        // No provider is set yet, so the buttons start with the current language's Yes and No
        // texts.
        ApplyButtonText();

        // 訂閱 UI 語言切換訊號，重新套用本對話框內容，避免僅在開啟時讀一次語系。
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, static (r, _) =>
            ((MessageComfirmationDialog)r).OnUiLanguageChanged());
        // Registration holds a weak reference, but unregistering on Closed stops a hidden dialog
        // from reapplying text after it is dismissed.
        Closed += (_, _) => WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    /// <summary>
    /// 設定確認對話框的標題與訊息內容（靜態字串）。
    /// </summary>
    /// <param name="title">訊息標題。</param>
    /// <param name="description">訊息內容。</param>
    public void SetMessage(string title, string description)
    {
        // Clearing the provider keeps a language change from overwriting these fixed strings;
        // ApplyContent() then returns early.
        _contentProvider = null;
        ApplyContent(title, description);
    }

    /// <summary>
    /// 透過 lazy provider 設定標題與訊息內容；每次語系切換都會被重新呼叫。
    /// </summary>
    /// <param name="contentProvider">回傳 (title, description) 的 provider。</param>
    public void SetMessage(Func<(string title, string description)> contentProvider)
    {
        _contentProvider = contentProvider;
        ApplyContent();
    }

    /// <summary>
    /// 將目前 provider 的內容寫入 UI；provider 不存在時直接略過。
    /// </summary>
    private void ApplyContent()
    {
        // With no provider, the texts from the static SetMessage, or the empty initial texts, are
        // left as they are.
        if (_contentProvider == null) return;
        var (title, description) = _contentProvider();
        ApplyContent(title, description);
    }

    /// <summary>
    /// 直接套用指定的標題與訊息內容。
    /// </summary>
    /// <param name="title">標題。</param>
    /// <param name="description">訊息內容。</param>
    private void ApplyContent(string title, string description)
    {
        MessageTitle.Text = title;
        MessageDescription.Text = description;
    }

    /// <summary>
    /// 將目前 provider 的按鈕文字寫到確認與取消按鈕；provider 不存在時退回既有 default。
    /// </summary>
    private void ApplyButtonText()
    {
        // A provider wins; otherwise the defaults are read again on each call, so they follow the
        // current language.
        var (confirmText, cancelText) = _buttonTextProvider?.Invoke()
            ?? (MyLanguageHelper.Yes_, MyLanguageHelper.No_);
        ConfirmBtn.Content = confirmText;
        CancelBtn.Content = cancelText;
    }

    /// <summary>
    /// 介面語言切換時排入 UI 執行緒重新套用內容與按鈕文字，確保按鈕執行緒安全。
    /// </summary>
    private void OnUiLanguageChanged()
    {
        // The messenger may call this off the UI thread; queueing onto the dialog's
        // DispatcherQueue keeps control updates on its own thread. Without a DispatcherQueue
        // nothing is reapplied.
        DispatcherQueue?.TryEnqueue(() =>
        {
            // A throwing provider is logged here so it does not escape the queued callback.
            try
            {
                ApplyContent();
                ApplyButtonText();
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex, "確認對話框套用新語系時發生異常。");
            }
        });
    }

    /// <summary>
    /// 處理確認按鈕點擊事件，將確認狀態設為 true 並隱藏對話框。
    /// </summary>
    /// <param name="sender">事件發送者。</param>
    /// <param name="e">事件參數。</param>
    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        // IsOK is set before Hide so a caller awaiting ShowAsync reads the final choice.
        IsOK = true;
        Hide();
    }

    /// <summary>
    /// 處理取消按鈕點擊事件，將確認狀態設為 false 並隱藏對話框。
    /// </summary>
    /// <param name="sender">事件發送者。</param>
    /// <param name="e">事件參數。</param>
    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        // Reset explicitly so a reused instance does not keep true from an earlier confirm.
        IsOK = false;
        Hide();
    }

    /// <summary>
    /// 設定訊息內容的水平對齊方式。
    /// </summary>
    /// <param name="alignment">文字對齊方式。</param>
    public void SetMessageAlignment(TextAlignment alignment)
    {
        MessageDescription.TextAlignment = alignment;
    }

    /// <summary>
    /// 設定確認與取消按鈕的文字內容（靜態字串，語系切換時非空的按鈕文字會保持於此快照）。
    /// </summary>
    /// <param name="confirmText">確認按鈕顯示文字。</param>
    /// <param name="cancelName">取消按鈕顯示文字。</param>
    public void SetButtonName(string confirmText, string cancelName)
    {
        // 空字串時會 fallback 成目前語系的對應翻譯。
        SetButtonName(() => (
            string.IsNullOrEmpty(confirmText) ? MyLanguageHelper.Yes_ : confirmText,
            string.IsNullOrEmpty(cancelName)  ? MyLanguageHelper.No_  : cancelName));
    }

    /// <summary>
    /// 透過 lazy provider 設定確認與取消按鈕的文字；每次語系切換都會被重新呼叫。
    /// </summary>
    /// <param name="buttonTextProvider">回傳 (confirmText, cancelText) 的 provider。</param>
    public void SetButtonName(Func<(string confirmText, string cancelText)> buttonTextProvider)
    {
        // Replaces any earlier provider; the texts are written at once and again on each language
        // change.
        _buttonTextProvider = buttonTextProvider;
        ApplyButtonText();
    }
}
