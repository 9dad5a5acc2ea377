/*
 * Watches for a HID device that matches one vendor ID and either of two product IDs, keeps a
 * listening HidDeviceWrapper for it, and turns its input reports into debounced button callbacks.
 * StartMonitor runs a polling loop that passes the first match, or null, to InitVocalTranscriber,
 * which reuses, replaces or drops the wrapper. The VocalTranscriber setter raises
 * OnVocalTranscriberChanged when the device path changes. StopMonitor and Dispose cancel the loop
 * and release the wrapper.
 */
using CameraKit.Hid;
using HidSharp;

namespace Pelbenor.ai.Core.CameraKits;

public class VocalTranscriberHidHelper : IDisposable
{
    // To detect redundant calls
    private bool isDisposed;

    private CancellationTokenSource? monitorCts;

    private const int VocalTranscriberVid = 6008;

    public const int Vocal8Pid = 49158;
    public const int Vocal4Pid = 49169;

    private HidDeviceWrapper? vocalTranscriber;

    public bool IsVocalTranscriberConnected => VocalTranscriber != null;

    /// <summary>
    /// Gives 0 when no device is connected.
    /// </summary>
    public int CurrentVocalPid => VocalTranscriber?.Device?.ProductID ?? 0;

    public Action? OnVocalTranscriberChanged { get; set; }
    public Action<Exception>? OnVocalTranscriberError { get; set; }

    public Action? OnVocalTranscriberButton { get; set; }

    /// <summary>
    /// Cancels any earlier loop first, so only the newest loop owns monitorCts. Each pass sleeps
    /// 100 ms at the end, plus another 100 ms while less than 500 ms have passed since the last
    /// check. After a check at 0 ms, the next one therefore runs at about 600 ms. An exception from
    /// the scan adds a further one-second wait.
    /// </summary>
    public void StartMonitor()
    {
        if (monitorCts != null)
        {
            monitorCts.Cancel();
            monitorCts.Dispose();
            monitorCts = null;
        }

        this.monitorCts = new();
        var token = this.monitorCts.Token;

        Task.Run(() =>
        {
            DateTime lastCheckTime = DateTime.Now;
            do
            {
                try
                {
                    if (DateTime.Now.Subtract(lastCheckTime).TotalMilliseconds < 500)
                        Thread.Sleep(100);
                    else
                    {
                        // 每 500 毫秒檢查一次 VocalTranscriber 是否還存在
                        var device = DeviceList.Local.GetHidDevices()
                            ?.Where(d => d.VendorID == VocalTranscriberVid &&
                                         (d.ProductID == Vocal4Pid || d.ProductID == Vocal8Pid))
                            .FirstOrDefault();
                        InitVocalTranscriber(device);
                        lastCheckTime = DateTime.Now;
                    }
                }
                catch (Exception)
                {
                    // 通常是 HidSharp 的 DeviceList.Local.GetHidDevices() 出現異常，這時候應該等待約 1000 毫秒再重試
                    Thread.Sleep(1000);
                }

                Thread.Sleep(100);
            } while (!token.IsCancellationRequested);
        });
    }

    public void StopMonitor()
    {
        this.monitorCts?.Cancel();
        this.monitorCts?.Dispose();
        this.monitorCts = null;

        this.VocalTranscriber?.StopListen();
        this.VocalTranscriber?.Dispose();
        this.VocalTranscriber = null;
    }

    private HidDeviceWrapper? VocalTranscriber
    {
        get => vocalTranscriber;
        set
        {
            // Compares by device path, so a new wrapper for the same path raises no change event.
            // Going from null to null is also silent.
            if (vocalTranscriber?.Device.DevicePath == value?.Device.DevicePath)
                return;
            vocalTranscriber = value;
            OnVocalTranscriberChanged?.Invoke();
        }
    }

    /// <summary>
    /// Keeps the current wrapper only if it is for the same path and still listening. A wrapper
    /// that stopped listening is therefore rebuilt on the next check.
    /// </summary>
    private void InitVocalTranscriber(HidDevice? device)
    {
        // 是否還存在
        if (VocalTranscriber != null)
        {
            // 是否還有必要更換？
            if (VocalTranscriber.Device.DevicePath == (device?.DevicePath) &&
                VocalTranscriber.IsListening)
                return;

            VocalTranscriber.StopListen();
            VocalTranscriber.Dispose();
            VocalTranscriber = null;
        }

        if (device == null)
        {
            VocalTranscriber = null;
            return;
        }

        VocalTranscriber = new HidDeviceWrapper(device);
        VocalTranscriber.OnListenError += (ex) => { OnVocalTranscriberError?.Invoke(ex); };

        VocalTranscriber.OnInputReportReceived += (data, len) =>
        {
            if (data == null || data.Length < len || data.Length == 0)
                throw new InvalidOperationException("不合理，肯定程式寫錯了");

            var now = DateTime.Now;
            // Any report outside the one-second window restarts the window, whether or not it is a
            // button press. With reports at 0, 400 and 1200 ms, the 400 ms one is dropped and the
            // 1200 ms one passes.
            if ((now.Subtract(LastCallOnVocalButtonTime)).TotalMilliseconds < 1000)
                return;
            else
                LastCallOnVocalButtonTime = now;

            // 處理按鈕事件，資料格式視硬體而定
            if (data[0] == 1)
            {
                OnVocalTranscriberButton?.Invoke();
            }
        };
        VocalTranscriber.StartListen();
    }

    public void Dispose()
    {
        if (isDisposed)
            return;
        isDisposed = true;
        this.StopMonitor(); // ✅ 取消 Monitor 的 Task
    }

    private DateTime LastCallOnVocalButtonTime = DateTime.MinValue;
}
