using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Data;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Themes.Resource;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Diagnostic;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Settings;
using Pelbenor.ai.UI.UserControls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using WinUIEx;
using CommunityToolkit.Mvvm.Input;
#if WINDOWS
#endif
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI.Popups;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using UglyToad.PdfPig;
using WinRT.Interop;
using DispatcherQueueTimer = Microsoft.UI.Dispatching.DispatcherQueueTimer;


namespace Pelbenor.ai.UI
{
    /// <summary>
    /// This page presents transcript record
    /// during the interactive transcription settion.
    /// </summary>
    public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
    {
        // ----------------
        // Initialization
        // ----------------

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public TranscriptRecordPage()
        {
            this.InitializeComponent();
        }
        /// <inheritdoc />
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            MyResourceProvider.Locale.PropertyChanged -= ResourceProviderLocale_PropertyChanged;
            MyResourceProvider.Locale.PropertyChanged += ResourceProviderLocale_PropertyChanged;

            MainWindow = AppDelegate.MainWindow;

            AppDelegate.TranscribingSettings.PropertyChanged -= TranscribingSettings_PropertyChanged;
            AppDelegate.TranscribingSettings.PropertyChanged += TranscribingSettings_PropertyChanged;

            if (AppDelegate.TranscribingSettings.AsrLanguageModels != null)
            {
                AppDelegate.TranscribingSettings.AsrLanguageModels.CollectionChanged -= AsrLanguageModels_CollectionChanged;
                AppDelegate.TranscribingSettings.AsrLanguageModels.CollectionChanged += AsrLanguageModels_CollectionChanged;
            }

            if (AppDelegate.TranscribingSettings.AsrLanguages != null)
            {
                AppDelegate.TranscribingSettings.AsrLanguages.CollectionChanged -= AsrLanguages_CollectionChanged;
                AppDelegate.TranscribingSettings.AsrLanguages.CollectionChanged += AsrLanguages_CollectionChanged;
            }

            AppDelegate.TranscribingSettings.SelectedPhraseDictionary.PropertyChanged -= SelectedPhraseDictionary_PropertyChanged;
            AppDelegate.TranscribingSettings.SelectedPhraseDictionary.PropertyChanged += SelectedPhraseDictionary_PropertyChanged;

            AppDelegate.RecordingDialogStartTime = DateTimeOffset.Now;


            // ---------
            // Notify And Request User Allow use Microphone 
            // ---------
            var isAllow = await _viewModel.RequestMicrophonePermissionAsync();

            // ---------
            // Request Azure Token
            // ---------
            var (result, msg) = await _viewModel.RequestAzureToken(new StartupArguments
            {
                AssignTranscriptId = _startupArgs.AssignTranscriptId,
                TranscriptFilePath = _startupArgs.TranscriptFilePath,
            });
            await RargisterRealTimeCommunication(null);
            if (!result)
            {
                AppDelegate.RunInUIThread(() =>
                {

                    var btn = new Microsoft.UI.Xaml.Controls.Button()
                    {
                        Content = "Network Setting"
                    };

                    btn.Click += (sender, e) =>
                    {
                        var win = new NetworkDiagnosticWindow();
                        win.Activate();
                    };
                    ShowErrorDialog(
                        AppDelegate.MyResourceProvider.Locale.Show_an_error_message__T__T__T_("TranscriptRecordPage", "FailedGetTokenDialog", "Title1"),
                        AppDelegate.MyResourceProvider.Locale.Show_an_error_message__T__T__T_("TranscriptRecordPage", "FailedGetTokenDialog", "Content1"),
                        btn
                    );
                });
            }
            else if (!isAllow)
            {
                AppDelegate.RunInUIThread(() =>
                {
                    ShowErrorDialog(
                        AppDelegate.MyResourceProvider.Locale.Show_an_error_message__T__T__T_("TranscriptRecordPage", "AllowMicrophoneDialog", "Title"),
                        msg
                    );
                });
            }
        }

        /// <inheritdoc />
        protected override void OnLoaded()
        {
            base.OnLoaded();

        }

        #endregion Initialization

        # region Attributes

        /// <summary>
        /// The parameters given to the page navigation.
        /// </summary>
        private StartupArguments _startupArgs;

        /// <summary>
        /// The view model of this page.
        /// </summary>
        public ITranscriptRecordPageViewModel ViewModel { get => _viewModel; }
        /// <summary>
        /// The view model of this page.
        /// </summary>
        private TranscriptRecordPageViewModel _viewModel = new();

