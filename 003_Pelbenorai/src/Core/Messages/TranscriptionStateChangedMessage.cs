/*
 * Messenger message carrying whether transcription is currently running.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

internal class TranscriptionStateChangedMessage(bool isTranscribing) : ValueChangedMessage<bool>(isTranscribing);
