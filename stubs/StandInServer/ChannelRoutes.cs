using Microsoft.AspNetCore.Builder;

namespace StandInServer;

public static class ChannelRoutes
{
    public static void Map(WebApplication app)
    {
    }
}
