/*
 * Shows the license activation result as an alert overlay. The task returned by ShowAsync stays
 * pending until the close button or CancelPending settles it through AwaitableOverlay. The
 * _closeTcs field holds that pending wait between these calls.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System.ComponentModel;
using System.Threading.Tasks;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License;

public sealed partial class LicenseActivateResultAlertView : UserControl
{
    TaskCompletionSource<bool>? _closeTcs;
    public LicenseActivateResultAlertViewModel ViewModel { get; }
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();
    public LicenseActivateResultAlertView()
    {
        this.ViewModel = new LicenseActivateResultAlertViewModel();
        this.InitializeComponent();
    }

    public Task ShowAsync(bool isLicenseActivated)
    {
        // Set before the overlay begins, so the view model already holds this call's result.
        this.ViewModel.IsLicenseActivated = isLicenseActivated;
        return AwaitableOverlay.Begin(ref this._closeTcs, this);
    }

    public void CancelPending() => AwaitableOverlay.CancelIfPending(ref this._closeTcs, this, true);

    private void BtnCloseAlert_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        AwaitableOverlay.Complete(ref this._closeTcs, this, true);
    }
}
