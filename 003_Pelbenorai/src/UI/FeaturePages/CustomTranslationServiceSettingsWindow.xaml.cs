/*
 * Shows a modal settings window for a custom translation service, at 640 by 360. Edits live in the
 * page's view model until OK copies them into the settings object, saves it, and, if enabled,
 * passes the endpoint and token to the translation service. Cancel and Escape close without
 * copying, so those edits are dropped.
 */
using System.Collections.Concurrent;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using WinUIEx;

using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Diagnostic;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class CustomTranslationServiceSettingsWindow : Base.BaseModalWindow
{
    public CustomTranslationServiceSettingsWindow(Base.BaseWindow parentWindow) : base(parentWindow)
    {
        this.InitializeComponent();
        
        this.SetWindowSize(640, 360);

        // Set after InitializeComponent, which creates the XAML content this assignment reaches.
        CustomTranslationServiceSettingsPage.MyWindow = this;
        EnableEscapeToClose = true;
        this.EscapeKeyPressed += (s, e) =>
        {
        };
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        Pelbenor.ai.Core.Settings.CustomTranslationServiceSettings settings = App.GetService<Pelbenor.ai.Core.Settings.CustomTranslationServiceSettings>();
        settings.IsEnabled = CustomTranslationServiceSettingsPage.ViewModel.IsEnabled;
        settings.Endpoint = CustomTranslationServiceSettingsPage.ViewModel.Endpoint;
        settings.Token = CustomTranslationServiceSettingsPage.ViewModel.Token;
        settings.Save();

        // When disabled, the values are still saved, but the translation service keeps whatever
        // endpoint and token it already had.
        if(settings.IsEnabled)
        {
            Pelbenor.ai.Core.Services.GPT.CustomTranslationService.SetEndpoint(settings.Endpoint);
            Pelbenor.ai.Core.Services.GPT.CustomTranslationService.SetToken(settings.Token);
        }

            this.Close();
    }
}
