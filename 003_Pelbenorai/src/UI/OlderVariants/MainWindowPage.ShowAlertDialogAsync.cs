// Older form of MainWindowPage.ShowAlertDialogAsync (MainWindowPage.ExitGuardAndHistory.cs): it wraps the dialog in a DialogHolderControl and cached-XamlRoot members that exist nowhere; AlertMessage now goes through ShowMessageDialogAsync (MainWindowPage.LicenseCheckAndDialogs.cs). Out of the build.
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.UI.Dialogs;

namespace Pelbenor.ai.UI
{
    public sealed partial class MainWindowPage
    {
        private async Task ShowAlertDialogAsync(Action<MessageDialog> setContent)
        {
            var dialog = new MessageDialog();
            setContent(dialog);
            var content = new DialogHolderControl(dialog);
            
            // The live XamlRoot is only asked for once the window has loaded. Before that, or when
            // it returns null, the cached root is used instead. With neither, the alert is dropped
            // silently rather than thrown.
            var xamlRoot = IsWindowLoaded ? GetXamlRootSafe() : null;
            
            if (xamlRoot == null && _cachedXamlRoot != null)
                xamlRoot = _cachedXamlRoot;
            
            if (xamlRoot == null)
                return;
            
            var alertDialog = new ContentDialog
            {
                XamlRoot = xamlRoot,
                Content = content,
                IsPrimaryButtonEnabled = true,
            };
            alertDialog.PrimaryButtonClick += (s, e) => dialog.OnPrimaryButtonClick();
            alertDialog.Closing += (s, e) => dialog.OnClosing(e);
            await alertDialog.ShowAsync();
            // The dialog's XamlRoot is cleared after it closes so that it does not keep a
            // reference to the window's visual tree.
            alertDialog.XamlRoot = null;
        }
    }
}
