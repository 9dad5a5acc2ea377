// Job (issue 12): sign-in through LicenseManager and the sign-in flow coordinator, refused by the stand-in.
// Job (issue 19): a signed-in account without a licence comes to activation, refused by the stand-in.
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenor.ai;
using Pelbenor.ai.Core.Features.WordSetModule.Services;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.License;
using Pelbenorai.Tests.Common;
using StandInServer;
using Xunit;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;

namespace Pelbenorai.Tests.App;

/// <summary>
/// The sign-in gate: the flow coordinator with a host that signs in the way the login dialog does
/// (LicenseManager against the licence stand-in, which refuses every licence).
/// </summary>
[Collection(SignInFlowCollection.Name)]
public class SignInFlowTests
{
    private sealed class Host(LicenseManager licenseManager) : ISignInFlowHost
    {
        public LicenseDetectStateEnum State = LicenseDetectStateEnum.NONE;
        public int Logins, Chooser, Watchdog, Deferred, BusyHidden;

        public void ResetForAttempt() { }
        public void ResetLoginInterruptRequest() { }
        public Task<bool> OfferAccountChooserAsync() { Chooser++; return Task.FromResult(true); }

        // The login dialog closes only on Viliable or NoAnyLicense; otherwise it shows the refusal
        // and the user leaves it.
        public async Task<SignInLoginOutcome> RunLoginAsync()
        {
            Logins++;
            (State, _) = await licenseManager.LoginFromServerAsyncEx("someone@example.org", "secret");
            return State is LicenseDetectStateEnum.Viliable or LicenseDetectStateEnum.NoAnyLicense
                ? SignInLoginOutcome.Completed
                : SignInLoginOutcome.Cancelled;
        }

        public void HideLaunchBusyIndicator() => BusyHidden++;
        public void HideMainWindowToTray() { }
        public void StartPlanWatchdog() => Watchdog++;
        public Task RunDeferredLaunchStepsAsync() { Deferred++; return Task.CompletedTask; }
    }

    private sealed class NoKeys : IServiceKeyProvisioner
    {
        public Task ProvisionAsync() => Task.CompletedTask;
    }

    public SignInFlowTests(StandInServerFixture server)
    {
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        Api.CustomApiDomain = server.BaseUrl;
    }

    [Fact]
    public async Task RefusedLicenceEndsTheFlowIdleInTrayWithoutTheSignedInSteps()
    {
        var licenseManager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT);
        var coordinator = new SignInFlowCoordinator(licenseManager, new PelbenorPlanEngine(), new WindowBehaviorService(),
            new NoKeys(), new WordSetService(), () => false, new StrongReferenceMessenger());
        var host = new Host(licenseManager);
        var state = new SignInFlowState();

        await coordinator.RunAsync(host, state);

        Assert.Equal(LicenseDetectStateEnum.ProductNotFeasible, host.State);
        Assert.Equal(1, host.Logins);
        Assert.True(state.IsIdleInTray);
        Assert.Equal(0, host.Watchdog);
        Assert.Equal(0, host.Deferred);
        Assert.Equal(1, host.BusyHidden);
    }

    [Fact]
    public async Task SignedInAccountWithoutLicenceComesToActivationWhichIsRefused()
    {
        // The stand-in refuses the licence query itself (403); here it gives the portal's answer for
        // a signed-in account that holds no licence. Trial, key and delete stay the stand-in's refusals.
        var portal = StandIn.Build(new[] { "--urls", "http://127.0.0.1:0" });
        portal.MapPost("/api/v1/user/getProductLicenseInfo", () => Results.Json(new { msg = "ok", err = false, errno = 0, data = new { hasProduct = false, hasTrialLicense = false } }));
        await portal.StartAsync();
        Api.CustomApiDomain = portal.Urls.First();
        var licenseManager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT);

        var (signedIn, _) = await licenseManager.LoginFromServerAsyncEx("someone@example.org", "secret");
        var activated = await LicenseActivationDialog.TryActivateAsync(licenseManager, null);
        var (after, _) = await licenseManager.DetectLicenseAccessPermissionAsync();
        await portal.DisposeAsync();

        Assert.Equal(LicenseDetectStateEnum.NoAnyLicense, signedIn);
        Assert.False(activated);
        Assert.NotEqual(LicenseDetectStateEnum.Viliable, after);
    }
}

/// <summary>
/// The stand-in server, run apart from every other test: a refused sign-in clears the static tokens
/// of the background-task clients (VisualizedImageService, TranscriptionBatchApiService).
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class SignInFlowCollection : ICollectionFixture<StandInServerFixture>
{
    public const string Name = "sign-in flow";
}
