/*
 * Holds the alert's failure text, and SetMessage assigns it through the generated property so
 * bound views are notified.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.UI.Login;

public partial class SocialLoginFailedAlertViewModel : ObservableRecipient
{
    [ObservableProperty]
    public string _failedMessageDescription = "";

    public SocialLoginFailedAlertViewModel()
    {
    }

    public void SetMessage(string message)
    {
        FailedMessageDescription = message;
    }
}
