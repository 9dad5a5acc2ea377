/*
 * Builds the dialog's limit message from a minute count and holds the upgrade button flag. The
 * limit is stored so that ApplyDetailText can rebuild the text later, for example after a language
 * change, by filling the %@ placeholder in a localized template.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs
{
    /// <summary>
    /// FileImportFailedDialog ViewModel
    /// </summary>
    public partial class FileImportFailedDialogViewModel : BasePageViewModel
    {
        [ObservableProperty]
        private string detailText = "";

        [ObservableProperty]
        private bool showUpgradeButton;

        /// <summary>
        /// Null until SetMessage runs, so ApplyDetailText does nothing before a limit is set.
        /// </summary>
        private int? _limitMinutes;

        public void SetMessage(int limitMinutes)
        {
            _limitMinutes = limitMinutes;
            ApplyDetailText();
        }

        /// <summary>
        /// ✅ 拆出來：WinUI thread 一定要執行這段
        /// </summary>
        internal void ApplyDetailText()
        {
            if (_limitMinutes == null) return;
            var limitMinutes = _limitMinutes.Value;

            if (limitMinutes < 60)
            {
                DetailText = MyLanguageHelper.Maximum_transcription_time_minutes.Replace("%@", limitMinutes.ToString());
                return;
            }

            // Limits of 60 minutes or more are shown in hours with one decimal: 90 minutes gives
            // 1.5 and 60 gives 1.0.
            var limitHours = limitMinutes / 60d;
            DetailText = MyLanguageHelper.Maximum_transcription_time_hours.Replace("%@", limitHours.ToString("0.0"));
        }

        public void SetShowUpgradeButton(bool show)
        {
            ShowUpgradeButton = show;
        }
    }
}
