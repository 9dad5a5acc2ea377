/*
 * Carries a device change notification; Device, State, Flow and Role are null whenever the raiser
 * omits them.
 */
using NAudio.CoreAudioApi;
using System;

namespace Pelbenor.ai.Core.Audio
{
    public class AudioDeviceChangedEventArgs : EventArgs
    {
        public IAudioDevice Device { get; }
        public string DeviceId { get; }
        public DeviceState? State { get; }
        public DataFlow? Flow { get; }
        public Role? Role { get; }

        public AudioDeviceChangedEventArgs(IAudioDevice device, string deviceId, DeviceState? state = null, DataFlow? flow = null, Role? role = null)
        {
            Device = device;
            DeviceId = deviceId;
            State = state;
            Flow = flow;
            Role = role;
        }

        /// <summary>
        /// With no Device this yields "[Unknown] " plus the id, and an empty id gives just
        /// "[Unknown] ".
        /// </summary>
        public string DisplayName => Device?.Name ?? $"[Unknown] {DeviceId}";
    }
}
