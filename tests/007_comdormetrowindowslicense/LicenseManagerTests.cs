using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenorai.Tests.Common;
using Xunit;

namespace Pelbenorai.Tests.License;

[Collection(StandInServerCollection.Name)]
public class LicenseManagerTests
{
    private readonly StandInServerFixture _server;

    public LicenseManagerTests(StandInServerFixture server)
    {
        _server = server;
        // The portal's Country header names the user's region: give the test one.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        Api.CustomApiDomain = server.BaseUrl;
    }

    [Fact]
    public async Task SignInStoresTokenAndLicenceCheckCarriesItAndIsRefused()
    {
        var manager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT);
        var (state, reply) = await manager.LoginFromServerAsyncEx("someone@example.org", "secret");

        Assert.False(string.IsNullOrEmpty(manager.Token));
        Assert.Equal(manager.Token, Api.Token);
        Assert.Equal(LicenseDetectStateEnum.ProductNotFeasible, state);
        Assert.True(reply.err);
        Assert.Equal(403, reply.errno);
    }
}
