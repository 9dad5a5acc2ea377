/*
 * Shows the account chooser window after sign-out, waits for its result, and returns it as a
 * ChooserPresentation for the caller to act on. The currently open chooser is kept in _window, so
 * BringToFront, RequestLoginInstead and CloseIfOpen can reach it while PresentAsync is still
 * awaiting. When the tray is usable, the chooser is shown without an owner and the main window is
 * hidden. That window is kept in _hiddenMainWindow until RestoreMainWindowIfHidden brings it back.
 * If showing fails, the chooser is closed, the main window is restored, and a Cancelled result
 * flagged Faulted is returned.
 */
using System.Threading.Tasks;

using NLog;

using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;

using com.dormetro.windows.license.structs;

namespace Pelbenor.ai.UI.Account;

/// <summary>
/// MainWindowHidden is read when the chooser finishes, so it is false if the main window was never
/// hidden or was already restored while the chooser was open.
/// </summary>
internal sealed record ChooserPresentation(
    AccountChooserResult                  Result,
    UserSession?                          SelectedSession,
    bool                                  MainWindowHidden,
    bool                                  Faulted);

/// <summary>
/// 登出後的帳號挑選器（<see cref="SwitchAccountWindow"/>）的顯示端。
///
/// 這個類別只負責「怎麼把視窗開出來」；登出本身、選中帳號後的啟動、
/// 是否改回登入畫面都在呼叫端，presenter 回傳一份 <see cref="ChooserPresentation"/>
/// 讓呼叫端接著做。
///
/// 系統匣可用時，挑選器開啟後會把主視窗藏起來。
/// </summary>
internal sealed class SignedOutAccountChooserPresenter
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Cleared by the chooser's Closed handler or by PresentAsync's finally block, and only while
    /// it still refers to that same chooser.
    /// </summary>
    private SwitchAccountWindow? _window;
    /// <summary>
    /// Set only on the tray path of PresentAsync and cleared before restoring, so restoring happens
    /// at most once per hide.
    /// </summary>
    private BaseWindow?          _hiddenMainWindow;

    /// <summary>挑選器目前是否開著。</summary>
    internal bool IsOpen => _window is not null;

    internal void BringToFront()
    {
        // The field is copied to a local so the null check and the call use the same instance even
        // if a Closed handler clears the field in between.
        var window = _window;
        if (window is not null) WindowHelper.RestoreAndForeground(window);
    }

    /// <summary>要求開著的挑選器改走登入流程。</summary>
    internal void RequestLoginInstead() => _window?.RequestLoginInstead();

    /// <summary>結束流程登出成功之後不再開挑選器，把它關掉。</summary>
    internal void CloseIfOpen()
    {
        try { _window?.Close(); }
        catch (System.Exception ex) { Logger.Warn("結束流程關閉選擇帳號視窗失敗 => " + ex.Message); }
    }

    /// <summary>登出路徑上主視窗會被 Hide，選中帳號啟動完之後要還回來。</summary>
    internal void RestoreMainWindowIfHidden()
    {
        var window = _hiddenMainWindow;
        if (window is null) return;
        // Cleared before restoring, so a second call returns early instead of restoring twice.
        _hiddenMainWindow = null;
        WindowHelper.RestoreAndForeground(window);
    }

    /// <summary>
    /// 顯示挑選器，等它回出結果。
    /// 顯示失敗時回傳 <c>Cancelled</c> 並標記 <c>Faulted</c>。
    /// </summary>
    internal async Task<ChooserPresentation> PresentAsync(BaseWindow mainWindow)
    {
        var trayUsable = App.TryGetService<IWindowBehaviorService>()?.IsTrayAvailable == true;
        SwitchAccountWindow? chooser = null;
        try
        {
            // On the tray path the main window is about to be hidden, so the chooser gets no
            // owner; otherwise the main window owns it.
            var owner = trayUsable ? null : mainWindow;
            chooser = new SwitchAccountWindow(owner);
            chooser.SetRequestedTheme(mainWindow.ActiveTheme);
            _window = chooser;
            // The handler captures this exact instance, so a late Closed event from an older
            // chooser cannot null out a newer one stored in _window.
            var createdWindow = chooser;
            chooser.Closed += (_, _) =>
            {
                if (ReferenceEquals(_window, createdWindow)) _window = null;
            };

            // The display area is read from the main window and showing starts before the main
            // window is hidden.
            var pending = chooser.ShowAndWaitAsync(WindowHelper.GetDisplayAreaForWindow(mainWindow));
            if (trayUsable)
            {
                _hiddenMainWindow = mainWindow;
                mainWindow.AppWindow.Hide();
            }
            // Awaiting happens after the hide, so the main window stays hidden for as long as the
            // chooser is open.
            var result = await pending;
            return new ChooserPresentation(result, chooser.SelectedSession, _hiddenMainWindow is not null, false);
        }
        catch (System.Exception ex)
        {
            Logger.Warn("顯示選擇帳號視窗失敗 => " + ex.Message);

            try
            {
                chooser?.Close();
            }
            catch (System.Exception closeEx)
            {
                Logger.Warn("關閉選擇帳號視窗失敗 => " + closeEx.Message);
            }

            // Undoes a hide that may already have happened before the failure.
            RestoreMainWindowIfHidden();
            return new ChooserPresentation(AccountChooserResult.Cancelled, null, false, true);
        }
        finally
        {
            // 視窗沒透過 Closed 事件清掉自己時，這裡補齊。
            // 只清掉自己開的那一個 —— 若已有新的挑選器開啟，不能抹掉它。
            if (chooser is not null && ReferenceEquals(_window, chooser))
            {
                _window = null;
            }
        }
    }
}
