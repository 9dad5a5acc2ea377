/*
 * Filters the language picker list: the DataOptions flags given to the constructor decide which
 * languages pass, and FilterText narrows them further by title. The constructor loads the
 * collection and installs a predicate at once. Each FilterText change replaces the predicate with
 * one that captures the new text.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.WinUI.Collections;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.UserControls;

public partial class LanguagePickerPanelUserControlViewModel : BasePageViewModel {
    [FlagsAttribute]
    public enum DataOptions {
        Default = 0,

        Off = 1,
        BidirectionalTranslation = 2,
        IncludeTranslationOnly = 4,
        SupportTtsOnly = 8,
    }

    [ObservableProperty]
    private DataOptions _currentDataOptions;

    [ObservableProperty]
    private AdvancedCollectionView _filterLanguages;

    [ObservableProperty]
    private string _filterText = "";

    public LanguagePickerPanelUserControlViewModel(DataOptions dataOptions) {
        CurrentDataOptions = dataOptions;
        FilterLanguages = MyLanguageHelper.GetAllLanguagesForPicker();

        //filter initial
        UpdateFilter();
    }

    partial void OnFilterTextChanged(string value) {
        UpdateFilter(value);
    }

    private void UpdateFilter(string value = "") {
        FilterLanguages.Filter = item => {
            var language = (LanguageInfo)item;
            // Begin with speech-to-text support, or accept any language when
            // IncludeTranslationOnly is set.
            var add = language.supportAzureSTT || CurrentDataOptions.HasFlag(DataOptions.IncludeTranslationOnly);
            // The Off and BiT placeholder entries skip that rule and show only when their own flag
            // is set.
            if (language.Locale == LanguageInfo.LocaleForOff) {
                add = CurrentDataOptions.HasFlag(DataOptions.Off);
            } else if (language.Locale == LanguageInfo.LocaleForBiT) {
                add = CurrentDataOptions.HasFlag(DataOptions.BidirectionalTranslation);
            }

            // SupportTtsOnly overrides every earlier decision, placeholders included; with
            // Off|SupportTtsOnly the Off entry shows only if it reports TTS support.
            if (CurrentDataOptions.HasFlag(DataOptions.SupportTtsOnly)) {
                add = language.SupportAzureTTS;
            }

            // Text is checked only for already accepted entries, case-insensitively against any of
            // the three titles; empty text keeps them all.
            if (add == true && !string.IsNullOrEmpty(value)) {
                add =
                    language.englishTitle.Contains(value, StringComparison.OrdinalIgnoreCase) ||
                    language.LocalizedTitle.Contains(value, StringComparison.OrdinalIgnoreCase) ||
                    language.Title.Contains(value, StringComparison.OrdinalIgnoreCase);
            }

            return add;
        };
    }
}
