#pragma warning disable 1591, CS0169, CS0649, CS8305, CS8981

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// TranscriptRecordPage.
    /// </summary>
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IUIElementOverrides")][global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Login_AzureADLoginPageWinRTTypeDetails))]
    public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage, global::Pelbenor.ai.ViewModels.TranscriptRecord.ITranscriptRecordPageViewModelDelegate, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// TranscriptRecordPage_obj1_Bindings.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")][global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Diagnostic_NetworkDiagnosticWindowWinRTTypeDetails))]
        private partial class TranscriptRecordPage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPage_Bindings
        {
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private partial class TranscriptRecordPage_obj1_BindingsTracking
            {
                public void PropertyChanged_ViewModel_MyLanguageHelper(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propName = e.PropertyName;
                        if (string.IsNullOrEmpty(propName))
                        {
                            global::Pelbenor.ai.Languages.LanguageHelper obj6 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                            if (obj6 != null)
                            {
                                bindings.Update_ViewModel_MyLanguageHelper_Next_match_(obj6.Next_match_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Previous_match_(obj6.Previous_match_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Replace_all_(obj6.Replace_all_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Replace_(obj6.Replace_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Search_(obj6.Search_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_After_the_transcription_is_completed__as_long_as_the_content_is_(obj6.After_the_transcription_is_completed__as_long_as_the_content_is_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Creating_a_visual_card_based_on_the_summary__Please_wait_(obj6.Creating_a_visual_card_based_on_the_summary__Please_wait_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Processing___(obj6.Processing___, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Play_(obj6.Play_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Stop_(obj6.Stop_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Toggle_Floating_Subtitle_Window_(obj6.Toggle_Floating_Subtitle_Window_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Clear_History_(obj6.Clear_History_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Pin_(obj6.Pin_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Unpin_(obj6.Unpin_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Window_Appearance_(obj6.Window_Appearance_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Voice_Indicator_(obj6.Voice_Indicator_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Background_Color_(obj6.Background_Color_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Background_Transparency_(obj6.Background_Transparency_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Text_Style_(obj6.Text_Style_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Translation_Text_Color_(obj6.Translation_Text_Color_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Original_Text_Color_(obj6.Original_Text_Color_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Size_(obj6.Size_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Content_Settings_(obj6.Content_Settings_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Subtitle_spacing_(obj6.Subtitle_spacing_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Standard_(obj6.Standard_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Increased_(obj6.Increased_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Active_Subtitle_Line_Limit_(obj6.Active_Subtitle_Line_Limit_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Unlimited_(obj6.Unlimited_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_One_Line_(obj6.One_Line_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Two_Lines_(obj6.Two_Lines_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Three_Lines_(obj6.Three_Lines_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Four_Lines_(obj6.Four_Lines_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Five_Lines_(obj6.Five_Lines_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Bilingual_Mode_Layout_(obj6.Bilingual_Mode_Layout_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Display_Content_(obj6.Display_Content_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Original_(obj6.Original_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Translation_(obj6.Translation_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Original___Translation_(obj6.Original___Translation_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Live_Event_Translation_(obj6.Live_Event_Translation_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Copied_successfully_(obj6.Copied_successfully_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Open_Join_Window_(obj6.Open_Join_Window_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Channel_Settings_(obj6.Channel_Settings_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Translation_Mode_(obj6.Translation_Mode_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Voice_playback_for_viewers_(obj6.Voice_playback_for_viewers_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Copy_Code_(obj6.Copy_Code_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Copy_Link_(obj6.Copy_Link_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Download_QR_Code_(obj6.Download_QR_Code_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Open_Translation_Page_(obj6.Open_Translation_Page_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Pause_(obj6.Pause_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Resume_(obj6.Resume_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Transcription_Settings_(obj6.Transcription_Settings_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Copy_(obj6.Copy_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Cancel_(obj6.Cancel_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Save_(obj6.Save_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Copy_Content_to_Notes_(obj6.Copy_Content_to_Notes_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Edit_(obj6.Edit_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Visualize_(obj6.Visualize_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Regenerate_(obj6.Regenerate_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Download_(obj6.Download_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Template_(obj6.Template_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Summary_Template__Choosing_the_appropriate_template_enhances_the_(obj6.Summary_Template__Choosing_the_appropriate_template_enhances_the_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Translate_(obj6.Translate_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Intelligent_Assistant_(obj6.Intelligent_Assistant_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_The_selected_translation_language_does_not_support_voice_playbac_(obj6.The_selected_translation_language_does_not_support_voice_playbac_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Play_Translation_(obj6.Play_Translation_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Audio_Output_Device_(obj6.Audio_Output_Device_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Speech_Rate_(obj6.Speech_Rate_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Playback_Language_(obj6.Playback_Language_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Playback_Mode_(obj6.Playback_Mode_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Pause_Voice_Recognition_When_Playing_(obj6.Pause_Voice_Recognition_When_Playing_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Fast__Streaming_(obj6.Fast__Streaming_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Normal_(obj6.Normal_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Fast_(obj6.Fast_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Very_Fast_(obj6.Very_Fast_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Transcript_(obj6.Transcript_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Summary_(obj6.Summary_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Notes_(obj6.Notes_, DATA_CHANGED);
                                bindings.Update_ViewModel_MyLanguageHelper_Title_(obj6.Title_, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propName)
                            {
                                case "Next_match_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Next_match_(obj.Next_match_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Previous_match_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj1 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj1 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Previous_match_(obj1.Previous_match_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Replace_all_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj2 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj2 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Replace_all_(obj2.Replace_all_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Replace_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj3 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj3 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Replace_(obj3.Replace_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Search_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj4 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj4 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Search_(obj4.Search_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "After_the_transcription_is_completed__as_long_as_the_content_is_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj5 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj5 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_After_the_transcription_is_completed__as_long_as_the_content_is_(obj5.After_the_transcription_is_completed__as_long_as_the_content_is_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Creating_a_visual_card_based_on_the_summary__Please_wait_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj7 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj7 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Creating_a_visual_card_based_on_the_summary__Please_wait_(obj7.Creating_a_visual_card_based_on_the_summary__Please_wait_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Processing___":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj8 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj8 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Processing___(obj8.Processing___, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Play_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj9 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj9 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Play_(obj9.Play_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Stop_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj10 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj10 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Stop_(obj10.Stop_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Toggle_Floating_Subtitle_Window_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj11 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj11 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Toggle_Floating_Subtitle_Window_(obj11.Toggle_Floating_Subtitle_Window_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Clear_History_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj12 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj12 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Clear_History_(obj12.Clear_History_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Pin_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj13 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj13 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Pin_(obj13.Pin_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Unpin_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj14 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj14 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Unpin_(obj14.Unpin_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Window_Appearance_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj15 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj15 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Window_Appearance_(obj15.Window_Appearance_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Voice_Indicator_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj16 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj16 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Voice_Indicator_(obj16.Voice_Indicator_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Background_Color_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj17 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj17 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Background_Color_(obj17.Background_Color_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Background_Transparency_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj18 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj18 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Background_Transparency_(obj18.Background_Transparency_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Text_Style_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj19 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj19 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Text_Style_(obj19.Text_Style_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Translation_Text_Color_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj20 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj20 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Translation_Text_Color_(obj20.Translation_Text_Color_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Original_Text_Color_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj21 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj21 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Original_Text_Color_(obj21.Original_Text_Color_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Size_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj22 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj22 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Size_(obj22.Size_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Content_Settings_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj23 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj23 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Content_Settings_(obj23.Content_Settings_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Subtitle_spacing_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj24 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj24 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Subtitle_spacing_(obj24.Subtitle_spacing_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Standard_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj25 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj25 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Standard_(obj25.Standard_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Increased_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj26 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj26 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Increased_(obj26.Increased_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Active_Subtitle_Line_Limit_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj27 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj27 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Active_Subtitle_Line_Limit_(obj27.Active_Subtitle_Line_Limit_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Unlimited_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj28 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj28 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Unlimited_(obj28.Unlimited_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "One_Line_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj29 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj29 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_One_Line_(obj29.One_Line_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Two_Lines_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj30 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj30 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Two_Lines_(obj30.Two_Lines_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Three_Lines_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj31 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj31 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Three_Lines_(obj31.Three_Lines_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Four_Lines_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj32 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj32 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Four_Lines_(obj32.Four_Lines_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Five_Lines_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj33 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj33 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Five_Lines_(obj33.Five_Lines_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Bilingual_Mode_Layout_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj34 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj34 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Bilingual_Mode_Layout_(obj34.Bilingual_Mode_Layout_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Display_Content_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj35 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj35 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Display_Content_(obj35.Display_Content_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Original_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj36 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj36 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Original_(obj36.Original_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Translation_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj37 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj37 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Translation_(obj37.Translation_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Original___Translation_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj38 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj38 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Original___Translation_(obj38.Original___Translation_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Live_Event_Translation_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj39 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj39 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Live_Event_Translation_(obj39.Live_Event_Translation_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Copied_successfully_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj40 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj40 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Copied_successfully_(obj40.Copied_successfully_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Open_Join_Window_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj41 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj41 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Open_Join_Window_(obj41.Open_Join_Window_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Channel_Settings_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj42 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj42 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Channel_Settings_(obj42.Channel_Settings_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Translation_Mode_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj43 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj43 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Translation_Mode_(obj43.Translation_Mode_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Voice_playback_for_viewers_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj44 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj44 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Voice_playback_for_viewers_(obj44.Voice_playback_for_viewers_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Copy_Code_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj45 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj45 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Copy_Code_(obj45.Copy_Code_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Copy_Link_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj46 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj46 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Copy_Link_(obj46.Copy_Link_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Download_QR_Code_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj47 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj47 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Download_QR_Code_(obj47.Download_QR_Code_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Open_Translation_Page_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj48 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj48 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Open_Translation_Page_(obj48.Open_Translation_Page_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Pause_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj49 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj49 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Pause_(obj49.Pause_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Resume_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj50 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj50 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Resume_(obj50.Resume_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Transcription_Settings_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj51 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj51 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Transcription_Settings_(obj51.Transcription_Settings_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Copy_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj52 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj52 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Copy_(obj52.Copy_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Cancel_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj53 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj53 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Cancel_(obj53.Cancel_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Save_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj54 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj54 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Save_(obj54.Save_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Copy_Content_to_Notes_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj55 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj55 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Copy_Content_to_Notes_(obj55.Copy_Content_to_Notes_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Edit_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj56 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj56 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Edit_(obj56.Edit_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Visualize_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj57 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj57 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Visualize_(obj57.Visualize_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Regenerate_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj58 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj58 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Regenerate_(obj58.Regenerate_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Download_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj59 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj59 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Download_(obj59.Download_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Template_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj60 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj60 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Template_(obj60.Template_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Summary_Template__Choosing_the_appropriate_template_enhances_the_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj61 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj61 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Summary_Template__Choosing_the_appropriate_template_enhances_the_(obj61.Summary_Template__Choosing_the_appropriate_template_enhances_the_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Translate_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj62 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj62 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Translate_(obj62.Translate_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Intelligent_Assistant_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj63 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj63 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Intelligent_Assistant_(obj63.Intelligent_Assistant_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "The_selected_translation_language_does_not_support_voice_playbac_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj64 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj64 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_The_selected_translation_language_does_not_support_voice_playbac_(obj64.The_selected_translation_language_does_not_support_voice_playbac_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Play_Translation_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj65 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj65 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Play_Translation_(obj65.Play_Translation_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Audio_Output_Device_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj66 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj66 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Audio_Output_Device_(obj66.Audio_Output_Device_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Speech_Rate_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj67 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj67 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Speech_Rate_(obj67.Speech_Rate_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Playback_Language_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj68 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj68 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Playback_Language_(obj68.Playback_Language_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Playback_Mode_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj69 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj69 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Playback_Mode_(obj69.Playback_Mode_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Pause_Voice_Recognition_When_Playing_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj70 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj70 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Pause_Voice_Recognition_When_Playing_(obj70.Pause_Voice_Recognition_When_Playing_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Fast__Streaming_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj71 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj71 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Fast__Streaming_(obj71.Fast__Streaming_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Normal_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj72 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj72 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Normal_(obj72.Normal_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Fast_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj73 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj73 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Fast_(obj73.Fast_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Very_Fast_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj74 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj74 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Very_Fast_(obj74.Very_Fast_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Transcript_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj75 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj75 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Transcript_(obj75.Transcript_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Summary_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj76 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj76 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Summary_(obj76.Summary_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Notes_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj77 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj77 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Notes_(obj77.Notes_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                                case "Title_":
                                    {
                                        global::Pelbenor.ai.Languages.LanguageHelper obj78 = sender as global::Pelbenor.ai.Languages.LanguageHelper;
                                        if (obj78 != null)
                                        {
                                            bindings.Update_ViewModel_MyLanguageHelper_Title_(obj78.Title_, DATA_CHANGED);
                                        }
                                    }
                                    break;
                            }
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }
            }
        }
    }
}
