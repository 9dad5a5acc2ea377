using System.Reflection;
using Xunit;

namespace Pelbenorai.Tests.Common;

/// <summary>
/// The app's base container, which App.OnLaunched builds on the WinUI start that does not run here:
/// a test puts in it the services its job resolves through App.GetService, and clears it after.
/// </summary>
public static class AppBaseServices
{
    public static void Set(IServiceProvider? provider) =>
        typeof(Pelbenor.ai.App).GetField("_baseServiceProvider", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, provider);
}

/// <summary>The app's containers, its user folder and the background clients' addresses and tokens are statics: these tests run alone, after the parallel collections.</summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class AppServicesCollection
{
    public const string Name = "app services";
}
