namespace Pelbenor.ai.Core.Collections;

/// <summary>
/// Keeps the most recent strings up to a fixed count; enqueuing beyond it drops the oldest.
/// </summary>
public class FixedSizeStringQueue
{
    private readonly Queue<string> mQueue = new();
    private readonly object mLock = new();

    public FixedSizeStringQueue(int maxSize)
    {
        MaxSize = maxSize;
    }

    public int MaxSize { get; }

    public void Enqueue(string item)
    {
        lock (mLock) {
            mQueue.Enqueue(item);
            while (mQueue.Count > MaxSize) {
                mQueue.Dequeue();
            }
        }
    }

    /// <summary>The strings held, index 0 being the oldest.</summary>
    public IReadOnlyList<string> GetSnapshot()
    {
        lock (mLock) {
            return mQueue.ToArray();
        }
    }
}
