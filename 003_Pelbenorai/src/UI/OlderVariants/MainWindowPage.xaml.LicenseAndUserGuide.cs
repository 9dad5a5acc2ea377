// Older forms of MainWindowPage members (MainWindowPage.xaml.cs): the licence window (LicenseInfoWindow), the licence refresh through MicroPlanModule and MainWindowPageViewModel.NotifyLicenseDataChanged/Initialize, and the user guide as a packaged PDF (App.GetUserGuidePDTFilePath/GetCacheFolderPath) name members that exist nowhere. The live handlers use OpenLicenseInformationAsync, SignInLicensePortalAgain(false) and OpenUserGuide (MainWindowPage.LoadAndMenuActions.cs, MainWindowPage.MeetingsAndAccounts.cs). Out of the build.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Windows.Storage;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage
{
    private async Task OpenLicenseInformationDialog()
    {
        LicenseInfoWindow licenseInfoWindow = new(GetBaseWindow(), ViewModel.IsPackagedMode, MyLicenseManager, MyAppSettings, (isPrimaryAction) =>
        {
            _ = MyDispatcherQueue.TryEnqueue(async () =>
            {
                if (isPrimaryAction)
                {
                    // The primary action shows the waiting screen and disconnects both devices
                    // before signing in again, so device events cannot reach the page during the
                    // switch.
                    ShowSignOutWaitingScreen();
                    MyCameraKitHelper.Disconnect();
                    MyVocal8Helper.Disconnect();
                    await SignInLicensePortalAgain(true);
                }
                else
                {
                    await RefreshLicenseAfterChangeAsync();
                }
            });
        });

        await licenseInfoWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
    }

    private async Task RefreshLicenseAfterChangeAsync()
    {
        // Reconciling the usage journal is best effort; if it fails, the license data is still
        // refreshed.
        try { App.GetService<Pelbenor.ai.Core.Features.MicroPlanModule.Services.IEntitlementUsageJournalService>().ReconcileEpochToStore(); } catch { }

        ViewModel.NotifyLicenseDataChanged();
        await ViewModel.Initialize();
    }

    private async void OnUserGuide_Click(object sender, RoutedEventArgs e)
    {
        string filePath = App.GetUserGuidePDTFilePath();

        // The user guide is copied from the package assets on first use; this assumes the guide
        // path lies in the cache folder under the same file name.
        if (!File.Exists(filePath))
        {
            string name = Path.GetFileName(filePath);
            StorageFile file = await StorageFile.GetFileFromApplicationUriAsync(new Uri($"ms-appx:///Assets/{name}"));

            await file.CopyAsync(await StorageFolder.GetFolderFromPathAsync(App.GetCacheFolderPath()), name);
        }

        _ = await Windows.System.Launcher.LaunchFileAsync(await StorageFile.GetFileFromPathAsync(filePath));
    }
}
