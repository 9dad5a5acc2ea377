namespace Pelbenor.ai.Core.Data;

/// <summary>
/// Fixed-size ring buffer guarded by one lock. Invariant: 0 &lt;= available &lt;= capacity, and
/// readPos + available equals writePos modulo capacity. It never grows; writes that don't fit are
/// rejected.
/// </summary>
public class FifoByteBuffer
{
    private byte[] buffer;
    private int capacity;
    private int readPos;
    private int writePos;
    private int available;

    private readonly System.Threading.Lock locker = new();

    public FifoByteBuffer(int capacity)
    {
        if (capacity <= 0)
            throw new ArgumentException("Capacity must be positive", nameof(capacity));

        this.capacity = capacity;
        this.buffer = new byte[capacity];
    }

    public int Capacity => capacity;

    public int AvailableBytes
    {
        get
        {
            using var lockObj = locker.EnterScope();
            return available;
        }
    }

    /// <summary>
    /// Write data to the buffer.
    /// </summary>
    /// <param name="data">The data to write</param>
    /// <param name="offset">The offset in the data array to start writing from</param>
    /// <param name="length">The number of bytes to write</param>
    /// <returns>True if all bytes were written, false if buffer is full</returns>
    public bool Write(byte[] data, int offset, int length)
    {
        // The lock is taken before argument checks, so bad arguments throw while the lock is held;
        // the scope releases it on the way out.
        using var lockObj = locker.EnterScope();

        if (data == null)
            throw new ArgumentNullException(nameof(data));
        if (offset < 0 || length < 0 || offset + length > data.Length)
            throw new ArgumentException("Invalid offset or length");

        // A write is all or nothing: a partial fit writes no bytes and returns false.
        if (length > (capacity - available))
            return false; // Not enough space

        // Write data to buffer
        int firstPart = Math.Min(length, capacity - writePos);
        Array.Copy(data, offset, buffer, writePos, firstPart);

        int secondPart = length - firstPart;
        if (secondPart > 0)
        {
            Array.Copy(data, offset + firstPart, buffer, 0, secondPart);
        }

        // When the buffer fills exactly, writePos wraps onto readPos; available, not the
        // positions, tells full from empty.
        writePos = (writePos + length) % capacity;
        available += length;
        return true;
    }

    /// <summary>
    /// Read all the available data from the buffer.
    /// </summary>
    /// <param name="destination">The array to write the data into.</param>
    /// <param name="offset"></param>
    /// <returns>True if successful, false if not enough data</returns>
    public bool ReadAll(byte[] destination, int offset)
    {
        using var lockObj = locker.EnterScope();
        // This works only because Lock is re-entrant on the same thread. The read is sized from
        // available under the same lock, so it can't race a concurrent write. An empty buffer
        // returns false.
        return Read(available, destination, offset);
    }

    /// <summary>
    /// Read data from the buffer.
    /// </summary>
    /// <param name="length">The number of bytes to read</param>
    /// <param name="destination">The array to write the data into.</param>
    /// <param name="offset"></param>
    /// <returns>True if successful, false if not enough data</returns>
    public bool Read(int length, byte[] destination, int offset)
    {
        using var lockObj = locker.EnterScope();
        
        if (destination == null)
            throw new ArgumentNullException(nameof(destination));
        if (offset < 0 || length < 0 || offset + length > destination.Length)
            throw new ArgumentException("Invalid offset or length");

        // A zero-length read returns false, the same result as not enough data.
        if (length <= 0)
            return false;

        if (length > available)
            return false; // Not enough data

        // Read data from buffer
        int firstPart = Math.Min(length, capacity - readPos);
        Array.Copy(buffer, readPos, destination, offset, firstPart);

        int secondPart = length - firstPart;
        if (secondPart > 0)
        {
            Array.Copy(buffer, 0, destination, offset + firstPart, secondPart);
        }

        readPos = (readPos + length) % capacity;
        available -= length;
        return true;
    }
}
