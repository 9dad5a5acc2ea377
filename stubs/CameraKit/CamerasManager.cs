// Stand-in for the CameraKit SDK (a camera vendor's device SDK that can't be had here). There is no
// camera driver here: monitoring finds no camera, so no DeviceAttached notification is ever posted.
namespace CameraKit.Core;

public enum IcCameraType { Unknown, ICCamera4 }

public class IcCamera
{
    public IcCameraType CamType { get; init; }

    /// <summary>Asks the camera to flash its LED; without a camera driver there is nothing to drive.</summary>
    public void SetInterLedFlash(bool isFlash) { }
}

public sealed class CamerasManager
{
    public static CamerasManager SharedManager { get; } = new();

    public bool IsMonitoring { get; private set; }

    public void StartMonitor(int interval, bool notifyAttached, bool notifyDetached) => IsMonitoring = true;

    public void StopMonitor() => IsMonitoring = false;
}
