using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// Drives the sign-in decision tree (auto sign-in / chooser / login / switch loop).
/// Presentation is delegated to the host (<see cref="ISignInFlowHost"/>); this
/// service holds the workflow logic only and is UI-framework agnostic.
/// </summary>
public interface ISignInFlowCoordinator
{
    /// <summary>Runs one sign-in pass (first launch): auto attempt -> chooser -> login, looping on switch.</summary>
    Task RunAsync(ISignInFlowHost host, SignInFlowState state);

    /// <summary>
    /// Re-runs the login pass after an in-app sign-out (for example, the 401 banner):
    /// chooser restricted to fast switching, then login, looping on switch.
    /// <paramref name="needSignOut"/> is ignored when there are no other remembered
    /// accounts, because the current session cannot be kept as a sign-out candidate then.
    /// </summary>
    Task RunAgainAsync(ISignInFlowHost host, SignInFlowState state, bool needSignOut);
}
