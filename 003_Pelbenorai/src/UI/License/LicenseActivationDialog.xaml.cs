/*
 * Runs the licence activation dialog. The user chooses a trial or enters a serial key, accepts the
 * agreement if it has not been recorded yet, and then activation runs through TryActivateAsync
 * while a progress ring is shown. A busy flag stops Next from re-entering while a run is in
 * progress. A closing flag, set by the Closing handler, stops result alerts and Hide from running
 * once the dialog has begun to close.
 */
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NLog;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License;

public sealed partial class LicenseActivationDialog : ContentDialog
    {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly LicenseManager MyLicenseManager;
    public LanguageHelper MyLanguageHelper { get; }

    private string? ValidLicenseKey;
    private bool _busy;
    /// <summary>
    /// Set once in the Closing handler and never reset; checked after each await so no alert or
    /// Hide runs on a dialog that is already closing.
    /// </summary>
    private bool _isClosing;

    public LicenseActivationDialog()
        {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        MyLicenseManager = App.GetService<LicenseManager>();
        InitializeComponent();
        LicensePortalHyperlink.NavigateUri = new Uri(LicenseManager.GetLicensePortalDomain());
        Closing += LicenseActivationDialog_Closing;
        }

    private void RadioButtonTrial_Checked(object sender, RoutedEventArgs e)
        {
        if (PanelLicense != null)
            PanelLicense.Visibility = Visibility.Collapsed;
        SerialKeyInput?.HideInvalidAlert();
        }

    private void RadioButtonActiveProduct_Checked(object sender, RoutedEventArgs e)
        {
        if (PanelLicense != null)
            PanelLicense.Visibility = Visibility.Visible;

        SerialKeyInput?.FocusFirstSegment();
        }

    private async void BtnExit_Click(object sender, RoutedEventArgs e)
    {
        await App.GetService<PelbenorPlanEngine>().LogoutAsync();
        App.ExitApplication();
    }

    private async void BtnNext_Click(object sender, RoutedEventArgs e)
        {
        // The finally block clears _busy on every exit path, including the early returns for an
        // invalid key or a declined agreement, so Next works again afterwards.
        if (App.IsRapidClick() || _busy) return;
        _busy = true;

        try
            {
            if (RbTrial.IsChecked == true)
                {
                ValidLicenseKey = null;
                }
            else
                {
                if (!SerialKeyInput.TryGetLicenseKey(out string key))
                    return;

                ValidLicenseKey = key;
                }

            // The agreement is shown only when no earlier acceptance is recorded; declining
            // returns without recording anything, so the agreement appears again on the next
            // attempt.
            bool agreementAccepted = MyLicenseManager.GetAlreadyShowEula();
            if (!agreementAccepted)
                {
                agreementAccepted = await AgreementAlertView.ShowAsync();
                }

            if (!agreementAccepted)
                return;

            MyLicenseManager.RecordAlreadyShowEula(true);

            await ActivateAsync();
            }
        catch (Exception ex)
            {
            Logger.Error(ex, "License activation failed");
            // The inner catch keeps an exception from the error alert from escaping this async
            // void handler.
            if (!_isClosing)
                {
                LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
                try { await ActivateResultAlertView.ShowAsync(false); } catch { }
                }
        }
        finally
            {
            _busy = false;
            }
        }

    private async Task ActivateAsync()
        {
        LicenseActiveLoadingProgressRing.Visibility = Visibility.Visible;
        try
            {
            // For any other access state than NoAnyLicense (signed in, no licence), the method
            // returns without a message, and the finally block hides the progress ring.
            if (await TryActivateAsync(MyLicenseManager, ValidLicenseKey) is not bool isActiveSuccess)
                {
                return;
                }

            LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;

            if (_isClosing) return;

            await ActivateResultAlertView.ShowAsync(isActiveSuccess);
            // Only a successful activation closes the dialog; after a failure it stays open for
            // another attempt.
            if (!_isClosing && isActiveSuccess)
                Hide();
            }
        finally
            {
            LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
            }
        }

    // The activate step with the dialog's UI left out: null when the account may not activate
    // this device, otherwise whether the activation succeeded.
    internal static async Task<bool?> TryActivateAsync(LicenseManager licenseManager, string? licenseKey)
        {
        // Only the access state is used; the second tuple element is discarded.
        var (accessState, _) = await licenseManager.DetectLicenseAccessPermissionAsync(null);
        if (accessState != LicenseDetectStateEnum.NoAnyLicense)
            {
            return null;
            }

        // A seven-day trial is activated first even when a key is given. For example, if the trial
        // succeeds but the formal key fails, the result is false and the trial is deleted from the
        // server. If the trial itself fails, no formal activation is tried.
        bool isActiveSuccess = await licenseManager.ActiveTrialLicenseAsync(7);
        if (isActiveSuccess && licenseKey != null)
            {
            isActiveSuccess = (await licenseManager.ActiveFormalLicenseAsync(licenseKey, true)).Item1;
            }

        if (!isActiveSuccess)
            {
            await licenseManager.DeleteTrialLicenseFromServerAsync();
            }

        return isActiveSuccess;
        }

    private void LicenseActivationDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
	{
        // The flag is set before the pending alerts are cancelled, so code resuming from those
        // awaits already sees that the dialog is closing.
        _isClosing = true;
        AgreementAlertView.CancelPending();
        ActivateResultAlertView.CancelPending();
    }
}
