/*
 * Builds the dialog's settings controls in code and binds each one one-way to a property under the
 * dialog's own ViewModel. Labels, headers and button captions read members of
 * ViewModel.MyLanguageHelper. Visibility follows boolean view-model flags through a
 * bool-to-visibility converter, which is looked up once before any binding is made.
 * BuildSettingsLayout creates every control and sets every field. Only the microphone guide panel
 * gets children here; the other controls are kept in fields without being attached to a parent in
 * this method.
 */
namespace Pelbenor.ai.UI;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Pelbenor.ai.UI.Base;

/// <summary>
/// Dialog for configuring transcription and translation settings.
/// </summary>
public partial class TranscriberConfigDialog : BaseContentDialog
{
    #region Layout

    /// <summary>
    /// Each of these fields stays null until BuildSettingsLayout assigns it.
    /// </summary>
    private TextBlock _speechProcessingTitleText;
    private StackPanel _micSeparationGuidePanel;
    private TextBlock _micSeparationUnavailableText;
    private TextBlock _micSeparationRequirementText;
    private Button _micSeparationCloseButton;
    private Button _micSeparationSeeGuideButton;
    private TextBlock _remainingTimeText;
    private Button _cancelButton;
    private Button _startButton;
    private Button _saveAndApplyButton;
    private Button _applyButton;
    private Button _saveButton;
    private TabViewItem _transcriptionTab;
    private TabViewItem _translationTab;
    private TextBlock _translationTitleText;
    private TabViewItem _liveEventTranslationTab;
    private TabViewItem _optimizationTab;
    private StackPanel _sttRefinementPanel;
    private TextBlock _profanityFilterTitleText;
    private TextBlock _profanityFilterDescriptionText;
    private ToggleSwitch _profanityFilterToggle;

    /// <summary>
    /// Creates the dialog's settings elements and binds them to the view model.
    /// </summary>
    private void BuildSettingsLayout()
    {
        // This one converter instance is shared by every visibility binding below. If the lookup
        // returns null, those bindings carry no converter, so the bool flags reach
        // VisibilityProperty unconverted.
        var boolToVisibility = LookupBoolToVisibilityConverter();

        _speechProcessingTitleText = new TextBlock();
        // The path becomes "ViewModel.MyLanguageHelper.Speech_Processing_Settings_" inside
        // BindToViewModel, so the text follows that member of the view model.
        _speechProcessingTitleText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("MyLanguageHelper.Speech_Processing_Settings_"));

