using Microsoft.AspNetCore.Builder;

namespace StandInServer;

public static class ModelRoutes
{
    public static void Map(WebApplication app)
    {
    }
}
