using System;
using Microsoft.Win32;
using NLog;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 實驗性功能開關服務。
/// 雙層閘門：(1) 開關本身 = 註冊表 HKCU\Software\DORMETRO\Pelbenor.ai\ExperimentalFeatures 是否為非 0；
///          (2) 部署站台閘門 = <see cref="com.dormetro.windows.license.utils.Api.ApiSite"/> 是否為 Development。
///          <see cref="IsEnabled"/> 開關 = ON 且 ApiSite = Development 時才為 true。
///
///          行為契約：
///            - 讀取 <see cref="IsEnabled"/>：回傳「開關 AND 站台為 Development」。
///              任一不成立皆回 false；fail-closed。
///            - 設定 <see cref="IsEnabled"/>：與 in-memory 開關值相同則直接 return
///              （不觸碰登錄）；實際變更才寫登錄後更新 in-memory 值。站台閘門不受設定值影響，
///              由調用方自行讀取 <see cref="IsDeveloperSite"/> 組合使用。
///            - 登錄操作失敗時只 log，不更新 in-memory 值、不丟例外。
/// </summary>
public class ExperimentalFeatureService
{
    private const string RegistryKeyPath = "Software\\DORMETRO\\Pelbenor.ai";
    private const string RegistryValueName = "ExperimentalFeatures";

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private bool isEnabled;

    public ExperimentalFeatureService()
    {
        var defaultValue = ReadFromRegistry();
        isEnabled = defaultValue;
    }

    /// <summary>
    /// 實驗性功能開關。
    /// 讀取時 = ON 且 ApiSite = Development 才為 true（雙層閘門）；
    /// 設定時只受開關自身 gate，由調用方自行讀取 <see cref="IsDeveloperSite"/> 組合處理。
    /// </summary>
    public bool IsEnabled
    {
        // The read fails closed: a stored ON still returns false when the site is not Development.
        get => isEnabled && IsDeveloperSite;

        set
        {
            // An unchanged value never touches the registry; the comparison uses the raw switch,
            // not the gated getter.
            if (isEnabled == value) return;
            // If the registry write fails, the in-memory value stays as it was, so memory and
            // registry still agree.
            if (!WriteToRegistry(value)) return;
            isEnabled = value;
        }
    }

    /// <summary>
    /// 僅含開關本身（不含 ApiSite gate）的 in-memory 值。
    /// 給設定 UI 讀取當前選項狀態用；若走 <see cref="IsEnabled"/>（雙層 gate），開關
    /// 啟用但站台非 Development 時會誤判為未啟用。
    /// </summary>
    public bool IsEnabledInRegistry => isEnabled;

    /// <summary>
    /// 站台閘門：採用 ApiSite == Development 判定。
    /// </summary>
    public static bool IsDeveloperSite => com.dormetro.windows.license.utils.Api.ApiSite == com.dormetro.windows.license.enums.LicensePortalApiSiteEnum.Developer;

    /// <summary>
    /// 重新從登錄檔讀取實驗性功能開關值。
    /// </summary>
    public void Reload()
    {
        isEnabled = ReadFromRegistry();
    }

    private static bool ReadFromRegistry()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(RegistryKeyPath);
            // Only a value stored as an int and not 0 counts as ON; a missing key, a missing value
            // or a value of another type counts as OFF.
            return key?.GetValue(RegistryValueName) is int flag && flag != 0;
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, $"讀取實驗性功能開關失敗，視為關閉。path={RegistryKeyPath}, name={RegistryValueName}");
            return false;
        }
    }

    private static bool WriteToRegistry(bool enabled)
    {
        try
        {
            // CreateSubKey opens the key if it exists and creates it if it does not, so the very
            // first write works on a clean profile.
            using var key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath, writable: true);
            if (key is null)
            {
                Logger.Warn($"寫入實驗性功能開關失敗：無法開啟或建立機碼。path={RegistryKeyPath}");
                return false;
            }
            // The switch is written as a DWord so that ReadFromRegistry sees it as an int on the
            // next read.
            key.SetValue(RegistryValueName, enabled ? 1 : 0, RegistryValueKind.DWord);
            return true;
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, $"寫入實驗性功能開關失敗。path={RegistryKeyPath}, name={RegistryValueName}, enabled={enabled}");
            return false;
        }
    }
}
