/*
 * Shows a dismissible social-login failure alert whose text is passed through SetMessage to its
 * own view model, with localized strings from the LanguageHelper service.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Login;

public sealed partial class SocialLoginFailedAlertView : UserControl
{
    public SocialLoginFailedAlertViewModel ViewModel { get; }
    public LanguageHelper MyLanguageHelper { get; }
    public SocialLoginFailedAlertView()
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        ViewModel = new SocialLoginFailedAlertViewModel();
        this.InitializeComponent();
    }

    private void btnCloseAlert_Click(object sender, RoutedEventArgs e)
    {
        // This only hides the control, and SetMessage does not show it again, so callers must
        // restore Visibility themselves.
        this.Visibility = Visibility.Collapsed;
    }

    public void SetMessage(string message)
    {
        ViewModel.SetMessage(message);
    }
}
