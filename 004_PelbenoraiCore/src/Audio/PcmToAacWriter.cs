using NAudio.MediaFoundation;
using NAudio.Wave;
using System.Runtime.InteropServices;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Encodes pushed 16-bit PCM to AAC in an .m4a file through the Media Foundation sink writer. The
/// container is fragmented MP4, so a recording cut short stays readable up to its last fragment;
/// callers flatten the finished file with Mp4Remuxer.RemuxInPlace.
/// </summary>
public sealed class PcmToAacWriter
{
    /// <summary>AAC bit rates in bits per second; the encoder takes the nearest one it offers.</summary>
    public enum AacQuality
    {
        Medium = 128000,
        K128 = 128000,
    }

    private readonly IMFSinkWriter sinkWriter;
    private readonly int streamIndex;
    private readonly SemaphoreSlim writeLock = new(1, 1);
    private bool released;

    private PcmToAacWriter(string fileName, IMFSinkWriter sinkWriter, int streamIndex)
    {
        FileName = fileName;
        this.sinkWriter = sinkWriter;
        this.streamIndex = streamIndex;
    }

    /// <summary>Full path of the output: the folder, the name and ".m4a".</summary>
    public string FileName { get; }

    public static Task<PcmToAacWriter> CreateInstanceAsync(string folder, string fileName, int sampleRate, int channels, AacQuality quality)
    {
        return Task.Run(() =>
        {
            MediaFoundationApi.Startup();
            var path = Path.Combine(folder, fileName + ".m4a");
            var inputFormat = new WaveFormat(sampleRate, 16, channels);
            var outputType = MediaFoundationEncoder.SelectMediaType(AudioSubtypes.MFAudioFormat_AAC, inputFormat, (int)quality)
                ?? throw new InvalidOperationException("No AAC encoder for this format");

            var attributes = MediaFoundationApi.CreateAttributes(1);
            attributes.SetGUID(MediaFoundationAttributes.MF_TRANSCODE_CONTAINERTYPE, TranscodeContainerTypes.MFTranscodeContainerType_FMPEG4);
            MediaFoundationInterop.MFCreateSinkWriterFromURL(path, null, attributes, out var writer);
            Marshal.ReleaseComObject(attributes);

            writer.AddStream(outputType.MediaFoundationObject, out var index);
            var inputType = new MediaType(inputFormat);
            writer.SetInputMediaType(index, inputType.MediaFoundationObject, null);
            writer.BeginWriting();
            return new PcmToAacWriter(path, writer, index);
        });
    }

    /// <summary>Writes length bytes of PCM as one sample starting at sampleTime, both in 100 ns ticks.</summary>
    public async Task WriteAudioSampleAsync(byte[] pcm, int length, long sampleTime, long durationTicks)
    {
        await writeLock.WaitAsync();
        try
        {
            ObjectDisposedException.ThrowIf(released, this);
            var buffer = MediaFoundationApi.CreateMemoryBuffer(length);
            buffer.Lock(out var pointer, out _, out _);
            Marshal.Copy(pcm, 0, pointer, length);
            buffer.Unlock();
            buffer.SetCurrentLength(length);

            var sample = MediaFoundationApi.CreateSample();
            sample.AddBuffer(buffer);
            sample.SetSampleTime(sampleTime);
            sample.SetSampleDuration(durationTicks);
            sinkWriter.WriteSample(streamIndex, sample);
            Marshal.ReleaseComObject(sample);
            Marshal.ReleaseComObject(buffer);
        }
        finally
        {
            writeLock.Release();
        }
    }

    /// <summary>Finishes the file; later writes throw.</summary>
    public async Task ReleaseAsync()
    {
        await writeLock.WaitAsync();
        try
        {
            if (released)
            {
                return;
            }
            released = true;
            await Task.Run(() =>
            {
                sinkWriter.DoFinalize();
                Marshal.ReleaseComObject(sinkWriter);
            });
        }
        finally
        {
            writeLock.Release();
        }
    }
}
