/*
 * Backs a WinUI content dialog that creates or edits a TranscriberConfig through a
 * TranscriberConfigDialogViewModel, which holds all editable state. The constructor builds the
 * view model and a summary-template helper, and the Loaded and Unloaded handlers switch the view
 * model's messenger on and off. Each dropdown menu is rebuilt from a view-model list every time it
 * opens, and each item's Tag carries the value that its click handler writes back to the view
 * model. The Start and Save paths both call MakeFinishConfig to turn the view model into a new
 * FinishConfig before closing with Ok. The Save path also broadcasts that config, and the Start
 * path may take a snapshot and begin a fly animation first.
 */
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.UserControls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.UI.ViewManagement;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using static Pelbenor.ai.UI.TranscriberConfigDialogViewModel;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialog :
    BaseContentDialog
{
    /// <summary>
    /// Loads summary templates and raises TemplateSelected, which is routed to OnTemplateSelected
    /// for the life of the dialog.
    /// </summary>
    private readonly SummaryTemplateMenuHelper _summaryTemplateMenuHelper;

    public TranscriberConfigDialogViewModel ViewModel { get; }

    public TranscriberConfigDialog(BaseWindow baseWindow, TranscriberConfig config, TranscriberConfigDialogViewModel.ActionType actionType = ActionType.Create, bool isBatchMode = false) : base(baseWindow)
    {
        // The view model is assigned before InitializeComponent, so ViewModel is already set when
        // the markup is initialized.
        ViewModel = new TranscriberConfigDialogViewModel(config, actionType, isBatchMode);
        _summaryTemplateMenuHelper = new SummaryTemplateMenuHelper();
        _summaryTemplateMenuHelper.TemplateSelected += OnTemplateSelected;
        this.InitializeComponent();
        // Template loading is fire-and-forget: the constructor does not wait for it, so templates
        // may arrive after the dialog appears, and faults of that task are not observed here.
        _ = _summaryTemplateMenuHelper.LoadTemplatesAsync();
        this.Unloaded += TranscriberConfigDialog_Unloaded;
        this.Loaded += TranscriberConfigDialog_Loaded;

        // ViewModel has logic of asking user by UI (BaseWindow),
        // so passing a delegate to it.
        ViewModel.OnShowLanguageResourceSelectWindowDelegate = ShowLanguageResourceSelectWindow;
    }
    /// <summary>
    /// Removes itself before activating, so the messenger is activated once even if Loaded is
    /// raised again.
    /// </summary>
    private void TranscriberConfigDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Setup auto-update messaging
        // When the dialog is active, it should listen to messages from other windows
        // to update their display when their configs are updated
        this.Loaded -= TranscriberConfigDialog_Loaded;
        ViewModel.ActivateMessenger();
    }
    /// <summary>
    /// Counterpart of the Loaded handler; unsubscribes itself and stops the view model listening
    /// once the dialog leaves the tree.
    /// </summary>
    private void TranscriberConfigDialog_Unloaded(object sender, RoutedEventArgs e)
    {
        this.Unloaded -= TranscriberConfigDialog_Unloaded;
        ViewModel.DeactivateMessenger();
    }
    /// <summary>
    /// Lets outside code turn the translation language dropdown on or off without reaching into the
    /// dialog's controls.
    /// </summary>
    public void EnableTranslationLanguageButton(bool isEnable)
    {
        SelectTranslateLanguageDropDownButton.IsEnabled = isEnable;
    }
    /// <summary>
    /// Assigned to the view model as a delegate and shown modally over the parent window. It
    /// returns the chosen package and its override-settings flag on OK, or (null, false) when the
    /// window is closed any other way.
    /// </summary>
    public async Task<(string, bool)> ShowLanguageResourceSelectWindow(List<string> names)
    {
        LanguageResourceSelectWindow win = new LanguageResourceSelectWindow(MyParentWindow, names);
        await win.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        if (win.IsClickOk)
        {
            return (win.ViewModel.SelectedPackage, win.ViewModel.HasOverrideSettings);
        }
        return (null, false);
    }
    /// <summary>
    /// Chooses the primary button: Create shows Start, ModifyInTranscribing shows Modify and Edit
    /// shows Save, so each of these action types shows exactly one of the three buttons.
    /// </summary>
    public Visibility StartButtonVisibility(ActionType actionType)
    {
        return actionType == ActionType.Create ? Visibility.Visible : Visibility.Collapsed;
    }
    public Visibility ModifyButtonVisibility(ActionType actionType)
    {
        return actionType == ActionType.ModifyInTranscribing ? Visibility.Visible : Visibility.Collapsed;
    }
    public Visibility SaveButtonVisibility(ActionType actionType)
    {
        return actionType == ActionType.Edit ? Visibility.Visible : Visibility.Collapsed;
    }
    /// <summary>
    /// Complement of TitleTextEditVisibility. For the two built-in icons named here, the title is
    /// always read-only text; otherwise only Edit hides the text block in favour of the edit box.
    /// builtInIcon must be non-null, because Equals is called on it.
    /// </summary>
    public Visibility TitleTextBlockVisibility(ActionType actionType, string builtInIcon)
    {
        if (builtInIcon.Equals(nameof(TranscriberConfigIcon.icn_PelbenorCam4K)) ||
            builtInIcon.Equals(nameof(TranscriberConfigIcon.icn_VocalTranscriber)))
        {
            return Visibility.Visible;
        }
        return (actionType == ActionType.Edit) ? Visibility.Collapsed : Visibility.Visible;
    }
    public Visibility TitleTextEditVisibility(ActionType actionType, string builtInIcon)
    {
        // For the two built-in icons the editable title stays hidden even in Edit mode.
        if (builtInIcon.Equals(nameof(TranscriberConfigIcon.icn_PelbenorCam4K)) ||
            builtInIcon.Equals(nameof(TranscriberConfigIcon.icn_VocalTranscriber)))
        {
            return Visibility.Collapsed;
        }

        return (actionType == ActionType.Edit) ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// The button's Tag must be a string holding an enum member name; a null or unparsable Tag
    /// makes TryParse fail and leaves the current icon unchanged.
    /// </summary>
    private void IconButton_Click(object sender, RoutedEventArgs e)
    {
        // Parse the selected icon value from the button Tag
        if (Enum.TryParse<TranscriberConfigIcon>((string)((Button)sender).Tag, out TranscriberConfigIcon value))
        {
            ViewModel.BuiltInIcon = value;
        }
    }

    private async void DisplaySelectTranslateLanguageDialogButton_Click(object sender, RoutedEventArgs e)
    {
        // Ignores the click if another one came too quickly, so two pickers cannot open at once.
        if (App.IsRapidClick()) return;

        // By default the picker offers translation-only languages; bidirectional translation is
        // added below only when every condition holds.
        LanguagePickerPanelUserControlViewModel.DataOptions flags = LanguagePickerPanelUserControlViewModel.DataOptions.Off |
            LanguagePickerPanelUserControlViewModel.DataOptions.IncludeTranslationOnly;

        // Bidirectional needs the license capability and exactly two STT languages. When
        // UsedLocales is non-null, it joined with the STT locales must still give exactly two
        // distinct locales. Example: STT en-US and ja-JP with UsedLocales {en-US} gives {en-US,
        // ja-JP}, a count of 2, so it is allowed; with UsedLocales {fr-FR} the count is 3, so it
        // is not.
        if ((App.GetService<LicenseManager>().Capability & LicenseManager.CapabilityFlags.TranscriptBiDirectionalTranslation) != 0
            && ViewModel.SttLanguages.Count == 2)
        {
            if (ViewModel.UsedLocales == null)
            {
                flags |= LanguagePickerPanelUserControlViewModel.DataOptions.BidirectionalTranslation;
            }
            else
            {
                HashSet<string> usedLocales = new(ViewModel.UsedLocales);
                foreach (var x in ViewModel.SttLanguages)
                {
                    usedLocales.Add(x.Locale);
                }
                if (usedLocales.Count == 2)
                {
                    flags |= LanguagePickerPanelUserControlViewModel.DataOptions.BidirectionalTranslation;
                }
            }
        }
        // The current translation locale is passed in so the picker opens on the existing choice.
        LanguagePickerWindow win = new(MyParentWindow, flags,
            ViewModel.SelectedTranslateLanguageInfo.Locale, 1, true);
        await win.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        // The view model changes only on OK; after a confirmed choice the remaining time is
        // recalculated and displayed again.
        if (win.IsClickOk)
        {
            ViewModel.SelectedTranslateLanguageInfo = win.ResultLanguageInfo;
            await ViewModel.CalculateAndDisplayRemainingTimeAsync();
        }
    }
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;
        Cancel();
    }

    public TranscriberConfig FinishConfig { get; private set; }


    /// <summary>
    /// Builds a fresh config rather than changing MyConfig. Id, IsRecordRestricted and
    /// MaxRecordSeconds are copied from the original, and everything else comes from the view
    /// model. ContentType falls back to "General" when the selected template has no Id, and
    /// SelectedSummaryTemplateItem itself must be non-null. ProfanityOption is 0 with the filter on
    /// and 2 with it off. ChannelID becomes an empty string when no channel is selected.
    /// </summary>
    private void MakeFinishConfig()
    {
        FinishConfig = new TranscriberConfig
        {
            Id = ViewModel.MyConfig.Id,
            Title = ViewModel.Title,
            BuiltInIcon = ViewModel.BuiltInIcon.ToString(),
            ContentType = ViewModel.SelectedSummaryTemplateItem.Id ?? "General",
            EnableCaption = ViewModel.EnableCaption,
            ShouldVerify = false,   // Not supported.
            SpeechServiceConfig = new SpeechServiceConfig
            {
                Engine = ViewModel.SelectedSttEngine,
                SpeechRecognitionLanguages = ViewModel.SttLanguages.Select(x => x.locale).ToArray(),
                SilenceSegmentationTimeoutMs = ViewModel.TranscribeSegmentationTimeoutMs,
                EnableSpeakerDiarization = ViewModel.EnableSpeakerDiarization,
                EnableMicSeparation = ViewModel.EnableMicSeparation,
                ProfanityOption = ViewModel.EnableProfanityFilter ? 0 : 2, // Masked : Raw
                AudioFilenamePath = ViewModel.ImportAudioFilePath,
                AudioFileSeconds = ViewModel.ImportAudioFileSeconds
            },
            SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig
            {
                InputMicrophone = ViewModel.GetSelectedMicrophoneName(),
                InputSpeaker = ViewModel.GetSelectedSpeakerName(),
                ChannelNames = ViewModel.GetChannelNames()
            },
            TranslationConfig = new TranslationConfig // Real-time interpretation
            {
                EnableRTI = ViewModel.EnableRTI,
                SpeakerForRTI = ViewModel.GetSelectedSpeakerForRTIName(), // Output speaker
                SpeechRateForRTI = ViewModel.SpeechRateForRTI,
                PlaybackLocaleForRTI = ViewModel.PlaybackLocaleForRTI,
                LanguageLocale = ViewModel.SelectedTranslateLanguageInfo.Locale,
                TranslationMode = ViewModel.TranslateSimultaneousMode
            },
            WordSetId = ViewModel.GetSelectedWordSetId(),
            IsRecordRestricted = ViewModel.MyConfig.IsRecordRestricted,
            MaxRecordSeconds = ViewModel.MyConfig.MaxRecordSeconds,
            SttRefinementConfig = new SttRefinementConfig
            {
                EnableModelType = ViewModel.SttRefinementEnableModelType,
                ContextDescription = ViewModel.SttRefinementContextDescription,
                HideOriginalTranscript = ViewModel.SttRefinementHideOriginalTranscript
            },
            CloudTranslationConfig = new CloudTranslationConfig
            {
                ChannelID = ViewModel.SelectedChannel != null ? ViewModel.SelectedChannel.Id : string.Empty,
                TtsAvailability = ViewModel.EnableCloudTranslationTts,
                InstantMode = ViewModel.CloudTranslationInstantMode
            },
        };
    }

    /// <summary>
    /// FinishConfig is built before it is sent, so listeners on WeakReferenceMessenger.Default
    /// receive the final values before the dialog closes.
    /// </summary>
    private void SaveAndApplyButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;
        MakeFinishConfig();
        WeakReferenceMessenger.Default.Send(new UpdateTranscriberConfigMessage(FinishConfig));
        Ok();
    }

    /// <summary>
    /// Async void handler: the snapshot is awaited before Ok, so the dialog is still open while its
    /// image is captured.
    /// </summary>
    private async void OkButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;
        MakeFinishConfig();

        // Capture snapshot before closing dialog
        await SnapshotConfirm();

        // In batch mode, start fly animation before closing
        if (ViewModel.IsBatchMode && ConfirmSnapshot != null)
        {
            // Render task in main window
            FlyAnimationTask = App.MainWindow?.MainPage.AnimateFileFlyToTaskManager(ConfirmSnapshot, ConfirmSnapshotSize);
            if (FlyAnimationTask != null)
            {
                Opacity = 0;
            }
        }
        Ok();
    }

    /// <summary>
    /// In batch mode, save a snapshot PNG image for Flyout usage after Confirm is clicked.
    /// Returns the snapshot and the size of the snapshot (including margin and padding)
    /// </summary>
    public RenderTargetBitmap ConfirmSnapshot { get; private set; }
    /// <summary>
    /// Stays null unless batch mode produced a snapshot and a main window was available to start
    /// the animation.
    /// </summary>
    public Task FlyAnimationTask { get; private set; }
    public Size ConfirmSnapshotSize { get; private set; }

    /// <summary>
    /// Clear removes the previous items, so each opening shows only the current microphone names,
    /// and each item gets its click handler again.
    /// </summary>
    private void InputMicrophone_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();
            foreach (string name in ViewModel.MicrophoneNames)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = name,
                    Tag = name
                };
                menuItem.Click += InputMicrophone_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    private void InputMicrophone_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        // The Tag holds the device name itself, so the selection is stored by name.
        ViewModel.SelectedMicrophone = (string)((MenuFlyoutItem)sender).Tag;
    }

    /// <summary>
    /// Same rebuild-on-open pattern as the microphone menu, but over SpeakerNames.
    /// </summary>
    private void InputSpeaker_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();
            foreach (string name in ViewModel.SpeakerNames)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = name,
                    Tag = name
                };
                menuItem.Click += InputSpeaker_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    private void InputSpeaker_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.SelectedSpeaker = (string)((MenuFlyoutItem)sender).Tag;
    }

    /// <summary>
    /// Rebuilt on each opening from SpeakerNamesForRTI, the output devices that can receive
    /// interpreted speech.
    /// </summary>
    private void OutputSpeakerForRTI_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();
            foreach (string name in ViewModel.SpeakerNamesForRTI)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = name,
                    Tag = name
                };
                menuItem.Click += OutputSpeakerForRTI_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    private void OutputSpeakerForRTI_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.SelectedSpeakerForRTI = (string)((MenuFlyoutItem)sender).Tag;
    }

    /// <summary>
    /// With a bidirectional translation target and exactly two STT languages, the menu lists a
    /// bilingual item tagged with the translation locale, then one item per STT language. Otherwise
    /// it lists only the translation language. Example: STT en-US and ja-JP give three items.
    /// </summary>
    private void PlaybackLocaleForRTI_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();

            MenuFlyoutItem menuItem;
            List<LanguageInfo> list = [];
            if (ViewModel.SelectedTranslateLanguageInfo.IsBidirectionalTranslation()
                && ViewModel.SttLanguages.Count == 2)
            {
                // Translation type, and exactly two languages chosen
                menuItem = new MenuFlyoutItem
                {
                    Text = MyLanguageHelper.Bilingual_Playback_,
                    Tag = ViewModel.SelectedTranslateLanguageInfo.locale
                };
                menuItem.Click += PlaybackLocaleForRTI_MenuItem_Click;
                menu.Items.Add(menuItem);
                list = ViewModel.SttLanguages.ToList();
            }
            else
            {
                // Transcribe type
                list.Add(ViewModel.SelectedTranslateLanguageInfo);
            }
            foreach (LanguageInfo info in list)
            {
                menuItem = new MenuFlyoutItem
                {
                    Text = info.LocalizedTitle,
                    Tag = info.locale
                };
                menuItem.Click += PlaybackLocaleForRTI_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    private void PlaybackLocaleForRTI_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        // Stores the locale from the item's Tag; the bilingual item stores the bidirectional
        // translation locale.
        ViewModel.PlaybackLocaleForRTI = (string)((MenuFlyoutItem)sender).Tag;
    }

    /// <summary>
    /// Each item's Tag holds the category key, not the display text, so the click handler can look
    /// the option up again.
    /// </summary>
    private void SystemGlossaryCategory_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();
            foreach (var systemGlossaryOption in ViewModel.SystemGlossaryCategoryList)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = systemGlossaryOption.DisplayName,
                    Tag = systemGlossaryOption.Category
                };
                menuItem.Click += SystemGlossaryCategory_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    private void SystemGlossaryCategory_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        var category = (string)((MenuFlyoutItem)sender).Tag;
        // The fallback SystemGlossaryCategoryList[0] is evaluated before the search runs, so the
        // list must hold at least one entry. An unmatched category selects the first entry.
        var systemGlossaryOption = ViewModel.SystemGlossaryCategoryList.FirstOrDefault(x => x.Category == category,
                                                ViewModel.SystemGlossaryCategoryList[0]);
        ViewModel.SelectedSystemGlossaryCategory = systemGlossaryOption;
    }

    /// <summary>
    /// Word sets are tagged by Id, so two sets with the same title can still be told apart.
    /// </summary>
    private void WordSets_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();
            foreach (WordSet item in ViewModel.WordSetList)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = item.Title,
                    Tag = item.Id
                };
                menuItem.Click += WordSets_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    private void WordSets_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        var id = (string)((MenuFlyoutItem)sender).Tag;
        // As with glossary categories, WordSetList[0] is read eagerly, so the list must not be
        // empty, and an unknown Id falls back to the first set.
        var wordSet = ViewModel.WordSetList.FirstOrDefault(x => x.Id == id, ViewModel.WordSetList[0]);
        ViewModel.SelectedWordSet = wordSet;
    }

    private void CloudTranslationChannel_Menu_Opening(object sender, object e)
    {
        if (sender is MenuFlyout menu)
        {
            // Re-populate menu items in case they change when the menu is opened.
            menu.Items.Clear();
            foreach (ChannelInfo channelInfo in ViewModel.Channels)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = channelInfo.Title,
                    Tag = channelInfo.Id,
                };
                // A channel that is on air shows the localized in-use label in the space normally
                // used for keyboard accelerator text.
                if (channelInfo.IsOnAir)
                {
                    menuItem.KeyboardAcceleratorTextOverride = ViewModel.MyLanguageHelper.IN_USE_;
                }
                menuItem.Click += CloudTranslationChannels_MenuItem_Click;
                menu.Items.Add(menuItem);
            }
        }
    }

    /// <summary>
    /// The view model is updated first, then remaining time is recalculated, which uses the newly
    /// selected channel.
    /// </summary>
    private async void CloudTranslationChannels_MenuItem_Click(object sender, RoutedEventArgs e)
    {
        var id = (string)((MenuFlyoutItem)sender).Tag;
        // An Id that no longer matches falls back to the first channel, and Channels must hold at
        // least one entry.
        var channel = ViewModel.Channels.FirstOrDefault(x => x.Id == id, ViewModel.Channels[0]);
        ViewModel.SelectedChannel = channel;
        await ViewModel.CalculateAndDisplayRemainingTimeAsync();
    }
}
