/*
 * Holds the update-check dialog's bindable state: the check outcome, the current and new version
 * strings, and the download progress.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs;

public partial class CheckUpdateResultMessageDialogViewModel : BasePageViewModel
{
    [ObservableProperty]
    private CheckUpdateState _checkUpdateState = CheckUpdateState.RequireUpdate;

    [ObservableProperty]
    private string _appVersion = "";

    [ObservableProperty]
    private string _newVersion = "";

    [ObservableProperty]
    private int _downloadProgress = 0;

    public CheckUpdateResultMessageDialogViewModel()
    {
        // Fills the current version from ProjectHelper at construction.
        AppVersion = ProjectHelper.GetVersion().ToString();
    }
}
