using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new GoogleWebkitSocialLoginCallbackResultMessage("result"));  // partner is "Google"
//   接收：WeakReferenceMessenger.Default.Register<GoogleWebkitSocialLoginCallbackResultMessage>(this, (r, m) => { var message = m.Value; ... });
internal class GoogleWebkitSocialLoginCallbackResultMessage(string value) : ValueChangedMessage<string>(value);
