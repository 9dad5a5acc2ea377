/*
 * Pushes values from the page's view model, its language helper and a shared subtitles view model
 * onto controls of the transcript record page, with one small update method per bound path. Each
 * method tests the phase bit mask it receives and, when a matching flag is set, hands the value to
 * a XamlBindingSetters call for one target field such as obj57 or obj124. Parent methods for a
 * ColorSwatchGroup or the LanguageHelper first pass the object to bindingsTracking, then fan out
 * into child methods for each member they read. Texts, visibilities, selected indexes, numeric
 * values and checked states refresh on DATA_CHANGED. Item sources, commands, the number formatter
 * and the teaching tip target are set only on passes carrying bit 0 or NOT_PHASED.
 */
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate, global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    private partial class TranscriptRecordPage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPage_Bindings
    {
        /// <summary>
        /// Writes the localized string to the TextBlock in obj57. The test passes when phase has
        /// bit 0, NOT_PHASED or DATA_CHANGED set, so a pass whose phase is DATA_CHANGED alone still
        /// rewrites the text. Every string-to-TextBlock method below uses this same three-flag mask
        /// and a single setter call, differing only in the target field.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Window_Appearance_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj57, (string)obj, null);
            }
        }
        /// <summary>
        /// Same pattern as the method above, but the target is the TextBlock in obj58.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Voice_Indicator_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj58, (string)obj, null);
            }
        }
        /// <summary>
        /// Drives IsOn of the ToggleSwitch in obj59 from the flag. The value is already typed bool,
        /// so the (bool) cast changes nothing, and a false value switches the toggle off rather
        /// than leaving it untouched.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_ShowVolumeBar(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj59, (bool)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Background_Color_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj60, (string)obj, null);
            }
        }
        /// <summary>
        /// Entry point for a whole background ColorSwatchGroup. It feeds three child methods, for
        /// the built-in list, the custom list and the add-button visibility. Those children are not
        /// run from anywhere else in this class, so any change to one of the three group members
        /// only reaches the controls when this parent runs or when tracking calls in elsewhere.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_BackgroundColorGroup(global::Pelbenor.ai.Core.Models.ColorSwatchGroup obj, int phase)
        {
            // Runs ahead of the null check, so bindingsTracking is given the new group even when
            // it is null. Only the reads of the group's members are skipped for null.
            this.bindingsTracking.UpdateChildListeners_SharedSubtitlesPageViewModel_BackgroundColorGroup(obj);
            // With a null group nothing below runs. obj64, obj65 and obj66 then keep whatever
            // ItemsSource and Visibility they were last given, instead of being cleared.
            if (obj is not null)
            {
                // The two collection assignments use the narrower mask without DATA_CHANGED. For
                // example, a pass whose phase is DATA_CHANGED alone skips them, and the lists keep
                // their current collection instances. Additions and removals within those
                // instances are not handled by this method.
                if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_BackgroundColorGroup_BuiltInSwatches(obj.BuiltInSwatches, phase);
                    Update_SharedSubtitlesPageViewModel_BackgroundColorGroup_CustomSwatches(obj.CustomSwatches, phase);
                }

                // AddButtonVisibility does include DATA_CHANGED, so the add button's visibility is
                // re-read on data-change passes, unlike the two swatch lists above.
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_BackgroundColorGroup_AddButtonVisibility(obj.AddButtonVisibility, phase);
                }
            }
        }
        /// <summary>
        /// Hands the ObservableCollection itself to ItemsSource of obj64. The cast repeats the
        /// parameter's own type and performs no conversion.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_BackgroundColorGroup_BuiltInSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj64, (global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch>)obj, null);
            }
        }
        /// <summary>
        /// Same as the built-in list, but for the custom swatch collection and target obj65.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_BackgroundColorGroup_CustomSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj65, (global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch>)obj, null);
            }
        }
        /// <summary>
        /// Applies the group's Visibility value to obj66 as it stands, with no bool conversion
        /// step.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_BackgroundColorGroup_AddButtonVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj66, (global::Microsoft.UI.Xaml.Visibility)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Background_Transparency_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj67, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets the PercentFormatter as NumberFormatter on the NumberBox in obj68. The next method
        /// writes Value to that same NumberBox, so obj68 has two independent bindings. The
        /// formatter is set only on bit 0 or NOT_PHASED passes, while the value also follows
        /// DATA_CHANGED.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_PctFormatter(global::Windows.Globalization.NumberFormatting.PercentFormatter obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_NumberFormatter(obj68, (global::Windows.Globalization.NumberFormatting.PercentFormatter)obj, null);
            }
        }
        /// <summary>
        /// Writes the opacity number to obj68. The displayed text then comes from whichever
        /// formatter the method above last installed.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_BackgroundOpacityValueForNumberBox(double obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj68, (double)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Text_Style_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj69, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Translation_Text_Color_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj70, (string)obj, null);
            }
        }
        /// <summary>
        /// Mirrors the background group method for the translation colours. The targets are obj71
        /// for built-in swatches, obj75 for custom swatches and obj76 for the add button, with the
        /// same tracking-before-null-check order and the same masks.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_TranslationColorGroup(global::Pelbenor.ai.Core.Models.ColorSwatchGroup obj, int phase)
        {
            this.bindingsTracking.UpdateChildListeners_SharedSubtitlesPageViewModel_TranslationColorGroup(obj);
            if (obj is not null)
            {
                if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
                {
                    // As with the background group, the two swatch lists are reassigned only on
                    // bit 0 or NOT_PHASED passes.
                    Update_SharedSubtitlesPageViewModel_TranslationColorGroup_BuiltInSwatches(obj.BuiltInSwatches, phase);
                    Update_SharedSubtitlesPageViewModel_TranslationColorGroup_CustomSwatches(obj.CustomSwatches, phase);
                }

                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_TranslationColorGroup_AddButtonVisibility(obj.AddButtonVisibility, phase);
                }
            }
        }
        private void Update_SharedSubtitlesPageViewModel_TranslationColorGroup_BuiltInSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj71, (global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch>)obj, null);
            }
        }
        private void Update_SharedSubtitlesPageViewModel_TranslationColorGroup_CustomSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj75, (global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch>)obj, null);
            }
        }
        private void Update_SharedSubtitlesPageViewModel_TranslationColorGroup_AddButtonVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj76, (global::Microsoft.UI.Xaml.Visibility)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Original_Text_Color_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj77, (string)obj, null);
            }
        }
        /// <summary>
        /// Third copy of the group pattern, for the original-text colours. It targets obj78, obj82
        /// and obj83, and a null group likewise leaves those controls unchanged after
        /// bindingsTracking is notified.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_OriginalColorGroup(global::Pelbenor.ai.Core.Models.ColorSwatchGroup obj, int phase)
        {
            this.bindingsTracking.UpdateChildListeners_SharedSubtitlesPageViewModel_OriginalColorGroup(obj);
            if (obj is not null)
            {
                if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_OriginalColorGroup_BuiltInSwatches(obj.BuiltInSwatches, phase);
                    Update_SharedSubtitlesPageViewModel_OriginalColorGroup_CustomSwatches(obj.CustomSwatches, phase);
                }

                // Visibility of obj83 follows DATA_CHANGED, while the lists above do not.
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_OriginalColorGroup_AddButtonVisibility(obj.AddButtonVisibility, phase);
                }
            }
        }
        private void Update_SharedSubtitlesPageViewModel_OriginalColorGroup_BuiltInSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj78, (global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch>)obj, null);
            }
        }
        private void Update_SharedSubtitlesPageViewModel_OriginalColorGroup_CustomSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj82, (global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch>)obj, null);
            }
        }
        private void Update_SharedSubtitlesPageViewModel_OriginalColorGroup_AddButtonVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj83, (global::Microsoft.UI.Xaml.Visibility)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Size_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj84, (string)obj, null);
            }
        }
        /// <summary>
        /// Writes the font size number to the NumberBox in obj85. No formatter is set for this box
        /// in this class.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_TextFontSizeForNumberBox(double obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj85, (double)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Content_Settings_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj86, (string)obj, null);
            }
        }
        /// <summary>
        /// Converts the flag inline rather than through a looked-up converter: true becomes
        /// Visibility.Visible and false becomes Visibility.Collapsed. For example,
        /// ShowLayoutSettings = false with phase NOT_PHASED collapses obj87. The same phase is then
        /// forwarded, so the inner method's identical mask test also passes.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_ShowLayoutSettings(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                Update_SharedSubtitlesPageViewModel_ShowLayoutSettings_Cast_ShowLayoutSettings_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
            }
        }
        /// <summary>
        /// Receives the already-converted Visibility and applies it to obj87. It is called only
        /// from the method above.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_ShowLayoutSettings_Cast_ShowLayoutSettings_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj87, (global::Microsoft.UI.Xaml.Visibility)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Subtitle_spacing_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj88, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets SelectedIndex on the Selector in obj89 from the view model's integer. The value
        /// goes through unchanged, so whatever index the view model holds is written as is.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_SelectedSubtitleSpacingIndex(int obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj89, (int)obj);
            }
        }
        /// <summary>
        /// A single string feeds two targets: the Content of obj90 and the Text of the menu item in
        /// obj237. Both are refreshed together whenever the mask matches.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Standard_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj90, (string)obj, null);
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj237, (string)obj, null);
            }
        }
        /// <summary>
        /// Writes its string as Content of obj91, with the same mask as the text labels.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Increased_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj91, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Active_Subtitle_Line_Limit_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj92, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets SelectedIndex of the Selector in obj93. The integer is written as is, with no range
        /// check in this method.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_SelectedLineLimitIndex(int obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj93, (int)obj);
            }
        }
        /// <summary>
        /// Content label for obj94. Each of the following four methods does the same for obj95
        /// through obj98, each with its own string from the helper.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Unlimited_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj94, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_One_Line_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj95, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Two_Lines_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj96, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Three_Lines_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj97, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Four_Lines_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj98, (string)obj, null);
            }
        }
        /// <summary>
        /// Content label for obj99, the last of this run of single-string content setters.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Five_Lines_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj99, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Bilingual_Mode_Layout_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj100, (string)obj, null);
            }
        }
        /// <summary>
        /// SelectedIndex of the Selector in obj101 comes straight from SelectedLayoutIndex on each
        /// matching pass.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_SelectedLayoutIndex(int obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj101, (int)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Display_Content_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj102, (string)obj, null);
            }
        }
        /// <summary>
        /// SelectedIndex of the Selector in obj103 comes straight from SelectedTextModeIndex.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_SelectedTextModeIndex(int obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj103, (int)obj);
            }
        }
        /// <summary>
        /// Sets the Content of obj104. HasTranslation below does not touch obj104, so no IsEnabled
        /// binding for it is set in this class.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Original_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj104, (string)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Translation_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj105, (string)obj, null);
            }
        }
        /// <summary>
        /// One flag sets IsEnabled on both obj105 and obj106. Those two controls also get their
        /// Content from the Translation_ and Original___Translation_ methods, so each carries a
        /// text binding and an enabled binding. When HasTranslation is false, both are disabled.
        /// </summary>
        private void Update_SharedSubtitlesPageViewModel_HasTranslation(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj105, (bool)obj);
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj106, (bool)obj);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Original___Translation_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj106, (string)obj, null);
            }
        }
        /// <summary>
        /// Puts the string into the tooltip attached to obj107 through ToolTipService, not into a
        /// Text or Content property.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Live_Event_Translation_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj107, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets the Content of obj108. The next method makes CloudTranslationButton the TeachingTip
        /// Target of the same obj108.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Copied_successfully_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj108, (string)obj, null);
            }
        }
        /// <summary>
        /// Hands the ToggleSplitButton instance, cast to UIElement, to the Target of the
        /// TeachingTip in obj108. It is set only on bit 0 or NOT_PHASED passes, so a
        /// data-change-only pass keeps the current target.
        /// </summary>
        private void Update_CloudTranslationButton(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj108, (global::Microsoft.UI.Xaml.UIElement)obj, null);
            }
        }
        /// <summary>
        /// Assigns the command to the menu item in obj109, cast from IRelayCommand to ICommand. Its
        /// label is set separately by the Open_Join_Window_ method. Commands use the narrower mask,
        /// so a data-change-only pass does not swap them.
        /// </summary>
        private void Update_ViewModel_OpenChannelQrCodeWindowCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj109, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Open_Join_Window_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj109, (string)obj, null);
            }
        }
        /// <summary>
        /// Command for obj110. The label for the same item comes from the Channel_Settings_ method
        /// below.
        /// </summary>
        private void Update_ViewModel_OpenChannelSettingsWindowCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj110, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Channel_Settings_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj110, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets the Text of the sub-menu item in obj111. Its visibility is set by the next method
        /// from a separate flag.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Translation_Mode_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj111, (string)obj, null);
            }
        }
        /// <summary>
        /// Looks up the converter registered under the key "BoolToVisibilityConverter" on each
        /// matching pass. It passes the boxed bool with Visibility as the target type and null
        /// parameter and language. The result is unboxed by casting to Visibility, so that
        /// converter must return a Visibility or the cast throws.
        /// </summary>
        private void Update_ViewModel_CanUseCloudTranslationRealtimeInterpretation(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj111, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert((object)(bool)obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Voice_playback_for_viewers_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj112, (string)obj, null);
            }
        }
        /// <summary>
        /// The same flag and converter set Visibility on both obj112 and obj113. The converter is
        /// looked up and invoked once for each target, so two conversions run per pass.
        /// </summary>
        private void Update_ViewModel_HasCloudTranslationTTS(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj112, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert((object)(bool)obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj113, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert((object)(bool)obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }
        /// <summary>
        /// Command for obj114. Its text comes from the Copy_Code_ method, and the same split
        /// applies to obj115 with the URL command and Copy_Link_.
        /// </summary>
        private void Update_ViewModel_CopyChannelCodeCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj114, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Copy_Code_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj114, (string)obj, null);
            }
        }
        private void Update_ViewModel_CopyChannelUrlCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj115, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Copy_Link_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj115, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets only the Text of the sub-menu item in obj116. The JPG and PDF commands below go to
        /// obj120 and obj121, and no command is set on obj116 here.
        /// </summary>
        private void Update_ViewModel_MyLanguageHelper_Download_QR_Code_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj116, (string)obj, null);
            }
        }
        /// <summary>
        /// An IAsyncRelayCommand is also cast to ICommand for the MenuFlyoutItem. Its label on
        /// obj117 comes from the Open_Translation_Page_ method.
        /// </summary>
        private void Update_ViewModel_GoToChannelPageCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj117, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_MyLanguageHelper_Open_Translation_Page_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj117, (string)obj, null);
            }
        }
        /// <summary>
        /// Sets the clear-history command on obj118. This class sets no Text for obj118, and no
        /// Text for obj119 either, whose command is set in the next method.
        /// </summary>
        private void Update_ViewModel_ClearHistoryCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj118, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_StopCloudTranslationCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj119, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        /// <summary>
        /// Sets the JPG download command on obj120. The next method sets the PDF command on obj121
        /// in the same way.
        /// </summary>
        private void Update_ViewModel_DownloadQrCodeJpgCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj120, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        private void Update_ViewModel_DownloadQrCodePdfCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj121, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        /// <summary>
        /// One flag drives a pair of toggle items: obj123 receives it directly, and obj122 receives
        /// it after the converter registered as "BoolNegationConverter". The converter result is
        /// cast to bool. obj122 and obj123 carry the Off_ and On_ labels from
        /// Update_MyLanguageHelper.
        /// </summary>
        private void Update_ViewModel_EnableCloudTranslationTts(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj122, (bool)(bool)LookupConverter("BoolNegationConverter").Convert((object)(bool)obj, typeof(bool), null, null));
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj123, (bool)obj);
            }
        }
        /// <summary>
        /// Handles the top-level MyLanguageHelper path, separate from the
        /// ViewModel.MyLanguageHelper strings above. bindingsTracking is updated first, including
        /// for null. The null check and the mask are then combined in one test, and six strings are
        /// forwarded to their own setter methods, each of which tests the same mask again with the
        /// same phase.
        /// </summary>
        private void Update_MyLanguageHelper(global::Pelbenor.ai.Languages.LanguageHelper obj, int phase)
        {
            this.bindingsTracking.UpdateChildListeners_MyLanguageHelper(obj);
            if (obj is not null && (phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                Update_MyLanguageHelper_Off_(obj.Off_, phase);
                Update_MyLanguageHelper_On_(obj.On_, phase);
                Update_MyLanguageHelper_Instant_(obj.Instant_, phase);
                Update_MyLanguageHelper_Full_Sentence_(obj.Full_Sentence_, phase);
                Update_MyLanguageHelper_Scroll_to_current_playback_position_(obj.Scroll_to_current_playback_position_, phase);
                Update_MyLanguageHelper_Scroll_to_latest_message_(obj.Scroll_to_latest_message_, phase);
            }
        }
        /// <summary>
        /// Text for the toggle item in obj122, which is paired with the converted
        /// EnableCloudTranslationTts value.
        /// </summary>
        private void Update_MyLanguageHelper_Off_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj122, (string)obj, null);
            }
        }
        /// <summary>
        /// Text for obj123, the toggle item that takes EnableCloudTranslationTts without
        /// conversion.
        /// </summary>
        private void Update_MyLanguageHelper_On_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj123, (string)obj, null);
            }
        }
        /// <summary>
        /// Mirrors the TTS pair with the roles swapped: obj124 gets the flag directly, and obj125
        /// gets it through the "BoolNegationConverter" lookup. Their labels come from the Instant_
        /// and Full_Sentence_ strings.
        /// </summary>
        private void Update_ViewModel_EnableRealtimeCloudTranslation(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj124, (bool)obj);
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj125, (bool)(bool)LookupConverter("BoolNegationConverter").Convert((object)(bool)obj, typeof(bool), null, null));
            }
        }
        /// <summary>
        /// Feeds IsEnabled of obj124 from the converted flag. As a result, obj124 has three
        /// bindings in this class: IsChecked from the method above, IsEnabled here and Text from
        /// Instant_. Each refreshes independently on its own path.
        /// </summary>
        private void Update_ViewModel_IsUnsupportedCloudInstantTranslation(bool obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj124, (bool)(bool)LookupConverter("BoolNegationConverter").Convert((object)(bool)obj, typeof(bool), null, null));
            }
        }
        private void Update_MyLanguageHelper_Instant_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj124, (string)obj, null);
            }
        }
        private void Update_MyLanguageHelper_Full_Sentence_(string obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj125, (string)obj, null);
            }
        }
        /// <summary>
        /// Assigns the stop command to the Command of the button-based control in obj126. It is set
        /// only on bit 0 or NOT_PHASED passes, like the menu commands.
        /// </summary>
        private void Update_ViewModel_StopTranscriberCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj126, (global::System.Windows.Input.ICommand)obj, null);
            }
        }
        /// <summary>
        /// Writes the progress number to Value of the RangeBase control in obj130. Because the mask
        /// includes DATA_CHANGED, each change notification for the progress value refreshes the
        /// control.
        /// </summary>
        private void Update_ViewModel_TranscribingFileProgress(double obj, int phase)
        {
            if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
            {
                XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_RangeBase_Value(obj130, (double)obj);
            }
        }
    }
}
