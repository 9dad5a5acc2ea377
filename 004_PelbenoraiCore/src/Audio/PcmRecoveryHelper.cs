/*
 * Detects audio files whose duration cannot be read and rebuilds them from the segmented PCM
 * backup folder that PcmBackupWriter fills. Recovery reads format.txt, sorts the .pcm segments by
 * name and feeds each one to a PcmToAacWriter, with timestamps built up from byte counts. It then
 * checks the output with the same corruption test before deleting the backup folder. If conversion
 * or verification fails, it returns null and leaves the backup folder in place.
 */
using NAudio.Wave;
using TagLib;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
/// Checks whether an audio file is corrupted or incomplete (e.g., the app was
/// killed before MFWriter could finalize the container).
/// </summary>
public static class PcmRecoveryHelper
{
    /// <summary>
    /// Checks whether an audio file is corrupted or incomplete.
    /// Returns true if TagLib cannot read the file's duration (0 or exception).
    /// </summary>
    public static bool IsAudioFileCorrupted(string audioFilePath)
    {
        if (!System.IO.File.Exists(audioFilePath))
        {
            // A missing file counts as corrupted, just like an unreadable or zero-length duration.
            return true;
        }

        try
        {
            using var file = TagLib.File.Create(audioFilePath);
            return file.Properties.Duration.TotalSeconds <= 0;
        }
        catch
        {
            return true;
        }
    }

    public delegate void ProgressCallback(double progress, string message);

    public static async Task<string?> RecoverFromPcmBackupAsync(
        string outputFolder,
        string baseFileName,
        ProgressCallback? progressCallback = null)
    {
        var backupFolder = PcmBackupWriter.GetBackupFolder(outputFolder, baseFileName);
        if (!Directory.Exists(backupFolder))
        {
            return null;
        }

        var formatInfoPath = Path.Combine(backupFolder, "format.txt");
        if (!System.IO.File.Exists(formatInfoPath))
        {
            return null;
        }

        progressCallback?.Invoke(0.05, "Reading format info...");
        var formatInfo = ParseFormatInfo(formatInfoPath);
        if (formatInfo is null)
        {
            return null;
        }

        var (sampleRate, bitsPerSample, channels) = formatInfo.Value;
        // Name order is segment order because indexes are zero-padded to five digits, so _00009
        // sorts before _00010.
        var pcmFiles = Directory.GetFiles(backupFolder, "*.pcm")
            .OrderBy(f => f)
            .ToArray();

        if (pcmFiles.Length is 0)
        {
            return null;
        }

        var totalPcmSize = pcmFiles.Sum(f => new FileInfo(f).Length);
        // Integer arithmetic: 16-bit stereo gives 2*2 = 4 bytes per frame, and at 44100 Hz that is
        // 176400 bytes per second.
        var bytesPerFrame = (bitsPerSample / 8) * channels;
        var bytesPerSecond = sampleRate * bytesPerFrame;

        try
        {
            progressCallback?.Invoke(0.1, "Initializing encoder...");
            var writer = await PcmToAacWriter.CreateInstanceAsync(
                outputFolder,
                baseFileName,
                sampleRate,
                channels,
                PcmToAacWriter.AacQuality.K128);

            long totalBytesWritten = 0;
            long sampleTime = 0;

            progressCallback?.Invoke(0.15, "Converting to M4A format...");

            for (var i = 0; i < pcmFiles.Length; i++)
            {
                var pcmData = await System.IO.File.ReadAllBytesAsync(pcmFiles[i]);
                var dataSize = pcmData.Length;
                if (dataSize > 0)
                {
                    // Duration is in 100-ns ticks, and the long cast keeps the multiply from
                    // overflowing int. A full 10-second segment of 1764000 bytes at 176400 B/s
                    // gives 1764000*10^7/176400 = 100000000 ticks. Adding each duration to
                    // sampleTime keeps segments back to back on the timeline.
                    var durationTicks = (long)dataSize * TimeSpan.TicksPerSecond / bytesPerSecond;
                    await writer.WriteAudioSampleAsync(pcmData, dataSize, sampleTime, durationTicks);
                    sampleTime += durationTicks;
                    totalBytesWritten += dataSize;
                }

                // Maps segment progress onto 0.15–0.90; with 4 files, finishing the second reports
                // 0.15 + 0.75*2/4 = 0.525.
                var convertProgress = 0.15 + (0.75 * (i + 1) / pcmFiles.Length);
                progressCallback?.Invoke(convertProgress, $"Converting to M4A format ({i + 1}/{pcmFiles.Length})...");
            }

            progressCallback?.Invoke(0.92, "Finalizing...");
            // The writer is released before its output file is checked.
            await writer.ReleaseAsync();
            var outputFileName = writer.FileName;

            progressCallback?.Invoke(0.95, "Verifying output file...");
            // Output is accepted only if it exists and TagLib reads a positive duration; otherwise
            // control falls through to null and the backup stays.
            if (System.IO.File.Exists(outputFileName) && !IsAudioFileCorrupted(outputFileName))
            {
                progressCallback?.Invoke(0.98, "Cleaning up backup files...");
                CleanupBackupFolder(backupFolder);
                progressCallback?.Invoke(1.0, "Recovery completed");
                return outputFileName;
            }
        }
        catch
        {
            // Recovery failed
        }

        return null;
    }

    private static (int sampleRate, int bitsPerSample, int channels)? ParseFormatInfo(string formatFilePath)
    {
        try
        {
            var lines = System.IO.File.ReadAllLines(formatFilePath);
            var sampleRate = 0;
            var bitsPerSample = 0;
            var channels = 0;

            foreach (var line in lines)
            {
                // Lines without exactly one '=' are skipped, and unknown keys are ignored by the
                // switch.
                var parts = line.Split('=');
                if (parts.Length != 2)
                {
                    continue;
                }

                switch (parts[0])
                {
                    case "SampleRate":
                        // A non-numeric value throws here and is caught below, so the result is
                        // null.
                        sampleRate = int.Parse(parts[1]);
                        break;
                    case "BitsPerSample":
                        bitsPerSample = int.Parse(parts[1]);
                        break;
                    case "Channels":
                        channels = int.Parse(parts[1]);
                        break;
                }
            }

            // A missing key leaves its value at 0, which makes the whole format invalid.
            if (sampleRate > 0 && bitsPerSample > 0 && channels > 0)
            {
                return (sampleRate, bitsPerSample, channels);
            }
        }
        catch
        {
            // Failed to parse format info
        }

        return null;
    }

    private static void CleanupBackupFolder(string backupFolder)
    {
        try
        {
            if (Directory.Exists(backupFolder))
            {
                // Errors are swallowed, so a recovered file is still returned even if the backup
                // cannot be deleted.
                Directory.Delete(backupFolder, recursive: true);
            }
        }
        catch
        {
            // Best effort cleanup
        }
    }
}
