/*
 * Bundles the callbacks that a tray menu invokes. Each one defaults to a no-op, so callers set
 * only the actions they support with init, and unset entries can be invoked safely.
 */
namespace Pelbenor.ai.Core.Services.Interfaces;

public class TrayMenuActions
{
    public Action ShowMainWindow { get; init; } = () => { };
    public Action SignIn { get; init; } = () => { };
    public Action SwitchAccount { get; init; } = () => { };
    public Action StartDefault { get; init; } = () => { };
    /// <summary>
    /// Receives an integer that selects which profile to start.
    /// </summary>
    public Action<int> StartProfile { get; init; } = _ => { };
    public Action ImportFile { get; init; } = () => { };
    public Action OpenBackgroundTaskManager { get; init; } = () => { };
    public Action OpenModelManager { get; init; } = () => { };
    public Action OpenPreferences { get; init; } = () => { };
    public Action CheckUpdate { get; init; } = () => { };
    public Action ExitApp { get; init; } = () => { };
}
