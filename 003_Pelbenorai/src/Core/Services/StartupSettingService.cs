/*
 * Turns launch-at-sign-in on or off and reports its state, choosing on every call between two
 * mechanisms via RuntimeHelper.IsMSIX: a packaged StartupTask, or a value under the current user's
 * Run registry key. The public methods only dispatch to the matching private group.
 * InitializeAtStartupAsync is the startup hook: in packaged mode it deletes any Run value,
 * otherwise it rewrites an existing Run value so it points at the current executable. The private
 * helpers catch their exceptions and fall back to a Disabled status or do nothing.
 */
using System.Diagnostics;
using Microsoft.Win32;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Services.Interfaces;
using Windows.ApplicationModel;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// Windows 開機自動啟動的雙軌實作。
/// - MSIX 版：使用 Windows.ApplicationModel.StartupTask
/// - MSI 版（非 MSIX）：改寫 HKCU Run 登錄檔，啟動時帶 --minimized
/// </summary>
public class StartupSettingService : IStartupSettingService
{
    private const string RunRegistryKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
    private const string AppRunKeyName = "Pelbenor.ai";

    // 要與 Package.appxmanifest 內 <desktop:StartupTask TaskId="..."/> 一致
    private const string StartupTaskId = "LanneNoStartupTask";

    public Task<AutoStartStatus> GetStatusAsync()
    {
        // The registry branch is synchronous, so it is wrapped with Task.FromResult to match the
        // Task-returning signature of the packaged branch.
        return RuntimeHelper.IsMSIX ? GetMsixStatusAsync() : Task.FromResult(GetMsiStatus());
    }

    public Task<AutoStartStatus> SetEnabledAsync(bool enabled)
    {
        return RuntimeHelper.IsMSIX ? SetMsixEnabledAsync(enabled) : Task.FromResult(SetMsiEnabled(enabled));
    }

    public Task InitializeAtStartupAsync()
    {
        // Any exception from either branch is swallowed, so startup continues and a completed task
        // is returned.
        try
        {
            if (RuntimeHelper.IsMSIX)
                RemoveLegacyRunRegistry();   // 若舊版的 MSI 留下登錄值在 MSIX 裡要清乾淨
            else
                RefreshMsiRunRegistry();     // 讓登錄值的路徑永遠指向「現在」的執行檔
        }
        catch { }

        return Task.CompletedTask;
    }

    // ===================== MSIX =====================

    private static async Task<AutoStartStatus> GetMsixStatusAsync()
    {
        try
        {
            var task = await StartupTask.GetAsync(StartupTaskId);
            return MapState(task.State);
        }
        catch
        {
            return AutoStartStatus.Disabled;
        }
    }

    private static async Task<AutoStartStatus> SetMsixEnabledAsync(bool enabled)
    {
        try
        {
            var task = await StartupTask.GetAsync(StartupTaskId);

            if (enabled)
            {
                // 已啟用（含政策啟用）就直接回傳目前狀態，不再 RequestEnable
                if (task.State == StartupTaskState.Enabled || task.State == StartupTaskState.EnabledByPolicy)
                    return MapState(task.State);

                // RequestEnableAsync returns the state the system settled on, which need not be
                // Enabled; MapState passes that result through unchanged.
                var state = await task.RequestEnableAsync();
                return MapState(state);
            }
            else
            {
                task.Disable();
                // 立刻回傳真實狀態（使用者曾關掉過的話會是 DisabledByUser）
                var task2 = await StartupTask.GetAsync(StartupTaskId);
                return MapState(task2.State);
            }
        }
        catch
        {
            // On failure the current state is re-read rather than the requested one being assumed;
            // that call falls back to Disabled if it also fails.
            return await GetMsixStatusAsync();
        }
    }

    /// <summary>
    /// The four named states map one-to-one, and any other value, including plain Disabled, becomes
    /// Disabled.
    /// </summary>
    private static AutoStartStatus MapState(StartupTaskState state) => state switch
    {
        StartupTaskState.Enabled => AutoStartStatus.Enabled,
        StartupTaskState.EnabledByPolicy => AutoStartStatus.EnabledByPolicy,
        StartupTaskState.DisabledByUser => AutoStartStatus.DisabledByUser,
        StartupTaskState.DisabledByPolicy => AutoStartStatus.DisabledByPolicy,
        _ => AutoStartStatus.Disabled,
    };

    /// <summary>清掉舊版 MSI 曾落在 HKCU Run 的值（MSIX 不需要它）。</summary>
    private static void RemoveLegacyRunRegistry()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(RunRegistryKeyPath, writable: true);
            // A missing key or a missing value leaves nothing to do, and no exception is raised.
            key?.DeleteValue(AppRunKeyName, throwOnMissingValue: false);
        }
        catch { }
    }

    // ===================== MSI (非 MSIX) =====================

    private static AutoStartStatus GetMsiStatus()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(RunRegistryKeyPath);
            // Only the value's presence counts, not its contents, so an entry with an outdated
            // path still reports Enabled.
            return (key?.GetValue(AppRunKeyName) != null) ? AutoStartStatus.Enabled : AutoStartStatus.Disabled;
        }
        catch
        {
            return AutoStartStatus.Disabled;
        }
    }

    private static AutoStartStatus SetMsiEnabled(bool enabled)
    {
        WriteRunRegistry(enabled);
        // The result comes from the argument, not from re-reading the key, and WriteRunRegistry
        // does not report whether the write took effect.
        return enabled ? AutoStartStatus.Enabled : AutoStartStatus.Disabled;
    }

    /// <summary>
    /// Run 登錄值一旦寫進去，其中的執行檔路徑就是固定的字面值；
    /// 使用者重裝到別的路徑後就會指向不存在的執行檔。
    /// 每次啟動時若登錄值已啟用，就把路徑覆寫成「正在執行的執行檔」。
    /// </summary>
    private static void RefreshMsiRunRegistry()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(RunRegistryKeyPath);
            // Only an existing value is rewritten, so a user who turned auto-start off does not
            // get it turned back on.
            if (key?.GetValue(AppRunKeyName) != null)
                WriteRunRegistry(enabled: true);
        }
        catch { }
    }

    private static void WriteRunRegistry(bool enabled)
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(RunRegistryKeyPath, writable: true);
            // The Run key is opened but never created, so if it is absent nothing is written.
            if (key == null) return;

            if (enabled)
            {
                // 優先用 Environment.ProcessPath，取不到時改用 MainModule 的路徑。
                var exePath = Environment.ProcessPath ?? Process.GetCurrentProcess().MainModule?.FileName;
                // If neither path source yields a value, any existing entry is left untouched.
                // Quoting the path keeps a path containing spaces as a single argument.
                if (!string.IsNullOrEmpty(exePath))
                    key.SetValue(AppRunKeyName, $"\"{exePath}\" --minimized");
            }
            else
            {
                // throwOnMissingValue: false makes disabling an already-disabled entry a no-op.
                key.DeleteValue(AppRunKeyName, throwOnMissingValue: false);
            }
        }
        catch { }
    }
}
