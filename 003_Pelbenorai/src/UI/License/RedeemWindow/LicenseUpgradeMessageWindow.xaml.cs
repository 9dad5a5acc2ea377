/*
 * Modal window that stores the user's answer in Result and then closes. OK sets true and No sets
 * false. Closing any other way, such as with Escape, leaves the default false.
 */
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.License.RedeemWindow;

public sealed partial class LicenseUpgradeMessageWindow : BaseModalWindow
{
    public LanguageHelper MyLanguageHelper { get; }

    public bool Result { get; private set; } = false;

    public LicenseUpgradeMessageWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        // The helper is resolved before InitializeComponent, so it is already set when the XAML,
        // which may bind to it, is built.
        MyLanguageHelper = App.GetService<LanguageHelper>();

        InitializeComponent();

        this.SystemBackdrop = new TransparentTintBackdrop();

        this.EnableEscapeToClose = true;
    }

    private void BtnOk_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        Result = true;
        this.Close();
    }

    private void BtnNo_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        Result = false;
        this.Close();
    }
}
