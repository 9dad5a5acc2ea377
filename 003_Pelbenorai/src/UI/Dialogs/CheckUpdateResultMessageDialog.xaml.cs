/*
 * Shows the result of an update check and runs the follow-up flow. The view model's
 * CheckUpdateState picks which view is visible, and each button handler moves it to another state.
 * The constructor registers download and progress callbacks on the shared AutoUpdateHelper, which
 * update the view model through the dialog's dispatcher queue, and the Closed handler clears them
 * again. ShowState must be called to set the starting state and version before the dialog is
 * displayed.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using WinAppTools.AutoUpdate;
using Windows.ApplicationModel;
using Windows.System;
using DispatcherQueuePriority = Microsoft.UI.Dispatching.DispatcherQueuePriority;

namespace Pelbenor.ai.UI.Dialogs;

/// <summary>
/// Dialog for displaying the auto-update check result and handling the selected action.
/// </summary>
public sealed partial class CheckUpdateResultMessageDialog : BaseContentDialog
{
    public AutoUpdateHelper UpdateHelper { get; } = App.GetService<AutoUpdateHelper>();

    private CheckUpdateResultMessageDialogViewModel ViewModel { get; } = new();

    /// <summary>
    /// State passed to ShowState, kept so the Back button in the ready-to-install view can return
    /// to it.
    /// </summary>
    private CheckUpdateState OriginalState;

    public CheckUpdateResultMessageDialog(BaseWindow baseWindow) : base(baseWindow)
    {
        InitializeComponent();

        // Maps the download result to a view: false gives DownloadFailed and true gives
        // ReadyToInstall.
        UpdateHelper.DownloadCallback = (isDone) =>
        {
            if (!isDone)
            {
                // The view model is changed through the dispatcher queue so that bound controls
                // are updated on the dialog's UI thread.
                MyDispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                {
                    ViewModel.CheckUpdateState = CheckUpdateState.DownloadFailed;
                });
            }
            else
            {
                MyDispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                {
                    ViewModel.CheckUpdateState = CheckUpdateState.ReadyToInstall;
                });
            }
        };

        UpdateHelper.ProgressCallback = (progress) =>
        {
            MyDispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {
                ViewModel.DownloadProgress = progress;
            });
        };

        // Clearing every callback on close stops the shared helper from calling into this dialog
        // after it is gone. NewVersionCallback is cleared as well, even though this dialog does
        // not set it.
        Closed += (_, _) =>
        {
            UpdateHelper.NewVersionCallback = null;
            UpdateHelper.DownloadCallback = null;
            UpdateHelper.ProgressCallback = null;
        };
    }

    /// <summary>
    /// Shows the dialog with the selected display state and an optional version value for the new-version view.
    /// </summary>
    /// <param name="state">Update state to display.</param>
    /// <param name="newVersion">Optional version displayed when a new version is available.</param>
    /// <returns>Task that completes when the dialog is closed.</returns>
    public Task ShowState(CheckUpdateState state, Version newVersion = null)
    {
        OriginalState = state;
        ViewModel.CheckUpdateState = state;
        // A missing version becomes an empty string rather than null.
        ViewModel.NewVersion = newVersion?.ToString() ?? "";
        return ShowOkCancelAsync();
    }

    #region Common

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        Ok();
    }

    #endregion

    #region NewVersion

    private void BtnSkip_Click(object sender, RoutedEventArgs e)
    {
        UpdateHelper.DealVersion(AutoUpdateHelper.DealVersionMode.IgnoreOnce);
        Cancel();
    }

    private void BtnExit_Click(object sender, RoutedEventArgs e)
    {
        App.ExitApplication();
    }

    private async void BtnUpdate_Click(object sender, RoutedEventArgs e)
    {
        // Packaged apps do not download the update themselves. The user is sent to the web
        // download page or the Store listing instead. If launching fails, the state becomes
        // DownloadFailed and the web download page is opened as a fallback.
        if (PackageHelper.IsAppPackaged())
        {
            try
            {
                if (PackageHelper.IsFromWebSideLoading())
                {
                    await Launcher.LaunchUriAsync(new Uri("https://www.product-site.example/download"));
                }
                else
                {
                    await Launcher.LaunchUriAsync(new Uri("ms-windows-store://pdp/?productid=YOUR_STORE_PRODUCT_ID"));
                }
            }
            catch
            {
                ViewModel.CheckUpdateState = CheckUpdateState.DownloadFailed;
                await Launcher.LaunchUriAsync(new Uri("https://www.product-site.example/download"));
            }
        }
        else
        {
            // The state is set to Downloading before the download starts, so the progress view is
            // already visible when the first progress callback arrives.
            ViewModel.CheckUpdateState = CheckUpdateState.Downloading;
            UpdateHelper.DealVersion(AutoUpdateHelper.DealVersionMode.Download);
        }
    }

    #endregion

    #region Downloading

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        // Stops the helper's work first, then closes the dialog as cancelled.
        UpdateHelper.Cancel();
        Cancel();
    }

    private async void BtnRetry_Click(object sender, RoutedEventArgs e)
    {
        // Checks again for a new version. The download restarts only when a ticket comes back, its
        // status is not NoNewVersion, its version parses, and that version is newer than
        // AppVersion. For example, 1.2.0 against 1.3.0 compares below zero and starts the
        // download. 1.3.0 against 1.3.0 falls through to DownloadFailed.
        ViewModel.CheckUpdateState = CheckUpdateState.Checking;
        VersionTicket versionTicket = await UpdateHelper.CallVersionAsync();
        if (versionTicket != null && versionTicket.Status != VersionTicket.TicketStatus.NoNewVersion)
        {
            var currentVersion = new Version(ViewModel.AppVersion);
            if (Version.TryParse(versionTicket.Version.Version, out Version newVersion))
            {
                if (currentVersion.CompareTo(newVersion) < 0)
                {
                    ViewModel.CheckUpdateState = CheckUpdateState.Downloading;
                    UpdateHelper.DealVersion(AutoUpdateHelper.DealVersionMode.Download);
                    return;
                }
            }
        }
        ViewModel.CheckUpdateState = CheckUpdateState.DownloadFailed;
    }

    #endregion

    #region ReadyToInstall

    private void BtnBack_Click(object sender, RoutedEventArgs e)
    {
        // Returns to the state the dialog was opened with, not simply the previous one.
        ViewModel.CheckUpdateState = OriginalState;
    }

    private void BtnInstall_Click(object sender, RoutedEventArgs e)
    {
        UpdateHelper.InstallVersion(false);
    }

    #endregion
}
