using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new GlobalToastMessage((title, message)));
//   接收：WeakReferenceMessenger.Default.Register<GlobalToastMessage>(this, (r, m) => { var (title, message) = m.Value; ... });
internal class GlobalToastMessage((string title, string message) value) : ValueChangedMessage<(string title, string message)>(value);
