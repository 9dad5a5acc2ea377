using System.Net;

namespace Pelbenor.ai.Core.Diagnostics;

/// <summary>
/// Static list of services the network/DNS diagnostics probe.
/// </summary>
public static class DiagnosticTargets
{
    /// <summary>
    /// Path probe used by the personal-API HTTPS reachability check.
    /// </summary>
    public const string PersonalApiHealthCheckPath = "/v1/other/getAllCountry";

    /// <summary>
    /// Path probe used by the enterprise-API HTTPS reachability check.
    /// </summary>
    public const string EnterpriseApiHealthCheckPath = "/v1/user";

    /// <summary>
    /// Not applied inside DnsUtils; callers must enforce it themselves.
    /// </summary>
    public static readonly TimeSpan ApiTimeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Both rows have no expected IPs, so any successful resolution counts as a Match.
    /// </summary>
    public static readonly IReadOnlyList<DomainData> StaticCloudDnsTargets =
    [
        new DomainData("Azure STT", "japaneast.api.cognitive.microsoft.com", Array.Empty<string>()),
        new DomainData("OpenAI", "api.openai.com", Array.Empty<string>())
    ];
}

/// <summary>
/// Pure DNS resolution wrapper. Returns <c>Match</c> when no expected IPs are
/// given or when any resolved address is in the expected set.
/// </summary>
public static class DnsUtils
{
    public static async Task<(DnsCheckResultEnum Result, string[] ResolvedIps)> ResolveAsync(string domain, string[] expectedIps)
    {
        if (string.IsNullOrWhiteSpace(domain))
        {
            return (DnsCheckResultEnum.Error, Array.Empty<string>());
        }

        // One unparsable expected IP fails the whole check as Error before any lookup runs, so a
        // typo cannot read as Mismatch.
        HashSet<IPAddress> expectedIpSet = new();
        foreach (string expectedIp in expectedIps)
        {
            if (!IPAddress.TryParse(expectedIp, out IPAddress? parsed))
            {
                return (DnsCheckResultEnum.Error, Array.Empty<string>());
            }

            expectedIpSet.Add(parsed);
        }

        // Every lookup exception, including a host that does not exist, reports Error rather than
        // NotResolvable; NotResolvable is only an empty result.
        try
        {
            IPAddress[] addresses = await Dns.GetHostAddressesAsync(domain);
            if (addresses.Length == 0)
            {
                return (DnsCheckResultEnum.NotResolvable, Array.Empty<string>());
            }

            string[] resolvedIps = addresses.Select(ip => ip.ToString()).ToArray();
            // An empty expected list accepts any address, matching the DomainData rule.
            if (expectedIpSet.Count == 0)
            {
                return (DnsCheckResultEnum.Match, resolvedIps);
            }

            foreach (IPAddress address in addresses)
            {
                // A single overlap is enough for Match; other resolved addresses are not checked.
                if (expectedIpSet.Contains(address))
                {
                    return (DnsCheckResultEnum.Match, resolvedIps);
                }
            }

            return (DnsCheckResultEnum.Mismatch, resolvedIps);
        }
        catch
        {
            return (DnsCheckResultEnum.Error, Array.Empty<string>());
        }
    }
}

/// <summary>
/// One row in the DNS diagnostics grid.
/// <para>
/// <see cref="ExpectedIps"/> is the list of destinations known to belong to
/// <see cref="Domain"/>; an empty list accepts any resolved address.
/// </para>
/// </summary>
public record DomainData(string DisplayName, string Domain, string[] ExpectedIps);
