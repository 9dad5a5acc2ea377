/*
 * Shows the login dialog that matches the license mode and turns the way it closed into a
 * LoginDialogResult. ShowAsync builds an enterprise or license dialog, ShowTrackedAsync keeps it
 * in _activeDialog while it is open, and Resolve maps the dialog's flags to an outcome.
 * TryInterruptForAccountChooser can hide that dialog from elsewhere and sets a flag that Resolve
 * checks first. Resolve never clears the flag, so ResetInterruptRequest has to run before the next
 * show, or every later result also reads as Interrupted.
 */
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Login
{
    /// <summary>
    /// State and ResponseMessage keep their defaults (NONE and null) unless Resolve returns
    /// Submitted, which is the only outcome that fills them from the dialog's detect result.
    /// </summary>
    internal sealed record LoginDialogResult(
        LoginDialogOutcome Outcome,
        LicenseDetectStateEnum State = LicenseDetectStateEnum.NONE,
        ResponseMessage? ResponseMessage = null);

    internal sealed class LoginDialogHost
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Non-null only between the start and end of ShowTrackedAsync, so it is null whenever no
        /// dialog is showing.
        /// </summary>
        private ContentDialog? _activeDialog;
        /// <summary>
        /// Set by TryInterruptForAccountChooser and cleared only by ResetInterruptRequest, so it
        /// survives across shows.
        /// </summary>
        private bool _interruptRequested;

        internal void ResetInterruptRequest()
        {
            _interruptRequested = false;
        }

        /// <summary>
        /// Returns false without hiding anything when no dialog is showing or when BaseModalWindow
        /// reports an open window, so the caller knows whether the hide happened.
        /// </summary>
        internal bool TryInterruptForAccountChooser()
        {
            if (_activeDialog == null)
            {
                return false;
            }

            if (BaseModalWindow.HasOpenWindow)
            {
                return false;
            }

            // The flag is set before Hide so that Resolve, which runs after the awaited ShowAsync
            // returns, already sees it.
            _interruptRequested = true;
            _activeDialog.Hide();
            return true;
        }

        /// <summary>
        /// For example, with mode Enterprise the switch flag comes from isSwitchToLicense, and for
        /// any other mode it comes from isCLickEnterprise on the license dialog.
        /// </summary>
        internal async Task<LoginDialogResult> ShowAsync(BaseWindow owner, LicenseModeEnum mode, bool allowCancel)
        {
            if (mode == LicenseModeEnum.Enterprise)
            {
                var enterpriseDialog = new EnterpriseLoginDialog(owner)
                {
                    AllowCancelWithoutExit = allowCancel
                };
                await ShowTrackedAsync(enterpriseDialog);
                return Resolve(
                    enterpriseDialog.IsCancelled,
                    enterpriseDialog.isSwitchToLicense,
                    enterpriseDialog.ViewModel.DetectResult);
            }

            var licenseDialog = new LicenseLoginDialog(owner)
            {
                AllowCancelWithoutExit = allowCancel
            };
            await ShowTrackedAsync(licenseDialog);
            return Resolve(
                licenseDialog.IsCancelled,
                licenseDialog.isCLickEnterprise,
                licenseDialog.DetectResult);
        }

        private async Task ShowTrackedAsync(ContentDialog dialog)
        {
            _activeDialog = dialog;
            // The finally clears the field even if ShowAsync throws, so a later interrupt never
            // calls Hide on a dialog that is gone.
            try
            {
                await dialog.ShowAsync();
            }
            finally
            {
                _activeDialog = null;
            }
        }

        private LoginDialogResult Resolve(
            bool isCancelled,
            bool isSwitchMode,
            (LicenseDetectStateEnum State, ResponseMessage? Error) detectResult)
        {
            // Checks run in priority order: interrupt, then cancel, then mode switch. A dialog
            // hidden by an interrupt that also reports IsCancelled still yields Interrupted.
            if (_interruptRequested)
            {
                Logger.Info("登入對話框被系統匣的 Switch Account 中斷");
                return new LoginDialogResult(LoginDialogOutcome.Interrupted);
            }

            if (isCancelled)
            {
                return new LoginDialogResult(LoginDialogOutcome.Cancelled);
            }

            if (isSwitchMode)
            {
                return new LoginDialogResult(LoginDialogOutcome.SwitchMode);
            }

            return new LoginDialogResult(LoginDialogOutcome.Submitted, detectResult.State, detectResult.Error);
        }
    }
}
