/*
 * Messenger message carrying a transcript for updating the history record sort.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Messages;

public class UpdateHistoryRecordSortMessage(Transcript value) : ValueChangedMessage<Transcript>(value);
