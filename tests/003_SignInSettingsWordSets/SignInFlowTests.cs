// Job: sign-in through LicenseManager and the sign-in flow coordinator; the account
// holds no licence, comes to activation, and the stand-in refuses it.
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenor.ai;
using Pelbenor.ai.Core.Features.WordSetModule.Services;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.License;
using Pelbenorai.Tests.Common;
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
        public bool? Activated;
        public int Logins, Chooser, Watchdog, Deferred, BusyHidden;

        public void ResetForAttempt() { }
        public void ResetLoginInterruptRequest() { }
        public Task<bool> OfferAccountChooserAsync() { Chooser++; return Task.FromResult(true); }

        // As LoginWorker: a signed-in account with no licence comes to LicenseActivationDialog,
        // whose activate step runs, then detection again; while not licensed the user leaves it.
        public async Task<SignInLoginOutcome> RunLoginAsync()
        {
            Logins++;
            (State, _) = await licenseManager.LoginFromServerAsyncEx("someone@example.org", "secret");
            if (State == LicenseDetectStateEnum.NoAnyLicense)
            {
                Activated = await LicenseActivationDialog.TryActivateAsync(licenseManager, null);
                (State, _) = await licenseManager.DetectLicenseAccessPermissionAsync();
            }
            return State == LicenseDetectStateEnum.Viliable ? SignInLoginOutcome.Completed : SignInLoginOutcome.Cancelled;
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
    public async Task UnlicensedAccountsRefusedActivationEndsTheFlowIdleInTrayWithoutTheSignedInSteps()
    {
        var licenseManager = new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT);
        var coordinator = new SignInFlowCoordinator(licenseManager, new PelbenorPlanEngine(), new WindowBehaviorService(),
            new NoKeys(), new WordSetService(), () => false, new StrongReferenceMessenger());
        var host = new Host(licenseManager);
        var state = new SignInFlowState();

        await coordinator.RunAsync(host, state);

        Assert.False(host.Activated);
        Assert.Equal(LicenseDetectStateEnum.NoAnyLicense, host.State);
        Assert.Equal(1, host.Logins);
        Assert.True(state.IsIdleInTray);
        Assert.Equal(0, host.Watchdog);
        Assert.Equal(0, host.Deferred);
        Assert.Equal(1, host.BusyHidden);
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
