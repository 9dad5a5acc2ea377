/*
 * Pushes view-model values into the controls of the transcript record page. Each Update_ method
 * takes one new value and a phase mask, and writes the value through a XamlBindingSetters setter
 * to one or more numbered element fields when the mask shares a bit with the method's test. Bool
 * flags mostly become Visibility through converters looked up by key. Composite sources such as
 * MyAppSettings, Transcript, EnableFloatingWindowButton and SharedSubtitlesPageViewModel first
 * refresh their bindingsTracking listeners, then fan out to per-property Update_ methods. Results
 * that come from a function instead of one property are not written here; their Update_M_ and
 * recording-hint methods only queue an Invoke_ delegate in PendingFunctionBindings under a fixed
 * string key.
 */
#pragma warning disable CS0169, CS0649 // Suppress CS0169 and CS0649 warnings in the generated code
using AK.Toolkit.WinUI3.NumberBoxEx;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using CommunityToolkit.WinUI.Collections;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;
using DevWinUI.Converters;
using DevWinUI.Extensions;
using Dormetro.AzureTranslation.V3;
using Dormetro.Suncake;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using NAudio.Wave;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text.Json;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Constants;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Repositories;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.Utilities;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Converters;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.Messages;
using Pelbenor.ai.UI.Translation;
using Pelbenor.ai.UI.UserControls;
using Pelbenor.ai.UI.ViewModels;
using Pelbenor.Analytics.Messages;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Globalization.NumberFormatting;
using Windows.Graphics;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.System;
using WinRT;

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// Page for showing a transcript record.
    /// </summary>
    public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage,
        ITranscriptRecordPageViewModelDelegate,
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// TranscriptRecordPage_obj1_Bindings
        /// </summary>
        private partial class TranscriptRecordPage_obj1_Bindings:
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ITranscriptRecordPage_Bindings
        {
            private void Update_ViewModel_IsSummarySearchBarVisible(global::System.Boolean obj, int phase)
            {
                // The test passes when phase has bit 31, bit 30 or bit 0 set. For example, phase
                // 1<<30 gives a nonzero AND and writes the value, while phase 1<<1 gives zero and
                // leaves obj23 as it was. Every data update in this class uses this three-bit
                // mask; command updates and PctFormatter use a two-bit one.
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    // The converter is looked up by its resource key on every call, and its object
                    // result is unboxed to Visibility. A converter that returned anything other
                    // than a boxed Visibility would make this cast throw InvalidCastException.
                    // Parameter and language are passed as null, so the converter sees only the
                    // bool and the target type.
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj23, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// obj24 gets its main text here, its placeholder, font size and visibility from three
            /// other Update_ methods. Each of the four properties is therefore refreshed on its own
            /// when only its source changes.
            /// </summary>
            private void Update_ViewModel_SummaryText(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_MarkdownViewerUserControl_MainText(obj24, obj, null);
                }
            }
            /// <summary>
            /// One string is written to two controls. It becomes the placeholder of the markdown
            /// viewer obj24 and the text of obj33, whose visibility is driven separately by
            /// IsSummaryEditPlaceholderVisible.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_After_the_transcription_is_completed__as_long_as_the_content_is_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_MarkdownViewerUserControl_PlaceholderText(obj24, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj33, obj, null);
                }
            }
            /// <summary>
            /// The listeners are re-attached before any child value is read, so a replaced settings
            /// object starts raising change notifications for its own ContentFontSize. When obj is
            /// null the listeners are still updated, but no font size is pushed and the three
            /// targets keep their last size.
            /// </summary>
            private void Update_ViewModel_MyAppSettings(global::Pelbenor.ai.Core.Settings.AppSettings obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_MyAppSettings(obj);
                if ((obj) is not null && (phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.Update_ViewModel_MyAppSettings_ContentFontSize(obj.ContentFontSize, phase);
                }
            }
            /// <summary>
            /// A single font size fans out to three different property types. For example, 16.0
            /// becomes TextFontSize on obj24, Control.FontSize on obj32 and TextBlock.FontSize on
            /// obj33, so the summary viewer, obj32 and the placeholder always change size together.
            /// </summary>
            private void Update_ViewModel_MyAppSettings_ContentFontSize(global::System.Double obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_MarkdownViewerUserControl_TextFontSize(obj24, obj);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_FontSize(obj32, obj);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_FontSize(obj33, obj);
                }
            }
            /// <summary>
            /// Only obj24's visibility depends on IsMarkdownViewerVisible. Its text content is
            /// bound separately, so hiding it does not clear SummaryText.
            /// </summary>
            private void Update_ViewModel_IsMarkdownViewerVisible(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj24, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// The same bool goes through two converter keys. obj25 and obj193 use
            /// BoolToVisibilityConverter, while obj189, obj190 and obj192 use
            /// BoolToCollapsedConverter. Editing a key here changes which group of elements appears
            /// while the summary is being edited.
            /// </summary>
            private void Update_ViewModel_IsSummaryEditing(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj25, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj189, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj190, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj192, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj193, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// The BitmapImage is passed straight to Image.Source of obj26 without conversion.
            /// Whether obj26 is shown is decided independently by IsVisualizedImageVisible.
            /// </summary>
            private void Update_ViewModel_VisualizedImage(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Image_Source(obj26, obj, null);
                }
            }
            private void Update_ViewModel_IsVisualizedImageVisible(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj26, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// IsVisualizing drives only obj27's visibility. The progress value, the percent text
            /// and the titles below are updated by their own methods even while obj27 is hidden.
            /// </summary>
            private void Update_ViewModel_IsVisualizing(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj27, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// The raw double is written to RangeBase.Value of obj28 without scaling, so its range
            /// has to match the numbers the view model produces.
            /// </summary>
            private void Update_ViewModel_VisualizeProgress(global::System.Double obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_RangeBase_Value(obj28, obj);
                }
            }
            /// <summary>
            /// The int is turned into text with ToString. For example, 42 becomes "42". Progress
            /// and percent come from two separate properties, so the bar and the number can
            /// disagree if only one of them is raised.
            /// </summary>
            private void Update_ViewModel_VisualizeProgressPercent(global::System.Int32 obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj29, obj.ToString(), null);
                }
            }
            /// <summary>
            /// VisualizeGeneratingTitle and the fixed waiting string below fill two separate
            /// TextBlocks, obj30 and obj31.
            /// </summary>
            private void Update_ViewModel_VisualizeGeneratingTitle(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj30, obj, null);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Creating_a_visual_card_based_on_the_summary__Please_wait_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj31, obj, null);
                }
            }
            /// <summary>
            /// Only the visibility of obj33 is controlled here. Its text comes from the placeholder
            /// string, and its font size comes from ContentFontSize.
            /// </summary>
            private void Update_ViewModel_IsSummaryEditPlaceholderVisible(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj33, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// CanFindNext, CanFindPrev and CanReplace are three independent flags on the search
            /// bar obj34. Each one is rewritten only when its own view-model property is reported.
            /// </summary>
            private void Update_ViewModel_CanFindNextText(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_CanFindNext(obj34, obj);
                }
            }
            private void Update_ViewModel_CanFindPrevText(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_CanFindPrev(obj34, obj);
                }
            }
            private void Update_ViewModel_CanReplace(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_CanReplace(obj34, obj);
                }
            }
            /// <summary>
            /// Command updates test bits 31 and 0 but not bit 30. For example, phase 1&lt;&lt;30
            /// gives (1&lt;&lt;30) &amp; ((1&lt;&lt;31)|1) = 0, so the command on obj34 is not
            /// rewritten, while phase 1 sets it. The same two-bit test is used by every command
            /// update below.
            /// </summary>
            private void Update_ViewModel_NextSearchResultTextButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_NextCommand(obj34, obj, null);
                }
            }
            private void Update_ViewModel_PrevSearchResultTextButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_PrevCommand(obj34, obj, null);
                }
            }
            private void Update_ViewModel_ReplaceAllTextButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceAllCommand(obj34, obj, null);
                }
            }
            private void Update_ViewModel_ReplaceTextButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceCommand(obj34, obj, null);
                }
            }
            /// <summary>
            /// ReplaceText and SearchText are pushed one way into obj34 by these methods. Any write
            /// back from the control is not handled in this method.
            /// </summary>
            private void Update_ViewModel_ReplaceText(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_ReplaceText(obj34, obj, null);
                }
            }
            private void Update_ViewModel_SearchText(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Lanneno_UI_UserControls_SearchReplaceBarUserControl_SearchText(obj34, obj, null);
                }
            }
            /// <summary>
            /// The bool is mapped directly, with true becoming Visible and false becoming
            /// Collapsed, and no converter lookup. Both blocks use the same mask, so the visibility
            /// of obj34 is always set before the checked state of obj220.
            /// </summary>
            private void Update_ViewModel_IsShowSearchOption(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.Update_ViewModel_IsShowSearchOption_Cast_IsShowSearchOption_To_Visibility(obj ? (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Visibility.Visible : (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    // ToggleButton.IsChecked takes a nullable bool, so the value is widened. This
                    // binding never produces the indeterminate null state.
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj220, (System.Nullable<global::System.Boolean>)obj, null);
                }
            }
            /// <summary>
            /// The incoming value is already a Visibility, so the cast changes nothing. The method
            /// exists only to apply the mapped value to obj34.
            /// </summary>
            private void Update_ViewModel_IsShowSearchOption_Cast_IsShowSearchOption_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj34, (global::Microsoft.UI.Xaml.Visibility)obj);
                }
            }
            /// <summary>
            /// One flag drives two controls. Its mapped Visibility shows or hides obj35, and the
            /// raw bool starts or stops the ProgressRing obj162.
            /// </summary>
            private void Update_ViewModel_IsLoadingLocalEngine(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.Update_ViewModel_IsLoadingLocalEngine_Cast_IsLoadingLocalEngine_To_Visibility(obj ? (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Visibility.Visible : (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
                }
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ProgressRing_IsActive(obj162, obj);
                }
            }
            private void Update_ViewModel_IsLoadingLocalEngine_Cast_IsLoadingLocalEngine_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj35, (global::Microsoft.UI.Xaml.Visibility)obj);
                }
            }
            /// <summary>
            /// This flag and IsVolumeNotEnough queue the same three recording-hint recomputations,
            /// passing only phase. A change in either flag therefore refreshes the hint's
            /// visibility, title and message together.
            /// </summary>
            private void Update_ViewModel_IsSttDisconnectedUnexpectedly(global::System.Boolean obj, int phase)
            {
                this.Update_ViewModel_M_RecordingIssueHintVisibility_2706375821(phase);
                this.Update_ViewModel_M_RecordingIssueHintTitle_2706375821(phase);
                this.Update_ViewModel_M_RecordingIssueHintMessage_2706375821(phase);
            }
            private void Update_ViewModel_IsVolumeNotEnough(global::System.Boolean obj, int phase)
            {
                this.Update_ViewModel_M_RecordingIssueHintVisibility_2706375821(phase);
                this.Update_ViewModel_M_RecordingIssueHintTitle_2706375821(phase);
                this.Update_ViewModel_M_RecordingIssueHintMessage_2706375821(phase);
            }
            /// <summary>
            /// The hint is not computed here. A delegate to its Invoke_ method is stored under a
            /// fixed key in PendingFunctionBindings, and running it is left to whatever consumes
            /// that store. Two changes queued under the same key share that key's slot.
            /// </summary>
            private void Update_ViewModel_M_RecordingIssueHintVisibility_2706375821(int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.PendingFunctionBindings["ViewModel_M_RecordingIssueHintVisibility_2706375821"]=new global::Pelbenor.ai.UI.TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings.InvokeFunctionDelegate(this.Invoke_ViewModel_M_RecordingIssueHintVisibility_2706375821);
                }
            }
            /// <summary>
            /// The listeners for Transcript are refreshed first, so property changes on a newly
            /// assigned transcript are observed. A null transcript refreshes the listeners but
            /// skips IsTranscribing, DetailData and CreatedAt, and their targets keep their
            /// previous values.
            /// </summary>
            private void Update_ViewModel_Transcript(global::Pelbenor.ai.Core.Models.Transcript obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_ViewModel_Transcript(obj);
                if ((obj) is not null && (phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.Update_ViewModel_Transcript_IsTranscribing(obj.IsTranscribing, phase);
                    this.Update_ViewModel_Transcript_DetailData(obj.DetailData, phase);
                    this.Update_ViewModel_Transcript_CreatedAt(obj.CreatedAt, phase);
                }
            }
            /// <summary>
            /// The two function bindings are queued outside the phase test, so they are reached for
            /// every phase passed in. M_Rti_Visibility is also queued from IsImportFile, because
            /// its result depends on both values.
            /// </summary>
            private void Update_ViewModel_Transcript_IsTranscribing(global::System.Boolean obj, int phase)
            {
                this.Update_M_SetSentencesViewSelectionMode_220417716(phase);
                this.Update_M_Rti_Visibility_1448686267(phase);
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    // During transcription the bool is split across two converter keys. obj37 and
                    // obj166 go through BoolToVisibilityConverter, and obj38, obj165 and obj219 go
                    // through BoolToCollapsedConverter.
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj37, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj38, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj165, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj166, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj219, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// One flag sets the visibility of obj39 and obj40 through different converter keys,
            /// and also activates the ProgressRing obj41. The ring's IsActive follows the raw bool,
            /// not a converted value.
            /// </summary>
            private void Update_ViewModel_IsRecoveringAudio(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj39, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj40, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ProgressRing_IsActive(obj41, obj);
                }
            }
            /// <summary>
            /// The same string is used in two places, as the text of obj42 and of obj129.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Processing___(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj42, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj129, obj, null);
                }
            }
            /// <summary>
            /// PlayButtonCommand goes to obj43, and StopButtonCommand goes to obj44. Their
            /// visibility is set together in Update_ViewModel_IsPlaying.
            /// </summary>
            private void Update_ViewModel_PlayButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj43, obj, null);
                }
            }
            /// <summary>
            /// The play string is used only as the tooltip of obj43.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Play_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj43, obj, null);
                }
            }
            /// <summary>
            /// Play and stop take turns through the converter keys. obj43 gets
            /// BoolToCollapsedConverter and obj44 gets BoolToVisibilityConverter from the same
            /// IsPlaying value. Swapping either key would change which button is visible while
            /// audio plays.
            /// </summary>
            private void Update_ViewModel_IsPlaying(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj43, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj44, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            private void Update_ViewModel_StopButtonCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj44, obj, null);
                }
            }
            /// <summary>
            /// One stop string feeds three targets: the tooltip of obj44, the text of the menu item
            /// obj119, and the tooltip of obj126.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Stop_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj44, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj119, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj126, obj, null);
                }
            }
            /// <summary>
            /// The percentage double is written unchanged to RangeBase.Value of obj45. The slider's
            /// range has to fit the scale the view model uses.
            /// </summary>
            private void Update_ViewModel_PlayerPositionPercentage(global::System.Double obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_RangeBase_Value(obj45, obj);
                }
            }
            /// <summary>
            /// The index goes straight to Selector.SelectedIndex of obj46. It is not checked here
            /// against the number of items.
            /// </summary>
            private void Update_ViewModel_SelectedPlayerRateIndex(global::System.Int32 obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedIndex(obj46, obj);
                }
            }
            /// <summary>
            /// Remaining and current time arrive as ready-made strings. They are shown as given in
            /// obj47 and obj48, with no formatting in this class.
            /// </summary>
            private void Update_ViewModel_PlayerRemainTime(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj47, obj, null);
                }
            }
            private void Update_ViewModel_PlayerCurrentTime(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj48, obj, null);
                }
            }
            /// <summary>
            /// IsImportFile also queues M_Rti_Visibility, which shares that function binding with
            /// Transcript.IsTranscribing. Four targets use BoolToCollapsedConverter and only obj128
            /// uses BoolToVisibilityConverter.
            /// </summary>
            private void Update_ViewModel_IsImportFile(global::System.Boolean obj, int phase)
            {
                this.Update_M_Rti_Visibility_1448686267(phase);
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj49, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj50, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj127, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj128, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj159, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToCollapsedConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// CanUseCloudTranslation controls only the visibility of obj51.
            /// </summary>
            private void Update_ViewModel_CanUseCloudTranslation(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj51, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// The SplitButton obj52 takes an IRelayCommand&lt;bool&gt;. Its bool argument comes
            /// from CommandParameter, which is set from EnableFloatingWindowButton.IsChecked.
            /// </summary>
            private void Update_ViewModel_ShowSubtitlesWindowCommand(global::CommunityToolkit.Mvvm.Input.IRelayCommand<bool> obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SplitButton_Command(obj52, obj, null);
                }
            }
            /// <summary>
            /// This source is another element, not the view model. The listeners are refreshed even
            /// when obj is null, and the null test uses an explicit cast to ToggleSplitButton
            /// before comparing.
            /// </summary>
            private void Update_EnableFloatingWindowButton(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_EnableFloatingWindowButton(obj);
                if ((obj) != (global::Microsoft.UI.Xaml.Controls.ToggleSplitButton)null && (phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.Update_EnableFloatingWindowButton_IsChecked(((global::Microsoft.UI.Xaml.Controls.ToggleSplitButton)obj).IsChecked, phase);
                }
            }
            /// <summary>
            /// The checked state of the floating-window toggle becomes the CommandParameter of
            /// obj52. That parameter is the bool later passed to ShowSubtitlesWindowCommand.
            /// </summary>
            private void Update_EnableFloatingWindowButton_IsChecked(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_SplitButton_CommandParameter(obj52, obj, null);
                }
            }
            /// <summary>
            /// obj52 receives its command, parameter, checked state, tooltip and visibility from
            /// five separate methods. Here its IsChecked mirrors IsOpenCaptionMode.
            /// </summary>
            private void Update_ViewModel_IsOpenCaptionMode(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSplitButton_IsChecked(obj52, obj);
                }
            }
            private void Update_ViewModel_MyLanguageHelper_Toggle_Floating_Subtitle_Window_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj52, obj, null);
                }
            }
            /// <summary>
            /// CanUseFloatingWindow decides whether obj52 is visible at all, independent of its
            /// checked state.
            /// </summary>
            private void Update_ViewModel_CanUseFloatingWindow(global::System.Boolean obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj52, (global::Microsoft.UI.Xaml.Visibility)(object)LookupConverter("BoolToVisibilityConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
            /// <summary>
            /// The clear-history string is used as the tooltip of obj54 and as the text of the menu
            /// item obj118.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Clear_History_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj54, obj, null);
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Text(obj118, obj, null);
                }
            }
            /// <summary>
            /// The pin string is used only as the tooltip of obj55. The pin button's visibility
            /// comes from the queued M_BtnPin_Visibility function.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Pin_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj55, obj, null);
                }
            }
            /// <summary>
            /// All child updates sit inside the null test, so a null shared subtitles view model
            /// refreshes the listeners but changes none of the settings controls. The child updates
            /// run in the order listed, with PctFormatter between the colour groups and the number
            /// box values.
            /// </summary>
            private void Update_SharedSubtitlesPageViewModel(global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_SharedSubtitlesPageViewModel(obj);
                if ((obj) is not null)
                {
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_SharedSubtitlesPageViewModel_IsAlwaysOnTop(obj.IsAlwaysOnTop, phase);
                        this.Update_SharedSubtitlesPageViewModel_ShowVolumeBar(obj.ShowVolumeBar, phase);
                        this.Update_SharedSubtitlesPageViewModel_BackgroundColorGroup(obj.BackgroundColorGroup, phase);
                    }
                    // PctFormatter uses the two-bit test without bit 30, the same as the commands.
                    // A change reported only with bit 30 therefore leaves the formatter as it was
                    // while the values around it are refreshed.
                    if((phase & ((1 << 31) | (1 << 0))) != 0)
                    {
                        this.Update_SharedSubtitlesPageViewModel_PctFormatter(obj.PctFormatter, phase);
                    }
                    if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                    {
                        this.Update_SharedSubtitlesPageViewModel_BackgroundOpacityValueForNumberBox(obj.BackgroundOpacityValueForNumberBox, phase);
                        this.Update_SharedSubtitlesPageViewModel_TranslationColorGroup(obj.TranslationColorGroup, phase);
                        this.Update_SharedSubtitlesPageViewModel_OriginalColorGroup(obj.OriginalColorGroup, phase);
                        this.Update_SharedSubtitlesPageViewModel_TextFontSizeForNumberBox(obj.TextFontSizeForNumberBox, phase);
                        this.Update_SharedSubtitlesPageViewModel_ShowLayoutSettings(obj.ShowLayoutSettings, phase);
                        this.Update_SharedSubtitlesPageViewModel_SelectedSubtitleSpacingIndex(obj.SelectedSubtitleSpacingIndex, phase);
                        this.Update_SharedSubtitlesPageViewModel_SelectedLineLimitIndex(obj.SelectedLineLimitIndex, phase);
                        this.Update_SharedSubtitlesPageViewModel_SelectedLayoutIndex(obj.SelectedLayoutIndex, phase);
                        this.Update_SharedSubtitlesPageViewModel_SelectedTextModeIndex(obj.SelectedTextModeIndex, phase);
                        this.Update_SharedSubtitlesPageViewModel_HasTranslation(obj.HasTranslation, phase);
                    }
                }
            }
            /// <summary>
            /// IsAlwaysOnTop does not set any control directly. It queues both the pin and unpin
            /// visibility functions, so the two buttons are recomputed from the same value.
            /// </summary>
            private void Update_SharedSubtitlesPageViewModel_IsAlwaysOnTop(global::System.Boolean obj, int phase)
            {
                this.Update_M_BtnPin_Visibility_3515785209(phase);
                this.Update_M_BtnUnpin_Visibility_3515785209(phase);
            }
            /// <summary>
            /// This queues the pin button's visibility function under its fixed key. As with the
            /// recording hint, the value is computed only when the pending delegate is run.
            /// </summary>
            private void Update_M_BtnPin_Visibility_3515785209(int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.PendingFunctionBindings["M_BtnPin_Visibility_3515785209"]=new global::Pelbenor.ai.UI.TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings.InvokeFunctionDelegate(this.Invoke_M_BtnPin_Visibility_3515785209);
                }
            }
            /// <summary>
            /// The unpin string is used only as the tooltip of obj56. The visibility of obj56 comes
            /// from the queued M_BtnUnpin_Visibility function.
            /// </summary>
            private void Update_ViewModel_MyLanguageHelper_Unpin_(global::System.String obj, int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    global::Pelbenor.ai.UI.TranscriptRecordPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToolTipService_ToolTip(obj56, obj, null);
                }
            }
            /// <summary>
            /// This queues the unpin visibility under its own key, separate from the pin key. Both
            /// entries can be pending at the same time, and each is run once it is processed.
            /// </summary>
            private void Update_M_BtnUnpin_Visibility_3515785209(int phase)
            {
                if((phase & ((1 << 31) | (1 << 30) | (1 << 0))) != 0)
                {
                    this.PendingFunctionBindings["M_BtnUnpin_Visibility_3515785209"]=new global::Pelbenor.ai.UI.TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings.InvokeFunctionDelegate(this.Invoke_M_BtnUnpin_Visibility_3515785209);
                }
            }
        }
    }
}
