/*
 * Messenger message carrying a transcriber configuration as its value, for listeners of
 * configuration updates.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Messages;

public class UpdateTranscriberConfigMessage : ValueChangedMessage<TranscriberConfig>
{
  public UpdateTranscriberConfigMessage(TranscriberConfig config) : base(config) { }
}
