#pragma warning disable 1591

namespace Pelbenor.ai.UI.FeaturePages
{
    /// <summary>
    /// SubtitlesWindow.
    /// </summary>
    public sealed partial class SubtitlesWindow : global::WinUIEx.WindowEx, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class SubtitlesWindow_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ISubtitlesWindow_Bindings
        {
            // Update methods for each path node used in binding steps.
            private void Update_M_TextModeVisibility_3475908917(int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    PendingFunctionBindings["M_TextModeVisibility_3475908917"] = Invoke_M_TextModeVisibility_3475908917;
                }
            }
            private void Update_SharedSubtitlesPageViewModel(global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_SharedSubtitlesPageViewModel(obj);
                if (obj != null)
                {
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_SharedSubtitlesPageViewModel_ShowVolumeBar(obj.ShowVolumeBar, phase);
                        Update_SharedSubtitlesPageViewModel_IsAlwaysOnTop(obj.IsAlwaysOnTop, phase);
                    }
                    if ((phase & (1 | 0x80000000)) != 0)
                    {
                        Update_SharedSubtitlesPageViewModel_PctFormatter(obj.PctFormatter, phase);
                    }
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_SharedSubtitlesPageViewModel_BackgroundOpacityValueForNumberBox(obj.BackgroundOpacityValueForNumberBox, phase);
                        Update_SharedSubtitlesPageViewModel_TextFontSizeForNumberBox(obj.TextFontSizeForNumberBox, phase);
                        Update_SharedSubtitlesPageViewModel_ShowLayoutSettings(obj.ShowLayoutSettings, phase);
                        Update_SharedSubtitlesPageViewModel_SelectedSubtitleSpacingIndex(obj.SelectedSubtitleSpacingIndex, phase);
                        Update_SharedSubtitlesPageViewModel_SelectedLineLimitIndex(obj.SelectedLineLimitIndex, phase);
                        Update_SharedSubtitlesPageViewModel_SelectedLayoutIndex(obj.SelectedLayoutIndex, phase);
                        Update_SharedSubtitlesPageViewModel_SelectedTextModeIndex(obj.SelectedTextModeIndex, phase);
                        Update_SharedSubtitlesPageViewModel_HasTranslation(obj.HasTranslation, phase);
                    }
                }
            }
            private void Update_SharedSubtitlesPageViewModel_ShowVolumeBar(bool obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_ShowVolumeBar_Cast_ShowVolumeBar_To_Visibility(((bool)obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed), phase);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_ShowVolumeBar_Cast_ShowVolumeBar_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj18, obj);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj94, obj);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj110, obj);
                }
            }
            private void Update_ViewModel_MyResourceProvider(global::Pelbenor.ai.Themes.Resource.ResourceProvider obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_MyResourceProvider(obj);
                if (obj != null)
                {
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_MyResourceProvider_Logos_logo_window_title(obj.Logos_logo_window_title, phase);
                    }
                }
            }
            private void Update_ViewModel_MyResourceProvider_Logos_logo_window_title(global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Image_Source(obj23, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper(global::Pelbenor.ai.Languages.LanguageHelper obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_MyLanguageHelper(obj);
                if (obj != null)
                {
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_MyLanguageHelper_Settings_(obj.Settings_, phase);
                        Update_ViewModel_MyLanguageHelper_Pin_(obj.Pin_, phase);
                        Update_ViewModel_MyLanguageHelper_Unpin_(obj.Unpin_, phase);
                        Update_ViewModel_MyLanguageHelper_Clear_History_(obj.Clear_History_, phase);
                        Update_ViewModel_MyLanguageHelper_Window_Appearance_(obj.Window_Appearance_, phase);
                        Update_ViewModel_MyLanguageHelper_Voice_Indicator_(obj.Voice_Indicator_, phase);
                        Update_ViewModel_MyLanguageHelper_Background_Color_(obj.Background_Color_, phase);
                        Update_ViewModel_MyLanguageHelper_Background_Transparency_(obj.Background_Transparency_, phase);
                        Update_ViewModel_MyLanguageHelper_Text_Style_(obj.Text_Style_, phase);
                        Update_ViewModel_MyLanguageHelper_Translation_Text_Color_(obj.Translation_Text_Color_, phase);
                        Update_ViewModel_MyLanguageHelper_Original_Text_Color_(obj.Original_Text_Color_, phase);
                        Update_ViewModel_MyLanguageHelper_Size_(obj.Size_, phase);
                        Update_ViewModel_MyLanguageHelper_Content_Settings_(obj.Content_Settings_, phase);
                        Update_ViewModel_MyLanguageHelper_Subtitle_spacing_(obj.Subtitle_spacing_, phase);
                        Update_ViewModel_MyLanguageHelper_Standard_(obj.Standard_, phase);
                        Update_ViewModel_MyLanguageHelper_Increased_(obj.Increased_, phase);
                        Update_ViewModel_MyLanguageHelper_Active_Subtitle_Line_Limit_(obj.Active_Subtitle_Line_Limit_, phase);
                        Update_ViewModel_MyLanguageHelper_Unlimited_(obj.Unlimited_, phase);
                        Update_ViewModel_MyLanguageHelper_One_Line_(obj.One_Line_, phase);
                        Update_ViewModel_MyLanguageHelper_Two_Lines_(obj.Two_Lines_, phase);
                        Update_ViewModel_MyLanguageHelper_Three_Lines_(obj.Three_Lines_, phase);
                        Update_ViewModel_MyLanguageHelper_Four_Lines_(obj.Four_Lines_, phase);
                        Update_ViewModel_MyLanguageHelper_Five_Lines_(obj.Five_Lines_, phase);
                        Update_ViewModel_MyLanguageHelper_Bilingual_Mode_Layout_(obj.Bilingual_Mode_Layout_, phase);
                        Update_ViewModel_MyLanguageHelper_Display_Content_(obj.Display_Content_, phase);
                        Update_ViewModel_MyLanguageHelper_Original_(obj.Original_, phase);
                        Update_ViewModel_MyLanguageHelper_Translation_(obj.Translation_, phase);
                        Update_ViewModel_MyLanguageHelper_Original___Translation_(obj.Original___Translation_, phase);
                    }
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Settings_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj25, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Pin_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj26, obj, null);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj30, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_IsAlwaysOnTop(bool obj, int phase)
            {
                Update_M_BtnPin_Visibility_3515785209(phase);
                Update_M_BtnUnpin_Visibility_3515785209(phase);
            }
            private void Update_M_BtnPin_Visibility_3515785209(int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    PendingFunctionBindings["M_BtnPin_Visibility_3515785209"] = Invoke_M_BtnPin_Visibility_3515785209;
                    PendingFunctionBindings["M_BtnPin_Visibility_3515785209"] = Invoke_M_BtnPin_Visibility_3515785209;
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Unpin_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj27, obj, null);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj31, obj, null);
                }
            }
            private void Update_M_BtnUnpin_Visibility_3515785209(int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    PendingFunctionBindings["M_BtnUnpin_Visibility_3515785209"] = Invoke_M_BtnUnpin_Visibility_3515785209;
                    PendingFunctionBindings["M_BtnUnpin_Visibility_3515785209"] = Invoke_M_BtnUnpin_Visibility_3515785209;
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Clear_History_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj29, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Window_Appearance_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj32, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Voice_Indicator_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj33, obj, null);
                }
            }
            private void Update_ViewModel_ShowVolumeBar(bool obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj34, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Background_Color_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj35, obj, null);
                }
            }
            private void Update_ViewModel_BackgroundColorGroup(global::Pelbenor.ai.Core.Models.ColorSwatchGroup obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_BackgroundColorGroup(obj);
                if (obj != null)
                {
                    if ((phase & (1 | 0x80000000)) != 0)
                    {
                        Update_ViewModel_BackgroundColorGroup_BuiltInSwatches(obj.BuiltInSwatches, phase);
                        Update_ViewModel_BackgroundColorGroup_CustomSwatches(obj.CustomSwatches, phase);
                    }
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_BackgroundColorGroup_AddButtonVisibility(obj.AddButtonVisibility, phase);
                    }
                }
            }
            private void Update_ViewModel_BackgroundColorGroup_BuiltInSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj39, obj, null);
                }
            }
            private void Update_ViewModel_BackgroundColorGroup_CustomSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj40, obj, null);
                }
            }
            private void Update_ViewModel_BackgroundColorGroup_AddButtonVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj41, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Background_Transparency_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj42, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_PctFormatter(global::Windows.Globalization.NumberFormatting.PercentFormatter obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_NumberFormatter(obj43, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_BackgroundOpacityValueForNumberBox(double obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj43, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Text_Style_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj44, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Translation_Text_Color_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj45, obj, null);
                }
            }
            private void Update_ViewModel_TranslationColorGroup(global::Pelbenor.ai.Core.Models.ColorSwatchGroup obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_TranslationColorGroup(obj);
                if (obj != null)
                {
                    if ((phase & (1 | 0x80000000)) != 0)
                    {
                        Update_ViewModel_TranslationColorGroup_BuiltInSwatches(obj.BuiltInSwatches, phase);
                        Update_ViewModel_TranslationColorGroup_CustomSwatches(obj.CustomSwatches, phase);
                    }
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_TranslationColorGroup_AddButtonVisibility(obj.AddButtonVisibility, phase);
                    }
                }
            }
            private void Update_ViewModel_TranslationColorGroup_BuiltInSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj46, obj, null);
                }
            }
            private void Update_ViewModel_TranslationColorGroup_CustomSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj50, obj, null);
                }
            }
            private void Update_ViewModel_TranslationColorGroup_AddButtonVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj51, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Original_Text_Color_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj52, obj, null);
                }
            }
            private void Update_ViewModel_OriginalColorGroup(global::Pelbenor.ai.Core.Models.ColorSwatchGroup obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_OriginalColorGroup(obj);
                if (obj != null)
                {
                    if ((phase & (1 | 0x80000000)) != 0)
                    {
                        Update_ViewModel_OriginalColorGroup_BuiltInSwatches(obj.BuiltInSwatches, phase);
                        Update_ViewModel_OriginalColorGroup_CustomSwatches(obj.CustomSwatches, phase);
                    }
                    if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_OriginalColorGroup_AddButtonVisibility(obj.AddButtonVisibility, phase);
                    }
                }
            }
            private void Update_ViewModel_OriginalColorGroup_BuiltInSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj53, obj, null);
                }
            }
            private void Update_ViewModel_OriginalColorGroup_CustomSwatches(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.ColorSwatch> obj, int phase)
            {
                if ((phase & (1 | 0x80000000)) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj57, obj, null);
                }
            }
            private void Update_ViewModel_OriginalColorGroup_AddButtonVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj58, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Size_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj59, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_TextFontSizeForNumberBox(double obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj60, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Content_Settings_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj61, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_ShowLayoutSettings(bool obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    Update_SharedSubtitlesPageViewModel_ShowLayoutSettings_Cast_ShowLayoutSettings_To_Visibility(((bool)obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed), phase);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_ShowLayoutSettings_Cast_ShowLayoutSettings_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj62, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Subtitle_spacing_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj63, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_SelectedSubtitleSpacingIndex(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj64, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Standard_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj65, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Increased_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj66, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Active_Subtitle_Line_Limit_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj67, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_SelectedLineLimitIndex(int obj, int phase)
            {
                Update_M_ProcessTextHeight_4044358962(phase);
                Update_M_Locale2ProcessText_3253235350(phase);
                Update_M_Locale1ProcessText_1400874593(phase);
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj68, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Unlimited_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj69, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_One_Line_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj70, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Two_Lines_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj71, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Three_Lines_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj72, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Four_Lines_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj73, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Five_Lines_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj74, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Bilingual_Mode_Layout_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj75, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_SelectedLayoutIndex(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj76, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Display_Content_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj77, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_SelectedTextModeIndex(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj78, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Original_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj79, obj, null);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj120, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Translation_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj80, obj, null);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj121, obj, null);
                }
            }
            private void Update_SharedSubtitlesPageViewModel_HasTranslation(bool obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj80, obj);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj81, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Original___Translation_(string obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj81, obj, null);
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj122, obj, null);
                }
            }
            private void Update_ViewModel_VolumeMaskWidth(double obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_FrameworkElement_Width(obj83, obj);
                }
            }
            private void Update_ViewModel_OriginalTextGridRowSpan(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Grid_RowSpan(obj84, obj);
                }
            }
            private void Update_ViewModel_OriginalTextGridColumnSpan(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Grid_ColumnSpan(obj84, obj);
                }
            }
            private void Update_ViewModel_HorizontalSeparatorVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj85, obj);
                }
            }
            private void Update_ViewModel_VerticalSeparatorVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj86, obj);
                }
            }
            private void Update_ViewModel_TranslationTextGridRow(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Grid_Row(obj87, obj);
                }
            }
            private void Update_ViewModel_TranslationTextGridRowSpan(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Grid_RowSpan(obj87, obj);
                }
            }
            private void Update_ViewModel_TranslationTextGridColumn(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Grid_Column(obj87, obj);
                }
            }
            private void Update_ViewModel_TranslationTextGridColumnSpan(int obj, int phase)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Grid_ColumnSpan(obj87, obj);
                }
            }
        }
    }
}

#pragma warning restore 1591
