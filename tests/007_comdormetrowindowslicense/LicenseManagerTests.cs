/*
 * Checks LicenseManager against the shared test server and a local HttpListener. Covered: sign-in
 * storing the token on the manager and in the static Api, the exact form body and headers of a
 * login request, errno 45 clearing the token, the DES helper round trip, and the order in which
 * the flag sets enumerate. CurrentCulture and Api.CustomApiDomain are global, so the constructor
 * sets both before every test.
 */
using System.Net;
using System.Net.Sockets;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenorai.Tests.Common;
using Xunit;
using static com.dormetro.windows.license.utils.LicenseManager;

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
    public async Task SignInStoresTokenAndLicenceCheckCarriesItAndFindsNoLicence()
    {
        var manager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT);
        // Signs in, then checks the licence. The account has no product, so the state is
        // NoAnyLicense.
        var (state, reply) = await manager.LoginFromServerAsyncEx("someone@example.org", "secret");

        Assert.False(string.IsNullOrEmpty(manager.Token));
        Assert.Equal(manager.Token, Api.Token);
        Assert.Equal(LicenseDetectStateEnum.NoAnyLicense, state);
        Assert.False((bool)reply.data.hasProduct);
    }

    [Fact]
    public async Task RequestsCarryThePortalsHeadersAndFormFields()
    {
        // Binding port 0 lets the OS pick a free port. The probe is then stopped so HttpListener
        // can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Api.CustomApiDomain = $"http://127.0.0.1:{port}";

        // Not awaited yet: the login waits for a reply, which the test sends only after it has
        // captured the request.
        var login = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT).LoginFromServerAsyncEx("someone@example.org", "secret", "zh-TW");
        var context = await listener.GetContextAsync();
        var request = context.Request;
        var body = await new StreamReader(request.InputStream).ReadToEndAsync();
        // An error reply in the msg/err/errno/data shape lets the login finish.
        var reply = System.Text.Encoding.UTF8.GetBytes("{\"msg\":\"no\",\"err\":true,\"errno\":1,\"data\":null}");
        await context.Response.OutputStream.WriteAsync(reply);
        context.Response.Close();
        await login;
        // Points the domain back at the shared server for the other tests.
        Api.CustomApiDomain = _server.BaseUrl;

        Assert.Equal("POST /api/v1/user/login", $"{request.HttpMethod} {request.Url.AbsolutePath}");
        Assert.StartsWith("application/x-www-form-urlencoded", request.ContentType);
        // The @ is form-encoded as %40, and the fields come in the order productCode, username,
        // password.
        Assert.Equal("productCode=12&username=someone%40example.org&password=secret", body);
        Assert.Equal("zh-TW", request.Headers["lang"]);
        Assert.Equal("United States", request.Headers["Country"]);
        Assert.Equal("Windows", request.Headers["OS-Type"]);
        Assert.Equal("Pelbenor.ai", request.Headers["Product-Name"]);
        Assert.Equal("no-cache", request.Headers["Pragma"]);
        // No Authorization header is sent with a sign-in request from a fresh manager.
        Assert.Null(request.Headers["Authorization"]);
    }

    [Fact]
    public async Task Errno45SignsOut()
    {
        var manager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT);
        // A token the server never issued makes the check return errno 45. That must clear both
        // the manager's token and Api.Token.
        manager.Token = "not-issued-by-the-portal";

        var (_, reply) = await manager.DetectLicenseAccessPermissionAsyncEx();

        Assert.Equal(45, reply.errno);
        Assert.True(string.IsNullOrEmpty(manager.Token));
        Assert.True(string.IsNullOrEmpty(Api.Token));
    }

    [Fact]
    public void DesEncryptRoundTrips()
    {
        // Non-ASCII characters in the input check that the round trip keeps the text intact.
        var cipher = DesEncrypt.Encrypt("token:12 \u5E33\u865F");
        Assert.NotEqual("token:12 \u5E33\u865F", cipher);
        Assert.Equal("token:12 \u5E33\u865F", DesEncrypt.Decrypt(cipher));
    }

    [Fact]
    public void FlagSetsWalkEachSetBitInOrder()
    {
        // Each set lists every flag once, in a fixed order that does not depend on how the flags
        // were combined. UsageFlags.None gives an empty set.
        Assert.Equal(new[] { CapabilityFlags.SpeakerDiarzation, CapabilityFlags.VisualSummary },
            new CapabilitySet(CapabilityFlags.VisualSummary | CapabilityFlags.SpeakerDiarzation));
        Assert.Equal(new[] { UsageFlags.Lifetime, UsageFlags.Points }, new UsageSet(UsageFlags.Points | UsageFlags.Lifetime));
        Assert.Equal(new[] { CloudTranslationCapabilityFlags.LanguageCount_2, CloudTranslationCapabilityFlags.TTS, CloudTranslationCapabilityFlags.Capacity_30000 },
            new CloudTranslationCapabilitySet(CloudTranslationCapabilityFlags.Capacity_30000 | CloudTranslationCapabilityFlags.TTS | CloudTranslationCapabilityFlags.LanguageCount_2));
        Assert.Empty(new UsageSet(UsageFlags.None));
    }
}
