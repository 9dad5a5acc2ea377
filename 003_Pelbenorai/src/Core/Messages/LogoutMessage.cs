/*
 * Messenger payload carrying a single boolean value sent with a logout.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

public class LogoutMessage(bool value) : ValueChangedMessage<bool>(value)
{
}
