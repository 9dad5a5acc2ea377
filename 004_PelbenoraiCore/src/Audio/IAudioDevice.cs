using NAudio.CoreAudioApi;
namespace Pelbenor.ai.Core.Audio;

//
// 摘要:
//     通用的音訊裝置設定 (可能是輸入或輸出)
public interface IAudioDevice
{
    //
    // 摘要:
    //     Internal device ID
    string Id { get; }

    //
    // 摘要:
    //     Display name for people/humans
    string Name { get; }

    //
    // 摘要:
    //     Flow direction (input/output) for this device
    DataFlow Flow { get; }

    //
    // 摘要:
    //     Gets the device state
    DeviceState State { get; }

    //
    // 摘要:
    //     Is this a default audio device?
    bool IsDefault { get; }
}
