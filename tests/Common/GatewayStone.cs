using System.Text;
using QuanoDex;

namespace Pelbenorai.Tests.Common;

/// <summary>The hidden table's gateway entries, pointing at the stand-in server.</summary>
public sealed class GatewayStone(string host) : IDormetroStone
{
    public string ToString(string index) => Convert.ToBase64String(Encoding.UTF8.GetBytes(index switch
    {
        "RallyApimHost" => host,
        "RallyApimPelbenorKey" => "test-key",
        _ => string.Empty,
    }));
}
