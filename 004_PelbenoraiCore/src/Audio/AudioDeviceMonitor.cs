/*
 * Keeps one process-wide, lock-guarded list of active capture and render endpoints and their
 * console-role defaults, and rebuilds it on a thread-pool task when an endpoint's state changes.
 * The singleton registers for endpoint notifications on first access, but the lists stay empty
 * until UpdateDeviceList first runs. Readers receive copies, and DeviceListChanged fires after
 * each rebuild on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace Pelbenor.ai.Core.Audio
{
    public class AudioDeviceMonitor : IDisposable, IMMNotificationClient
    {
        /// <summary>
        /// One enumerator serves both enumeration and notification registration; Dispose
        /// unregisters and releases it.
        /// </summary>
        private readonly MMDeviceEnumerator _enumerator = new MMDeviceEnumerator();
        private readonly object _lock = new object();

        /// <summary>
        /// Cleared and refilled only under _lock during a rebuild; callers only ever see copies.
        /// </summary>
        private readonly List<IAudioDevice> _microphones = new List<IAudioDevice>();
        private readonly List<IAudioDevice> _speakers = new List<IAudioDevice>();

        /// <summary>
        /// Lazy construction creates the single instance once, even when several threads first
        /// touch Instance together.
        /// </summary>
        private static readonly Lazy<AudioDeviceMonitor> _instance = new Lazy<AudioDeviceMonitor>(() => new AudioDeviceMonitor());
        public static AudioDeviceMonitor Instance => _instance.Value;

        private AudioDeviceMonitor()
        {
            // After this call the system can invoke the notification methods below on its own
            // threads.
            _enumerator.RegisterEndpointNotificationCallback(this);
        }

        public List<IAudioDevice> Microphones
        {
            // The copy is taken under the lock, so callers can enumerate it while a rebuild clears
            // and refills the real list.
            get { lock (_lock) return _microphones.ToList(); }
        }

        public List<IAudioDevice> Speakers
        {
            get { lock (_lock) return _speakers.ToList(); }
        }

        /// <summary>
        /// Assigned inside the rebuild but read without the lock; null when no default endpoint
        /// could be fetched.
        /// </summary>
        public IAudioDevice DefaultMicrophone { get; private set; }
        public IAudioDevice DefaultSpeaker { get; private set; }

        public event EventHandler<AudioDeviceChangedEventArgs> DeviceListChanged;

        public void UpdateDeviceList()
        {
            // Returns before the rebuild runs, so callers cannot await it and should react to
            // DeviceListChanged instead.
            _ = Task.Run(() =>
            {
                lock (_lock)
                {
                    _microphones.Clear();
                    _speakers.Clear();

                    // Populate microphones
                    var captureDevices = _enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                    foreach (var device in captureDevices)
                    {
                        var audioDevice = new AudioDevice(device);
                        _microphones.Add(audioDevice);
                    }

                    // Set default microphone
                    try
                    {
                        // GetDefaultAudioEndpoint throws when no default exists, which the catch
                        // turns into null.
                        var defaultMic = _enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Console);
                        DefaultMicrophone = new AudioDevice(defaultMic);
                    }
                    catch
                    {
                        DefaultMicrophone = null;
                    }

                    // Populate speakers
                    var renderDevices = _enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);
                    foreach (var device in renderDevices)
                    {
                        var audioDevice = new AudioDevice(device);
                        _speakers.Add(audioDevice);
                    }

                    // Set default speaker
                    try
                    {
                        var defaultRender = _enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console);
                        DefaultSpeaker = new AudioDevice(defaultRender);
                    }
                    catch
                    {
                        DefaultSpeaker = null;
                    }
                }

                // Raised after the lock is released, so handlers can read the lists without
                // blocking on it; the args name no single device.
                DeviceListChanged?.Invoke(this, new AudioDeviceChangedEventArgs(device: null, deviceId: string.Empty));
            });
        }

        // IDisposable
        public void Dispose()
        {
            try
            {
                // Any failure while unregistering or disposing is swallowed.
                _enumerator.UnregisterEndpointNotificationCallback(this);
                _enumerator.Dispose();
            }
            catch
            {
            }
        }

        // IMMNotificationClient interface implementation
        public void OnDeviceAdded(string deviceId) { }
        public void OnDeviceRemoved(string deviceId) { }
        public void OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
           // A state change is the only notification that triggers a rebuild; added, removed and
           // default-change callbacks do nothing.
           UpdateDeviceList();
        }
        public void OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId) { }
        public void OnPropertyValueChanged(string deviceId, PropertyKey key) { }
    }

    
}
