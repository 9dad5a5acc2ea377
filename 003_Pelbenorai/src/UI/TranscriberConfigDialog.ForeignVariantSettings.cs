/*
 * Holds the backing state of the transcriber configuration dialog and seeds the view model and
 * controls with starting values when the dialog is built. The constructor creates the controls and
 * then calls Setting. Setting sets default values, attaches inline handlers for the send-to-RTI
 * toggle and its playback locale list, fills the UI language and summary template lists, and picks
 * the starting speaker role. Paired methods copy between combo box indexes and fields or view
 * model flags, one method for each direction. Role handlers write the typed, chosen or submitted
 * role into TranscriberHelper.Role, which other code reads.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : BaseContentDialog
    {
        /// <summary>
        /// The locale keys compare without regard to case, so "en-US" and "en-us" resolve to the
        /// same entry; stored values may be null.
        /// </summary>
        private Dictionary<string, string?> _backupLocaleStt = new(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string?> _backupLocaleTrans = new(StringComparer.OrdinalIgnoreCase);

        private IList<MainWindow.Caption>? _backupCaptions;

        private bool _enableTrans;

        private bool _enableShowOriginalText;

        private string? _prompt = string.Empty;
        private string? _promptBoost = string.Empty;
        private string? _summaryTitle = string.Empty;

        private string _promptPlaceholder = string.Empty;
        private string _promptBoostPlaceholder = string.Empty;

        private Restriction _restriction;

        private bool _isSettingUpTranslateTarget;
        private bool _enableReceiver = false;
        private bool _isSetupFromSelectionChanged;

        private bool _enableDiarization = false; // 預設關閉說話者辨識

        private AudioMixingMode _audioMixingMode = AudioMixingMode.Off;
        private bool _isSttTextFormattingChecked = false;
        private MicrophoneNoiseReduction _microphoneNoiseReductionStatus = MicrophoneNoiseReduction.Off;
        /// <summary>
        /// Despite its name this holds a PrefinalResultContent value, not a bool. It starts at
        /// AISBuildInFeature, the same value Setting pairs with radio index 0.
        /// </summary>
        private PrefinalResultContent _isPrefinalMinimalChecked = PrefinalResultContent.AISBuildInFeature;
        private string _amplificationValue = ASRConstants.NoiseGateThreshold;

        private string _systemVolumeAmplify = ASRConstants.SystemVolumeAmplifyDefaultValue;

        public TranscriberConfigDialog()
        {
            // This must run before Setting, because Setting reads and writes named controls that
            // exist only after the component is initialized.
            InitializeComponent();

            Setting();
        }

        /// <summary>
        /// Maps the combo index into the field: 0 gives false and 1 gives true. Any other index,
        /// including -1 when nothing is selected, leaves the field unchanged.
        /// </summary>
        private void ShowOriginalTranscript()
        {
            switch (this.ComboBoxShowOriginalTranscript.SelectedIndex)
            {
                case 0:
                    _enableShowOriginalText = false;
                    break;
                case 1:
                    _enableShowOriginalText = true;
                    break;
            }
        }

        /// <summary>
        /// Works in the reverse direction, pushing the view model flag into the combo index. The
        /// switch on a bool covers both values, so an index is always set.
        /// </summary>
        private void ShowOriginalTranscript2()
        {
            switch (this.ViewModel.ShowOriginalText)
            {
                case false:
                    this.ComboBoxShowOriginalTranscript.SelectedIndex = 0;
                    break;
                case true:
                    this.ComboBoxShowOriginalTranscript.SelectedIndex = 1;
                    break;
            }
        }

        /// <summary>
        /// Maps the combo index to the formatting flag: index 0 clears it and index 1 sets it. Any
        /// other index leaves the previous value in place.
        /// </summary>
        private void ShowTranscriptEnhancementOrPolishing()
        {
            switch (this.ComboBoxShowTranscriptEnhancementOrPolishing.SelectedIndex)
            {
                case 0:
                    _isSttTextFormattingChecked = false;
                    break;
                case 1:
                    _isSttTextFormattingChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Reverse of the method above: the view model's SttTextFormatting flag selects index 0 or
        /// 1.
        /// </summary>
        private void ShowTranscriptEnhancementOrPolishing2()
        {
            switch (this.ViewModel.SttTextFormatting)
            {
                case false:
                    this.ComboBoxShowTranscriptEnhancementOrPolishing.SelectedIndex = 0;
                    break;
                case true:
                    this.ComboBoxShowTranscriptEnhancementOrPolishing.SelectedIndex = 1;
                    break;
            }
        }

        private void Setting()
        {
            this.ViewModel.MicrophoneGain = _amplificationValue;

            this.ViewModel.SttLanguages = TranscriberHelper.GetReceiverSttLanguageCollection();

            this.ViewModel.AiDenoisingIsChecked = false;

            this.ViewModel.RealtimeDenoisingOption = MicrophoneNoiseReduction.Off;

            this.RadioButtonsDiarizationMode.SelectedIndex = 1; // 預設 Off (index 1)

            this.RadioButtonsPrefinalResultContent.SelectedIndex = 0; // default AI sentence break
            // Keeps the view model in step with radio index 0 chosen just above.
            this.ViewModel.IsPrefinalResultMinimalChecked = PrefinalResultContent.AISBuildInFeature;

            // 送出 RTI 模式預設關閉（避免之後 Setup 再把 UI/ViewModel 帶回 AudioMixingMode.Text）
            _enableTrans = false;
            this.ViewModel.EnableSendToRTIChecked = false;

            // 必須先讓翻譯下拉可用，才能可靠地觸發 SelectionChanged => Debug_Setup()
            // 否則 Update_ReceiverTranslateActivated() 可能不會被觸發，導致選語言時沒辦翻譯。
            this.ViewModel.ReceiverTranslateActivated = true;
            this.ComboBoxRealtimeTranslateTarget.ItemsSource = TranscriberHelper.GetTranslateReceiverTargetLanguages();

            // Turning the toggle on refills the locale list, selects its first entry, switches to
            // tab 1 and turns realtime translation off. Turning it off clears the selection and
            // returns to tab 0.
            this.ToggleSendToRTI.Toggled += delegate
            {
                if (this.ToggleSendToRTI.IsOn)
                {
                    this.PlaybackLocaleForRTI.ItemsSource = TranscriberHelper.GetReceiverSttLanguageCollection();
                    this.PlaybackLocaleForRTI.SelectedIndex = 0;
                    this.TabViewPlaybackLocaleForRTI.SelectedIndex = 1;

                    this.ViewModel.RealtimeTranslateActivated = false;
                }
                else
                {
                    this.PlaybackLocaleForRTI.SelectedIndex = -1;
                    this.TabViewPlaybackLocaleForRTI.SelectedIndex = 0;
                }
            };

            this.PlaybackLocaleForRTI.SelectionChanged += delegate
            {
                // Clearing the selection to -1 also raises SelectionChanged. This check keeps that
                // event from overwriting PlaybackCodeForRTI, so the last chosen code stays. An
                // item that is not a LanguageInfo stores null.
                if (this.PlaybackLocaleForRTI.SelectedIndex >= 0)
                {
                    TranscriberHelper.PlaybackCodeForRTI = (this.PlaybackLocaleForRTI.SelectedItem as LanguageInfo)?.LanguageTag;
                }
            };

            // The first entry of App.UILanguages becomes the selected language. If the collection
            // is empty, UiLanguage is left unchanged and the list stays empty.
            List<UiLanguage> uiLanguages = new();
            for (int i = 0; i < App.UILanguages.Count; i++)
            {
                var language = App.UILanguages[i];
                if (i == 0)
                {
                    this.ViewModel.UiLanguage = language;
                }

                uiLanguages.Add(language);
            }

            this.ViewModel.UiLanguages = uiLanguages;

            // Clearing first means a repeated call does not add the saved templates twice.
            this.ViewModel.SummaryTemplateItems.Clear();
            foreach (var item in AppContext.Settings.UserDefinedSummaryTemplates.Items)
            {
                this.ViewModel.SummaryTemplateItems.Add(item);
            }

            // A null or empty saved role falls back to the first preset, and the view model and
            // the helper receive the same value.
            var presetRole = string.IsNullOrEmpty(AppContext.Settings.Role) ? ASRConstants.PresetRoleList[0] : AppContext.Settings.Role;
            this.ViewModel.SpeakerNamePreset = presetRole;
            TranscriberHelper.Role = presetRole;

            // Setting finishes with realtime translation switched on. The toggle handler turns it
            // off again only when send-to-RTI is switched on later.
            this.ViewModel.RealtimeTranslateActivated = true;
        }

        private void ShowSpeakerDiarizationStartTimeFromCurrentTime()
        {
            // Records the current local time as the diarization start.
            TranscriberHelper.SpeakerDiarizationStartTime = DateTime.Now;
        }

        private void ViewModel_Role_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is AutoSuggestBox autoSuggestBox)
            {
                // Empty or whitespace-only text is ignored, so clearing the box keeps the previous
                // role.
                var text = autoSuggestBox.Text.Trim();
                if (!string.IsNullOrEmpty(text))
                {
                    TranscriberHelper.Role = text;
                }
            }
        }

        private void ViewModel_Role_SuggestionChosen(object sender, AutoSuggestBoxSuggestionChosenEventArgs e)
        {
            // Preset entries are resource keys, so the placeholder shows their localized text,
            // while custom text is shown as typed. The raw key or text is what gets stored as the
            // role.
            if (e.SelectedItem is string selectedItem)
            {
                if (ASRConstants.PresetRoleList.Contains(selectedItem))
                {
                    this.ViewModel.RolePlaceholder = AppContext.GlobalResourceProvider.GetLocalizedString(selectedItem);
                }
                else
                {
                    this.ViewModel.RolePlaceholder = selectedItem;
                }

                TranscriberHelper.Role = selectedItem;
            }
        }

        private void ViewModel_Role_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            // This follows the same path as the suggestion handler but uses the submitted query,
            // which is not trimmed here, unlike in TextChanged. A null query fails the pattern
            // match and changes nothing.
            if (args.QueryText is string selectedItem)
            {
                if (ASRConstants.PresetRoleList.Contains(selectedItem))
                {
                    this.ViewModel.RolePlaceholder = AppContext.GlobalResourceProvider.GetLocalizedString(selectedItem);
                }
                else
                {
                    this.ViewModel.RolePlaceholder = selectedItem;
                }

                TranscriberHelper.Role = selectedItem;
            }
        }
    }

}
