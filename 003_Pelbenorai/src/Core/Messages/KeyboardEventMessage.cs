/*
 * Messenger payload that wraps a KeyEventArgs so receivers can inspect the key event.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.UI.Input;

namespace Pelbenor.ai.Core.Messages;

public class KeyboardEventMessage(KeyEventArgs key) : ValueChangedMessage<KeyEventArgs>(key)
{
}
