/*
 * Keeps the main window page's bindings in step with the objects they read from: two
 * LanguageHelper instances that supply text, a filtered ObservableCollection of Transcript items,
 * the selected Transcript, a ResourceProvider and a PelbenorPlanEngine. The tracking class keeps
 * one cache field per source, and each UpdateChildListeners_ method moves this tracker's event
 * subscription from the cached object to the one passed in. When a source raises PropertyChanged
 * or CollectionChanged, the handler gets the bindings object through TryGetBindingObject, passes
 * fresh values to its Update_ methods with DATA_CHANGED, then calls CompleteUpdate. The
 * RegisterTwoWayListener_ methods hook ListView and TextBox properties so control changes reach
 * UpdateTwoWay_ methods.
 */
#pragma warning disable 1591

namespace Pelbenor.ai.UI
{
    public sealed partial class MainWindowPage : 
        global::Pelbenor.ai.UI.Base.BaseWindowPage,
        global::Pelbenor.ai.Core.Services.Interfaces.ISignInFlowHost,
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// Connects the page's markup to code through IComponentConnector and
        /// IMainWindowPage_Bindings. The tracking class nested in it calls back into an instance of
        /// it, found through TryGetBindingObject, each time a watched object or control changes.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Diagnostic_NetworkDiagnosticWindowWinRTTypeDetails))]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        private class MainWindowPage_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IMainWindowPage_Bindings
        {

            /// <summary>
            /// Owns every event subscription made for the bindings. Each source has a cache field
            /// and a matching UpdateChildListeners_ method that detaches from the old object before
            /// attaching to the new one. Calling that method again with the same object therefore
            /// adds no second handler, and passing null leaves that source with no handler from
            /// this tracker.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            private class MainWindowPage_obj1_BindingsTracking
            {
                /// <summary>
                /// The LanguageHelper reached directly as MyLanguageHelper, whose PropertyChanged
                /// currently feeds PropertyChanged_MyLanguageHelper; null when nothing is
                /// subscribed. It is kept apart from cache_ViewModel_MyLanguageHelper, so even if
                /// both paths lead to the same instance, each path has its own handler and
                /// refreshes only its own set of texts.
                /// </summary>
                global::Pelbenor.ai.Languages.LanguageHelper cache_MyLanguageHelper = null;

                /// <summary>
                /// PropertyChanged_MyLanguageHelper
                /// </summary>
                public void PropertyChanged_MyLanguageHelper(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // Refreshes the MyLanguageHelper texts after the helper raises
                    // PropertyChanged. An event named "Tools_" reads obj.Tools_ and passes it only
                    // to Update_MyLanguageHelper_Tools_. An event with a null or empty name
                    // rereads all 24 texts listed below. A name outside the switch, such as
                    // "Search_", which only the view model's helper tracks, runs no Update_ call
                    // here, but CompleteUpdate still follows.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    // If TryGetBindingObject returns null, the whole event is dropped: no value is
                    // read from the sender and CompleteUpdate is not called.
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        // The raised property name picks the branch below: a null or empty name
                        // selects the blanket refresh, and any other name goes to the switch.
                        string propName = e.PropertyName;
                        // The sender is cast with as rather than a hard cast, so a sender of
                        // another type yields null instead of throwing. In that case every Update_
                        // call below is skipped, but CompleteUpdate at the end still runs.
                        global::Pelbenor.ai.Languages.LanguageHelper obj = sender as global::Pelbenor.ai.Languages.LanguageHelper;

                        // A null or empty PropertyName is the INotifyPropertyChanged way of saying
                        // that any or all properties changed. This branch therefore rereads every
                        // tracked text instead of matching one name.
                        if (string.IsNullOrEmpty(propName))
                        {
                            // Updates for those properties which have had their PropertyChanged event fired
                            // but have not had their binding update applied.
                            if (null != obj)
                            {
                                
                                // Each call passes the value read from obj at the moment of the
                                // event. A helper whose texts all changed can raise one event with
                                // an empty name and have all 24 refreshed, in this fixed order,
                                // from their current values.
                                bindings.Update_MyLanguageHelper_Delete_(obj.Delete_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Export_Transcript_to_(obj.Export_Transcript_to_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Export_Audio_(obj.Export_Audio_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Generate_Title_(obj.Generate_Title_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Export_Summary_(obj.Export_Summary_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Merge_into_New_Transcript_(obj.Merge_into_New_Transcript_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Settings_and_other_(obj.Settings_and_other_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Settings_(obj.Settings_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Tools_(obj.Tools_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Support_(obj.Support_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_License_(obj.License_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Check_for_updates_(obj.Check_for_updates_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_About_(obj.About_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Sign_Out_(obj.Sign_Out_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Quick_Start_(obj.Quick_Start_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_User_Guide_(obj.User_Guide_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Release_Notes_(obj.Release_Notes_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Contact_Support_(obj.Contact_Support_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Diagnostic_Tool_(obj.Diagnostic_Tool_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Custom_Glossary_(obj.Custom_Glossary_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Live_Event_Translation_(obj.Live_Event_Translation_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Summary_Templates_(obj.Summary_Templates_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Reduce_font_size_(obj.Reduce_font_size_, DATA_CHANGED);
                            
                                
                                bindings.Update_MyLanguageHelper_Enlarge_font_size_(obj.Enlarge_font_size_, DATA_CHANGED);
                            
                            }
                        }
                        else
                        {
                            // A C# switch on a string matches exactly and is case-sensitive. An
                            // event named "tools_" or "Tools" therefore matches nothing and
                            // refreshes no text, so property names must be raised exactly as the
                            // case labels spell them.
                            switch(propName)
                            {
                                // Every case follows the same pattern: confirm the sender was a
                                // LanguageHelper, read the one named property and pass it to its
                                // Update_ method. An event for "Delete_" reads obj.Delete_ and
                                // nothing else.
                                case "Delete_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Delete_(obj.Delete_, DATA_CHANGED);
                                    }
                                    break;
                                case "Export_Transcript_to_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Export_Transcript_to_(obj.Export_Transcript_to_, DATA_CHANGED);
                                    }
                                    break;
                                case "Export_Audio_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Export_Audio_(obj.Export_Audio_, DATA_CHANGED);
                                    }
                                    break;
                                case "Generate_Title_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Generate_Title_(obj.Generate_Title_, DATA_CHANGED);
                                    }
                                    break;
                                case "Export_Summary_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Export_Summary_(obj.Export_Summary_, DATA_CHANGED);
                                    }
                                    break;
                                case "Merge_into_New_Transcript_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Merge_into_New_Transcript_(obj.Merge_into_New_Transcript_, DATA_CHANGED);
                                    }
                                    break;
                                case "Settings_and_other_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Settings_and_other_(obj.Settings_and_other_, DATA_CHANGED);
                                    }
                                    break;
                                // Matching is on the whole name. An event for "Settings_"
                                // refreshes only this text and not "Settings_and_other_", and the
                                // reverse holds too.
                                case "Settings_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Settings_(obj.Settings_, DATA_CHANGED);
                                    }
                                    break;
                                case "Tools_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Tools_(obj.Tools_, DATA_CHANGED);
                                    }
                                    break;
                                case "Support_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Support_(obj.Support_, DATA_CHANGED);
                                    }
                                    break;
                                case "License_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_License_(obj.License_, DATA_CHANGED);
                                    }
                                    break;
                                case "Check_for_updates_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Check_for_updates_(obj.Check_for_updates_, DATA_CHANGED);
                                    }
                                    break;
                                case "About_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_About_(obj.About_, DATA_CHANGED);
                                    }
                                    break;
                                case "Sign_Out_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Sign_Out_(obj.Sign_Out_, DATA_CHANGED);
                                    }
                                    break;
                                case "Quick_Start_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Quick_Start_(obj.Quick_Start_, DATA_CHANGED);
                                    }
                                    break;
                                case "User_Guide_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_User_Guide_(obj.User_Guide_, DATA_CHANGED);
                                    }
                                    break;
                                case "Release_Notes_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Release_Notes_(obj.Release_Notes_, DATA_CHANGED);
                                    }
                                    break;
                                case "Contact_Support_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Contact_Support_(obj.Contact_Support_, DATA_CHANGED);
                                    }
                                    break;
                                case "Diagnostic_Tool_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Diagnostic_Tool_(obj.Diagnostic_Tool_, DATA_CHANGED);
                                    }
                                    break;
                                case "Custom_Glossary_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Custom_Glossary_(obj.Custom_Glossary_, DATA_CHANGED);
                                    }
                                    break;
                                case "Live_Event_Translation_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Live_Event_Translation_(obj.Live_Event_Translation_, DATA_CHANGED);
                                    }
                                    break;
                                case "Summary_Templates_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Summary_Templates_(obj.Summary_Templates_, DATA_CHANGED);
                                    }
                                    break;
                                case "Reduce_font_size_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Reduce_font_size_(obj.Reduce_font_size_, DATA_CHANGED);
                                    }
                                    break;
                                case "Enlarge_font_size_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyLanguageHelper_Enlarge_font_size_(obj.Enlarge_font_size_, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                        // Runs after every event that found a bindings object, whether zero, one
                        // or 24 Update_ calls ran before it. It is reached even for passes that
                        // updated nothing.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// UpdateChildListeners_MyLanguageHelper
                /// </summary>
                public void UpdateChildListeners_MyLanguageHelper(global::Pelbenor.ai.Languages.LanguageHelper obj)
                {
                    // When obj compares equal to the cached object, the current subscription is
                    // kept as it is. This stops repeated calls with the same helper from attaching
                    // PropertyChanged_MyLanguageHelper a second time, which would refresh every
                    // text twice per event.
                    if (obj != cache_MyLanguageHelper)
                    {
                        // The old helper is detached first. Without this it would keep calling
                        // PropertyChanged_MyLanguageHelper after being replaced and push its own
                        // texts into the bindings alongside the new helper's.
                        if (null != cache_MyLanguageHelper)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_MyLanguageHelper).PropertyChanged -= PropertyChanged_MyLanguageHelper;
                            // Cleared here so that, when obj is null, the cache ends empty and a
                            // later call with any helper subscribes again.
                            cache_MyLanguageHelper = null;
                        }
                        // A null obj leaves this path with no cached helper and no handler; only a
                        // later call with a helper attaches one.
                        if (null != obj)
                        {
                            // The cache is set together with the subscription, so through this
                            // method cache_MyLanguageHelper is non-null exactly when this tracker
                            // is attached to that helper.
                            cache_MyLanguageHelper = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_MyLanguageHelper;
                        }
                    }
                }
                /// <summary>
                /// The filtered Transcript collection this tracker currently watches. Unlike the
                /// other sources it is subscribed to two events, PropertyChanged and
                /// CollectionChanged, and both are detached together when it is replaced.
                /// </summary>
                global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.Transcript> cache_ViewModel_FilterMyRecordModels = null;

                /// <summary>
                /// PropertyChanged_ViewModel_FilterMyRecordModels
                /// </summary>
                public void PropertyChanged_ViewModel_FilterMyRecordModels(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // Reacts to the collection's own PropertyChanged, but no property name maps to
                    // an Update_ call, so its only effect is CompleteUpdate. Adding one item to an
                    // ObservableCollection raises PropertyChanged for "Count" and for "Item[]" and
                    // then CollectionChanged, so a single add leads to three CompleteUpdate calls
                    // from this tracker.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        string propName = e.PropertyName;
                        
                        // Both branches here are empty: neither a blanket nor a named property
                        // change on the collection triggers a value update.
                        if (string.IsNullOrEmpty(propName))
                        {
                            // Updates for those properties which have had their PropertyChanged event fired
                            // but have not had their binding update applied.
                            
                        }
                        else
                        {
                            // The switch has no cases, so every name, such as "Count", falls
                            // through to CompleteUpdate below.
                            switch(propName)
                            {
                            }
                        }
                        // Reached for every property name the collection raises, provided a
                        // bindings object was found.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// CollectionChanged_ViewModel_FilterMyRecordModels
                /// </summary>
                public void CollectionChanged_ViewModel_FilterMyRecordModels(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
                {
                    // The event arguments are not inspected. Adds, removes, moves, replaces and
                    // resets all end in the same CompleteUpdate call, with no per-item work here.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// UpdateChildListeners_ViewModel_FilterMyRecordModels
                /// </summary>
                public void UpdateChildListeners_ViewModel_FilterMyRecordModels(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.Transcript> obj)
                {
                    // Applies the same swap rule as for the language helper, but to both events of
                    // the collection. A new filtered list that replaces the old one moves both
                    // subscriptions at once.
                    if (obj != cache_ViewModel_FilterMyRecordModels)
                    {
                        // ObservableCollection exposes PropertyChanged only through the
                        // INotifyPropertyChanged interface, which is why that cast is needed to
                        // reach the event.
                        if (null != cache_ViewModel_FilterMyRecordModels)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_ViewModel_FilterMyRecordModels).PropertyChanged -= PropertyChanged_ViewModel_FilterMyRecordModels;
                         ((global::System.Collections.Specialized.INotifyCollectionChanged)cache_ViewModel_FilterMyRecordModels).CollectionChanged -= CollectionChanged_ViewModel_FilterMyRecordModels;
                            // Cleared before the null check below, so a null obj leaves the
                            // collection path with no cache and no handlers.
                            cache_ViewModel_FilterMyRecordModels = null;
                        }
                        if (null != obj)
                        {
                            // Both handlers are attached right after the cache is set, which keeps
                            // the cache and the two subscriptions in step.
                            cache_ViewModel_FilterMyRecordModels = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_ViewModel_FilterMyRecordModels;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)obj).CollectionChanged += CollectionChanged_ViewModel_FilterMyRecordModels;
                        }
                    }
                }
                /// <summary>
                /// The selected Transcript currently watched. Its handler has no cases, so any
                /// property change on the selected item only triggers CompleteUpdate.
                /// </summary>
                global::Pelbenor.ai.Core.Models.Transcript cache_ViewModel_SelectedHistoryItem = null;

                /// <summary>
                /// PropertyChanged_ViewModel_SelectedHistoryItem
                /// </summary>
                public void PropertyChanged_ViewModel_SelectedHistoryItem(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // Handles PropertyChanged from the selected Transcript. The sender is never
                    // read and no Update_ call is made for any name, so an event named "Title"
                    // ends in nothing but CompleteUpdate, provided a bindings object is found.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        string propName = e.PropertyName;
                        
                        // An empty name takes this empty branch and a named one takes the empty
                        // switch below, so both paths lead only to CompleteUpdate.
                        if (string.IsNullOrEmpty(propName))
                        {
                            // Updates for those properties which have had their PropertyChanged event fired
                            // but have not had their binding update applied.
                            
                        }
                        else
                        {
                            switch(propName)
                            {
                            }
                        }
                        // Runs for every property change on the selected Transcript once a
                        // bindings object is available.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// UpdateChildListeners_ViewModel_SelectedHistoryItem
                /// </summary>
                public void UpdateChildListeners_ViewModel_SelectedHistoryItem(global::Pelbenor.ai.Core.Models.Transcript obj)
                {
                    // Swaps the subscription when the selection moves to a different Transcript.
                    // Choosing an item equal to the cached one changes nothing, and a null
                    // selection leaves no handler attached.
                    if (obj != cache_ViewModel_SelectedHistoryItem)
                    {
                        if (null != cache_ViewModel_SelectedHistoryItem)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_ViewModel_SelectedHistoryItem).PropertyChanged -= PropertyChanged_ViewModel_SelectedHistoryItem;
                            // Cleared before any new item is stored, so a null selection leaves
                            // the cache empty.
                            cache_ViewModel_SelectedHistoryItem = null;
                        }
                        if (null != obj)
                        {
                            // The new item is cached and then subscribed, so later changes on it
                            // reach PropertyChanged_ViewModel_SelectedHistoryItem.
                            cache_ViewModel_SelectedHistoryItem = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_ViewModel_SelectedHistoryItem;
                        }
                    }
                }
                /// <summary>
                /// The LanguageHelper reached through the view model as ViewModel.MyLanguageHelper.
                /// It has its own handler, which refreshes a different set of 14 texts from those
                /// tracked for MyLanguageHelper.
                /// </summary>
                global::Pelbenor.ai.Languages.LanguageHelper cache_ViewModel_MyLanguageHelper = null;

