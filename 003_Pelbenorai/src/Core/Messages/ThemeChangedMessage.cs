/*
 * Messenger message carrying the new element theme as its value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.UI.Xaml;

namespace Pelbenor.ai.Core.Messages;

public class ThemeChangedMessage : ValueChangedMessage<ElementTheme>
{
  public ThemeChangedMessage(ElementTheme theme) : base(theme) { }
}
