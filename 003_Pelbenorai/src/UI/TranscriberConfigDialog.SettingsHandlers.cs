/*
 * Supplies the settings dialog's display-text helpers, visibility helpers and menu, switch and
 * button handlers. Text helpers turn a view-model value (an index, enum, locale or flag) into a
 * localized string. The static visibility helpers turn flags and language info into Visible or
 * Collapsed. Menu handlers read the clicked MenuFlyoutItem's string Tag, parse it into an int or
 * enum and write it to the view model; most then await CalculateAndDisplayRemainingTimeAsync so
 * the remaining-time display follows the new choice. The three toggle handlers skip that
 * recalculation until the view model reports IsInitConfigFinished.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Runtime.InteropServices.WindowsRuntime;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;
using Pelbenor.ai.UI.WordSetUI;
using TelnoVio;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Devices.Enumeration;
using Windows.Media.Devices;
using Windows.Media.Devices.Core;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Windows.Graphics;
using Windows.Media.Playback;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Features.CloudTranslation.Services;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Dialogs;
using Windows.Media.Core;
using Windows.Storage.AccessCache;
using Windows.Storage.Pickers;
using Windows.UI;
using Windows.UI.Text;
using Microsoft.UI.Text;
using WinUIEx;
using DevWinUI.Controls;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using Windows.ApplicationModel.Appointments;
using System.Runtime.CompilerServices;
using Windows.Media.MediaProperties;
using Windows.Media.Render;
using Windows.Storage;
using System.Data;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : BaseContentDialog
    {
        /// <summary>
        /// Returns the channel's title with the localized in-use suffix appended when IsOnAir is
        /// set. A null channel yields an empty string instead of throwing, so a binding can pass a
        /// channel that is not selected.
        /// </summary>
        private string ChannelDisplayTitle(ChannelInfo channel)
        {
            if (channel == null) return string.Empty;

            if (channel.IsOnAir)
            {
                return $"{channel.Title} ({ViewModel.MyLanguageHelper.IN_USE_})";
            }
            return channel.Title;
        }

        /// <summary>
        /// When isAuto is set, the speed is ignored and a fixed sentence is returned. Otherwise the
        /// speed is converted to a timeout in milliseconds, divided by 1000 and formatted to one
        /// decimal, then put in place of the "%@" placeholder in the localized template. For
        /// example, a 1500 ms timeout gives "1.5".
        /// </summary>
        private string SegmentationSpeedValueText(double speed, bool isAuto)
        {
            if (isAuto)
            {
                return MyLanguageHelper.The_system_breaks_sentences_automatically_based_on_meaning_;
            }

            var seconds = TimeoutMsSpeedConverter.SpeedToTimeoutMs(speed) / 1000.0;
            // The invariant culture keeps the decimal separator a dot whatever the user's regional
            // settings are.
            var format = seconds.ToString("0.0", CultureInfo.InvariantCulture);
            return MyLanguageHelper.Breaks_after_a____second_pause_.Replace("%@", format);
        }

        /// <summary>
        /// Indexes 0, 1 and 2 map to normal, fast and very fast. Any other index falls back to
        /// normal, so a stored value that is out of range still shows a label.
        /// </summary>
        private string SpeechRateText(int index)
        {
            return index switch
            {
                0 => MyLanguageHelper.Normal_,
                1 => MyLanguageHelper.Fast_,
                2 => MyLanguageHelper.Very_Fast_,
                _ => MyLanguageHelper.Normal_,
            };
        }

        /// <summary>
        /// The bilingual pseudo-locale LanguageInfo.LocaleForBiT gets its own label. Any other
        /// locale is looked up, and a locale the helper does not know yields an empty string.
        /// </summary>
        private string PlaybackLocaleText(string locale)
        {
            if (locale.Equals(LanguageInfo.LocaleForBiT))
            {
                return MyLanguageHelper.Bilingual_Playback_;
            }
            else
            {
                var languageInfo = MyLanguageHelper.GetLanguageInfo(locale, "");
                return languageInfo == null ? "" : languageInfo.LocalizedTitle;
            }
        }

        private void SpeechRate_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must hold the index as a numeric string, because int.Parse throws on
            // anything else. The tags in the markup must therefore match the indexes that
            // SpeechRateText maps.
            ViewModel.SpeechRateForRTI = int.Parse((string)((MenuFlyoutItem)sender).Tag);
        }

        /// <summary>
        /// Index 0 means full sentence and 1 means instant; any other value is shown as full
        /// sentence.
        /// </summary>
        private string HandlingModeText(int index)
        {
            return index switch
            {
                0 => MyLanguageHelper.Full_Sentence_,
                1 => MyLanguageHelper.Instant_,
                _ => MyLanguageHelper.Full_Sentence_,
            };
        }

        private async void HandlingMode_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.TranslateSimultaneousMode = int.Parse((string)((MenuFlyoutItem)sender).Tag);
            // The handling mode affects remaining time, so the estimate is refreshed after the
            // mode is stored.
            await ViewModel.CalculateAndDisplayRemainingTimeAsync();
        }

        private async void SttRefinementEnableModelType_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must be the exact name of a ModelType member. This Enum.Parse overload is
            // case-sensitive and throws on a mismatch.
            var modelType = (SttRefinementConfig.ModelType)Enum.Parse(typeof(SttRefinementConfig.ModelType), (string)((MenuFlyoutItem)sender).Tag);
            ViewModel.SttRefinementEnableModelType = modelType;
            await ViewModel.CalculateAndDisplayRemainingTimeAsync();
        }

        private async void DiarizationMode_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            var requestedMode = Enum.Parse<SpeakerDiarizationMode>((string)((MenuFlyoutItem)sender).Tag);
            // The requested mode goes through ValidateMicSeparation8chAsync first, and only the
            // mode that call returns is applied. The user's choice can therefore be replaced by
            // the outcome of that check.
            var actualMode = await ViewModel.ValidateMicSeparation8chAsync(requestedMode);

            ViewModel.UserSelectDiarizationMode(actualMode);
        }

        private async void MicSeparation8chGuide_OpenButton_Click(object sender, RoutedEventArgs e)
        {
            const string micSeparation8chGuideManualUrl =
                "https://docs.example/instruction/mic-speaker-guide";
            // Hands the URI to the system's default handler; the launch result is not checked.
            await Windows.System.Launcher.LaunchUriAsync(new Uri(micSeparation8chGuideManualUrl));
        }

        private void MicSeparation8chGuide_CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the view-model flag hides the guide panel.
            this.ViewModel.ShowMicSeparation8chGuide = false;
        }

        private string CloudTranslationHandlingModeText(bool isInstantMode)
        {
            return isInstantMode ? MyLanguageHelper.Instant_ : MyLanguageHelper.Full_Sentence_;
        }

        private async void CloudTranslationHandlingMode_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            var mode = int.Parse((string)((MenuFlyoutItem)sender).Tag);

            // Tag "1" turns instant mode on, and any other number turns it off.
            ViewModel.CloudTranslationInstantMode = (mode == 1);
            await ViewModel.CalculateAndDisplayRemainingTimeAsync();
        }

        private void WordSet_Add_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
        }

        private async void WordSet_Manage_MenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            // The manager opens modally, centered on the parent window. After it closes, the
            // word-set list is rebuilt with the Id of the currently selected set passed in.
            var wordSetManager = new WordSetManager(this.MyParentWindow);
            await wordSetManager.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            this.ViewModel.UpdateWordSetList(ViewModel.SelectedWordSet.Id);
        }

        private void OpenModelManagerButton_Click(object sender, RoutedEventArgs e)
        {
            // The null-conditional calls make this do nothing when there is no main window or main
            // page.
            App.MainWindow?.MainPage?.OpenModelManagerWindow();
        }

        /// <summary>
        /// Static so that markup function bindings can combine two boolean properties into one
        /// value.
        /// </summary>
        public static bool BothTrue(bool a, bool b)
        {
            return a && b;
        }

        private async void AddSttLanguageButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicks that App.IsRapidClick flags are ignored, so a quick double click does not
            // open two picker windows.
            if (App.IsRapidClick())
            {
                return;
            }

            var dialog = new LanguagePickerWindow(
                this.MyParentWindow,
                LanguagePickerPanelUserControlViewModel.DataOptions.Default);
            await dialog.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            // A language is added only when the picker was confirmed and returned a non-empty
            // locale. The remaining time is then recalculated because the language set has
            // changed.
            if (dialog.IsClickOk && dialog.ResultLanguageInfo.Locale != "")
            {
                ViewModel.AddSttLanguage(dialog.ResultLanguageInfo);
                await ViewModel.CalculateAndDisplayRemainingTimeAsync();
            }
        }

        /// <summary>
        /// Saves a copy of the backend sample file to a place the user picks. The picker offers a
        /// single file type, named after the sample's extension in upper case: "sample.wav" gives
        /// the choice "WAV" with ".wav".
        /// </summary>
        private async void DownloadSampleFileButton_Click(object sender, RoutedEventArgs e)
        {
            var sampleFileName = ViewModel.BackendSampleFileDisplayName;
            var savePicker = new FileSavePicker();
            // The picker is tied to the window handle before use, as WinUI desktop apps require.
            WindowHelper.InitializeWithWindow(savePicker);
            savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            savePicker.FileTypeChoices.Add(
                Path.GetExtension(sampleFileName).TrimStart('.').ToUpperInvariant(),
                new List<string> { Path.GetExtension(sampleFileName) });
            savePicker.SuggestedFileName = sampleFileName;

            var file = await savePicker.PickSaveFileAsync();
            // If the user cancels, file is null and nothing is copied.
            if (file != null)
            {
                var folder = await StorageFolder.GetFolderFromPathAsync(ViewModel.BackendSampleDirectory);
                // If the sample is missing from BackendSampleDirectory, the cast yields null and
                // the copy is skipped without an error.
                var sourceFile = await folder.TryGetItemAsync(sampleFileName) as StorageFile;
                if (sourceFile != null)
                {
                    // Overwrites the picked target with the sample's contents.
                    await sourceFile.CopyAndReplaceAsync(file);
                }
            }
        }

        private async void EnableSpeakerDiarizationSwitch_Toggled(object sender, RoutedEventArgs e)
        {
            if (sender is ToggleSwitch toggleSwitch)
            {
                ViewModel.EnableSpeakerDiarization = toggleSwitch.IsOn;
                // Toggled also fires when IsOn changes in code. The IsInitConfigFinished check
                // keeps the dialog from recalculating while its settings are still being filled
                // in.
                if (ViewModel.IsInitConfigFinished)
                {
                    await ViewModel.CalculateAndDisplayRemainingTimeAsync();
                }
            }
        }

        private async void EnableRTISwitch_Toggled(object sender, RoutedEventArgs e)
        {
            if (sender is ToggleSwitch toggleSwitch)
            {
                ViewModel.EnableRTI = toggleSwitch.IsOn;

                // Same guard as the diarization switch: no recalculation during initialization.
                if (ViewModel.IsInitConfigFinished)
                {
                    await ViewModel.CalculateAndDisplayRemainingTimeAsync();
                }
            }
        }

        private async void EnableCloudTranslationTtsSwitch_Toggled(object sender, RoutedEventArgs e)
        {
            if (sender is ToggleSwitch toggleSwitch)
            {
                ViewModel.EnableCloudTranslationTts = toggleSwitch.IsOn;

                // Same guard: the estimate is refreshed only after initialization has finished.
                if (ViewModel.IsInitConfigFinished)
                {
                    await ViewModel.CalculateAndDisplayRemainingTimeAsync();
                }
            }
        }

        private void MySummaryMenuFlyout_Opening(object sender, object e)
        {
            // The flyout is rebuilt each time it opens, with showAll passed as false, so it
            // reflects the helper's current templates.
            var showAll = false;
            _summaryTemplateMenuHelper.BuildMenuFlyout(MySummaryMenuFlyout, showAll);
        }

        /// <summary>
        /// Called when a template is picked from the menu; the choice is stored as the selected
        /// summary template.
        /// </summary>
        private void OnTemplateSelected(object? sender, SummaryTemplateItem template)
        {
            ViewModel.SelectedSummaryTemplateItem = template;
        }

        /// <summary>
        /// Formats the count against the limit; 2 of 3 gives "(2/3)".
        /// </summary>
        public static string SttLanguageSelectionStateText(int selectedCount, int limit)
        {
            return $"({selectedCount}/{limit})";
        }

        /// <summary>
        /// Visible only when RTI is allowed and a translation language is set and reports IsOn. A
        /// null language collapses the row.
        /// </summary>
        public static Visibility RTI_Visibility(bool canUseRTI, LanguageInfo? translationLanguageInfo)
        {
            return canUseRTI && translationLanguageInfo != null && translationLanguageInfo.IsOn()
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        /// <summary>
        /// Shown only for bidirectional translation, where choosing a playback locale, including
        /// bilingual playback, applies.
        /// </summary>
        public static Visibility PlaybackLocaleForRTI_Visibility(LanguageInfo? translationLanguageInfo)
        {
            return translationLanguageInfo != null && translationLanguageInfo.IsBidirectionalTranslation()
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        /// <summary>
        /// The refinement property rows are hidden when refinement is Off.
        /// </summary>
        public static Visibility SttRefinementProperty_Visibility(SttRefinementConfig.ModelType modelType)
        {
            return modelType == SttRefinementConfig.ModelType.Off
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        /// <summary>
        /// Basic and Advanced get their own labels; Off and any other value show the Off label.
        /// </summary>
        public string SttRefinementModelTypeText(SttRefinementConfig.ModelType modelType)
        {
            return modelType switch
            {
                SttRefinementConfig.ModelType.Basic => MyResourceProvider.Locale.Basic__Speed_first_,
                SttRefinementConfig.ModelType.Advanced => MyResourceProvider.Locale.Advanced__Quality_first_,
                _ => MyResourceProvider.Locale.Off_
            };
        }

        /// <summary>
        /// Each diarization mode has its own label; any other value, including off, shows the Off
        /// label.
        /// </summary>
        public string DiarizationModeText(SpeakerDiarizationMode mode)
        {
            return mode switch
            {
                SpeakerDiarizationMode.Voiceprint => MyLanguageHelper.By_voiceprint_,
                SpeakerDiarizationMode.Microphone => MyLanguageHelper.By_microphone_,
                SpeakerDiarizationMode.Combined => MyLanguageHelper.By_microphone_and_voiceprint_,
                _ => MyLanguageHelper.Off_
            };
        }

        /// <summary>
        /// The three diarization modes get a description; any other mode yields an empty string, so
        /// no description text appears.
        /// </summary>
        public string DiarizationModeDescriptionText(SpeakerDiarizationMode mode)
        {
            return mode switch
            {
                SpeakerDiarizationMode.Voiceprint =>
                    MyLanguageHelper.Separates_speakers_by_voiceprint__suitable_for_any_audio_setup_,

                SpeakerDiarizationMode.Microphone =>
                    MyLanguageHelper.Separates_speakers_by_microphone_for_the_highest_accuracy__canno_,

                SpeakerDiarizationMode.Combined =>
                    MyLanguageHelper.Uses_the_microphone_for_on_site_speakers_and_voiceprints_for_onl_,

                _ => string.Empty
            };
        }
    }
}
