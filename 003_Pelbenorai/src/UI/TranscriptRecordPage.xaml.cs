/*
 * Code-behind for the transcript page. The constructor builds the view model and hands it the
 * sentence list, the position slider and this page as its delegate, then subscribes to template
 * selection, theme messages and cloud translation. Navigation brings in the transcript and its
 * callback, subscribes to each sentence's property changes, and starts a looping pulse on the
 * recording indicator while transcribing. Once the list is loaded, its inner ScrollViewer reports
 * scroll changes so the view model knows whether the user has scrolled away. Navigating away and
 * unloading undo these subscriptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.UserControls;
using Windows.Foundation;
using Windows.UI;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using WinUIEx;
using CommunityToolkit.WinUI.Controls;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
    {
        public TranscriptRecordPageViewModel ViewModel { get; }
        public SubtitlesPageViewModel SharedSubtitlesPageViewModel { get; }
        /// <summary>
        /// Found inside the sentence list's visual tree on its first Loaded. It stays null if none
        /// is found, and then scroll tracking is never registered.
        /// </summary>
        private ScrollViewer? MySentenceScrollViewer;
        private readonly SummaryTemplateMenuHelper _summaryTemplateMenuHelper;
        private bool _suppressSummaryEditorSync;
        /// <summary>
        /// Cleared on navigation away so no reference to a sentence menu's button panel outlives
        /// the page visit.
        /// </summary>
        private StackPanel? _openedSentenceMenuActionButtons;
        // Menu flyout item name so a method can find specific item
        private const string SplitFromSentenceFlyoutItemName = "SplitFromSentenceFlyoutItem";
        private FeaturePages.CloudTranslationLinkWindow? _cloudTranslationLinkWindow;
        /// <summary>
        /// Checked at the start of every animation cycle. Setting it true lets the running cycle
        /// finish but stops the next one from starting.
        /// </summary>
        private bool IsStopRecordingAnimation { get; set; } = false;
        /// <summary>
        /// Lets ViewChanged tell closely spaced automatic scrolls from a user scroll when not
        /// transcribing.
        /// </summary>
        private DateTime LastAutoScrollTime = DateTime.Now;
        private bool _isDisconnecting = false;
        private readonly object _disconnectLock = new();
        private bool _colorPickerArmed;
        private ColorSwatchGroup? _activeColorGroup;
        private Color _colorPickerSeed;
        private Microsoft.UI.Xaml.Controls.ColorPicker? _activeColorPicker;
        private DeveloperSettings MyDeveloperSettings { get; }

        public TranscriptRecordPage()
        {
            MyDeveloperSettings = App.GetService<DeveloperSettings>();
            ViewModel = new TranscriptRecordPageViewModel();
            SharedSubtitlesPageViewModel = App.SharedSubtitlesPageViewModel;
            _summaryTemplateMenuHelper = new SummaryTemplateMenuHelper();
            _summaryTemplateMenuHelper.TemplateSelected += OnTemplateSelected;
            // ViewModel is assigned before this call. The named controls used below
            // (MySentencesView, sliderPosition, CloudTranslationButton) are only touched after it,
            // since InitializeComponent creates them.
            InitializeComponent();
            // Not awaited. The template menu itself is rebuilt each time the summary flyout opens.
            _ = _summaryTemplateMenuHelper.LoadTemplatesAsync();
            ViewModel.MySentencesView = MySentencesView;
            ViewModel.MyDelegate = this;
            ViewModel.SetPlayerSlider(sliderPosition);
            MySentencesView.Loaded += MySentencesView_Loaded;

            // On a theme change the highlight at the current search match is applied again, so it
            // is redrawn for the new theme.
            WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (r, m) =>
            {
                OnHighlightMatchText(ViewModel.CurrentMatchSearchLocation);
            });

            this.Unloaded += TranscriptRecordPage_Unloaded;

            // Wire cloud translation connection delegate
            ViewModel.ConnectToCloudTranslationChannelAsync += ConnectToCloudTranslationChannelAsync;

            // Wire cloud button flyout Opening — fires whenever the flyout is opened regardless of trigger
            CloudTranslationButton.Flyout.Opening += CloudTranslationButtonFlyout_Opening;
        }

        /// <summary>
        /// One-shot handler that removes itself. The list's ScrollViewer can only be looked up once
        /// the list has loaded.
        /// </summary>
        private void MySentencesView_Loaded(object sender, RoutedEventArgs e)
        {
            MySentencesView.Loaded -= MySentencesView_Loaded;
            MySentenceScrollViewer = FindScrollViewer(MySentencesView);
            RegisterScrollViewerEvents();

            // A finished transcript with items gets its first sentence selected, deferred through
            // the dispatcher queue instead of being set inside this handler.
            if (!ViewModel.Transcript.IsTranscribing && MySentencesView.Items.Count > 0)
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    ViewModel.SelectedSentence = ViewModel.Transcript.DetailData.Sentences[0];
                });
            }
        }

        /// <summary>
        /// Detaches the scroll handler, this handler and every messenger registration of this page,
        /// including the theme subscription.
        /// </summary>
        private void TranscriptRecordPage_Unloaded(object sender, RoutedEventArgs e)
        {
            UnregisterScrollViewerEvents();
            this.Unloaded -= TranscriptRecordPage_Unloaded;
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The parameter must be a Tuple<Transcript, Action<Transcript>>. Any other type throws
            // InvalidCastException here, and a null parameter throws NullReferenceException on the
            // next line.
            var parameter = (Tuple<Transcript, Action<Transcript>>)e.Parameter;
            ViewModel.OnNavigatedTo(parameter.Item1, parameter.Item2);
            // Paired with the unsubscribe loop in OnNavigatedFrom over the same collection.
            foreach (var sentence in ViewModel.Transcript.DetailData.Sentences)
                sentence.PropertyChanged += Sentence_PropertyChanged;
            if (parameter.Item1.IsTranscribing)
                StartRecordingIndicatorAnimation();

            // Moves focus away from whatever control would otherwise take it when the page
            // appears.
            ReleaseControlFocus();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            StopRecordingIndicatorAnimation();
            _openedSentenceMenuActionButtons = null;
            foreach (var sentence in ViewModel.Transcript.DetailData.Sentences)
                sentence.PropertyChanged -= Sentence_PropertyChanged;
            ViewModel.OnNavigatedFrom();
            base.OnNavigatedFrom(e);
        }

        public void StopRecordingIndicatorAnimation()
        {
            IsStopRecordingAnimation = true;
        }

        public void StartRecordingIndicatorAnimation()
        {
            IsStopRecordingAnimation = false;
            ShowRecordingIndicatorAnimation();
        }

        /// <summary>
        /// Builds a new storyboard per cycle: ScaleX and ScaleY go from 1 to 2 and opacity from 1
        /// to 0 over 1000 ms. The CenterX animation from 0 to 0 changes nothing and acts only as a
        /// 2000 ms timer. Its Completed handler starts the next cycle, so each pulse repeats every
        /// 2 s, with the indicator left at its end values for the last second until the next cycle
        /// restarts from the From values.
        /// </summary>
        private void ShowRecordingIndicatorAnimation()
        {
            if (IsStopRecordingAnimation) return;

            Storyboard storyboard = new Storyboard();
            double duration = 1000;
            double durationStay = 2000;
            double startValue = 1;
            double endValue = 2;

            var scaleXAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(duration),
                From = startValue,
                To = endValue
            };
            storyboard.Children.Add(scaleXAnimation);
            Storyboard.SetTargetProperty(scaleXAnimation, "ScaleX");
            Storyboard.SetTarget(scaleXAnimation, RecordingIndicatorScaleTransform);

            var scaleYAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(duration),
                From = startValue,
                To = endValue
            };
            storyboard.Children.Add(scaleYAnimation);
            Storyboard.SetTargetProperty(scaleYAnimation, "ScaleY");
            Storyboard.SetTarget(scaleYAnimation, RecordingIndicatorScaleTransform);

            // Fade in/out opacity to create a pulse-like effect
            var opacityAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(duration),
                From = 1,
                To = 0
            };
            storyboard.Children.Add(opacityAnimation);
            Storyboard.SetTargetProperty(opacityAnimation, "Opacity");
            Storyboard.SetTarget(opacityAnimation, RecordingIndicator);

            var centerXAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(durationStay),
                From = 0,
                To = 0,
            };
            centerXAnimation.Completed += (sender, args) =>
            {
                ShowRecordingIndicatorAnimation();
            };
            storyboard.Children.Add(centerXAnimation);
            Storyboard.SetTargetProperty(centerXAnimation, "CenterX");
            Storyboard.SetTarget(centerXAnimation, RecordingIndicatorScaleTransform);

            storyboard.Begin();
        }

        /// <summary>
        /// A collapsed element cannot take focus, so the hidden button is shown briefly, focused
        /// programmatically, then collapsed again.
        /// </summary>
        private void ReleaseControlFocus()
        {
            var button = HiddenButton;
            button.Visibility = Visibility.Visible;
            button.Focus(FocusState.Programmatic);
            button.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Looks only two levels down: it checks each child's direct children and returns the first
        /// ScrollViewer found there, or null if none exists at that depth.
        /// </summary>
        private ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                for (int i2 = 0; i2 <= VisualTreeHelper.GetChildrenCount(child) - 1; i2++)
                {
                    if (VisualTreeHelper.GetChild(child, i2) is ScrollViewer scrollViewer)
                    {
                        return scrollViewer;
                    }
                }

            }

            return null;
        }


        private void UnregisterScrollViewerEvents()
        {
            if (MySentenceScrollViewer != null)
            {
                MySentenceScrollViewer.ViewChanged -= ScrollViewer_ViewChanged;
            }
        }

        private void RegisterScrollViewerEvents()
        {
            if (MySentenceScrollViewer != null)
            {
                // Resetting the timestamp makes a view change within 0.5 s of registration count
                // as automatic.
                LastAutoScrollTime = DateTime.Now;
                MySentenceScrollViewer.ViewChanged += ScrollViewer_ViewChanged;
            }
        }

        /// <summary>
        /// While transcribing, the user counts as scrolling if the view sits more than 10 px above
        /// the bottom. With ScrollableHeight 500, offset 489 gives true and 495 gives false.
        /// Otherwise, a change more than 0.5 s after the stored time sets the flag, and closer
        /// changes only move the time forward. Trace: register at 0 s, changes at 0.3 s and 0.7 s
        /// stay automatic, a change at 2.0 s sets the flag. This branch never resets the flag to
        /// false.
        /// </summary>
        private void ScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            if (ViewModel.Transcript.IsTranscribing)
            {
                var scrollViewer = (ScrollViewer)sender;
                if (scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight - 10)
                {
                    ViewModel.IsUserScrolling = true;
                }
                else
                {
                    ViewModel.IsUserScrolling = false;
                }
            }
            else
            {
                var now = DateTime.Now;
                if ((now - LastAutoScrollTime).TotalSeconds > 0.5)
                {
                    ViewModel.IsUserScrolling = true;
                }
                else
                {
                    LastAutoScrollTime = now;
                }
            }
        }

        public void SwitchPresentTranscript()
        {
            // First() throws if the selector bar has no items.
            ContentSelectorBar.SelectedItem = ContentSelectorBar.Items.First();
        }

        public void SwitchPresentSummary()
        {
            // Matches on the Tag "Summary". If no item has that tag, the selection is left
            // unchanged.
            foreach (var item in ContentSelectorBar.Items)
            {
                if (item is SelectorBarItem selectorItem && selectorItem.Tag as string == "Summary")
                {
                    ContentSelectorBar.SelectedItem = selectorItem;
                    break;
                }
            }
        }

        public void ShowTranscript()
        {
            // Removes itself, so the switch happens on the first Loaded only.
            void OnLoadedOnce(object sender, RoutedEventArgs e)
            {
                this.Loaded -= OnLoadedOnce;
                SwitchPresentTranscript();
            }

            if (IsLoaded)
                SwitchPresentTranscript();
            else
                Loaded += OnLoadedOnce;
        }

        /// <summary>
        /// Runs immediately if the page is loaded, otherwise on Loaded.
        /// </summary>
        public void ShowVisualSummary(Core.VisualSummary.VisualMode mode, string locale)
        {
            if (IsLoaded)
                _ = ApplyShowVisualSummaryAsync(mode, locale);
            else
                Loaded += (_, _) => _ = ApplyShowVisualSummaryAsync(mode, locale);
        }

        private async Task ApplyShowVisualSummaryAsync(Core.VisualSummary.VisualMode mode, string locale)
        {
            SwitchPresentSummary();
            // A null locale is passed on as an empty string.
            await ViewModel.ShowGeneratedVisualSummaryAsync(mode, locale ?? string.Empty);
        }

        // 禁止時少透明度變化
        private void DisplaySelectTranslateLanguageDialogButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only Button senders are handled. Enabled gives opacity 1.0, disabled gives 0.6.
            if (sender is Button splitButton)
            {
                double opacityValue = (bool)e.NewValue ? 1.0 : 0.6;
                splitButton.Opacity = opacityValue;
            }
        }


        private void MySummaryMenuFlyout_Opening(object sender, object e)
        {
            // The flyout is always rebuilt with transcribing set to false.
            bool isTranscribing = false;
            _summaryTemplateMenuHelper.BuildMenuFlyout(MySummaryMenuFlyout, isTranscribing);
        }

        /// <summary>
        /// Async void event handler. A null template or template Id is ignored.
        /// </summary>
        private async void OnTemplateSelected(object? sender, SummaryTemplateItem template)
        {
            if (template?.Id == null) return;

            // Selecting the currently assigned template (same transcript) always regenerates; a different template only updates selection.
            var assigned = ViewModel.SelectedSummaryTemplateItem;
            if (assigned != null && string.Equals(assigned.Id, template.Id, StringComparison.Ordinal))
            {
                await ViewModel.ConfirmRegenerateWithCurrentTemplateAsync();
                return;
            }

            ViewModel.SelectedSummaryTemplateItem = template!;
        }

        /// <summary>
        /// Selection is turned off while transcribing and is single otherwise.
        /// </summary>
        public ListViewSelectionMode SetSentencesViewSelectionMode(bool isTranscribing)
        {
            return isTranscribing ? ListViewSelectionMode.None : ListViewSelectionMode.Single;
        }

    	private void BtnEraser_Click(object sender, RoutedEventArgs e)
    	{
    		App.SharedSubtitlesPageViewModel.ClearHistory();
    	}
    
    	private void BtnPin_Click(object sender, RoutedEventArgs e)
    	{
    		App.SharedSubtitlesPageViewModel.IsAlwaysOnTop = true;
    		// The null-conditional assignment is skipped when no subtitles window instance exists.
    		// The shared view model flag is set either way.
    		SubtitlesWindow.Instance?.IsAlwaysOnTop = true;
    	}
    
    	/// <summary>
    	/// The pin button is hidden once the window is already always on top.
    	/// </summary>
    	private Visibility BtnPin_Visibility(bool isAlwaysOnTop)
    	{
    		return isAlwaysOnTop ? Visibility.Collapsed : Visibility.Visible;
    	}

    }
}
