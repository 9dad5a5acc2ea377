/*
 * Hosts the chat assistant page: it builds its view model and gives it a callback for showing
 * alerts. An alert that ends the page is broadcast through the default weak-reference messenger
 * before the window closes, while any other alert opens a dialog in the window's active theme.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Settings;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using Windows.UI.WindowManagement;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class AiChatIntelligentAssistantPage : BaseWindowPage
{
    public AiChatIntelligentAssistantPageViewModel ViewModel { get; }

    public AiChatIntelligentAssistantPage()
    {
        ViewModel = new AiChatIntelligentAssistantPageViewModel();
        // The view model reports problems through this delegate, which is cleared again on the
        // exit path.
        ViewModel.ShowAlertMessage = this.ShowAlertMessage;
        this.InitializeComponent();
    }

    private async Task ShowAlertMessage(Func<(string, string)> contentProvider, bool isExitPage = false)
    {
        if (isExitPage == true)
        {
            BaseWindow baseWindow = this.GetBaseWindow();

            // Sent before closing, so a recipient outside this window can still show the message.
            WeakReferenceMessenger.Default.Send(new AlertErrorMessage(contentProvider));

            // Clearing the callback keeps later alerts from reaching a page whose window is
            // closing.
            ViewModel.ShowAlertMessage = null;
            baseWindow.Close();
        }
        else
        {
            MessageDialog dialog = new MessageDialog
            {
                RequestedTheme = this.GetBaseWindow().ActiveTheme,
                XamlRoot = this.XamlRoot
            };

            dialog.SetMessage(contentProvider, null);

            // Any exception from showing the dialog is swallowed, so the alert just does not
            // appear.
            try
            {
                await dialog.ShowAsync();
            }
            catch (Exception)
            {

            }
        }

        await Task.CompletedTask;
    }
}
