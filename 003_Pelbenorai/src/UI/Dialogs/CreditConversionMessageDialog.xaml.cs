/*
 * Shows a credit-conversion notice that closes on OK and whose hyperlink opens a region-specific
 * details page.
 */
using System;

using Pelbenor.ai.UI.Base;

using Windows.System;

namespace Pelbenor.ai.UI.Dialogs;

public sealed partial class CreditConversionMessageDialog : BaseContentDialog
{
    public CreditConversionMessageDialog(BaseWindow baseWindow) : base(baseWindow)
    {
        InitializeComponent();
    }

    private void BtnOk_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        Ok();
    }

    private async void MoreDetailsHyperlink_Click(Microsoft.UI.Xaml.Documents.Hyperlink sender, Microsoft.UI.Xaml.Documents.HyperlinkClickEventArgs args)
    {
        // Falls back to "us" when no region can be resolved.
        string region = "us";
        try
        {
            // RegionInfo throws for culture names with no region, such as a neutral "en", and the
            // empty catch keeps the fallback.
            region = new System.Globalization.RegionInfo(System.Globalization.CultureInfo.CurrentUICulture.Name).TwoLetterISORegionName.ToLower();
        }
        catch (Exception)
        {
        }

        // For a German region this builds the URI ending in "/de/credit-plan-update".
        await Launcher.LaunchUriAsync(new Uri(@"https://redirect.example/" + region + "/credit-plan-update"));
    }
}
