using Microsoft.UI.Windowing;

namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// Manages window behavior including system tray
/// </summary>
public interface IWindowBehaviorService : IDisposable
{
    /// <summary>
    /// False when the tray icon could not be created; hiding to tray then has no way back.
    /// </summary>
    bool IsTrayAvailable { get; }

    /// <summary>
    /// Initializes the system tray icon and context menu
    /// </summary>
    bool InitializeSystemTray(
        IntPtr mainWindowHwnd,
        Func<TrayMenuModel> menuModelProvider,
        TrayMenuActions actions);

    /// <summary>
    /// Registers handling for Suncake's RegisterApplicationRestart WM_QUERYENDSESSION callback on the main window.
    /// </summary>
    void InitializeSessionEndHandling(IntPtr mainWindowHwnd, SessionEndActions actions);

    /// <summary>
    /// Restores the main window hidden to the tray.
    /// </summary>
    void ShowMainWindow();

    /// <summary>
    /// Full exit, as opposed to closing to tray.
    /// </summary>
    void ExitApplication();

    /// <summary>
    /// Lets tray behaviour reflect whether transcription is running.
    /// </summary>
    void SetTranscribingState(bool isTranscribing);
}
