using System.Threading.Tasks;

namespace Pelbenor.ai.Core.Services.Interfaces;

public enum AutoStartStatus
{
    /// <summary>開啟（工作存在且已啟用）</summary>
    Enabled,
    /// <summary>關閉（工作存在但已停用）</summary>
    Disabled,
    /// <summary>工作尚未建立</summary>
    TaskNotFound,
    /// <summary>原生層不可用</summary>
    NotSupported,
    /// <summary>設定與應用端宣告不符</summary>
    ManifestMismatch,
    /// <summary>
    /// Unknown, EnabledByPolicy, UserEnabled and UnknownStartupTask are all outside CanToggle, so
    /// the UI cannot switch them.
    /// </summary>
    Unknown,
    EnabledByPolicy,
    UserEnabled,
    UnknownStartupTask,
}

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
