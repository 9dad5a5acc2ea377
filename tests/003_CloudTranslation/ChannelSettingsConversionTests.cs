// Job: the licence and site settings a new cloud-translation channel is created with.
using com.dormetro.windows.license.enums;
using com.dormetro.windows.suncake.enums;
using Pelbenor.ai.Core.Helpers;
using Xunit;
using LicenseFlags = com.dormetro.windows.license.utils.LicenseManager.CustomizedLicenseFlags;

namespace Pelbenorai.Tests.CloudTranslation;

/// <summary>
/// What a new channel is created with: the licence customisation and the site the channel client is
/// pointed at, both taken from the licence library's values.
/// </summary>
public class ChannelSettingsConversionTests
{
    [Fact]
    public void CustomisedLicenceGoesToTheChannelUnderItsOwnName()
    {
        Assert.Equal(CustomizedLicenseEnum.TALDATEC, LicenseFlags.TALDATEC.LicenseProtalConvertToCloudLicenseSafely());
    }

    [Fact]
    public void LicenceWithoutACloudCounterpartIsSentAsStandard()
    {
        Assert.Equal(CustomizedLicenseEnum.Standard, LicenseFlags.dalvevel.LicenseProtalConvertToCloudLicenseSafely());
        Assert.Throws<NotSupportedException>(() => CustomizedLicenseConversionHelper.LicenseProtalConvertToCloudLicense(LicenseFlags.dalvevel));
    }

    [Fact]
    public void LicencePortalSiteSelectsTheSameChannelSite()
    {
        foreach (var site in Enum.GetValues<LicensePortalApiSiteEnum>())
            Assert.Equal(site, site.ToCloudTranslationSite().ToLicensePortalSite());
        Assert.Equal(ApiSiteEnum.PreProduction, LicensePortalApiSiteEnum.PreProduction.ToCloudTranslationSite());
        Assert.Throws<ArgumentException>(() => ((LicensePortalApiSiteEnum)7).ToCloudTranslationSite());
    }
}
