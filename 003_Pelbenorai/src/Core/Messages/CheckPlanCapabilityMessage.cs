using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new CheckPlanCapabilityMessage("capability"));
//   接收：WeakReferenceMessenger.Default.Register<CheckPlanCapabilityMessage>(this, (r, m) => { var capability = m.Value; ... });
internal class CheckPlanCapabilityMessage(string value) : ValueChangedMessage<string>(value);
