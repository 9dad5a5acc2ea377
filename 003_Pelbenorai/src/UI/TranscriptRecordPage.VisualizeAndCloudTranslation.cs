/*
 * Page event handlers and view-model callbacks for real-time interpretation playback settings,
 * sentence list editing and hover actions, translation language pickers, visual summary quota
 * checks, cloud translation channels, copy toasts and search and replace button states. Handlers
 * mostly read or change `ViewModel` and `MyDeveloperSettings`, then let the view model do the
 * work. Modal pickers and dialogs are wrapped in `App.MainWindow` overlay show/hide calls. Cloud
 * translation keeps one `ViewModel.cloudTranslation` module that is created on first use and later
 * connected, refreshed or disconnected through the channel window. The sentence hover handlers and
 * the sentence "more" flyout share `_openedSentenceMenuActionButtons`, so a panel stays visible
 * while its menu is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Streams;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
    {
        /// <summary>
        /// Maps the clicked playback item to a stored mode of 0, 1 or 2, saves the settings and
        /// passes the mode to the view model. If the sender is none of the three items, the mode
        /// stays unchanged but is still saved and sent again.
        /// </summary>
        private void OnRti_PlaybackModeItem_Click(object sender, RoutedEventArgs e)
        {
            var clickedItem = (ToggleMenuFlyoutItem)sender;

            // Update checked states of other items
            if (clickedItem == Rti_PlaybackModeNormalFlyoutItem)
            {
                MyDeveloperSettings.TtsRtiPlayerMode = 0;
            }
            else if (clickedItem == Rti_PlaybackModeFasterFlyoutItem)
            {
                MyDeveloperSettings.TtsRtiPlayerMode = 1;
            }
            else if (clickedItem == Rti_PlaybackModeLocalFlyoutItem)
            {
                MyDeveloperSettings.TtsRtiPlayerMode = 2;
            }

            MyDeveloperSettings.Save();
            ViewModel.ChangeTtsRtiPlayerMode(MyDeveloperSettings.TtsRtiPlayerMode);
        }

        /// <summary>
        /// Syncs the suppress-STT toggle's check mark with the stored developer setting.
        /// </summary>
        private void UpdateRti_SuppressSttItems()
        {
            Rti_SuppressSttFlyoutItem.IsChecked = MyDeveloperSettings.TtsRtiPlayerSuppressStt;
        }

        /// <summary>
        /// Stores the item's `IsChecked` value as read after the click and saves it. The view model
        /// is not told, unlike the playback mode handler.
        /// </summary>
        private void OnRti_SuppressSttItem_Click(object sender, RoutedEventArgs e)
        {
            var clickedItem = (ToggleMenuFlyoutItem)sender;

            MyDeveloperSettings.TtsRtiPlayerSuppressStt = clickedItem.IsChecked;

            MyDeveloperSettings.Save();
        }

        /// <summary>
        /// Sets the editing-speaker flag on the transcript as soon as the speaker box is about to
        /// get focus.
        /// </summary>
        private void SpeakerTextBox_GettingFocus(UIElement sender, GettingFocusEventArgs args)
        {
            ViewModel.Transcript.IsEditingSpeaker = true;
            return;
        }

        /// <summary>
        /// Enter ends speaker editing by moving focus away instead of inserting a new line.
        /// </summary>
        private void SpeakerTextBox_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                ReleaseControlFocus();
            }
        }

        /// <summary>
        /// A press on the guest grid line also releases focus, which ends any edit in progress.
        /// </summary>
        private void GuestGridLine_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            ReleaseControlFocus();
        }

        /// <summary>
        /// Looks through the list's realized containers and returns the rich edit box of the first
        /// one whose `DataContext` equals `sentence` by `==`. A sentence whose container is
        /// virtualized or not yet created gives null, as do a null list, null items or a null
        /// sentence. Any exception during the walk also ends the search with null.
        /// </summary>
        private RichEditBox FindRichEditBoxForSentence(Sentence sentence)
        {
            try
            {
                if (MySentencesView?.Items == null || sentence == null)
                {
                    return null;
                }

                int itemCount = MySentencesView.Items.Count;

                for (int i = 0; i < itemCount; i++)
                {
                    if (MySentencesView.ContainerFromIndex(i) is ListViewItem listViewItem)
                    {
                        if (listViewItem.ContentTemplateRoot is Grid grid)
                        {
                            // The box is found by its template name "MyRichEditBox", so renaming
                            // it in the item template breaks this lookup.
                            if (grid.FindName("MyRichEditBox") is RichEditBox editBox)
                            {
                                if (editBox.DataContext is Sentence editBoxSentence)
                                {
                                    if (editBoxSentence == sentence)
                                    {
                                        return editBox;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Ignores rapid repeat clicks, then opens the AI assistant modal for the current
        /// transcript, centered on this page's window.
        /// </summary>
        private async void OpenIntelligentAssistantButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            {
                return;
            }
            AiChatIntelligentAssistantModalWindow AiChatIntelligentAssistantModalWindow = new AiChatIntelligentAssistantModalWindow(ViewModel.Transcript, this.GetBaseWindow());
            await AiChatIntelligentAssistantModalWindow.ShowModalAsync(Base.BaseModalWindow.ModalType.ParentCenter);
        }

        /// <summary>
        /// Lets the user pick the live translation language and applies it to the view model, the
        /// transcript, its transcriber config and, while transcribing, the point-consuming feature
        /// flags.
        /// </summary>
        private async void DisplaySelectTranslateLanguageDialogButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            {
                return;
            }

            var languagePickerPanelUserControlViewModelDataOptions =
                UserControls.LanguagePickerPanelUserControlViewModel.DataOptions.Off | UserControls.LanguagePickerPanelUserControlViewModel.DataOptions.IncludeTranslationOnly;

            var sttLanguagesLength = ViewModel.Transcript.SttLanguages.Length;
            // Bidirectional translation is offered only for two spoken languages: either exactly
            // two STT languages, or none with a second spoken locale set. The transcript must also
            // have used at most two locales. For example, two STT languages with three used
            // locales gives no bidirectional option.
            if ((sttLanguagesLength == 2 || (sttLanguagesLength == 0 && !String.IsNullOrEmpty(ViewModel.Transcript.SpokenLocale2)))
                && (ViewModel.Transcript.UsedLocales == null || ViewModel.Transcript.UsedLocales.Count <= 2))
            {
                languagePickerPanelUserControlViewModelDataOptions |= UserControls.LanguagePickerPanelUserControlViewModel.DataOptions.BidirectionalTranslation;
            }

            // The old locale is captured before the picker opens, so the change check below
            // compares against it.
            string oldLocale = ViewModel.SelectedTranslateLanguageInfo.Locale;

            App.MainWindow.ShowWindowOverlay();
            var languagePicker = new UserControls.LanguagePickerWindow(this.GetBaseWindow(), languagePickerPanelUserControlViewModelDataOptions, oldLocale, includeBeta: true);

            try
            {
                await languagePicker.ShowModalAsync(Base.BaseModalWindow.ModalType.ParentCenter);
            }
            finally
            {
                // The overlay is hidden in `finally`, so it is cleared even if the modal throws.
                App.MainWindow.HideWindowOverlay();
            }

            if (languagePicker.IsClickOk)
            {
                ViewModel.SelectedTranslateLanguageInfo = languagePicker.ResultLanguageInfo;
                if (ViewModel.Transcript.TranscriberConfig != null)
                {
                    ViewModel.Transcript.TranscriberConfig.TranslationConfig.LanguageLocale = ViewModel.SelectedTranslateLanguageInfo.Locale;
                }
                var localeResult = ViewModel.SelectedTranslateLanguageInfo.Locale;
                ViewModel.Transcript.TranslateLocale = localeResult;

                // An ordinal comparison means any change, including case, resets the plan engine's
                // remaining-time estimate and rebuilds the text replacer word sets. Picking the
                // same locale skips both.
                if (String.Compare(oldLocale, localeResult, StringComparison.Ordinal) != 0)
                {
                    App.GetService<PelbenorPlanEngine>().ResetTranscriptionEstimatedRemainingTime();
                    ViewModel.UpdateTextReplacerHelpersWithWordSet();
                }

                // Feature points are updated only during an active transcription that has a
                // config. Translation counts as on when the locale is not the "off" locale.
                if (ViewModel.Transcript.TranscriberConfig != null && ViewModel.Transcript.IsTranscribing)
                {
                    var transcriberConfig = ViewModel.Transcript.TranscriberConfig;
                    var translationFeatureOn = transcriberConfig.TranslationConfig.LanguageLocale != Languages.LanguageInfo.LocaleForOff;
                    // Real-time translation needs both RTI and translation on. AI interpretation
                    // needs only translation. Sentence translation needs a translation mode above
                    // zero and translation on.
                    ViewModel.UpdateFeaturePoints(com.dormetro.windows.license.enums.PointConsumingTypeEnum.RealTimeTranslation, transcriberConfig.EnableRTI && translationFeatureOn);
                    ViewModel.UpdateFeaturePoints(com.dormetro.windows.license.enums.PointConsumingTypeEnum.AIInterpretation, translationFeatureOn);
                    ViewModel.UpdateFeaturePoints(com.dormetro.windows.license.enums.PointConsumingTypeEnum.SentenceTranslation, transcriberConfig.TranslationMode > 0 & translationFeatureOn);
                }
            }
        }

        private async void VisualizeButton_Click(object sender, RoutedEventArgs e)
        {
            // Licensed users can exceed the free limit
            var isLicensed = App.GetService<LicenseManager>()?.VisualSummaryQuotaInfo != null;
            // A free user whose visual summary count has reached `MaxFreeCount` sees the limit
            // dialog and gets no picker. A missing statistics service lets the click through.
            if (!isLicensed)
            {
                var statisticsService = App.GetService<VisualSummaryStatisticsService>();
                if (statisticsService != null && statisticsService.TotalCount >= VisualSummaryStatisticsService.MaxFreeCount)
                {
                    await ShowVisualLimitReachedDialogAsync();
                    return;
                }
            }
            // The mode picker is not awaited, so this handler returns at once; a mode confirmed in
            // it generates its visual summary through SelectVisualModeCommand.
            VisualModePickerButton_Click(sender, e);
        }

        /// <summary>
        /// Ignores rapid clicks, then checks in order: a read-only visual summary shows the feature
        /// dialog, an unlicensed user at the free count shows the limit dialog, and otherwise the
        /// regenerate command runs.
        /// </summary>
        private async void RegenerateVisualizedImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            {
                return;
            }

            // Check read-only status
            if (ViewModel.IsVisualSummaryReadOnly)
            {
                await ShowFeatureNotAvailableDialogAsync();
                return;
            }

            // Check license-based restriction (free user, no quota info)
            // Licensed users can exceed the free limit
            var isLicensed = App.GetService<LicenseManager>()?.VisualSummaryQuotaInfo != null;
            if (!isLicensed)
            {
                var statisticsService = App.GetService<VisualSummaryStatisticsService>();
                // Here the free cap is the literal 30: a free user with `TotalCount` 30 or more is
                // stopped, and one at 29 may regenerate.
                if (statisticsService != null && statisticsService.TotalCount >= 30)
                {
                    await ShowVisualLimitReachedDialogAsync();
                    return;
                }
            }

            await ViewModel.RegenerateVisualizedImageCommand.ExecuteAsync(null);
        }

        /// <summary>Set when one of the page's visual summary dialogs has been shown.</summary>
        private bool IsDialogShown { get; set; }

        /// <summary>
        /// Shows a dialog when the visual generation quota is exhausted.
        /// </summary>
        private async Task ShowVisualLimitReachedDialogAsync()
        {
            // The flag is set and the overlay shown before the dialog, and the overlay is hidden
            // once the dialog returns with any result.
            IsDialogShown = true;
            App.MainWindow.ShowWindowOverlay();

            ContentDialog dialog = new ContentDialog
            {
                Title = ViewModel.MyLanguageHelper.Reached_Limit_Of_How_Many_In_Visualized_Summary_,
                CloseButtonText = ViewModel.MyLanguageHelper.Cancel_,
                PrimaryButtonText = ViewModel.MyLanguageHelper.Copy_LANNENO_PLUS_,
                DefaultButton = ContentDialogButton.Primary,
                Content = new StackPanel()
                {
                    Children =
                    {
                        new TextBlock { Text = ViewModel.MyLanguageHelper.Visualized_summary_limit_reason_ },
                        new TextBlock { Text = "www.app-site.example/plus" }
                    }
                },
                XamlRoot = this.XamlRoot
            };

            ContentDialogResult result = await dialog.ShowAsync();
            App.MainWindow.HideWindowOverlay();

            // The primary button copies the text of `Constant.SiteLanneNo_UrlForPlus` to the
            // clipboard. The main window's shared `DataPackage` is first initialized with the
            // window handle. Cancel or dismiss copies nothing.
            if (result == ContentDialogResult.Primary)
            {
                WinRT.Interop.InitializeWithWindow.Initialize(App.MainWindow.DataPackage, App.MainWindow.WindowHandle);
                App.MainWindow.DataPackage.RequestedOperation = DataPackageOperation.Copy;
                App.MainWindow.DataPackage.SetText(Constant.SiteLanneNo_UrlForPlus);
                Clipboard.SetContent(App.MainWindow.DataPackage);
            }
        }

        /// <summary>
        /// Shows a dialog when the feature is not available (read-only mode).
        /// </summary>
        private async Task ShowFeatureNotAvailableDialogAsync()
        {
            // Same overlay, flag and clipboard pattern as the limit dialog, but with the
            // pro-feature title and wrapped text up to 400 pixels wide.
            IsDialogShown = true;
            App.MainWindow.ShowWindowOverlay();

            ContentDialog dialog = new ContentDialog
            {
                Title = ViewModel.MyLanguageHelper.Pro_Feature,
                CloseButtonText = ViewModel.MyLanguageHelper.Cancel_,
                PrimaryButtonText = ViewModel.MyLanguageHelper.Visit_Pricing_Page,
                DefaultButton = ContentDialogButton.Primary,
                Content = new TextBlock
                {
                    Text = ViewModel.MyLanguageHelper.Visual_Summary_Not_Available,
                    TextWrapping = TextWrapping.Wrap,
                    MaxWidth = 400
                },
                XamlRoot = this.XamlRoot
            };

            var result = await dialog.ShowAsync();
            App.MainWindow.HideWindowOverlay();

            if (result == ContentDialogResult.Primary)
            {
                WinRT.Interop.InitializeWithWindow.Initialize(App.MainWindow.DataPackage, App.MainWindow.WindowHandle);
                App.MainWindow.DataPackage.RequestedOperation = DataPackageOperation.Copy;
                App.MainWindow.DataPackage.SetText(Constant.SiteLanneNo_UrlForPlus);
                Clipboard.SetContent(App.MainWindow.DataPackage);
            }
        }

        /// <summary>
        /// ViewModel delegate: show visual quota exhausted dialog.
        /// </summary>
        public async Task OnShowVisualQuotaExhaustedDialogAsync()
        {
            await ShowVisualLimitReachedDialogAsync();
        }

        /// <summary>
        /// Picks the language used to translate the summary. Only
        /// `SelectedSummaryTranslateLanguageInfo` changes, and the transcript config is left alone.
        /// The overlay is shown before the picker is built and hidden in `finally`.
        /// </summary>
        private async void DisplaySelectSummaryTranslateLanguageDialogButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            {
                return;
            }

            App.MainWindow.ShowWindowOverlay();

            var languagePickerPanelUserControlViewModelDataOptions = UserControls.LanguagePickerPanelUserControlViewModel.DataOptions.Off | UserControls.LanguagePickerPanelUserControlViewModel.DataOptions.IncludeTranslationOnly;

            var languagePicker = new UserControls.LanguagePickerWindow(this.GetBaseWindow(), languagePickerPanelUserControlViewModelDataOptions, ViewModel.SelectedSummaryTranslateLanguageInfo.Locale, includeBeta: true);
            try
            {
                await languagePicker.ShowModalAsync(Base.BaseModalWindow.ModalType.ParentCenter);
            }
            finally
            {
                App.MainWindow.HideWindowOverlay();
            }

            if (languagePicker.IsClickOk)
            {
                ViewModel.SelectedSummaryTranslateLanguageInfo = languagePicker.ResultLanguageInfo;
            }
        }

        /// <summary>
        /// Toggles the gender of the clicked sentence and tells the view model. A sender without a
        /// `Sentence` context, or a sentence with no gender set, is left unchanged.
        /// </summary>
        private void GenderButton_Click(object sender, RoutedEventArgs e)
        {
            // support simple Sentence only
            var button = sender as FrameworkElement;
            var sentence = button?.DataContext as Sentence;
            if (sentence is null)
            {
                return;
            }

            if (sentence.SpeakerGender is not { } gender)
            {
                return;
            }

            // Female becomes Male, and every other value, including Male, becomes Female.
            sentence.SpeakerGender = gender switch
            {
                SpeakerGender.Female => SpeakerGender.Male,
                _ => SpeakerGender.Female
            };

            ViewModel.OnSentenceGenderChanged();
        }

        /// <summary>
        /// On hover, shows the sentence's action panel only if it has at least one action.
        /// Retranslate needs translation on and a completed translated sentence, and the more
        /// button needs the view model to allow a split at this sentence. Lookup failures are
        /// swallowed, so hover never throws.
        /// </summary>
        private void SentenceGrid_PointerEntered(object? sender, PointerRoutedEventArgs e)
        {
            try
            {
                if (sender is not Grid grid)
                {
                    return;
                }

                if (grid.DataContext is not Sentence sentence)
                {
                    return;
                }

                if (grid.FindName("ActionButtons") is StackPanel actionButtons)
                {
                    var showRetranslate = !ViewModel.SelectedTranslateLanguageInfo.IsOff()
                        && sentence.IsTranslatedCompleteSentence;
                    var showSplit = ViewModel.CanSplitFromSentence(sentence);

                    if (grid.FindName("RetranslateButton") is Button retranslateButton)
                    {
                        retranslateButton.Visibility = showRetranslate ? Visibility.Visible : Visibility.Collapsed;
                    }

                    if (grid.FindName("SentenceMoreButton") is Button moreButton)
                    {
                        moreButton.Visibility = showSplit ? Visibility.Visible : Visibility.Collapsed;
                    }

                    // Visibility is written only when it changes, which avoids needless layout
                    // updates on every pointer enter.
                    var targetVisibility = (showRetranslate || showSplit) ? Visibility.Visible : Visibility.Collapsed;
                    if (actionButtons.Visibility != targetVisibility)
                    {
                        actionButtons.Visibility = targetVisibility;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the action panel when the pointer leaves, unless that panel owns the sentence menu
        /// that is currently open. Otherwise, moving onto the flyout would hide its anchor.
        /// </summary>
        private void SentenceGrid_PointerExited(object? sender, PointerRoutedEventArgs e)
        {
            try
            {
                if (sender is not Grid grid)
                {
                    return;
                }

                if (grid.FindName("ActionButtons") is StackPanel actionButtons)
                {
                    if (actionButtons == _openedSentenceMenuActionButtons)
                    {
                        return;
                    }

                    if (actionButtons.Visibility != Visibility.Collapsed)
                    {
                        actionButtons.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records which action panel opened the menu, so the exit handler keeps it visible. It
        /// also binds the split item to the split command with the sentence under the flyout target
        /// as its parameter.
        /// </summary>
        private void SentenceMoreFlyout_Opened(object sender, object e)
        {
            if (sender is not MenuFlyout flyout)
            {
                return;
            }

            if (flyout.Target is not FrameworkElement target)
            {
                return;
            }

            _openedSentenceMenuActionButtons = FindParentStackPanel(target, "ActionButtons");

            foreach (var item in flyout.Items.OfType<MenuFlyoutItem>())
            {
                // Only items whose name equals `SplitFromSentenceFlyoutItemName` are set up here.
                // Other menu items keep what the template gives them.
                if (item.Name == SplitFromSentenceFlyoutItemName)
                {
                    item.Text = ViewModel.MyLanguageHelper.Split_into_Two_Transcripts_from_This_Sentence_;
                    item.Command = ViewModel.SplitFromSentenceCommand;
                    item.CommandParameter = target.DataContext;
                }
            }
        }

        /// <summary>
        /// Clears the recorded panel before hiding it. Once the menu closes, a later pointer exit
        /// can then hide the panel normally.
        /// </summary>
        private void SentenceMoreFlyout_Closed(object sender, object e)
        {
            var actionButtons = _openedSentenceMenuActionButtons;
            _openedSentenceMenuActionButtons = null;

            if (actionButtons is not null && actionButtons.Visibility != Visibility.Collapsed)
            {
                actionButtons.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks up the visual tree from `element`, starting with the element itself, and returns
        /// the first `StackPanel` with the given name, or null at the root.
        /// </summary>
        private static StackPanel? FindParentStackPanel(FrameworkElement element, string name)
        {
            var current = (DependencyObject)element;
            while (current is not null)
            {
                if (current is StackPanel panel && panel.Name == name)
                {
                    return panel;
                }

                current = VisualTreeHelper.GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// The item's tag selects the TTS state: "1" enables it, and any other tag, including null,
        /// disables it. Nothing happens unless the cloud module exists and has a current channel.
        /// </summary>
        private async void OnEnableCloudTranslationTts_Click(object sender, RoutedEventArgs e)
        {
            var clickedItem = (ToggleMenuFlyoutItem)sender;
            string tag = (string)clickedItem.Tag;
            bool enable = tag == "1";
            if (ViewModel.cloudTranslation != null && ViewModel.cloudTranslation.CurrentChannel != null)
            {
                await ViewModel.cloudTranslation.SetTtsEnabled(enable);
            }
        }

        /// <summary>
        /// Opens the channel management window. If not connected, it may start a connection. If
        /// connected, it may stop it or refresh the current channel.
        /// </summary>
        public async Task OpenCloudTranslationPanel()
        {
            var licenseManager = App.GetService<LicenseManager>();

            // The module is created and configured once: license mode from the license manager,
            // token, then API site. A failed site mapping is only logged, and the module stays
            // with whatever site it already had.
            if (ViewModel.cloudTranslation == null)
            {
                ViewModel.cloudTranslation = new CloudTranslationModule();

                // 設定正確的工作模式
                var isRealLicense = licenseManager.CurrentMode == com.dormetro.windows.license.enums.LicenseModeEnum.Enterprise;
                ViewModel.cloudTranslation.SetLicenseMode(isRealLicense ? com.dormetro.windows.suncake.enums.LicenseModeEnum.Enterprise : com.dormetro.windows.suncake.enums.LicenseModeEnum.Standard);
                // 設定 JWT Token
                ViewModel.cloudTranslation.SetToken(licenseManager.Token);

                // 設定正確的 API Site
                try
                {
                    var cloudTranslationSite = Pelbenor.ai.Core.Helpers.ApiSiteHelper.ToCloudTranslationSite(com.dormetro.windows.license.utils.Api.ApiSite);
                    ViewModel.cloudTranslation.SetApiSite(cloudTranslationSite);
                }
                catch (Exception ex)
                {
                    NLog.LogManager.GetCurrentClassLogger().Error("雲端翻譯設定service site 失敗: " + ex.Message);
                }
            }

            bool isConnected = ViewModel.cloudTranslation.IsConnected();
            App.MainWindow.ShowWindowOverlay();
            var baseWindow = GetBaseWindow();


            var window = new LiveTranslationChannelManagementModalWindow(baseWindow, true, isConnected);



            // Not connected: the language list is cleared before the window opens. A successful
            // connection stores the channel ID in the config, sends speaker name replacements if
            // there are any, and starts TTS as far as the plan allows.
            if (!isConnected)
            {
                ViewModel.CloudTranslationLanguages.Clear();

                // 顯示頻道選擇視窗
                await window.ShowModalAsync(Pelbenor.ai.UI.Base.BaseModalWindow.ModalType.ParentCenter);
                App.MainWindow.HideWindowOverlay();

                if (window.IsStartChannel && window.SelectedChannel != null)
                {
                    // 使用者確認選擇，開始連線
                    if (await ConnectToCloudTranslationChannelAsync(window.SelectedChannel))
                    {
                        var transcriberConfig = ViewModel.Transcript.TranscriberConfig;
                        if (transcriberConfig != null)
                        {
                            transcriberConfig.CloudTranslationConfig.ChannelID = window.SelectedChannel.Id;
                        }

                        if (ViewModel.speakerNameReplaceDictionary.Count > 0)
                        {
                            await ViewModel.cloudTranslation.UpdateSpeakerInfoAsync(ViewModel.cloudTranslationEventId, ViewModel.speakerNameReplaceDictionary);
                        }

                        bool canUseTts = ViewModel.MyPelbenorPlanEngine.HasCloudTranslationTtsCapability();
                        await ViewModel.InitializeCloudTranslationTtsAsync(canUseTts);
                    }
                }
                else
                {
                    // Closing the window without starting a channel unchecks the split button that
                    // the click may have toggled.
                    CloudTranslationButton.IsChecked = false;
                }
                return;
            }

            await window.ShowModalAsync(Pelbenor.ai.UI.Base.BaseModalWindow.ModalType.ParentCenter);
            App.MainWindow.HideWindowOverlay();

            if (window.IsStopChannelConnect)
            {
                // The user stopped the channel, so the page disconnects and clears the stored
                // channel ID to an empty string.
                OnDisconnectCloudTranslation();
                var transcriberConfig = ViewModel.Transcript.TranscriberConfig;
                if (transcriberConfig != null)
                {
                    transcriberConfig.CloudTranslationConfig.ChannelID = "";
                }
            }
            else
            {
                // Still connected: the current channel is refreshed with the window's copy of it,
                // if the window has one, and the button stays checked.
                if (ViewModel.cloudTranslation.CurrentChannel is not null)
                {
                    var updatedChannel = window.GetChannelInfo(ViewModel.cloudTranslation.CurrentChannel.Id);
                    if (updatedChannel is not null)
                    {
                        ViewModel.cloudTranslation.UpdateCurrentChannel(updatedChannel);
                    }
                }

                CloudTranslationButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Connects the cloud module to `channel` and, on success, updates the button, license
        /// customization and link view. It returns true only if the module reports connected after
        /// the connect call. Permission missing, no module, an exception or a silent failure all
        /// return false.
        /// </summary>
        public async Task<bool> ConnectToCloudTranslationChannelAsync(Pelbenor.ai.Core.Features.CloudTranslation.Models.ChannelInfo channel)
        {
            if (!ViewModel.CanUseCloudTranslation)
            {
                return false;
            }

            if (ViewModel.cloudTranslation == null)
            {
                return false;
            }

            // The button is disabled during the connect so it cannot be clicked again. `finally`
            // enables it again on every path.
            CloudTranslationButton.IsEnabled = false;

            try
            {
                var licenseManager = App.GetService<LicenseManager>();
                await ViewModel.cloudTranslation.SelectChannelAndConnectAsync(licenseManager.Token, channel);

                if (ViewModel.cloudTranslation.IsConnected())
                {
                    CloudTranslationSplitButtonExtensions.SetArrowButtonEnabled(CloudTranslationButton, true);
                    await ViewModel.UpdateLicenseCustomizationAsync(true);
                    CloudTranslationButton.IsChecked = true;

                    OnShowCloudTranslationLinkView();
                    // 設置連接狀態指示器為可見
                    CloudTranslationSplitButtonExtensions.SetConnectionIndicatorVisibility(CloudTranslationButton, Visibility.Visible);

                    return true;
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("ConnectToCloudTranslationChannelAsync Exception: " + ex.Message);
            }
            finally
            {
                CloudTranslationButton.IsEnabled = true;
            }

            return false;
        }

        private void CloudTranslationLinkWindow_Closed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
        {
        }

        /// <summary>
        /// When the arrow flyout opens while connected, the button is kept checked so its state
        /// matches the live connection.
        /// </summary>
        private void CloudTranslationButtonFlyout_Opening(object sender, object e)
        {
            if (ViewModel.cloudTranslation != null && ViewModel.cloudTranslation.IsConnected())
            {
                CloudTranslationButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Ignores rapid clicks, then hands off to the panel flow, which decides between connecting
        /// and managing.
        /// </summary>
        private async void CloudTranslationButton_Click(object sender, Microsoft.UI.Xaml.Controls.SplitButtonClickEventArgs e)
        {
            if (App.IsRapidClick())
            {
                return;
            }

            await OpenCloudTranslationPanel();
        }

        /// <summary>
        /// Unchecks the button, starts the module's disconnect, closes the link window and resets
        /// the arrow and indicator. `lock` admits one thread at a time. The flag makes a re-entrant
        /// call on the same thread, for example one raised while closing the window, return at
        /// once.
        /// </summary>
        public void OnDisconnectCloudTranslation()
        {
            lock (_disconnectLock)
            {
                if (_isDisconnecting) return;
                _isDisconnecting = true;

                try
                {
                    CloudTranslationButton.IsChecked = false;
                    ViewModel.cloudTranslation?.DisconnectAsync();

                    if (_cloudTranslationLinkWindow != null)
                    {
                        try
                        {
                            _cloudTranslationLinkWindow.Close();
                            // The field is cleared only after a successful `Close`. If closing
                            // throws, the reference stays.
                            _cloudTranslationLinkWindow = null;
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    CloudTranslationSplitButtonExtensions.SetArrowButtonEnabled(CloudTranslationButton, false);
                    CloudTranslationSplitButtonExtensions.SetConnectionIndicatorVisibility(CloudTranslationButton, Visibility.Collapsed);
                }
                finally
                {
                    _isDisconnecting = false;
                }
            }
        }

        /// <summary>
        /// Opens the copy toast for 2000 ms, then closes it if it is still open, so a toast the
        /// user already closed is left alone. Any exception closes it.
        /// </summary>
        public async Task OnShowCopySuccessedToastNotification()
        {
            try
            {
                CopySuccessToast.IsOpen = true;

                await Task.Delay(2000);

                if (CopySuccessToast.IsOpen)
                {
                    CopySuccessToast.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                CopySuccessToast.IsOpen = false;
            }
        }

        /// <summary>
        /// Fills the given toast with a "copied" title and `message`, then uses the same 2000 ms
        /// auto-close as above.
        /// </summary>
        private async Task ShowCopyToastAsync(TeachingTip toast, string message)
        {
            try
            {
                toast.Content = new CopyToastContent
                {
                    Title = ViewModel.MyLanguageHelper.Copied_,
                    Message = message
                };
                toast.IsOpen = true;

                await Task.Delay(2000);

                if (toast.IsOpen)
                {
                    toast.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                toast.IsOpen = false;
            }
        }

        public async Task OnShowCopyImageToastNotification()
        {
            await ShowCopyToastAsync(CopyImageToast, ViewModel.MyLanguageHelper.Image_copied_to_clipboard_);
        }

        /// <summary>
        /// The copy-image shortcut runs the same command as the copy button.
        /// </summary>
        private async void CopyImageKeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
        {
            await ViewModel.CopyVisualizedImageCommand.ExecuteAsync(null);
        }

        /// <summary>
        /// Depth-first search of `parent`'s visual descendants. Each child is checked before its
        /// own subtree and before its later siblings, and the first `T` with a matching name is
        /// returned, or null if there is none. `parent` itself is not checked.
        /// </summary>
        private T FindChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T element && element.Name == name)
                {
                    return element;
                }

                var childResult = FindChildByName<T>(child, name);
                if (childResult != null)
                {
                    return childResult;
                }
            }

            return null;
        }





        /// <summary>
        /// Stores the time of each programmatic scroll in `LastAutoScrollTime` before scrolling the
        /// item into view.
        /// </summary>
        public void OnSentenceAutoScroll(object item)
        {
            // record timestamp
            LastAutoScrollTime = DateTime.Now;
            MySentencesView.ScrollIntoView(item);
        }

        /// <summary>
        /// Replaces the text of the rich edit box at `sentenceIndex`, but only when that row's
        /// container is realized. A virtualized row is skipped and picks up its text when it is
        /// created. Errors are swallowed.
        /// </summary>
        public void OnUpdateSentenceRichEditBoxContent(int sentenceIndex, string newText)
        {
            if (MySentencesView.ContainerFromIndex(sentenceIndex) is ListViewItem listViewItem)
            {
                try
                {
                    var editBox = (listViewItem.ContentTemplateRoot as Grid)?.FindName("MyRichEditBox") as RichEditBox;
                    editBox?.Document.SetText(Microsoft.UI.Text.TextSetOptions.None, newText);
                }
                catch (Exception ex)
                {

                }

            }
        }

        /// <summary>
        /// "Previous" is enabled unless the current match is the first one, and "next" is enabled
        /// unless it is the last one, where two matches are the same if they share sentence index
        /// and start position. With a single match, or with no current match, both stay disabled.
        /// </summary>
        public void OnUpdatePrevAndNextSearchButton()
        {
            (MatchTextLocation? firstMatch, MatchTextLocation? lastMatch) = ViewModel.FindFirstAndLastMatch();

            bool isTextExistablePrevious = false;
            bool isTextExistableNext = false;

            if (ViewModel.CurrentMatchSearchLocation != null && firstMatch != null && lastMatch != null)
            {
                if (firstMatch.SentenceIndex != ViewModel.CurrentMatchSearchLocation.SentenceIndex || firstMatch.StartPosition != ViewModel.CurrentMatchSearchLocation.StartPosition)
                {
                    isTextExistablePrevious = true;
                }

                if (lastMatch.SentenceIndex != ViewModel.CurrentMatchSearchLocation.SentenceIndex || lastMatch.StartPosition != ViewModel.CurrentMatchSearchLocation.StartPosition)
                {
                    isTextExistableNext = true;
                }
            }

            ViewModel.CanFindPrevText = isTextExistablePrevious;
            ViewModel.CanFindNextText = isTextExistableNext;
        }

        /// <summary>
        /// Replace is possible only when both the search and replace texts are non-empty and a
        /// current match exists. An empty replace text therefore disables it.
        /// </summary>
        public void OnUpdateReplaceButtonState()
        {
            if (String.IsNullOrEmpty(ViewModel.ReplaceText) || String.IsNullOrEmpty(ViewModel.SearchText))
            {
                ViewModel.CanReplace = false;
                return;
            }

            if (ViewModel.CurrentMatchSearchLocation == null)
            {
                ViewModel.CanReplace = false;
                return;
            }

            ViewModel.CanReplace = true;
        }


    }

}
