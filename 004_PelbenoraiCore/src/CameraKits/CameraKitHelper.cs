/*
 * Tracks one attached camera of type ICCamera4 through shared NotificationCenter events, and
 * relays its snapshot button presses and LED flashing. The constructor subscribes to attach,
 * detach and button notifications and starts the camera manager's monitor. UpdateDevice fills or
 * clears the PelbenorCam slot, which raises OnPelbenorCamChanged, and NotifyDeviceButtonClick
 * forwards presses only from the camera in that slot. LED flashing runs on a background loop whose
 * on/off state is carried entirely by ledFlashCts. Dispose stops the monitor and removes the same
 * four observers the constructor added.
 */
using CameraKit.Core;
using CameraKit.Core.ToolKit;
using System.Collections;

namespace Pelbenor.ai.Core.CameraKits;

public class CameraKitHelper : IDisposable
{
    // To detect redundant calls
    private bool isDisposed;

    private IcCamera? pelbenorCam;
    /// <summary>
    /// The setter raises OnPelbenorCamChanged only when the reference actually changes, so repeated
    /// attach notifications for the same camera stay silent.
    /// </summary>
    private IcCamera? PelbenorCam
    {
        get => pelbenorCam;
        set
        {
            if (pelbenorCam == value)
                return;
            pelbenorCam = value;
            OnPelbenorCamChanged?.Invoke();
        }
    }

    private static void NotifyLogger(string notificationName, object? sender, object? userInfo)
    {
    }

    /// <summary>
    /// Runs once per type, so the logger observer is registered a single time however many helpers
    /// are created.
    /// </summary>
    static CameraKitHelper()
    {
        NotificationCenter.SharedCenter.RegisterObserver("Logger", NotifyLogger);
    }

    public CameraKitHelper()
    {
        DealNotifyEventOfCameraManager(true);
        DealNotifyEventOfDeviceButtonClick(true);
        CamerasManager.SharedManager.StartMonitor(0, true, false);

        // The token source starts cancelled, which SetPelbenorLedFlash reads as the LED not
        // flashing.
        this.ledFlashCts = new();
        this.ledFlashCts.Cancel();
    }

    public bool IsPelbenorCamConnected => PelbenorCam != null;
    public Action? OnPelbenorCamChanged { get; set; }
    public Action? OnPelbenorSnapshotClick { get; set; }
    public Action? OnPelbenorSnapshotHold { get; set; }

    // LED Flash
    private CancellationTokenSource ledFlashCts;

    /// <summary>
    /// Uses ledFlashCts as the state flag, where a cancelled source means idle. A request that
    /// matches the current state returns early, so calling with true twice starts only one loop.
    /// True from idle makes a fresh source and starts the loop, and false while flashing cancels
    /// it. Does nothing while no camera is held.
    /// </summary>
    public void SetPelbenorLedFlash(bool isFlash)
    {
        if (PelbenorCam == null)
            return;

        // 嘗試取消自己本來就是這種狀態（體驗過程）
        if (isFlash && !ledFlashCts.IsCancellationRequested)
            return;
        if (!isFlash && ledFlashCts.IsCancellationRequested)
            return;
        if (isFlash)
        {
            this.ledFlashCts = new();
            FlashLedMonitor(this.ledFlashCts.Token);
        }
        else
            this.ledFlashCts.Cancel();
    }

    private void DealNotifyEventOfCameraManager(bool isReg)
    {
        if (isReg)
        {
            NotificationCenter.SharedCenter.RegisterObserver("DeviceAttached", UpdateDevice);
            NotificationCenter.SharedCenter.RegisterObserver("DeviceDetached", UpdateDevice);
        }
        else
        {
            NotificationCenter.SharedCenter.UnRegisterObserver("DeviceAttached", UpdateDevice);
            NotificationCenter.SharedCenter.UnRegisterObserver("DeviceDetached", UpdateDevice);
        }
    }

    private void DealNotifyEventOfDeviceButtonClick(bool isReg)
    {
        if (isReg)
        {
            NotificationCenter.SharedCenter.RegisterObserver("DeviceSnapshotClick", NotifyDeviceButtonClick);
            NotificationCenter.SharedCenter.RegisterObserver("DeviceSnapshotHold", NotifyDeviceButtonClick);
        }
        else
        {
            NotificationCenter.SharedCenter.UnRegisterObserver("DeviceSnapshotClick", NotifyDeviceButtonClick);
            NotificationCenter.SharedCenter.UnRegisterObserver("DeviceSnapshotHold", NotifyDeviceButtonClick);
        }
    }

    private void UpdateDevice(string notificationName, object? sender, object? userInfo)
    {
        if (userInfo is not IcCamera camera)
            return;
        // Ignores other camera types. A detach of any camera of this type clears the slot without
        // comparing it to the held one.
        if (camera.CamType != IcCameraType.ICCamera4)
            return;

        switch (notificationName)
        {
            case "DeviceAttached":
                PelbenorCam = camera;
                break;

            case "DeviceDetached":
                PelbenorCam = null;
                break;
        }
    }

    private void NotifyDeviceButtonClick(string notificationName, object? sender, object? userInfo)
    {
        if (userInfo is not Hashtable hashInfo)
            return;
        // Presses from any camera other than the held one are dropped. When no camera is held, an
        // entry that is missing or is not a camera also gives null and therefore matches.
        if (hashInfo["Camera"] as IcCamera != PelbenorCam)
            return;

        switch (notificationName)
        {
            case "DeviceSnapshotClick":
                OnPelbenorSnapshotClick?.Invoke();
                break;

            case "DeviceSnapshotHold":
                OnPelbenorSnapshotHold?.Invoke();
                break;
        }
    }

    public void Dispose()
    {
        if (isDisposed)
            return;
        isDisposed = true;

        // 結束監聽
        CamerasManager.SharedManager.StopMonitor();
        DealNotifyEventOfCameraManager(false);
        DealNotifyEventOfDeviceButtonClick(false);
        ledFlashCts.Cancel();
        ledFlashCts.Dispose();
    }

    /// <summary>
    /// The loop sends SetInterLedFlash(true) about once per second until the token is cancelled.
    /// Errors from the camera are swallowed, so one failed call does not end the flashing.
    /// Cancelling during the delay ends the task through the delay's cancellation exception.
    /// </summary>
    private Task FlashLedMonitor(CancellationToken token)
    {
        if (PelbenorCam == null)
            return Task.CompletedTask;
        else
            return Task.Run(async () =>
            {
                // 這個 task 理論上的設計不喜歡 call back 多次的感覺
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        this.PelbenorCam?.SetInterLedFlash(true);
                    }
                    catch (Exception)
                    {
                    }

                    await Task.Delay(1000, token);
                }
            }, token);
    }
}
