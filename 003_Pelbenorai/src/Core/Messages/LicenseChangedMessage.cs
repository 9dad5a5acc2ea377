/*
 * Messenger payload carrying a single boolean value announcing a license change.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

internal class LicenseChangedMessage(bool value) : ValueChangedMessage<bool>(value);
