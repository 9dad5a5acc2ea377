/*
 * Tells whether an audio device name equals the "Default_" resource string for the current culture
 * or for any other LocaleCulture value. Both checks compare ordinally, so the match is
 * case-sensitive.
 */
using System;
using Pelbenor.ai.Languages;
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.UI.Helpers;

public static class AudioDeviceNameLocalizer
{
    private const string DefaultDeviceNameKey = "Default_";

    public static bool IsLocalizedDefaultDeviceName(LanguageHelper languageHelper, string deviceName)
    {
        // A null helper or an empty name returns false instead of throwing.
        if (languageHelper == null || string.IsNullOrEmpty(deviceName))
        {
            return false;
        }

        var currentCulture = languageHelper.CurrentCulture;
        if (deviceName.Equals(languageHelper.GetResourceString(DefaultDeviceNameKey, currentCulture), StringComparison.Ordinal))
        {
            return true;
        }

        foreach (LocaleCulture culture in Enum.GetValues(typeof(LocaleCulture)))
        {
            // The current culture was already compared above, so it is skipped here to avoid a
            // second lookup.
            if (culture.Equals(currentCulture))
            {
                continue;
            }

            if (deviceName.Equals(
                    languageHelper.GetResourceString(DefaultDeviceNameKey, culture),
                    StringComparison.Ordinal))
            {
                return true;
            }
        }

        return false;
    }
}
