/*
 * Messenger message carrying a transcript for a transcript detail data update.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Messages;

public class UpdateTranscriptDetailDataMessage(Transcript value) : ValueChangedMessage<Transcript>(value);
