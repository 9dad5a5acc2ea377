/*
 * Holds the state for building a tray menu: flags that choose which items apply, and label texts
 * that arrive already localized. A second class pairs an exit check with an exit action for ending
 * a session. Both use init-only properties, so values are fixed once the object is built.
 */
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>托盤選單所需全部狀態。</summary>
public class TrayMenuModel
{
    public bool IsTranscribing { get; init; }
    public bool IsLoggedIn { get; init; }
    /// <summary>是否顯示「切換帳號」。</summary>
    public bool ShowSwitchAccount { get; init; }
    public bool ShowModelManager { get; init; }

    /// <summary>已在地化的選單標籤。</summary>
    public string SignInText { get; init; } = "";
    public string SwitchAccountText { get; init; } = "";
    /// <summary>
    /// Defaults to an empty array, like the empty-string defaults of the text labels, so an unset
    /// list is empty rather than null.
    /// </summary>
    public IReadOnlyList<string> ProfileTitles { get; init; } = System.Array.Empty<string>();
    public string OpenMainText { get; init; } = "";
    public string StartTranscribeText { get; init; } = "";
    public string DefaultText { get; init; } = "";
    public string ImportText { get; init; } = "";
    public string BackgroundTaskManagerText { get; init; } = "";
    public string ModelManagerText { get; init; } = "";
    public string PreferencesText { get; init; } = "";
    public string CheckUpdateText { get; init; } = "";
    public string ExitText { get; init; } = "";
}

/// <summary>工作階段結束時所需的動作。</summary>
public class SessionEndActions
{
    /// <summary>是否允許立即退出。</summary>
    public System.Func<bool> CanExitNow { get; init; } = () => true;
    /// <summary>立即結束。</summary>
    public System.Action ExitNow { get; init; } = () => { };
}
