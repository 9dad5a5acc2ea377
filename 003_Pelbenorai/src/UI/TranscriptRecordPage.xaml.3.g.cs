#pragma warning disable 1591

namespace Pelbenor.ai.UI {
    public sealed partial class TranscriptRecordPage : Pelbenor.ai.UI.Base.BasePage, global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPageViewModelDelegate {
        private partial class TranscriptRecordPage_obj1_Bindings: global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPage_Bindings {
            private partial class TranscriptRecordPage_obj1_BindingsTracking {
private global::Pelbenor.ai.Languages.LanguageHelper cache_MyResourceProvider_Locale;
private global::Pelbenor.ai.Core.Models.TranscriptDetailData cache_ViewModel_Transcript_DetailData;
private global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.Sentence> cache_ViewModel_Transcript_DetailData_Sentences;
private global::Pelbenor.ai.Core.Models.Sentence cache_ViewModel_SelectedSentence;
private global::Pelbenor.ai.Core.Models.SummaryTemplateItem cache_ViewModel_SelectedSummaryTemplateItem;
private global::Pelbenor.ai.Languages.LanguageInfo cache_ViewModel_SelectedSummaryTranslateLanguageInfo;
private global::Microsoft.UI.Xaml.Controls.ToggleSplitButton cache_TtsButton;
private long tokenDPC_TtsButton_IsChecked;
private global::Pelbenor.ai.Languages.LanguageInfo cache_ViewModel_SelectedTranslateLanguageInfo;
            public void PropertyChanged_MyResourceProvider_Locale(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    string propName = e.PropertyName;
                    global::Pelbenor.ai.Languages.LanguageHelper senderAsProp = sender as global::Pelbenor.ai.Languages.LanguageHelper;

                    // Update properties that may have changed
                    if (string.IsNullOrEmpty(propName)) // Event args are empty - all properties may have changed
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_MyResourceProvider_Locale_Indicates_how_clear_the_voice_is_relative_to_background_noise__T_(senderAsProp.Indicates_how_clear_the_voice_is_relative_to_background_noise__T_, DATA_CHANGED);
                        }
                    }
                    else if (propName == "Indicates_how_clear_the_voice_is_relative_to_background_noise__T_") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_MyResourceProvider_Locale_Indicates_how_clear_the_voice_is_relative_to_background_noise__T_(senderAsProp.Indicates_how_clear_the_voice_is_relative_to_background_noise__T_, DATA_CHANGED);
                        }
                    }

                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_MyResourceProvider_Locale(global::Pelbenor.ai.Languages.LanguageHelper obj)
            {
                if (obj != cache_MyResourceProvider_Locale)
                {
                    if (cache_MyResourceProvider_Locale != null)
                    {
                        cache_MyResourceProvider_Locale.PropertyChanged -= PropertyChanged_MyResourceProvider_Locale;
                        cache_MyResourceProvider_Locale = null;
                    }
                    if (obj != null)
                    {
                        cache_MyResourceProvider_Locale = obj;
                        obj.PropertyChanged += PropertyChanged_MyResourceProvider_Locale;
                    }
                }
            }

