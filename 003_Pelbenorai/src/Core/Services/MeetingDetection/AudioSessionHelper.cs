using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace Pelbenor.ai.Core.Services.MeetingDetection;

/// <summary>
/// Reads the Windows audio sessions of the playback devices.
/// </summary>
public static class AudioSessionHelper
{
    /// <summary>Ids of the processes with an active audio session on any active playback device.</summary>
    public static HashSet<int> GetActiveAudioProcessIds()
    {
        var pids = new HashSet<int>();
        using var enumerator = new MMDeviceEnumerator();
        foreach (var device in enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active))
        {
            using (device)
            {
                var sessions = device.AudioSessionManager.Sessions;
                for (var index = 0; index < sessions.Count; index++)
                {
                    using var session = sessions[index];
                    if (session.State == AudioSessionState.AudioSessionStateActive && session.GetProcessID != 0)
                    {
                        pids.Add((int)session.GetProcessID);
                    }
                }
            }
        }
        return pids;
    }
}
