/*
 * Copies values from a TranscriptRecordPageViewModel onto this page's controls, one setter per
 * bound property, filtered by a phase bitmask. Update_ViewModel is the entry point. It refreshes
 * the change listeners for the view model, then calls one Update_ViewModel_* method per property,
 * passing the property's current value. Each of those methods checks the phase again and hands the
 * value to a static TranscriptRecordPage.XamlBindingSetters method for a numbered target field
 * such as obj23. Localized strings come from the nested MyLanguageHelper object, which gets its
 * own listener refresh and fan-out method. Values are refreshed for phase bits 31, 30 or 0, and
 * commands only for bits 31 or 0.
 */
#pragma warning disable 1591

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage : 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class TranscriptRecordPage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPage_Bindings
        {
            /// <summary>
            /// Pushes every bound view model property to its targets for the given phase. The
            /// property-value groups use the mask with bits 31, 30 and 0. The command groups use
            /// only bits 31 and 0. The groups alternate, so the setters run in exactly the order
            /// listed here, and a maintainer adding a binding should use the mask that matches its
            /// kind. The method returns nothing, and its only effect is the setter calls made
            /// through the Update_ViewModel_* helpers below.
            /// </summary>
            private void Update_ViewModel(global::Pelbenor.ai.ViewModel.TranscriptRecordPageViewModel obj, int phase)
            {
                // Listener bookkeeping runs before the null check, so the tracked view model is
                // replaced even when the new value is null. Property-change subscriptions follow
                // the current object whether or not any values get pushed below.
                this.bindingsTracking.UpdateChildListeners_ViewModel(obj);
                // When the view model is null, no setter runs at all. The controls keep whatever
                // values they last received and are not reset to defaults.
                if(obj != null)
                {
                    // With C# int arithmetic, (1 << 31) is -2147483648, (1 << 30) is 1073741824
                    // and (1 << 0) is 1, so this mask is -1073741823. For example, phase 1 and
                    // phase 1073741824 both pass it, while phase 2 gives zero and skips the group.
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // Each helper receives the value already read from the view model and
                        // checks the phase again itself. Calling it directly with a narrower phase
                        // therefore still applies the same filter.
                        this.Update_ViewModel_StoppingTranscriber(obj.StoppingTranscriber, phase);
                        this.Update_ViewModel_NoteText(obj.NoteText, phase);
                        this.Update_ViewModel_CanFindNextSummaryText(obj.CanFindNextSummaryText, phase);
                        this.Update_ViewModel_CanFindPrevSummaryText(obj.CanFindPrevSummaryText, phase);
                        this.Update_ViewModel_CanReplaceSummary(obj.CanReplaceSummary, phase);
                    }
                    // This narrower mask, -2147483647, omits bit 30. For phase 1073741824 the AND
                    // is zero, so the command bindings keep their previous command objects while
                    // plain values in the neighbouring groups are refreshed.
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_NextSearchSummaryTextCommand(obj.NextSearchSummaryTextCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // The language helper is an object rather than a leaf value. Its helper
                        // refreshes listeners on it and fans its strings out to many controls, so
                        // one call here updates every localized label, tooltip and placeholder
                        // below.
                        this.Update_ViewModel_MyLanguageHelper(obj.MyLanguageHelper, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_PrevSearchSummaryTextCommand(obj.PrevSearchSummaryTextCommand, phase);
                        this.Update_ViewModel_ReplaceAllSummaryTextCommand(obj.ReplaceAllSummaryTextCommand, phase);
                        this.Update_ViewModel_ReplaceSummaryTextCommand(obj.ReplaceSummaryTextCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_SummaryReplaceText(obj.SummaryReplaceText, phase);
                        this.Update_ViewModel_SummarySearchText(obj.SummarySearchText, phase);
                        this.Update_ViewModel_IsSummarySearchBarVisible(obj.IsSummarySearchBarVisible, phase);
                        this.Update_ViewModel_SummaryText(obj.SummaryText, phase);
                        // MyAppSettings is passed along like any other property. Whatever its
                        // helper does with the object happens at this point in the sequence, after
                        // the summary search values and before the markdown and editing flags.
                        this.Update_ViewModel_MyAppSettings(obj.MyAppSettings, phase);
                        this.Update_ViewModel_IsMarkdownViewerVisible(obj.IsMarkdownViewerVisible, phase);
                        this.Update_ViewModel_IsSummaryEditing(obj.IsSummaryEditing, phase);
                        this.Update_ViewModel_VisualizedImage(obj.VisualizedImage, phase);
                        this.Update_ViewModel_IsVisualizedImageVisible(obj.IsVisualizedImageVisible, phase);
                        this.Update_ViewModel_IsVisualizing(obj.IsVisualizing, phase);
                        this.Update_ViewModel_VisualizeProgress(obj.VisualizeProgress, phase);
                        this.Update_ViewModel_VisualizeProgressPercent(obj.VisualizeProgressPercent, phase);
                        this.Update_ViewModel_VisualizeGeneratingTitle(obj.VisualizeGeneratingTitle, phase);
                        this.Update_ViewModel_IsSummaryEditPlaceholderVisible(obj.IsSummaryEditPlaceholderVisible, phase);
                        this.Update_ViewModel_CanFindNextText(obj.CanFindNextText, phase);
                        this.Update_ViewModel_CanFindPrevText(obj.CanFindPrevText, phase);
                        this.Update_ViewModel_CanReplace(obj.CanReplace, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_NextSearchResultTextButtonCommand(obj.NextSearchResultTextButtonCommand, phase);
                        this.Update_ViewModel_PrevSearchResultTextButtonCommand(obj.PrevSearchResultTextButtonCommand, phase);
                        this.Update_ViewModel_ReplaceAllTextButtonCommand(obj.ReplaceAllTextButtonCommand, phase);
                        this.Update_ViewModel_ReplaceTextButtonCommand(obj.ReplaceTextButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // Transcript-side search and replace values are pushed after the
                        // transcript-side commands. This mirrors the summary-side sequence used
                        // earlier in the method.
                        this.Update_ViewModel_ReplaceText(obj.ReplaceText, phase);
                        this.Update_ViewModel_SearchText(obj.SearchText, phase);
                        this.Update_ViewModel_IsShowSearchOption(obj.IsShowSearchOption, phase);
                        this.Update_ViewModel_IsLoadingLocalEngine(obj.IsLoadingLocalEngine, phase);
                        this.Update_ViewModel_IsSttDisconnectedUnexpectedly(obj.IsSttDisconnectedUnexpectedly, phase);
                        this.Update_ViewModel_IsVolumeNotEnough(obj.IsVolumeNotEnough, phase);
                        // Unlike its neighbours, this call gets only the phase and no property
                        // value. It is placed after the IsSttDisconnectedUnexpectedly and
                        // IsVolumeNotEnough updates, so if its result depends on those properties,
                        // they have already been pushed by the time it runs.
                        this.Update_ViewModel_M_RecordingIssueHintVisibility_2706375821(phase);
                        this.Update_ViewModel_Transcript(obj.Transcript, phase);
                        this.Update_ViewModel_IsRecoveringAudio(obj.IsRecoveringAudio, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        // Playback commands sit in their own narrow-mask groups between the
                        // IsPlaying and position values. A bit-30-only pass skips the Play and
                        // Stop commands here.
                        this.Update_ViewModel_PlayButtonCommand(obj.PlayButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_IsPlaying(obj.IsPlaying, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_StopButtonCommand(obj.StopButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // Player position, rate index and time texts are refreshed together on any
                        // value pass, so a single phase-1 pass brings the whole playback display
                        // up to date.
                        this.Update_ViewModel_PlayerPositionPercentage(obj.PlayerPositionPercentage, phase);
                        this.Update_ViewModel_SelectedPlayerRateIndex(obj.SelectedPlayerRateIndex, phase);
                        this.Update_ViewModel_PlayerRemainTime(obj.PlayerRemainTime, phase);
                        this.Update_ViewModel_PlayerCurrentTime(obj.PlayerCurrentTime, phase);
                        this.Update_ViewModel_IsImportFile(obj.IsImportFile, phase);
                        this.Update_ViewModel_CanUseCloudTranslation(obj.CanUseCloudTranslation, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_ShowSubtitlesWindowCommand(obj.ShowSubtitlesWindowCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_IsOpenCaptionMode(obj.IsOpenCaptionMode, phase);
                        this.Update_ViewModel_CanUseFloatingWindow(obj.CanUseFloatingWindow, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_OpenChannelQrCodeWindowCommand(obj.OpenChannelQrCodeWindowCommand, phase);
                        this.Update_ViewModel_OpenChannelSettingsWindowCommand(obj.OpenChannelSettingsWindowCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // These cloud translation capability flags are value bindings. They follow
                        // the wide mask even though they sit next to the command groups for
                        // channel actions.
                        this.Update_ViewModel_CanUseCloudTranslationRealtimeInterpretation(obj.CanUseCloudTranslationRealtimeInterpretation, phase);
                        this.Update_ViewModel_HasCloudTranslationTTS(obj.HasCloudTranslationTTS, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_CopyChannelCodeCommand(obj.CopyChannelCodeCommand, phase);
                        this.Update_ViewModel_CopyChannelUrlCommand(obj.CopyChannelUrlCommand, phase);
                        this.Update_ViewModel_GoToChannelPageCommand(obj.GoToChannelPageCommand, phase);
                        this.Update_ViewModel_ClearHistoryCommand(obj.ClearHistoryCommand, phase);
                        this.Update_ViewModel_StopCloudTranslationCommand(obj.StopCloudTranslationCommand, phase);
                        this.Update_ViewModel_DownloadQrCodeJpgCommand(obj.DownloadQrCodeJpgCommand, phase);
                        this.Update_ViewModel_DownloadQrCodePdfCommand(obj.DownloadQrCodePdfCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_EnableCloudTranslationTts(obj.EnableCloudTranslationTts, phase);
                        this.Update_ViewModel_EnableRealtimeCloudTranslation(obj.EnableRealtimeCloudTranslation, phase);
                        this.Update_ViewModel_IsUnsupportedCloudInstantTranslation(obj.IsUnsupportedCloudInstantTranslation, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_StopTranscriberCommand(obj.StopTranscriberCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_TranscribingFileProgress(obj.TranscribingFileProgress, phase);
                        this.Update_ViewModel_TranscribingTimerText(obj.TranscribingTimerText, phase);
                        // MyRuntimeSettings is refreshed immediately before the signal-quality
                        // values it is grouped with, on the same wide mask.
                        this.Update_ViewModel_MyRuntimeSettings(obj.MyRuntimeSettings, phase);
                        this.Update_ViewModel_SnrQualityLevel(obj.SnrQualityLevel, phase);
                        // Three calls share the same numeric suffix, receive only the phase and
                        // come right after SnrQualityLevel is pushed. The bar brushes are
                        // refreshed in the same pass as the level they appear alongside.
                        this.Update_ViewModel_M_QualityBar1Brush_2346327529(phase);
                        this.Update_ViewModel_M_QualityBar2Brush_2346327529(phase);
                        this.Update_ViewModel_M_QualityBar3Brush_2346327529(phase);
                        this.Update_ViewModel_AvgDbfs(obj.AvgDbfs, phase);
                        // Called right after AvgDbfs, with only the phase, so the margin update
                        // runs after the decibel value in every value pass.
                        this.Update_ViewModel_M_AvgDbfsToTriangleMargin_290078918(phase);
                        this.Update_ViewModel_VolumeQualityLevel(obj.VolumeQualityLevel, phase);
                        // These two calls share a suffix and follow the VolumeQualityLevel update.
                        // The triangle brush and the level visibility are refreshed together with
                        // that level.
                        this.Update_ViewModel_M_QualityTriangleBrush_1404720470(phase);
                        this.Update_ViewModel_M_QualityLevelVisibility_1404720470(phase);
                        this.Update_ViewModel_VolumeMeter(obj.VolumeMeter, phase);
                        // IsTranscribePaused is updated before the pause and resume commands in
                        // the next group. On a bit-30-only pass, only this flag changes while both
                        // commands keep their current objects.
                        this.Update_ViewModel_IsTranscribePaused(obj.IsTranscribePaused, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_PauseTranscriberCommand(obj.PauseTranscriberCommand, phase);
                        this.Update_ViewModel_ResumeTranscriberCommand(obj.ResumeTranscriberCommand, phase);
                        this.Update_ViewModel_TranscriptSettingsButtonCommand(obj.TranscriptSettingsButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // These share their suffix with the hint-visibility call made earlier in
                        // the method. Title and message are refreshed here, in a later value
                        // group, and take only the phase like the visibility call.
                        this.Update_ViewModel_M_RecordingIssueHintTitle_2706375821(phase);
                        this.Update_ViewModel_M_RecordingIssueHintMessage_2706375821(phase);
                        this.Update_ViewModel_SelectedSentence(obj.SelectedSentence, phase);
                        this.Update_ViewModel_IsUserScrolling(obj.IsUserScrolling, phase);
                        this.Update_ViewModel_CanUseVisualSummary(obj.CanUseVisualSummary, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_ToggleShowSummarySearchOptionCommand(obj.ToggleShowSummarySearchOptionCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_IsShowSummarySearchOption(obj.IsShowSummarySearchOption, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_CancelSummaryEditCommand(obj.CancelSummaryEditCommand, phase);
                        this.Update_ViewModel_SaveSummaryEditCommand(obj.SaveSummaryEditCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_HasSummaryPendingChanges(obj.HasSummaryPendingChanges, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_CopyAllSummaryTextToNoteButtonCommand(obj.CopyAllSummaryTextToNoteButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_IsCopySummaryTextVisible(obj.IsCopySummaryTextVisible, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_StartSummaryEditCommand(obj.StartSummaryEditCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        // This is the largest block of summary and visualization flags. All of
                        // them use the wide mask, so they refresh on phase 1, on bit 31 or on bit
                        // 30 alone.
                        this.Update_ViewModel_IsSummaryOperationActive(obj.IsSummaryOperationActive, phase);
                        this.Update_ViewModel_IsEditSummaryVisible(obj.IsEditSummaryVisible, phase);
                        this.Update_ViewModel_IsVisualizeSectionVisible(obj.IsVisualizeSectionVisible, phase);
                        this.Update_ViewModel_IsVisualSummaryBetaVisible(obj.IsVisualSummaryBetaVisible, phase);
                        this.Update_ViewModel_IsVisualizeButtonEnabled(obj.IsVisualizeButtonEnabled, phase);
                        this.Update_ViewModel_IsDownloadButtonVisible(obj.IsDownloadButtonVisible, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_DownloadVisualizedImageCommand(obj.DownloadVisualizedImageCommand, phase);
                        this.Update_ViewModel_CopyVisualizedImageCommand(obj.CopyVisualizedImageCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_VisualizeButtonLabel(obj.VisualizeButtonLabel, phase);
                        this.Update_ViewModel_IsSummarizing(obj.IsSummarizing, phase);
                        this.Update_ViewModel_SelectedSummaryTemplateItem(obj.SelectedSummaryTemplateItem, phase);
                        this.Update_ViewModel_SelectedSummaryTranslateLanguageInfo(obj.SelectedSummaryTranslateLanguageInfo, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_ToggleShowSearchOptionButtonCommand(obj.ToggleShowSearchOptionButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_IsShowTranslateProgress(obj.IsShowTranslateProgress, phase);
                        // Gets only the phase and follows the IsShowTranslateProgress update. The
                        // button's enabled state is recomputed after the progress flag is pushed
                        // in the same pass.
                        this.Update_ViewModel_M_ShouldEnableTranslationLanguageButton_751853951(phase);
                        this.Update_ViewModel_CanUseRTI(obj.CanUseRTI, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_RTIButtonCommand(obj.RTIButtonCommand, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_ViewModel_IsEnableRTI(obj.IsEnableRTI, phase);
                        this.Update_ViewModel_SelectedTranslateLanguageInfo(obj.SelectedTranslateLanguageInfo, phase);
                        this.Update_ViewModel_SpeechRate(obj.SpeechRate, phase);
                        this.Update_ViewModel_TranslatingProgress(obj.TranslatingProgress, phase);
                        this.Update_ViewModel_TranslatingProgressText(obj.TranslatingProgressText, phase);
                        // TitleText and AudioTotalTime close the sequence. Nothing after them
                        // depends on order within this method.
                        this.Update_ViewModel_TitleText(obj.TitleText, phase);
                        this.Update_ViewModel_AudioTotalTime(obj.AudioTotalTime, phase);
                    }
                }
            }
            /// <summary>
            /// Turns the boolean into a Visibility for obj20. It goes through the page's converter
            /// lookup rather than a direct setter on the bool.
            /// </summary>
            private void Update_ViewModel_StoppingTranscriber(bool obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    // The converter is looked up by the key "BoolToVisibilityConverter" on each
                    // call, and no parameter or language is given. Its result is unboxed to
                    // Visibility, so a converter returning any other type makes this line throw
                    // InvalidCastException.
                    TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj20, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert((object)obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, (global::System.String)null));
                }
            }
            /// <summary>
            /// Feeds the note text into the TextBox held in obj22. A null string is passed through
            /// unchanged to the setter.
            /// </summary>
            private void Update_ViewModel_NoteText(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(this.obj22, (string)obj, null);
                }
            }
            /// <summary>
            /// The three summary Can* flags all target obj23, the same search and replace bar that
            /// receives the summary commands and texts below.
            /// </summary>
            private void Update_ViewModel_CanFindNextSummaryText(bool obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_CanFindNext(this.obj23, (bool)obj);
                }
            }
            /// <summary>
            /// Sets the previous-match availability on obj23 only. The other search bar, obj34,
            /// gets no Can* values in this code.
            /// </summary>
            private void Update_ViewModel_CanFindPrevSummaryText(bool obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_CanFindPrev(this.obj23, (bool)obj);
                }
            }
            /// <summary>
            /// The boolean is handed straight to obj23's CanReplace setter. The cast is an identity
            /// cast on a value that is already bool.
            /// </summary>
            private void Update_ViewModel_CanReplaceSummary(bool obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_CanReplace(this.obj23, (bool)obj);
                }
            }
            /// <summary>
            /// Uses the narrow mask, so a bit-30-only phase leaves obj23's current next-match
            /// command in place. The third setter argument is passed as null.
            /// </summary>
            private void Update_ViewModel_NextSearchSummaryTextCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_NextCommand(this.obj23, (global::CommunityToolkit.Mvvm.Input.IRelayCommand)obj, null);
                }
            }
            /// <summary>
            /// Refreshes the localized strings. Listeners are moved to the new helper first, and
            /// then each string property is read and routed to its targets.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper(global::Pelbenor.ai.Languages.LanguageHelper obj, int phase)
            {
                // This runs even when the helper is null, so change tracking stops watching the
                // old helper before any values are skipped.
                this.bindingsTracking.UpdateChildListeners_ViewModel_MyLanguageHelper(obj);
                // Both conditions are checked together. A null helper or a phase without bits 31,
                // 30 or 0 skips every string below, and the controls keep their previous text.
                if(obj != null && (phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    // Each string property is read once here and passed down. A single value such
                    // as Next_match_ can then reach several controls without a second read from
                    // the helper.
                    this.Update_ViewModel_MyLanguageHelper_Next_match_(obj.Next_match_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Previous_match_(obj.Previous_match_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Replace_all_(obj.Replace_all_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Replace_(obj.Replace_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Search_(obj.Search_, phase);
                    // This and the next two strings come right after the search strings. Each call
                    // reads its property from the helper once and passes the text to a helper of
                    // the same name, like every other string here.
                    this.Update_ViewModel_MyLanguageHelper_After_the_transcription_is_completed__as_long_as_the_content_is_(obj.After_the_transcription_is_completed__as_long_as_the_content_is_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Creating_a_visual_card_based_on_the_summary__Please_wait_(obj.Creating_a_visual_card_based_on_the_summary__Please_wait_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Processing___(obj.Processing___, phase);
                    this.Update_ViewModel_MyLanguageHelper_Play_(obj.Play_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Stop_(obj.Stop_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Toggle_Floating_Subtitle_Window_(obj.Toggle_Floating_Subtitle_Window_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Clear_History_(obj.Clear_History_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Pin_(obj.Pin_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Unpin_(obj.Unpin_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Window_Appearance_(obj.Window_Appearance_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Voice_Indicator_(obj.Voice_Indicator_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Background_Color_(obj.Background_Color_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Background_Transparency_(obj.Background_Transparency_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Text_Style_(obj.Text_Style_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Translation_Text_Color_(obj.Translation_Text_Color_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Original_Text_Color_(obj.Original_Text_Color_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Size_(obj.Size_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Content_Settings_(obj.Content_Settings_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Subtitle_spacing_(obj.Subtitle_spacing_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Standard_(obj.Standard_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Increased_(obj.Increased_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Active_Subtitle_Line_Limit_(obj.Active_Subtitle_Line_Limit_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Unlimited_(obj.Unlimited_, phase);
                    this.Update_ViewModel_MyLanguageHelper_One_Line_(obj.One_Line_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Two_Lines_(obj.Two_Lines_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Three_Lines_(obj.Three_Lines_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Four_Lines_(obj.Four_Lines_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Five_Lines_(obj.Five_Lines_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Bilingual_Mode_Layout_(obj.Bilingual_Mode_Layout_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Display_Content_(obj.Display_Content_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Original_(obj.Original_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Translation_(obj.Translation_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Original___Translation_(obj.Original___Translation_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Live_Event_Translation_(obj.Live_Event_Translation_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Copied_successfully_(obj.Copied_successfully_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Open_Join_Window_(obj.Open_Join_Window_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Channel_Settings_(obj.Channel_Settings_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Translation_Mode_(obj.Translation_Mode_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Voice_playback_for_viewers_(obj.Voice_playback_for_viewers_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Copy_Code_(obj.Copy_Code_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Copy_Link_(obj.Copy_Link_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Download_QR_Code_(obj.Download_QR_Code_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Open_Translation_Page_(obj.Open_Translation_Page_, phase);
                    // Pause_, Resume_ and Transcription_Settings_ are pushed in the same pass as
                    // the other strings, while the matching commands are set from Update_ViewModel
                    // in separate narrow-mask groups.
                    this.Update_ViewModel_MyLanguageHelper_Pause_(obj.Pause_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Resume_(obj.Resume_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Transcription_Settings_(obj.Transcription_Settings_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Copy_(obj.Copy_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Cancel_(obj.Cancel_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Save_(obj.Save_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Copy_Content_to_Notes_(obj.Copy_Content_to_Notes_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Edit_(obj.Edit_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Visualize_(obj.Visualize_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Regenerate_(obj.Regenerate_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Download_(obj.Download_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Template_(obj.Template_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Summary_Template__Choosing_the_appropriate_template_enhances_the_(obj.Summary_Template__Choosing_the_appropriate_template_enhances_the_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Translate_(obj.Translate_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Intelligent_Assistant_(obj.Intelligent_Assistant_, phase);
                    this.Update_ViewModel_MyLanguageHelper_The_selected_translation_language_does_not_support_voice_playbac_(obj.The_selected_translation_language_does_not_support_voice_playbac_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Play_Translation_(obj.Play_Translation_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Audio_Output_Device_(obj.Audio_Output_Device_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Speech_Rate_(obj.Speech_Rate_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Playback_Language_(obj.Playback_Language_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Playback_Mode_(obj.Playback_Mode_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Pause_Voice_Recognition_When_Playing_(obj.Pause_Voice_Recognition_When_Playing_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Fast__Streaming_(obj.Fast__Streaming_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Normal_(obj.Normal_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Fast_(obj.Fast_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Very_Fast_(obj.Very_Fast_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Transcript_(obj.Transcript_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Summary_(obj.Summary_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Notes_(obj.Notes_, phase);
                    this.Update_ViewModel_MyLanguageHelper_Title_(obj.Title_, phase);
                }
            }
            /// <summary>
            /// Sends one localized string to two search bars. The same tooltip text goes to obj23
            /// and obj34, so both bars always show the same wording.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Next_match_(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_NextTooltip(this.obj23, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_NextTooltip(this.obj34, (string)obj, null);
                }
            }
            /// <summary>
            /// The previous-match command is set on obj23 only, under the narrow mask.
            /// </summary>
            private void Update_ViewModel_PrevSearchSummaryTextCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_PrevCommand(this.obj23, (global::CommunityToolkit.Mvvm.Input.IRelayCommand)obj, null);
                }
            }
            /// <summary>
            /// The previous-match tooltip goes to both bars in the same order as the next-match
            /// tooltip, obj23 first and then obj34.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Previous_match_(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_PrevTooltip(this.obj23, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_PrevTooltip(this.obj34, (string)obj, null);
                }
            }
            /// <summary>
            /// The replace-all button label goes to obj23 and obj34. Both bars share one localized
            /// string.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Replace_all_(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceAllButtonText(this.obj23, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceAllButtonText(this.obj34, (string)obj, null);
                }
            }
            /// <summary>
            /// The replace-all command targets only obj23. Like every command setter here, it is
            /// skipped for a phase that carries only bit 30.
            /// </summary>
            private void Update_ViewModel_ReplaceAllSummaryTextCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceAllCommand(this.obj23, (global::CommunityToolkit.Mvvm.Input.IRelayCommand)obj, null);
                }
            }
            /// <summary>
            /// One string feeds four properties: the replace button text and the replace
            /// placeholder, each on both obj23 and obj34. Changing Replace_ in the helper changes
            /// all four at once.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Replace_(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceButtonText(this.obj23, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplacePlaceholderText(this.obj23, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceButtonText(this.obj34, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplacePlaceholderText(this.obj34, (string)obj, null);
                }
            }
            /// <summary>
            /// The single-replace command goes only to obj23, paired with the summary-side Can*
            /// flags set above.
            /// </summary>
            private void Update_ViewModel_ReplaceSummaryTextCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceCommand(this.obj23, (global::CommunityToolkit.Mvvm.Input.IRelayCommand)obj, null);
                }
            }
            /// <summary>
            /// The replacement text typed for the summary is pushed into obj23's ReplaceText. It is
            /// a value binding, so it uses the wide mask.
            /// </summary>
            private void Update_ViewModel_SummaryReplaceText(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceText(this.obj23, (string)obj, null);
                }
            }
            /// <summary>
            /// The search label serves four targets. It is the search placeholder on both bars and
            /// a ToolTipService tooltip on obj194 and obj220.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Search_(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_SearchPlaceholderText(this.obj23, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_SearchPlaceholderText(this.obj34, (string)obj, null);
                    // The ToolTipService attached-property setter is used here instead of a
                    // SearchReplaceBarUserControl setter, so obj194 and obj220 receive the text as
                    // their tooltip.
                    TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj194, (string)obj, null);
                    TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(this.obj220, (string)obj, null);
                }
            }
            /// <summary>
            /// The current summary search term is pushed into obj23's SearchText on any value pass,
            /// including bit-30-only passes.
            /// </summary>
            private void Update_ViewModel_SummarySearchText(string obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_SearchText(this.obj23, (string)obj, null);
                }
            }
        }
    }
}

#pragma warning restore 1591
