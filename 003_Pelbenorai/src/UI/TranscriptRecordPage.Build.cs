/*
 * Keeps the transcript page's controls in step with its view models in both directions. Each
 * one-way Update_ method takes a new value and a phase bitmask and tests the mask. It then writes
 * the value into one or more numbered control fields through the XamlBindingSetters helpers,
 * sometimes through a converter looked up by name. Values that come from methods are queued as
 * delegates in PendingFunctionBindings, and nested objects first re-point the child listeners in
 * bindingsTracking. The UpdateTwoWay_ methods copy a control property back onto ViewModel or
 * SharedSubtitlesPageViewModel, but only once initialized is set and the data root and target view
 * model exist.
 */
#pragma warning disable CS0101, 1591

#pragma warning disable CS1591
namespace Pelbenor.ai.UI {
    using System;
    
    
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IUIElementOverrides")]
    [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Login_AzureADLoginPageWinRTTypeDetails))]
    public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage, global::Microsoft.UI.Xaml.Markup.IComponentConnector, global::Pelbenor.ai.UI.ITranscriptRecordPageViewModelDelegate {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Diagnostic_NetworkDiagnosticWindowWinRTTypeDetails))]
        private partial class TranscriptRecordPage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPage_Bindings {
            // Update methods for each path node used in binding steps.
            private void Update_ViewModel_IsDownloadButtonVisible(bool obj, int phase) {
                // This test uses three mask bits: 1<<0 (0x1), 1<<30 (0x40000000) and 1<<31
                // (0x80000000), which together make 0xC0000001. A call that carries any one of
                // them updates all three controls. A phase of 1<<1 (0x2) matches none of them, so
                // the controls are left untouched.
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    // The same bool is converted once for each of obj207, obj208 and obj209. The
                    // converter's result is unboxed to Visibility, which throws
                    // InvalidCastException if the converter returns anything other than a boxed
                    // Visibility.
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj207, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj208, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj209, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            /// <summary>
            /// obj208 is written by three separate paths: its visibility comes from
            /// IsDownloadButtonVisible, its command from here and its tooltip from
            /// Update_ViewModel_MyLanguageHelper_Download_.
            /// </summary>
            private void Update_ViewModel_DownloadVisualizedImageCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase) {
                // This mask leaves out bit 30. For a call with phase 1<<30 alone, 0x40000000 &
                // 0x80000001 = 0, so the command is set on calls carrying bit 0 or bit 31 but is
                // not set again on calls carrying only bit 30. The other command updates and both
                // TeachingTip target updates use the same two-bit mask.
                if((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj208, obj, null);
                }
            }

            /// <summary>
            /// The MyLanguageHelper string becomes the tooltip of obj208, the same control that
            /// receives DownloadVisualizedImageCommand above.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Download_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj208, obj, null);
                }
            }

            /// <summary>
            /// obj209 gets CopyVisualizedImageCommand here and its visibility from
            /// IsDownloadButtonVisible. Its visibility therefore comes from the same input as
            /// obj208's.
            /// </summary>
            private void Update_ViewModel_CopyVisualizedImageCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase) {
                if((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj209, obj, null);
                }
            }

            /// <summary>
            /// This binds an element rather than data: the Image named MyVisualizedImage becomes
            /// obj210's TeachingTip Target. Under the two-bit mask, the target is assigned only on
            /// calls carrying bit 0 or bit 31.
            /// </summary>
            private void Update_MyVisualizedImage(global::Microsoft.UI.Xaml.Controls.Image obj, int phase) {
                if((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj210, obj, null);
                }
            }

            /// <summary>
            /// The label string is handed to TextBlock.Text exactly as received. A null label is
            /// passed on as null, with no fallback text applied here.
            /// </summary>
            private void Update_ViewModel_VisualizeButtonLabel(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj211, obj, null);
                }
            }

            /// <summary>
            /// obj212's visibility follows IsSummarizing through the same BoolToVisibilityConverter
            /// lookup and the same Visibility cast used for the download controls.
            /// </summary>
            private void Update_ViewModel_IsSummarizing(bool obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj212, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Template_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj213, obj, null);
                }
            }

            /// <summary>
            /// This method does no phase test of its own. The child listeners are re-pointed to the
            /// new template item on every call, including when obj is null. The title function is
            /// queued only for a non-null item, and that queueing step applies the phase mask
            /// itself.
            /// </summary>
            private void Update_ViewModel_SelectedSummaryTemplateItem(global::Pelbenor.ai.Core.Models.SummaryTemplateItem obj, int phase) {
                this.bindingsTracking.UpdateChildListeners_ViewModel_SelectedSummaryTemplateItem(obj);
                if (obj != null)
                {
                    // When the item is null, nothing is queued for the title function on this
                    // call.
                    this.Update_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025(phase);
                }
            }
            /// <summary>
            /// The title comes from a helper method call rather than a property path, so no control
            /// is set directly. Instead an invoke delegate is stored under a fixed string key, and
            /// a repeated write reuses that same key.
            /// </summary>
            private void Update_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025(int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025"] = new InvokeFunctionDelegate(Invoke_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025);
                }
            }

            /// <summary>
            /// Only the string value matters here; it becomes obj214's tooltip.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Summary_Template__Choosing_the_appropriate_template_enhances_the_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj214, obj, null);
                }
            }

            /// <summary>
            /// One string fans out to three targets: the text of obj216, the text of obj224 and the
            /// tooltip of obj225.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Translate_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj216, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj224, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj225, obj, null);
                }
            }

            /// <summary>
            /// Listeners move to the new language object first. Title is read only when the object
            /// is non-null and the phase passes the mask. With a null language the title update is
            /// never called, so obj218 keeps whatever text it had before.
            /// </summary>
            private void Update_ViewModel_SelectedSummaryTranslateLanguageInfo(global::Pelbenor.ai.Languages.LanguageInfo obj, int phase) {
                this.bindingsTracking.UpdateChildListeners_ViewModel_SelectedSummaryTranslateLanguageInfo(obj);
                if (obj != null)
                {
                    if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        // The Title update repeats the same mask test, so on this path the check
                        // runs twice with the same result.
                        this.Update_ViewModel_SelectedSummaryTranslateLanguageInfo_Title(obj.Title, phase);
                    }
                }
            }
            private void Update_ViewModel_SelectedSummaryTranslateLanguageInfo_Title(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj218, obj, null);
                }
            }

            /// <summary>
            /// The command for obj220 is set under the two-bit mask, like the other commands, so
            /// calls carrying only bit 30 skip it.
            /// </summary>
            private void Update_ViewModel_ToggleShowSearchOptionButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase) {
                if((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj220, obj, null);
                }
            }

            /// <summary>
            /// The ListView named MySentencesView becomes obj222's TeachingTip target. It is
            /// assigned only on calls carrying bit 0 or bit 31.
            /// </summary>
            private void Update_MySentencesView(global::Microsoft.UI.Xaml.Controls.ListView obj, int phase) {
                if((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj222, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Intelligent_Assistant_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj223, obj, null);
                }
            }

            /// <summary>
            /// A change here does two things in order. First the
            /// ShouldEnableTranslationLanguageButton function is queued, then obj226's visibility
            /// is set from the same bool. The queueing call sits outside this method's mask test
            /// and applies an identical test of its own.
            /// </summary>
            private void Update_ViewModel_IsShowTranslateProgress(bool obj, int phase) {
                this.Update_ViewModel_M_ShouldEnableTranslationLanguageButton_751853951(phase);
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj226, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// Only a delegate is stored here; the bool that triggered the call is not passed along
            /// to the queued function.
            /// </summary>
            private void Update_ViewModel_M_ShouldEnableTranslationLanguageButton_751853951(int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_ShouldEnableTranslationLanguageButton_751853951"] = new InvokeFunctionDelegate(Invoke_ViewModel_M_ShouldEnableTranslationLanguageButton_751853951);
                }
            }

            /// <summary>
            /// The CanUseRTI value itself is not used: a change only acts as the trigger that
            /// queues the Rti_Visibility function.
            /// </summary>
            private void Update_ViewModel_CanUseRTI(bool obj, int phase) {
                this.Update_M_Rti_Visibility_1448686267(phase);
            }
            private void Update_M_Rti_Visibility_1448686267(int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["M_Rti_Visibility_1448686267"] = new InvokeFunctionDelegate(Invoke_M_Rti_Visibility_1448686267);
                }
            }

            /// <summary>
            /// obj228 is one control fed from four places. This method sets its command,
            /// Update_TtsButton_IsChecked sets its CommandParameter, and
            /// Update_ViewModel_IsEnableRTI sets IsChecked. UpdateTwoWay_228_IsChecked copies
            /// IsChecked back to the view model.
            /// </summary>
            private void Update_ViewModel_RTIButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand<bool> obj, int phase) {
                if((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SplitButton_Command(obj228, obj, null);
                }
            }

            /// <summary>
            /// Listeners are re-pointed to the new TtsButton before the null test, so that step
            /// also runs for a null button. The comparison with default is a null test, since
            /// ToggleSplitButton is a class, and IsChecked is read only from a non-null button.
            /// </summary>
            private void Update_TtsButton(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton obj, int phase) {
                this.bindingsTracking.UpdateChildListeners_TtsButton(obj);
                if (obj != default(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton))
                {
                    if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        // For example, when TtsButton is checked, true flows through
                        // Update_TtsButton_IsChecked into obj228's CommandParameter, so the
                        // command's parameter becomes true.
                        this.Update_TtsButton_IsChecked(obj.IsChecked, phase);
                    }
                }
            }
            private void Update_TtsButton_IsChecked(bool obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SplitButton_CommandParameter(obj228, obj, null);
                }
            }

            /// <summary>
            /// IsEnableRTI is written into obj228.IsChecked here. UpdateTwoWay_228_IsChecked copies
            /// obj228.IsChecked back into the same property, which closes the loop between the view
            /// model and the control.
            /// </summary>
            private void Update_ViewModel_IsEnableRTI(bool obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSplitButton_IsChecked(obj228, obj);
                }
            }

            /// <summary>
            /// There are two separate null tests on the same object. The first, behind the phase
            /// mask, refreshes obj245's title text. The second queues both RTI visibility
            /// functions, each of which applies the mask itself. With a null language neither step
            /// runs, so obj245 keeps its old title and no visibility function is queued.
            /// </summary>
            private void Update_ViewModel_SelectedTranslateLanguageInfo(global::Pelbenor.ai.Languages.LanguageInfo obj, int phase) {
                this.bindingsTracking.UpdateChildListeners_ViewModel_SelectedTranslateLanguageInfo(obj);
                if (obj != null)
                {
                    if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    {
                        this.Update_ViewModel_SelectedTranslateLanguageInfo_Title(obj.Title, phase);
                    }
                }
                if (obj != null)
                {
                    // The enabled and disabled visibility functions share one trigger and are
                    // queued one after the other, each under its own key.
                    this.Update_M_RtiEnable_Visibility_704045060(phase);
                    this.Update_M_RtiDisabled_Visibility_704045060(phase);
                }
            }
            private void Update_M_RtiEnable_Visibility_704045060(int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["M_RtiEnable_Visibility_704045060"] = new InvokeFunctionDelegate(Invoke_M_RtiEnable_Visibility_704045060);
                }
            }

            /// <summary>
            /// The MyLanguageHelper string becomes obj229's tooltip and is refreshed under the full
            /// three-bit mask, so updates carrying bit 30 also apply.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_The_selected_translation_language_does_not_support_voice_playbac_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj229, obj, null);
                }
            }

            private void Update_M_RtiDisabled_Visibility_704045060(int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    this.PendingFunctionBindings["M_RtiDisabled_Visibility_704045060"] = new InvokeFunctionDelegate(Invoke_M_RtiDisabled_Visibility_704045060);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Play_Translation_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj230, obj, null);
                }
            }

            /// <summary>
            /// This method and the next three set the captions of the submenus obj232 to obj235,
            /// each from its own MyLanguageHelper string.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Audio_Output_Device_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj232, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Speech_Rate_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj233, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Playback_Language_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj234, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Playback_Mode_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutSubItem_Text(obj235, obj, null);
                }
            }

            /// <summary>
            /// Plain menu item captions go to obj236 here and to obj238 in the next method.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Pause_Voice_Recognition_When_Playing_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj236, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Fast__Streaming_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj238, obj, null);
                }
            }

            /// <summary>
            /// One enum value drives three toggle items. Each call asks EnumEqualityConverter about
            /// the same SpeechRate with a different parameter string: "Normal", "Fast" or
            /// "VeryFast". Each result is unboxed to bool, which fails if the converter returns
            /// anything other than a boxed bool. Which items end up checked depends on what the
            /// converter returns for each parameter.
            /// </summary>
            private void Update_ViewModel_SpeechRate(global::Pelbenor.ai.Core.Enums.SpeechRate obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj240, (bool)this.LookupConverter("EnumEqualityConverter").Convert(obj, typeof(bool), "Normal", null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj241, (bool)this.LookupConverter("EnumEqualityConverter").Convert(obj, typeof(bool), "Fast", null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleMenuFlyoutItem_IsChecked(obj242, (bool)this.LookupConverter("EnumEqualityConverter").Convert(obj, typeof(bool), "VeryFast", null));
                }
            }

            /// <summary>
            /// obj240, obj241 and obj242 are the same three toggle items. This method and the next
            /// two set their captions, separately from the checked state set by
            /// Update_ViewModel_SpeechRate.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Normal_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj240, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Fast_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj241, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Very_Fast_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj242, obj, null);
                }
            }

            /// <summary>
            /// The double goes to ProgressRing.Value exactly as received, with no clamping or
            /// scaling done here.
            /// </summary>
            private void Update_ViewModel_TranslatingProgress(double obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ProgressRing_Value(obj243, obj);
                }
            }

            /// <summary>
            /// The progress text goes to obj244 with no formatting; the view model supplies the
            /// finished string.
            /// </summary>
            private void Update_ViewModel_TranslatingProgressText(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj244, obj, null);
                }
            }

            /// <summary>
            /// In this class, this method is called only from
            /// Update_ViewModel_SelectedTranslateLanguageInfo with a non-null language, so obj245
            /// is never updated from a null language's Title.
            /// </summary>
            private void Update_ViewModel_SelectedTranslateLanguageInfo_Title(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj245, obj, null);
                }
            }

            /// <summary>
            /// This method and the next two set the texts of the selector bar items obj246, obj247
            /// and obj248, each from its own string.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Transcript_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SelectorBarItem_Text(obj246, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Summary_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SelectorBarItem_Text(obj247, obj, null);
                }
            }

            private void Update_ViewModel_MyLanguageHelper_Notes_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SelectorBarItem_Text(obj248, obj, null);
                }
            }

            /// <summary>
            /// obj249 takes its placeholder from here and its text from TitleText in the next
            /// method. UpdateTwoWay_249_Text writes user edits back to TitleText.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Title_(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_PlaceholderText(obj249, obj, null);
                }
            }

            private void Update_ViewModel_TitleText(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj249, obj, null);
                }
            }

            /// <summary>
            /// A single string sets both obj250's visibility, through StringVisibilityConverter and
            /// a Visibility cast, and obj251's text.
            /// </summary>
            private void Update_ViewModel_AudioTotalTime(string obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj250, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("StringVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj251, obj, null);
                }
            }

            /// <summary>
            /// CreatedAt is a Nullable&lt;DateTime&gt;. Calling ToString on one that has no value
            /// returns an empty string instead of throwing. A present value is formatted with the
            /// current culture's default date and time pattern.
            /// </summary>
            private void Update_ViewModel_Transcript_CreatedAt(global::System.Nullable<global::System.DateTime> obj, int phase) {
                if((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj252, obj.ToString(), null);
                }
            }

            /// <summary>
            /// This is the reverse direction: obj22's text is copied onto ViewModel.NoteText.
            /// Because of the three nested checks, an edit made before initialization, or while
            /// there is no data root or view model, is dropped without an exception and is not
            /// retried.
            /// </summary>
            private void UpdateTwoWay_22_Text() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.NoteText = this.obj22.Text;
                        }
                    }
                }
            }

            /// <summary>
            /// obj23 has two write-backs, ReplaceText and SearchText, which go to the
            /// summary-specific view-model properties. obj34 below feeds the plain ReplaceText and
            /// SearchText instead.
            /// </summary>
            private void UpdateTwoWay_23_ReplaceText() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.SummaryReplaceText = this.obj23.ReplaceText;
                        }
                    }
                }
            }

            private void UpdateTwoWay_23_SearchText() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.SummarySearchText = this.obj23.SearchText;
                        }
                    }
                }
            }

            private void UpdateTwoWay_34_ReplaceText() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.ReplaceText = this.obj34.ReplaceText;
                        }
                    }
                }
            }

            private void UpdateTwoWay_34_SearchText() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.SearchText = this.obj34.SearchText;
                        }
                    }
                }
            }

            /// <summary>
            /// The index is copied as is, with no range check. Whatever obj46 reports, including
            /// any negative value, reaches SelectedPlayerRateIndex unchanged.
            /// </summary>
            private void UpdateTwoWay_46_SelectedIndex() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.SelectedPlayerRateIndex = this.obj46.SelectedIndex;
                        }
                    }
                }
            }

            private void UpdateTwoWay_52_IsChecked() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.IsOpenCaptionMode = this.obj52.IsChecked;
                        }
                    }
                }
            }

            /// <summary>
            /// From here the writes target SharedSubtitlesPageViewModel, which gets its own null
            /// check. A null ViewModel does not stop these writes.
            /// </summary>
            private void UpdateTwoWay_59_IsOn() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.ShowVolumeBar = this.obj59.IsOn;
                        }
                    }
                }
            }

            /// <summary>
            /// The value is copied to BackgroundOpacityValueForNumberBox with no clamping or
            /// rounding. UpdateTwoWay_85_Value does the same for the font size.
            /// </summary>
            private void UpdateTwoWay_68_Value() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.BackgroundOpacityValueForNumberBox = this.obj68.Value;
                        }
                    }
                }
            }

            private void UpdateTwoWay_85_Value() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.TextFontSizeForNumberBox = this.obj85.Value;
                        }
                    }
                }
            }

            /// <summary>
            /// Selected indices for spacing, line limit, layout and text mode are each copied
            /// without validation into SharedSubtitlesPageViewModel, in this method and the three
            /// that follow.
            /// </summary>
            private void UpdateTwoWay_89_SelectedIndex() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.SelectedSubtitleSpacingIndex = this.obj89.SelectedIndex;
                        }
                    }
                }
            }

            private void UpdateTwoWay_93_SelectedIndex() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.SelectedLineLimitIndex = this.obj93.SelectedIndex;
                        }
                    }
                }
            }

            private void UpdateTwoWay_101_SelectedIndex() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.SelectedLayoutIndex = this.obj101.SelectedIndex;
                        }
                    }
                }
            }

            private void UpdateTwoWay_103_SelectedIndex() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.SharedSubtitlesPageViewModel is not null)
                        {
                            this.dataRoot.SharedSubtitlesPageViewModel.SelectedTextModeIndex = this.obj103.SelectedIndex;
                        }
                    }
                }
            }

            /// <summary>
            /// obj122 and obj123 both write EnableCloudTranslationTts: obj122 through
            /// BoolNegationConverter.ConvertBack, obj123 directly. The ConvertBack result is
            /// unboxed to bool, so it must be a boxed bool. The last write from either control
            /// decides the stored value.
            /// </summary>
            private void UpdateTwoWay_122_IsChecked() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.EnableCloudTranslationTts = (bool)this.LookupConverter("BoolNegationConverter").ConvertBack(this.obj122.IsChecked, typeof(bool), null, null);
                        }
                    }
                }
            }

            private void UpdateTwoWay_123_IsChecked() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.EnableCloudTranslationTts = this.obj123.IsChecked;
                        }
                    }
                }
            }

            /// <summary>
            /// EnableRealtimeCloudTranslation is paired the same way: obj124 writes directly here,
            /// and obj125 writes through the negation converter's ConvertBack.
            /// </summary>
            private void UpdateTwoWay_124_IsChecked() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.EnableRealtimeCloudTranslation = this.obj124.IsChecked;
                        }
                    }
                }
            }

            private void UpdateTwoWay_125_IsChecked() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.EnableRealtimeCloudTranslation = (bool)this.LookupConverter("BoolNegationConverter").ConvertBack(this.obj125.IsChecked, typeof(bool), null, null);
                        }
                    }
                }
            }

            /// <summary>
            /// SelectedItem is cast to Sentence. A null selection passes through as null, but an
            /// item of any other type throws InvalidCastException at this cast.
            /// </summary>
            private void UpdateTwoWay_163_SelectedItem() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.SelectedSentence = (global::Pelbenor.ai.Core.Models.Sentence)this.obj163.SelectedItem;
                        }
                    }
                }
            }

            /// <summary>
            /// This is the write-back half of the IsEnableRTI round trip, guarded by the same three
            /// checks as the other write-backs.
            /// </summary>
            private void UpdateTwoWay_228_IsChecked() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.IsEnableRTI = this.obj228.IsChecked;
                        }
                    }
                }
            }

            /// <summary>
            /// User edits to obj249 are written to TitleText, the same property that
            /// Update_ViewModel_TitleText pushes into obj249.Text.
            /// </summary>
            private void UpdateTwoWay_249_Text() {
                if (this.initialized)
                {
                    if (this.dataRoot is not null)
                    {
                        if (this.dataRoot.ViewModel is not null)
                        {
                            this.dataRoot.ViewModel.TitleText = this.obj249.Text;
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore CS1591
