// Stand-in server: one small ASP.NET Core host on 127.0.0.1 that holds the backends the program's
// clients talk to, one route group a file. It is not the real service. Start it with
//   dotnet run --project stubs/StandInServer -- --urls http://127.0.0.1:5080
// Tests start it in-process on a free port through StandIn.StartAsync.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace StandInServer;

public static class StandIn
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.UseWebSockets();
        LicensePortalRoutes.Map(app);
        ChannelRoutes.Map(app);
        ModelRoutes.Map(app);
        LlmRoutes.Map(app);
        AppServiceRoutes.Map(app);
        ReleaseNoteRoutes.Map(app);
        return app;
    }

    /// <summary>Starts the server on a free port of 127.0.0.1 and returns it with its base address.</summary>
    public static async Task<(WebApplication App, string BaseUrl)> StartAsync()
    {
        var app = Build(new[] { "--urls", "http://127.0.0.1:0" });
        await app.StartAsync();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return (app, address.TrimEnd('/'));
    }

    public static void Main(string[] args)
    {
        if (!args.Any(a => a.StartsWith("--urls")))
            args = args.Concat(new[] { "--urls", "http://127.0.0.1:5080" }).ToArray();
        Build(args).Run();
    }
}
