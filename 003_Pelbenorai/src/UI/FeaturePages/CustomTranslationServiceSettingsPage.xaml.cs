/*
 * Code-behind for a settings page that loads its XAML controls and creates its view model along
 * with the page.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class CustomTranslationServiceSettingsPage : Page
{
    public CustomTranslationServiceSettingsPage()
    {
        this.InitializeComponent();
    }

    public WindowEx MyWindow;

    public CustomTranslationServiceSettingsPageViewModel ViewModel { get; } = new();
}
