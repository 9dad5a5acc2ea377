/*
 * Shows a license-key redemption confirmation overlay that callers await: ShowAsync fills in the
 * key and hands the view and its pending-result field to AwaitableOverlay, then either button or
 * the parent's CancelPending resolves that task (true to activate, false otherwise) and collapses
 * the view.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;
using System.Threading.Tasks;

namespace Pelbenor.ai.UI.License;

/// <summary>
/// 授權碼兌換確認覆蓋層。叫用端以 <c>await ShowAsync(key)</c> 等待使用者確認。
/// 說明文字由語系字串固定提供，view 不依授權類型分支。
/// </summary>
public sealed partial class LicenseRedeemConfirmAlertView : UserControl
{
    // 非 null 時表示對話框開啟並等待使用者回應；依此防止連點造成重複開啟
    private TaskCompletionSource<bool> _resultTcs;

    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    public LicenseRedeemConfirmAlertView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// 開啟確認對話框並等待使用者回應。回傳 true 表示「立即啟用」，false 表示「稍後再說」。
    /// </summary>
    public Task<bool> ShowAsync(string licenseKey)
    {
        // 以授權碼填入代碼區
        TextLicenseKey.Text = licenseKey;

        // If a prompt is still pending, the earlier Task is returned, yet the key text above has
        // already been replaced with the new key.
        return AwaitableOverlay.Begin(ref _resultTcs, this);
    }

    /// <summary>
    /// 由父頁面呼叫：對話框正開啟且尚未有結果時，以 false 關閉並解除 await。
    /// 對話框未開啟時不做任何事，呼叫端可安全無條件呼叫。
    /// </summary>
    public void CancelPending()
        => AwaitableOverlay.CancelIfPending<bool>(ref _resultTcs, this, false);

    /// <summary>
    /// A click after the task has resolved only collapses the view, because the slot is already
    /// null.
    /// </summary>
    private void BtnCancel_Click(object sender, RoutedEventArgs e)
        => AwaitableOverlay.Complete(ref _resultTcs, this, false);

    private void BtnProceed_Click(object sender, RoutedEventArgs e)
        => AwaitableOverlay.Complete(ref _resultTcs, this, true);
}
