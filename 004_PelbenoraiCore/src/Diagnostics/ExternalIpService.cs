/*
 * Fetches the machine's public IP and location fields from a JSON lookup endpoint and maps them
 * into an IpInfo record. The caller's timeout bounds both a linked cancellation token and the
 * HttpClient itself, and a response without an ip field yields null instead of an exception.
 */
namespace Pelbenor.ai.Core.Diagnostics;

using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Tiny façade for retrieving the machine's externally visible IP alongside
/// the geographic metadata that the lookup service returns.
/// </summary>
public static class ExternalIpService
{
    private const string IpInfoEndpoint = "https://ipinfo.io/json";

    public static async Task<IpInfo?> GetExternalIpInfoAsync(TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        using CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // Linking to the caller's token lets either the caller or the elapsed timeout cancel the
        // request.
        cts.CancelAfter(timeout);

        using HttpClient client = new HttpClient { Timeout = timeout };
        try
        {
            IpInfoDto? dto = await client.GetFromJsonAsync<IpInfoDto>(
                IpInfoEndpoint,
                cts.Token);

            // A null body or a missing ip counts as failure, since IpInfo requires a non-null Ip.
            if (dto?.Ip is null)
            {
                return null;
            }

            return new IpInfo(
                Ip: dto.Ip,
                Country: dto.Country,
                Region: dto.Region,
                City: dto.City,
                Org: dto.Org);
        }
        catch
        {
            // Network errors, timeouts, cancellation and malformed JSON all end here, so callers
            // only need a null check.
            return null;
        }
    }

    public record IpInfo(string Ip, string? Country, string? Region, string? City, string? Org);

    /// <summary>
    /// Wire shape of the lookup service's JSON response.
    /// </summary>
    private sealed class IpInfoDto
    {
        /// <summary>
        /// These names bind the lowercase JSON keys to the PascalCase properties.
        /// </summary>
        [JsonPropertyName("ip")]
        public string? Ip { get; set; }

        [JsonPropertyName("country")]
        public string? Country { get; set; }

        [JsonPropertyName("region")]
        public string? Region { get; set; }

        [JsonPropertyName("city")]
        public string? City { get; set; }

        [JsonPropertyName("org")]
        public string? Org { get; set; }
    }
}
