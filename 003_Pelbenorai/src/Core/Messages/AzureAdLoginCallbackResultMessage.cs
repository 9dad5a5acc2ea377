using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new AzureAdLoginCallbackResultMessage("result"));
//   接收：WeakReferenceMessenger.Default.Register<AzureAdLoginCallbackResultMessage>(this, (r, m) => { var message = m.Value; ... });
internal class AzureAdLoginCallbackResultMessage(string value) : ValueChangedMessage<string>(value);
