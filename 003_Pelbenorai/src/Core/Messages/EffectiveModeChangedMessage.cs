/*
 * Messenger payload that carries a SpeakerDiarizationMode value to registered receivers.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Pelbenor.ai.Core.Enums;

namespace Pelbenor.ai.Core.Messages;

public class EffectiveModeChangedMessage(SpeakerDiarizationMode mode) : ValueChangedMessage<SpeakerDiarizationMode>(mode)
{
}
