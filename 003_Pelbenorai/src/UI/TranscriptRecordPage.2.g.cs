#pragma warning disable 1591

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        #pragma warning disable 0649
        private partial class TranscriptRecordPage_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ITranscriptRecordPage_Bindings
        {
            // ImportFileProgress
            private void Update_ImportFileProgress(global::Microsoft.UI.Xaml.Controls.ProgressBar obj, int phase)
            {
                // Update ImportFileProgress
                this.bindingsTracking.UpdateChildListeners_ImportFileProgress(obj);
                
                if (obj != null)
                {
                    if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ImportFileProgress_Value(obj.Value, phase);
                    }
                }
            }

            private void Update_ImportFileProgress_Value(double obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj131, obj.ToString(), null);
                }
            }

            // ViewModel
            private void Update_ViewModel_TranscribingTimerText(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj132, obj, null);
                }
            }

            private void Update_ViewModel_MyRuntimeSettings(global::Pelbenor.ai.Core.Settings.RuntimeSettings obj, int phase)
            {
                // Update ViewModel.MyRuntimeSettings
                this.bindingsTracking.UpdateChildListeners_ViewModel_MyRuntimeSettings(obj);
                
                if (obj != null)
                {
                    if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_MyRuntimeSettings_EnableAudioQualityAnalysis(obj.EnableAudioQualityAnalysis, phase);
                    }
                }
            }

            private void Update_ViewModel_MyRuntimeSettings_EnableAudioQualityAnalysis(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    Update_ViewModel_MyRuntimeSettings_EnableAudioQualityAnalysis_Cast_EnableAudioQualityAnalysis_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }

            private void Update_ViewModel_MyRuntimeSettings_EnableAudioQualityAnalysis_Cast_EnableAudioQualityAnalysis_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj133, obj);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj138, obj);
                }
            }

            private void Update_MyResourceProvider(global::Pelbenor.ai.Themes.Resource.ResourceProvider obj, int phase)
            {
                // Update MyResourceProvider
                this.bindingsTracking.UpdateChildListeners_MyResourceProvider(obj);
                
                if (obj != null)
                {
                    if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_MyResourceProvider_Locale(obj.Locale, phase);
                    }
                }
            }

            private void Update_MyResourceProvider_Locale(global::Pelbenor.ai.Languages.LanguageHelper obj, int phase)
            {
                // Update MyResourceProvider.Locale
                this.bindingsTracking.UpdateChildListeners_MyResourceProvider_Locale(obj);
                
                if (obj != null)
                {
                    if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_MyResourceProvider_Locale_Indicates_how_clear_the_voice_is_relative_to_background_noise__T_(obj.Indicates_how_clear_the_voice_is_relative_to_background_noise__T_, phase);
                    }
                }
            }

            private void Update_MyResourceProvider_Locale_Indicates_how_clear_the_voice_is_relative_to_background_noise__T_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj134, obj, null);
                }
            }

            private void Update_ViewModel_SnrQualityLevel(global::Pelbenor.ai.Core.Models.QualityLevel obj, int phase)
            {
                Update_ViewModel_M_QualityBar1Brush_2346327529(phase);
                Update_ViewModel_M_QualityBar2Brush_2346327529(phase);
                Update_ViewModel_M_QualityBar3Brush_2346327529(phase);
            }

            private void Update_ViewModel_M_QualityBar1Brush_2346327529(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_QualityBar1Brush_2346327529"] = Invoke_ViewModel_M_QualityBar1Brush_2346327529;
                }
            }

            private void Update_ViewModel_M_QualityBar2Brush_2346327529(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_QualityBar2Brush_2346327529"] = Invoke_ViewModel_M_QualityBar2Brush_2346327529;
                }
            }

            private void Update_ViewModel_M_QualityBar3Brush_2346327529(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_QualityBar3Brush_2346327529"] = Invoke_ViewModel_M_QualityBar3Brush_2346327529;
                }
            }

            private void Update_ViewModel_AvgDbfs(double obj, int phase)
            {
                Update_ViewModel_M_AvgDbfsToTriangleMargin_290078918(phase);
            }

            private void Update_ViewModel_M_AvgDbfsToTriangleMargin_290078918(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_AvgDbfsToTriangleMargin_290078918"] = Invoke_ViewModel_M_AvgDbfsToTriangleMargin_290078918;
                }
            }

            private void Update_ViewModel_VolumeQualityLevel(global::Pelbenor.ai.Core.Models.QualityLevel obj, int phase)
            {
                Update_ViewModel_M_QualityTriangleBrush_1404720470(phase);
                Update_ViewModel_M_QualityLevelVisibility_1404720470(phase);
            }

            private void Update_ViewModel_M_QualityTriangleBrush_1404720470(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_QualityTriangleBrush_1404720470"] = Invoke_ViewModel_M_QualityTriangleBrush_1404720470;
                }
            }

            private void Update_ViewModel_M_QualityLevelVisibility_1404720470(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_QualityLevelVisibility_1404720470"] = Invoke_ViewModel_M_QualityLevelVisibility_1404720470;
                }
            }

            private void Update_ViewModel_VolumeMeter(double obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj140, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter1").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj141, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter2").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj142, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter3").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj143, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter4").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj144, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter5").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj145, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter6").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj146, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter7").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj147, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter8").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj148, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter9").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj149, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter10").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj150, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter11").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj151, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter12").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj152, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter13").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj153, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter14").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj154, (global::Microsoft.UI.Xaml.Media.Brush)LookupConverter("VolumeLevelConverter15").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
            }

            private void Update_ViewModel_IsTranscribePaused(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj155, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj157, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj158, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_ViewModel_PauseTranscriberCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj157, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Pause_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj157, obj, null);
                }
            }

            private void Update_ViewModel_ResumeTranscriberCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj158, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Resume_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj158, obj, null);
                }
            }

            private void Update_ViewModel_TranscriptSettingsButtonCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj159, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Transcription_Settings_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj159, obj, null);
                }
            }

            private void Update_ViewModel_M_RecordingIssueHintTitle_2706375821(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_RecordingIssueHintTitle_2706375821"] = Invoke_ViewModel_M_RecordingIssueHintTitle_2706375821;
                }
            }

            private void Update_ViewModel_M_RecordingIssueHintMessage_2706375821(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_RecordingIssueHintMessage_2706375821"] = Invoke_ViewModel_M_RecordingIssueHintMessage_2706375821;
                }
            }

            private void Update_ViewModel_Transcript_DetailData(global::Pelbenor.ai.Core.Models.TranscriptDetailData obj, int phase)
            {
                // Update ViewModel.Transcript.DetailData
                this.bindingsTracking.UpdateChildListeners_ViewModel_Transcript_DetailData(obj);
                
                if (obj != null)
                {
                    if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        Update_ViewModel_Transcript_DetailData_Sentences(obj.Sentences, phase);
                    }
                }
            }

            private void Update_ViewModel_Transcript_DetailData_Sentences(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.Sentence> obj, int phase)
            {
                // Update ViewModel.Transcript.DetailData.Sentences
                this.bindingsTracking.UpdateChildListeners_ViewModel_Transcript_DetailData_Sentences(obj);
                
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj163, obj, null);
                }
            }

            private void Update_ViewModel_SelectedSentence(global::Pelbenor.ai.Core.Models.Sentence obj, int phase)
            {
                // Update ViewModel.SelectedSentence
                this.bindingsTracking.UpdateChildListeners_ViewModel_SelectedSentence(obj);
                
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedItem(obj163, obj, null);
                }
            }

            private void Update_M_SetSentencesViewSelectionMode_220417716(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["M_SetSentencesViewSelectionMode_220417716"] = Invoke_M_SetSentencesViewSelectionMode_220417716;
                }
            }
            private void Update_ViewModel_IsUserScrolling(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    Update_ViewModel_IsUserScrolling_Cast_IsUserScrolling_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }

            private void Update_ViewModel_IsUserScrolling_Cast_IsUserScrolling_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj164, obj);
                }
            }

            private void Update_MyLanguageHelper_Scroll_to_current_playback_position_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj165, obj, null);
                }
            }

            private void Update_MyLanguageHelper_Scroll_to_latest_message_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj166, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Copy_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj187, obj, null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj199, obj, null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj209, obj, null);
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj221, obj, null);
                }
            }

            private void Update_MyNoteTextBox(global::Microsoft.UI.Xaml.Controls.TextBox obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj188, obj, null);
                }
            }

            private void Update_ViewModel_CanUseVisualSummary(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj191, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj197, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_ViewModel_ToggleShowSummarySearchOptionCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj194, obj, null);
                }
            }

            private void Update_ViewModel_IsShowSummarySearchOption(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj194, obj, null);
                }
            }

            private void Update_ViewModel_CancelSummaryEditCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj195, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Cancel_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj195, obj, null);
                }
            }

            private void Update_ViewModel_SaveSummaryEditCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj196, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Save_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj196, obj, null);
                }
            }

            private void Update_ViewModel_HasSummaryPendingChanges(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj196, obj);
                }
            }

            private void Update_ViewModel_CopyAllSummaryTextToNoteButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj198, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Copy_Content_to_Notes_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj198, obj, null);
                }
            }

            private void Update_ViewModel_IsCopySummaryTextVisible(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj198, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj199, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_MyMarkdownViewerUserControl(global::Pelbenor.ai.UI.UserControls.MarkdownViewerUserControl obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj200, obj, null);
                }
            }

            private void Update_MySummaryEditRichEditBox(global::Microsoft.UI.Xaml.Controls.RichEditBox obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj201, obj, null);
                }
            }

            private void Update_ViewModel_StartSummaryEditCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj202, obj, null);
                }
            }

            private void Update_ViewModel_IsSummaryOperationActive(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj202, (bool)LookupConverter("BoolNegationConverter").Convert(obj, typeof(bool), null, null));
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj214, (bool)LookupConverter("BoolNegationConverter").Convert(obj, typeof(bool), null, null));
                }
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj217, (bool)LookupConverter("BoolNegationConverter").Convert(obj, typeof(bool), null, null));
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Edit_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj202, obj, null);
                }
            }

            private void Update_ViewModel_IsEditSummaryVisible(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj202, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_ViewModel_IsVisualizeSectionVisible(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj203, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Visualize_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj204, obj, null);
                }
            }

            private void Update_ViewModel_IsVisualSummaryBetaVisible(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj205, (global::Microsoft.UI.Xaml.Visibility)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_ViewModel_IsVisualizeButtonEnabled(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj206, obj);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Regenerate_(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj207, obj, null);
                }
            }

        }
        #pragma warning restore 0649
    }
}

#pragma warning restore 1591
