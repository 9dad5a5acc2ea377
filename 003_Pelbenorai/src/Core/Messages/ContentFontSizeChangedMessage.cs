/*
 * Messenger payload carrying a new content font size as a double value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

public class ContentFontSizeChangedMessage(double fontSize) : ValueChangedMessage<double>(fontSize)
{
}
