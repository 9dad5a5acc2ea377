/*
 * Messenger message carrying an updated transcript as its value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Messages;

public class UpdateTranscriptMessage : ValueChangedMessage<Transcript>
{
  public UpdateTranscriptMessage(Transcript transcript) : base(transcript) { }
}
