/*
 * A modal window that takes a license key and redeems it in a fixed order: the agreement on first
 * use, a plan-change confirmation for Basic or Trial plans, a permission check, and then
 * activation. BtnNext_Click blocks repeat clicks with _busy and calls RedeemAsync, which opens
 * each child dialog in turn and passes the key to PerformActivationAsync. The Closed handler sets
 * _isClosing, which is checked after the dialogs and after activation so that nothing further runs
 * once the window is gone. After a successful redeem, RedeemSucceeded is set and the close is
 * queued on the dispatcher.
 */
using System;
using System.Threading.Tasks;
using com.dormetro.windows.license.enums;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using NLog;
using Windows.System;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using WinUIEx;
using com.dormetro.windows.license.utils;

namespace Pelbenor.ai.UI.License.RedeemWindow;

/// <summary>
/// User enters a license key and redeems it.
/// </summary>
public sealed partial class LicenseRedeemInputWindow : BaseModalWindow
{
    private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// A failed activation whose code is in this list, or from 800 to 899, shows the upgrade prompt
    /// instead of the plain result dialog.
    /// </summary>
    private static readonly int[] UpgradeErrorCodes = { 82, 86, 87, 88, 89, 90, 91 };

    private readonly LicenseManager _licenseManager;
    private readonly PelbenorPlanEngine _pelbenorPlanEngine;
    /// <summary>
    /// True while a Next click is being handled, so further clicks are ignored until the finally
    /// block clears it.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// Set once by the Closed handler and never cleared.
    /// </summary>
    private bool _isClosing;

    public LanguageHelper MyLanguageHelper { get; }

    /// <summary>
    /// Current plan is Basic or Trial — redeeming any key changes the plan, so the
    /// user gets one confirmation before the real change.
    /// </summary>
    private bool IsBasicOrTrial => _pelbenorPlanEngine.IsBasicLimit() || _pelbenorPlanEngine.IsUnlimitTrial();

    /// <summary>
    /// Set only when redeeming returned true and the window was still open, so it can be read after
    /// the modal window ends.
    /// </summary>
    public bool RedeemSucceeded { get; private set; }

    public LicenseRedeemInputWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        _licenseManager = App.GetService<LicenseManager>();
        _pelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();

        InitializeComponent();

        SystemBackdrop = new TransparentTintBackdrop();
        EnableEscapeToClose = true;

        this.Closed += LicenseRedeemInputWindow_Closed;

        // Only an overlapped presenter has IsModal, so other presenters are left as they are.
        if (AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.IsModal = true;
        }

