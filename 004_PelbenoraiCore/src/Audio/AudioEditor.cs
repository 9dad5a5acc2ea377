using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NAudio.MediaFoundation;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Pelbenor.ai.Core.Audio
{
    /// Offline audio editing primitives used by the Transcript Edit modal.
    ///
    /// Every operation decodes source files through MediaFoundationReader and encodes results with
    /// MediaFoundationEncoder as AAC inside an M4A container. Files that Mp4Remuxer.NeedsRemux flags
    /// are first remuxed into a temporary M4A so the decoder can read them.
    public static class AudioEditor
    {
        /// Temp folder used to stage flattened source files.
        public static string TempRootFolder { get; } =
            Path.Combine(Path.GetTempPath(), "Pelbenor.TranscriptEdit");

        /// Target AAC bit-rate. Picks a comfortable middle ground between file size and quality for transcription audio.
        private const int AacBitRate = 128000;

        /// Fallback sample rate when the original clock isn't encodable as AAC on the host.
        private const int FallbackSampleRate = 48000;

        /// Encoder input bit-depth.
        private const int TargetBitsPerSample = 16;

        /// Mono/stereo cap.
        private const int MaxChannels = 2;

        /// Ensures the given source file has a clean M4A container path that downstream playback and Save can rely on.
        /// Returns either the input path or a freshly flattened file inside workFolder, which is created on demand.
        public static async Task<string> EnsureFlattenedAsync(
            string inputPath,
            string workFolder,
            CancellationToken ct = default)
        {
            // When no remux is needed the input path itself is returned. Otherwise the caller owns
            // the flattened file, which is never deleted here.
            return await Task.Run(() =>
            {
                ct.ThrowIfCancellationRequested();

                if (!NeedsRemuxSafe(inputPath)) return inputPath;

                Directory.CreateDirectory(workFolder);
                string flattenedPath = Path.Combine(workFolder, $"flattened-{Guid.NewGuid():N}.m4a");
                RemuxTo(inputPath, flattenedPath);
                return flattenedPath;
            }, ct);
        }

        /// Cuts [start, end] out of the source and writes the segment as an M4A file.
        /// The source is flattened first when needed; an existing output file is replaced.
        /// A null end means "to the end of the source".
        public static async Task ExportSegmentAsync(
            string inputPath,
            string outputPath,
            TimeSpan start,
            TimeSpan? end,
            CancellationToken ct = default)
        {
            await Task.Run(() =>
            {
                ct.ThrowIfCancellationRequested();

                // The flattened copy, if any, lives in TempRootFolder and is deleted in the
                // finally block.
                string readablePath = PrepareReadableInput(inputPath, out string tempFlatPath);
                try
                {
                    // "using var" ends with the try block, so the reader is closed before the
                    // temporary file is deleted.
                    using var reader = new MediaFoundationReader(readablePath);
                    var source = new OffsetSampleProvider(reader.ToSampleProvider())
                    {
                        SkipOver = start,
                    };
                    // Take is the segment length, not an end time: start 10 s and end 25 s give 15
                    // s.
                    if (end is TimeSpan endValue) source.Take = endValue - start;

                    EncodeToAacFile(source, ResolveEncodableFormat(reader.WaveFormat), outputPath);
                }
                finally
                {
                    TryDelete(tempFlatPath);
                }
            }, ct);
        }

        /// Joins two audio files into one M4A; an existing output file is replaced.
        /// The second file's rate and channel count are adapted to the format chosen for the first.
        public static async Task ConcatenateAsync(
            string firstPath,
            string secondPath,
            string outputPath,
            CancellationToken ct = default)
        {
            await Task.Run(() =>
            {
                ct.ThrowIfCancellationRequested();

                // The nested try blocks ensure each temporary copy is removed even if preparing
                // the second input fails.
                string firstReadable = PrepareReadableInput(firstPath, out string firstFlat);
                try
                {
                    string secondReadable = PrepareReadableInput(secondPath, out string secondFlat);
                    try
                    {
                        using var firstReader = new MediaFoundationReader(firstReadable);
                        using var secondReader = new MediaFoundationReader(secondReadable);
                        // The first file sets the output format; the second is adapted to it.
                        var targetFormat = ResolveEncodableFormat(firstReader.WaveFormat);

                        // MediaFoundationResampler implements IWaveProvider, not ISampleProvider.
                        // Wrap both as ISampleProvider so ConcatenatingSampleProvider receives a uniform IEnumerable<ISampleProvider>.
                        var disposables = new List<IDisposable>();
                        try
                        {
                            var concatenated = new ConcatenatingSampleProvider(new[]
                            {
                                ToUniformSampleProvider(firstReader, targetFormat, disposables),
                                ToUniformSampleProvider(secondReader, targetFormat, disposables),
                            });

                            EncodeToAacFile(concatenated, targetFormat, outputPath);
                        }
                        finally
                        {
                            // Resamplers are disposed here, before the readers they wrap are
                            // closed when the enclosing block ends.
                            foreach (IDisposable disposable in disposables) disposable.Dispose();
                        }
                    }
                    finally
                    {
                        TryDelete(secondFlat);
                    }
                }
                finally
                {
                    TryDelete(firstFlat);
                }
            }, ct);
        }

        /// Reads the duration of any supported source without re-encoding.
        public static async Task<TimeSpan> GetDurationAsync(string inputPath, CancellationToken ct = default)
        {
            return await Task.Run(() =>
            {
                ct.ThrowIfCancellationRequested();

                string readablePath = PrepareReadableInput(inputPath, out string tempFlatPath);
                try
                {
                    using var reader = new MediaFoundationReader(readablePath);
                    return reader.TotalTime;
                }
                finally
                {
                    TryDelete(tempFlatPath);
                }
            }, ct);
        }

        /// Flattens if needed and returns the path that's safe to hand to MediaFoundationReader; tempFlatPath is null when no flatten was needed.
        private static string PrepareReadableInput(string inputPath, out string tempFlatPath)
        {
            tempFlatPath = null;
            // tempFlatPath stays null here, which TryDelete treats as nothing to remove.
            if (!NeedsRemuxSafe(inputPath)) return inputPath;

            Directory.CreateDirectory(TempRootFolder);
            string flattenedPath = Path.Combine(TempRootFolder, $"readable-{Guid.NewGuid():N}.m4a");
            RemuxTo(inputPath, flattenedPath);
            tempFlatPath = flattenedPath;
            return flattenedPath;
        }

        /// Treats a failing remux check as "no remux needed".
        private static bool NeedsRemuxSafe(string inputPath)
        {
            try
            {
                return Mp4Remuxer.NeedsRemux(inputPath);
            }
            catch (Exception)
            {
                // Any remux-check failure falls through to the original path, so a real problem
                // surfaces when MediaFoundationReader opens it.
                return false;
            }
        }

        /// Runs the remux and throws when it does not succeed, removing any partial output.
        private static void RemuxTo(string inputPath, string outputPath)
        {
            try
            {
                var result = Mp4Remuxer.RemuxToFile(inputPath, outputPath);
                if (result.Status != Mp4Remuxer.RemuxStatus.Remuxed)
                {
                    // A non-success status becomes an exception, so the catch below also removes
                    // partial output in this case.
                    throw new InvalidOperationException($"remux failed: {result.Message}");
                }
            }
            catch
            {
                TryDelete(outputPath);
                throw;
            }
        }

        /// Mono/stereo capped, 16-bit PCM with the source rate when MF AAC encoder accepts it; otherwise 48 kHz.
        private static WaveFormat ResolveEncodableFormat(WaveFormat sourceFormat)
        {
            // Example: a 6-channel source encodes as stereo. A rate the AAC encoder rejects falls
            // back to 48,000 Hz.
            int channels = Math.Min(sourceFormat.Channels, MaxChannels);
            int sampleRate = HasAacOutputType(sourceFormat.SampleRate, channels)
                ? sourceFormat.SampleRate
                : FallbackSampleRate;
            return new WaveFormat(sampleRate, TargetBitsPerSample, channels);
        }

        /// Reports whether MF AAC encoder accepts the given output clock and channel count without throwing.
        private static bool HasAacOutputType(int sampleRate, int channels)
        {
            try
            {
                var probe = new WaveFormat(sampleRate, TargetBitsPerSample, channels);
                // SelectMediaType returns null when no AAC output type matches, and some hosts
                // throw instead; both count as unsupported.
                return MediaFoundationEncoder.SelectMediaType(
                    AudioSubtypes.MFAudioFormat_AAC, probe, AacBitRate) is not null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// Returns a sample provider bound to the reader, resampling when its clock doesn't match the target.
        private static ISampleProvider ToUniformSampleProvider(
            MediaFoundationReader reader,
            WaveFormat targetFormat,
            List<IDisposable> disposables)
        {
            // Only rate and channels are compared; either way the caller gets float samples.
            if (reader.WaveFormat.SampleRate == targetFormat.SampleRate
                && reader.WaveFormat.Channels == targetFormat.Channels)
            {
                return reader.ToSampleProvider();
            }

            // 60 is MediaFoundationResampler's highest quality setting. The resampler is tracked
            // so the caller can dispose it after encoding.
            var resampled = new MediaFoundationResampler(reader, targetFormat) { ResamplerQuality = 60 };
            disposables.Add(resampled);
            return resampled.ToSampleProvider();
        }

        /// Renders the given source provider through MediaFoundationEncoder.EncodeToAac to a temp file then moves it into place.
        private static void EncodeToAacFile(ISampleProvider source, WaveFormat targetFormat, string outputPath)
        {
            // The temp token is inserted before the final extension so MF still infers AAC/MP4 from it.
            string tempOutputPath = Path.ChangeExtension(outputPath, null) + ".partial" + Path.GetExtension(outputPath);

            try
            {
                string destFolder = Path.GetDirectoryName(outputPath);
                if (!string.IsNullOrEmpty(destFolder)) Directory.CreateDirectory(destFolder);
                // Clears a stale partial file left by an earlier run.
                if (File.Exists(tempOutputPath)) File.Delete(tempOutputPath);

                // ToWaveProvider16 keeps the source's rate and channels; only the bit depth
                // changes.
                IWaveProvider encoderInput = source.ToWaveProvider16();
                MediaFoundationResampler resampler = null;
                try
                {
                    // Resample when the input's rate or channel count differs from the target format.
                    if (encoderInput.WaveFormat.SampleRate != targetFormat.SampleRate
                        || encoderInput.WaveFormat.Channels != targetFormat.Channels)
                    {
                        resampler = new MediaFoundationResampler(encoderInput, targetFormat) { ResamplerQuality = 60 };
                        encoderInput = resampler;
                    }

                    // Blocks until the whole source is consumed and encoded.
                    MediaFoundationEncoder.EncodeToAac(encoderInput, tempOutputPath, AacBitRate);
                }
                finally
                {
                    resampler?.Dispose();
                }

                // Runs after the resampler is disposed; overwrite replaces any earlier output in
                // one step.
                File.Move(tempOutputPath, outputPath, overwrite: true);
            }
            catch
            {
                // Any failure removes the partial file and rethrows, so callers see the original
                // exception.
                TryDelete(tempOutputPath);
                throw;
            }
        }

        private static void TryDelete(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            try
            {
                if (File.Exists(path)) File.Delete(path);
            }
            catch (Exception)
            {
                // Temp cleanup is best-effort.
            }
        }
    }
}
