/*
 * Builds the transcriber dialog's settings panel in code and routes user actions back to the view
 * model. BuildSettingsLayout stacks four sections, each made by a Build method from small helpers
 * that bind text, images and converters to either MyResourceProvider or the view model's
 * MyLanguageHelper. The Build methods store some controls in fields, and UpdateFunctionBindings
 * later fills those controls from view model values whenever the view model raises a change. The
 * event handlers copy combo box and menu selections into the view model, and they open the word
 * set overlay after loading every stored word set.
 */
using System.ComponentModel;
using CommunityToolkit.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialog : BaseContentDialog
{
	#region Settings Layout

	/// <summary>
	/// Set only by the Build methods and left null until then, which is why UpdateFunctionBindings
	/// checks each of these fields before using it.
	/// </summary>
	private DropDownButton? _sttRefinementModelTypeButton;
	private StackPanel? _sttRefinementPropertyPanel;
	private DropDownButton? _cloudTranslationHandlingModeButton;
	private DropDownButton? _channelButton;
	private SettingsCard? _playbackLanguageCard;
	private DropDownButton? _playbackLocaleButton;
	private DropDownButton? _speechRateButton;

	/// <summary>
	/// The sections are built before the first UpdateFunctionBindings call because that call reads
	/// the fields the Build methods assign. A view model that does not implement
	/// INotifyPropertyChanged gets only that first update, so the stored controls never refresh.
	/// </summary>
	private UIElement BuildSettingsLayout()
	{
		var panel = new StackPanel { Spacing = 8 };
		panel.Children.Add(BuildTranscriptPolishingSection());
		panel.Children.Add(BuildGlossarySection());
		panel.Children.Add(BuildCloudTranslationSection());
		panel.Children.Add(BuildMiscellaneousSection());

		if (ViewModel is INotifyPropertyChanged notifier)
		{
			// Every property change refreshes every stored control, whatever its name. The handler
			// is an anonymous lambda that is never removed, so each call to this method adds one
			// more subscription.
			notifier.PropertyChanged += (_, _) => UpdateFunctionBindings();
		}
		// Gives the stored controls their content right away, before any property has changed.
		UpdateFunctionBindings();

		return panel;
	}

	private UIElement BuildTranscriptPolishingSection()
	{
		var section = new StackPanel { Spacing = 4 };
		section.Children.Add(LocaleText("Transcript_Polishing_Settings_"));

		// Holds the show-original and context rows. Its Visibility is set from
		// SttRefinementEnableModelType in UpdateFunctionBindings rather than through a binding.
		_sttRefinementPropertyPanel = new StackPanel { Spacing = 4 };

		var showOriginalRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		showOriginalRow.Children.Add(ResourceImage("Transcription_Settings_icn_refinement_only"));
		showOriginalRow.Children.Add(LocaleText("Show_Original_Transcript_"));
		var showOriginalToggle = new ToggleSwitch();
		// Two-way, through the converter registered as BoolNegationConverter, so the switch state
		// and SttRefinementHideOriginalTranscript are kept in sync through that converter.
		Bind(showOriginalToggle, ToggleSwitch.IsOnProperty, ViewModel, "SttRefinementHideOriginalTranscript",
			BindingMode.TwoWay, LookupResourceConverter("BoolNegationConverter"));
		showOriginalRow.Children.Add(showOriginalToggle);
		_sttRefinementPropertyPanel.Children.Add(showOriginalRow);

		var contextRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		contextRow.Children.Add(ResourceImage("Transcription_Settings_icn_context"));
		contextRow.Children.Add(LocaleText("Transcription_Context__Optional_"));
		SttRefinementContextDescriptionInfoButton = new ToggleButton();
		SttRefinementContextDescriptionInfoButtonTeachingTip = new TeachingTip
		{
			Target = SttRefinementContextDescriptionInfoButton
		};
		Bind(SttRefinementContextDescriptionInfoButtonTeachingTip, TeachingTip.SubtitleProperty, MyResourceProvider,
			"Locale.Provide_the_audio_background_or_context_before_starting_to_help_");
		// IsChecked and the tip's IsOpen are bound two-way, so checking the button opens the tip
		// and closing the tip unchecks the button. The same pattern is used for the other info
		// buttons below.
		Bind(SttRefinementContextDescriptionInfoButton, ToggleButton.IsCheckedProperty,
			SttRefinementContextDescriptionInfoButtonTeachingTip, "IsOpen", BindingMode.TwoWay);
		contextRow.Children.Add(SttRefinementContextDescriptionInfoButton);
		contextRow.Children.Add(SttRefinementContextDescriptionInfoButtonTeachingTip);
		_sttRefinementPropertyPanel.Children.Add(contextRow);

		var contextTextBox = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
		Bind(contextTextBox, TextBox.PlaceholderTextProperty, MyResourceProvider,
			"Locale.For_example__This_is_a_cybersecurity_seminar_that_includes_netwo_");
		Bind(contextTextBox, TextBox.TextProperty, ViewModel, "SttRefinementContextDescription", BindingMode.TwoWay);
		_sttRefinementPropertyPanel.Children.Add(contextTextBox);

		section.Children.Add(_sttRefinementPropertyPanel);

		var enhancementRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		enhancementRow.Children.Add(ResourceImage("Transcription_Settings_icn_contextual_refinement"));
		enhancementRow.Children.Add(LocaleText("Transcript_Enhancement_"));

		// The menu items have no Click handlers here. The button's label comes from
		// UpdateFunctionBindings, and the Basic and Advanced items are shown or hidden by the view
		// model's CanUse flags.
		var modelTypeFlyout = new MenuFlyout();
		modelTypeFlyout.Items.Add(LocaleMenuItem("Off_"));
		var basicItem = LocaleMenuItem("Basic__Speed_first_");
		Bind(basicItem, UIElement.VisibilityProperty, ViewModel, "CanUseSttRefinementBasic",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));
		modelTypeFlyout.Items.Add(basicItem);
		var advancedItem = LocaleMenuItem("Advanced__Quality_first_");
		Bind(advancedItem, UIElement.VisibilityProperty, ViewModel, "CanUseSttRefinementAdvanced",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));
		modelTypeFlyout.Items.Add(advancedItem);

		// Created without Content because UpdateFunctionBindings sets it from
		// SttRefinementEnableModelType.
		_sttRefinementModelTypeButton = new DropDownButton { Flyout = modelTypeFlyout };
		enhancementRow.Children.Add(_sttRefinementModelTypeButton);
		section.Children.Add(enhancementRow);

		return section;
	}

	private UIElement BuildGlossarySection()
	{
		var section = new StackPanel { Spacing = 4 };
		// HelperText resolves through the view model, so "Language_Resources_" becomes the path
		// MyLanguageHelper.Language_Resources_ on ViewModel.
		section.Children.Add(HelperText("Language_Resources_"));

		var glossaryRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		glossaryRow.Children.Add(ResourceImage("Preset_icn_word_sets"));
		glossaryRow.Children.Add(HelperText("Custom_Glossary_"));

		var wordSetButton = new DropDownButton();
		Bind(wordSetButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Custom_Glossary_");
		// The dotted path reads Title from SelectedWordSet. While SelectedWordSet is null, the
		// binding has no value to show.
		Bind(wordSetButton, ContentControl.ContentProperty, ViewModel, "SelectedWordSet.Title");
		glossaryRow.Children.Add(wordSetButton);

		section.Children.Add(glossaryRow);
		return section;
	}

	private UIElement BuildCloudTranslationSection()
	{
		var section = new StackPanel { Spacing = 4 };
		section.Children.Add(HelperText("Settings_"));

		var ttsRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		// The whole row, label and toggle together, is shown or hidden by HasCloudTranslationTTS.
		Bind(ttsRow, UIElement.VisibilityProperty, ViewModel, "HasCloudTranslationTTS",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));
		ttsRow.Children.Add(HelperText("Voice_playback_for_viewers_"));
		var ttsToggle = new ToggleSwitch();
		Bind(ttsToggle, ToggleSwitch.IsOnProperty, ViewModel, "EnableCloudTranslationTts", BindingMode.TwoWay);
		ttsRow.Children.Add(ttsToggle);
		section.Children.Add(ttsRow);

		var modeRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		Bind(modeRow, UIElement.VisibilityProperty, ViewModel, "HasCloudTranslationTranslationMode",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));
		modeRow.Children.Add(HelperText("Translation_Mode_"));

		var modeFlyout = new MenuFlyout();
		modeFlyout.Items.Add(HelperMenuItem("Instant_"));
		modeFlyout.Items.Add(HelperMenuItem("Full_Sentence_"));
		_cloudTranslationHandlingModeButton = new DropDownButton { Flyout = modeFlyout };
		Bind(_cloudTranslationHandlingModeButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Translation_Mode_");
		// The drop-down and the unsupported panel below are both driven by
		// IsUnsupportedCloudInstantTranslation, but through different converters:
		// BoolToCollapsedConverter here and BoolToVisibilityConverter for the panel.
		Bind(_cloudTranslationHandlingModeButton, UIElement.VisibilityProperty, ViewModel, "IsUnsupportedCloudInstantTranslation",
			converter: LookupResourceConverter("BoolToCollapsedConverter"));
		modeRow.Children.Add(_cloudTranslationHandlingModeButton);

		var unsupportedPanel = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
		Bind(unsupportedPanel, UIElement.VisibilityProperty, ViewModel, "IsUnsupportedCloudInstantTranslation",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));
		UnsupportClouInstantTranslateInfoButton = new ToggleButton();
		UnsupportCloudInstantTranslateInfoButtonTeachingTip = new TeachingTip
		{
			Target = UnsupportClouInstantTranslateInfoButton
		};
		// The tip's title is the view model's UnsupportedCloudInstantTranslationMessage, not a
		// fixed resource string.
		Bind(UnsupportCloudInstantTranslateInfoButtonTeachingTip, TeachingTip.TitleProperty, ViewModel,
			"UnsupportedCloudInstantTranslationMessage");
		Bind(UnsupportClouInstantTranslateInfoButton, ToggleButton.IsCheckedProperty,
			UnsupportCloudInstantTranslateInfoButtonTeachingTip, "IsOpen", BindingMode.TwoWay);
		unsupportedPanel.Children.Add(UnsupportClouInstantTranslateInfoButton);
		unsupportedPanel.Children.Add(HelperText("Full_Sentence_"));
		unsupportedPanel.Children.Add(UnsupportCloudInstantTranslateInfoButtonTeachingTip);
		modeRow.Children.Add(unsupportedPanel);
		section.Children.Add(modeRow);

		var channelRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		channelRow.Children.Add(HelperText("Channel_"));
		// It has no flyout here. Its content is set in UpdateFunctionBindings, and only while
		// SelectedChannel is non-null.
		_channelButton = new DropDownButton();
		Bind(_channelButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Channel_");
		channelRow.Children.Add(_channelButton);
		section.Children.Add(channelRow);

		return section;
	}

	private UIElement BuildMiscellaneousSection()
	{
		var section = new StackPanel { Spacing = 4 };

		var captionPanel = new StackPanel { Spacing = 4 };
		// The header text and the floating subtitle toggle sit inside this panel, so CanUseCaption
		// hides the whole group at once.
		Bind(captionPanel, UIElement.VisibilityProperty, ViewModel, "CanUseCaption",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));
		captionPanel.Children.Add(HelperText("Miscellaneous_"));
		var captionRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		captionRow.Children.Add(HelperText("Floating_Subtitle_Window_"));
		var captionToggle = new ToggleSwitch();
		Bind(captionToggle, ToggleSwitch.IsOnProperty, ViewModel, "EnableCaption", BindingMode.TwoWay);
		captionRow.Children.Add(captionToggle);
		captionPanel.Children.Add(captionRow);
		section.Children.Add(captionPanel);

		var rtiHeader = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
		PlayAudioInfoButton = new ToggleButton();
		PlayAudioInfoButtonTeachingTip = new TeachingTip { Target = PlayAudioInfoButton };
		Bind(PlayAudioInfoButtonTeachingTip, TeachingTip.SubtitleProperty, ViewModel,
			"MyLanguageHelper.Synthesize_the_translation_result_into_speech_and_play_it_throug_");
		Bind(PlayAudioInfoButton, ToggleButton.IsCheckedProperty, PlayAudioInfoButtonTeachingTip, "IsOpen", BindingMode.TwoWay);
		rtiHeader.Children.Add(PlayAudioInfoButton);
		rtiHeader.Children.Add(PlayAudioInfoButtonTeachingTip);
		rtiHeader.Children.Add(HelperText("Play_Translation_"));

		var rtiToggle = new ToggleSwitch();
		// Two-way, so turning on the switch writes EnableRTI, which in turn drives the expander's
		// one-way IsExpanded binding below.
		Bind(rtiToggle, ToggleSwitch.IsOnProperty, ViewModel, "EnableRTI", BindingMode.TwoWay);

		// The toggle is the expander's Content and the three cards added later are its Items, so
		// the RTI options hang under the switch.
		var rtiExpander = new SettingsExpander { Header = rtiHeader, Content = rtiToggle };
		Bind(rtiExpander, SettingsExpander.IsExpandedProperty, ViewModel, "EnableRTI");
		Bind(rtiExpander, UIElement.VisibilityProperty, ViewModel, "CanUseRTI",
			converter: LookupResourceConverter("BoolToVisibilityConverter"));

		_playbackLocaleButton = new DropDownButton();
		Bind(_playbackLocaleButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Playback_Language_");
		// Kept in a field because UpdateFunctionBindings sets its Visibility from
		// SelectedTranslateLanguageInfo whenever that value is non-null.
		_playbackLanguageCard = new SettingsCard { Content = _playbackLocaleButton };
		Bind(_playbackLanguageCard, SettingsCard.HeaderProperty, ViewModel, "MyLanguageHelper.Playback_Language_");

		var speechRateFlyout = new MenuFlyout();
		speechRateFlyout.Items.Add(HelperMenuItem("Normal_"));
		speechRateFlyout.Items.Add(HelperMenuItem("Fast_"));
		speechRateFlyout.Items.Add(HelperMenuItem("Very_Fast_"));
		_speechRateButton = new DropDownButton { Flyout = speechRateFlyout };
		Bind(_speechRateButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Speech_Rate_");
		var speechRateCard = new SettingsCard { Content = _speechRateButton };
		Bind(speechRateCard, SettingsCard.HeaderProperty, ViewModel, "MyLanguageHelper.Speech_Rate_");

		var speakerButton = new DropDownButton();
		Bind(speakerButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Audio_Output_Device_");
		// Shows SelectedSpeakerForRTI directly. SelectSpeaker_Click writes the same property from
		// a menu item's string Tag.
		Bind(speakerButton, ContentControl.ContentProperty, ViewModel, "SelectedSpeakerForRTI");
		var audioOutputCard = new SettingsCard { Content = speakerButton };
		Bind(audioOutputCard, SettingsCard.HeaderProperty, ViewModel, "MyLanguageHelper.Audio_Output_Device_");

		// Items are added in the order output device, speech rate, playback language, and that is
		// the order they appear under the expander.
		rtiExpander.Items.Add(audioOutputCard);
		rtiExpander.Items.Add(speechRateCard);
		rtiExpander.Items.Add(_playbackLanguageCard);
		section.Children.Add(rtiExpander);

		var handlingModeRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		handlingModeRow.Children.Add(HelperText("Handling_Mode_"));
		var handlingModeFlyout = new MenuFlyout();
		handlingModeFlyout.Items.Add(HelperMenuItem("Full_Sentence_"));
		handlingModeFlyout.Items.Add(HelperMenuItem("Instant_"));
		// The content is bound once to the Full_Sentence_ text and UpdateFunctionBindings never
		// changes it, unlike the other stored drop-downs.
		var handlingModeButton = new DropDownButton { Content = HelperText("Full_Sentence_"), Flyout = handlingModeFlyout };
		Bind(handlingModeButton, ToolTipService.ToolTipProperty, ViewModel, "MyLanguageHelper.Handling_Mode_");
		handlingModeRow.Children.Add(handlingModeButton);
		section.Children.Add(handlingModeRow);

		return section;
	}

	/// <summary>
	/// Pushes derived values from the view model into the controls stored by the Build methods.
	/// Each value goes through an M_ helper to produce the content or visibility. A null field
	/// means its section has not been built yet, so that control is skipped.
	/// </summary>
	private void UpdateFunctionBindings()
	{
		if (_sttRefinementPropertyPanel != null)
		{
			_sttRefinementPropertyPanel.Visibility = M_SttRefinementProperty_Visibility(ViewModel.SttRefinementEnableModelType);
		}
		if (_sttRefinementModelTypeButton != null)
		{
			_sttRefinementModelTypeButton.Content = M_SttRefinementModelTypeText(ViewModel.SttRefinementEnableModelType);
		}
		if (_cloudTranslationHandlingModeButton != null)
		{
			_cloudTranslationHandlingModeButton.Content = M_CloudTranslationHandlingModeText(ViewModel.CloudTranslationInstantMode);
		}
		// A null SelectedChannel leaves whatever content the button already has, rather than
		// clearing it. The playback card and locale button below follow the same rule for their
		// view model values.
		if (_channelButton != null && ViewModel.SelectedChannel != null)
		{
			_channelButton.Content = M_ChannelDisplayTitle(ViewModel.SelectedChannel);
		}
		if (_playbackLanguageCard != null && ViewModel.SelectedTranslateLanguageInfo != null)
		{
			_playbackLanguageCard.Visibility = M_PlaybackLocaleForRTI_Visibility(ViewModel.SelectedTranslateLanguageInfo);
		}
		if (_playbackLocaleButton != null && ViewModel.PlaybackLocaleForRTI != null)
		{
			_playbackLocaleButton.Content = M_PlaybackLocaleText(ViewModel.PlaybackLocaleForRTI);
		}
		if (_speechRateButton != null)
		{
			_speechRateButton.Content = M_SpeechRateText(ViewModel.SpeechRateForRTI);
		}
	}

	/// <summary>
	/// LocaleText("Off_") binds Text to the path Locale.Off_ on MyResourceProvider, while
	/// HelperText uses MyLanguageHelper on the view model. The two helpers differ only in which
	/// source a key is resolved against.
	/// </summary>
	private TextBlock LocaleText(string key)
	{
		var textBlock = new TextBlock();
		Bind(textBlock, TextBlock.TextProperty, MyResourceProvider, "Locale." + key);
		return textBlock;
	}

	private TextBlock HelperText(string key)
	{
		var textBlock = new TextBlock();
		Bind(textBlock, TextBlock.TextProperty, ViewModel, "MyLanguageHelper." + key);
		return textBlock;
	}

	private MenuFlyoutItem LocaleMenuItem(string key)
	{
		var item = new MenuFlyoutItem();
		Bind(item, MenuFlyoutItem.TextProperty, MyResourceProvider, "Locale." + key);
		return item;
	}

	private MenuFlyoutItem HelperMenuItem(string key)
	{
		var item = new MenuFlyoutItem();
		Bind(item, MenuFlyoutItem.TextProperty, ViewModel, "MyLanguageHelper." + key);
		return item;
	}

	/// <summary>
	/// Unlike the text helpers, the key is used as the whole path with no prefix, for example
	/// Transcription_Settings_icn_context on MyResourceProvider.
	/// </summary>
	private Image ResourceImage(string key)
	{
		var image = new Image();
		Bind(image, Image.SourceProperty, MyResourceProvider, key);
		return image;
	}

	private IValueConverter LookupResourceConverter(string key)
	{
		// Looks in the dialog's own Resources first and falls back to the application resources.
		// The result is cast, so a resource stored under that key that is not an IValueConverter
		// throws InvalidCastException.
		return (IValueConverter)(Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key]);
	}

	/// <summary>
	/// The binding has an explicit Source, so the target's DataContext plays no part. The path may
	/// be dotted and is walked member by member from the source. The mode defaults to OneWay and
	/// the converter to none.
	/// </summary>
	private static void Bind(DependencyObject target, DependencyProperty property, object source, string path,
		BindingMode mode = BindingMode.OneWay, IValueConverter? converter = null)
	{
		BindingOperations.SetBinding(target, property, new Binding
		{
			Source = source,
			Path = new PropertyPath(path),
			Mode = mode,
			Converter = converter
		});
	}

	#endregion Settings Layout

	#region Event Handlers

	private void DialogClosed(object sender, ContentDialogButtonClickEventArgs e)
	{
	}

	private async void AddWordSet_Click(object sender, RoutedEventArgs e)
	{
		// Does nothing if the overlay has not been created, before any word sets are loaded.
		if (EditWordSetOverlay == null)
		{
			return;
		}

		// Every word set is loaded before the overlay is shown, so the overlay receives the full
		// current list. Show(null) opens it with no existing set, while EditWordSet_Click passes
		// the selected one.
		var wordSets = await GlossaryManager.Instance.LoadAllWordSetsAsync();
		EditWordSetOverlay.WordSets = wordSets;
		EditWordSetOverlay.Show(null);
	}

	private async void EditWordSet_Click(object sender, RoutedEventArgs e)
	{
		// Editing needs both a selected word set and the overlay. If either is missing, nothing is
		// loaded.
		if (ViewModel.SelectedWordSet == null || EditWordSetOverlay == null)
		{
			return;
		}

		var wordSets = await GlossaryManager.Instance.LoadAllWordSetsAsync();
		EditWordSetOverlay.WordSets = wordSets;
		EditWordSetOverlay.Show(ViewModel.SelectedWordSet);
	}

	private void EditWordSetOverlay_Closed(object? sender, bool e)
	{
		// Reloads the word sets whenever the overlay closes, whatever the bool argument says.
		LoadWordSets();
	}

	private void SttLanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// The pattern match skips the assignment when the selection is cleared or is not a
		// LanguageInfo, so the view model keeps its previous value. The three selection handlers
		// below follow the same rule.
		if (SttLanguageComboBox.SelectedItem is LanguageInfo info)
		{
			ViewModel.SelectedSttLanguageInfo = info;
		}
	}

	private void TranslationTargetLanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (TranslationTargetLanguageComboBox.SelectedItem is LanguageInfo info)
		{
			ViewModel.SelectedTranslateLanguageInfo = info;
		}
	}

	private void WebTranslationPresetComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (WebTranslationPresetComboBox.SelectedItem is WebTranslationPreset preset)
		{
			ViewModel.SelectedPreset = preset;
		}
	}

	private void ChannelComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (ChannelComboBox.SelectedItem is ChannelInfo channel)
		{
			ViewModel.SelectedChannel = channel;
		}
	}

	private void SelectSpeaker_Click(object sender, RoutedEventArgs e)
	{
		// Only a MenuFlyoutItem whose Tag is a string can set the speaker. Any other sender or Tag
		// leaves SelectedSpeakerForRTI unchanged.
		if (sender is MenuFlyoutItem item && item.Tag is string speaker)
		{
			ViewModel.SelectedSpeakerForRTI = speaker;
		}
	}

	#endregion Event Handlers

	#region View Model Property Changed

	/// <summary>
	/// This method runs when a property in the View Model changes.
	/// </summary>
	/// <param name="sender">object that sent the event</param>
	/// <param name="e">the event information that contains which property changed</param>
	protected override void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Only the "FontSize" name is matched, and that case performs no action. The layout
		// refresh is handled instead by the PropertyChanged subscription made in
		// BuildSettingsLayout.
		switch (e.PropertyName)
		{
			case "FontSize":
				break;
		}
	}

	#endregion View Model Property Changed
}
