/*
 * Exposes the custom translation service's enabled flag, endpoint and token as bindable
 * properties, copied once from the app's registered settings object.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

public partial class CustomTranslationServiceSettingsPageViewModel : BasePageViewModel
{
    public CustomTranslationServiceSettingsPageViewModel()
    {
        var settings = App.GetService<CustomTranslationServiceSettings>();
        // Backing fields are set directly, so no change notifications are raised during
        // construction.
        _isEnabled = settings.IsEnabled;
        _endpoint = settings.Endpoint;
        _token = settings.Token;
    }

    [ObservableProperty]
    private bool _isEnabled;

    [ObservableProperty]
    private string _endpoint;

    [ObservableProperty]
    private string _token;
}
