/*
 * Hosts a language picker panel in a modal window and records whether the user confirmed. The
 * constructor builds the panel from the given options, adds it to the container and styles the
 * window. Only after that does it subscribe to the panel's completion event and preselect a
 * locale. The window closes when the panel reports completion, and the OK result is kept in
 * IsClickOk. Escape leaves IsClickOk false. Callers read ResultLanguageInfo and ViewModel, which
 * forward to the panel.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.UserControls {
    public sealed partial class LanguagePickerWindow : BaseModalWindow {

        public readonly AppSettings MyAppSettings;
        private LanguagePickerPanelUserControl _languagePicker;
        public bool IsClickOk { get; private set; }
        public LanguagePickerPanelUserControlViewModel ViewModel {
            get { return _languagePicker.ViewModel; }
        }

        public LanguageInfo ResultLanguageInfo {
            get { return _languagePicker.ResultLanguageInfo; }
        }

        /// <summary>
        /// Overload that takes the locale first and uses Default options; the other arguments pass
        /// through unchanged.
        /// </summary>
        public LanguagePickerWindow(BaseWindow baseWindow, string selectLanguageLocale, int maxSelectionCount = 1, bool includeBeta = true)
            : this(baseWindow, LanguagePickerPanelUserControlViewModel.DataOptions.Default, selectLanguageLocale, maxSelectionCount, includeBeta) {
        }

        public LanguagePickerWindow(BaseWindow baseWindow, LanguagePickerPanelUserControlViewModel.DataOptions dataOptions = LanguagePickerPanelUserControlViewModel.DataOptions.Default, string selectLanguageLocale = null, int maxSelectionCount = 1, bool includeBeta = true)
            : base(baseWindow) {
            MyAppSettings = App.GetService<AppSettings>();

            // Must run before LanguagePickerContainer is used below.
            this.InitializeComponent();

            _languagePicker =
                new LanguagePickerPanelUserControl(dataOptions, selectLanguageLocale, maxSelectionCount, includeBeta);
            LanguagePickerContainer.Children.Add(_languagePicker);

            InitialWindowStyle();

            _languagePicker.OnActionCompleted += LanguagePicker_OnActionCompleted;
            // A null locale skips preselection, although it is still passed to the panel
            // constructor.
            if (selectLanguageLocale != null) {
                _languagePicker.SetSelectedLanguage(selectLanguageLocale);
            }

            EnableEscapeToClose = true;
            // With EnableEscapeToClose set, this handler only marks the result as not confirmed.
            EscapeKeyPressed += (s, e) => {
                IsClickOk = false;
            };
        }

        private void LanguagePicker_OnActionCompleted(object sender, bool isOk) {
            // Stored before Close so callers can read it after the window has closed.
            IsClickOk = isOk;

            Close();
        }

        private void InitialWindowStyle() {
            ExtendsContentIntoTitleBar = true;
            IsTitleBarVisible = false;
            WindowHelper.SetWindowSizeControl(this, false, false, false);
        }


    }
}
