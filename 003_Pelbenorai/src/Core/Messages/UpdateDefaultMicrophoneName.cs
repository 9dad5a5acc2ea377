/*
 * Messenger message carrying a default microphone name string.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

internal class UpdateDefaultMicrophoneName(string value) : ValueChangedMessage<string>(value);
