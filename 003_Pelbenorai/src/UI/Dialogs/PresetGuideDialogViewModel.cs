/*
 * A view model for a guide dialog that describes presets as five picture cards, each with a
 * theme-specific SVG path and localized texts. The constructor builds the cards once, using the
 * theme stored in AppSettings. It then subscribes to two messages. A language change rewrites each
 * card's texts, and a theme change rewrites each card's image path. Both handlers update the
 * existing card objects rather than replacing the collection.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;


namespace Pelbenor.ai.UI.Dialogs;

public partial class PresetGuideDialogViewModel : BasePageViewModel
{
    /// <summary>
    /// Holds the five cards in a fixed order. Both message handlers address cards by index 0 to 4,
    /// so reordering, adding or removing cards here requires the same change in both handlers.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ImageGuideModel> _qsgModels;

    public PresetGuideDialogViewModel()
    {
#pragma warning disable CA1416
        // Reads the theme once at construction. Later changes arrive only through
        // ThemeChangedMessage.
        string imageTheme = MakeThemeString(App.GetService<AppSettings>().Theme);
        // The file number suffix 01 to 05 matches each card's position. The first card alone
        // passes an empty third argument, while the other four share the same heading text.
        QsgModels = new ObservableCollection<ImageGuideModel>(){ 
            new ImageGuideModel($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-01.svg", 
                MyLanguageHelper.A_preset_is_a_predefined_set_of_settings_tailored_for_transcript_, 
                MyLanguageHelper.What_is_a_preset_, ""),
            new ImageGuideModel($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-02.svg",
                MyLanguageHelper.Predefined_combinations_allow_users_to_start_transcription_with_,
                MyLanguageHelper.Quick_start__time_saving_and_efficient_, MyLanguageHelper.Benefits_of_presets_),
            new ImageGuideModel($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-03.svg",
                MyLanguageHelper.Provides_preset_examples_for_common_scenarios__such_as_meetings_,
                MyLanguageHelper.Built_in_examples__easy_to_use_, MyLanguageHelper.Benefits_of_presets_),
            new ImageGuideModel($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-04.svg",
                MyLanguageHelper.Supports_creating_custom_presets__such_as_selecting_languages__e_,
                MyLanguageHelper.Flexible_customization__meeting_personalized_needs_, MyLanguageHelper.Benefits_of_presets_),
            new ImageGuideModel($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-05.svg",
                MyLanguageHelper.Whether_for_meeting_notes__lecture_records__or_multilingual_comm_,
                MyLanguageHelper.Multi_scenario_adaptation__easy_switching_, MyLanguageHelper.Benefits_of_presets_),
        };

        // The messenger holds this recipient weakly. After this dialog model is collected, it
        // stops receiving messages without an explicit unregister.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m)=>
        {
            // Re-reads each MyLanguageHelper property and repeats the constructor's argument
            // triples, so the two lists must be kept identical.
            this.QsgModels[0].UpdateText(MyLanguageHelper.A_preset_is_a_predefined_set_of_settings_tailored_for_transcript_,
                MyLanguageHelper.What_is_a_preset_, "");
            this.QsgModels[1].UpdateText(MyLanguageHelper.Predefined_combinations_allow_users_to_start_transcription_with_,
                MyLanguageHelper.Quick_start__time_saving_and_efficient_, MyLanguageHelper.Benefits_of_presets_);
            this.QsgModels[2].UpdateText(MyLanguageHelper.Provides_preset_examples_for_common_scenarios__such_as_meetings_,
                MyLanguageHelper.Built_in_examples__easy_to_use_, MyLanguageHelper.Benefits_of_presets_);
            this.QsgModels[3].UpdateText(MyLanguageHelper.Supports_creating_custom_presets__such_as_selecting_languages__e_,
                MyLanguageHelper.Flexible_customization__meeting_personalized_needs_, MyLanguageHelper.Benefits_of_presets_);
            this.QsgModels[4].UpdateText(MyLanguageHelper.Whether_for_meeting_notes__lecture_records__or_multilingual_comm_,
                MyLanguageHelper.Multi_scenario_adaptation__easy_switching_, MyLanguageHelper.Benefits_of_presets_);
        });

        // Takes the theme from the message value rather than from AppSettings.
        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (r, m) =>
        {
            string imageTheme = MakeThemeString(m.Value);
            this.QsgModels[0].UpdateImagePath($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-01.svg");
            this.QsgModels[1].UpdateImagePath($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-02.svg");
            this.QsgModels[2].UpdateImagePath($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-03.svg");
            this.QsgModels[3].UpdateImagePath($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-04.svg");
            this.QsgModels[4].UpdateImagePath($"/Assets/Svgs/Preset/preset-guide-{imageTheme}-05.svg");
        });

#pragma warning restore CA1416
    }
    /// <summary>
    /// Maps a theme to the folder-name fragment used in asset paths. Any result of Actual other
    /// than Light gives "dark", so Light gives "light" and Dark gives "dark".
    /// </summary>
    private string MakeThemeString(Microsoft.UI.Xaml.ElementTheme theme)
    {
        return ElementThemeExtensions.Actual(theme) is not Microsoft.UI.Xaml.ElementTheme.Light ? "dark" : "light";
    }
}
