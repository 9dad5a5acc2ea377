/*
 * Counts the visual summaries a user creates and keeps that count in step with a copy held by the
 * license cloud service. IncrementAsync bumps the shared statistics object, saves it and starts an
 * upload. SyncAsync compares a cloud timestamp with the local last-use time to choose between
 * download and upload. Uploads zip the statistics folder, and downloads unzip into it and reload
 * statistics.json. One semaphore serializes every change, save, upload and download.
 */
using NLog;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services;

public sealed class VisualSummaryStatisticsService
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Cloud name used for both upload and download, so the two always address the same stored
    /// data.
    /// </summary>
    private const string CloudFileName = "VisualSummary.statistics";
    private const string StatisticsFolderName = "VisualSummaryStatistics";
    /// <summary>Visual summaries an unlicensed user may create.</summary>
    public const int MaxFreeCount = 30;

    /// <summary>
    /// Single permit, and SemaphoreSlim is not reentrant, so code holding it must not call another
    /// method here that waits on it.
    /// </summary>
    private readonly SemaphoreSlim _saveLock = new(1, 1);
    private readonly VisualSummaryStatistics _statistics;
    /// <summary>
    /// While true, every public and cloud method returns at once without touching state.
    /// </summary>
    private bool _isFeatureDisabled;

    public VisualSummaryStatisticsService(VisualSummaryStatistics statistics)
    {
        _statistics = statistics;
    }

    public event EventHandler? StatisticsChanged;

    public int TotalCount => _statistics.TotalCount;
    public string LastUsedAt => _statistics.LastUsedAt;

    public async Task IncrementAsync()
    {
        if (_isFeatureDisabled)
            return;

        await _saveLock.WaitAsync();
        try
        {
            _statistics.TotalCount++;
            // Stored in UTC to the whole second with this exact pattern.
            // ParseLastUsedAtAsUnixSeconds reads it back with the same pattern, so changing one
            // breaks sync comparisons.
            _statistics.LastUsedAt = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
            _statistics.Save();
        }
        finally
        {
            _saveLock.Release();
        }

        // Raised after the lock is released, so a handler that calls back into the service does
        // not wait on it.
        StatisticsChanged?.Invoke(this, EventArgs.Empty);

        // Started without awaiting and outside the lock because UploadToCloudAsync takes the same
        // semaphore. The caller never sees whether the upload succeeded.
        _ = UploadToCloudAsync();
    }

    public async Task SyncAsync(long cloudTimestamp)
    {
        if (_isFeatureDisabled)
            return;

        // An empty or unreadable local time becomes 0. For example, cloud 1000 against local 0
        // downloads, cloud 1000 against local 2000 uploads, and equal values do nothing.
        var lastUsedAtTimestamp = ParseLastUsedAtAsUnixSeconds(_statistics.LastUsedAt);

        if (cloudTimestamp == lastUsedAtTimestamp)
            return;

        if (cloudTimestamp > lastUsedAtTimestamp)
        {
            await DownloadFromCloudAsync();
        }
        else
        {
            await UploadToCloudAsync();
        }
    }

    /// <summary>
    /// Returns Unix seconds for a string in the stored pattern read as UTC, and 0 for null, empty
    /// or any other format.
    /// </summary>
    private static long ParseLastUsedAtAsUnixSeconds(string? lastUsedAt)
    {
        if (string.IsNullOrEmpty(lastUsedAt)) return 0;
        if (DateTimeOffset.TryParseExact(lastUsedAt, "yyyy-MM-ddTHH:mm:ssZ",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal,
                out var parsed))
            return parsed.ToUnixTimeSeconds();
        return 0;
    }

    private async Task<bool> UploadToCloudAsync()
    {
        if (_isFeatureDisabled)
            return false;

        await _saveLock.WaitAsync();
        try
        {
            var licenseManager = App.GetService<LicenseManager>();
            if (licenseManager == null)
            {
                Logger.Warn("[VisualSummary] 上傳失敗：無法取得 LicenseManager 服務");
                return false;
            }

            var statisticsDir = Path.Combine(PathHelper.UserOutputFolder, StatisticsFolderName);

            var compressPwd = GetCompressPwd();
            var zipBytes = await EncryptedZip.CreateFromDirectoryAsync(statisticsDir, compressPwd, true);
            // The last-use time is sent as the upload's timestamp, which SyncAsync later compares
            // against. When it is missing or unparseable, the current time is used.
            var timestampSeconds = ParseLastUsedAtAsUnixSeconds(_statistics.LastUsedAt);
            if (timestampSeconds == 0)
                timestampSeconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            var response = await licenseManager.UploadCustomDataAsync(timestampSeconds.ToString(), zipBytes, CloudFileName, "en-US");
            // Service errors and caught exceptions both end as false plus a log entry.
            if (response.err)
            {
                Logger.Warn("[VisualSummary] 上傳失敗 errno={0} msg={1}", response.errno, response.msg);
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "[VisualSummary] 上傳例外");
            return false;
        }
        finally
        {
            _saveLock.Release();
        }
    }

    private async Task<bool> DownloadFromCloudAsync()
    {
        if (_isFeatureDisabled)
            return false;

        var changed = false;

        await _saveLock.WaitAsync();
        try
        {
            var licenseManager = App.GetService<LicenseManager>();
            if (licenseManager == null)
            {
                Logger.Warn("[VisualSummary] 下載失敗：無法取得 LicenseManager 服務");
                return false;
            }

            var response = await licenseManager.GetCustomDataAsync(CloudFileName, "en-US");
            if (response.err)
            {
                Logger.Warn("[VisualSummary] 下載失敗 errno={0} msg={1}", response.errno, response.msg);
                return false;
            }

            if (string.IsNullOrEmpty(response.data))
            {
                Logger.Warn("[VisualSummary] 下載成功但雲端無資料");
                return false;
            }

            // The payload arrives as Base64 text of the encrypted zip. A malformed string throws,
            // is caught below and returns false.
            byte[] zipBytes = Convert.FromBase64String(response.data);
            var statisticsDir = Path.Combine(PathHelper.UserOutputFolder, StatisticsFolderName);

            if (!Directory.Exists(statisticsDir))
                Directory.CreateDirectory(statisticsDir);

            var compressPwd = GetCompressPwd();
            // Files are extracted over the local folder before the JSON is checked. If loading
            // then fails, the in-memory statistics keep their old values.
            EncryptedZip.ExtractAllToDirectory(zipBytes, statisticsDir, compressPwd);

            var statisticsPath = Path.Combine(statisticsDir, "statistics.json");
            if (!JsonSettingsSafe.TryLoad(statisticsPath, out VisualSummaryStatistics loaded))
            {
                Logger.Warn("[VisualSummary] 雲端解壓後 statistics.json 不存在或損毀，略過覆寫");
                return false;
            }
            // Only a real difference is saved and flagged, so an identical download writes nothing
            // and raises no event.
            if (_statistics.TotalCount != loaded.TotalCount || _statistics.LastUsedAt != loaded.LastUsedAt)
            {
                _statistics.TotalCount = loaded.TotalCount;
                _statistics.LastUsedAt = loaded.LastUsedAt;
                _statistics.Save();
                changed = true;
            }

            return true;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "[VisualSummary] 下載例外");
            return false;
        }
        finally
        {
            _saveLock.Release();
            // Runs on every exit path, and the event is raised outside the lock only when values
            // actually changed.
            if (changed)
                StatisticsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Base64-decodes a value looked up by key and uses it as the zip password for both upload and
    /// download, so both directions use the same value.
    /// </summary>
    private static string GetCompressPwd()
    {
        return App.GetService<QuanoDex.DormetroStone>()
            .ToString("RallyVisualSummaryNipponCompressPwd")
            .FromBase64();
    }
}
