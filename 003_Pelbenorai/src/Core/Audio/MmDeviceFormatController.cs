using NAudio.CoreAudioApi;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Reads the shared-mode format of a Windows audio endpoint.
/// </summary>
public static class MmDeviceFormatController
{
    /// <summary>The channel count of the device's shared-mode mix format; 0 when it can't be read.</summary>
    public static int GetSharedChannelCount(string deviceId)
    {
        try {
            using var enumerator = new MMDeviceEnumerator();
            using var device = enumerator.GetDevice(deviceId);
            return device.AudioClient.MixFormat?.Channels ?? 0;
        } catch (Exception) {
            return 0;
        }
    }
}
