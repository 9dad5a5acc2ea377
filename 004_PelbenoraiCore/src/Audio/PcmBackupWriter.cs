using NAudio.Wave;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Incrementally writes raw PCM audio data to segmented backup files.
/// Each segment is approximately 10 seconds of audio for minimal data loss on failure.
/// File naming: {baseFileName}_{segmentIndex:D5}.pcm
/// </summary>
public class PcmBackupWriter : IDisposable
{
    private const int SegmentDurationSeconds = 10;
    private const string PcmBackupSubFolder = "pcm_backup";
    private const string PcmExtension = ".pcm";

    private readonly string _backupFolder;
    private readonly string _baseFileName;
    private readonly WaveFormat _waveFormat;
    private readonly int _bytesPerSecond;
    private readonly int _bytesPerSegment;

    private FileStream? _currentStream;
    private int _currentSegmentIndex;
    private int _currentSegmentBytes;
    private bool _disposed;

    /// <summary>
    /// Creates a new PcmBackupWriter.
    /// </summary>
    /// <param name="outputFolder">Base output folder (same as the final audio file directory)</param>
    /// <param name="baseFileName">Base file name without extension (e.g., "rec_room_session")</param>
    /// <param name="waveFormat">Audio format for calculating segment sizes</param>
    public PcmBackupWriter(string outputFolder, string baseFileName, WaveFormat waveFormat)
    {
        _backupFolder = Path.Combine(outputFolder, PcmBackupSubFolder, baseFileName);
        _baseFileName = baseFileName;
        _waveFormat = waveFormat;
        _bytesPerSecond = waveFormat.AverageBytesPerSecond;
        // Segment size is counted in bytes from the format's average rate, so 16 kHz 16-bit mono
        // (32000 B/s) gives 320000-byte segments. Segment ends land on frame boundaries only when
        // that rate is a whole number of frames.
        _bytesPerSegment = _bytesPerSecond * SegmentDurationSeconds;

        // Any chunks left from an earlier session with the same base name are wiped, so starting a
        // writer discards backups that were never recovered.
        if (Directory.Exists(_backupFolder))
        {
            Directory.Delete(_backupFolder, recursive: true);
        }

        Directory.CreateDirectory(_backupFolder);
        // Recovery reads this file back to learn the format, and it returns null without it, so it
        // must exist before any segment does.
        WriteFormatInfo();
    }

    /// <summary>
    /// Gets the PCM backup folder path for a given audio file.
    /// </summary>
    public static string GetBackupFolder(string outputFolder, string baseFileName)
    {
        return Path.Combine(outputFolder, PcmBackupSubFolder, baseFileName);
    }

    /// <summary>
    /// Checks if there are PCM backup files for a given audio file.
    /// </summary>
    public static bool HasBackupFiles(string outputFolder, string baseFileName)
    {
        var backupFolder = GetBackupFolder(outputFolder, baseFileName);
        if (!Directory.Exists(backupFolder))
        {
            return false;
        }
        // Only segment files count. A folder holding just format.txt is reported as having no
        // backup.
        return Directory.GetFiles(backupFolder, $"*{PcmExtension}").Length > 0;
    }

    private void WriteFormatInfo()
    {
        var formatInfoPath = Path.Combine(_backupFolder, "format.txt");
        File.WriteAllText(formatInfoPath,
            $"SampleRate={_waveFormat.SampleRate}\n" +
            $"BitsPerSample={_waveFormat.BitsPerSample}\n" +
            $"Channels={_waveFormat.Channels}");
    }

    /// <summary>
    /// Writes a buffer of PCM data to the backup file.
    /// Handles segment rotation when the current segment is full.
    /// </summary>
    public void Write(byte[] buffer, int offset, int count)
    {
        // Writes after Dispose are dropped silently rather than throwing.
        if (_disposed)
        {
            return;
        }

        var remaining = count;
        var currentOffset = offset;

        while (remaining > 0)
        {
            EnsureCurrentStream();

            var spaceInSegment = _bytesPerSegment - _currentSegmentBytes;
            // A buffer that crosses a segment boundary is split, so every finished segment holds
            // exactly _bytesPerSegment bytes and only the last one can be shorter.
            var toWrite = Math.Min(remaining, spaceInSegment);

            _currentStream!.Write(buffer, currentOffset, toWrite);
            _currentSegmentBytes += toWrite;
            currentOffset += toWrite;
            remaining -= toWrite;

            // The next file is opened lazily on the next write, so a recording that ends on a
            // boundary leaves no empty trailing segment.
            if (_currentSegmentBytes >= _bytesPerSegment)
            {
                CloseCurrentStream();
                _currentSegmentIndex++;
                _currentSegmentBytes = 0;
            }
        }
    }

    /// <summary>
    /// Ensures the current segment stream is open and ready for writing.
    /// </summary>
    private void EnsureCurrentStream()
    {
        if (_currentStream is not null)
        {
            return;
        }

        // The five-digit zero padding keeps the ordinal file-name sort used in recovery in segment
        // order up to 99999 segments, about 11.5 days at 10 seconds each.
        var segmentFileName = $"{_baseFileName}_{_currentSegmentIndex:D5}{PcmExtension}";
        var segmentPath = Path.Combine(_backupFolder, segmentFileName);
        _currentStream = new FileStream(
            segmentPath,
            FileMode.Create,
            FileAccess.Write,
            FileShare.None,
            bufferSize: 65536); // 64KB write buffer
    }

    /// <summary>
    /// Closes the current segment stream.
    /// </summary>
    private void CloseCurrentStream()
    {
        if (_currentStream is not null)
        {
            // Segments are closed as soon as they fill, so a crash can only lose data still
            // buffered in the one open segment.
            _currentStream.Flush();
            _currentStream.Dispose();
            _currentStream = null;
        }
    }

    /// <summary>
    /// Called when the final audio file has been successfully written.
    /// Closes the stream and deletes all backup files.
    /// </summary>
    public void CompleteAndCleanup()
    {
        // The stream must be closed before deleting, because the open segment is locked with
        // FileShare.None.
        CloseCurrentStream();

        if (Directory.Exists(_backupFolder))
        {
            try
            {
                Directory.Delete(_backupFolder, recursive: true);
            }
            catch
            {
                // Best effort cleanup
            }
        }
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        // Dispose leaves the backup files in place, and only CompleteAndCleanup removes them.
        _disposed = true;
        CloseCurrentStream();
    }
}
