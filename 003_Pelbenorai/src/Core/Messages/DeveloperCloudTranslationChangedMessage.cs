using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new DeveloperCloudTranslationChangedMessage("value"));
//   接收：WeakReferenceMessenger.Default.Register<DeveloperCloudTranslationChangedMessage>(this, (r, m) => { var value = m.Value; ... });
internal class DeveloperCloudTranslationChangedMessage(string value) : ValueChangedMessage<string>(value);
