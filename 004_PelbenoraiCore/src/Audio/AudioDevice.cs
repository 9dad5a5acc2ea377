/*
 * Copies an NAudio MMDevice's ID, friendly name, data flow and state when constructed, so later
 * endpoint changes do not update this object.
 */
using NAudio.CoreAudioApi;

namespace Pelbenor.ai.Core.Audio
{
    public class AudioDevice : IAudioDevice
    {
        public string Id { get; }
        public string Name { get; }
        public DataFlow Flow { get; }
        public DeviceState State { get; }
        public bool IsDefault { get; }

        public AudioDevice(MMDevice device, bool isDefault = false)
        {
            Id = device.ID;
            Name = device.FriendlyName;
            Flow = device.DataFlow;
            State = device.State;
            IsDefault = isDefault;
        }
    }
}
