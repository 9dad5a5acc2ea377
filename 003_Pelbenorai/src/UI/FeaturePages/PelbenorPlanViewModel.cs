/*
 * Keeps the resource provider's SVG folder and theme in step with the licence plan and the app
 * theme. Plan-change and theme-change messages both call UpdateLogos. On the UI dispatcher it
 * picks an asset folder, switches the provider to that folder and the resolved theme, and then
 * caches the provider's QR-code logo.
 */
using System;
using System.Drawing;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using static com.dormetro.windows.license.utils.LicenseManager;
using Path = System.IO.Path;

namespace Pelbenor.ai.UI.FeaturePages;
public partial class PelbenorPlanViewModel : BasePageViewModel
{
    public Bitmap? LogoForQrCode { get; private set; }

    public PelbenorPlanViewModel()
    {
        // store as weak reference to avoid leaks; subscribe to changes
        WeakReferenceMessenger.Default.Register<PlanChangedMessage>(
            this,
            (r, m) => UpdateLogos());
        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(
            this,
            (r, m) => UpdateLogos());
    }

    private void UpdateLogos()
    {
        // The work is queued on the dispatcher, so it runs on the UI thread whichever thread sent
        // the message. UpdateLogos returns before the logos change.
        MyDispatcherQueue.TryEnqueue(() =>
        {
            // The theme is read from AppSettings, not from the message, so a plan change picks up
            // the current theme too.
            var theme = App.GetService<AppSettings>().Theme;

            var actualTheme = theme.Actual();

            var planEngine = App.GetService<PelbenorPlanEngine>();

            string themeName = actualTheme switch
            {
                ElementTheme.Light => "light",
                ElementTheme.Dark => "dark",
                _ => "dark"
            };

            var iconsFoldeName = "Svgs";
            // The licence check picks the asset folder: "Svgs", "Svgs_dalvevel" or "Svgs_solvofen"
            // under Assets in the app directory.
            if (planEngine.GetCustomizedLicense() == CustomizedLicenseFlags.dalvevel)
            {
                // The licence is queried again for each comparison. Any flag that matches neither
                // branch keeps the plain "Svgs" folder.
                iconsFoldeName += "_dalvevel";
            }
            else if (planEngine.GetCustomizedLicense() == CustomizedLicenseFlags.SOLVOFEN)
            {
                iconsFoldeName += "_solvofen";
            }

            MyResourceProvider.ChangeSvgFolder(Path.Combine(AppContext.BaseDirectory, "Assets", iconsFoldeName));
            MyResourceProvider.ChangeTheme(actualTheme);

            // Read after both provider changes.
            LogoForQrCode = MyResourceProvider.LogoForQrCode;



        });

    }
}
