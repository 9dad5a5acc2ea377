/*
 * Shows one of three panels in the update-check dialog, chosen from the view model's state when
 * the dialog is built; the close button dismisses it through the base class's Ok.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;


using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs;

public sealed partial class CheckUpdateResultMessageDialog : BaseContentDialog
{
    public CheckUpdateResultMessageDialog()
    {
        InitializeComponent();

        // The state is read once here, so later changes to CheckUpdateState do not switch panels,
        // and any other state makes no panel visible.
        if (ViewModel.CheckUpdateState == CheckUpdateState.NoUpdate)
        {
            UpdatedUI.Visibility = Visibility.Visible;
        }
        else if (ViewModel.CheckUpdateState == CheckUpdateState.RequireUpdate)
        {
            DownloadingUI.Visibility = Visibility.Visible;
        }
        else if (ViewModel.CheckUpdateState == CheckUpdateState.DownloadFailed)
        {
            DownloadFailedUI.Visibility = Visibility.Visible;
        }
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Ok();
    }
}
