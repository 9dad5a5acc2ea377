namespace Pelbenor.ai.Core.Diagnostics;

using System.Diagnostics;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// HTTP probes for the network diagnostics: one request that also reports the server's TLS chain
/// and Date header, and a series of requests that measures round-trip latency.
/// </summary>
public static class HttpDiagnosticsHelper
{
    /// <summary>
    /// Result of one probe. Certificate fields stay null for plain HTTP or when no TLS handshake
    /// got as far as the server certificate.
    /// </summary>
    public sealed record HttpProbeResult(
        bool Succeeded,
        int? StatusCode,
        TimeSpan Elapsed,
        string? ErrorMessage,
        DateTimeOffset? ServerDate,
        string? LeafIssuer,
        string? RootSubject,
        DateTime? LeafNotAfter);

    /// <summary>
    /// Handshake is the first request on a fresh connection; the average, maximum and jitter
    /// (mean difference between consecutive samples) cover the samples after it that succeeded.
    /// </summary>
    public sealed record LatencyStats(
        TimeSpan Handshake,
        TimeSpan AvgMs,
        TimeSpan MaxMs,
        TimeSpan JitterMs,
        int Errors);

    // Root CAs of TLS-inspecting proxies and security products that re-sign traffic.
    private static readonly string[] KnownMitmCaKeywords =
    {
        "Zscaler", "Cisco Umbrella", "Forcepoint", "Blue Coat", "Palo Alto",
        "Check Point", "Fortinet", "FortiGate", "SonicWall", "Sophos",
        "McAfee", "Trend Micro", "Kaspersky", "Squid", "Bitdefender", "ESET"
    };

    private static readonly string[] KnownPublicCaKeywords =
    {
        "DigiCert", "GlobalSign", "ISRG", "Let's Encrypt", "Sectigo", "COMODO", "USERTrust",
        "Amazon", "Microsoft", "Baltimore", "GoDaddy", "Starfield", "Entrust", "GTS Root",
        "Google Trust Services", "Certum", "QuoVadis", "IdenTrust", "SSL.com", "TWCA", "Thawte",
        "VeriSign", "GeoTrust", "Buypass", "Actalis", "HARICA"
    };

    public static bool IsKnownMitmCa(string? rootSubject) =>
        !string.IsNullOrEmpty(rootSubject) &&
        KnownMitmCaKeywords.Any(k => rootSubject.Contains(k, StringComparison.OrdinalIgnoreCase));

    public static bool IsKnownPublicCa(string? rootSubject) =>
        !string.IsNullOrEmpty(rootSubject) &&
        KnownPublicCaKeywords.Any(k => rootSubject.Contains(k, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Sends one GET to url on a new connection. Any HTTP status counts as a reached server;
    /// a timeout, cancellation or connection failure does not.
    /// </summary>
    public static async Task<HttpProbeResult> MeasureWithCertAsync(string url, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        string? leafIssuer = null;
        string? rootSubject = null;
        DateTime? leafNotAfter = null;

        using var handler = new HttpClientHandler
        {
            // Records the chain and keeps the platform's own verdict on it.
            ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
            {
                if (certificate != null)
                {
                    leafIssuer = certificate.Issuer;
                    leafNotAfter = certificate.NotAfter;
                }
                if (chain != null && chain.ChainElements.Count > 0)
                {
                    rootSubject = chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Subject;
                }
                return errors == SslPolicyErrors.None;
            }
        };
        using var client = new HttpClient(handler) { Timeout = timeout };

        var stopwatch = Stopwatch.StartNew();
        try
        {
            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            stopwatch.Stop();
            return new HttpProbeResult(true, (int)response.StatusCode, stopwatch.Elapsed, null,
                response.Headers.Date, leafIssuer, rootSubject, leafNotAfter);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or OperationCanceledException)
        {
            stopwatch.Stop();
            string message = ex is HttpRequestException ? (ex.InnerException?.Message ?? ex.Message) : "逾時或已取消";
            return new HttpProbeResult(false, null, stopwatch.Elapsed, message, null, leafIssuer, rootSubject, leafNotAfter);
        }
    }

    /// <summary>
    /// One request to open the connection, then samples timed requests on the same client with
    /// interSampleDelay between them. A failed sample is counted in Errors and left out of the
    /// figures.
    /// </summary>
    public static async Task<LatencyStats> MeasureLatencyAsync(
        HttpClient client,
        string url,
        int samples,
        TimeSpan interSampleDelay,
        CancellationToken cancellationToken = default)
    {
        int errors = 0;
        TimeSpan handshake = await TimeRequestAsync(client, url, cancellationToken) ?? TimeSpan.Zero;

        var times = new List<double>();
        for (int i = 0; i < samples; i++)
        {
            await Task.Delay(interSampleDelay, cancellationToken);
            var elapsed = await TimeRequestAsync(client, url, cancellationToken);
            if (elapsed.HasValue)
            {
                times.Add(elapsed.Value.TotalMilliseconds);
            }
            else
            {
                errors++;
            }
        }

        if (times.Count == 0)
        {
            return new LatencyStats(handshake, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, errors);
        }

        double jitter = times.Count > 1
            ? times.Zip(times.Skip(1), (a, b) => Math.Abs(b - a)).Average()
            : 0;
        return new LatencyStats(
            handshake,
            TimeSpan.FromMilliseconds(times.Average()),
            TimeSpan.FromMilliseconds(times.Max()),
            TimeSpan.FromMilliseconds(jitter),
            errors);
    }

    private static async Task<TimeSpan?> TimeRequestAsync(HttpClient client, string url, CancellationToken cancellationToken)
    {
        var stopwatch = Stopwatch.StartNew();
        try
        {
            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            return stopwatch.Elapsed;
        }
        catch (HttpRequestException)
        {
            return null;
        }
    }
}
