// Stand-in for the Microsoft.CognitiveServices.Speech SDK (a cloud speech service that can't be had
// here): audio inputs and outputs. Inputs are really read (push queue, pull callback, WAV file);
// device inputs and outputs have no device here.
namespace Microsoft.CognitiveServices.Speech.Audio;

public enum AudioStreamWaveFormat { PCM = 1, ALAW = 8, MULAW = 7 }

public class AudioStreamFormat : IDisposable
{
    private AudioStreamFormat(uint samplesPerSecond, byte bitsPerSample, byte channels, AudioStreamWaveFormat waveFormat) =>
        (SamplesPerSecond, BitsPerSample, Channels, WaveFormat) = (samplesPerSecond, bitsPerSample, channels, waveFormat);

    public uint SamplesPerSecond { get; }
    public byte BitsPerSample { get; }
    public byte Channels { get; }
    public AudioStreamWaveFormat WaveFormat { get; }

    public static AudioStreamFormat GetDefaultInputFormat() => new(16000, 16, 1, AudioStreamWaveFormat.PCM);
    public static AudioStreamFormat GetWaveFormatPCM(uint samplesPerSecond, byte bitsPerSample, byte channels) =>
        new(samplesPerSecond, bitsPerSample, channels, AudioStreamWaveFormat.PCM);
    public static AudioStreamFormat GetWaveFormat(uint samplesPerSecond, byte bitsPerSample, byte channels, AudioStreamWaveFormat waveFormat) =>
        new(samplesPerSecond, bitsPerSample, channels, waveFormat);

    public void Dispose() { }
}

public abstract class AudioInputStream : IDisposable
{
    internal AudioStreamFormat Format { get; init; } = AudioStreamFormat.GetDefaultInputFormat();

    /// <summary>Blocks until audio is there; 0 means the stream has ended (or the wait was cancelled).</summary>
    internal abstract int ReadAudio(byte[] buffer, CancellationToken token);

    public static PushAudioInputStream CreatePushStream() => new();
    public static PushAudioInputStream CreatePushStream(AudioStreamFormat format) => new(format);
    public static PullAudioInputStream CreatePullStream(PullAudioInputStreamCallback callback) => new(callback);
    public static PullAudioInputStream CreatePullStream(PullAudioInputStreamCallback callback, AudioStreamFormat format) => new(callback, format);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) { }
}

/// <summary>Audio the caller writes; reading takes it in order and ends after Close.</summary>
public sealed class PushAudioInputStream : AudioInputStream
{
    private readonly Queue<byte[]> chunks = new();
    private int headOffset;
    private bool closed;

    public PushAudioInputStream() { }

    public PushAudioInputStream(AudioStreamFormat format) => Format = format;

    public void Write(byte[] dataBuffer) => Write(dataBuffer, dataBuffer.Length);

    public void Write(byte[] dataBuffer, int size)
    {
        lock (chunks)
        {
            ObjectDisposedException.ThrowIf(closed, this);
            chunks.Enqueue(dataBuffer[..size]);
            Monitor.PulseAll(chunks);
        }
    }

    public void Close()
    {
        lock (chunks)
        {
            closed = true;
            Monitor.PulseAll(chunks);
        }
    }

    internal override int ReadAudio(byte[] buffer, CancellationToken token)
    {
        lock (chunks)
        {
            while (chunks.Count == 0 && !closed && !token.IsCancellationRequested)
            {
                Monitor.Wait(chunks, 50);
            }
            if (chunks.Count == 0)
            {
                return 0;
            }
            var head = chunks.Peek();
            var count = Math.Min(buffer.Length, head.Length - headOffset);
            Array.Copy(head, headOffset, buffer, 0, count);
            headOffset += count;
            if (headOffset == head.Length)
            {
                chunks.Dequeue();
                headOffset = 0;
            }
            return count;
        }
    }

    protected override void Dispose(bool disposing) => Close();
}

/// <summary>The caller's source of audio, read on demand; Read returning 0 ends the stream.</summary>
public abstract class PullAudioInputStreamCallback : IDisposable
{
    public abstract int Read(byte[] dataBuffer, uint size);

    public virtual void Close() { }

    public virtual string GetProperty(PropertyId id) => string.Empty;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) { }
}

public sealed class PullAudioInputStream : AudioInputStream
{
    private readonly PullAudioInputStreamCallback callback;

    public PullAudioInputStream(PullAudioInputStreamCallback callback) => this.callback = callback;

    public PullAudioInputStream(PullAudioInputStreamCallback callback, AudioStreamFormat format) : this(callback) => Format = format;

    internal override int ReadAudio(byte[] buffer, CancellationToken token) =>
        token.IsCancellationRequested ? 0 : callback.Read(buffer, (uint)buffer.Length);

    protected override void Dispose(bool disposing) => callback.Close();
}

/// <summary>A WAV file read past its header.</summary>
internal sealed class WavFileInputStream : AudioInputStream
{
    private readonly FileStream stream;

    public WavFileInputStream(string fileName)
    {
        stream = File.OpenRead(fileName);
        // This skips a fixed 44-byte header and keeps Format at the default of 16 kHz, 16-bit mono
        // PCM, whatever the file holds. The Speech SDK instead reads the audio format from the WAV
        // file's own header.
        stream.Position = Math.Min(44, stream.Length);
    }

    internal override int ReadAudio(byte[] buffer, CancellationToken token) =>
        token.IsCancellationRequested ? 0 : stream.Read(buffer, 0, buffer.Length);

    protected override void Dispose(bool disposing) => stream.Dispose();
}

/// <summary>A capture device: there is none here, so it yields no audio until the session stops.</summary>
internal sealed class DeviceInputStream : AudioInputStream
{
    internal override int ReadAudio(byte[] buffer, CancellationToken token)
    {
        token.WaitHandle.WaitOne();
        return 0;
    }
}

public class AudioConfig : IDisposable
{
    private AudioConfig(AudioInputStream input, string deviceName) => (Input, DeviceName) = (input, deviceName);

    internal AudioInputStream Input { get; }
    internal string DeviceName { get; }

    public static AudioConfig FromStreamInput(AudioInputStream audioStream) => new(audioStream, null);
    public static AudioConfig FromStreamInput(PullAudioInputStreamCallback callback) => new(new PullAudioInputStream(callback), null);
    public static AudioConfig FromStreamInput(PullAudioInputStreamCallback callback, AudioStreamFormat format) => new(new PullAudioInputStream(callback, format), null);
    public static AudioConfig FromWavFileInput(string fileName) => new(new WavFileInputStream(fileName), null);
    public static AudioConfig FromDefaultMicrophoneInput() => new(new DeviceInputStream(), "default");
    public static AudioConfig FromMicrophoneInput(string deviceName) => new(new DeviceInputStream(), deviceName);
    public static AudioConfig FromDefaultSpeakerOutput() => new(null, "default");
    public static AudioConfig FromSpeakerOutput(string deviceName) => new(null, deviceName);

    public void Dispose() => Input?.Dispose();
}