            public void PropertyChanged_ViewModel_Transcript_DetailData(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    string propName = e.PropertyName;
                    global::Pelbenor.ai.Core.Models.TranscriptDetailData senderAsProp = sender as global::Pelbenor.ai.Core.Models.TranscriptDetailData;

                    // Update properties that may have changed
                    if (string.IsNullOrEmpty(propName)) // Event args are empty - all properties may have changed
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_ViewModel_Transcript_DetailData_Sentences(senderAsProp.Sentences, DATA_CHANGED);
                        }
                    }
                    else if (propName == "Sentences") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_ViewModel_Transcript_DetailData_Sentences(senderAsProp.Sentences, DATA_CHANGED);
                        }
                    }

                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_ViewModel_Transcript_DetailData(global::Pelbenor.ai.Core.Models.TranscriptDetailData obj)
            {
                if (obj != cache_ViewModel_Transcript_DetailData)
                {
                    if (cache_ViewModel_Transcript_DetailData != null)
                    {
                        cache_ViewModel_Transcript_DetailData.PropertyChanged -= PropertyChanged_ViewModel_Transcript_DetailData;
                        cache_ViewModel_Transcript_DetailData = null;
                    }
                    if (obj != null)
                    {
                        cache_ViewModel_Transcript_DetailData = obj;
                        obj.PropertyChanged += PropertyChanged_ViewModel_Transcript_DetailData;
                    }
                }
            }

            public void PropertyChanged_ViewModel_Transcript_DetailData_Sentences(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void CollectionChanged_ViewModel_Transcript_DetailData_Sentences(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_ViewModel_Transcript_DetailData_Sentences(global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.Sentence> obj)
            {
                if (obj != cache_ViewModel_Transcript_DetailData_Sentences)
                {
                    if (cache_ViewModel_Transcript_DetailData_Sentences != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)cache_ViewModel_Transcript_DetailData_Sentences).PropertyChanged -= PropertyChanged_ViewModel_Transcript_DetailData_Sentences;
                        cache_ViewModel_Transcript_DetailData_Sentences.CollectionChanged -= CollectionChanged_ViewModel_Transcript_DetailData_Sentences;
                        cache_ViewModel_Transcript_DetailData_Sentences = null;
                    }
                    if (obj != null)
                    {
                        cache_ViewModel_Transcript_DetailData_Sentences = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_ViewModel_Transcript_DetailData_Sentences;
                        obj.CollectionChanged += CollectionChanged_ViewModel_Transcript_DetailData_Sentences;
                    }
                }
            }

            public void PropertyChanged_ViewModel_SelectedSentence(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_ViewModel_SelectedSentence(global::Pelbenor.ai.Core.Models.Sentence obj)
            {
                if (obj != cache_ViewModel_SelectedSentence)
                {
                    if (cache_ViewModel_SelectedSentence != null)
                    {
                        cache_ViewModel_SelectedSentence.PropertyChanged -= PropertyChanged_ViewModel_SelectedSentence;
                        cache_ViewModel_SelectedSentence = null;
                    }
                    if (obj != null)
                    {
                        cache_ViewModel_SelectedSentence = obj;
                        obj.PropertyChanged += PropertyChanged_ViewModel_SelectedSentence;
                    }
                }
            }

            public void PropertyChanged_ViewModel_SelectedSummaryTemplateItem(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    string propName = e.PropertyName;
                    global::Pelbenor.ai.Core.Models.SummaryTemplateItem senderAsProp = sender as global::Pelbenor.ai.Core.Models.SummaryTemplateItem;

                    // Update properties that may have changed
                    if (string.IsNullOrEmpty(propName)) // Event args are empty - all properties may have changed
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025(DATA_CHANGED);
                        }
                    }
                    else if (propName == "GetLocalizedTitle") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_Lanneno_Core_Helpers_SummaryTemplateTitleHelper_M_GetLocalizedTitle_4013877025(DATA_CHANGED);
                        }
                    }

                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_ViewModel_SelectedSummaryTemplateItem(global::Pelbenor.ai.Core.Models.SummaryTemplateItem obj)
            {
                if (obj != cache_ViewModel_SelectedSummaryTemplateItem)
                {
                    if (cache_ViewModel_SelectedSummaryTemplateItem != null)
                    {
                        cache_ViewModel_SelectedSummaryTemplateItem.PropertyChanged -= PropertyChanged_ViewModel_SelectedSummaryTemplateItem;
                        cache_ViewModel_SelectedSummaryTemplateItem = null;
                    }
                    if (obj != null)
                    {
                        cache_ViewModel_SelectedSummaryTemplateItem = obj;
                        obj.PropertyChanged += PropertyChanged_ViewModel_SelectedSummaryTemplateItem;
                    }
                }
            }

            public void PropertyChanged_ViewModel_SelectedSummaryTranslateLanguageInfo(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    string propName = e.PropertyName;
                    global::Pelbenor.ai.Languages.LanguageInfo senderAsProp = sender as global::Pelbenor.ai.Languages.LanguageInfo;

                    // Update properties that may have changed
                    if (string.IsNullOrEmpty(propName)) // Event args are empty - all properties may have changed
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_ViewModel_SelectedSummaryTranslateLanguageInfo_Title(senderAsProp.Title, DATA_CHANGED);
                        }
                    }
                    else if (propName == "Title") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_ViewModel_SelectedSummaryTranslateLanguageInfo_Title(senderAsProp.Title, DATA_CHANGED);
                        }
                    }

                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_ViewModel_SelectedSummaryTranslateLanguageInfo(global::Pelbenor.ai.Languages.LanguageInfo obj)
            {
                if (obj != cache_ViewModel_SelectedSummaryTranslateLanguageInfo)
                {
                    if (cache_ViewModel_SelectedSummaryTranslateLanguageInfo != null)
                    {
                        cache_ViewModel_SelectedSummaryTranslateLanguageInfo.PropertyChanged -= PropertyChanged_ViewModel_SelectedSummaryTranslateLanguageInfo;
                        cache_ViewModel_SelectedSummaryTranslateLanguageInfo = null;
                    }
                    if (obj != null)
                    {
                        cache_ViewModel_SelectedSummaryTranslateLanguageInfo = obj;
                        obj.PropertyChanged += PropertyChanged_ViewModel_SelectedSummaryTranslateLanguageInfo;
                    }
                }
            }

            public void DependencyPropertyChanged_TtsButton_IsChecked(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    global::Microsoft.UI.Xaml.Controls.ToggleSplitButton senderAsProp = sender as global::Microsoft.UI.Xaml.Controls.ToggleSplitButton;
                    if (senderAsProp != null) // sender isn't null nor inner property was null
                    {
                        bindings.Update_TtsButton_IsChecked(senderAsProp.IsChecked, DATA_CHANGED);
                    }

                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_TtsButton(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton obj)
            {
                if (obj != cache_TtsButton)
                {
                    if (cache_TtsButton != null)
                    {
                        cache_TtsButton.UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton.IsCheckedProperty, tokenDPC_TtsButton_IsChecked);
                        cache_TtsButton = null;
                    }
                    if (obj != null)
                    {
                        cache_TtsButton = obj;
                        tokenDPC_TtsButton_IsChecked = obj.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton.IsCheckedProperty, DependencyPropertyChanged_TtsButton_IsChecked);
                    }
                }
            }

            public void PropertyChanged_ViewModel_SelectedTranslateLanguageInfo(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Check if this binding is still valid
                TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();

                if (bindings != null)
                {
                    string propName = e.PropertyName;
                    global::Pelbenor.ai.Languages.LanguageInfo senderAsProp = sender as global::Pelbenor.ai.Languages.LanguageInfo;

                    // Update properties that may have changed
                    if (string.IsNullOrEmpty(propName)) // Event args are empty - all properties may have changed
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_ViewModel_SelectedTranslateLanguageInfo_Title(senderAsProp.Title, DATA_CHANGED);
                            bindings.Update_M_RtiEnable_Visibility_704045060(DATA_CHANGED);
                            bindings.Update_M_RtiDisabled_Visibility_704045060(DATA_CHANGED);
                        }
                    }
                    else if (propName == "Title") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_ViewModel_SelectedTranslateLanguageInfo_Title(senderAsProp.Title, DATA_CHANGED);
                        }
                    }
                    else if (propName == "RtiEnable_Visibility") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_M_RtiEnable_Visibility_704045060(DATA_CHANGED);
                        }
                    }
                    else if (propName == "RtiDisabled_Visibility") // Singular property updated with valid name, update single binding
                    {
                        if (senderAsProp != null) // don't trigger on inner property of null
                        {
                            bindings.Update_M_RtiDisabled_Visibility_704045060(DATA_CHANGED);
                        }
                    }

                    // Notify binding processing that an event has completed
                    bindings.CompleteUpdate(DATA_CHANGED);
                }
            }

            public void UpdateChildListeners_ViewModel_SelectedTranslateLanguageInfo(global::Pelbenor.ai.Languages.LanguageInfo obj)
            {
                if (obj != cache_ViewModel_SelectedTranslateLanguageInfo)
                {
                    if (cache_ViewModel_SelectedTranslateLanguageInfo != null)
                    {
                        cache_ViewModel_SelectedTranslateLanguageInfo.PropertyChanged -= PropertyChanged_ViewModel_SelectedTranslateLanguageInfo;
                        cache_ViewModel_SelectedTranslateLanguageInfo = null;
                    }
                    if (obj != null)
                    {
                        cache_ViewModel_SelectedTranslateLanguageInfo = obj;
                        obj.PropertyChanged += PropertyChanged_ViewModel_SelectedTranslateLanguageInfo;
                    }
                }
            }

            public void RegisterTwoWayListener_22(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
            {
                sourceObject.LostFocus += (sender, args) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_22_Text();
                    }
                };
            }
            public void RegisterTwoWayListener_23(global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl.ReplaceTextProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_23_ReplaceText();
                    }
                });
                sourceObject.RegisterPropertyChangedCallback(global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl.SearchTextProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_23_SearchText();
                    }
                });
            }
            public void RegisterTwoWayListener_34(global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl.ReplaceTextProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_34_ReplaceText();
                    }
                });
                sourceObject.RegisterPropertyChangedCallback(global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl.SearchTextProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_34_SearchText();
                    }
                });
            }
            public void RegisterTwoWayListener_46(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedIndexProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_46_SelectedIndex();
                    }
                });
            }
            public void RegisterTwoWayListener_52(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSplitButton.IsCheckedProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_52_IsChecked();
                    }
                });
            }
            public void RegisterTwoWayListener_59(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_59_IsOn();
                    }
                });
            }
            public void RegisterTwoWayListener_68(global::AK.Toolkit.WinUI3.NumberBoxEx sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_68_Value();
                    }
                });
            }
            public void RegisterTwoWayListener_85(global::AK.Toolkit.WinUI3.NumberBoxEx sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_85_Value();
                    }
                });
            }
            public void RegisterTwoWayListener_89(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedIndexProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_89_SelectedIndex();
                    }
                });
            }
            public void RegisterTwoWayListener_93(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedIndexProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_93_SelectedIndex();
                    }
                });
            }
            public void RegisterTwoWayListener_101(global::CommunityToolkit.WinUI.Controls.Segmented sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedIndexProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_101_SelectedIndex();
                    }
                });
            }
            public void RegisterTwoWayListener_103(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedIndexProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_103_SelectedIndex();
                    }
                });
            }
            public void RegisterTwoWayListener_122(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem.IsCheckedProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_122_IsChecked();
                    }
                });
            }
            public void RegisterTwoWayListener_123(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem.IsCheckedProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_123_IsChecked();
                    }
                });
            }
            public void RegisterTwoWayListener_124(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem.IsCheckedProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_124_IsChecked();
                    }
                });
            }
            public void RegisterTwoWayListener_125(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem.IsCheckedProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_125_IsChecked();
                    }
                });
            }
            public void RegisterTwoWayListener_163(global::Microsoft.UI.Xaml.Controls.ListView sourceObject)
            {
                sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedItemProperty, (sender, prop) =>
                {
                    TranscriptRecordPage.TranscriptRecordPage_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        bindings.UpdateTwoWay_163_SelectedItem();
                    }
                });
            }
            }
        }
    }
}

#pragma warning restore 1591
