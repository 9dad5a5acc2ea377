/*
 * Holds the activation outcome, which the alert view sets before it shows.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.UI.License;

public partial class LicenseActivateResultAlertViewModel : ObservableRecipient
{
    [ObservableProperty]
    private bool _isLicenseActivated;
}
