using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml;

namespace Pelbenor.ai.UI.License;

/// <summary>
/// Orchestrates the license redeem flow: agreement → redeem confirm → activate → result.
/// </summary>
internal sealed class LicenseRedeemFlow
{
    private readonly LicenseManager _licenseManager;
    private readonly LicenseAgreementAlertView _agreementView;
    private readonly LicenseRedeemConfirmAlertView _redeemConfirmView;
    private readonly LicenseExtendResultAlertView _extendResultView;
    private readonly LicenseUpgradeMessageView _upgradeView;
    private readonly UIElement _loadingOverlay;

    public bool IsClosing { get; set; }

    public LicenseRedeemFlow(
        LicenseAgreementAlertView agreementView,
        LicenseRedeemConfirmAlertView redeemConfirmView,
        LicenseExtendResultAlertView extendResultView,
        LicenseUpgradeMessageView upgradeView,
        UIElement loadingOverlay)
    {
        _licenseManager = App.GetService<LicenseManager>();
        _agreementView = agreementView;
        _redeemConfirmView = redeemConfirmView;
        _extendResultView = extendResultView;
        _upgradeView = upgradeView;
        _loadingOverlay = loadingOverlay;
    }

    /// <summary>
    /// Runs the full redeem flow: agreement → (if Basic/Trial) redeem confirm → activate.
    /// Returns true if activation succeeded.
    /// </summary>
    public async Task<bool> RedeemAsync(string licenseKey, bool isBasicOrTrial)
    {
        // 1. Agreement
        var alreadyShowEula = _licenseManager.GetAlreadyShowEula();
        // The agreement is shown only when not yet recorded; declining returns false and leaves
        // the record unset, so it shows again next time.
        if (!alreadyShowEula) alreadyShowEula = await _agreementView.ShowAsync();
        if (!alreadyShowEula) return false;
        // Recorded only after acceptance, so later runs skip straight to confirmation.
        _licenseManager.RecordAlreadyShowEula(true);

        // 2. Basic / Trial redeem confirmation
        if (isBasicOrTrial)
        {
            var confirmed = await _redeemConfirmView.ShowAsync(licenseKey);
            if (!confirmed) return false;
        }

        // 3. Activate
        return await PerformActivationAsync(licenseKey);
    }

    /// <summary>
    /// Calls the license manager to activate the key and shows the result.
    /// Shows the loading overlay during activation and hides it before
    /// any dialog is shown.
    /// </summary>
    private async Task<bool> PerformActivationAsync(string licenseKey)
    {
        try
        {
            _loadingOverlay.Visibility = Visibility.Visible;

            var permission = await _licenseManager.DetectLicenseAccessPermissionAsync();
            // NoNetwork still proceeds to activation; any other non-Ok detect state ends the flow
            // with false and no dialog.
            if (permission.Item1 is not LicenseDetectStateEnum.Viliable and not LicenseDetectStateEnum.NoNetwork)
                return false;

            var result = await _licenseManager.ActiveFormalLicenseAsync(licenseKey);
            var errorCode = result.Item2;

            // Upgrade applies only to failures whose code is in UpgradeErrorCodes or falls in
            // 800..899, e.g. 805 qualifies but 900 does not; all other outcomes go to the result
            // view.
            var shouldShowUpgrade = !result.Item1 && (
                UpgradeErrorCodes.Contains(errorCode)
                || (errorCode >= 800 && errorCode < 900));

            // Hide overlay while dialog is showing so the portal upgrade
            // redirect confirmation has an unobstructed view.
            _loadingOverlay.Visibility = Visibility.Collapsed;

            // If the flow is closing, no dialog is shown; the activation outcome is still returned
            // so the caller sees whether the key was applied.
            if (IsClosing) return result.Item1;

            if (shouldShowUpgrade)
            {
                if (await _upgradeView.ShowAsync())
                {
                    await Windows.System.Launcher.LaunchUriAsync(
                        new Uri($"{LicensePortalUrls.MyProducts}?token={Api.Token}"));
                }
            }
            else
            {
                await _extendResultView.ShowAsync(result.Item1, errorCode);
            }

            return result.Item1;
        }
        finally
        {
            // Also covers the early return and any exception, so the overlay never stays up after
            // activation ends.
            _loadingOverlay.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Cancels any dialog still awaiting input, so each pending ShowAsync can complete while the
    /// flow is torn down.
    /// </summary>
    public void CancelPending()
    {
        _agreementView.CancelPending();
        _redeemConfirmView.CancelPending();
        _extendResultView.CancelPending();
        _upgradeView.CancelPending();
    }

    /// <summary>
    /// Error codes for which the upgrade message is shown instead of the result.
    /// </summary>
    private static readonly int[] UpgradeErrorCodes =
    [
        82, 86, 87, 88, 89, 90, 91
    ];
}
