/*
 * Shows an alert that its own close button dismisses by collapsing it, and exposes a
 * LanguageHelper resolved through App.GetService.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Login;

public sealed partial class AccountNotCertifiedAlertView : UserControl
{
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    public AccountNotCertifiedAlertView()
        {
            this.InitializeComponent();
        }

    private void btnCloseAlert_Click(object sender, RoutedEventArgs e)
    {
        // Collapsing leaves the control in place, so setting Visibility back to Visible shows it
        // again.
        Visibility = Visibility.Collapsed;
    }
}