                /// <summary>
                /// PropertyChanged_ViewModel_MyLanguageHelper
                /// </summary>
                public void PropertyChanged_ViewModel_MyLanguageHelper(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // Works like PropertyChanged_MyLanguageHelper, but for the view model's
                    // helper. An event named "Sort_By_" refreshes only that text, and a null or
                    // empty name rereads all 14 below. A name from the other helper's list, such
                    // as "Settings_", matches no case here, so that text is refreshed only if the
                    // same helper is also subscribed as MyLanguageHelper.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        string propName = e.PropertyName;
                        // A sender that is not a LanguageHelper gives null, which skips all
                        // Update_ calls but still reaches CompleteUpdate.
                        global::Pelbenor.ai.Languages.LanguageHelper obj = sender as global::Pelbenor.ai.Languages.LanguageHelper;

                        // Rereads all 14 view-model texts at once when no single property name is
                        // given.
                        if (string.IsNullOrEmpty(propName))
                        {
                            // Updates for those properties which have had their PropertyChanged event fired
                            // but have not had their binding update applied.
                            if (null != obj)
                            {
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Search_(obj.Search_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_History_(obj.History_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Sort_By_(obj.Sort_By_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Title_(obj.Title_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Creation_Time_(obj.Creation_Time_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Last_Modified_Time_(obj.Last_Modified_Time_, DATA_CHANGED);
                            
                                
                                // This property name is the longest here. Its case label below
                                // must match it character for character, double underscore
                                // included, or named events for it will not refresh the text.
                                bindings.Update_ViewModel_MyLanguageHelper_Real_time_transcription_of_speech_to_text_with_translation__and_(obj.Real_time_transcription_of_speech_to_text_with_translation__and_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Transcribe_(obj.Transcribe_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Background_Tasks_(obj.Background_Tasks_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Two_Way_Translation_(obj.Two_Way_Translation_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_AI_Chat_(obj.AI_Chat_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Text_Assistant_(obj.Text_Assistant_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Hide_Side_Bar_(obj.Hide_Side_Bar_, DATA_CHANGED);
                            
                                
                                bindings.Update_ViewModel_MyLanguageHelper_Show_Side_Bar_(obj.Show_Side_Bar_, DATA_CHANGED);
                            
                            }
                        }
                        else
                        {
                            // The raised name must match a label exactly and with the same case;
                            // an unlisted name updates nothing.
                            switch(propName)
                            {
                                case "Search_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Search_(obj.Search_, DATA_CHANGED);
                                    }
                                    break;
                                case "History_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_History_(obj.History_, DATA_CHANGED);
                                    }
                                    break;
                                case "Sort_By_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Sort_By_(obj.Sort_By_, DATA_CHANGED);
                                    }
                                    break;
                                // "Title_" here is a LanguageHelper text, not a property of the
                                // selected Transcript. Changes on that Transcript never reach this
                                // switch, because PropertyChanged_ViewModel_SelectedHistoryItem
                                // handles them.
                                case "Title_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Title_(obj.Title_, DATA_CHANGED);
                                    }
                                    break;
                                case "Creation_Time_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Creation_Time_(obj.Creation_Time_, DATA_CHANGED);
                                    }
                                    break;
                                case "Last_Modified_Time_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Last_Modified_Time_(obj.Last_Modified_Time_, DATA_CHANGED);
                                    }
                                    break;
                                case "Real_time_transcription_of_speech_to_text_with_translation__and_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Real_time_transcription_of_speech_to_text_with_translation__and_(obj.Real_time_transcription_of_speech_to_text_with_translation__and_, DATA_CHANGED);
                                    }
                                    break;
                                case "Transcribe_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Transcribe_(obj.Transcribe_, DATA_CHANGED);
                                    }
                                    break;
                                case "Background_Tasks_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Background_Tasks_(obj.Background_Tasks_, DATA_CHANGED);
                                    }
                                    break;
                                case "Two_Way_Translation_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Two_Way_Translation_(obj.Two_Way_Translation_, DATA_CHANGED);
                                    }
                                    break;
                                case "AI_Chat_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_AI_Chat_(obj.AI_Chat_, DATA_CHANGED);
                                    }
                                    break;
                                case "Text_Assistant_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Text_Assistant_(obj.Text_Assistant_, DATA_CHANGED);
                                    }
                                    break;
                                // "Hide_Side_Bar_" and "Show_Side_Bar_" are separate texts with
                                // separate cases, so raising one leaves the other untouched.
                                case "Hide_Side_Bar_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Hide_Side_Bar_(obj.Hide_Side_Bar_, DATA_CHANGED);
                                    }
                                    break;
                                case "Show_Side_Bar_":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyLanguageHelper_Show_Side_Bar_(obj.Show_Side_Bar_, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                        // Runs after each handled event from the view model's helper, even when
                        // the name matched no case.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// UpdateChildListeners_ViewModel_MyLanguageHelper
                /// </summary>
                public void UpdateChildListeners_ViewModel_MyLanguageHelper(global::Pelbenor.ai.Languages.LanguageHelper obj)
                {
                    // Attaches PropertyChanged_ViewModel_MyLanguageHelper to a new helper only
                    // after detaching it from the old one. The same or an equal helper leaves the
                    // subscription untouched.
                    if (obj != cache_ViewModel_MyLanguageHelper)
                    {
                        if (null != cache_ViewModel_MyLanguageHelper)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_ViewModel_MyLanguageHelper).PropertyChanged -= PropertyChanged_ViewModel_MyLanguageHelper;
                            cache_ViewModel_MyLanguageHelper = null;
                        }
                        if (null != obj)
                        {
                            cache_ViewModel_MyLanguageHelper = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_ViewModel_MyLanguageHelper;
                        }
                    }
                }
                /// <summary>
                /// The ResourceProvider reached through the view model; only its Logos_logo_main
                /// value is tracked.
                /// </summary>
                global::Pelbenor.ai.Themes.Resource.ResourceProvider cache_ViewModel_MyResourceProvider = null;

