/*
 * Collects read-only facts about the environment and network. These are the OS, architecture,
 * runtime and app version, plus a DNS server list for each adapter with one adapter marked as
 * primary. Two string checks classify a DNS address as a listed public resolver or as an IPv4
 * private range. The DNS scan walks the same adapter list twice, first to pick the primary and
 * then to build the entries, skipping any adapter whose properties throw.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using Pelbenor.ai.Core.NetWorkings;

namespace Pelbenor.ai.Core.Diagnostics;

public static class SystemDiagnosticsHelper
{
    public record EnvironmentSnapshot(
        string OsDescription,
        string OsArchitecture,
        string Runtime,
        string AppVersion);

    public static EnvironmentSnapshot GetEnvironmentInfo()
    {
        var os = RuntimeInformation.OSDescription;
        var arch = RuntimeInformation.OSArchitecture.ToString();
        var runtime = RuntimeInformation.FrameworkDescription;
        // Falls back to the executing assembly when there is no entry assembly. AppVersion is null
        // if no version is found.
        var appVersion = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly())
                         ?.GetName().Version?.ToString();

        return new EnvironmentSnapshot(os, arch, runtime, appVersion);
    }

    public record DnsAdapterInfo(
        string AdapterName,
        string Description,
        bool IsPrimary,
        IReadOnlyList<string> DnsServers);

    public static IReadOnlyList<DnsAdapterInfo> GetSystemDnsServers()
    {
        var result = new List<DnsAdapterInfo>();
        int? primaryAdapterIndex = null;

        // 1. 找主介面（有 gateway 且 interface metric 最小）
        int? bestMetric = null;
        var adapters = NetworkUtils.GetActiveRealAdapters();
        foreach (var adapter in adapters)
        {
            try
            {
                var props = adapter.GetIPProperties();
                if (props.GatewayAddresses.Count == 0)
                    continue;

                // The IPv4 interface index is the value compared, and the lower one wins. Adapters
                // without IPv4 properties rank last at int.MaxValue. For example, gateway adapters
                // with indexes 12 and 7 make 7 the primary.
                int metric = props.GetIPv4Properties()?.Index ?? int.MaxValue;

                if (primaryAdapterIndex == null || metric < bestMetric)
                {
                    primaryAdapterIndex = adapter.GetIPProperties().GetIPv4Properties()?.Index;
                    bestMetric = metric;
                }
            }
            catch { }
        }

        // 2. 建立 DNS 清單，並標記主介面
        foreach (var adapter in adapters)
        {
            try
            {
                var props = adapter.GetIPProperties();
                int? index = props.GetIPv4Properties()?.Index;

                // Every adapter gets an entry, including those without a gateway. Only the adapter
                // whose IPv4 index equals the chosen index is primary, and none is marked when no
                // adapter had a gateway.
                bool isPrimary = index.HasValue &&
                                 index == primaryAdapterIndex;

                var dnsList = new List<string>();

                foreach (var dns in props.DnsAddresses)
                {
                    if (dns.IsIPv6LinkLocal == false) // 排除 fe80::
                        dnsList.Add(dns.ToString());
                }

                result.Add(new DnsAdapterInfo(
                    adapter.Name,
                    adapter.Description,
                    isPrimary,
                    dnsList));
            }
            catch { }
        }

        return result;
    }

    public static bool IsWellKnownPublicDns(string ip)
    {
        // Matches exact strings only, so surrounding spaces or any other written form of the same
        // address give false.
        return ip switch
        {
            // Google
            "8.8.8.8" or "8.8.4.4" => true,

            // Cloudflare
            "1.1.1.1" or "1.0.0.1" => true,

            // Quad9
            "9.9.9.9" or "149.112.112.112" => true,

            // 中華電信 HiNet
            "168.95.1.1" or "168.95.192.1" => true,

            // OpenDNS
            "208.67.222.222" or "208.67.220.220" => true,

            _ => false
        };
    }

    public static bool IsPrivateRangeDns(string ip)
    {
        if (!System.Net.IPAddress.TryParse(ip, out var addr))
            return false;

        if (addr.AddressFamily != AddressFamily.InterNetwork)
            return false;

        var b = addr.GetAddressBytes();

        if (b[0] == 10)
            return true; // 10.0.0.0/8

        if (b[0] == 172 && (b[1] >= 16 && b[1] <= 31))
            return true; // 172.16/12

        if (b[0] == 192 && b[1] == 168)
            return true; // 192.168/16

        return false;
    }
}