        // Activated fires on every activation, so the handler removes itself and moves focus to
        // the first segment only once.
        Activated += FocusFirstSegmentOnce;
    }

    private void FocusFirstSegmentOnce(object sender, WindowActivatedEventArgs e)
    {
        Activated -= FocusFirstSegmentOnce;
        SerialKeyInput.FocusFirstSegment();
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private async void BtnNext_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick() || _busy)
        {
            return;
        }

        _busy = true;
        try
        {
            // An incomplete or invalid key stops here, and the finally block still clears _busy.
            if (!SerialKeyInput.TryGetLicenseKey(out var licenseKey))
            {
                return;
            }

            var redeemed = await RedeemAsync(licenseKey);
            if (redeemed && !_isClosing)
            {
                RedeemSucceeded = true;
                // The close is queued instead of called directly, and _isClosing is checked again
                // inside because the window may close before the queued work runs.
                DispatcherQueue.TryEnqueue(() =>
                {
                    if (!_isClosing)
                    {
                        Close();
                    }
                });
            }
        }
        catch (Exception ex)
        {
            // Any exception from the redeem chain hides the ring and shows the failure result with
            // error code 0.
            Logger.Error(ex, $"License activation failed");
            if (!_isClosing)
            {
                LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
                try
                {
                    await ShowExtendResultAsync(false, 0);
                }
                catch
                {
                    // Window may already be gone.
                }
            }
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task<bool> RedeemAsync(string licenseKey)
    {
        // 1. Agreement (first time only).
        if (!_licenseManager.GetAlreadyShowEula())
        {
            var accepted = await ShowAgreementAsync();
            if (!accepted)
            {
                // When the user declines, the EULA flag is not recorded, so the agreement shows
                // again next time.
                return false;
            }
        }

        if (_isClosing)
        {
            return false;
        }

        // Recorded only after acceptance and only while the window is still open.
        _licenseManager.RecordAlreadyShowEula(true);

        // 2. Basic/Trial users confirm the plan change first. Other plans skip
        //    straight to activation.
        if (IsBasicOrTrial && !await ShowRedeemConfirmAsync(licenseKey))
        {
            // Reached when a Basic or Trial user cancels. Because of the && short-circuit, other
            // plans never see the confirmation.
            return false;
        }

        if (_isClosing)
        {
            return false;
        }

        // 3. Detect -> activate.
        return await PerformActivationAsync(licenseKey);
    }

    private async Task<bool> PerformActivationAsync(string licenseKey)
    {
        LicenseActiveLoadingProgressRing.Visibility = Visibility.Visible;
        try
        {
            var detection = await _licenseManager.DetectLicenseAccessPermissionAsync();
            // Detection states other than these two return false without any dialog, and the
            // finally block hides the ring.
            if (detection.state != LicenseDetectStateEnum.Viliable
                && detection.state != LicenseDetectStateEnum.Expired)
            {
                return false;
            }

            var (isSuccess, errorCode) = await _licenseManager.ActiveFormalLicenseAsync(licenseKey);

            // The ring is hidden before any dialog opens. The finally block covers early returns
            // and exceptions.
            LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;

            if (_isClosing)
            {
                // If the window closed during activation, the result is returned without any
                // dialog. BtnNext_Click then skips RedeemSucceeded because it checks _isClosing
                // too.
                return isSuccess;
            }

            // && binds tighter than ||, so the range test forms one group. For example, code 87 or
            // 850 leads to the upgrade prompt, while 900 goes to the result dialog.
            if (!isSuccess && (Array.Exists(UpgradeErrorCodes, c => c == errorCode) || errorCode >= 800 && errorCode < 900))
            {
                var goUpgrade = await ShowUpgradeMessageAsync();
                // Open the portal's product page (with token), where the user can upgrade.
                if (goUpgrade)
                {
                    await Launcher.LaunchUriAsync(
                        new Uri($"{LicensePortalUrls.MyProducts}?token={_licenseManager.Token}"));
                }

                // Returns false even after the portal opens, so this window stays open.
                return false;
            }
            else
            {
                await ShowExtendResultAsync(isSuccess, errorCode);
            }

            return isSuccess;
        }
        finally
        {
            LicenseActiveLoadingProgressRing.Visibility = Visibility.Collapsed;
        }
    }

    private async Task<bool> ShowAgreementAsync()
    {
        // Each helper opens a child modal window with this one as parent, waits for it to close,
        // and then reads its Result.
        var window = new LicenseAgreementWindow(this);
        await window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        return window.Result;
    }

    private async Task<bool> ShowRedeemConfirmAsync(string licenseKey)
    {
        var window = new LicenseRedeemConfirmWindow(this, licenseKey);
        await window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        return window.Result;
    }

    private async Task ShowExtendResultAsync(bool isActivated, int errorCode)
    {
        var window = new LicenseExtendResultWindow(this, isActivated, errorCode);
        await window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
    }

    private async Task<bool> ShowUpgradeMessageAsync()
    {
        var window = new LicenseUpgradeMessageWindow(this);
        await window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        return window.Result;
    }

    private void LicenseRedeemInputWindow_Closed(object sender, WindowEventArgs args)
    {
        // Removes the handler so it runs only once.
        _isClosing = true;
        this.Closed -= LicenseRedeemInputWindow_Closed;
    }
}
