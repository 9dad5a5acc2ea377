/*
 * Holds the email text; the ObservableProperty attribute generates EmailText, which raises change
 * notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Text.Json.Serialization;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Login
{
    public partial class SocialLoginAlreadyAssociatedAlertViewModel : ObservableRecipient
    {
        [ObservableProperty]
        public string _emailText = "";

    }
}
