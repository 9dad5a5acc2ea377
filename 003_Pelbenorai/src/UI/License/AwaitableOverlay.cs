using Microsoft.UI.Xaml;
using System.Threading.Tasks;

namespace Pelbenor.ai.UI.License;

/// <summary>
/// 可被 await 的全頁覆蓋層對話框共用的控制流。
/// 覆蓋層開啟並 await 時，slot 保持非 null；完成或取消時將結果寫入 slot 並置 Collapsed，
/// 使原本的 async 流程在 Task 上恢復。
///
/// 所有方法皆預期於 UI 執行緒呼叫。
/// </summary>
internal static class AwaitableOverlay
{
    /// <summary>
    /// 為一次回應開啟覆蓋層。回傳的 Task 於 Complete 或 CancelIfPending 解決。
    /// 若 slot 中仍有尚未解決的 Task（對話框已開啟），開啟視為冪等：
    /// 回傳進行中的 Task 而非再開一個。
    /// </summary>
    public static Task<T> Begin<T>(ref TaskCompletionSource<T> slot, UIElement view)
    {
        var current = slot?.Task;
        // An unfinished task means the overlay is already open; returning it keeps rapid repeated
        // opens idempotent.
        if (current is { IsCompleted: false })
        {
            return slot!.Task;
        }

        // Continuations run asynchronously so an awaiting caller does not resume inside
        // TrySetResult, before the slot is cleared and the click handler returns.
        slot = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        view.Visibility = Visibility.Visible;
        return slot.Task;
    }

    /// <summary>
    /// 關閉覆蓋層，並以結果值解決等待中的 Task（若有）。
    /// </summary>
    public static void Complete<T>(ref TaskCompletionSource<T> slot, UIElement view, T result)
    {
        view.Visibility = Visibility.Collapsed;
        // TrySetResult tolerates a task that is already completed; a null slot just collapses.
        slot?.TrySetResult(result);
        slot = null;
    }

    /// <summary>
    /// 以 <paramref name="cancelResult"/> 關閉開啟中的覆蓋層，
    /// 使 async 叫用端不會永久懸掛。在未開啟時僅清除 slot。
    /// </summary>
    public static void CancelIfPending<T>(ref TaskCompletionSource<T> slot, UIElement view, T cancelResult)
    {
        var tcs = slot;
        var current = tcs?.Task;
        // Only an unfinished task collapses the view; otherwise only the slot is cleared.
        if (current is { IsCompleted: false })
        {
            view.Visibility = Visibility.Collapsed;
            tcs!.TrySetResult(cancelResult);
        }

        slot = null;
    }
}
