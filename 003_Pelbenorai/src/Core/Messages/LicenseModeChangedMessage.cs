using CommunityToolkit.Mvvm.Messaging.Messages;
using com.dormetro.windows.license.enums;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new LicenseModeChangedMessage(mode));
//   接收：WeakReferenceMessenger.Default.Register<LicenseModeChangedMessage>(this, (r, m) => { var mode = m.Value; ... });
internal class LicenseModeChangedMessage(LicenseModeEnum value) : ValueChangedMessage<LicenseModeEnum>(value);
