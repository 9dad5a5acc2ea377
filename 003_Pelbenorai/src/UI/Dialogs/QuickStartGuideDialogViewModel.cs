/*
 * Builds the five pages of the quick start guide, each pairing a theme-specific SVG path with
 * localized text, and keeps them current while the dialog is alive. The constructor reads the
 * theme from AppSettings, fills the collection, then registers two WeakReferenceMessenger
 * handlers. One handler refreshes the text on a language change and the other swaps image paths on
 * a theme change. Both handlers address items by index 0 to 4, so they depend on the collection's
 * order and count.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using System.Collections.ObjectModel;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs;


/// <summary>
/// QuickStartGuideDialog的ViewModel
/// </summary>
public partial class QuickStartGuideDialogViewModel : BasePageViewModel
{

    /// <summary>
    /// The toolkit generates a QsgModels property from this field. The handlers update the existing
    /// items in place instead of replacing the collection.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ImageGuideModel> qsgModels;

    /// <summary>
    /// 建構子
    /// </summary>
    public QuickStartGuideDialogViewModel()
    {
        // The starting theme comes from saved settings. A Light theme yields "light", so the first
        // image path becomes /Assets/Svgs/QuickStartGuide/img_qsg_01_light.svg.
        var themeStr = MakeThemeString(App.GetService<AppSettings>().Theme);
        // Keep this order and count in step with both message handlers below, which rewrite items
        // 0 to 4 by position.
        QsgModels = new ObservableCollection<ImageGuideModel>
        {
            new ImageGuideModel($"/Assets/Svgs/QuickStartGuide/img_qsg_01_{themeStr}.svg" , MyLanguageHelper.Lanneno_is_a_multifunctional_software_designed_to_enhance_the_e_, MyLanguageHelper.Welcome_to_Lanneno_, ""),
            new ImageGuideModel($"/Assets/Svgs/QuickStartGuide/img_qsg_02_{themeStr}.svg" , MyLanguageHelper.Convert_speech_into_real_time_transcripts_and_translations__enha_ , MyLanguageHelper.Transcribe_, ""),
            new ImageGuideModel($"/Assets/Svgs/QuickStartGuide/img_qsg_03_{themeStr}.svg" , MyLanguageHelper.Combining_revising__full_text_translation__summarization__and_re_ , MyLanguageHelper.Text_Assistant_, ""),
            new ImageGuideModel($"/Assets/Svgs/QuickStartGuide/img_qsg_04_{themeStr}.svg" , MyLanguageHelper.Real_time_multilingual_spoken_conversation_with_instant_translat_ , MyLanguageHelper.Two_Way_Translation_, ""),
            new ImageGuideModel($"/Assets/Svgs/QuickStartGuide/img_qsg_05_{themeStr}.svg" , MyLanguageHelper.Engage_in_voice_conversations_with_an_AI_assistant_to_instantly_ , MyLanguageHelper.AI_Chat_, ""),
        };

        // The handler ignores the message content and re-reads every string from MyLanguageHelper.
        // It passes the same empty third argument the constructor uses.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (_, m) =>
        {
            QsgModels[0].UpdateText(MyLanguageHelper.Lanneno_is_a_multifunctional_software_designed_to_enhance_the_e_, MyLanguageHelper.Welcome_to_Lanneno_, "");
            QsgModels[1].UpdateText(MyLanguageHelper.Convert_speech_into_real_time_transcripts_and_translations__enha_, MyLanguageHelper.Transcribe_, "");
            QsgModels[2].UpdateText(MyLanguageHelper.Combining_revising__full_text_translation__summarization__and_re_, MyLanguageHelper.Text_Assistant_, "");
            QsgModels[3].UpdateText(MyLanguageHelper.Real_time_multilingual_spoken_conversation_with_instant_translat_, MyLanguageHelper.Two_Way_Translation_, "");
            QsgModels[4].UpdateText(MyLanguageHelper.Engage_in_voice_conversations_with_an_AI_assistant_to_instantly_, MyLanguageHelper.AI_Chat_, "");
        });
        // This handler takes the new theme from the message's Value rather than from AppSettings.
        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (_, m) =>
        {
            var themeStr = MakeThemeString(m.Value);
            QsgModels[0].UpdateImagePath($"/Assets/Svgs/QuickStartGuide/img_qsg_01_{themeStr}.svg");
            QsgModels[1].UpdateImagePath($"/Assets/Svgs/QuickStartGuide/img_qsg_02_{themeStr}.svg");
            QsgModels[2].UpdateImagePath($"/Assets/Svgs/QuickStartGuide/img_qsg_03_{themeStr}.svg");
            QsgModels[3].UpdateImagePath($"/Assets/Svgs/QuickStartGuide/img_qsg_04_{themeStr}.svg");
            QsgModels[4].UpdateImagePath($"/Assets/Svgs/QuickStartGuide/img_qsg_05_{themeStr}.svg");
        });
    }

    /// <summary>
    /// Only a theme whose Actual() equals Light gives "light", and every other result gives "dark".
    /// These two suffixes must match the asset file names.
    /// </summary>
    private string MakeThemeString(ElementTheme theme)
    {
        if (theme.Actual() != Microsoft.UI.Xaml.ElementTheme.Light)
            return "dark";
        else
            return "light";
    }
}
