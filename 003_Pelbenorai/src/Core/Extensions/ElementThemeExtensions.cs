/*
 * Resolves an ElementTheme to a concrete Light or Dark value; Default follows the application's
 * RequestedTheme, and Light or Dark return unchanged.
 */
using Microsoft.UI.Xaml;

namespace Pelbenor.ai.Core.Extensions;

public static class ElementThemeExtensions
{
    public static ElementTheme Actual(this ElementTheme theme)
    {
        if (theme == ElementTheme.Default)
        {
            return (Application.Current.RequestedTheme == ApplicationTheme.Dark) ? ElementTheme.Dark : ElementTheme.Light;
        }

        return theme;
    }
}