        _micSeparationUnavailableText = new TextBlock();
        _micSeparationUnavailableText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("MyLanguageHelper.Unable_to_enable_microphone_speaker_diarization_"));

        _micSeparationRequirementText = new TextBlock();
        _micSeparationRequirementText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("MyLanguageHelper.This_feature_requires_your_computer_to_support_8_channel_audio_i_"));

        _micSeparationCloseButton = new Button();
        _micSeparationCloseButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.Close_"));

        _micSeparationSeeGuideButton = new Button();
        _micSeparationSeeGuideButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.See_Guide_"));

        // The panel is built after its four children so it can add them in order: unavailable
        // text, requirement text, Close, See Guide. One visibility binding then shows or hides the
        // whole group through ShowMicSeparation8chGuide.
        _micSeparationGuidePanel = new StackPanel();
        _micSeparationGuidePanel.Children.Add(_micSeparationUnavailableText);
        _micSeparationGuidePanel.Children.Add(_micSeparationRequirementText);
        _micSeparationGuidePanel.Children.Add(_micSeparationCloseButton);
        _micSeparationGuidePanel.Children.Add(_micSeparationSeeGuideButton);
        _micSeparationGuidePanel.SetBinding(UIElement.VisibilityProperty,
            BindToViewModel("ShowMicSeparation8chGuide", boolToVisibility));

        _remainingTimeText = new TextBlock();
        _remainingTimeText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("RemainingTimeText"));
        // A second binding on the same TextBlock is separate from the text binding. The
        // remaining-time text can therefore update while ShowRemainingTime alone decides whether
        // it is visible.
        _remainingTimeText.SetBinding(UIElement.VisibilityProperty,
            BindToViewModel("ShowRemainingTime", boolToVisibility));

        _cancelButton = new Button();
        _cancelButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.Cancel_"));

        _startButton = new Button();
        _startButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.Start_"));
        // Start, Save & Apply, Apply and Save all bind IsEnabled to EnableMakeTranscription, so
        // one flag enables or disables the four buttons together.
        _startButton.SetBinding(Control.IsEnabledProperty,
            BindToViewModel("EnableMakeTranscription"));

        _saveAndApplyButton = new Button();
        _saveAndApplyButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.Save___Apply_"));
        _saveAndApplyButton.SetBinding(Control.IsEnabledProperty,
            BindToViewModel("EnableMakeTranscription"));

        _applyButton = new Button();
        _applyButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.Apply_"));
        _applyButton.SetBinding(Control.IsEnabledProperty,
            BindToViewModel("EnableMakeTranscription"));

        _saveButton = new Button();
        _saveButton.SetBinding(ContentControl.ContentProperty,
            BindToViewModel("MyLanguageHelper.Save_"));
        _saveButton.SetBinding(Control.IsEnabledProperty,
            BindToViewModel("EnableMakeTranscription"));

        _transcriptionTab = new TabViewItem();
        _transcriptionTab.SetBinding(TabViewItem.HeaderProperty,
            BindToViewModel("MyLanguageHelper.Transcription_"));

        _translationTab = new TabViewItem();
        _translationTab.SetBinding(TabViewItem.HeaderProperty,
            BindToViewModel("MyLanguageHelper.Translation_"));
        // The tab shows only while ShowTranslationTab is true. Its header and the title text
        // created next read the same Translation_ member.
        _translationTab.SetBinding(UIElement.VisibilityProperty,
            BindToViewModel("ShowTranslationTab", boolToVisibility));

        _translationTitleText = new TextBlock();
        _translationTitleText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("MyLanguageHelper.Translation_"));

        _liveEventTranslationTab = new TabViewItem();
        _liveEventTranslationTab.SetBinding(TabViewItem.HeaderProperty,
            BindToViewModel("MyLanguageHelper.Live_Event_Translation_"));
        // The live event translation tab is shown only while CanUseCloudTranslation is true.
        _liveEventTranslationTab.SetBinding(UIElement.VisibilityProperty,
            BindToViewModel("CanUseCloudTranslation", boolToVisibility));

        _optimizationTab = new TabViewItem();
        _optimizationTab.SetBinding(TabViewItem.HeaderProperty,
            BindToViewModel("MyLanguageHelper.Optimization_"));

        // No children are added to this panel here; only its visibility is bound, to
        // CanUseSttRefinement.
        _sttRefinementPanel = new StackPanel();
        _sttRefinementPanel.SetBinding(UIElement.VisibilityProperty,
            BindToViewModel("CanUseSttRefinement", boolToVisibility));

        _profanityFilterTitleText = new TextBlock();
        _profanityFilterTitleText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("MyLanguageHelper.Profanity_Filter_"));

        _profanityFilterDescriptionText = new TextBlock();
        _profanityFilterDescriptionText.SetBinding(TextBlock.TextProperty,
            BindToViewModel("MyLanguageHelper.Filter_offensive_or_inappropriate_words_"));

        _profanityFilterToggle = new ToggleSwitch();
        // The switch takes its enabled state from CanToggleSpeakerDiarization and its on state
        // from EnableProfanityFilter, which are two different view-model properties.
        _profanityFilterToggle.SetBinding(Control.IsEnabledProperty,
            BindToViewModel("CanToggleSpeakerDiarization"));
        _profanityFilterToggle.SetBinding(ToggleSwitch.IsOnProperty,
            BindToViewModel("EnableProfanityFilter"));
    }

    /// <summary>
    /// Creates a one-way binding to a path below the dialog's view model.
    /// </summary>
    private Binding BindToViewModel(string path, IValueConverter converter = null)
    {
        // The source is the dialog itself rather than its DataContext, so every path gets the
        // "ViewModel." prefix; for example, "Cancel_" under MyLanguageHelper resolves as
        // ViewModel.MyLanguageHelper.Cancel_. OneWay means values flow from the view model to the
        // control only.
        return new Binding
        {
            Source = this,
            Path = new PropertyPath($"ViewModel.{path}"),
            Mode = BindingMode.OneWay,
            Converter = converter,
        };
    }

    /// <summary>
    /// Finds the shared bool to visibility converter resource.
    /// </summary>
    private IValueConverter LookupBoolToVisibilityConverter()
    {
        // The same key is used for the dialog's resources and for the application's resources.
        const string key = "BoolToVisibilityConverter";
        // The dialog's own resources are checked first, so a converter defined on the dialog takes
        // precedence over an application-wide one. A value under the key that is not an
        // IValueConverter is skipped here.
        if (Resources.TryGetValue(key, out var local) &&
            local is IValueConverter localConverter)
        {
            return localConverter;
        }
        // As a fallback, the application's resources are searched; the null-conditional operator
        // covers a missing Application.Current. The result is null when the key is absent or the
        // value is not a converter, because the "as" cast fails.
        return Application.Current?.Resources != null &&
            Application.Current.Resources.TryGetValue(key, out var shared) ?
            shared as IValueConverter : null;
    }

    #endregion
}
