/*
 * Code-behind for an alert UserControl with a close button and an unbind button. The constructor
 * gets the shared LanguageHelper from the app's services and creates its own view model. Both
 * buttons hide the alert by collapsing it, so it stays in the visual tree and can be shown again.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using System.Diagnostics;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Login
{
    public sealed partial class SocialLoginAlreadyAssociatedAlertView : UserControl
    {
        public SocialLoginAlreadyAssociatedAlertViewModel ViewModel { get; }
        public LanguageHelper MyLanguageHelper { get; }
        
        public SocialLoginAlreadyAssociatedAlertView()
        {
            MyLanguageHelper = App.GetService<LanguageHelper>();
            ViewModel = new(); 
            // Both properties are assigned before InitializeComponent, so they are already set
            // when the XAML loads.
            this.InitializeComponent();

        }
        
        private void btnCloseAlert_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void btnUnbind_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute hands the portal string from LicenseManager to the Windows shell,
            // which opens it with its registered handler rather than running it as an executable.
            Process.Start(new ProcessStartInfo(com.dormetro.windows.license.utils.LicenseManager.GetLicensePortalDomain()) { UseShellExecute = true });
            this.Visibility = Visibility.Collapsed;
        }

    }
}
