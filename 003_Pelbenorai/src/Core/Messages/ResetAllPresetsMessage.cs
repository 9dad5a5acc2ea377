/*
 * Messenger message carrying a language string for resetting all presets.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

public class ResetAllPresetsMessage : ValueChangedMessage<string>
{
  public ResetAllPresetsMessage(string language) : base(language) { }
}
