using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new AppleWebkitSocialLoginCallbackResultMessage("result"));  // partner is "Apple"
//   接收：WeakReferenceMessenger.Default.Register<AppleWebkitSocialLoginCallbackResultMessage>(this, (r, m) => { var message = m.Value; ... });
internal class AppleWebkitSocialLoginCallbackResultMessage(string value) : ValueChangedMessage<string>(value);
