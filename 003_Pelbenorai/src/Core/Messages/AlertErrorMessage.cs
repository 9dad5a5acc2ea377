using System;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => ("title", "message")));
//   接收：WeakReferenceMessenger.Default.Register<AlertErrorMessage>(this, (r, m) => { var (title, message) = m.Value(); ... });
internal class AlertErrorMessage(Func<(string title, string message)> contentProvider) : ValueChangedMessage<Func<(string title, string message)>>(contentProvider)
{
	/// <summary>
	/// Wraps a fixed pair in a lambda so receivers use the same m.Value() call in both cases.
	/// </summary>
	public AlertErrorMessage((string title, string message) value) : this(() => value) { }
}
