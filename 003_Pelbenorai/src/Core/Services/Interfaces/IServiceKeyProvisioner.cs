namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// Fetches the per-user Azure TTS key (Speech) and RTI API
/// key from the BFF after sign-in/startup confirms the signed-in AccountID, then
/// stashes it for EPluginLib. Always replaces — never restores from this account's
/// own secure storage (CO-001). Failures are non-fatal: TTS / AI actions keep
/// their own offline UI until the account has active Speech / RTI service state.
/// </summary>
public interface IServiceKeyProvisioner
{
    /// <summary>
    /// Replaces the stored keys each time; failure leaves TTS and AI actions offline rather than
    /// failing sign-in.
    /// </summary>
    Task ProvisionAsync();
}
