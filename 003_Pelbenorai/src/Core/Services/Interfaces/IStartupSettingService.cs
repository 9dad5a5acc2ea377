using System.Threading.Tasks;

namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// 開機自啟設定服務：讀取與切換開機自啟狀態。
/// </summary>
public interface IStartupSettingService
{
    /// <summary>讀取 OS 中的開機開啟與否。</summary>
    Task<AutoStartStatus> GetStatusAsync();

    /// <summary>切換開機自啟，回傳切換後的狀態。</summary>
    Task<AutoStartStatus> SetEnabledAsync(bool enabled);

    /// <summary>啟動時初始化開機自啟設定。</summary>
    Task InitializeAtStartupAsync();

    /// <summary>將公開狀態語義化為「是否會開機自啟」。</summary>
    static bool IsOn(AutoStartStatus status) =>
        status == AutoStartStatus.Enabled || status == AutoStartStatus.EnabledByPolicy;

    /// <summary>UI 是否允許切換：僅狀態為明示開/關時可操作。</summary>
    static bool CanToggle(AutoStartStatus status) =>
        status is AutoStartStatus.Enabled or AutoStartStatus.Disabled;
}
