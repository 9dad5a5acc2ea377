/*
 * Alert for a caller-supplied error: VisibleWithMessage writes the text and shows the control, and
 * the close button collapses it until the next call.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Login;

public sealed partial class LicenseLoginFailedAlertView : UserControl
{
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();
    public LicenseLoginFailedAlertView()
    {
        this.InitializeComponent();
    }

    public void VisibleWithMessage(string message) {
        MessageTextError.Text = message;
        Visibility = Visibility.Visible;

    }

    private void btnCloseAlert_Click(object sender, RoutedEventArgs e)
    {
        // The old message text stays set; the next VisibleWithMessage call overwrites it.
        Visibility = Visibility.Collapsed;
    }
}
