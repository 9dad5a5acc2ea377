/*
 * Shows license details in a dialog and lets the user enter a serial key to redeem or extend a
 * license. The constructor gets the license and plan services from the app, then hands the
 * dialog's alert views and progress ring to a LicenseRedeemFlow that runs redemption. The Next
 * button reads the key and awaits that flow. The Closing handler marks the dialog and the flow as
 * closing and cancels pending work.
 */
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NLog;
using System;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.License
{
    public sealed partial class LicenseInformationDialog : BaseContentDialog
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly LicenseManager MyLicenseManager;
        private readonly PelbenorPlanEngine MyPelbenorPlanEngine;
        public LicenseInformationDialogViewModel ViewModel { get; }

        private readonly LicenseRedeemFlow _redeemFlow;
        private bool _busy;
        private bool _isClosing;

        /// <summary>
        /// Passed to RedeemAsync with each key; true when the plan engine reports either the basic
        /// limit or an unlimited trial.
        /// </summary>
        private bool IsBasicOrTrial => MyPelbenorPlanEngine.IsBasicLimit() || MyPelbenorPlanEngine.IsUnlimitTrial();

        public LicenseInformationDialog(BaseWindow parentWindow) : base(parentWindow)
        {
            ViewModel = new LicenseInformationDialogViewModel();
            MyLicenseManager = App.GetService<LicenseManager>();
            MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();

            InitializeComponent();

            // Must follow InitializeComponent, because the named views it receives are not set
            // until the XAML is loaded.
            _redeemFlow = new LicenseRedeemFlow(AgreementAlertView, RedeemConfirmAlertView, ExtendResultAlertView, UpgradeMessageView, LicenseActiveLoadingProgressRing);

            // Only Enterprise mode counts as loaded, which narrows the dialog to 350 and hides the
            // key input and the more-info guide.
            bool isLoaded = MyLicenseManager.CurrentMode == LicenseModeEnum.Enterprise;

            LicensePortalHyperlink.NavigateUri = new Uri(LicenseManager.GetLicensePortalDomain());

            Closing += LicenseInformationDialog_Closing;

            if (isLoaded)
            {
                DialogOutsideGrid.Width = 350;
            }

            GridInputTitle.Visibility = isLoaded ? Visibility.Collapsed : Visibility.Visible;
            TextMoreInfoGuide.Visibility = isLoaded ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The parameter defaults let this be called directly as well as from the button.
        /// </summary>
        private void BtnExtendLicense_Click(object sender = null, RoutedEventArgs e = null)
        {
            PanelLicense.Visibility = Visibility.Visible;
            BtnClose.Style = Application.Current.Resources["DefaultButtonStyle"] as Style ?? new Style(typeof(Button));
            SerialKeyInput.FocusFirstSegment();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        private async void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // _busy stops a second redemption during the await; finally clears it even after an
            // invalid key or an exception.
            if (App.IsRapidClick() || _busy) return;
            _busy = true;
            try
            {
                if (!SerialKeyInput.TryGetLicenseKey(out string result))
                    return;

                if (await _redeemFlow.RedeemAsync(result, IsBasicOrTrial) && !_isClosing)
                    this.Hide();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "License activation failed");
                // Closing may begin during the await, so the failure alert is shown only if the
                // dialog is still open, and errors from the alert itself are ignored.
                if (!_isClosing)
                {
                    LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
                    try { await ExtendResultAlertView.ShowAsync(false, 0); }
                    catch { }
                }
            }
            finally { _busy = false; }
        }

        private void LicenseInformationDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
        {
            _isClosing = true;
            _redeemFlow.IsClosing = true;
            _redeemFlow.CancelPending();
        }
    }
}
