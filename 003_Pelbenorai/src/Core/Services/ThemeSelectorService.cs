/*
 * Keeps the app's requested theme as an observable property and fills it once from local settings.
 * InitializeAsync reads the stored theme name and parses it into an ElementTheme.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;

using Pelbenor.ai.Core.Services.Contracts;

namespace Pelbenor.ai.Core.Services;

internal partial class ThemeSelectorService : ObservableRecipient
{
    private const string SettingsKey = "AppBackgroundRequestedTheme";
    [ObservableProperty]
    private ElementTheme _theme;
    private readonly ILocalSettingsService _localSettingsService;

    public ThemeSelectorService(ILocalSettingsService localSettingsService)
    {
        _localSettingsService = localSettingsService;
    }

    public async Task InitializeAsync()
    {
        Theme = await LoadThemeFromSettingsAsync();
        await Task.CompletedTask;
    }

    private async Task<ElementTheme> LoadThemeFromSettingsAsync()
    {
        var themeName = await _localSettingsService.ReadSettingAsync<string>(SettingsKey);

        // A missing setting or a name that does not parse falls back to ElementTheme.Default, so
        // Theme always ends up with a value.
        if (Enum.TryParse(themeName, out ElementTheme cacheTheme)) {
            return cacheTheme;
        }

        return ElementTheme.Default;
    }
}
