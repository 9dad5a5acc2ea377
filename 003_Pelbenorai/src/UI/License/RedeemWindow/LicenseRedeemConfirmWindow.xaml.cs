/*
 * Shows a license key in a modal window and records the user's choice in Result, which callers can
 * read once the window closes.
 */
using Microsoft.UI.Xaml;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.License.RedeemWindow;

public sealed partial class LicenseRedeemConfirmWindow : BaseModalWindow
{
    public LanguageHelper MyLanguageHelper { get; }
    /// <summary>
    /// Only the proceed handler sets this true, so closing with Escape or Cancel leaves it false.
    /// </summary>
    public bool Result { get; private set; } = false;
    public LicenseRedeemConfirmWindow(BaseWindow parentWindow, string licenseKey) : base(parentWindow)
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();

        // This must run before TextLicenseKey is used, because that named element is created here.
        this.InitializeComponent();
        this.TextLicenseKey.Text = licenseKey;
        this.SystemBackdrop = new WinUIEx.TransparentTintBackdrop();
        EnableEscapeToClose = true;
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        this.Result = false;
        this.Close();
    }
    private void BtnProceed_Click(object sender, RoutedEventArgs e)
    {
        this.Result = true;
        this.Close();
    }
}
