/*
 * Modal window for agreeing to or declining a license agreement; the choice is kept in Result,
 * which stays false unless the agree handler ran.
 */
using Microsoft.UI.Xaml;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.License.RedeemWindow;

public sealed partial class LicenseAgreementWindow : BaseModalWindow
{
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();
    /// <summary>
    /// Each button handler sets this before calling Close.
    /// </summary>
    public bool Result { get; private set; }

    public LicenseAgreementWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        InitializeComponent();

        SystemBackdrop = new TransparentTintBackdrop();

        EnableEscapeToClose = true;
    }

    private void BtnDisagree_Click(object sender, RoutedEventArgs e)
    {
        Result = false;
        Close();
    }

    private void BtnAgree_Click(object sender, RoutedEventArgs e)
    {
        Result = true;
        Close();
    }
}
