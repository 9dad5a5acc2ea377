using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new LoggedInUserChangeMessage("email"));    // null if logout
//   接收：WeakReferenceMessenger.Default.Register<LoggedInUserChangeMessage>(this, (r, m) => { var email = m.Value; ... });
internal class LoggedInUserChangeMessage(string? value = null) : ValueChangedMessage<string?>(value);