        /// <summary>
        /// The rent of wave form slight panel store.
        /// </summary>
        MeterInfo? _meterInfo;
        #endregion Attributes

        # region Event Handlers

        /// <summary>
        /// Handles the event that the ASR segment control selection changes.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void AsrSegmented_SelectionChanged(object sender,
            SelectionChangedEventArgs e)
        {
            _viewModel.AsrToolSegmentedSelectedIndex =
                (sender as CommunityToolkit.WinUI.Controls.Segmented).SelectedIndex;
        }

        /// <summary>
        /// Handles the event that transcription view selection changes.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void TranscriptionView_SelectionChanged(object sender,
            SelectionChangedEventArgs e)
        {
            // Sync Sentences to Selection Mode
            var sentences = _viewModel.Transcript.DetailData.Sentences;
            foreach (var sentence in sentences)
            {
                sentence.SelectionMode = TranscriptionView.SelectionMode;
            }
            _viewModel.HasSelectedSentences = TranscriptionView.SelectedItems.Any();
            _viewModel.SelectedSentences = new(TranscriptionView.SelectedItems.Select(item => item as Sentence));

            if (_viewModel.SelectedSentences.Count > 1)
            {
                _viewModel.Separators = [.. _viewModel.Separators, "\n"]; // Add a new line separator when multiple sentences are selected
            }
            else if (_viewModel.SelectedSentences.Count == 0)
            {
                _viewModel.Separators = ["\n"];                           // Reset to default if no sentences are selected
            }
            else
            {
                _viewModel.Separators = [.. _viewModel.Separators.Where(s => s != "\n")]; // Remove new line if only one sentence is selected
            }
        }

        /// <summary>
        /// Handles double clicked event of Transcription recordView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TranscriptionView_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            var item = e.OriginalSource as SelectorItem;
            if (item != null)
            {
                if (item.ContentTemplateRoot is Grid)
                {
                    var grid = item.ContentTemplateRoot as Grid;
                    if (grid != null)
                    {
                        // --------------------- 
                        // Show Edit Sentence Window
                        // --------------------- 
                        var win = new EditSentenceWindow(
                        TranscribingSentence: item.Content as Pelbenor.ai.Core.Models.Sentence,
                            ShowNameValue: ShowNameValue.DisplayName);
                        win.Activate();
                    }
                }
            }
        }

        #endregion Event Handlers
        #region Dialogs & Pos-up
        /// <summary>
        /// Displays an error message dialog asynchronously.
        /// </summary>
        /// <param name="title">
        /// The title of the dialog.
        /// </param>
        /// <param name="message">
        /// The message of the dialog.
        /// </param>
        /// <param name="button">
        /// The optional button of the dialog.
        /// </param>
        private async void ShowErrorDialog(
            string title,
            string message,
            object button = null
        )
        {
            var stack = new StackPanel
            {
                Orientation = Microsoft.UI.Xaml.Controls.Orientation.Vertical,
                Children = {
                    new TextBlock{ Text = message },
                    new TextBlock{ Text = EntityConst.ENTER_SORRY_CUSTOMER_SUPPORT }
                }
            };

            if (button != null && button is UIElement element)
            {
                stack.Children.Add(element);
            }

            var msg_dialog = new ContentDialog
            {
                RequestedTheme = Pelbenor.ai.Base.Configuration.ApplicationTheme,
                Title = title,
                Content = stack,
                PrimaryButtonText = AppDelegate.MyResourceProvider.Locale.Show_an_error_message__T__T__T_("TranscriptRecordPage", "Dialog", "PrimaryButtonText"),
            };

            // Set the XamlRoot. This is required for WinUI 3 content dialogs.
            msg_dialog.XamlRoot = this.XamlRoot;

            await msg_dialog.ShowAsync();
        }

        // Loads and validates a prompt file
        private async Task<(bool validate, bool isLoadingScreenShown)> AttemptLoadFile(CancellationToken ct, bool loadScreen, StorageFile filePath)
        {
            if (filePath == null || !CheckFilePath(filePath))
            {
                // Cancel session and stop processing if file path is null or invalid
                await _viewModel.CancelTranscriberAsync();
                AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);
                return (false, loadScreen); // Return early if file path is invalid
            }

            // Show loading spinner while processing the file only if loadScreen is true
            if (loadScreen)
            {
                // Clear progress bar
                PendingCalls.Enqueue(() => { ImportFileProgress.Value = 0; });

                PendingCalls.Enqueue(() => LoadingScreen.Visibility = Visibility.Visible);
                loadScreen = false; // Only show once for all files
            }

            // Retrieve the main file name from file metadata or fallback to the file name
            var mainFile = await TryConvertMsDocToText(filePath);

            if (mainFile.result == false)
            {
                PendingCalls.Enqueue(async () =>
                {
                    LoadingScreen.Visibility = Visibility.Collapsed;
                    ShowErrorDialog(
                     AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Title"),
                     String.Format(AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Content"),
                     (await Pelbenor.ai.Core.FileProcess.Helper.CheckFileType(filePath)).ToLower())
                     );
                });

                await _viewModel.CancelTranscriberAsync();
                AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);

                return (false, false);
            }

            var filename = MyFileUtils.GetFilename(mainFile.mainFile) ?? MyFileUtils.GetFilename(filePath.Path);
            var ext = MyFileUtils.GetFileExtension(filePath.Path);
            var extFilePath = mainFile.mainFile;
            ContentContents content = null;

            // Determine the type of the main file and assign the content and file name accordingly
            var result = DetectMainFileAndAssignValue(ref extFilePath, ref content, ref filename);
            if (result == false)
            {
                PendingCalls.Enqueue(async () =>
                {
                    LoadingScreen.Visibility = Visibility.Collapsed;
                    ShowErrorDialog(
                     AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Title"),
                     String.Format(AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Content"),
                     (await Pelbenor.ai.Core.FileProcess.Helper.CheckFileType(filePath)).ToLower())
                     );
                });

                await _viewModel.CancelTranscriberAsync();
                AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);

                return (false, false);
            }

            // Prepare for PDF processing
            string extractedPdfText = string.Empty;

            // **Check if the file is a PDF**
            if (ext == ".pdf")
            {
                try
                {
                    // Extract text from the PDF
                    extractedPdfText = await _viewModel.ExractTextFromPDFFIle(filePath.Path);

                    // Clean up the extracted text (remove special characters, etc.)
                    extractedPdfText = extractedPdfText.ReplaceLineEndings("<br/>");
                    // Normalize spacing
                    extractedPdfText = new string(extractedPdfText
                        .Where(c => char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || c == '<' || c == '/' || c == '>')
                        .ToArray()).Trim();

                    if (_viewModel.IsTooManyTokens(extractedPdfText))
                    {
                        // Notify user that the extracted text is too long
                        PendingCalls.Enqueue(() =>
                        {
                            LoadingScreen.Visibility = Visibility.Collapsed;
                            ShowErrorDialog(
                                AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FileTooLongDialog.Title"),
                                AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FileTooLongDialog.Content")
                            );
                        });

                        // Cancel session and stop processing
                        await _viewModel.CancelTranscriberAsync();
                        AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);
                        return (false, false); // Return early if extracted PDF text is too long
                    }
                }
                catch (Exception ex)
                {
                    // Notify user that an error occurred pdf
                    PendingCalls.Enqueue(() =>
                    {
                        LoadingScreen.Visibility = Visibility.Collapsed;
                        ShowErrorDialog(
                             AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Title"),
                             AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Content")
                             );

                    });

                    await _viewModel.CancelTranscriberAsync();
                    AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);
                    Logger.Error(ex); // Log the error
                    throw new MyRuntimeException(LogTag.SpeechServiceSummary, ErrorCode.SpeechServiceSummaryResult);
                }
            }

            // Load and process the main file (which can include any file format like PDF, DOCX, etc.)
            if (content == null)
            {
                var mainFileContent = System.IO.File.ReadAllText(extFilePath);

                if (_viewModel.IsTooManyTokens(mainFileContent))
                {
                    // Notify user that the extracted text is too long
                    PendingCalls.Enqueue(() =>
                    {
                        LoadingScreen.Visibility = Visibility.Collapsed;
                        ShowErrorDialog(
                            AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FileTooLongDialog.Title"),
                            AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FileTooLongDialog.Content")
                        );
                    });

                    // Cancel session and stop processing
                    await _viewModel.CancelTranscriberAsync();
                    AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);
                    return (false, false); // Return early if the main file content is too long
                }
            }

            // **Check if any valid content exists**
            if (content == null)
            {
                // Notify user that the file could not be uploaded
                PendingCalls.Enqueue(async () =>
                {
                    LoadingScreen.Visibility = Visibility.Collapsed;
                    ShowErrorDialog(
                        AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Title"),
                        String.Format(AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.FailedToUploadFileContentDialog.Content"),
                        (await Pelbenor.ai.Core.FileProcess.Helper.CheckFileType(filePath)).ToLower())
                    );

                });

                // Cancel session and stop processing
                await _viewModel.CancelTranscriberAsync();
                AppDelegate.NavigationService.NavigateTo(EntityConst.TRANSCRIBING_RESULT_VIEW, null);

                return (false, false);
            }

            // If the content is valid, return success
            return (true, loadScreen);
        }

        // Helper method to detect and assign the main file
        private bool DetectMainFileAndAssignValue(ref string extFilePath, ref ContentContents content, ref string filename)
        {
            // Detect if a valid main file exists
            var mainFile = DetectMainFile(extFilePath);

            if (mainFile == null)
            {
                return false;
            }
            else
            {
                // Load the main file content
                var jsonString = System.IO.File.ReadAllText(mainFile);
                content = JsonSerializer.Deserialize<ContentContents>(jsonString);
                extFilePath = mainFile;

                // Set the filename from the content
                filename = content.Body.File.Filenames[0];

                return true;
            }
        }
        // Helper method to validate the file type
        private bool CheckFilePath(StorageFile filePath)
        {
            // Check if the file is null
            if (filePath == null)
            {
                return false;  // No file was selected
            }

            // Get the file extension
            string fileExtension = System.IO.Path.GetExtension(filePath.Path).ToLower();

            // Check if the file extension is one of the allowed types
            if (!SpeakerPromptHelper.AllowedFileTypesForPrompt().Contains(fileExtension))
            {
                PendingCalls.Enqueue(() => LoadingScreen.Visibility = Visibility.Collapsed);

                ShowErrorDialog(
                    AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.InvalidFileTypeDialog.Title"),
                    AppDelegate.MyResourceProvider.Locale.Type("TranscriptRecordPage.InvalidFileTypeDialog.Content")
                );
                return false;
            }

            // Mark the prompt file as changed after a short delay
            new Thread(() =>
            {
                Thread.Sleep(2000);
                AppDelegate.RunInUIThread(() => { _viewModel.IsChangedPromptFile = true; });
            }).Start();

            return true;
        }

        /// <summary>
        /// Displays an writing permision dialog asynchronously.
        /// </summary>
        /// <param name="title">
        /// The title of the dialog.
        /// </param>
        /// <param name="message">
        /// The message of the dialog.
        /// </param>
        private async void ShowWritingPermisionErrorDialog(
            string title,
            string message
        )
        {
            var cdlg = new ContentDialog
            {
                RequestedTheme = Pelbenor.ai.Base.Configuration.ApplicationTheme,
                Title = title,
                Content = new TextBlock
                {
                    Text = message,
                    TextWrapping = TextWrapping.WrapWholeWords
                },
                PrimaryButtonText = AppDelegate.MyResourceProvider.Locale.Show_an_error_message__T__T__T_("TranscriptRecordPage", "Dialog", "PrimaryButtonText"),
                SecondaryButtonText = AppDelegate.MyResourceProvider.Locale.Show_an_error_message__T__T__T_("TranscriptRecordPage", "Dialog", "SecondaryButtonText"),
            };

            // Set the XamlRoot. This is required for WinUI 3 content dialogs.
            cdlg.XamlRoot = this.XamlRoot;

            var result = await cdlg.ShowAsync();
            if (result == ContentDialogResult.Primary)
            {
                AppDelegate.NavigationService.NavigateTo(EntityConst.SETTING_PERSONALIZATIONS_VIEW, new SettingsViewArgs
                {
                    SettingsNavItem = SettingsNavItem.RecordingSettings
                });
            }
            else
            {
                // Navigate back to the previous page (since permission was not granted).
                AppDelegate.NavigationService.GoBack();
            }
        }
        #endregion Dialogs & Pos-up

        #region Chat UI Section
        private void TranscriptionView_ContainerContentChanging(Microsoft.UI.Xaml.Controls.ListViewBase sender, Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            // It’s very common that not all items to be visible on the screen simultaneously.
            // Why doing this early can help us improve the performance of the list view.
            args.RegisterUpdateCallback(SetSentenceViewSelectionMode);
        }

        private void SetSentenceViewSelectionMode(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
           {
               TranscriptionView.SelectionMode = ListViewSelectionMode.Extended;
               TranscriptionView.IsActiveView = true;
           });
        }

        /// <summary>
        /// Scrolls the transcript record view by a vertical delta.
        /// </summary>
        /// <param name="deltaY">The vertical scroll amount. Positive scrolls down.</param>
        public void ScrollTranscriptRecordView(double deltaY)
        {
            var scrollViewer = MyUIUtils.FindFirstChild<ScrollViewer>(TranscriptionView);
            if (scrollViewer == null) return;
            ScrollTranscriptRecordViewByAmount(scrollViewer, deltaY, scrollViewer.ZoomFactor);
        }

        /// <summary>
        /// Initializes step template nodes after the list rendering finishes and triggers automatic scrolling.
        /// </summary>
        /// <param name="sender">The list view that raised the layout event.</param>
        /// <param name="e">The event data.</param>
        private void TranscriptionView_LayoutUpdated(object sender, object e)
        {
            if (!_viewModel.IsAutoScrollEnabled && !_viewModel.IsLatestMessagesRequested)
            {
                return;
            }

            foreach (Pelbenor.ai.Core.Models.Sentence sentence in _viewModel.Transcript.DetailData.Sentences)
            {
                if (_viewModel != null)
                {
                    if (null == _viewModel.ActionExecutionTransitNodes)
                    {
                        _viewModel.ActionExecutionTransitNodes = new Dictionary<string, StepBaseUserControl>();
                    }

                    if (sentence.TransitNodeOfUserActionExecution != null)
                    {
                        var temp = new Dictionary<string, StepBaseUserControl>(_viewModel.ActionExecutionTransitNodes);
                        PelbenorSystemSettings.EnableSpeakerChange = AppDelegate.TranscribingSettings.EnableSpeakerChange;
                        if (sentence.Response.Action.Type == EntityConst.CHANGE_SPEAKER && PelbenorSystemSettings.EnableSpeakerChange == true)
                        {
                            temp.Clear();
                            continue;
                        }

                        if (!temp.Keys.Contains(sentence.Response.Action.CurrentActionExecution) && sentence.Response.Action.CurrentActionExecution != EntityConst.NEW_CONVERSATION)
                        {

                            temp.Add(sentence.Response.Action.CurrentActionExecution, sentence.TransitNodeOfUserActionExecution);
                        }
                        _viewModel.ActionExecutionTransitNodes = temp;

                        AppDelegate.RunInUIThread(() =>
                        {
                            _viewModel.NewStep = false;
                        });
                    }
                }
            }

            // -----------
            // Automatic scrolling of TranscriptionView
            // -----------
            var scrolled = AppDelegate.AutoScrollToSentenceOfBottomIndex(
                TranscriptionView,
                _viewModel.IsLatestMessagesRequested
            );
            if (scrolled)
            {
                _viewModel.IsLatestMessagesRequested = false;
            }
        }

        private void TranscriptionView_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
            // Route pointer wheel first, so nested scrolling remains responsive at boundaries.
            ForwardPointerWheelToParentScrollViewer();
        }

        /// <summary>
        /// Routes pointer wheel events to nearest manageable parent <see cref="Microsoft.UI.Xaml.Controls.ScrollViewer"/> first.
        /// </summary>
        private void ForwardPointerWheelToParentScrollViewer()
        {
            var nestedScrollViewer = MyUIUtils.FindFirstChild<ScrollViewer>(TranscriptionView);
            if (nestedScrollViewer == null) return;

            var parentScrollViewer = MyUIUtils.FindNearestManageableParent<ScrollViewer>(TranscriptionView);
            var targetScrollViewer = parentScrollViewer ?? (MyUIUtils.IsManageableScrollViewer(nestedScrollViewer)
                ? nestedScrollViewer
                : null);
            if (targetScrollViewer == null) return;

            // Bridge pointer wheel to target viewer when nested viewer has no vertical range.
            if (!targetScrollViewer.ScrollHasRoomVertically())
            {
                targetScrollViewer.HandlePointerWheel(AppDelegate.ScrollViewPointerWheelDeltaMultiplier, AppDelegate.IsWinUIScroll3Enabled);
                _viewModel.IsUserScrolling = true;
                targetScrollViewer.ViewChanged -= TranscriptRecordView_ViewChanged;
                targetScrollViewer.ViewChanged += TranscriptRecordView_ViewChanged;
            }
        }

        /// <summary>
        /// Applies a scroll amount to target scroll viewer, ignoring disabled axis.
        /// </summary>
        /// <param name="scrollViewer">The target scroll viewer.</param>
        /// <param name="deltaY">Vertical scroll amount.</param>
        /// <param name="zoomFactor">Zoom factor applied to offset.</param>
        /// <returns>True when offset changed; otherwise false.</returns>
        private bool ScrollTranscriptRecordViewByAmount(ScrollViewer scrollViewer, double deltaY, float zoomFactor)
        {
            if (!scrollViewer.ScrollHasRoomVertically()) return false;

            double verticalDelta = scrollViewer.IsVerticalScrollChainingEnabled
                ? ((1 / zoomFactor) * deltaY)
                : 0;

            if (double.IsNegative(verticalDelta))
            {
                _viewModel.IsUserScrolling = true;
                ShowHideTranscriptionRecordViewToLatestMessageIcon();
            }

            return scrollViewer.ChangeView(
                scrollViewer.HorizontalOffset,
                scrollViewer.VerticalOffset + verticalDelta,
                zoomFactor,
                true);
        }

        /// <summary>
        /// Handles <see cref="Microsoft.UI.Xaml.Controls.ScrollViewer"/> view changes and triggers loading next page when near bottom.
        /// </summary>
        /// <param name="sender">The scroll viewer raising the event.</param>
        /// <param name="e">The view change event data.</param>
        private void TranscriptRecordView_ViewChanged(object? sender, ScrollViewerViewChangedEventArgs e)
        {
            // Sync checkbox state from scrollbar interactions.
            if (e.IsIntermediate)
            {
                if (sender is ScrollViewer senderScrollViewer && senderScrollViewer.VerticalOffset < senderScrollViewer.ScrollableHeight - 120 && !_viewModel.IsUserScrolling)
                {
                    _viewModel.IsUserScrolling = true;
                    ShowHideTranscriptionRecordViewToLatestMessageIcon();
                }
            }
            else
            {
                _viewModel.IsUserScrolling = false;
            }

            // Load the next page only when near bottom and not at end.
            ScrollViewer? scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null &&
                scrollViewer.VerticalOffset > scrollViewer.ScrollableHeight - 1 &&
                !MyUIUtils.HasReachedEnd(TranscriptionView) &&
                _viewModel.IsAutoScrollEnabled)
            {
                LoadNextPage();
            }
        }

        /// <summary>
        /// Handles bottom button tapped event of TranscriptionView and scrolls to latest sentence.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void ToLatestMessageBottomButton_Tapped(object sender, TappedRoutedEventArgs e)
        {
            _viewModel.IsAutoScrollEnabled = true;
        }

        /// <summary>
        /// Handles visibility of the bottom button.
        /// </summary>
        public void ShowHideTranscriptionRecordViewToLatestMessageIcon()
        {
            var scrollViewer = MyUIUtils.FindFirstChild<ScrollViewer>(TranscriptionView);

            if (scrollViewer == null) { return; }

            if (!_viewModel.IsUserScrolling)
            {
                _viewModel.IsAutoScrollEnabled = true;
            }
        }

        private void Copy_Tapped(object sender, TappedRoutedEventArgs e)
        {
            var stackPanel = sender as StackPanel;

            AppDelegate.CopyTextToClipboard(stackPanel.Tag.ToString());
        }

        /// <summary>
        /// Handles double click tapped event of content text in TranscriptionView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            var content = sender as TextBlock;
            if (content != null)
            {
                content.CanSelectText = true;
            }
        }

        /// <summary>
        /// Handles zoom button clicked event of ASR TeachingTip (Audio Quality Setting).
        /// </summary>
        /// <param name="sender"></param>
        private async void AziureASRTeachingTipZoomButtonClickEvents(object sender, RoutedEventArgs e)
        {
            var c =sender as ContentDialog;
            if (c != null)
            {
                UIElement containerElement = c;
                while (containerElement != null && !(containerElement is ContentDialog))
                {
                    containerElement = VisualTreeHelper.GetParent(containerElement) as UIElement;
                }

                if (containerElement != null && containerElement is ContentDialog teachingTip)
                {
                    teachingTip.XamlRoot = XamlRoot;
                    await teachingTip.ShowAsync();
                }
            }
        }
        #endregion

        private void SwitchChange(object sender, object args)
        {
            if (_viewModel.AzureAsrSettings.AsrModelSelectMode == AsrModelSelectMode.Custom)
            {
                ShowCustomModelTip();
            }
        }

    }
}
