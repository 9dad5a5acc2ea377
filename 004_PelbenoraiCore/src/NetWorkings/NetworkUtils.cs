using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Pelbenor.ai.Core.NetWorkings;

public static class NetworkUtils
{
    /// <summary>
    /// Adapters that are up and can route: not loopback or tunnel, not virtual by name or
    /// description, and holding at least one IPv4 address outside the APIPA range (169.254.x.x).
    /// </summary>
    public static IReadOnlyCollection<NetworkInterface> GetActiveRealAdapters()
    {
        var result = new List<NetworkInterface>();
        foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
        {
            try
            {
                if (adapter.OperationalStatus != OperationalStatus.Up ||
                    adapter.NetworkInterfaceType is NetworkInterfaceType.Loopback or NetworkInterfaceType.Tunnel ||
                    adapter.Name.Contains("virtual", StringComparison.OrdinalIgnoreCase) ||
                    adapter.Description.Contains("virtual", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var hasRoutableIpv4 = adapter.GetIPProperties().UnicastAddresses.Any(a =>
                    a.Address.AddressFamily == AddressFamily.InterNetwork &&
                    !(a.Address.GetAddressBytes() is [169, 254, _, _]));
                if (hasRoutableIpv4)
                {
                    result.Add(adapter);
                }
            }
            catch (NetworkInformationException)
            {
            }
        }
        return result;
    }

    /// <summary>The system reports a network and at least one real adapter is active.</summary>
    public static bool IsNetworkAvailable() =>
        NetworkInterface.GetIsNetworkAvailable() && GetActiveRealAdapters().Count > 0;
}
