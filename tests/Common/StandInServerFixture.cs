using Microsoft.AspNetCore.Builder;
using StandInServer;
using Xunit;

namespace Pelbenorai.Tests.Common;

/// <summary>One stand-in server on a free loopback port, shared by the tests of a collection.</summary>
public sealed class StandInServerFixture : IAsyncLifetime
{
    private WebApplication _app;

    public string BaseUrl { get; private set; }

    public async Task InitializeAsync()
    {
        (_app, BaseUrl) = await StandIn.StartAsync();
    }

    public async Task DisposeAsync()
    {
        await _app.StopAsync();
        await _app.DisposeAsync();
    }
}

[CollectionDefinition(Name)]
public sealed class StandInServerCollection : ICollectionFixture<StandInServerFixture>
{
    public const string Name = "stand-in server";
}
