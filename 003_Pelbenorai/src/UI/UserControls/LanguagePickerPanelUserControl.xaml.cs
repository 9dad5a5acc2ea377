/*
 * Shows a language list and returns the user's choice, either one language or up to a set limit.
 * Each constructor builds the view model, fixes MaxSelectionCount (at least 1), sets the list's
 * selection mode from it and may preselect locales. OK copies the selection into
 * ResultLanguageInfos, passes real locales to the language helper's InsertPriorityLocale and saves
 * settings. It then raises OkClicked and OnActionCompleted(true). Cancel raises CancelClicked and
 * OnActionCompleted(false). In single mode, two item clicks within 500 ms also count as OK.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.UserControls
{
    public sealed partial class LanguagePickerPanelUserControl : UserControl
    {
        public readonly AppSettings MyAppSettings;

        // Track last click for manual double-click detection on single selection mode
        DateTime _lastClickTime = DateTime.MinValue;
        /// <summary>
        /// Compared against the gap between two ItemClick events. For example, clicks 300 ms apart
        /// count as a double click, and clicks 600 ms apart do not.
        /// </summary>
        const int DoubleClickThreshold = 500; // milliseconds

        public LanguagePickerPanelUserControlViewModel ViewModel { get; }

        public event EventHandler<bool>? OnActionCompleted;
        public event EventHandler? CancelClicked;
        public event EventHandler? OkClicked;

        // Public property to expose result: whether user clicked OK (true) or Cancel/closed (false)
        public bool IsClickOk { get; private set; }

        // Public property to expose the selected language info after OK is clicked
        public LanguageInfo ResultLanguageInfo => ResultLanguageInfos?.FirstOrDefault() ?? LanguageInfo.Off;

        /// <summary>
        /// Cleared and refilled on every OK, so it only holds the last confirmed selection.
        /// ResultLanguageInfo gives its first entry, or LanguageInfo.Off when it is empty.
        /// </summary>
        public List<LanguageInfo> ResultLanguageInfos { get; private set; } = new List<LanguageInfo>();

        /// <summary>
        /// Any value below 1 passed to a constructor is raised to 1. Exactly 1 means
        /// single-selection mode, and any larger value means multi-selection.
        /// </summary>
        public int MaxSelectionCount { get; private set; } = 1;

        public LanguagePickerPanelUserControl()
        {
            ViewModel = new(LanguagePickerPanelUserControlViewModel.DataOptions.Default);
            MaxSelectionCount = 1;
            MyAppSettings = App.GetService<AppSettings>();

            InitializeComponent();
            // Must run after InitializeComponent, because it sets a property on LanguageListView,
            // which is created there.
            UpdateSelectionMode();
        }
        public LanguagePickerPanelUserControl(LanguagePickerPanelUserControlViewModel.DataOptions dataOptions = LanguagePickerPanelUserControlViewModel.DataOptions.Default, string? selectLanguageLocale = null, int maxSelectionCount = 1, bool includeBeta = true)
        {
            ViewModel = new(dataOptions);
            MaxSelectionCount = Math.Max(1, maxSelectionCount);
            MyAppSettings = App.GetService<AppSettings>();

            InitializeComponent();
            UpdateSelectionMode();
            // The list's Tag holds Visible or Collapsed depending on includeBeta.
            LanguageListView.Tag = includeBeta ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

            if (selectLanguageLocale != null)
            {
                SetSelectedLanguage(selectLanguageLocale);
            }

            // After SetSelectedLanguage, this sets SelectedItem directly to the first matching
            // FilterLanguages entry.
            if (selectLanguageLocale != null)
            {
                // Attempt to select using found item once available after binding
                var found = ViewModel.FilterLanguages.FirstOrDefault(x => ((LanguageInfo)x).Locale.Equals(selectLanguageLocale)) as LanguageInfo;
                if (found != null)
                {
                    LanguageListView.SelectedItem = found;
                }
            }
        }

        public LanguagePickerPanelUserControl(LanguagePickerPanelUserControlViewModel.DataOptions dataOptions, IEnumerable<string> selectLanguageLocales, int maxSelectionCount = 1, bool includeBeta = true)
        {
            ViewModel = new(dataOptions);
            MaxSelectionCount = Math.Max(1, maxSelectionCount);
            MyAppSettings = App.GetService<AppSettings>();

            InitializeComponent();
            UpdateSelectionMode();
            LanguageListView.Tag = includeBeta ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

            if (selectLanguageLocales != null)
            {
                // The selection is applied on Loaded rather than here, so SetSelectedLanguages
                // runs when the control is loaded instead of during construction.
                this.Loaded += (s, e) =>
                {
                    SetSelectedLanguages(selectLanguageLocales);
                };
            }
        }

        private void UpdateSelectionMode()
        {
            // ListView selection modes map: Single => allows single, Multiple => allows multiple. We'll use Single for single and Multiple for multi.
            if (MaxSelectionCount == 1)
                LanguageListView.SelectionMode = Microsoft.UI.Xaml.Controls.ListViewSelectionMode.Single;
            else
                LanguageListView.SelectionMode = Microsoft.UI.Xaml.Controls.ListViewSelectionMode.Multiple;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            IsClickOk = false;
            CancelClicked?.Invoke(this, EventArgs.Empty);
            OnActionCompleted?.Invoke(this, false);
        }

        private void ButtonOK_Click(object? sender, RoutedEventArgs? e)
        {
            // The priority language is read before any InsertPriorityLocale call and written back
            // before Save. The value saved is therefore the one held when OK was pressed.
            var oriPriorityLanguage = MyAppSettings.PriorityLanguage;

            ResultLanguageInfos.Clear();

            if (MaxSelectionCount == 1)
            {
                var selected = LanguageListView.SelectedItem as LanguageInfo;
                if (selected != null)
                {
                    ResultLanguageInfos.Add(selected);
                    // The Off and BiT entries are returned as results but are never passed to
                    // InsertPriorityLocale.
                    if (selected.Locale != LanguageInfo.LocaleForOff && selected.Locale != LanguageInfo.LocaleForBiT)
                    {
                        ViewModel.MyLanguageHelper.InsertPriorityLocale(selected.Locale);
                        MyAppSettings.PriorityLanguage = oriPriorityLanguage;
                        MyAppSettings.Save();
                    }
                }
            }
            else
            {
                // Items are passed to InsertPriorityLocale in SelectedItems order.
                foreach (var item in LanguageListView.SelectedItems)
                {
                    var info = item as LanguageInfo;
                    if (info != null)
                    {
                        ResultLanguageInfos.Add(info);
                        if (info.Locale != LanguageInfo.LocaleForOff && info.Locale != LanguageInfo.LocaleForBiT)
                        {
                            ViewModel.MyLanguageHelper.InsertPriorityLocale(info.Locale);
                        }
                    }
                }
                // Settings are saved only if at least one item was collected. With an empty
                // multi-selection, OK still reports true but writes nothing.
                if (ResultLanguageInfos.Any())
                {
                    MyAppSettings.PriorityLanguage = oriPriorityLanguage;
                    MyAppSettings.Save();
                }
            }

            // IsClickOk is set before the events fire, so handlers can read it along with
            // ResultLanguageInfos.
            IsClickOk = true;
            OkClicked?.Invoke(this, EventArgs.Empty);
            OnActionCompleted?.Invoke(this, true);
        }

        // Handle selection changed for multi-selection modes to enforce limit
        private void LanguageListView_SelectionChanged(object sender, Microsoft.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            if (MaxSelectionCount <= 1) return;

            var listView = sender as Microsoft.UI.Xaml.Controls.ListView;
            if (listView == null) return;

            // When a change pushes the count over the limit, every item added in that change is
            // deselected. For example, with a limit of 3 and 3 already selected, adding a fourth
            // gives a count of 4, and the fourth is removed again.
            if (listView.SelectedItems.Count > MaxSelectionCount)
            {
                // revert the last added items to keep max selection
                foreach (var added in e.AddedItems)
                {
                    listView.SelectedItems.Remove(added);
                }
            }
        }

        // manual double-click detection for single selection mode
        private void LanguageListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (MaxSelectionCount == 1)
            {
                // The time of this click is stored even when it completes a double click. A third
                // quick click 200 ms later therefore triggers OK a second time.
                var now = DateTime.Now;
                if ((now - _lastClickTime).TotalMilliseconds < DoubleClickThreshold)
                {
                    // treat as double click -> close dialog with OK
                    ButtonOK_Click(null, null);
                }
                _lastClickTime = now;
            }
        }
        // Method to set selection from code (single)
        public void SetSelectedLanguage(string languageLocale)
        {
            if (languageLocale == null) return;

            // The cast assumes every FilterLanguages entry is a LanguageInfo, and the match is an
            // exact Locale comparison. When no entry matches, the current selection is left
            // unchanged.
            var found = ViewModel.FilterLanguages.FirstOrDefault(x => ((LanguageInfo)x).Locale.Equals(languageLocale)) as LanguageInfo;
            if (found != null)
            {
                if (MaxSelectionCount == 1)
                    LanguageListView.SelectedItem = found;
                else
                {
                    // In multi mode the existing selection is replaced, not added to, so
                    // afterwards only this one item is selected.
                    LanguageListView.SelectedItems.Clear();
                    LanguageListView.SelectedItems.Add(found);
                }
            }
        }

        // Method to set selection from code (multiple)
        public void SetSelectedLanguages(IEnumerable<string> languageLocales)
        {
            if (languageLocales == null) return;

            // The selection is cleared even when none of the given locales match, which leaves
            // nothing selected.
            LanguageListView.SelectedItems.Clear();

            // limit count
            var limited = languageLocales.Take(MaxSelectionCount).ToList();

            foreach (var locale in limited)
            {
                // Entries that are not LanguageInfo are skipped here instead of failing the cast.
                var found = ViewModel.FilterLanguages.FirstOrDefault(x => (x as LanguageInfo) != null && ((LanguageInfo)x).Locale.Equals(locale)) as LanguageInfo;
                if (found != null)
                {
                    LanguageListView.SelectedItems.Add(found);
                }
            }
        }
    }
}
