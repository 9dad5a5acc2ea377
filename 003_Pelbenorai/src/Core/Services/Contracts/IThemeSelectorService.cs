using Microsoft.UI.Xaml;

namespace Pelbenor.ai.Core.Services.Contracts;

/// <summary>
/// Manages the application's theme settings including 
/// light, dark, or details persists user preferences
/// </summary>
public interface IThemeSelectorService
{
    /// <summary>
    /// Current theme; InitializeAsync loads the persisted choice, so read it only after
    /// initialization.
    /// </summary>
    ElementTheme Theme { get; }

    Task InitializeAsync();

    Task ToggleThemeAsync();

    Task SetThemeAsync(ElementTheme theme);
}
