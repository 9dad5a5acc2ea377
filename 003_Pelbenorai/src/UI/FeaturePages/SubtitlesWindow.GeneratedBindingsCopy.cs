/*
 * Connects the subtitles window's controls to its view models in both directions. When a view
 * model value changes, the matching Update_ method receives the new value and a phase bit mask. It
 * then writes the value to a named control, converts it first (bool to Visibility), or hands it to
 * one or more Update_M_ methods, which store an Invoke_ delegate in PendingFunctionBindings under
 * a fixed key. The UpdateTwoWay_ methods copy a control's current value back into ViewModel or
 * SharedSubtitlesPageViewModel, but only after the bindings are initialized. The nested tracking
 * class reaches the binding object only through a weak reference, and once that object has been
 * collected it clears the reference and releases every child listener it manages.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes;
using Pelbenor.ai.Themes.Resource;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class SubtitlesWindow : WindowEx
{
    /// <summary>
    /// SubtitlesWindow_obj1_Bindings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2604")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
    [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Diagnostic_NetworkDiagnosticWindowWinRTTypeDetails))]
    private partial class SubtitlesWindow_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ISubtitlesWindow_Bindings
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private partial class SubtitlesWindow_obj1_BindingsTracking
        {
            /// <summary>
            /// Holds the binding object only weakly, so this tracker alone cannot keep it alive. It
            /// is set to null once the target is found collected, and after that
            /// TryGetBindingObject returns null without probing.
            /// </summary>
            private global::System.WeakReference<SubtitlesWindow_obj1_Bindings> weakRefToBindingObj;
            /// <summary>
            /// All cache_ fields start null. Each is typed to one object reached from the window's
            /// data root: a view model, the transcript, the resource provider, the language helper,
            /// three colour swatch groups, the sentence collection or a single sentence.
            /// </summary>
            private SubtitlesPageViewModel cache_ViewModel = null;
            private global::Pelbenor.ai.Core.Models.Transcript cache_ViewModel_Transcript = null;
            private SubtitlesPageViewModel cache_SharedSubtitlesPageViewModel = null;
            private global::Pelbenor.ai.Themes.Resource.ResourceProvider cache_ViewModel_MyResourceProvider = null;
            private global::Pelbenor.ai.Languages.LanguageHelper cache_ViewModel_MyLanguageHelper = null;
            private global::Pelbenor.ai.Core.Models.ColorSwatchGroup cache_ViewModel_BackgroundColorGroup = null;
            private global::Pelbenor.ai.Core.Models.ColorSwatchGroup cache_ViewModel_TranslationColorGroup = null;
            private global::Pelbenor.ai.Core.Models.ColorSwatchGroup cache_ViewModel_OriginalColorGroup = null;
            private global::System.Collections.ObjectModel.ObservableCollection<Pelbenor.ai.Core.Models.Sentence> cache_ViewModel_DisplaySentences = null;
            private global::Pelbenor.ai.Core.Models.Sentence cache_ViewModel_Transcript_TranscribingSentence = null;
            
            /// <summary>
            /// Stores only a weak reference to obj, so building a tracker does not extend the
            /// binding object's lifetime.
            /// </summary>
            public SubtitlesWindow_obj1_BindingsTracking(SubtitlesWindow_obj1_Bindings obj)
            {
                weakRefToBindingObj = new System.WeakReference<SubtitlesWindow_obj1_Bindings>(obj);
            }
            
            /// <summary>
            /// Returns the live binding object or null. Null means either the reference was already
            /// cleared, or TryGetTarget finds the object collected. In the second case this call
            /// also clears the reference and calls ReleaseAllListeners, so that release happens at
            /// most once.
            /// </summary>
            public SubtitlesWindow_obj1_Bindings TryGetBindingObject()
            {
                SubtitlesWindow_obj1_Bindings bindingObj = null;
                if (weakRefToBindingObj != null)
                {
                    weakRefToBindingObj.TryGetTarget(out bindingObj);
                    if (bindingObj == null)
                    {
                        // Cleared before releasing, so any later call skips the probe and the
                        // release and returns null straight away.
                        weakRefToBindingObj = null;
                        ReleaseAllListeners();
                    }
                }
                return bindingObj;
            }
            
            /// <summary>
            /// Passes null to each of the ten UpdateChildListeners_ methods, one per cache_ field,
            /// in the same order the fields are declared.
            /// </summary>
            public void ReleaseAllListeners()
            {
                UpdateChildListeners_ViewModel(null);
                UpdateChildListeners_ViewModel_Transcript(null);
                UpdateChildListeners_SharedSubtitlesPageViewModel(null);
                UpdateChildListeners_ViewModel_MyResourceProvider(null);
                UpdateChildListeners_ViewModel_MyLanguageHelper(null);
                UpdateChildListeners_ViewModel_BackgroundColorGroup(null);
                UpdateChildListeners_ViewModel_TranslationColorGroup(null);
                UpdateChildListeners_ViewModel_OriginalColorGroup(null);
                UpdateChildListeners_ViewModel_DisplaySentences(null);
                UpdateChildListeners_ViewModel_Transcript_TranscribingSentence(null);
            }
            
        }
        /// <summary>
        /// Every Update_M_ method follows one pattern: if the phase has bit 0, bit 30 or bit 31
        /// set, it stores its Invoke_ delegate in PendingFunctionBindings under a key equal to its
        /// own suffix. It never calls the delegate itself. For example, phase 1 passes and phase 2
        /// does not.
        /// </summary>
        private void Update_M_IsMirrorGridForScaleTransform_757105150(int phase)
        {
            // The mask is 1 + 2^30 + 2^31, which as an int is -1073741823. Because 1 << 31 is
            // int.MinValue, a phase with only the sign bit set still matches, since the test is a
            // bitwise and, not a sign check.
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_IsMirrorGridForScaleTransform_757105150"] = Invoke_M_IsMirrorGridForScaleTransform_757105150;
            }
        }
        private void Update_M_NewestListAlignment_1060540579(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // All four writes put the same delegate under the same key, so whichever write is
                // last, the key holds Invoke_M_NewestListAlignment_1060540579. The paired writes
                // in the methods below work the same way.
                PendingFunctionBindings["M_NewestListAlignment_1060540579"] = Invoke_M_NewestListAlignment_1060540579;
                PendingFunctionBindings["M_NewestListAlignment_1060540579"] = Invoke_M_NewestListAlignment_1060540579;
                PendingFunctionBindings["M_NewestListAlignment_1060540579"] = Invoke_M_NewestListAlignment_1060540579;
                PendingFunctionBindings["M_NewestListAlignment_1060540579"] = Invoke_M_NewestListAlignment_1060540579;
            }
        }
        private void Update_M_NewestButtonMargin_1060540579(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_NewestButtonMargin_1060540579"] = Invoke_M_NewestButtonMargin_1060540579;
                PendingFunctionBindings["M_NewestButtonMargin_1060540579"] = Invoke_M_NewestButtonMargin_1060540579;
            }
        }
        private void Update_M_NewestButtonAlignment_1060540579(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_NewestButtonAlignment_1060540579"] = Invoke_M_NewestButtonAlignment_1060540579;
                PendingFunctionBindings["M_NewestButtonAlignment_1060540579"] = Invoke_M_NewestButtonAlignment_1060540579;
            }
        }
        /// <summary>
        /// Receives a Visibility that is already converted and assigns it straight to obj91's
        /// Visibility, whereas the grid visibility updates go through XamlBindingSetters.
        /// </summary>
        private void Update_ViewModel_IsTranslationTextListUserScrolling_Cast_IsTranslationTextListUserScrolling_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                this.obj91.Visibility = obj;
            }
        }
        private void Update_M_ProcessTextHeight_4044358962(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_ProcessTextHeight_4044358962"] = Invoke_M_ProcessTextHeight_4044358962;
                PendingFunctionBindings["M_ProcessTextHeight_4044358962"] = Invoke_M_ProcessTextHeight_4044358962;
            }
        }
        private void Update_M_ProcessTextMinHeight_1946281126(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_ProcessTextMinHeight_1946281126"] = Invoke_M_ProcessTextMinHeight_1946281126;
                PendingFunctionBindings["M_ProcessTextMinHeight_1946281126"] = Invoke_M_ProcessTextMinHeight_1946281126;
            }
        }
        /// <summary>
        /// Queued from Update_ViewModel_IsSubtitleHistory, which forwards only the phase.
        /// </summary>
        private void Update_M_ProcessTextAreaVisibility_2091637645(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_ProcessTextAreaVisibility_2091637645"] = Invoke_M_ProcessTextAreaVisibility_2091637645;
                PendingFunctionBindings["M_ProcessTextAreaVisibility_2091637645"] = Invoke_M_ProcessTextAreaVisibility_2091637645;
            }
        }
        /// <summary>
        /// Queued from three paths: a new non-null TranscribingSentence, a non-null TextByLocale2
        /// and a non-null TranslationDisplayText. A single sentence change under a matching phase
        /// can therefore write this key three times, each time with the same delegate.
        /// </summary>
        private void Update_M_Locale2ProcessTextVisibility_306011445(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale2ProcessTextVisibility_306011445"] = Invoke_M_Locale2ProcessTextVisibility_306011445;
            }
        }
        private void Update_M_Locale2ProcessTextLoadingVisibility_306011445(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale2ProcessTextLoadingVisibility_306011445"] = Invoke_M_Locale2ProcessTextLoadingVisibility_306011445;
            }
        }
        /// <summary>
        /// The Locale2 and Locale1 brush entries share one suffix and are both queued from
        /// IsTextByLocale1Original, so a change to that flag refreshes both brush bindings
        /// together.
        /// </summary>
        private void Update_M_Locale2TextBrush_2910858466(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale2TextBrush_2910858466"] = Invoke_M_Locale2TextBrush_2910858466;
            }
        }
        private void Update_M_Locale2ProcessText_3253235350(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale2ProcessText_3253235350"] = Invoke_M_Locale2ProcessText_3253235350;
            }
        }
        /// <summary>
        /// Queued together with the other three Newest entries whenever IsNewestOnTop changes.
        /// </summary>
        private void Update_M_NewestButtonArrowScaleY_1060540579(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_NewestButtonArrowScaleY_1060540579"] = Invoke_M_NewestButtonArrowScaleY_1060540579;
                PendingFunctionBindings["M_NewestButtonArrowScaleY_1060540579"] = Invoke_M_NewestButtonArrowScaleY_1060540579;
            }
        }
        /// <summary>
        /// Differs from the _757105150 variant only in its key and delegate. This one is queued by
        /// IsMirrorOriginalTextGrid, the other by IsMirrorTranslationTextGrid.
        /// </summary>
        private void Update_M_IsMirrorGridForScaleTransform_2586895354(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_IsMirrorGridForScaleTransform_2586895354"] = Invoke_M_IsMirrorGridForScaleTransform_2586895354;
            }
        }
        /// <summary>
        /// Same conversion path as the translation list, but the result is written to obj107.
        /// </summary>
        private void Update_ViewModel_IsOriginalTextListUserScrolling_Cast_IsOriginalTextListUserScrolling_To_Visibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                this.obj107.Visibility = obj;
            }
        }
        /// <summary>
        /// The Locale1 counterpart of the Locale2 process-text entries. It is queued from
        /// TextByLocale1, from OriginalDisplayText and from a new non-null TranscribingSentence.
        /// </summary>
        private void Update_M_Locale1ProcessTextVisibility_4026231534(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale1ProcessTextVisibility_4026231534"] = Invoke_M_Locale1ProcessTextVisibility_4026231534;
            }
        }
        private void Update_M_Locale1ProcessTextLoadingVisibility_4026231534(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale1ProcessTextLoadingVisibility_4026231534"] = Invoke_M_Locale1ProcessTextLoadingVisibility_4026231534;
            }
        }
        private void Update_M_Locale1TextBrush_2910858466(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale1TextBrush_2910858466"] = Invoke_M_Locale1TextBrush_2910858466;
            }
        }
        private void Update_M_Locale1ProcessText_1400874593(int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                PendingFunctionBindings["M_Locale1ProcessText_1400874593"] = Invoke_M_Locale1ProcessText_1400874593;
            }
        }
        /// <summary>
        /// The bool argument is not read here; only the phase is forwarded to the queued entry.
        /// </summary>
        private void Update_ViewModel_IsMirrorTranslationTextGrid(global::System.Boolean obj, int phase)
        {
            Update_M_IsMirrorGridForScaleTransform_757105150(phase);
        }
        /// <summary>
        /// Writes through XamlBindingSetters to obj89 when the mask matches; any other phase leaves
        /// obj89 unchanged.
        /// </summary>
        private void Update_ViewModel_TranslationTextGridVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj89, obj);
            }
        }
        /// <summary>
        /// One flag drives four queued entries that share the 1060540579 suffix: list alignment,
        /// button margin, button alignment and arrow ScaleY.
        /// </summary>
        private void Update_ViewModel_IsNewestOnTop(global::System.Boolean obj, int phase)
        {
            Update_M_NewestListAlignment_1060540579(phase);
            Update_M_NewestButtonMargin_1060540579(phase);
            Update_M_NewestButtonAlignment_1060540579(phase);
            Update_M_NewestButtonArrowScaleY_1060540579(phase);
        }
        /// <summary>
        /// Child listeners switch to the new collection before the phase test, so they follow it
        /// even when no control is written. When the mask matches, the same collection instance
        /// becomes the ItemsSource of both obj90 and obj106, so both lists show the same sentences.
        /// A null collection is passed on as null.
        /// </summary>
        private void Update_ViewModel_DisplaySentences(global::System.Collections.ObjectModel.ObservableCollection<Pelbenor.ai.Core.Models.Sentence> obj, int phase)
        {
            this.bindingsTracking.UpdateChildListeners_ViewModel_DisplaySentences(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(this.obj90, obj, null);
                SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(this.obj106, obj, null);
            }
        }
        /// <summary>
        /// Maps true to Visible and false to Collapsed; for example, false collapses obj91. Phases
        /// outside the mask skip the conversion entirely.
        /// </summary>
        private void Update_ViewModel_IsTranslationTextListUserScrolling(global::System.Boolean obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                Update_ViewModel_IsTranslationTextListUserScrolling_Cast_IsTranslationTextListUserScrolling_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
            }
        }
        private void Update_ViewModel_IsSubtitleHistory(global::System.Boolean obj, int phase)
        {
            Update_M_ProcessTextAreaVisibility_2091637645(phase);
        }
        /// <summary>
        /// Listeners move to the new sentence first. For a non-null sentence under a matching
        /// phase, its five properties are pushed through their own Update_ methods. The four
        /// process-text visibility entries are then queued; each applies the phase test itself. A
        /// null sentence only updates listeners, and nothing is written or queued here.
        /// </summary>
        private void Update_ViewModel_Transcript_TranscribingSentence(global::Pelbenor.ai.Core.Models.Sentence obj, int phase)
        {
            this.bindingsTracking.UpdateChildListeners_ViewModel_Transcript_TranscribingSentence(obj);
            if (obj != null)
            {
                if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
                {
                    Update_ViewModel_Transcript_TranscribingSentence_TextByLocale2(obj.TextByLocale2, phase);
                    Update_ViewModel_Transcript_TranscribingSentence_TranslationDisplayText(obj.TranslationDisplayText, phase);
                    // This handler has no null check, so both brush entries are queued whenever it
                    // runs.
                    Update_ViewModel_Transcript_TranscribingSentence_IsTextByLocale1Original(obj.IsTextByLocale1Original, phase);
                    Update_ViewModel_Transcript_TranscribingSentence_TextByLocale1(obj.TextByLocale1, phase);
                    Update_ViewModel_Transcript_TranscribingSentence_OriginalDisplayText(obj.OriginalDisplayText, phase);
                }
            }
            if (obj != null)
            {
                Update_M_Locale2ProcessTextVisibility_306011445(phase);
                Update_M_Locale2ProcessTextLoadingVisibility_306011445(phase);
                Update_M_Locale1ProcessTextVisibility_4026231534(phase);
                Update_M_Locale1ProcessTextLoadingVisibility_4026231534(phase);
            }
        }
        /// <summary>
        /// A null string is skipped entirely, so setting TextByLocale2 to null queues none of the
        /// three Locale2 entries from this path.
        /// </summary>
        private void Update_ViewModel_Transcript_TranscribingSentence_TextByLocale2(global::System.String obj, int phase)
        {
            if (obj != null)
            {
                Update_M_Locale2ProcessTextVisibility_306011445(phase);
                Update_M_Locale2ProcessTextLoadingVisibility_306011445(phase);
                Update_M_Locale2ProcessText_3253235350(phase);
            }
        }
        /// <summary>
        /// Queues the same three Locale2 entries as TextByLocale2, so a change to either string
        /// refreshes the visibility, loading visibility and text together.
        /// </summary>
        private void Update_ViewModel_Transcript_TranscribingSentence_TranslationDisplayText(global::System.String obj, int phase)
        {
            if (obj != null)
            {
                Update_M_Locale2ProcessTextVisibility_306011445(phase);
                Update_M_Locale2ProcessTextLoadingVisibility_306011445(phase);
                Update_M_Locale2ProcessText_3253235350(phase);
            }
        }
        /// <summary>
        /// A bool cannot be null, so both brush entries are queued on every call, and the phase
        /// test happens inside the Update_M_ methods.
        /// </summary>
        private void Update_ViewModel_Transcript_TranscribingSentence_IsTextByLocale1Original(global::System.Boolean obj, int phase)
        {
            Update_M_Locale2TextBrush_2910858466(phase);
            Update_M_Locale1TextBrush_2910858466(phase);
        }
        private void Update_ViewModel_IsMirrorOriginalTextGrid(global::System.Boolean obj, int phase)
        {
            Update_M_IsMirrorGridForScaleTransform_2586895354(phase);
        }
        /// <summary>
        /// Same pattern as the translation grid visibility, applied to obj105.
        /// </summary>
        private void Update_ViewModel_OriginalTextGridVisibility(global::Microsoft.UI.Xaml.Visibility obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj105, obj);
            }
        }
        /// <summary>
        /// The original-list counterpart of the translation scrolling flag: true makes obj107
        /// Visible, false collapses it.
        /// </summary>
        private void Update_ViewModel_IsOriginalTextListUserScrolling(global::System.Boolean obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                Update_ViewModel_IsOriginalTextListUserScrolling_Cast_IsOriginalTextListUserScrolling_To_Visibility(obj ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed, phase);
            }
        }
        /// <summary>
        /// Mirrors the Locale2 handlers: a non-null string queues the Locale1 visibility, loading
        /// visibility and text entries; null queues nothing.
        /// </summary>
        private void Update_ViewModel_Transcript_TranscribingSentence_TextByLocale1(global::System.String obj, int phase)
        {
            if (obj != null)
            {
                Update_M_Locale1ProcessTextVisibility_4026231534(phase);
                Update_M_Locale1ProcessTextLoadingVisibility_4026231534(phase);
                Update_M_Locale1ProcessText_1400874593(phase);
            }
        }
        private void Update_ViewModel_Transcript_TranscribingSentence_OriginalDisplayText(global::System.String obj, int phase)
        {
            if (obj != null)
            {
                Update_M_Locale1ProcessTextVisibility_4026231534(phase);
                Update_M_Locale1ProcessTextLoadingVisibility_4026231534(phase);
                Update_M_Locale1ProcessText_1400874593(phase);
            }
        }
        /// <summary>
        /// The same flag enables or disables obj121 and obj122 together; for example, false
        /// disables both.
        /// </summary>
        private void Update_ViewModel_HasTranslation(global::System.Boolean obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(this.obj121, obj);
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(this.obj122, obj);
            }
        }

        /// <summary>
        /// Copies obj34.IsOn back into ViewModel.ShowVolumeBar. Because of the three guards, a
        /// change raised before initialization, with no data root, or with a null ViewModel is
        /// dropped rather than stored or retried.
        /// </summary>
        private void UpdateTwoWay_34_IsOn()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.ViewModel is not null)
            {
                this.dataRoot.ViewModel.ShowVolumeBar = this.obj34.IsOn;
            }
        }
        /// <summary>
        /// Same guard pattern, but the target is SharedSubtitlesPageViewModel, not ViewModel. The
        /// control's Value is assigned unchanged, with no range check at this point.
        /// </summary>
        private void UpdateTwoWay_43_Value()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.SharedSubtitlesPageViewModel is not null)
            {
                this.dataRoot.SharedSubtitlesPageViewModel.BackgroundOpacityValueForNumberBox = this.obj43.Value;
            }
        }
        /// <summary>
        /// Copies obj60.Value into TextFontSizeForNumberBox under the same guards, without clamping
        /// it.
        /// </summary>
        private void UpdateTwoWay_60_Value()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.SharedSubtitlesPageViewModel is not null)
            {
                this.dataRoot.SharedSubtitlesPageViewModel.TextFontSizeForNumberBox = this.obj60.Value;
            }
        }
        /// <summary>
        /// SelectedIndex is copied exactly as the control reports it, with no bounds check, so any
        /// index, including a negative one, reaches SelectedSubtitleSpacingIndex.
        /// </summary>
        private void UpdateTwoWay_64_SelectedIndex()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.SharedSubtitlesPageViewModel is not null)
            {
                this.dataRoot.SharedSubtitlesPageViewModel.SelectedSubtitleSpacingIndex = this.obj64.SelectedIndex;
            }
        }
        /// <summary>
        /// Same copy for obj68, feeding SelectedLineLimitIndex; if the shared view model is null,
        /// the selection is not stored anywhere.
        /// </summary>
        private void UpdateTwoWay_68_SelectedIndex()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.SharedSubtitlesPageViewModel is not null)
            {
                this.dataRoot.SharedSubtitlesPageViewModel.SelectedLineLimitIndex = this.obj68.SelectedIndex;
            }
        }
        /// <summary>
        /// Same copy for obj76, feeding SelectedLayoutIndex under the same three guards.
        /// </summary>
        private void UpdateTwoWay_76_SelectedIndex()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.SharedSubtitlesPageViewModel is not null)
            {
                this.dataRoot.SharedSubtitlesPageViewModel.SelectedLayoutIndex = this.obj76.SelectedIndex;
            }
        }
        /// <summary>
        /// Same copy for obj78, feeding SelectedTextModeIndex; like the others, it does nothing
        /// until initialized is true.
        /// </summary>
        private void UpdateTwoWay_78_SelectedIndex()
        {
            if (this.initialized && this.dataRoot is not null && this.dataRoot.SharedSubtitlesPageViewModel is not null)
            {
                this.dataRoot.SharedSubtitlesPageViewModel.SelectedTextModeIndex = this.obj78.SelectedIndex;
            }
        }
    }

}
