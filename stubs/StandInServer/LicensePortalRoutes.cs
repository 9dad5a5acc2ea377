using Microsoft.AspNetCore.Builder;

namespace StandInServer;

public static class LicensePortalRoutes
{
    public static void Map(WebApplication app)
    {
    }
}