                /// <summary>
                /// PropertyChanged_ViewModel_MyResourceProvider
                /// </summary>
                public void PropertyChanged_ViewModel_MyResourceProvider(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // Refreshes the single tracked value, Logos_logo_main, when that name is
                    // raised or when the name is null or empty. Any other resource name leads only
                    // to CompleteUpdate.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        string propName = e.PropertyName;
                        // The sender is cast with as, so a sender that is not a ResourceProvider
                        // skips the update but not CompleteUpdate.
                        global::Pelbenor.ai.Themes.Resource.ResourceProvider obj = sender as global::Pelbenor.ai.Themes.Resource.ResourceProvider;

                        if (string.IsNullOrEmpty(propName))
                        {
                            // Updates for those properties which have had their PropertyChanged event fired
                            // but have not had their binding update applied.
                            if (null != obj)
                            {
                                
                                bindings.Update_ViewModel_MyResourceProvider_Logos_logo_main(obj.Logos_logo_main, DATA_CHANGED);
                            
                            }
                        }
                        else
                        {
                            switch(propName)
                            {
                                // Only this exact name, with its case, refreshes the logo value
                                // from the provider's current Logos_logo_main.
                                case "Logos_logo_main":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_ViewModel_MyResourceProvider_Logos_logo_main(obj.Logos_logo_main, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                        // Called once per handled provider event, whether or not the logo value
                        // was refreshed.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// UpdateChildListeners_ViewModel_MyResourceProvider
                /// </summary>
                public void UpdateChildListeners_ViewModel_MyResourceProvider(global::Pelbenor.ai.Themes.Resource.ResourceProvider obj)
                {
                    // Uses the same detach-then-attach rule as the other sources; a null provider
                    // leaves no handler on this path.
                    if (obj != cache_ViewModel_MyResourceProvider)
                    {
                        if (null != cache_ViewModel_MyResourceProvider)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_ViewModel_MyResourceProvider).PropertyChanged -= PropertyChanged_ViewModel_MyResourceProvider;
                            cache_ViewModel_MyResourceProvider = null;
                        }
                        if (null != obj)
                        {
                            cache_ViewModel_MyResourceProvider = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_ViewModel_MyResourceProvider;
                        }
                    }
                }
                /// <summary>
                /// The PelbenorPlanEngine currently watched for changes to its PlanRemainingTooltip
                /// value.
                /// </summary>
                PelbenorPlanEngine cache_MyPelbenorPlanEngine = null;

                /// <summary>
                /// PropertyChanged_MyPelbenorPlanEngine
                /// </summary>
                public void PropertyChanged_MyPelbenorPlanEngine(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // Refreshes PlanRemainingTooltip. The value is read from the sender when the
                    // event arrives. An event named "PlanRemainingTooltip", or one with an empty
                    // name, passes the engine's current tooltip to
                    // Update_MyPelbenorPlanEngine_PlanRemainingTooltip. Other names update nothing
                    // but still call CompleteUpdate.
                    MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                    
                    bindings = TryGetBindingObject();

                    if (null != bindings)
                    {
                        string propName = e.PropertyName;
                        // PelbenorPlanEngine is used unqualified, so it resolves through this file's
                        // namespace scope.
                        PelbenorPlanEngine obj = sender as PelbenorPlanEngine;

                        // An empty or null name rereads the tooltip, the only value tracked on the
                        // engine.
                        if (string.IsNullOrEmpty(propName))
                        {
                            // Updates for those properties which have had their PropertyChanged event fired
                            // but have not had their binding update applied.
                            if (null != obj)
                            {
                                
                                bindings.Update_MyPelbenorPlanEngine_PlanRemainingTooltip(obj.PlanRemainingTooltip, DATA_CHANGED);
                            
                            }
                        }
                        else
                        {
                            switch(propName)
                            {
                                // Only this exact name refreshes the tooltip.
                                case "PlanRemainingTooltip":
                                    if (null != obj)
                                    {
                                        
                                        bindings.Update_MyPelbenorPlanEngine_PlanRemainingTooltip(obj.PlanRemainingTooltip, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                        // Runs after every handled engine event, including those whose name
                        // matched no case.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// UpdateChildListeners_MyPelbenorPlanEngine
                /// </summary>
                public void UpdateChildListeners_MyPelbenorPlanEngine(PelbenorPlanEngine obj)
                {
                    // Swaps the subscription to a new engine. Passing null detaches from the old
                    // engine and stores nothing new.
                    if (obj != cache_MyPelbenorPlanEngine)
                    {
                        if (null != cache_MyPelbenorPlanEngine)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_MyPelbenorPlanEngine).PropertyChanged -= PropertyChanged_MyPelbenorPlanEngine;
                            cache_MyPelbenorPlanEngine = null;
                        }
                        if (null != obj)
                        {
                            cache_MyPelbenorPlanEngine = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_MyPelbenorPlanEngine;
                        }
                    }
                }

                /// <summary>
                /// RegisterTwoWayListener_11
                /// </summary>
                public void RegisterTwoWayListener_11(global::Microsoft.UI.Xaml.Controls.ListView sourceObject)
                {
                    // Lets SelectedIndex changes flow from the ListView back through the bindings.
                    // The callback runs each time the SelectedIndex dependency property changes,
                    // whether the change comes from user input or from code. The bindings object
                    // is looked up on every call, and the callback does nothing when
                    // TryGetBindingObject returns null.
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ListView.SelectedIndexProperty, (s, p) => {
                        MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                            
                        bindings = TryGetBindingObject();
                            
                            if (null != bindings)
                            {
                                bindings.UpdateTwoWay_11_SelectedIndex();
                            }
                    });
                }

                /// <summary>
                /// RegisterTwoWayListener_18
                /// </summary>
                public void RegisterTwoWayListener_18(global::Microsoft.UI.Xaml.Controls.ListView sourceObject)
                {
                    // Watches two properties of this ListView. A selection change can alter both
                    // SelectedIndex and SelectedItem, so both callbacks can run for one change.
                    // Each calls its own UpdateTwoWay_18_ method after a separate
                    // TryGetBindingObject lookup.
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ListView.SelectedIndexProperty, (s, p) => {
                        MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                            
                        bindings = TryGetBindingObject();
                            
                            if (null != bindings)
                            {
                                bindings.UpdateTwoWay_18_SelectedIndex();
                            }
                    });
                    // SelectedItem needs its own callback because it is a separate dependency
                    // property from SelectedIndex, and a callback registered on one does not fire
                    // for the other.
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ListView.SelectedItemProperty, (s, p) => {
                        MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                            
                        bindings = TryGetBindingObject();
                            
                            if (null != bindings)
                            {
                                bindings.UpdateTwoWay_18_SelectedItem();
                            }
                    });
                }

                /// <summary>
                /// RegisterTwoWayListener_38
                /// </summary>
                public void RegisterTwoWayListener_38(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    // Hooks the TextBox Text dependency property so that its changes reach
                    // UpdateTwoWay_38_Text. The callback runs for every change of Text, and the
                    // null check makes it a no-op when no bindings object is available.
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.TextBox.TextProperty, (s, p) => {
                        MainWindowPage.MainWindowPage_obj1_Bindings bindings;
                            
                        bindings = TryGetBindingObject();
                            
                            if (null != bindings)
                            {
                                bindings.UpdateTwoWay_38_Text();
                            }
                    });
                }
            }
            /// <summary>
            /// Delegate type for a function that takes an int phase number.
            /// </summary>
            private delegate void InvokeFunctionDelegate(int phase);
        }
    }
}

#pragma warning restore 1591
