/*
 * Lists the auto-start states, telling apart a user's disable from policy-set enabled or disabled.
 */
namespace Pelbenor.ai.Core.Services.Interfaces;

public enum AutoStartStatus
{
    Disabled,
    Enabled,
    DisabledByUser,
    DisabledByPolicy,
    EnabledByPolicy,
}
