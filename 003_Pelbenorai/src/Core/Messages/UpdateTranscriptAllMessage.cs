/*
 * Messenger message carrying a transcript for a full transcript update.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Messages;

public class UpdateTranscriptAllMessage(Transcript value) : ValueChangedMessage<Transcript>(value);
