/*
 * Messenger message carrying the newly chosen UI language string.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

public class UiLanguageChangedMessage : ValueChangedMessage<string>
{
  public UiLanguageChangedMessage(string language) : base(language) { }
}
