/*
 * Pushes values from the dialog's view model and resources into the numbered control fields of the
 * transcriber configuration dialog, and carries user edits on some controls back again. Each
 * Update_ method receives one new value plus a phase bit set, tests the phase against a mask, and
 * writes the value through XamlBindingSetters, often after a named converter or a true-to-Visible
 * cast. Collection and teaching-tip sources first re-register change listeners through
 * bindingsTracking. The language count and limit only queue a function binding in
 * PendingFunctionBindings. The UpdateTwoWay_ methods copy a control property back into the view
 * model or a teaching tip, but only once initialized is set and the target exists.
 */
#pragma warning disable CS0108 // Hides inherited member.
#pragma warning disable CS0169 // The private field is never used.
#pragma warning disable CS0414 // The private field is assigned but its value is never used.
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member.
#pragma warning disable IDE0005 // Unused import.
#pragma warning disable IDE1006 // Naming rule violation
#pragma warning disable CA1416 // This platform validation warning is shown for scenarios that are not relevant to this project.
#pragma warning disable CS1998 // This async method lacks 'await' operators.
namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : global::Pelbenor.ai.UI.Base.BaseContentDialog, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class TranscriberConfigDialog_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ITranscriberConfigDialog_Bindings
        {
            /// <summary>
            /// Feeds one permission flag to two elements, obj148 and obj149, each through a
            /// different named converter, so one value can set the two elements to different
            /// visibilities.
            /// </summary>
            private void Update_ViewModel_HasMicrophonePermission(global::System.Boolean obj, int phase)
            {
                // The mask is bit 0, bit 30 and bit 31 (0xC0000001 as an int), so a phase of 1, 1
                // << 30 or 1 << 31 applies the value, while a phase such as 2 leaves the controls
                // untouched.
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    // The converter result is boxed and then unboxed to Visibility, so the
                    // registered converter must return a Visibility value or this cast throws.
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj148, (global::Microsoft.UI.Xaml.Visibility)(object) LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj149, (global::Microsoft.UI.Xaml.Visibility)(object) LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// Shows or hides only obj150; the meter's level is set separately by the volume update
            /// below.
            /// </summary>
            private void Update_ViewModel_ShowMicrophoneVolumeMeter(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj150, (global::Microsoft.UI.Xaml.Visibility)(object) LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// One volume level drives fifteen shapes, obj151 to obj165, each through its own
            /// numbered converter; each converter alone decides its segment's Fill brush, so the
            /// meter's thresholds live in those converters, not here.
            /// </summary>
            private void Update_ViewModel_MicrophoneVolumeMeter(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    // Segment order follows the converter number: converter 1 fills obj151, and
                    // each later converter fills the next shape up to converter 15 on obj165.
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj151, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter1").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj152, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter2").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj153, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter3").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj154, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter4").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj155, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter5").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj156, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter6").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj157, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter7").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj158, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter8").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj159, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter9").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj160, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter10").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj161, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter11").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj162, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter12").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj163, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter13").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj164, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter14").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Shapes_Shape_Fill(obj165, (global::Microsoft.UI.Xaml.Media.Brush)(object) LookupConverter("TestVolumeLevelConverter15").Convert(obj, typeof(global::Microsoft.UI.Xaml.Media.Brush), null, null), null);
                }
            }
            /// <summary>
            /// obj166 shows the selected microphone name as its content, and the next method sets
            /// whether it is enabled.
            /// </summary>
            private void Update_ViewModel_SelectedMicrophone(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ContentControl_Content(obj166, obj, null);
                }
            }
            /// <summary>
            /// Shares obj166 with the update above, so the control can show a name while being
            /// disabled when this flag is false.
            /// </summary>
            private void Update_ViewModel_CanModifyMicrophone(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj166, obj);
                }
            }
            /// <summary>
            /// One localized string serves as both the tooltip of obj167 and the visible text of
            /// obj168, so both change together.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_VOCAL_TRANSCRIBER_Settings_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj167, obj, null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj168, obj, null);
                }
            }
            /// <summary>
            /// Binds the channel-name items as the ItemsSource of obj169.
            /// </summary>
            private void Update_ViewModel_ChannelNameItems(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.UI.ChannelNameItem> obj, int phase)
            {
                // Listener re-registration runs before and regardless of the phase test, so the
                // tracker follows the current collection even when the phase skips the ItemsSource
                // write.
                bindingsTracking.UpdateChildListeners_ViewModel_ChannelNameItems(obj);
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj169, obj, null);
                }
            }
            /// <summary>
            /// Sets the localized prompt text of obj174.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Name_each_microphone_position_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj174, obj, null);
                }
            }
            /// <summary>
            /// Sets the localized explanatory text of obj175.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Once_named__speakers_appear_by_these_names_in_the_transcript__Re_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj175, obj, null);
                }
            }
            /// <summary>
            /// Reads IsOpen from the microphone teaching tip and mirrors it into the toggle button
            /// obj177; together with UpdateTwoWay_177_IsChecked this keeps button and tip in step
            /// both ways.
            /// </summary>
            private void Update_CannotAccessMicrophoneInfoButtonTeachingTip(global::Microsoft.UI.Xaml.Controls.TeachingTip obj, int phase)
            {
                // Called even for a null tip, so the tracker hooks whichever tip instance is
                // current.
                bindingsTracking.UpdateChildListeners_CannotAccessMicrophoneInfoButtonTeachingTip(obj);
                // A null tip skips the IsOpen forward, leaving obj177 at its previous IsChecked
                // state.
                if ((obj is not null) && (phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_CannotAccessMicrophoneInfoButtonTeachingTip_IsOpen(obj.IsOpen, phase);
                }
            }
            /// <summary>
            /// Writes the tip's open state into IsChecked of obj177; a closed tip unchecks the
            /// button.
            /// </summary>
            private void Update_CannotAccessMicrophoneInfoButtonTeachingTip_IsOpen(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj177, obj, null);
                }
            }
            /// <summary>
            /// Sets the localized heading text of obj178.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Cannot_Access_Microphone_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj178, obj, null);
                }
            }
            /// <summary>
            /// The same teaching tip obj179 gets its subtitle here and its anchor from the next
            /// method.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Unable_to_use_the_microphone__Please_go_to_Windows_Control_Panel_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Subtitle(obj179, obj, null);
                }
            }
            /// <summary>
            /// Anchors teaching tip obj179 to the toggle button, so the tip opens pointing at that
            /// button.
            /// </summary>
            private void Update_CannotAccessMicrophoneInfoButton(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj, int phase)
            {
                // C# keeps only the low five bits of an int shift count, so 0x7FFFFFFF becomes 31
                // and this mask is bit 0 plus bit 31 (0x80000001); unlike the text updates, a
                // phase of only 1 << 30 skips this write.
                if ((phase & (1 | (1 << 0x7FFFFFFF)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TeachingTip_Target(obj179, obj, null);
                }
            }
            /// <summary>
            /// Sets the localized section heading of obj180.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Speech_Recognition_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj180, obj, null);
                }
            }
            /// <summary>
            /// Maps the flag to a visibility, true to Visible and false to Collapsed, then hands it
            /// to the method below for obj181.
            /// </summary>
            private void Update_ViewModel_CanUseLocalAsrEngine(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_CanUseLocalAsrEngine_Cast_CanUseLocalAsrEngine_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            /// <summary>
            /// Applies the visibility computed from CanUseLocalAsrEngine to obj181.
            /// </summary>
            private void Update_ViewModel_CanUseLocalAsrEngine_Cast_CanUseLocalAsrEngine_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj181, obj);
                }
            }
            /// <summary>
            /// Opens or closes the info bar obj182; its text comes from LocalModelMissingMessage,
            /// so both values must be set for a visible warning.
            /// </summary>
            private void Update_ViewModel_IsLocalModelMissing(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_InfoBar_IsOpen(obj182, obj);
                }
            }
            /// <summary>
            /// Sets the message of the same info bar obj182 that IsLocalModelMissing opens.
            /// </summary>
            private void Update_ViewModel_LocalModelMissingMessage(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_InfoBar_Message(obj182, obj, null);
                }
            }
            /// <summary>
            /// Converts the flag to Visible or Collapsed before it reaches obj183.
            /// </summary>
            private void Update_ViewModel_IsTaigiEngine(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_IsTaigiEngine_Cast_IsTaigiEngine_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            /// <summary>
            /// Applies the computed visibility to obj183.
            /// </summary>
            private void Update_ViewModel_IsTaigiEngine_Cast_IsTaigiEngine_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj183, obj);
                }
            }
            /// <summary>
            /// Converts the flag to Visible or Collapsed for the two language-selection elements.
            /// </summary>
            private void Update_ViewModel_IsLanguageSelectionVisible(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_IsLanguageSelectionVisible_Cast_IsLanguageSelectionVisible_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            private void Update_ViewModel_IsLanguageSelectionVisible_Cast_IsLanguageSelectionVisible_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    // One visibility drives obj184 and obj185 together, so the two elements always
                    // appear or vanish as a pair.
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj184, obj);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj185, obj);
                }
            }
            /// <summary>
            /// Drives two things from the language collection: obj186's items and, through the
            /// count, the selection-state text.
            /// </summary>
            private void Update_ViewModel_SttLanguages(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Languages.LanguageInfo> obj, int phase)
            {
                // Re-registers collection listeners before any null or phase check, including for
                // a null collection.
                bindingsTracking.UpdateChildListeners_ViewModel_SttLanguages(obj);
                // The count is forwarded only for a non-null collection; a null collection still
                // reaches the ItemsSource write below but does not queue the state-text refresh.
                if ((obj is not null) && (phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_SttLanguages_Count(obj.Count, phase);
                }
                // Runs without a null check, so a null collection clears obj186's items.
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj186, obj, null);
                }
            }
            /// <summary>
            /// Sets the localized notice text of obj189.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Recognition_accuracy_may_decrease_with_dual_language_use_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj189, obj, null);
                }
            }
            /// <summary>
            /// The same heading string fills obj190 and obj193.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Transcription_Language_(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj190, obj, null);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj193, obj, null);
                }
            }
            /// <summary>
            /// A count change does not write any control directly; it only queues the shared
            /// state-text function, the same as a change to the language limit.
            /// </summary>
            private void Update_ViewModel_SttLanguages_Count(global::System.Int32 obj, int phase)
            {
                Update_Lanneno_UI_TranscriberConfigDialog_M_SttLanguageSelectionStateText_4244541152(phase);
            }
            /// <summary>
            /// A limit change takes the same path as a count change, so either input refreshes the
            /// selection-state text.
            /// </summary>
            private void Update_ViewModel_SttLanguageLimit(global::System.Int32 obj, int phase)
            {
                Update_Lanneno_UI_TranscriberConfigDialog_M_SttLanguageSelectionStateText_4244541152(phase);
            }
            /// <summary>
            /// Defers the state-text computation instead of running it now, and only for phases
            /// that pass the usual mask.
            /// </summary>
            private void Update_Lanneno_UI_TranscriberConfigDialog_M_SttLanguageSelectionStateText_4244541152(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    // Entries are keyed by the binding's name, so a count change and a limit
                    // change in one pass store the same key once, and the second store replaces
                    // the first.
                    PendingFunctionBindings["Lanneno_UI_TranscriberConfigDialog_M_SttLanguageSelectionStateText_4244541152"] = Invoke_Lanneno_UI_TranscriberConfigDialog_M_SttLanguageSelectionStateText_4244541152;
                }
            }
            /// <summary>
            /// Converts the flag to Visible or Collapsed for obj192.
            /// </summary>
            private void Update_ViewModel_EnableAddSttLanguage(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_EnableAddSttLanguage_Cast_EnableAddSttLanguage_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            private void Update_ViewModel_EnableAddSttLanguage_Cast_EnableAddSttLanguage_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj192, obj);
                }
            }
            /// <summary>
            /// Binds the download command to button obj194 under the bit 0 and bit 31 mask, so a
            /// phase of only 1 &lt;&lt; 30 leaves the command unchanged.
            /// </summary>
            private void Update_ViewModel_DownloadSpeechModelCommand(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj, int phase)
            {
                if ((phase & (1 | (1 << 0x7FFFFFFF)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj194, obj, null);
                }
            }
            /// <summary>
            /// obj195 receives its text here and its visibility from HasModelDownloadStatusText, so
            /// both values need updating to show a new status.
            /// </summary>
            private void Update_ViewModel_ModelDownloadStatusText(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj195, obj, null);
                }
            }
            /// <summary>
            /// Converts the flag to Visible or Collapsed; false collapses obj195 even when status
            /// text is set.
            /// </summary>
            private void Update_ViewModel_HasModelDownloadStatusText(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_HasModelDownloadStatusText_Cast_HasModelDownloadStatusText_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            private void Update_ViewModel_HasModelDownloadStatusText_Cast_HasModelDownloadStatusText_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    // Targets the same obj195 that holds the status text.
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj195, obj);
                }
            }
            /// <summary>
            /// Converts the downloading flag to a visibility shared by the progress control and the
            /// cancel button.
            /// </summary>
            private void Update_ViewModel_IsModelDownloading(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    Update_ViewModel_IsModelDownloading_Cast_IsModelDownloading_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
            }
            private void Update_ViewModel_IsModelDownloading_Cast_IsModelDownloading_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    // obj196 receives the percent value and obj197 the cancel command, so both
                    // appear only while the flag is true.
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj196, obj);
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj197, obj);
                }
            }
            /// <summary>
            /// Writes the percent straight into RangeBase.Value of obj196 with no scaling, so the
            /// control's own minimum and maximum decide how it is drawn.
            /// </summary>
            private void Update_ViewModel_ModelDownloadPercent(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_RangeBase_Value(obj196, obj);
                }
            }
            /// <summary>
            /// Binds the cancel command to obj197 under the same bit 0 and bit 31 mask as the
            /// download command.
            /// </summary>
            private void Update_ViewModel_DownloadSpeechModelCancelCommand(global::System.Windows.Input.ICommand obj, int phase)
            {
                if ((phase & (1 | (1 << 0x7FFFFFFF)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj197, obj, null);
                }
            }
            /// <summary>
            /// One-way half of the engine selection; UpdateTwoWay_199_SelectedIndex copies the
            /// user's choice back.
            /// </summary>
            private void Update_ViewModel_SelectedSttEngineIndex(global::System.Int32 obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj199, obj);
                }
            }
            /// <summary>
            /// One-way half of the title box obj200; UpdateTwoWay_200_Text returns edits to the
            /// view model.
            /// </summary>
            private void Update_ViewModel_Title(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj200, obj, null);
                }
            }
            /// <summary>
            /// Gives the icon value to switch presenter obj201, which shows the case whose value
            /// matches.
            /// </summary>
            private void Update_ViewModel_BuiltInIcon(global::Pelbenor.ai.UI.TranscriberConfigIcon obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_CommunityToolkit_WinUI_Controls_SwitchPresenter_Value(obj201, obj, null);
                }
            }
            /// <summary>
            /// Sets the SVG image source of obj202 from the resource provider.
            /// </summary>
            private void Update_MyResourceProvider_Preset_icn_VocalTranscriber(global::Microsoft.UI.Xaml.Media.Imaging.SvgImageSource obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31)))!= 0)
                {
                    global::Pelbenor.ai.UI.TranscriberConfigDialog.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Image_Source(obj202, obj, null);
                }
            }
            /// <summary>
            /// Copies switch obj23's state into EnableProfanityFilter.
            /// </summary>
            private void UpdateTwoWay_23_IsOn()
            {
                // Every two-way method uses this guard: before initialized is true, or while the
                // dialog or its view model is null, the control change is dropped, not queued.
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.EnableProfanityFilter = (global::System.Boolean)this.obj23.IsOn;
                }
            }
            /// <summary>
            /// Unlike the other switches, obj29 is not copied directly; its state passes back
            /// through a converter first.
            /// </summary>
            private void UpdateTwoWay_29_IsOn()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    // ConvertBack with the negation converter means the stored flag comes from the
                    // converter's result rather than from IsOn itself; the result is cast to bool,
                    // so the converter must return one.
                    this.dataRoot.ViewModel.SttRefinementHideOriginalTranscript = (global::System.Boolean)LookupConverter("BoolNegationConverter").ConvertBack(this.obj29.IsOn, typeof(global::System.Boolean), null, null);
                }
            }
            /// <summary>
            /// Copies text box obj30's text into SttRefinementContextDescription on each call.
            /// </summary>
            private void UpdateTwoWay_30_Text()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.SttRefinementContextDescription = (global::System.String)this.obj30.Text;
                }
            }
            /// <summary>
            /// Toggle button obj33 opens or closes its teaching tip; the guard checks that tip
            /// rather than the view model.
            /// </summary>
            private void UpdateTwoWay_33_IsChecked()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.SttRefinementContextDescriptionInfoButtonTeachingTip is not null))
                {
                    // Reads IsChecked.Value, so the checked state is taken as a plain bool for
                    // IsOpen.
                    this.dataRoot.SttRefinementContextDescriptionInfoButtonTeachingTip.IsOpen = (global::System.Boolean)this.obj33.IsChecked.Value;
                }
            }
            /// <summary>
            /// Copies switch obj51's state into EnableCloudTranslationTts.
            /// </summary>
            private void UpdateTwoWay_51_IsOn()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.EnableCloudTranslationTts = (global::System.Boolean)this.obj51.IsOn;
                }
            }
            /// <summary>
            /// Toggle button obj55 opens or closes its teaching tip, guarded on that tip.
            /// </summary>
            private void UpdateTwoWay_55_IsChecked()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.UnsupportCloudInstantTranslateInfoButtonTeachingTip is not null))
                {
                    this.dataRoot.UnsupportCloudInstantTranslateInfoButtonTeachingTip.IsOpen = (global::System.Boolean)this.obj55.IsChecked.Value;
                }
            }
            /// <summary>
            /// Copies switch obj66's state into EnableCaption.
            /// </summary>
            private void UpdateTwoWay_66_IsOn()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.EnableCaption = (global::System.Boolean)this.obj66.IsOn;
                }
            }
            /// <summary>
            /// Expander obj68 writes EnableRTI, the same property that switch obj72 writes, so
            /// whichever control changes last sets the value.
            /// </summary>
            private void UpdateTwoWay_68_IsExpanded()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.EnableRTI = (global::System.Boolean)this.obj68.IsExpanded;
                }
            }
            /// <summary>
            /// Toggle button obj69 opens or closes its teaching tip, guarded on that tip.
            /// </summary>
            private void UpdateTwoWay_69_IsChecked()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.PlayAudioInfoButtonTeachingTip is not null))
                {
                    this.dataRoot.PlayAudioInfoButtonTeachingTip.IsOpen = (global::System.Boolean)this.obj69.IsChecked.Value;
                }
            }
            /// <summary>
            /// Second writer of EnableRTI, paired with expander obj68 above.
            /// </summary>
            private void UpdateTwoWay_72_IsOn()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.EnableRTI = (global::System.Boolean)this.obj72.IsOn;
                }
            }
            /// <summary>
            /// Toggle button obj90 opens or closes its teaching tip, guarded on that tip.
            /// </summary>
            private void UpdateTwoWay_90_IsChecked()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.UnsupportInstantTranslateInfoButtonTeachingTip is not null))
                {
                    this.dataRoot.UnsupportInstantTranslateInfoButtonTeachingTip.IsOpen = (global::System.Boolean)this.obj90.IsChecked.Value;
                }
            }
            /// <summary>
            /// Copies the range value of obj105 unchanged into TranscribeSegmentationSpeed.
            /// </summary>
            private void UpdateTwoWay_105_Value()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.TranscribeSegmentationSpeed = (global::System.Double)this.obj105.Value;
                }
            }
            /// <summary>
            /// Writes EnableSemanticSegmentation from the selection state of item obj107, so
            /// deselecting it stores false.
            /// </summary>
            private void UpdateTwoWay_107_IsSelected()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.EnableSemanticSegmentation = (global::System.Boolean)this.obj107.IsSelected;
                }
            }
            /// <summary>
            /// Toggle button obj126 opens or closes its teaching tip, guarded on that tip.
            /// </summary>
            private void UpdateTwoWay_126_IsChecked()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.SpeakerInfoButtonTeachingTip is not null))
                {
                    this.dataRoot.SpeakerInfoButtonTeachingTip.IsOpen = (global::System.Boolean)this.obj126.IsChecked.Value;
                }
            }
            /// <summary>
            /// Return half of the microphone tip loop: the button's checked state sets the tip's
            /// IsOpen, and Update_CannotAccessMicrophoneInfoButtonTeachingTip_IsOpen pushes it
            /// back.
            /// </summary>
            private void UpdateTwoWay_177_IsChecked()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.CannotAccessMicrophoneInfoButtonTeachingTip is not null))
                {
                    this.dataRoot.CannotAccessMicrophoneInfoButtonTeachingTip.IsOpen = (global::System.Boolean)this.obj177.IsChecked.Value;
                }
            }
            /// <summary>
            /// Stores the user's engine choice; SelectedIndex is -1 when nothing is selected, and
            /// that value is stored as is.
            /// </summary>
            private void UpdateTwoWay_199_SelectedIndex()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.SelectedSttEngineIndex = (global::System.Int32)this.obj199.SelectedIndex;
                }
            }
            /// <summary>
            /// Copies text box obj200's text into Title, closing the loop opened by
            /// Update_ViewModel_Title.
            /// </summary>
            private void UpdateTwoWay_200_Text()
            {
                if (this.initialized && (this.dataRoot is not null) && (this.dataRoot.ViewModel is not null))
                {
                    this.dataRoot.ViewModel.Title = (global::System.String)this.obj200.Text;
                }
            }
        }
    }
}

#pragma warning restore CS0108 // Hides inherited member.
#pragma warning restore CS0169 // The private field is never used.
#pragma warning restore CS0414 // The private field is assigned but its value is never used.
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member.
#pragma warning restore IDE0005 // Unused import.
#pragma warning restore IDE1006 // Naming rule violation
#pragma warning restore CA1416 // This platform validation warning is shown for scenarios that are not relevant to this project.
#pragma warning restore CS1998 // This async method lacks 'await' operators.
