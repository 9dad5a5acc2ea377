/*
 * Shows a dialog of cards from which the user picks a visual summary style, or Off, and, when
 * allowed, an image provider, then leaves the outcome in public properties for the caller to read
 * after it closes. The constructor builds the card list and computes quota state before the XAML
 * is loaded. Loaded picks a quota source, starts a 100 ms timer that polls the batch service for
 * each card's generation progress, and hooks a pointer handler on a full-screen ancestor so that
 * clicks outside the dialog box close it. RecomputeQuotaState turns license quota or local usage
 * counts into the count text, limit flag, colour, reset text and each card's blocked state, and it
 * can run again from statistics events or after a server refresh. Card clicks set either the
 * selection with IsConfirmed or one of the two rejection flags before Hide, and Unloaded detaches
 * every handler and the timer, so each instance is shown once.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using Windows.Foundation;
using Windows.UI;

namespace Pelbenor.ai.UI.Dialogs
{
    [ObservableObject]
    public sealed partial class VisualModePickerDialog : BaseContentDialog
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Monthly cap used only when the license manager reports no quota info and the count comes
        /// from the local statistics service.
        /// </summary>
        private const int TrialMonthlyUsesLimit = 30;


        /// <summary>
        /// The same delegate instance is kept so Unloaded can remove exactly the handler that
        /// Loaded added to _lightDismissParent.
        /// </summary>
        private PointerEventHandler? _lightDismissHandler;
        private UIElement? _lightDismissParent;

        /// <summary>
        /// Null means the Off card was chosen. The value is only meaningful when IsConfirmed is
        /// true, because a rejected or light-dismissed close leaves it unset.
        /// </summary>
        public VisualMode? SelectedMode { get; private set; }
        public ImageProvider SelectedProvider => _selectedProvider;
        public bool IsConfirmed { get; private set; }

        // 當 dialog 被鎖住（黑）點擊關閉時為 true
        public bool WasBlockedClickRejected { get; private set; }
        /// <summary>
        /// Set when the dialog is read-only and a mode card that has not been generated is clicked;
        /// the dialog then closes without a selection.
        /// </summary>
        public bool WasFeatureLockedClickRejected { get; private set; }

        /// <summary>
        /// The visible dialog box found in Loaded. Its bounds decide whether a pointer press counts
        /// as outside the dialog.
        /// </summary>
        private FrameworkElement? _dialogBoxElement;
        private readonly bool _isDark;
        private ImageProvider _selectedProvider;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Nulled in Unloaded, which also makes any statistics callback already queued on the
        /// dispatcher return without doing anything.
        /// </summary>
        private VisualSummaryStatisticsService? _statisticsService;

        /// <summary>
        /// The toolkit generates a RemainingCountText property from this field. Changing it also
        /// raises a change notification for RemainingCountVisibility, so the count is hidden
        /// whenever the text is null.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(RemainingCountVisibility))]
        private string? _remainingCountText;

        /// <summary>
        /// Changing IsLimitReached also notifies LimitReachedTooltip, which carries the trial
        /// explanation only while the limit is reached.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(LimitReachedTooltip))]
        private bool _isLimitReached;

        public Visibility RemainingCountVisibility => RemainingCountText == null ? Visibility.Collapsed : Visibility.Visible;

        public string? LimitReachedTooltip => IsLimitReached ? MyLanguageHelper.This_is_a_limited_trial_feature__Available_uses_depend_on_your_l_ : null;

        [ObservableProperty]
        private Brush _remainingCountForeground = new SolidColorBrush(Microsoft.UI.Colors.Transparent);

        /// <summary>
        /// Holds text only when a server quota is exhausted and a reset time is known; otherwise it
        /// is null and the reset line is collapsed.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(NextResetInfoVisibility))]
        private string? _nextResetInfoText;

        public Visibility NextResetInfoVisibility => NextResetInfoText == null ? Visibility.Collapsed : Visibility.Visible;

        private readonly IVisualSummaryBatchService? _batchService;
        private readonly string? _transcriptUuid;
        private readonly string? _languageLocale;
        /// <summary>
        /// Optional callback the timer uses to refresh each card's generated state while the dialog
        /// is open, for example after a background job finishes.
        /// </summary>
        private readonly Func<VisualMode, bool>? _isGenerated;
        private DispatcherTimer? _progressTimer;

        /// <summary>
        /// The Off card comes first with ModeTag -1, followed by the eight modes, whose ModeTag is
        /// the VisualMode value. A tag of -1 is how later code tells the Off card apart.
        /// </summary>
        public List<VisualModeCard> Cards { get; } = new();

        public VisualModePickerDialog(
            BaseWindow parentWindow,
            VisualMode? currentMode,
            IReadOnlySet<VisualMode> generatedModes,
            IReadOnlyCollection<VisualMode>? recommendedTemplates = null,
            ImageProvider currentProvider = ImageProvider.Gemini,
            string? transcriptUuid = null,
            string? languageLocale = null,
            Func<VisualMode, bool>? isGenerated = null,
            bool isReadOnly = false)
            : base(parentWindow)
        {
            _isReadOnly = isReadOnly;

            // Picking a provider is allowed only when the license API site is the Developer site.
            // Otherwise the provider is forced to ImageProvider.Gemini and the toggle is hidden
            // further down.
            bool isVisualSummaryUnlocked = com.dormetro.windows.license.utils.Api.ApiSite == com.dormetro.windows.license.enums.LicensePortalApiSiteEnum.Developer;
            _selectedProvider = isVisualSummaryUnlocked ? currentProvider : ImageProvider.Gemini;

            _batchService = App.TryGetService<IVisualSummaryBatchService>();
            _transcriptUuid = transcriptUuid;
            _languageLocale = languageLocale;
            _isGenerated = isGenerated;

            var isDark = parentWindow.ActiveTheme == ElementTheme.Dark;
            _isDark = isDark;

            // Needed both for the local usage count and for the StatisticsChanged subscription
            // made in Loaded.
            _statisticsService = App.GetService<VisualSummaryStatisticsService>();

            // Copying the templates into a set gives MakeCard fast Contains checks, and a null
            // argument simply means no card is marked recommended.
            var recommended = recommendedTemplates != null
                ? new HashSet<VisualMode>(recommendedTemplates)
                : new HashSet<VisualMode>();

            // The Off card is marked selected when currentMode is null, so exactly one card starts
            // selected as long as currentMode is null or one of the eight listed modes.
            Cards.Add(MakeCloseCard(currentMode, MyLanguageHelper.Off_, isDark, MyLanguageHelper.Do_not_apply_a_visualization_style__Keep_the_original_summary_on_));
            Cards.Add(MakeCard(VisualMode.KeyCard, VisualModeExtensions.GetDisplayName(VisualMode.KeyCard, MyLanguageHelper), "#fff7ed", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Present_multiple_key_points_as_cards__ideal_for_meeting_conclusi_));
            Cards.Add(MakeCard(VisualMode.InfoGraph, VisualModeExtensions.GetDisplayName(VisualMode.InfoGraph, MyLanguageHelper), "#eef2ff", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Present_the_summary_in_an_integrated_visual_text_format__ideal_f_));
            Cards.Add(MakeCard(VisualMode.MindMap, VisualModeExtensions.GetDisplayName(VisualMode.MindMap, MyLanguageHelper), "#f0fdf4", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Organize_key_points_outward_from_a_central_topic__ideal_for_mapp_));
            Cards.Add(MakeCard(VisualMode.Flowchart, VisualModeExtensions.GetDisplayName(VisualMode.Flowchart, MyLanguageHelper), "#faf5ff", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Present_content_in_step_by_step_order__ideal_for_explaining_proc_));
            Cards.Add(MakeCard(VisualMode.DecisionTree, VisualModeExtensions.GetDisplayName(VisualMode.DecisionTree, MyLanguageHelper), "#f0f9ff", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Present_possible_outcomes_through_conditional_branches__ideal_fo_));
            Cards.Add(MakeCard(VisualMode.Timeline, VisualModeExtensions.GetDisplayName(VisualMode.Timeline, MyLanguageHelper), "#fff1f2", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Arrange_key_events_in_chronological_order__ideal_for_showing_pro_));
            Cards.Add(MakeCard(VisualMode.Storyboard, VisualModeExtensions.GetDisplayName(VisualMode.Storyboard, MyLanguageHelper), "#fefce8", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Break_content_into_sequential_frames__ideal_for_presenting_story_));
            Cards.Add(MakeCard(VisualMode.Comic, VisualModeExtensions.GetDisplayName(VisualMode.Comic, MyLanguageHelper), "#fffbeb", currentMode, generatedModes, recommended, isDark, MyLanguageHelper.Condense_key_content_into_four_panels__ideal_for_quickly_communi_));

            // Cards is a plain List with no change notification, so the cards and their blocked
            // flags are filled in before InitializeComponent creates the bindings that read them.
            RecomputeQuotaState();

            InitializeComponent();

            if (!isVisualSummaryUnlocked)
            {
                ProviderToggleBorder.Visibility = Visibility.Collapsed;
            }
            // Runs after InitializeComponent because GeminiBtn and OpenAIBtn exist only once the
            // XAML is loaded.
            UpdateProviderToggleUI();

            // Handlers that need the live visual tree, XamlRoot and DispatcherQueue are deferred
            // to Loaded, and Unloaded undoes them.
            Loaded += VisualModePickerDialog_Loaded;
            Unloaded += VisualModePickerDialog_Unloaded;
        }

        /// <summary>
        /// There are three cases: no quota info from the license manager uses the local 30-use
        /// count, a server quota with a usage limit uses the server numbers, and a server quota
        /// without a limit hides the count and never blocks.
        /// </summary>
        private void RecomputeQuotaState()
        {
            bool isLimitReached;
            string? remainingCountText;
            string? nextResetInfoText = null;

            var quotaInfo = App.GetService<com.dormetro.windows.license.utils.LicenseManager>()?.VisualSummaryQuotaInfo;
            if (quotaInfo == null)
            {
                // Local 回退：30 次/月上限
                var stats = _statisticsService;
                if (stats != null)
                {
                    int used = stats.TotalCount;
                    const int limit = TrialMonthlyUsesLimit;
                    // Example: with 12 uses recorded the text is "18/30" and nothing is blocked;
                    // with 35 uses, Max(-5, 0) gives "0/30" and the limit is reached.
                    int remaining = Math.Max(limit - used, 0);
                    remainingCountText = $"{remaining}/{limit}";
                    isLimitReached = used >= limit;
                }
                else
                {
                    // No statistics service means there is nothing to count, so the count is
                    // hidden and no card is blocked.
                    remainingCountText = null;
                    isLimitReached = false;
                }
            }
            else if (quotaInfo.HasUsageLimit)
            {
                var dev = App.GetService<DeveloperSettings>();
                // The developer setting forces the remaining count to 0, which exercises the
                // exhausted path without using real quota.
                bool simulateExhausted = dev?.IsVisualSummarySimulateQuotaExhausted == true;
                int effectiveRemaining = simulateExhausted ? 0 : quotaInfo.Remaining;

                remainingCountText = $"{effectiveRemaining}/{quotaInfo.Limit}";
                // A remaining count of zero or less counts as exhausted, so a server value below
                // zero still blocks.
                isLimitReached = effectiveRemaining <= 0;

                // NextResetAt holds Unix seconds, where 0 means no reset time is known. The reset
                // text appears only when the quota is exhausted and that time is set.
                if (isLimitReached && quotaInfo.NextResetAt != 0)
                {
                    var nextResetTime = DateTimeOffset.FromUnixTimeSeconds(quotaInfo.NextResetAt).LocalDateTime;
                    nextResetInfoText = $"{MyLanguageHelper.Next_reset_}: {nextResetTime:yyyy-MM-dd HH:mm:ss}";
                }
            }
            else
            {
                remainingCountText = null;
                isLimitReached = false;
            }

            RemainingCountText = remainingCountText;
            IsLimitReached = isLimitReached;
            // A new brush is created each time: red when the limit is reached, otherwise a grey
            // that depends on the theme.
            RemainingCountForeground = BuildRemainingCountForeground(isLimitReached, _isDark);

            NextResetInfoText = nextResetInfoText;

            // The Off card (ModeTag -1) is never blocked. Mode cards are blocked only while the
            // limit is reached and they have no generated result yet, so results that already
            // exist stay selectable.
            foreach (var vmc in Cards)
            {
                if (vmc.ModeTag != -1)
                {
                    vmc.IsBlocked = isLimitReached && !vmc.IsGenerated;
                }
            }
        }

        /// <summary>
        /// StatisticsChanged may be raised off the UI thread, so the recompute is queued onto the
        /// dialog's dispatcher.
        /// </summary>
        private void OnStatisticsChanged(object? sender, EventArgs e)
        {
            DispatcherQueue.TryEnqueue(() =>
            {
                if (_statisticsService == null) return;
                RecomputeQuotaState();
            });
        }

        /// <summary>
        /// Started without being awaited from Loaded. Any failure is logged and the dialog keeps
        /// the quota values it already shows.
        /// </summary>
        private async Task FetchVisualSummaryQuotaAsync(com.dormetro.windows.license.utils.LicenseManager licenseManager)
        {
            try
            {
                await licenseManager.DetectLicenseAccessPermissionAsync(null);
                // The license manager updates its quota info during the permission check, so a
                // recompute afterwards shows the refreshed numbers on the UI thread.
                DispatcherQueue.TryEnqueue(RecomputeQuotaState);
            }
            catch (Exception ex)
            {
                Logger.Warn("[VisualSummary] 查詢 server 配額失敗（不影響 dialog 顯示）: {0}", ex.Message);
            }
        }

        private static VisualModeCard MakeCloseCard(VisualMode? currentMode, string closeName, bool isDark, string tooltip) =>
            new VisualModeCard
            {
                ModeTag = -1,
                Name = closeName,
                PreviewBg = "#fdf4ff",
                IsSelected = currentMode == null,
                IsGenerated = false,
                IsDark = isDark,
                Tooltip = tooltip,
                PreviewImagePath = GetSvgUri("off", isDark)
            };

        /// <summary>
        /// The mode picks a preview SVG name; any mode not listed falls back to the "off" image.
        /// </summary>
        private static VisualModeCard MakeCard(
            VisualMode mode, string name, string previewBgHex,
            VisualMode? currentMode, IReadOnlySet<VisualMode> generatedModes, IReadOnlySet<VisualMode> recommendedModes,
            bool isDark, string tooltip)
        {
            string svgName = mode switch
            {
                VisualMode.KeyCard => "key_card",
                VisualMode.InfoGraph => "info_graphic",
                VisualMode.MindMap => "mind_map",
                VisualMode.Timeline => "timeline",
                VisualMode.DecisionTree => "decision_tree",
                VisualMode.Comic => "comic",
                VisualMode.Storyboard => "storyboard",
                VisualMode.Flowchart => "flowchart",
                _ => "off"
            };

            bool isGenerated = generatedModes.Contains(mode);
            bool isRecommended = recommendedModes.Contains(mode);
            return
                new VisualModeCard
                {
                    ModeTag = (int)mode,
                    Name = name,
                    PreviewBg = previewBgHex,
                    IsSelected = currentMode == mode,
                    IsGenerated = isGenerated,
                    IsRecommended = isRecommended,
                    IsDark = isDark,
                    Tooltip = tooltip,
                    PreviewImagePath = GetSvgUri(svgName, isDark)
                };
        }

        /// <summary>
        /// Builds a packaged-asset URI. For example, ("mind_map", true) gives
        /// ".../visual_mode_mind_map_dark.svg".
        /// </summary>
        private static string GetSvgUri(string svgName, bool isDark)
        {
            string suffix = isDark ? "dark" : "light";
            return $"ms-appx:///Assets/Svgs/Transcription_Summary_Visual_Image/visual_mode_{svgName}_{suffix}.svg";
        }

        private static SolidColorBrush BuildRemainingCountForeground(bool isLimitReached, bool isDark)
        {
            if (isLimitReached)
            {
                return isDark
                    ? new SolidColorBrush(Color.FromArgb(255, 255, 0, 0))
                    : new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            }
            else
            {
                return isDark
                    ? new SolidColorBrush(Color.FromArgb(255, 197, 197, 197))
                    : new SolidColorBrush(Color.FromArgb(255, 94, 94, 94));
            }
        }

        /// <summary>
        /// With a limited server quota, the quota is refreshed once. With no server quota info, the
        /// dialog follows the local statistics live. When there is no license manager at all, the
        /// local count is computed once in the constructor and is not subscribed to.
        /// </summary>
        private void VisualModePickerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            var licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
            var quotaInfo = licenseManager?.VisualSummaryQuotaInfo;
            if (quotaInfo?.HasUsageLimit == true)
            {
                _ = FetchVisualSummaryQuotaAsync(licenseManager!);
            }
            else if (licenseManager != null && quotaInfo == null && _statisticsService != null)
            {
                _statisticsService.StatisticsChanged += OnStatisticsChanged;
            }

            if (_batchService != null && _transcriptUuid != null && _languageLocale != null)
            {
                // The timer is created only when all three lookup keys are present;
                // ProgressTimer_Tick checks the same condition again.
                _progressTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
                _progressTimer.Tick += ProgressTimer_Tick;
                // An immediate first tick shows progress at once instead of after the first 100 ms
                // interval.
                ProgressTimer_Tick(_progressTimer, null);
                _progressTimer.Start();
            }

            // The dialog's first visual child is searched for the element named
            // "BackgroundElement". If it cannot be found, light dismiss is not set up at all.
            if (VisualTreeHelper.GetChildrenCount(this) > 0)
            {
                _dialogBoxElement = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
                _dialogBoxElement = (_dialogBoxElement != null)
                    ? FindDescendantByName(_dialogBoxElement, "BackgroundElement")
                    : null;
            }

            if (_dialogBoxElement == null) return;

            // Without a full-screen ancestor there is no surface that receives clicks outside the
            // box, so the method stops here.
            _lightDismissParent = FindFullScreenAncestor();
            if (_lightDismissParent == null)
            {
                return;
            }

            _lightDismissHandler = LightDismissHandler_PointerPressed;
            // handledEventsToo lets the handler run even when an element on the overlay has
            // already marked the press as handled.
            _lightDismissParent.AddHandler(
                UIElement.PointerPressedEvent,
                _lightDismissHandler,
                handledEventsToo: true);
        }

        /// <summary>
        /// Removing Loaded and Unloaded means a second load of this instance would not reattach
        /// anything, so each dialog instance is used once.
        /// </summary>
        private void VisualModePickerDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing is unconditional even if Loaded never subscribed; removing a handler
            // that was never added has no effect on a C# event.
            if (_statisticsService != null)
            {
                _statisticsService.StatisticsChanged -= OnStatisticsChanged;
                _statisticsService = null;
            }

            if (_progressTimer != null)
            {
                _progressTimer.Stop();
                _progressTimer.Tick -= ProgressTimer_Tick;
                _progressTimer = null;
            }

            Loaded -= VisualModePickerDialog_Loaded;
            Unloaded -= VisualModePickerDialog_Unloaded;

            if (_lightDismissHandler != null && _lightDismissParent != null)
            {
                _lightDismissParent.RemoveHandler(UIElement.PointerPressedEvent, _lightDismissHandler);
                _lightDismissHandler = null;
                _lightDismissParent = null;
            }
            _dialogBoxElement = null;
        }

        /// <summary>
        /// 找出當前 dialog 的整屏全螢幕祖先（上層遮罩；寬、高均與 XamlRoot.Size 一致）。
        /// </summary>
        private UIElement? FindFullScreenAncestor()
        {
            var xamlRoot = XamlRoot;
            if (xamlRoot == null) return null;

            var windowSize = xamlRoot.Size;

            // Walks up from the dialog and returns the nearest ancestor whose actual size is
            // within 1 pixel of the XamlRoot size, a tolerance for rounding of fractional sizes.
            for (DependencyObject? parent = VisualTreeHelper.GetParent(this);
                 parent != null;
                 parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is FrameworkElement fe &&
                    fe.ActualWidth >= windowSize.Width - 1 &&
                    fe.ActualHeight >= windowSize.Height - 1)
                    return fe;
            }

            return null;
        }
        /// <summary>
        /// The press position is converted into the dialog box's own coordinates, so a box from
        /// (0,0) to its actual size is enough to test whether the press was inside.
        /// </summary>
        private void LightDismissHandler_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (_dialogBoxElement == null) return;

            var point = e.GetCurrentPoint(_dialogBoxElement).Position;
            var bounds = new Rect(0, 0, _dialogBoxElement.ActualWidth, _dialogBoxElement.ActualHeight);
            if (!bounds.Contains(point))
            {
                Hide();
            }
        }

        /// <summary>
        /// Depth-first, pre-order search: each child's name is checked before its subtree is
        /// searched. The first match is returned, and null is returned when no element has that
        /// name.
        /// </summary>
        private static FrameworkElement? FindDescendantByName(DependencyObject parent, string name)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement fe && fe.Name == name)
                    return fe;

                var result = FindDescendantByName(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        private void CardButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                if (btn.DataContext is VisualModeCard vmc)
                {
                    vmc.IsHovered = true;
                    // Lifts the hovered card 4 pixels up; PointerExited springs it back to 0.
                    AnimateCardFloat(btn, -4f);
                }
            }
        }

        private void CardButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                if (btn.DataContext is VisualModeCard vmc)
                {
                    vmc.IsHovered = false;
                    AnimateCardFloat(btn, 0f);
                }
            }
        }

        /// <summary>
        /// Runs on the element's composition visual, so layout is not affected. A damping ratio
        /// below 1 lets the spring overshoot slightly before it settles, over a period of about 80
        /// ms.
        /// </summary>
        private static void AnimateCardFloat(Button btn, float targetY)
        {
            var visual = ElementCompositionPreview.GetElementVisual(btn);
            var spring = visual.Compositor.CreateSpringScalarAnimation();
            spring.Target = "Offset.Y";
            spring.FinalValue = targetY;
            spring.DampingRatio = 0.6f;
            spring.Period = TimeSpan.FromMilliseconds(80);
            visual.StartAnimation("Offset.Y", spring);
        }

        private void ProviderBtn_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn && btn.Tag is string tag)
            {
                // Only the tag "Gemini" maps to that provider; any other string tag selects
                // OpenAI, and a tag that is not a string is ignored.
                _selectedProvider = tag == "Gemini" ? ImageProvider.Gemini : ImageProvider.OpenAI;
                UpdateProviderToggleUI();
            }
        }

        /// <summary>
        /// Exactly one of the two buttons gets the selected colours. Unselected text is white on
        /// the dark theme and near-black on the light theme.
        /// </summary>
        private void UpdateProviderToggleUI()
        {
            var selectedBg = new SolidColorBrush(Color.FromArgb(255, 0, 120, 215));
            var selectedFg = new SolidColorBrush(Microsoft.UI.Colors.White);
            var unselectedBg = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            var unselectedFg = _isDark ? new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)) : new SolidColorBrush(Color.FromArgb(255, 26, 26, 26));

            var isGemini = _selectedProvider == ImageProvider.Gemini;
            GeminiBtn.Background = isGemini ? selectedBg : unselectedBg;
            GeminiBtn.Foreground = isGemini ? selectedFg : unselectedFg;
            OpenAIBtn.Background = isGemini ? unselectedBg : selectedBg;
            OpenAIBtn.Foreground = isGemini ? unselectedFg : selectedFg;
        }

        /// <summary>
        /// For every mode card (ModeTag &gt;= 0), the tick refreshes the generated state and then
        /// the progress of any active job for this transcript, mode and locale.
        /// </summary>
        private void ProgressTimer_Tick(object? sender, object? e)
        {
            if (_batchService == null || _transcriptUuid == null || _languageLocale == null) return;

            foreach (var card in Cards)
            {
                if (card.ModeTag >= 0)
                {
                    var mode = (VisualMode)card.ModeTag;

                    if (_isGenerated != null)
                    {
                        bool isGenerated = _isGenerated(mode);
                        // The blocked state is recalculated only when the generated state changes,
                        // using the current IsLimitReached, so a card that has just been generated
                        // becomes selectable while the limit is reached.
                        if (card.IsGenerated != isGenerated)
                        {
                            card.IsGenerated = isGenerated;
                            card.IsBlocked = IsLimitReached && !isGenerated;
                        }
                    }

                    var job = _batchService.FindActive(_transcriptUuid, mode, _languageLocale);

                    if (job == null)
                    {
                        // The card is reset only if it was showing progress, which avoids setting
                        // the same values on every 100 ms tick.
                        if (card.IsInProgress)
                        {
                            card.IsInProgress = false;
                            card.Progress = 0;
                        }
                    }
                    else
                    {
                        var elapsed = (DateTimeOffset.Now - job.CreatedAt).TotalSeconds;
                        // An expected duration of 0 or less falls back to 60 seconds. Example: 30
                        // s elapsed of 60 gives 0.5, and 90 s elapsed gives 1.5, which is capped
                        // at 0.99, so the bar never shows complete while the job is still active.
                        var expected = job.ExpectedDurationSeconds > 0 ? job.ExpectedDurationSeconds : 60.0;
                        var asymptoticProgress = Math.Min(0.99, elapsed / expected);

                        card.IsInProgress = true;
                        card.Progress = asymptoticProgress;
                    }
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order: the read-only rejection first, then the quota block,
        /// and only then the actual selection. A button whose Tag is not an int does nothing and
        /// leaves the dialog open.
        /// </summary>
        private void CardButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;

            if (_isReadOnly)
            {
                // 唯讀模式：只允許已生成卡片，未生成則關閉並標記為鎖定
                var vmc = (btn.DataContext as VisualModeCard);
                // If the DataContext is not a card, both null-conditional comparisons make the
                // condition false, so the click is not rejected here.
                if (vmc?.ModeTag != -1 && vmc?.IsGenerated == false)
                {
                    WasFeatureLockedClickRejected = true;
                    Hide();
                    return;
                }
            }

            if ((btn.DataContext as VisualModeCard)?.IsBlocked == true)
            {
                WasBlockedClickRejected = true;
                Hide();
                return;
            }

            if (btn.Tag is int tag)
            {
                // Tag -1 is the Off card and maps to no mode; any other tag is cast back to the
                // VisualMode that MakeCard stored.
                SelectedMode = tag == -1 ? null : (VisualMode)tag;
                IsConfirmed = true;
                Hide();
            }
        }

    }
}
