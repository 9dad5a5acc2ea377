#pragma warning disable 1591

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// TranscriptRecordPage
    /// </summary>
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Login_AzureADLoginPageWinRTTypeDetails))]
    public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage, global::Pelbenor.ai.UI.ITranscriptRecordPageViewModelDelegate, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private partial class TranscriptRecordPage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ITranscriptRecordPage_Bindings
        {
            private global::Pelbenor.ai.UI.TranscriptRecordPage dataRoot;
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
            private global::Microsoft.UI.Xaml.Controls.Grid obj36;
            private global::Microsoft.UI.Xaml.Controls.Button obj55;
            private global::Microsoft.UI.Xaml.Controls.Button obj56;
            private global::Microsoft.UI.Xaml.Shapes.Rectangle obj135;
            private global::Microsoft.UI.Xaml.Shapes.Rectangle obj136;
            private global::Microsoft.UI.Xaml.Shapes.Rectangle obj137;
            private global::Microsoft.UI.Xaml.Shapes.Polygon obj139;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj160;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj161;
            private global::Microsoft.UI.Xaml.Controls.ListView obj163;
            private global::Microsoft.UI.Xaml.Controls.DropDownButton obj214;
            private global::Microsoft.UI.Xaml.Controls.Button obj225;
            private global::Microsoft.UI.Xaml.Controls.Grid obj227;
            private global::Microsoft.UI.Xaml.Controls.ToggleSplitButton obj228;
            private global::Microsoft.UI.Xaml.Controls.Image obj229;
            private TranscriptRecordPage_obj1_BindingsTracking bindingsTracking;
            private System.Collections.Generic.Dictionary<string, InvokeFunctionDelegate> PendingFunctionBindings;

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            /// <summary>
            /// Initialize (for x:Bind in x:Load="True" case)
            /// </summary>
            public void Initialize()
            {
                if (!initialized)
                {
                    Update();
                }
            }

            public void Update()
            {
                this.Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }

            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    dataRoot = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.TranscriptRecordPage>(newDataRoot);
                    return true;
                }
                return false;
            }
            public void Activated(object obj, global::Microsoft.UI.Xaml.WindowActivatedEventArgs data)
            {
                Initialize();
            }

            public void Loading(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                Initialize();
            }
            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                this.converterLookupRoot = new global::System.WeakReference<Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if (localResources == null)
                {
                    this.converterLookupRoot.TryGetTarget(out var rootElement);
                    localResources = rootElement.Resources;
                    this.converterLookupRoot = null;
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)((localResources.ContainsKey(key)) ? (global::Microsoft.UI.Xaml.Data.IValueConverter)localResources[key] : (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }

            private bool TryGet_ViewModel_IsSttDisconnectedUnexpectedly(out bool val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.IsSttDisconnectedUnexpectedly;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel(out global::Pelbenor.ai.UI.TranscriptRecordPageViewModel val)
            {
                if(TryGet_(out var _root) && _root != (global::Microsoft.UI.Xaml.Controls.Page)null)
                {
                    val = _root.ViewModel;
                    return true;
                }
                val = default(global::Pelbenor.ai.UI.TranscriptRecordPageViewModel);
                return false;
            }

            private bool TryGet_(out global::Pelbenor.ai.UI.TranscriptRecordPage val)
            {
                val = dataRoot;
                return true;
            }

            private bool TryGet_ViewModel_IsVolumeNotEnough(out bool val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.IsVolumeNotEnough;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_SharedSubtitlesPageViewModel_IsAlwaysOnTop(out bool val)
            {
                if(TryGet_SharedSubtitlesPageViewModel(out var _root) && _root != null)
                {
                    val = _root.IsAlwaysOnTop;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_SharedSubtitlesPageViewModel(out global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel val)
            {
                if(TryGet_(out var _root) && _root != (global::Microsoft.UI.Xaml.Controls.Page)null)
                {
                    val = _root.SharedSubtitlesPageViewModel;
                    return true;
                }
                val = default(global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel);
                return false;
            }

            private bool TryGet_ViewModel_SnrQualityLevel(out global::Pelbenor.ai.Core.Models.QualityLevel val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.SnrQualityLevel;
                    return true;
                }
                val = global::Pelbenor.ai.Core.Models.QualityLevel.High;
                return false;
            }

            private bool TryGet_ViewModel_AvgDbfs(out double val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.AvgDbfs;
                    return true;
                }
                val = default(double);
                return false;
            }

            private bool TryGet_ViewModel_VolumeQualityLevel(out global::Pelbenor.ai.Core.Models.QualityLevel val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.VolumeQualityLevel;
                    return true;
                }
                val = global::Pelbenor.ai.Core.Models.QualityLevel.High;
                return false;
            }

            private bool TryGet_ViewModel_Transcript_IsTranscribing(out bool val)
            {
                if(TryGet_ViewModel_Transcript(out var _root) && _root != null)
                {
                    val = _root.IsTranscribing;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_Transcript(out global::Pelbenor.ai.Core.Models.Transcript val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.Transcript;
                    return true;
                }
                val = default(global::Pelbenor.ai.Core.Models.Transcript);
                return false;
            }

            private bool TryGet_ViewModel_SelectedSummaryTemplateItem(out global::Pelbenor.ai.Core.Models.SummaryTemplateItem val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.SelectedSummaryTemplateItem;
                    return true;
                }
                val = default(global::Pelbenor.ai.Core.Models.SummaryTemplateItem);
                return false;
            }

            private bool TryGet_ViewModel_IsShowTranslateProgress(out bool val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.IsShowTranslateProgress;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_CanUseRTI(out bool val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.CanUseRTI;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_IsImportFile(out bool val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.IsImportFile;
                    return true;
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_SelectedTranslateLanguageInfo(out global::Pelbenor.ai.Languages.LanguageInfo val)
            {
                if(TryGet_ViewModel(out var _root) && _root != null)
                {
                    val = _root.SelectedTranslateLanguageInfo;
                    return true;
                }
                val = default(global::Pelbenor.ai.Languages.LanguageInfo);
                return false;
            }

            private void Invoke_ViewModel_M_RecordingIssueHintVisibility_2706375821(int phase)
            {
                bool bindTrue1;
                if (!TryGet_ViewModel_IsSttDisconnectedUnexpectedly(out bindTrue1))
                {
                    return;
                }

                bool bindTrue2;
                if (!TryGet_ViewModel_IsVolumeNotEnough(out bindTrue2))
                {
                    return;
                }

                var result = dataRoot.ViewModel.RecordingIssueHintVisibility( bindTrue1,  bindTrue2);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj36, result);
                }
            }

            private void Invoke_M_BtnPin_Visibility_3515785209(int phase)
            {
                bool bindTrue1;
                if (!TryGet_SharedSubtitlesPageViewModel_IsAlwaysOnTop(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.BtnPin_Visibility( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj55, result);
                }
            }

            private void Invoke_M_BtnUnpin_Visibility_3515785209(int phase)
            {
                bool bindTrue1;
                if (!TryGet_SharedSubtitlesPageViewModel_IsAlwaysOnTop(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.BtnUnpin_Visibility( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj56, result);
                }
            }

            private void Invoke_ViewModel_M_QualityBar1Brush_2346327529(int phase)
            {
                global::Pelbenor.ai.Core.Models.QualityLevel bindTrue1;
                if (!TryGet_ViewModel_SnrQualityLevel(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.QualityBar1Brush( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(this.obj135, result, null);
                }
            }

            private void Invoke_ViewModel_M_QualityBar2Brush_2346327529(int phase)
            {
                global::Pelbenor.ai.Core.Models.QualityLevel bindTrue1;
                if (!TryGet_ViewModel_SnrQualityLevel(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.QualityBar2Brush( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(this.obj136, result, null);
                }
            }

            private void Invoke_ViewModel_M_QualityBar3Brush_2346327529(int phase)
            {
                global::Pelbenor.ai.Core.Models.QualityLevel bindTrue1;
                if (!TryGet_ViewModel_SnrQualityLevel(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.QualityBar3Brush( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(this.obj137, result, null);
                }
            }

            private void Invoke_ViewModel_M_AvgDbfsToTriangleMargin_290078918(int phase)
            {
                double bindTrue1;
                if (!TryGet_ViewModel_AvgDbfs(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.AvgDbfsToTriangleMargin( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_FrameworkElement_Margin(this.obj139, result);
                }
            }

            private void Invoke_ViewModel_M_QualityTriangleBrush_1404720470(int phase)
            {
                global::Pelbenor.ai.Core.Models.QualityLevel bindTrue1;
                if (!TryGet_ViewModel_VolumeQualityLevel(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.QualityTriangleBrush( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(this.obj139, result, null);
                }
            }

            private void Invoke_ViewModel_M_QualityLevelVisibility_1404720470(int phase)
            {
                global::Pelbenor.ai.Core.Models.QualityLevel bindTrue1;
                if (!TryGet_ViewModel_VolumeQualityLevel(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.QualityLevelVisibility( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj139, result);
                }
            }

            private void Invoke_ViewModel_M_RecordingIssueHintTitle_2706375821(int phase)
            {
                bool bindTrue1;
                if (!TryGet_ViewModel_IsSttDisconnectedUnexpectedly(out bindTrue1))
                {
                    return;
                }

                bool bindTrue2;
                if (!TryGet_ViewModel_IsVolumeNotEnough(out bindTrue2))
                {
                    return;
                }

                var result = dataRoot.ViewModel.RecordingIssueHintTitle( bindTrue1,  bindTrue2);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj160, result, null);
                }
            }

            private void Invoke_ViewModel_M_RecordingIssueHintMessage_2706375821(int phase)
            {
                bool bindTrue1;
                if (!TryGet_ViewModel_IsSttDisconnectedUnexpectedly(out bindTrue1))
                {
                    return;
                }

                bool bindTrue2;
                if (!TryGet_ViewModel_IsVolumeNotEnough(out bindTrue2))
                {
                    return;
                }

                var result = dataRoot.ViewModel.RecordingIssueHintMessage( bindTrue1,  bindTrue2);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj161, result, null);
                }
            }

            private void Invoke_M_SetSentencesViewSelectionMode_220417716(int phase)
            {
                bool bindTrue1;
                if (!TryGet_ViewModel_Transcript_IsTranscribing(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.SetSentencesViewSelectionMode( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ListViewBase_SelectionMode(this.obj163, result);
                }
            }

            private void Invoke_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025(int phase)
            {
                global::Pelbenor.ai.Core.Models.SummaryTemplateItem bindTrue1;
                if (!TryGet_ViewModel_SelectedSummaryTemplateItem(out bindTrue1))
                {
                    return;
                }

                var result = global::Pelbenor.ai.Core.Helpers.SummaryTemplateTitleHelper.GetLocalizedTitle( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(this.obj214, result, null);
                }
            }

            private void Invoke_ViewModel_M_ShouldEnableTranslationLanguageButton_751853951(int phase)
            {
                bool bindTrue1;
                if (!TryGet_ViewModel_IsShowTranslateProgress(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.ViewModel.ShouldEnableTranslationLanguageButton( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(this.obj225, result);
                }
            }

            private void Invoke_M_Rti_Visibility_1448686267(int phase)
            {
                bool bindTrue1;
                if (!TryGet_ViewModel_CanUseRTI(out bindTrue1))
                {
                    return;
                }

                bool bindTrue2;
                if (!TryGet_ViewModel_Transcript_IsTranscribing(out bindTrue2))
                {
                    return;
                }

                bool bindTrue3;
                if (!TryGet_ViewModel_IsImportFile(out bindTrue3))
                {
                    return;
                }

                var result = dataRoot.Rti_Visibility( bindTrue1,  bindTrue2,  bindTrue3);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj227, result);
                }
            }

            private void Invoke_M_RtiEnable_Visibility_704045060(int phase)
            {
                global::Pelbenor.ai.Languages.LanguageInfo bindTrue1;
                if (!TryGet_ViewModel_SelectedTranslateLanguageInfo(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.RtiEnable_Visibility( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj228, result);
                }
            }

            private void Invoke_M_RtiDisabled_Visibility_704045060(int phase)
            {
                global::Pelbenor.ai.Languages.LanguageInfo bindTrue1;
                if (!TryGet_ViewModel_SelectedTranslateLanguageInfo(out bindTrue1))
                {
                    return;
                }

                var result = dataRoot.RtiDisabled_Visibility( bindTrue1);
                if ((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0)
                {
                    Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj229, result);
                }
            }

            private void CompleteUpdate(int phase)
            {
                var pending = this.PendingFunctionBindings;
                this.PendingFunctionBindings = new System.Collections.Generic.Dictionary<string, InvokeFunctionDelegate>();
                foreach (var item in pending.Values)
                {
                    item.Invoke(phase);
                }
            }
            // Update_ methods
            private void Update_(global::Pelbenor.ai.UI.TranscriptRecordPage obj, int phase)
            {
                if(obj != (global::Microsoft.UI.Xaml.Controls.Page)null) {
                    if((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0) {
                        Update_ViewModel(obj.ViewModel, phase);
                        Update_EnableFloatingWindowButton(obj.EnableFloatingWindowButton, phase);
                        Update_SharedSubtitlesPageViewModel(obj.SharedSubtitlesPageViewModel, phase);
                        this.Update_M_BtnPin_Visibility_3515785209(phase);
                        this.Update_M_BtnUnpin_Visibility_3515785209(phase);
                    }
                    if((phase & (NOT_PHASED | (1 << 0))) != 0) {
                        Update_CloudTranslationButton(obj.CloudTranslationButton, phase);
                    }
                    if((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0) {
                        Update_MyLanguageHelper(obj.MyLanguageHelper, phase);
                        Update_ImportFileProgress(obj.ImportFileProgress, phase);
                        Update_MyResourceProvider(obj.MyResourceProvider, phase);
                        this.Update_M_SetSentencesViewSelectionMode_220417716(phase);
                    }
                    if((phase & (NOT_PHASED | (1 << 0))) != 0) {
                        Update_MyNoteTextBox(obj.MyNoteTextBox, phase);
                        Update_MyMarkdownViewerUserControl(obj.MyMarkdownViewerUserControl, phase);
                        Update_MySummaryEditRichEditBox(obj.MySummaryEditRichEditBox, phase);
                        Update_MyVisualizedImage(obj.MyVisualizedImage, phase);
                        Update_MySentencesView(obj.MySentencesView, phase);
                    }
                    if((phase & (NOT_PHASED | (1 << 30) | (1 << 0))) != 0) {
                        this.Update_M_Rti_Visibility_1448686267(phase);
                        Update_TtsButton(obj.TtsButton, phase);
                        this.Update_M_RtiEnable_Visibility_704045060(phase);
                        this.Update_M_RtiDisabled_Visibility_704045060(phase);
                    }
                }
                this.Update_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025(phase);
                CompleteUpdate(phase);
            }
        }
    }
}
