using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

/// <summary>
/// Message that is sent when Developer Mode is changed in settings service
/// </summary>
#nullable enable
internal class DeveloperModeChangedMessage : ValueChangedMessage<bool>
{
    /// <summary>
    /// Carries the new Developer Mode flag as the message value.
    /// </summary>
    public DeveloperModeChangedMessage(bool value) : base(value)
    {
    }
}
