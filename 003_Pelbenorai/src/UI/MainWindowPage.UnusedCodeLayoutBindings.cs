/*
 * Keeps the page's controls in sync with the view model, the page's language helper and the plan
 * engine by hand, in code rather than through markup bindings. InitializeBindings pushes the
 * current values into the controls once and subscribes to change notifications. It also registers
 * callbacks so that user changes in the mode list, history list and filter box flow back to the
 * view model. ViewModel_BindingPropertyChanged sends each named view model property to the
 * controls it drives, and a null or empty name resyncs everything. The view model's language
 * helper is tracked separately so the subscription follows it when the instance is replaced.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage
{
    /// <summary>
    /// Stays false until every callback is registered, so control callbacks fired while the initial
    /// selections and text are pushed in do not write those values back to the view model.
    /// </summary>
    private bool _bindingsInitialized;
    /// <summary>
    /// The language helper instance currently subscribed to, kept so the handler can be detached
    /// from it when the view model switches to another helper.
    /// </summary>
    private INotifyPropertyChanged? _trackedViewModelLanguageHelper;

    // ==================== BINDINGS ====================

    private void InitializeBindings()
    {
        // One-time values
        BackgroundTasksButton.Visibility = ToVisibility(ViewModel.CanUseBackgroundTaskManager);
        CheckForUpdatesMenuItem.Visibility = ViewModel.CanCheckUpdateManual ? Visibility.Visible : Visibility.Collapsed;

        // Seeds every control before the view model subscription below exists; control callbacks
        // raised here are ignored because _bindingsInitialized is still false.
        RefreshViewModelBindings();
        RefreshPageLanguageTexts();
        RefreshPlanRemainingTooltip();

        ((INotifyPropertyChanged)ViewModel).PropertyChanged += ViewModel_BindingPropertyChanged;
        // Subscribed only if these objects implement INotifyPropertyChanged. Any property change
        // refreshes all their texts, because the lambdas ignore the property name; the lambdas are
        // never detached.
        if (MyLanguageHelper is INotifyPropertyChanged pageLanguageNotifier)
            pageLanguageNotifier.PropertyChanged += (_, _) => RefreshPageLanguageTexts();
        if (MyPelbenorPlanEngine is INotifyPropertyChanged planNotifier)
            planNotifier.PropertyChanged += (_, _) => RefreshPlanRemainingTooltip();

        // Two-way: control -> view model
        ModeListView.RegisterPropertyChangedCallback(Selector.SelectedIndexProperty, (_, _) =>
        {
            if (_bindingsInitialized && ViewModel is not null)
                ViewModel.SelectedModeIndex = ModeListView.SelectedIndex;
        });
        HistoryListView.RegisterPropertyChangedCallback(Selector.SelectedIndexProperty, (_, _) =>
        {
            if (_bindingsInitialized && ViewModel is not null)
                ViewModel.SelectedHistoryIndex = HistoryListView.SelectedIndex;
        });
        // The history list reports index and item separately, so one user selection can update
        // both SelectedHistoryIndex and SelectedHistoryItem; an item that is not a Transcript is
        // written as null.
        HistoryListView.RegisterPropertyChangedCallback(Selector.SelectedItemProperty, (_, _) =>
        {
            if (_bindingsInitialized && ViewModel is not null)
                ViewModel.SelectedHistoryItem = HistoryListView.SelectedItem as Transcript;
        });
        FilterTextBox.RegisterPropertyChangedCallback(TextBox.TextProperty, (_, _) =>
        {
            if (_bindingsInitialized && ViewModel is not null)
                ViewModel.FilterText = FilterTextBox.Text;
        });

        // Set last, so only changes made from here on are copied from the controls to the view
        // model.
        _bindingsInitialized = true;
    }

    private void ViewModel_BindingPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is null) return;

        switch (e.PropertyName)
        {
            // A null or empty property name is the INotifyPropertyChanged signal that any property
            // may have changed, so every control is resynced.
            case null or "":
                RefreshViewModelBindings();
                break;
            case nameof(ViewModel.SelectedModeIndex):
                // Writing the value back fires the control callback, which assigns the same value
                // to the view model. A dependency property that is set to the value it already
                // holds raises no further change, so the round trip stops here.
                ModeListView.SelectedIndex = ViewModel.SelectedModeIndex;
                break;
            case nameof(ViewModel.SelectedHistoryIndex):
                HistoryListView.SelectedIndex = ViewModel.SelectedHistoryIndex;
                break;
            case nameof(ViewModel.SelectedHistoryItem):
                HistoryListView.SelectedItem = ViewModel.SelectedHistoryItem;
                break;
            case nameof(ViewModel.FilterText):
                // A null filter is shown as an empty box.
                FilterTextBox.Text = ViewModel.FilterText ?? string.Empty;
                break;
            case nameof(ViewModel.MyLanguageHelper):
                // The subscription moves to the new helper before its texts are read, so later
                // language changes keep reaching the page.
                TrackViewModelLanguageHelper();
                RefreshViewModelLanguageTexts();
                break;
            case nameof(ViewModel.ApiSite):
                LicenseStateButton.ApiSite = ViewModel.ApiSite;
                break;
            case nameof(ViewModel.LicenseInformationPageVisible):
                LicenseMenuItem.Visibility = ToVisibility(ViewModel.LicenseInformationPageVisible);
                break;
            case nameof(ViewModel.ShowFailedDot):
                FailedDot.Visibility = ToVisibility(ViewModel.ShowFailedDot);
                break;
            case nameof(ViewModel.ShowInProgressDot):
                InProgressDot.Visibility = ToVisibility(ViewModel.ShowInProgressDot);
                break;
            case nameof(ViewModel.ShowCompletedDot):
                CompletedDot.Visibility = ToVisibility(ViewModel.ShowCompletedDot);
                break;
            case nameof(ViewModel.IsShowTitleToolbox):
                TitleToolboxPanel.Visibility = ToVisibility(ViewModel.IsShowTitleToolbox);
                break;
            case nameof(ViewModel.IsShowTitleFontResizer):
                TitleFontResizerPanel.Visibility = ToVisibility(ViewModel.IsShowTitleFontResizer);
                break;
        }
    }

    private void RefreshViewModelBindings()
    {
        ModeListView.SelectedIndex = ViewModel.SelectedModeIndex;
        HistoryListView.SelectedIndex = ViewModel.SelectedHistoryIndex;
        HistoryListView.SelectedItem = ViewModel.SelectedHistoryItem;
        FilterTextBox.Text = ViewModel.FilterText ?? string.Empty;

        TrackViewModelLanguageHelper();
        RefreshViewModelLanguageTexts();

        LicenseStateButton.ApiSite = ViewModel.ApiSite;
        LicenseMenuItem.Visibility = ToVisibility(ViewModel.LicenseInformationPageVisible);
        FailedDot.Visibility = ToVisibility(ViewModel.ShowFailedDot);
        InProgressDot.Visibility = ToVisibility(ViewModel.ShowInProgressDot);
        CompletedDot.Visibility = ToVisibility(ViewModel.ShowCompletedDot);
        TitleToolboxPanel.Visibility = ToVisibility(ViewModel.IsShowTitleToolbox);
        TitleFontResizerPanel.Visibility = ToVisibility(ViewModel.IsShowTitleFontResizer);
    }

    private void TrackViewModelLanguageHelper()
    {
        var helper = ViewModel.MyLanguageHelper as INotifyPropertyChanged;
        // Returns early when the instance is unchanged, including when both are null, which
        // prevents a second subscription that would refresh the texts twice per change. Example:
        // with helper A tracked, a switch to B detaches A, stores B and attaches B.
        if (ReferenceEquals(helper, _trackedViewModelLanguageHelper)) return;

        if (_trackedViewModelLanguageHelper is not null)
            _trackedViewModelLanguageHelper.PropertyChanged -= ViewModelLanguageHelper_PropertyChanged;

        _trackedViewModelLanguageHelper = helper;

        if (helper is not null)
            helper.PropertyChanged += ViewModelLanguageHelper_PropertyChanged;
    }

    private void ViewModelLanguageHelper_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        RefreshViewModelLanguageTexts();
    }

    private void RefreshViewModelLanguageTexts()
    {
        var language = ViewModel.MyLanguageHelper;
        // Without a helper, the texts already shown are left as they are.
        if (language is null) return;

        TranscribeTextBlock.Text = language["Transcribe"] ?? string.Empty;
        // Tooltips receive the lookup result as is, so a missing entry is passed on as null
        // instead of being replaced with an empty string.
        ToolTipService.SetToolTip(BackgroundTasksButton, language["Background Tasks"]);
        ToolTipService.SetToolTip(TwoWayTranslationButton, language["Two-Way Translation"]);
        ToolTipService.SetToolTip(AIChatButton, language["AI Chat"]);
        ToolTipService.SetToolTip(TextAssistantButton, language["Text Assistant"]);
        ToolTipService.SetToolTip(HideSideBarImage, language["Hide Side Bar"]);
        ToolTipService.SetToolTip(ShowSideBarImage, language["Show Side Bar"]);
    }

    private void RefreshPageLanguageTexts()
    {
        var language = MyLanguageHelper;
        if (language is null) return;

        ToolTipService.SetToolTip(SettingsButton, language["Settings and other"]);

        // The Settings item changes only when an entry exists, and its text goes through
        // WithEllipsis. The other menu texts fall back to an empty string.
        var settings = language["Settings"];
        if (settings is not null)
            SettingsMenuItem.Text = WithEllipsis(settings);

        ToolsMenuSubItem.Text = language["Tools"] ?? string.Empty;
        SupportMenuSubItem.Text = language["Support"] ?? string.Empty;
        LicenseMenuItem.Text = language["License"] ?? string.Empty;
        CheckForUpdatesMenuItem.Text = language["Check for updates"] ?? string.Empty;
        AboutMenuItem.Text = language["About"] ?? string.Empty;
        SignOutMenuItem.Text = language["Sign Out"] ?? string.Empty;
        QuickStartMenuItem.Text = language["Quick Start"] ?? string.Empty;
        UserGuideMenuItem.Text = language["User Guide"] ?? string.Empty;
        ReleaseNotesMenuItem.Text = language["Release Notes"] ?? string.Empty;
        ContactSupportMenuItem.Text = language["Contact Support"] ?? string.Empty;
        DiagnosticToolMenuItem.Text = language["Diagnostic Tool"] ?? string.Empty;
        CustomGlossaryMenuItem.Text = language["Custom Glossary"] ?? string.Empty;
        LiveEventTranslationMenuItem.Text = language["Live Event Translation"] ?? string.Empty;
        SummaryTemplatesMenuItem.Text = language["Summary Templates"] ?? string.Empty;
        ToolTipService.SetToolTip(ReduceFontSizeButton, language["Reduce font size"]);
        ToolTipService.SetToolTip(EnlargeFontSizeButton, language["Enlarge font size"]);
    }

    private void RefreshPlanRemainingTooltip()
    {
        // With no plan engine, the license button keeps its current tooltip.
        if (MyPelbenorPlanEngine is null) return;

        ToolTipService.SetToolTip(LicenseStateButton, MyPelbenorPlanEngine.PlanRemainingTooltip);
    }

    private Visibility ToVisibility(bool value)
    {
        const string converterKey = "BoolToVisibilityConverter";
        // Resources on the page take precedence over application resources, and the converter is
        // looked up again on each call. The converter's result is cast straight to Visibility.
        var converter = (IValueConverter)(Resources.ContainsKey(converterKey)
            ? Resources[converterKey]
            : Application.Current.Resources[converterKey]);
        return (Visibility)converter.Convert(value, typeof(Visibility), null, null);
    }
}
