// Job: the network diagnostic page's checks against a listener on this machine.
using System.Net;
using System.Net.Sockets;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Diagnostics;
using Pelbenor.ai.UI.Diagnostic;
using Xunit;

namespace Pelbenorai.Tests.App;

/// <summary>The network diagnostic page's HTTP checks against a listener on this machine.</summary>
public class NetworkDiagnosticTests
{
    /// <summary>
    /// Finds a free port by letting the OS choose one for a TcpListener on port 0, then releases it
    /// so HttpListener can bind it. A background loop answers every request with the given status
    /// and no body until the listener stops. The returned URL adds a path under the registered
    /// prefix, which the listener also serves.
    /// </summary>
    private static (HttpListener Listener, string Url) StartListener(HttpStatusCode status)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                context.Response.StatusCode = (int)status;
                context.Response.Close();
            }
        });
        return (listener, $"http://127.0.0.1:{port}/v1/user");
    }

    [Fact]
    public async Task ProbeReportsStatusAndServerDateAndLatencyIsMeasured()
    {
        // A 401 answer still counts as Succeeded below, so success means the server answered,
        // whatever the status code.
        var (listener, url) = StartListener(HttpStatusCode.Unauthorized);
        using (listener)
        {
            var probe = await HttpDiagnosticsHelper.MeasureWithCertAsync(url, TimeSpan.FromSeconds(10));
            Assert.True(probe.Succeeded);
            Assert.Equal(401, probe.StatusCode);
            Assert.NotNull(probe.ServerDate);
            // The Date header of the response becomes ServerDate and must lie within a minute of
            // this machine's clock.
            Assert.True(Math.Abs((DateTimeOffset.UtcNow - probe.ServerDate.Value).TotalSeconds) < 60);
            // Plain http has no certificate chain, so there is no root subject to report.
            Assert.Null(probe.RootSubject);

            using var client = new HttpClient();
            // Three requests with no pause; none fail, the average is above zero and the maximum
            // is at least the average.
            var stats = await HttpDiagnosticsHelper.MeasureLatencyAsync(client, url, samples: 3, interSampleDelay: TimeSpan.Zero);
            Assert.Equal(0, stats.Errors);
            Assert.True(stats.AvgMs > TimeSpan.Zero && stats.MaxMs >= stats.AvgMs);
        }
    }

    [Fact]
    public async Task ClosedPortFailsTheProbeAndCountsLatencyErrors()
    {
        // Stopping and closing the listener leaves the port with nothing on it, so every
        // connection fails; the status passed in is never sent.
        var (listener, url) = StartListener(HttpStatusCode.OK);
        listener.Stop();
        listener.Close();

        var probe = await HttpDiagnosticsHelper.MeasureWithCertAsync(url, TimeSpan.FromSeconds(10));
        Assert.False(probe.Succeeded);
        // With no response there is no status code, and the failure is given as an error message
        // instead.
        Assert.Null(probe.StatusCode);
        Assert.False(string.IsNullOrEmpty(probe.ErrorMessage));

        using var client = new HttpClient();
        var stats = await HttpDiagnosticsHelper.MeasureLatencyAsync(client, url, samples: 2, interSampleDelay: TimeSpan.Zero);
        // Each of the two samples counts as an error, and with no successful sample the average
        // stays zero.
        Assert.Equal(2, stats.Errors);
        Assert.Equal(TimeSpan.Zero, stats.AvgMs);
    }

    /// <summary>
    /// Each subject goes through two separate checks; the last row matches neither list, as an
    /// unlisted private root would.
    /// </summary>
    [Theory]
    [InlineData("CN=Zscaler Root CA, O=Zscaler Inc.", true, false)]
    [InlineData("CN=DigiCert Global Root G2, O=DigiCert Inc", false, true)]
    [InlineData("CN=Some Private Root", false, false)]
    public void RootCaIsSortedIntoInspectingProxyOrPublicCa(string subject, bool mitm, bool publicCa)
    {
        Assert.Equal(mitm, HttpDiagnosticsHelper.IsKnownMitmCa(subject));
        Assert.Equal(publicCa, HttpDiagnosticsHelper.IsKnownPublicCa(subject));
    }

    /// <summary>
    /// Title and description are fixed placeholders; only Status affects the advice here.
    /// </summary>
    private static NetworkDiagnosticItem Item(NetworkDiagnosticStatus status) => new("t", "d") { Status = status };

    /// <summary>
    /// Only the adapter, the licence API, the clock offset and the interception flag vary; every
    /// other input is fixed at a passing or typical value, so each assertion shows which rule wins.
    /// </summary>
    private static DiagnosticAdvisor.Advice Advise(NetworkDiagnosticStatus adapter, NetworkDiagnosticStatus licenseApi, double? clockOffset, bool mitm) =>
        DiagnosticAdvisor.Build(new DiagnosticAdvisor.Context(
            NetworkAdapter: Item(adapter), LicenseApi: Item(licenseApi), ClockOffset: Item(NetworkDiagnosticStatus.Info),
            ProxyInfo: null, Latency: Item(NetworkDiagnosticStatus.Success), ExternalIp: Item(NetworkDiagnosticStatus.Success),
            DnsItems: new[] { Item(NetworkDiagnosticStatus.Success) }, IpInfo: null, DnsAdapters: null,
            MitmDetected: mitm, MitmVendorHint: "Zscaler", ClockOffsetSeconds: clockOffset, LatencyAvgMs: 20, LatencyJitterMs: 5));

    [Fact]
    public void AdviceFollowsTheFirstRuleThatMatches()
    {
        const NetworkDiagnosticStatus ok = NetworkDiagnosticStatus.Success, down = NetworkDiagnosticStatus.Failure;
        // A failed adapter gives Error even though the 600-second offset and interception would
        // match later rules.
        Assert.Equal(InfoBarSeverity.Error, Advise(down, down, 600, true).Severity);
        // With the adapter up, the offset of 600 is named in the text, so the clock rule comes
        // before the interception rule.
        Assert.Contains("600", Advise(ok, down, 600, true).Text);
        // At an offset of 10 the clock rule doesn't match, and the interception advice names the
        // vendor hint.
        Assert.Contains("Zscaler", Advise(ok, down, 10, true).Text);
        Assert.Equal(InfoBarSeverity.Warning, Advise(ok, down, 10, false).Severity);
        // When the licence API answers, the result is Success even with a 600-second offset.
        Assert.Equal(InfoBarSeverity.Success, Advise(ok, ok, 600, false).Severity);
    }
}
