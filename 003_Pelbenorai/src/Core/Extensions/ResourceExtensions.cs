/*
 * Looks up localized strings by key through one ResourceLoader created once and shared by all
 * calls.
 */
using Microsoft.Windows.ApplicationModel.Resources;
using System.Text;

namespace Pelbenor.ai.Core.Extensions;
public static class ResourceExtensions
{
    private static readonly ResourceLoader _resourceLoader = new ResourceLoader();

    public static string GetLocalized(this string resourceKey)
    {
        return _resourceLoader.GetString(resourceKey);
    }
}
