/*
 * Lists update-check states, from checking through downloading to ready to install.
 */
namespace Pelbenor.ai.UI.Dialogs;

public enum CheckUpdateState
{
    Checking,
    NoUpdate,
    RequireUpdate,
    UpdateAvailable,
    Downloading,
    DownloadFailed,
    ReadyToInstall
}
