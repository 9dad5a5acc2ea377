using Microsoft.AspNetCore.Builder;

namespace StandInServer;

public static class LlmRoutes
{
    public static void Map(WebApplication app)
    {
    }
}
