/*
 * Asks a device's audio client whether shared mode accepts a wave format, discarding any suggested
 * closest match.
 */
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Pelbenor.ai.Core.Audio
{
    public class MMDeviceExtensions
    {
        public static bool IsFormatSupported(MMDevice device, WaveFormat waveFormat)
        {
            return device.AudioClient.IsFormatSupported(AudioClientShareMode.Shared, waveFormat, out _);
        }
    }
}
