using CommunityToolkit.Mvvm.Messaging.Messages;
using com.dormetro.windows.license.structs;

namespace Pelbenor.ai.Core.Messages;

// 使用 CommunityToolkit.Mvvm 的 ValueChangedMessage
// 使用方式：
//   發送：WeakReferenceMessenger.Default.Send(new RecordingRestrictionInfoChangedMessage(restrictionInfo));
//   接收：WeakReferenceMessenger.Default.Register<RecordingRestrictionInfoChangedMessage>(this, (r, m) => { var info = m.Value; ... });
internal class RecordingRestrictionInfoChangedMessage(RecordingRestrictionInfo info) : ValueChangedMessage<RecordingRestrictionInfo>(info);
