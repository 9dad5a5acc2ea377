/*
 * Backs the transcriber configuration dialog: the constructors create a view model, set its Create
 * or Edit action, wire the button and unload handlers, and subscribe to the view model's
 * property-change and microphone-prompt events. A group of converter methods turns view model
 * values into visibilities and localized strings for the markup. When the view model raises
 * ShowMicrophonePrompt, a TeachingTip is placed in MicrophonePromptHost and an interaction
 * rectangle in RootGrid coordinates is captured. A 75 ms dispatcher timer, pointer moves, presses
 * and exits then close the tip once the pointer leaves that rectangle. ComboBox selection handlers
 * read the Tag of the selected Grid and write it to the view model only when it differs from the
 * current value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Helpers;
using Windows.Foundation;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : BaseContentDialog
    {
        /// <summary>
        /// Taken from the constructing thread; StartMicrophonePromptInteractionMonitor creates its
        /// timer from this queue, so ticks run on that same thread.
        /// </summary>
        private readonly DispatcherQueue _dispatcherQueue;
        /// <summary>
        /// These four edges bound the active microphone prompt in RootGrid coordinates. They are
        /// captured once, when the prompt is shown, and are not refreshed if the layout later
        /// moves.
        /// </summary>
        private double _activeMicrophonePromptYMin;
        private double _activeMicrophonePromptYMax;
        private double _activeMicrophonePromptXMin;
        private double _activeMicrophonePromptXMax;
        /// <summary>
        /// Non-null only while monitoring; StopMicrophonePromptInteractionMonitor stops it and sets
        /// it back to null.
        /// </summary>
        private DispatcherQueueTimer? _microphonePromptInteractionMonitorTimer;
        /// <summary>
        /// The prompt currently shown, or null. Handlers check IsOpen on it rather than only
        /// testing for null, because a light dismiss closes the tip without clearing this field.
        /// </summary>
        private TeachingTip? _activeMicrophonePromptTip;
        /// <summary>
        /// These three fields remember the view model instances that received handlers, so
        /// UnhookViewModelEvents detaches from the same objects it attached to.
        /// </summary>
        private TranscriberConfigDialogViewModel? _viewModelForSelectedModeChanged;
        private TranscriberConfigDialogViewModel? _viewModelForShowMicrophonePrompt;
        private TranscriberConfigDialogViewModel? _viewModelForHideMicrophonePrompt;
        /// <summary>
        /// True while the button click handlers are attached; OnDispose checks it before removing
        /// them.
        /// </summary>
        private bool _handlersSubscribed;
        /// <summary>
        /// Set only on a disposing call, so a second OnDispose(true) returns at once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// One shared hand cursor, assigned to ProtectedCursor by the info-button hover handlers.
        /// </summary>
        private static readonly InputSystemCursor DialogContentHandCursor =
            InputSystemCursor.Create(InputSystemCursorShape.Hand);

        /// <summary>
        /// Every dialog starts in Create mode; the other constructor chains here and overrides that
        /// afterwards.
        /// </summary>
        public TranscriberConfigDialog()
        {
            this.InitializeComponent();
            ViewModel = new TranscriberConfigDialogViewModel();
            ViewModel.MyActionType = TranscriberConfigDialogViewModel.ActionType.Create;
            // GetForCurrentThread returns the queue of the thread running the constructor, which
            // is why the dialog has to be built on the UI thread for the prompt timer to work.
            _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
            Unloaded += OnUnloaded;
            PrimaryButtonClick += OnPrimaryButtonClick;
            SecondaryButtonClick += OnSecondaryButtonClick;
            _handlersSubscribed = true;
            // Called after ViewModel is assigned because HookViewModelEvents reads ViewModel and
            // attaches to that instance.
            HookViewModelEvents();
        }

        /// <summary>
        /// Runs after the parameterless constructor, so ViewModel already exists and is hooked;
        /// only the action type, parent window and title are changed here before ConfigureCommon
        /// runs.
        /// </summary>
        public TranscriberConfigDialog(WindowId parentWindowId, ref TranscriberConfig config, bool isEdit = false) : this()
        {
            ParentWindowId = parentWindowId;
            ViewModel.MyActionType = isEdit ? TranscriberConfigDialogViewModel.ActionType.Edit : TranscriberConfigDialogViewModel.ActionType.Create;

            // 設定標題
            Title = isEdit
                ? Helpers.LanguageResourceHelper.GetString("TranscriberConfigDialog_Title_Edit")
                : Helpers.LanguageResourceHelper.GetString("TranscriberConfigDialog_Title_Create");

            ConfigureCommon(ref config, parentWindowId);
        }

        /// <summary>
        /// When disposing is false, the flag stays unset and no handler is removed; the call goes
        /// straight to the base class.
        /// </summary>
        protected override void OnDispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                _disposed = true;
                // Unloaded is removed on every disposing call, whereas the button handlers are
                // removed only if _handlersSubscribed says they are still attached.
                Unloaded -= OnUnloaded;
                if (_handlersSubscribed)
                {
                    PrimaryButtonClick -= OnPrimaryButtonClick;
                    SecondaryButtonClick -= OnSecondaryButtonClick;
                }
                _handlersSubscribed = false;
                UnhookViewModelEvents();
            }
            base.OnDispose(disposing);
        }

        #region Visibility Converters

        /// <summary>
        /// Shows the read-only title only in Edit mode with a non-empty built-in icon.
        /// TitleTextEditVisibility is its complement within Edit mode, and both are collapsed in
        /// any other mode.
        /// </summary>
        public Visibility TitleTextBlockVisibility(TranscriberConfigDialogViewModel.ActionType actionType, string? builtInIcon)
        {
            bool isEditMode = actionType == TranscriberConfigDialogViewModel.ActionType.Edit;
            bool isBuiltIn = !string.IsNullOrEmpty(builtInIcon);
            return (isEditMode && isBuiltIn) ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility TitleTextEditVisibility(TranscriberConfigDialogViewModel.ActionType actionType, string? builtInIcon)
        {
            bool isEditMode = actionType == TranscriberConfigDialogViewModel.ActionType.Edit;
            bool isBuiltIn = !string.IsNullOrEmpty(builtInIcon);
            return (isEditMode && !isBuiltIn) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// StartButtonVisibility, ModifyButtonVisibility and SaveButtonVisibility each match one
        /// action type (Create, Edit and SaveAs), so exactly one of these buttons is visible for
        /// those three values.
        /// </summary>
        public Visibility StartButtonVisibility(TranscriberConfigDialogViewModel.ActionType actionType)
        {
            return actionType == TranscriberConfigDialogViewModel.ActionType.Create
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public Visibility ModifyButtonVisibility(TranscriberConfigDialogViewModel.ActionType actionType)
        {
            return actionType == TranscriberConfigDialogViewModel.ActionType.Edit
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public Visibility SaveButtonVisibility(TranscriberConfigDialogViewModel.ActionType actionType)
        {
            return actionType == TranscriberConfigDialogViewModel.ActionType.SaveAs
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        #endregion

        #region Segmentation Converters

        /// <summary>
        /// Collapsed for Off and CustomCLIPath and visible for every other model type.
        /// </summary>
        public static Visibility SttRefinementProperty_Visibility(SttRefinementConfig.ModelType modelType) =>
            (modelType == SttRefinementConfig.ModelType.Off || modelType == SttRefinementConfig.ModelType.CustomCLIPath) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// The resource key is "SttRefinementModelType_" plus a suffix; CustomCLIPath maps to
        /// "Custom", and Off or any unlisted value maps to "Off".
        /// </summary>
        public string SttRefinementModelTypeText(SttRefinementConfig.ModelType modelType) =>
            LanguageResourceHelper.GetString("SttRefinementModelType_" + modelType switch
            {
                SttRefinementConfig.ModelType.OllamaLocal => "OllamaLocal",
                SttRefinementConfig.ModelType.Gemini => "Gemini",
                SttRefinementConfig.ModelType.CustomCLIPath => "Custom",
                _ => "Off",
            });

        public string CloudTranslationHandlingModeText(bool cloudTranslationInstantMode) =>
            LanguageResourceHelper.GetString("CloudTranslationHandlingMode_" + (cloudTranslationInstantMode ? "Instant" : "Standard"));

        /// <summary>
        /// A null channel shows "-"; otherwise Id and Title are joined, e.g. Id 3 and Title "News"
        /// give "3 - News".
        /// </summary>
        public string ChannelDisplayTitle(Pelbenor.ai.Core.Features.CloudTranslation.Models.ChannelInfo? channel) =>
            channel is null ? "-" : $"{channel.Id} - {channel.Title}";

        /// <summary>
        /// Visible only for a MonolingualLanguageInfo whose Locale is not "None"; null, a "None"
        /// locale and every other LanguageInfo type all end up Collapsed.
        /// </summary>
        public static Visibility PlaybackLocaleForRTI_Visibility(LanguageInfo? languageInfo) =>
            languageInfo is MonolingualLanguageInfo && languageInfo.Locale != "None" ? Visibility.Visible :
            languageInfo is null || languageInfo is MonolingualLanguageInfo && languageInfo.Locale == "None" ? Visibility.Collapsed :
            Visibility.Collapsed;

        /// <summary>
        /// A null or empty locale shows the localized "Off" text; any other value is shown as it
        /// is.
        /// </summary>
        public string PlaybackLocaleText(string? playbackLocaleForRTI) =>
            string.IsNullOrEmpty(playbackLocaleForRTI)
                ? LanguageResourceHelper.GetString("TranscriberConfigDialog_PlaybackLocaleForRTI_Off")
                : playbackLocaleForRTI;

        /// <summary>
        /// The rate number is embedded in the resource key, e.g. 2 looks up
        /// "TranscriberConfigDialog_SpeechRateForRTI_Rate_2".
        /// </summary>
        public string SpeechRateText(int speechRateForRTI) =>
            LanguageResourceHelper.GetString($"TranscriberConfigDialog_SpeechRateForRTI_Rate_{speechRateForRTI}");

        /// <summary>
        /// 1 means transcription and translation, 2 means transcription only, and any other value,
        /// 0 included, falls back to translation only.
        /// </summary>
        public string HandlingModeText(int translateSimultaneousMode) =>
            translateSimultaneousMode switch
            {
                1 => LanguageResourceHelper.GetString("TranscriberConfigDialog_HandlingMode_TranscriptionAndTranslation"),
                2 => LanguageResourceHelper.GetString("TranscriberConfigDialog_HandlingMode_TranscriptionOnly"),
                _ => LanguageResourceHelper.GetString("TranscriberConfigDialog_HandlingMode_TranslationOnly"),
            };

        public static bool BothTrue(bool a, bool b) => a && b;

        /// <summary>
        /// Rounds halves away from zero before formatting, e.g. 42.5 gives "43" and 42.4 gives
        /// "42".
        /// </summary>
        public string SegmentationSpeedValueText(double segmentationSpeed, bool enableSemanticSegmentation) =>
            Math.Round(segmentationSpeed, MidpointRounding.AwayFromZero).ToString("0");

        /// <summary>
        /// Unlisted modes fall back to the HighDetail description, the same text as
        /// PreferHighDetail.
        /// </summary>
        public string DiarizationModeDescriptionText(SpeakerDiarizationMode mode) => mode switch
        {
            SpeakerDiarizationMode.PreferLowResource => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_ModeDescription_Lite"),
            SpeakerDiarizationMode.PreferKmeans => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_ModeDescription_Kmeans"),
            SpeakerDiarizationMode.PreferHighDetail => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_ModeDescription_HighDetail"),
            SpeakerDiarizationMode.Fast => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_ModeDescription_Fast"),
            _ => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_ModeDescription_HighDetail"),
        };

        /// <summary>
        /// Same mapping as DiarizationModeDescriptionText but for the short label, with the same
        /// HighDetail fallback.
        /// </summary>
        public string DiarizationModeText(SpeakerDiarizationMode mode) => mode switch
        {
            SpeakerDiarizationMode.PreferLowResource => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_Mode_Lite"),
            SpeakerDiarizationMode.PreferKmeans => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_Mode_Kmeans"),
            SpeakerDiarizationMode.PreferHighDetail => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_Mode_HighDetail"),
            SpeakerDiarizationMode.Fast => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_Mode_Fast"),
            _ => LanguageResourceHelper.GetString("TranscriberConfigDialog_SpeakerDiarization_Mode_HighDetail"),
        };

        #endregion

        #region Event Handlers

        /// <summary>
        /// Ignores every property change except SelectedModeInfo, which triggers a recalculation of
        /// the special-action area height.
        /// </summary>
        private void OnViewModelSelectedModeChanged(object? sender, PropertyChangedEventArgs? e)
        {
            if (e?.PropertyName == nameof(TranscriberConfigDialogViewModel.SelectedModeInfo))
            {
                ApplyDynamicHeight(ViewModel);
            }
        }

        /// <summary>
        /// Returns without showing anything when the dialog has no XamlRoot. Any failure while
        /// building or opening the tip is logged with the selected device id instead of being
        /// thrown.
        /// </summary>
        private void OnViewModelShowMicrophonePrompt(object? sender, EventArgs e)
        {
            if (XamlRoot == null)
                return;

            try
            {
                // Closing first stops any running timer and clears the host, so only one tip and
                // one monitor exist at a time.
                CloseMicrophonePromptTip();

                var promptHost = ResolveMicrophonePromptHost();
                var tip = new TeachingTip
                {
                    Title = string.Empty,
                    Subtitle = LanguageResourceHelper.GetString("TranscriberConfigDialog_CannotAccessMicrophone"),
                    PlacementMargin = new Thickness(12, 0, 12, 12),
                    PreferredPlacement = TeachingTipPlacementMode.Bottom,
                    IsLightDismissEnabled = true,
                    Target = promptHost,
                    XamlRoot = XamlRoot
                };
                ApplyMicrophonePromptTheme(tip);
                // A light dismiss closes the tip without going through CloseMicrophonePromptTip,
                // so the timer is stopped here. The field keeps the closed tip, and later handlers
                // skip it because IsOpen is false.
                tip.Closed += (_, __) => StopMicrophonePromptInteractionMonitor();

                // The host holds at most one child: the new tip is added to an empty host or
                // replaces whatever sits at index 0.
                if (MicrophonePromptHost.Children.Count == 0)
                    MicrophonePromptHost.Children.Add(tip);
                else
                    MicrophonePromptHost.Children[0] = tip;

                tip.IsOpen = true;
                _activeMicrophonePromptTip = tip;
                // Bounds come from the layout of the host elements, not from the tip itself, and
                // are stored in the four fields that IsWithinMicrophonePromptInteractionBounds
                // reads.
                var bounds = GetMicrophonePromptInteractionBounds();
                _activeMicrophonePromptYMin = bounds.Top;
                _activeMicrophonePromptYMax = bounds.Bottom;
                _activeMicrophonePromptXMin = bounds.Left;
                _activeMicrophonePromptXMax = bounds.Right;
                // Started last, so the first tick already sees the stored tip and bounds.
                StartMicrophonePromptInteractionMonitor();
            }
            catch (Exception ex)
            {
                Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"Show TeachingTip failed for device {ViewModel?.SelectedDevice?.Id}: {ex.Message}");
            }
        }

        /// <summary>
        /// Unlike CloseMicrophonePromptTip, which clears the host only when a tip is recorded, this
        /// handler clears MicrophonePromptHost unconditionally. It then stops the monitor.
        /// </summary>
        private void OnViewModelHideMicrophonePrompt(object? sender, EventArgs e)
        {
            CloseMicrophonePromptTip();
            MicrophonePromptHost.Children.Clear();
            if (_activeMicrophonePromptTip != null)
            {
                _activeMicrophonePromptTip.IsOpen = false;
                _activeMicrophonePromptTip = null;
            }
            StopMicrophonePromptInteractionMonitor();
        }

        /// <summary>
        /// Detaches from the view model first and then disposes the dialog.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            UnhookViewModelEvents();
            Dispose();
        }

        /// <summary>
        /// The position is taken relative to RootGrid, the same coordinate space
        /// GetMicrophonePromptInteractionBounds uses, so it can be compared directly with the
        /// stored edges. Leaving the rectangle closes the tip, and any error closes it too.
        /// </summary>
        private void MicrophonePromptRootGrid_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            if (_activeMicrophonePromptTip?.IsOpen != true || XamlRoot == null)
                return;
            try
            {
                var currentPoint = e.GetCurrentPoint(RootGrid);
                var p = new Point(currentPoint.Position.X, currentPoint.Position.Y);
                if (!IsWithinMicrophonePromptInteractionBounds(p))
                    CloseMicrophonePromptTip();
            }
            catch (Exception ex)
            {
                Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"MicrophonePromptRootGrid_PointerMoved error: {ex.Message}");
                CloseMicrophonePromptTip();
            }
        }

        /// <summary>
        /// While the prompt is open, any press inside the root grid closes it, whether or not the
        /// press falls inside the interaction bounds.
        /// </summary>
        private void MicrophonePromptRootGrid_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (_activeMicrophonePromptTip?.IsOpen != true)
                return;
            CloseMicrophonePromptTip();
        }

        /// <summary>
        /// Leaving the dialog closes an open prompt.
        /// </summary>
        private void TranscriberConfigDialog_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (_activeMicrophonePromptTip?.IsOpen == true)
                CloseMicrophonePromptTip();
        }

        #endregion

        #region Event Subscription Management

        /// <summary>
        /// Unhooking first means a repeated call never attaches the handlers twice. When ViewModel
        /// is null, the stored references stay null after the unhook.
        /// </summary>
        private void HookViewModelEvents()
        {
            UnhookViewModelEvents();
            if (ViewModel == null)
                return;
            ViewModel.PropertyChanged += OnViewModelSelectedModeChanged;
            ViewModel.ShowMicrophonePrompt += OnViewModelShowMicrophonePrompt;
            ViewModel.HideMicrophonePrompt += OnViewModelHideMicrophonePrompt;
            _viewModelForSelectedModeChanged = ViewModel;
            _viewModelForShowMicrophonePrompt = ViewModel;
            _viewModelForHideMicrophonePrompt = ViewModel;
        }

        /// <summary>
        /// All three stored references are cleared at the end, whether or not a detach actually
        /// happened.
        /// </summary>
        private void UnhookViewModelEvents()
        {
            // Use the currently-referenced ViewModel only if it still matches what we subscribed with
            if (_viewModelForSelectedModeChanged == ViewModel)
            {
                _viewModelForSelectedModeChanged!.PropertyChanged -= OnViewModelSelectedModeChanged;
            }
            if (_viewModelForShowMicrophonePrompt == ViewModel)
            {
                _viewModelForShowMicrophonePrompt!.ShowMicrophonePrompt -= OnViewModelShowMicrophonePrompt;
            }
            if (_viewModelForHideMicrophonePrompt == ViewModel)
            {
                _viewModelForHideMicrophonePrompt!.HideMicrophonePrompt -= OnViewModelHideMicrophonePrompt;
            }

            _viewModelForSelectedModeChanged = null;
            _viewModelForShowMicrophonePrompt = null;
            _viewModelForHideMicrophonePrompt = null;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// ApplyTemplate forces the template to load so that the part named "BackgroundBorder" can
        /// be found; its border thickness is then set to zero.
        /// </summary>
        private void ApplyMicrophonePromptTheme(TeachingTip tip)
        {
            TaggedAudioPlayer.ApplyAppThemeToTeachingTipFlyout(this, tip);
            tip.ApplyTemplate();
            if (tip.Template.GetChildByName("BackgroundBorder") is Border bg)
                bg.BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Device ids 1 and 2 anchor the tip to the speaker diarization toggle when it exists.
        /// Otherwise the first non-null element among DeviceComboBox, DeviceDiagnosticInfoGrid,
        /// ContentDialogRootGrid and RootGrid is used. GetMicrophonePromptInteractionBounds applies
        /// the same id rule.
        /// </summary>
        private FrameworkElement ResolveMicrophonePromptHost()
        {
            var deviceId = ViewModel?.SelectedDevice?.Id;
            if (deviceId is 1 or 2 && SpeakerDiarizationToggleHost != null)
                return SpeakerDiarizationToggleHost;
            return (FrameworkElement?)DeviceComboBox ?? DeviceDiagnosticInfoGrid ?? ContentDialogRootGrid ?? RootGrid;
        }

        /// <summary>
        /// If the chosen host has a non-zero size, its box in RootGrid coordinates is returned. For
        /// example, a combo box at (40, 120) that is 300 by 32 gives X 40 to 340 and Y 120 to 152.
        /// Otherwise a wider rectangle is built from the footer buttons and the scroll viewer
        /// margins.
        /// </summary>
        private Rect GetMicrophonePromptInteractionBounds()
        {
            var deviceId = ViewModel?.SelectedDevice?.Id;
            FrameworkElement? movableHost = (deviceId is 1 or 2 && SpeakerDiarizationToggleHost != null)
                ? SpeakerDiarizationToggleHost
                : DeviceComboBox;
            if (movableHost != null && movableHost.ActualWidth > 0 && movableHost.ActualHeight > 0)
            {
                var topLeft = movableHost.TransformToVisual(RootGrid).TransformPoint(new Point(0, 0));
                return new Rect(topLeft.X, topLeft.Y, movableHost.ActualWidth, movableHost.ActualHeight);
            }

            var cancelButtonTopLeft = CancelButton?.TransformToVisual(RootGrid).TransformPoint(new Point(0, 0));
            var primaryTopLeft = PrimaryButtonFooterHost?.TransformToVisual(RootGrid).TransformPoint(new Point(0, 0));
            var secondaryTopLeft = SecondaryButtonFooterHost?.TransformToVisual(RootGrid).TransformPoint(new Point(0, 0));

            // The left edge is the smaller of the cancel button's X and the scroll viewer's left
            // margin, with that margin used directly as a coordinate.
            var minX = cancelButtonTopLeft != null && CancelButton != null
                ? Math.Min(cancelButtonTopLeft.Value.X, DialogContentScrollViewer.Margin.Left)
                : DialogContentScrollViewer.Margin.Left;
            // The right edge prefers the primary footer's right side, then the secondary footer's
            // right side, and last the dialog width minus the scroll viewer's right margin.
            var maxX = primaryTopLeft != null && PrimaryButtonFooterHost != null
                ? primaryTopLeft.Value.X + PrimaryButtonFooterHost.ActualWidth
                : (secondaryTopLeft != null && SecondaryButtonFooterHost != null ? secondaryTopLeft.Value.X + SecondaryButtonFooterHost.ActualWidth : ActualWidth - DialogContentScrollViewer.Margin.Right);

            // The top edge is the diagnostic grid's top when that grid exists. The bottom edge
            // prefers the primary footer's bottom, then the cancel button's bottom, and last the
            // dialog height minus the bottom margin.
            var minY = DeviceDiagnosticInfoGrid != null
                ? DeviceDiagnosticInfoGrid.TransformToVisual(RootGrid).TransformPoint(new Point(0, 0)).Y
                : DialogContentScrollViewer.Margin.Top;
            var maxY = primaryTopLeft != null && PrimaryButtonFooterHost != null
                ? primaryTopLeft.Value.Y + PrimaryButtonFooterHost.ActualHeight
                : (cancelButtonTopLeft != null && CancelButton != null ? cancelButtonTopLeft.Value.Y + CancelButton.ActualHeight : ActualHeight - DialogContentScrollViewer.Margin.Bottom);

            // Width and height are clamped at zero; with minX 50 and maxX 30 the width is 0, so
            // only X = 50 passes the horizontal test.
            return new Rect(minX, minY, Math.Max(0, maxX - minX), Math.Max(0, maxY - minY));
        }

        /// <summary>
        /// Inclusive on all four edges, and it reads the stored fields rather than recomputing the
        /// layout.
        /// </summary>
        private bool IsWithinMicrophonePromptInteractionBounds(Point rootPoint)
        {
            return rootPoint.Y >= _activeMicrophonePromptYMin &&
                   rootPoint.Y <= _activeMicrophonePromptYMax &&
                   rootPoint.X >= _activeMicrophonePromptXMin &&
                   rootPoint.X <= _activeMicrophonePromptXMax;
        }

        /// <summary>
        /// Any previous timer is stopped first, so only one is ever active. The timer reads the
        /// cursor through InputCursorPositionHelper every 75 ms, regardless of which element is
        /// receiving pointer events.
        /// </summary>
        private void StartMicrophonePromptInteractionMonitor()
        {
            StopMicrophonePromptInteractionMonitor();
            _microphonePromptInteractionMonitorTimer = _dispatcherQueue.CreateTimer();
            _microphonePromptInteractionMonitorTimer.Interval = TimeSpan.FromMilliseconds(75);
            _microphonePromptInteractionMonitorTimer.Tick += OnMicrophonePromptInteractionMonitorTick;
            _microphonePromptInteractionMonitorTimer.Start();
        }

        /// <summary>
        /// Safe to call repeatedly. It detaches the tick handler and drops the timer, so the next
        /// Start builds a fresh one.
        /// </summary>
        private void StopMicrophonePromptInteractionMonitor()
        {
            if (_microphonePromptInteractionMonitorTimer == null)
                return;
            _microphonePromptInteractionMonitorTimer.Stop();
            _microphonePromptInteractionMonitorTimer.Tick -= OnMicrophonePromptInteractionMonitorTick;
            _microphonePromptInteractionMonitorTimer = null;
        }

        /// <summary>
        /// The timer stops itself once the tip is closed or the dialog has no XamlRoot. When no
        /// cursor position is available, the tip is closed.
        /// </summary>
        private void OnMicrophonePromptInteractionMonitorTick(DispatcherQueueTimer sender, object args)
        {
            if (_activeMicrophonePromptTip?.IsOpen != true || XamlRoot == null)
            {
                StopMicrophonePromptInteractionMonitor();
                return;
            }
            try
            {
                var pointerPosition = InputCursorPositionHelper.GetCursorPosition(XamlRoot);
                if (pointerPosition == null)
                {
                    CloseMicrophonePromptTip();
                    return;
                }
                if (!IsWithinMicrophonePromptInteractionBounds(pointerPosition.Value))
                    CloseMicrophonePromptTip();
            }
            catch (Exception ex)
            {
                Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"MicrophonePromptInteractionMonitor error: {ex.Message}");
                CloseMicrophonePromptTip();
            }
        }

        /// <summary>
        /// The monitor is stopped even when no tip is recorded; the host is cleared and the field
        /// nulled only when a tip exists.
        /// </summary>
        private void CloseMicrophonePromptTip()
        {
            StopMicrophonePromptInteractionMonitor();
            if (_activeMicrophonePromptTip == null)
                return;
            _activeMicrophonePromptTip.IsOpen = false;
            MicrophonePromptHost.Children.Clear();
            _activeMicrophonePromptTip = null;
        }

        /// <summary>
        /// Counts the SectionLayout entries of every special action that matches the selected mode
        /// and gives each entry 125 pixels. For example, two matching actions with 3 and 1 sections
        /// give 4 × 125 = 500. Nothing changes when SpecialActions or SelectedModeInfo is null.
        /// </summary>
        private void ApplyDynamicHeight(TranscriberConfigDialogViewModel vm)
        {
            if (vm?.SpecialActions == null) return;

            var targetMode = vm.SelectedModeInfo;
            if (targetMode == null) return;

            // A null playback locale is replaced by the localized "Off" text, so in that case only
            // actions whose target locale equals that text, or OutSession, match.
            var visualTargetLocale = vm.PlaybackLocaleForRTI ?? LanguageResourceHelper.GetString("TranscriberConfigDialog_PlaybackLocaleForRTI_Off");
            SpecialActionContent.Height = vm.SpecialActions
                .Where(x =>
                {
                    // The anchor falls back to InSession when the mode has no LocaleTargetPivot;
                    // it is the same for every item.
                    var anchor = targetMode.LocaleTargetPivot ?? LanguageConstants.Locale.InSession;
                    return x.Source.Locale == anchor &&
                           ((x.Target.Locale == visualTargetLocale) || x.Target.Locale == LanguageConstants.Locale.OutSession);
                })
                .SelectMany(x => x.UiInfo.SectionLayout)
                .Count()
                .Map(x => 125 * x).ToInt();
        }

        /// <summary>
        /// Real entries are Grids whose Tag is a SummaryTemplateItem, and the assignment happens
        /// only when the item differs. Any other selection is logged, named by its TextBlock text
        /// or by the localized "no template" text.
        /// </summary>
        public void SummaryTemplateComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox combo && ViewModel != null)
            {
                var content = combo.SelectedItem as Grid;
                var item = content?.Tag as SummaryTemplateItem;
                if (item != null)
                {
                    if (ViewModel.SelectedSummaryTemplateItem != item)
                        ViewModel.SelectedSummaryTemplateItem = item;
                }
                else
                {
                    var textBlock = combo.SelectedItem as TextBlock;
                    var name = textBlock is TextBlock tb ? tb.Text : LanguageResourceHelper.GetString("SummaryConfigDialog_NoTemplate");
                    Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"Summary template selection changed to non-item val: {name} ({combo.SelectedItem?.GetType()})");
                }
            }
        }

        /// <summary>
        /// Devices are compared by Locale, so a different LanguageInfo instance with the same
        /// locale is not assigned. Every matching selection is logged before the comparison, and a
        /// selection that is not a Grid returns without logging.
        /// </summary>
        private void DeviceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox combo && ViewModel != null)
            {
                var content = combo.SelectedItem as Grid;
                if (content is null) return;

                if (content.Tag is LanguageInfo lang)
                {
                    Pelbenor.ai.Core.Services.Logging.LogManager.Instance.Log(
                        $"DeviceComboBox.SelectionChanged: selected={lang.Locale} '{lang.DisplayNameTitle}', before={ViewModel.SelectedDevice?.Locale}");
                    if (ViewModel.SelectedDevice?.Locale != lang.Locale)
                        ViewModel.SelectedDevice = lang;
                }
                else if (combo.SelectedItem is TextBlock tb)
                {
                    Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"Device selection changed to non-item val: {tb.Text}");
                }
            }
        }

        /// <summary>
        /// Uses the same Grid-and-Tag pattern, with a ModelType tag assigned only when it differs
        /// from the current type.
        /// </summary>
        private void SttRefinementModelTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox combo && ViewModel != null)
            {
                var content = combo.SelectedItem as Grid;
                if (content == null) return;

                var tag = content.Tag;
                if (tag is SttRefinementConfig.ModelType type)
                {
                    if (ViewModel.SttRefinementEnableModelType != type)
                        ViewModel.SttRefinementEnableModelType = type;
                }
                else if (combo.SelectedItem is TextBlock tb)
                {
                    Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"STT refinement model type selection changed to non-item val: {tb.Text}");
                }
            }
        }

        /// <summary>
        /// The Tag is a bool that is true for instant mode, and it is written only when it differs.
        /// </summary>
        private void CloudTranslationHandlingModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox combo && ViewModel != null)
            {
                var content = combo.SelectedItem as Grid;
                if (content == null) return;

                if (content.Tag is bool instantMode)
                {
                    if (ViewModel.CloudTranslationInstantMode != instantMode)
                        ViewModel.CloudTranslationInstantMode = instantMode;
                }
                else if (combo.SelectedItem is TextBlock tb)
                {
                    Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"Translation cloud handling mode selection changed to non-item val: {tb.Text}");
                }
            }
        }

        private void CloudTranslationChannelComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not ComboBox combo || ViewModel is null)
            {
                return;
            }

            var content = combo.SelectedItem as Grid;
            if (content is null)
            {
                return;
            }

            if (content.Tag is Pelbenor.ai.Core.Features.CloudTranslation.Models.ChannelInfo channelInfo)
            {
                // Channels are compared by Id rather than by reference, so an equal channel that
                // is a different instance is not assigned again.
                if (ViewModel.SelectedChannel?.Id != channelInfo.Id)
                {
                    ViewModel.SelectedChannel = channelInfo;
                }
            }
            else if (combo.SelectedItem is TextBlock tb)
            {
                Pelbenor.ai.Core.Services.Logging.LogManager.Instance.LogError($"Cloud translation channel selection changed to non-item val: {tb.Text}");
            }
        }

        /// <summary>
        /// Toggles a language in SttLanguages on each click, and only MultilingualLanguageInfo
        /// items are handled.
        /// </summary>
        private void OnSttLanguageItemClicked(object sender, ItemClickEventArgs e)
        {
            if (ViewModel == null || e.ClickedItem is not MultilingualLanguageInfo language)
            {
                return;
            }

            // 家族化語言特例化：判定點擊後，是否應「逃離」多語模式回到單語模式
            // 情境：已有自訂 Cantonese， 然後點擊 Chinese 這個「家族代表語言」
            bool shouldCollapseToMonolingual =
                language.DisplayNameTitle is LanguageConstants.DisplayNameTitle.Chinese &&
                ViewModel.SttLanguages.Count == 2 &&
                ViewModel.SttLanguages.Any(x => x.DisplayNameTitle is LanguageConstants.DisplayNameTitle.Chinese) &&
                ViewModel.SttLanguages.Any(x => x.DisplayNameTitle is LanguageConstants.DisplayNameTitle.Cantonese);

            if (shouldCollapseToMonolingual)
            {
                // 使用者語境：點了 Chinese family 代表後，摺疊回單一 Chinese
                var monolingualChinese = new MultilingualLanguageInfo()
                {
                    DisplayNameTitle = LanguageConstants.DisplayNameTitle.Chinese,
                    Locale = LanguageConstants.Locale.ZhTw,
                    Locales = new[] { LanguageConstants.Locale.ZhTw }
                };

                // The list is emptied and replaced with a fresh instance whose only locale is
                // ZhTw; returning here skips the add and remove logic below.
                ViewModel.SttLanguages.Clear();
                ViewModel.SttLanguages.Add(monolingualChinese);
                ViewModel.SelectedSttLanguage = monolingualChinese;
                return;
            }

            // A language that is absent is added and selected only while the list is below
            // SttLanguageLimit; with a limit of 3 and three entries, the click is ignored.
            if (ViewModel.SttLanguages.Any(x => x.DisplayNameTitle == language.DisplayNameTitle) == false)
            {
                if (ViewModel.SttLanguages.Count >= ViewModel.SttLanguageLimit)
                {
                    return;
                }
                ViewModel.SttLanguages.Add(language);
                ViewModel.SelectedSttLanguage = language;
                return;
            }

            // The last remaining language cannot be removed, so a click never empties the list.
            if (ViewModel.SttLanguages.Count == 1)
            {
                return;
            }

            // 避免移除 MultilingualLanguageInfo 時，結構相等性相互污染導致誤刪
            var itemToRemove = ViewModel.SttLanguages.FirstOrDefault(x => x.DisplayNameTitle == language.DisplayNameTitle);
            if (itemToRemove is not null)
            {
                ViewModel.SttLanguages.Remove(itemToRemove);
            }
        }

        /// <summary>
        /// These hover handlers open their teaching tip when the pointer enters the info button and
        /// close it when the pointer leaves.
        /// </summary>
        private void UnsupportCloudInstantTranslateInfoButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            UnsupportCloudInstantTranslateInfoButtonTeachingTip.IsOpen = true;
        }

        private void UnsupportCloudInstantTranslateInfoButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            UnsupportCloudInstantTranslateInfoButtonTeachingTip.IsOpen = false;
        }

        private void UnsupportInstantTranslateInfoButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            UnsupportInstantTranslateInfoButtonTeachingTip.IsOpen = true;
        }

        private void UnsupportInstantTranslateInfoButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            UnsupportInstantTranslateInfoButtonTeachingTip.IsOpen = false;
        }

        private void PlayAudioInfoButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            PlayAudioInfoButtonTeachingTip.IsOpen = true;
        }

        private void PlayAudioInfoButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            PlayAudioInfoButtonTeachingTip.IsOpen = false;
        }

        /// <summary>
        /// The hand cursor is set only when ProtectedCursor is not already an InputCursor, so a
        /// cursor set earlier is kept. The exit handler leaves the cursor as it is.
        /// </summary>
        private void SpeakerInfoButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            SpeakerInfoButtonTeachingTip.IsOpen = true;
            if (this.ProtectedCursor is not Microsoft.UI.Input.InputCursor)
            {
                this.ProtectedCursor = DialogContentHandCursor;
            }
        }

        private void SpeakerInfoButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            SpeakerInfoButtonTeachingTip.IsOpen = false;
        }

        #endregion

        #region Diarization Segmentation Speed Slider Gauge

        /// <summary>
        /// Bounds for the rounded segmentation speed that OnSegmentationSpeedValueChanging accepts.
        /// </summary>
        private const double SegmentationSpeedMin = 0.0;
        private const double SegmentationSpeedMax = 100.0;

        private void AutoTrimSkipBackBtn_Click(object sender, RoutedEventArgs e)
        {
            // The returned task is discarded, so the click handler does not wait for the retry.
            _ = ViewModel?.RetryAutoTrimSkipBackAsync();
        }

        /// <summary>
        /// Ignored unless speaker diarization can be toggled and the segmentation setting applies.
        /// The value is rounded first and then checked against 0 to 100 with a 1e-6 tolerance. A
        /// value within 1e-9 of the current speed is not written back, which avoids a redundant
        /// property change.
        /// </summary>
        private void OnSegmentationSpeedValueChanging(object? sender, double displayed)
        {
            if (ViewModel == null || ViewModel.CanToggleSpeakerDiarization != true) return;
            var isApplicable = ViewModel.IsSegmentationSettingApplicable;
            if (!isApplicable) return;

            displayed = DiarizationSpeedGaugeMath.RoundSpeedToWholeDisplayUnit(displayed);
            if (displayed < SegmentationSpeedMin - 1e-6 || displayed > SegmentationSpeedMax + 1e-6)
            {
                return;
            }

            var current = ViewModel!.TranscribeSegmentationSpeed;
            if (System.Math.Abs(displayed - current) < 1e-9) return;

            ViewModel.TranscribeSegmentationSpeed = displayed;
        }

        /// <summary>
        /// Auto placement is applied whenever a view model exists. The guard tip is shown only when
        /// the dialog is in a visual tree and its text block exists.
        /// </summary>
        private void OnMaxManualSilenceGapBelowMinimum(object? sender, System.EventArgs e)
        {
            if (ViewModel is null)
            {
                return;
            }

            ViewModel.ApplyMaxManualSilenceGapAutoPlacement();
            if (XamlRoot is null || MaxManualSilenceGapMinimumGuardDescriptionTextBlock is null)
            {
                return;
            }

            MaxManualSilenceGapMinimumGuardDescriptionTextBlock.Text = LanguageResourceHelper.GetString(
                "TranscriberConfigDialog_SpeakerDiarization_SegmentationSpeed_MaxManualSilenceGap_BelowMinimum_Description");
            MaxManualSilenceGapMinimumGuardTeachingTip.IsOpen = true;
        }

        #endregion

        #region Speaker Settings Help Links

        /// <summary>
        /// The cursor and tip are set before the await, so the tip opens at once while the help
        /// images load.
        /// </summary>
        private async void SpeakerSettingsAdvancedOptionsInfoButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            this.ProtectedCursor = DialogContentHandCursor;
            SpeakerSettingsAdvancedOptionsInfoButtonTeachingTip.IsOpen = true;
            if (ViewModel != null)
                await ViewModel.EnsureHelpImagesLoadedAsync();
        }

        /// <summary>
        /// Resets the cursor to null, unlike SpeakerInfoButton_PointerExited, which leaves it
        /// unchanged.
        /// </summary>
        private void SpeakerSettingsAdvancedOptionsInfoButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            this.ProtectedCursor = null;
            SpeakerSettingsAdvancedOptionsInfoButtonTeachingTip.IsOpen = false;
        }

        #endregion
    }
}
