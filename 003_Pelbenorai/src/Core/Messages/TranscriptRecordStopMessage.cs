/*
 * Messenger message carrying a string value when transcript recording stops.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

public class TranscriptRecordStopMessage(string value) : ValueChangedMessage<string>(value);
