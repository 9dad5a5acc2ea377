using System.Buffers;

namespace Pelbenor.ai.Core.Data;

/// <summary>
/// Collects written bytes in a FIFO and hands them to OnBuffer in batches on one dedicated
/// background thread, so OnBuffer never runs on the writer's thread.
/// </summary>
public class PumpingBuffer : IDisposable
{
    /// <summary>
    /// Write into queue buffer.
    /// </summary>
    /// <param name="data">The array to write the data into.</param>
    /// <param name="count"></param>
    public Action<byte[], int>? OnBuffer { get; set; }
    private readonly FifoByteBuffer fifoBuffer;
    private readonly CancellationTokenSource cts = new();
    private readonly AutoResetEvent pumpResetEvent;
    private readonly int minSliceSize;
    internal Thread PumpingThread { get; }

    /// <summary>
    /// 雙執行緒的哲學設計
    /// 到底是要一個 pool 監聽一個執行緒？
    /// Let's think about the concept of multithreading with a issue about: 當遇到 shared resource 時，總是會出現 Concurrency 情境，可以參考兩個 thread 去 access 同一個 queue
    /// 
    /// 在硬體配置充足的情況下，你會設計一個什麼樣的邏輯？
    /// 他又會遇到什麼困難？
    /// 
    /// 一個監聽一個執行緒，不會出現 queue deque 順位問題嗎？
    /// </summary>
    /// <param name="capability">Capability。決定多大才需要送出。</param>
    /// <param name="minSliceSize"></param>
    public PumpingBuffer(int capability, int minSliceSize = 0)
    {
        this.fifoBuffer = new FifoByteBuffer(capability);
        // Negative sizes are treated as 0, so any non-empty content is pumped.
        this.minSliceSize = minSliceSize <= 0 ? 0 : minSliceSize;
        this.pumpResetEvent = new AutoResetEvent(false);
        
        PumpingThread = new Thread(PumpingThreadBody)
        {
            IsBackground = true,
            Priority = ThreadPriority.AboveNormal,
        };
        PumpingThread.Start();
    }
    
    private void PumpingThreadBody()
    {
        while (!cts.IsCancellationRequested)
        {
            // AutoResetEvent merges several Sets into one wake, so one pass drains everything
            // buffered so far rather than one pass per write.
            pumpResetEvent.WaitOne();
            if (cts.IsCancellationRequested)
                break;
        
            // Try to get more data if available
            int currentAvailable = fifoBuffer.AvailableBytes;
            // Data at or below minSliceSize stays in the FIFO until a later write signals again;
            // with no further writes it is never delivered.
            if (currentAvailable <= minSliceSize)
                continue;
        
            // The rented array may be longer than requested; only the first currentAvailable bytes
            // are valid, and callbacks must not keep the array after returning.
            var buffer = ArrayPool<byte>.Shared.Rent(currentAvailable);
            fifoBuffer.Read(currentAvailable, buffer, 0);
            try
            {
                // Exceptions from OnBuffer are swallowed so one failing callback can't end the
                // pump thread.
                OnBuffer?.Invoke(buffer, currentAvailable);
            }
            catch (Exception)
            {
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(buffer, clearArray: false);
            }
        }
    }

    public bool Write(byte[] data, int offset, int length)
    {
        if(cts.IsCancellationRequested)
            return false;
        if (!fifoBuffer.Write(data, offset, length))
            return false;
        
        pumpResetEvent.Set();
        return true;
    }

    public void Dispose()
    {
        this.OnBuffer = null;
        this.cts.Cancel();
        // Wakes the thread blocked in WaitOne so it sees the cancellation and exits.
        this.pumpResetEvent.Set();
        if (!this.PumpingThread.Join(TimeSpan.FromMilliseconds(1000)))
            throw new Exception("pumpingThread 超時的釋放必有問題，需要確認");
        this.pumpResetEvent.Dispose();
        this.cts.Dispose();
    }
}
