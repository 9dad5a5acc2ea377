/*
 * Backs an appearance settings page by loading font size, theme and UI language from the app
 * settings service into observable properties and writing each change back. The generated change
 * hooks check the new value, skip unchanged values, then save the settings. Language and theme
 * changes also broadcast a message through the weak-reference messenger. The language options are
 * built in the constructor, and the language handler is suppressed during the first selection so
 * that opening the page does not reapply or save the culture.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using WinAppTools.Extensions;
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.UI.Settings
{
    /// <summary>
    /// Pairs a culture with the display text shown for it in the language list.
    /// </summary>
    public class UiLanguageOption
    {
        public LocaleCulture Culture { get; }
        public string DisplayName { get; }

        public UiLanguageOption(LocaleCulture culture, string displayName)
        {
            Culture = culture;
            DisplayName = displayName;
        }
    }

    public partial class AppearanceSettingsPageViewModel : BasePageViewModel
    {
        private readonly AppSettings _appSettings;

        public ObservableCollection<UiLanguageOption> UiLanguages { get; } = new ObservableCollection<UiLanguageOption>();

        /// <summary>
        /// Set only around the initial selection in BuildUiLanguageOptions, so
        /// OnSelectedUiLanguageChanged returns early for that assignment.
        /// </summary>
        private bool _suppressUiLanguageHandler;

        [ObservableProperty]
        private UiLanguageOption _selectedUiLanguage;

        [ObservableProperty]
        private double _contentFontSize;

        [ObservableProperty]
        private int _selectedThemeIndex;

        public AppearanceSettingsPageViewModel()
        {
            _appSettings = App.GetService<AppSettings>();
            // Assigning backing fields rather than properties keeps the change hooks from firing,
            // so construction saves nothing.
            _contentFontSize = _appSettings.ContentFontSize;
            _selectedThemeIndex = ThemeToIndex(_appSettings.Theme);

            BuildUiLanguageOptions();
        }

        private void BuildUiLanguageOptions()
        {
            var currentCulture = MyLanguageHelper.CurrentCulture;
            foreach (var (language, _) in MyLanguageHelper.UiLanguageInfos)
            {
                UiLanguages.Add(new UiLanguageOption(language, MyLanguageHelper.GetCultureText(language)));
            }

            _suppressUiLanguageHandler = true;
            // Falls back to the first option when the current culture is not listed; with an empty
            // list this is null, which the hook also ignores.
            SelectedUiLanguage = UiLanguages.FirstOrDefault(x => x.Culture == currentCulture)
                                 ?? UiLanguages.FirstOrDefault();
            _suppressUiLanguageHandler = false;
        }

        /// <summary>
        /// Raised from OnContentFontSizeChanged; for example, 200 previews at 128 and NaN previews
        /// at 16.
        /// </summary>
        public double PreviewFontSize => ClampFontSize(ContentFontSize);

        private static double ClampFontSize(double value)
        {
            if (double.IsNaN(value))
            {
                return 16;
            }

            if (value < 8)
            {
                return 8;
            }

            if (value > 128)
            {
                return 128;
            }

            return value;
        }

        /// <summary>
        /// Maps Default to 0, Light to 1 and Dark to 2, and must stay the inverse of IndexToTheme.
        /// </summary>
        private static int ThemeToIndex(ElementTheme theme)
        {
            return theme switch
            {
                ElementTheme.Light => 1,
                ElementTheme.Dark => 2,
                _ => 0,
            };
        }

        private static ElementTheme IndexToTheme(int index)
        {
            return index switch
            {
                1 => ElementTheme.Light,
                2 => ElementTheme.Dark,
                _ => ElementTheme.Default,
            };
        }

        partial void OnSelectedUiLanguageChanged(UiLanguageOption value)
        {
            if (_suppressUiLanguageHandler || value == null)
            {
                return;
            }

            // The culture is applied even when the stored value already matches; saving and the
            // message happen only when it differs.
            MyLanguageHelper.SetCulture(value.Culture);

            var cultureValue = value.Culture.ToEnumMemberAttrValue();
            if (_appSettings.UiLanguage != cultureValue)
            {
                _appSettings.UiLanguage = cultureValue;
                _appSettings.Save();
                WeakReferenceMessenger.Default.Send(new UiLanguageChangedMessage(cultureValue));
            }
        }

        partial void OnContentFontSizeChanged(double value)
        {
            OnPropertyChanged(nameof(PreviewFontSize));

            // Out-of-range sizes still update the clamped preview but are not stored, so 4
            // previews at 8 while the saved size stays unchanged.
            if (double.IsNaN(value) || value < 8 || value > 128)
            {
                return;
            }

            if (_appSettings.ContentFontSize == value)
            {
                return;
            }

            _appSettings.ContentFontSize = value;
            _appSettings.Save();
        }

        partial void OnSelectedThemeIndexChanged(int value)
        {
            // A negative index such as -1 is ignored, while indices above 2 map to Default.
            if (value < 0)
            {
                return;
            }

            var theme = IndexToTheme(value);
            if (_appSettings.Theme == theme)
            {
                return;
            }

            _appSettings.Theme = theme;
            _appSettings.Save();
            WeakReferenceMessenger.Default.Send(new ThemeChangedMessage(theme));
        }
    }
}
