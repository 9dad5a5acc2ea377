/*
 * Hosts a language picker panel in a dialog and reports whether the user confirmed and which
 * language or languages were chosen. Each constructor builds the panel in code in its
 * single-locale or multi-locale form, adds it to the container declared in the XAML and listens
 * for the panel's completion event. On completion, the panel's OK or cancel result goes into
 * IsClickOk and the dialog hides; Escape acts as a cancel. Callers read IsClickOk and the result
 * properties after the dialog closes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using System.Collections.Generic;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;
using Windows.System;

namespace Pelbenor.ai.UI.Dialogs
{
    public sealed partial class LanguagePickerDialog : BaseContentDialog
    {
        private LanguagePickerPanelUserControl _languagePicker;

        public LanguagePickerPanelUserControlViewModel ViewModel => _languagePicker.ViewModel;

        public bool IsClickOk
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads straight from the panel, which each constructor creates, whereas
        /// ResultLanguageInfos falls back to an empty list when there is no panel.
        /// </summary>
        public LanguageInfo ResultLanguageInfo => _languagePicker.ResultLanguageInfo;

        public List<LanguageInfo> ResultLanguageInfos => _languagePicker?.ResultLanguageInfos ?? [];

        public LanguagePickerDialog(BaseWindow parentWindow, string selectLanguageLocale, int maxSelectionCount = 1, bool includeBeta = true) :
            this(parentWindow, LanguagePickerPanelUserControlViewModel.DataOptions.Default, selectLanguageLocale, maxSelectionCount, includeBeta)
        {
        }

        public LanguagePickerDialog(BaseWindow parentWindow, LanguagePickerPanelUserControlViewModel.DataOptions dataOptions = LanguagePickerPanelUserControlViewModel.DataOptions.Default, string selectLanguageLocale = null, int maxSelectionCount = 1, bool includeBeta = true) : base(parentWindow)
        {
            InitializeComponent();
            // A null locale list sends InitializeLanguagePicker down the single-locale path.
            InitializeLanguagePicker(dataOptions, selectLanguageLocale, null, maxSelectionCount, includeBeta);
        }

        public LanguagePickerDialog(BaseWindow parentWindow, LanguagePickerPanelUserControlViewModel.DataOptions dataOptions, IEnumerable<string> selectLanguageLocales, int maxSelectionCount, bool includeBeta = true) : base(parentWindow)
        {
            InitializeComponent();
            InitializeLanguagePicker(dataOptions, null, selectLanguageLocales, maxSelectionCount, includeBeta);
        }

        private void InitializeLanguagePicker(LanguagePickerPanelUserControlViewModel.DataOptions dataOptions, string singleLanguage, IEnumerable<string> multipleLanguages, int maxSelectionCount, bool includeBeta = true)
        {
            // Any non-null list, even an empty one, selects the multi-locale panel; otherwise the
            // single locale is passed on, and it may be null.
            if (multipleLanguages != null)
            {
                _languagePicker = new LanguagePickerPanelUserControl(dataOptions, multipleLanguages, maxSelectionCount, includeBeta);
            }
            else
            {
                _languagePicker = new LanguagePickerPanelUserControl(dataOptions, singleLanguage, maxSelectionCount, includeBeta);
            }
            // InitializeComponent must have run first so that LanguagePickerContainer exists.
            LanguagePickerContainer.Children.Add(_languagePicker);
            _languagePicker.OnActionCompleted += LanguagePicker_OnActionCompleted;
        }

        private void LanguagePicker_OnActionCompleted(object sender, bool isOk)
        {
            IsClickOk = isOk;
            Hide();
        }

        private void BaseContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Escape)
            {
                IsClickOk = false;
                Hide();
                // Marks the key handled so that Escape is not processed further once the dialog
                // hides.
                e.Handled = true;
            }
        }
    }
}
