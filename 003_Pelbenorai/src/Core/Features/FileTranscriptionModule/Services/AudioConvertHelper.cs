/*
 * Converts any audio file that Media Foundation can open into a mono 16-bit file, either AAC in an
 * M4A container or 16 kHz PCM WAV, and reads an audio file's duration. Both converters run the
 * same steps on a thread-pool task. They build a sibling temp path, make sure the output folder
 * exists and clear a leftover temp file. Then they decode and resample through a
 * MediaFoundationReader and MediaFoundationResampler, write to the temp file, and move it over the
 * final path. Cancellation deletes the temp file and rethrows, while every other failure deletes
 * it and returns false.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;

namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

/// <summary>
/// 音訊轉換工具：轉成單聲道音檔（WAV 或 AAC/M4A）。
/// 使用 NAudio 的 MediaFoundation 讀取來源檔。
/// </summary>
public static class AudioConvertHelper
{
    /// <summary>
    /// 統一目標取樣率 (Hz)。
    /// </summary>
    private const int TargetSampleRate = 16000;

    /// <summary>
    /// 統一聲道數（mono）。
    /// </summary>
    private const int TargetChannels = 1;

    /// <summary>
    /// 壓縮音質用的位元速率（64 kbps）。
    /// </summary>
    private const int AacBitRate = 64000;

    /// <summary>
    /// 16-bit PCM 取樣位元數。
    /// </summary>
    private const int TargetBitsPerSample = 16;

    /// <summary>
    /// 將任意音訊轉換為單聲道的 AAC/M4A（壓縮音質）。
    /// </summary>
    public static async Task<bool> ConvertToMonoAacAsync(
        string inputPath,
        string outputPath,
        CancellationToken ct = default)
    {
        // Because ct is passed to Task.Run, a token that is already cancelled makes the returned
        // task cancelled without running the delegate, so no file is touched.
        return await Task.Run(() =>
        {
            // Pattern B：先寫到暫存檔（檔名加上 .partial），完成後再原子替換。
            var tempOutput = Path.ChangeExtension(outputPath, null) + ".partial" + Path.GetExtension(outputPath);
            // For outputPath C:\out\a.m4a the temp path is C:\out\a.partial.m4a. ChangeExtension
            // with null strips the extension, which is then added back after .partial, so the temp
            // file keeps the format extension.
            try
            {
                // Cancellation is only checked here; once decoding and encoding start, the token
                // is no longer consulted.
                ct.ThrowIfCancellationRequested();

                var outputDir = Path.GetDirectoryName(outputPath);
                // For a bare file name the directory part is empty, so creation is skipped and the
                // file lands in the current directory.
                if (!string.IsNullOrEmpty(outputDir))
                {
                    Directory.CreateDirectory(outputDir);
                }

                // 若暫存檔已存在，刪除（可能殘留上次失敗）
                if (File.Exists(tempOutput))
                {
                    File.Delete(tempOutput);
                }

                // MediaFoundationReader 將輸入讀為 PCM Stream，
                // MediaFoundationResampler 轉為 Mono / 16-bit，再以 MediaFoundationEncoder
                // AAC 編碼成 M4A。
                using (var reader = new MediaFoundationReader(inputPath))
                {
                    // The source sample rate is kept when the AAC encoder accepts it, otherwise 16
                    // kHz is used, while bits and channels are always 16 and 1. For example, a
                    // 48000 Hz stereo source becomes 48000 Hz mono if an AAC media type exists for
                    // 48000 Hz.
                    var targetFormat = new WaveFormat(ResolveAacSampleRate(reader.WaveFormat.SampleRate), TargetBitsPerSample, TargetChannels);
                    using (var resampler = new MediaFoundationResampler(reader, targetFormat)
                    {
                        ResamplerQuality = 60, // 0–60 高品質
                    })
                    {
                        // The encoder pulls samples from the resampler until the reader ends and
                        // writes them at the fixed 64 kbps.
                        MediaFoundationEncoder.EncodeToAac(resampler, tempOutput, AacBitRate);
                    }
                }

                // 原子替換：暫存檔完整寫入後才搬到最終路徑。
                File.Move(tempOutput, outputPath, overwrite: true);

                return true;
            }
            catch (OperationCanceledException)
            {
                // This catch must stay before the general one, because OperationCanceledException
                // derives from Exception and would otherwise be turned into false.
                TryDelete(tempOutput);
                throw;
            }
            catch (Exception)
            {
                TryDelete(tempOutput);
                // Any other failure, such as an unreadable input, a locked output or a failed
                // move, ends as false with the temp file removed.
                return false;
            }
        }, ct);
    }

    /// <summary>
    /// 傳回適用於 AAC 編碼的取樣率。
    /// 來源取樣率有對應的 AAC 輸出類型時保留，否則退回 16 kHz。
    /// </summary>
    private static int ResolveAacSampleRate(int sourceSampleRate)
    {
        // The choice depends only on the encoder's answer for the source rate, so the 16 kHz
        // fallback is used whenever no match is found or the query throws.
        return HasAacOutputType(sourceSampleRate) ? sourceSampleRate : TargetSampleRate;
    }

    private static bool HasAacOutputType(int sampleRate)
    {
        try
        {
            var format = new WaveFormat(sampleRate, TargetBitsPerSample, TargetChannels);
            // SelectMediaType looks for an AAC output type that matches this mono 16-bit format at
            // 64 kbps and returns null when none exists, which maps to false.
            return MediaFoundationEncoder.SelectMediaType(AudioSubtypes.MFAudioFormat_AAC, format, AacBitRate) != null;
        }
        catch (Exception)
        {
            // Errors from building the format or querying Media Foundation count as no AAC type,
            // which sends the caller to the fallback rate.
            return false;
        }
    }

    /// <summary>安靜刪除檔案（忽略任何錯誤）。</summary>
    private static void TryDelete(string path)
    {
        // This runs inside catch blocks, so it must not throw. A temp file it cannot delete stays
        // behind until the next conversion to the same output path deletes it first.
        try { if (File.Exists(path)) File.Delete(path); }
        catch (Exception) { /* best-effort cleanup */ }
    }

    /// <summary>
    /// 將任意音訊轉換為 16kHz 單聲道 WAV。
    /// </summary>
    public static async Task<bool> ConvertToMono16kWavAsync(
        string inputPath,
        string outputPath,
        CancellationToken ct = default)
    {
        return await Task.Run(() =>
        {
            // Pattern B：先寫到暫存檔（檔名加上 .partial），完成後原子替換。
            var tempOutput = Path.ChangeExtension(outputPath, null) + ".partial" + Path.GetExtension(outputPath);
            try
            {
                ct.ThrowIfCancellationRequested();

                var outputDir = Path.GetDirectoryName(outputPath);
                if (!string.IsNullOrEmpty(outputDir))
                {
                    Directory.CreateDirectory(outputDir);
                }

                // 若暫存檔已存在，刪除（可能殘留上次失敗）
                if (File.Exists(tempOutput))
                {
                    File.Delete(tempOutput);
                }

                // WAV = 未壓縮 PCM，重取樣為 16kHz mono 以縮小檔案。
                var targetFormat = new WaveFormat(TargetSampleRate, TargetBitsPerSample, TargetChannels);
                using (var reader = new MediaFoundationReader(inputPath))
                {
                    using (var resampler = new MediaFoundationResampler(reader, targetFormat)
                    {
                        ResamplerQuality = 60, // 0–60 高品質
                    })
                    {
                        // CreateWaveFile reads the resampler to its end and writes the header and
                        // data to the temp file.
                        WaveFileWriter.CreateWaveFile(tempOutput, resampler);
                    }
                }

                // 原子替換：暫存檔完整寫入後才搬到最終路徑。
                File.Move(tempOutput, outputPath, overwrite: true);

                return true;
            }
            catch (OperationCanceledException)
            {
                TryDelete(tempOutput);
                throw;
            }
            catch (Exception)
            {
                TryDelete(tempOutput);
                return false;
            }
        }, ct);
    }

    /// <summary>
    /// 取得音檔時長（秒）。讀取失敗或格式不支援時回傳 0。
    /// </summary>
    public static async Task<double> GetDurationSecondsAsync(
        string inputPath,
        CancellationToken ct = default)
    {
        return await Task.Run(() =>
        {
            try
            {
                ct.ThrowIfCancellationRequested();
                using var reader = new MediaFoundationReader(inputPath);
                return reader.TotalTime.TotalSeconds;
            }
            catch (OperationCanceledException)
            {
                // Cancellation still surfaces to the caller, while any read failure becomes 0, so
                // 0 also stands for an unreadable or unsupported file.
                throw;
            }
            catch (Exception)
            {
                return 0;
            }
        }, ct);
    }
}
