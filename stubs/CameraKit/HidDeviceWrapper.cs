// Stand-in for the CameraKit SDK's HID helper (a camera vendor's device SDK that can't be had here),
// written over HidSharp: opens the device and reads its input reports on a background task.
using HidSharp;

namespace CameraKit.Hid;

public sealed class HidDeviceWrapper : IDisposable
{
    private HidStream? stream;
    private CancellationTokenSource? listenCts;

    public HidDeviceWrapper(HidDevice device) => Device = device;

    public HidDevice Device { get; }

    public bool IsListening => listenCts is { IsCancellationRequested: false };

    public event Action<byte[], int>? OnInputReportReceived;
    public event Action<Exception>? OnListenError;

    public void StartListen()
    {
        if (IsListening)
        {
            return;
        }
        var cts = listenCts = new CancellationTokenSource();
        Task.Run(() =>
        {
            try
            {
                stream = Device.Open();
                stream.ReadTimeout = Timeout.Infinite;
                var buffer = new byte[Device.GetMaxInputReportLength()];
                while (!cts.IsCancellationRequested)
                {
                    var length = stream.Read(buffer, 0, buffer.Length);
                    if (length > 0)
                    {
                        OnInputReportReceived?.Invoke(buffer[..length], length);
                    }
                }
            }
            catch (Exception e) when (!cts.IsCancellationRequested)
            {
                cts.Cancel();
                OnListenError?.Invoke(e);
            }
            catch (Exception)
            {
                // Stopping closes the stream, which ends the blocked read.
            }
        });
    }

    public void StopListen()
    {
        listenCts?.Cancel();
        stream?.Dispose();
        stream = null;
    }

    public void Dispose() => StopListen();
}
