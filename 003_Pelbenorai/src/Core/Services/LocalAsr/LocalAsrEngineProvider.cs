using System.Diagnostics;
using System.Runtime.InteropServices;
using Dormetro.LocalASR.Core;
using Dormetro.LocalASR.Core.Whisper;
using NLog;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.LocalAi;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services.LocalAsr;

/// <summary>
/// Provider that exposes a lazily loaded, cached IAsrEngine instance.
/// Caches the engine in memory after first load; invalidates when the engine settings change.
/// </summary>
public sealed class LocalAsrEngineProvider : IDisposable
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly SemaphoreSlim mSemaphore = new(1, 1);
    private IAsrEngine? mEngine;
    /// <summary>
    /// Everything that changes engine construction is part of this key; a change in any field
    /// disposes the cached engine and loads a new one.
    /// </summary>
    private (string ModelPath, string VadPath, string? PreviewPath, string Language, bool UseGpu, int PreviewIntervalMs)? mCacheKey;

    /// <summary>
    /// Resolves the local model paths/selection for the active local STT engine.
    /// </summary>
    public bool TryResolveEngineSelection(SttEngineType engineType, string locale, out LocalEngineSelection? selection, out string errorDetails)
    {
        selection = null;
        errorDetails = string.Empty;

        DeveloperSettings developerSettings = App.GetService<DeveloperSettings>();
        string overrideDir = developerSettings.LocalAsrModelDirOverride;
        // The override applies only to LocalWhisper; other engine types ignore it and go through
        // LocalAiModelService.
        if (!string.IsNullOrWhiteSpace(overrideDir) && engineType == SttEngineType.LocalWhisper)
        {
            if (!Directory.Exists(overrideDir))
            {
                errorDetails = $"Local ASR model directory does not exist: \"{overrideDir}\" (DeveloperSettings.LocalAsrModelDirOverride).";
                return false;
            }

            List<string> modelFiles = Directory.EnumerateFiles(overrideDir).ToList();
            // The first .onnx file in enumeration order is taken as the VAD model; enumeration
            // order is not guaranteed to be sorted.
            string? vad = modelFiles.FirstOrDefault(f => Path.GetExtension(f).Equals(".onnx", StringComparison.OrdinalIgnoreCase));
            string? mainModel = modelFiles
                .Where(f =>
                {
                    string ext = Path.GetExtension(f).ToLowerInvariant();
                    return ext == ".bin" || ext == ".gguf";
                })
                .OrderByDescending(f => new FileInfo(f).Length)
                .FirstOrDefault();

            if (mainModel == null || vad == null)
            {
                errorDetails = $"Whisper model (*.bin/*.gguf) or VAD model (*.onnx) not found in \"{overrideDir}\".";
                return false;
            }

            selection = new LocalEngineSelection("DevOverride", Guid.Empty, overrideDir, mainModel, vad, null);
            return true;
        }

        LocalAiModelService modelService = App.GetService<LocalAiModelService>();
        // Both the result and a non-null selection are required, so a true result with a null
        // selection still reports "not downloaded".
        if (modelService.TryResolveEngineSelection(engineType, locale, out selection) && selection != null)
        {
            return true;
        }

        errorDetails = engineType == SttEngineType.LocalWhisperTaigi
            ? "Taigi (Breeze) speech model is not downloaded yet."
            : "Speech model is not downloaded yet.";
        return false;
    }

    /// <summary>
    /// Resolves the main Whisper model path and VAD model path.
    /// Supports DeveloperSettings.LocalAsrModelDirOverride for development without re-running the MSI.
    /// </summary>
    public bool TryResolveModelPaths(SttEngineType engineType, string locale, out string mainModelPath, out string vadModelPath, out string errorDetails)
    {
        bool resolved = TryResolveEngineSelection(engineType, locale, out LocalEngineSelection? selection, out errorDetails);
        // Falls back to the model directory when there is no single model file, and to an empty
        // string on failure.
        mainModelPath = selection?.MainModelFilePath ?? selection?.MainModelDirectory ?? string.Empty;
        vadModelPath = selection?.VadPath ?? string.Empty;
        return resolved;
    }

    /// <summary>
    /// Returns a cached IAsrEngine or loads a new one if no engine is available.
    /// Caches engine instance and invalidates when dynamic settings (e.g. PreviewInterval) change.
    /// </summary>
    public async Task<IAsrEngine> GetOrCreateEngineAsync(SttEngineType engineType, string locale, CancellationToken ct)
    {
        if (!TryResolveEngineSelection(engineType, locale, out LocalEngineSelection? selection, out string errorDetails) || selection == null)
        {
            throw new InvalidOperationException(errorDetails);
        }

        (var key, Func<IAsrEngine> createEngine) = BuildEngineFactory(selection, locale, enablePreview: true);

        // The semaphore serialises concurrent callers, so only one engine load runs at a time and
        // no engine is built twice.
        await mSemaphore.WaitAsync(ct);
        try
        {
            if (mEngine != null && key.Equals(mCacheKey))
            {
                return mEngine;
            }

            // The old engine is disposed and the cache cleared before loading; if the load throws
            // or is cancelled, the cache stays empty instead of keeping a stale engine.
            mEngine?.Dispose();
            mEngine = null;
            mCacheKey = null;

            IAsrEngine newEngine = await LoadEngineAsync(selection, key, createEngine, engineType, ct);
            mEngine = newEngine;
            mCacheKey = key;
            return newEngine;
        }
        finally
        {
            mSemaphore.Release();
        }
    }

    /// <summary>
    /// Creates an independent IAsrEngine for batch transcription.
    /// The caller owns the returned engine and must dispose it after the batch is complete.
    /// This is intentionally independent of the real-time cached engine.
    /// </summary>
    public async Task<IAsrEngine> CreateBatchEngineAsync(SttEngineType engineType, string locale, CancellationToken ct)
    {
        if (!TryResolveEngineSelection(engineType, locale, out LocalEngineSelection? selection, out string errorDetails) || selection == null)
        {
            throw new InvalidOperationException(errorDetails);
        }

        (var key, Func<IAsrEngine> createEngine) = BuildEngineFactory(selection, locale, enablePreview: false);

        // This engine is never cached or disposed by this class; ownership passes to the caller.
        IAsrEngine engine = await LoadEngineAsync(selection, key, createEngine, engineType, ct);
        return engine;
    }

    private static async Task<IAsrEngine> LoadEngineAsync(
        LocalEngineSelection selection,
        (string ModelPath, string VadPath, string? PreviewPath, string Language, bool UseGpu, int PreviewIntervalMs) key,
        Func<IAsrEngine> createEngine,
        SttEngineType engineType,
        CancellationToken ct)
    {
        var sw = Stopwatch.StartNew();
        // The token only stops the task from starting; once createEngine is running, the load is
        // not interrupted.
        IAsrEngine engine = await Task.Run(createEngine, ct);
        sw.Stop();
        Logger.Info("本機 ASR 引擎載入完成：{0}（{1}），耗時 {2:F1} 秒（engine={3}, language={4}, useGpu={5}, previewMs={6}）",
            selection.Role,
            Path.GetFileName(selection.MainModelFilePath ?? selection.MainModelDirectory),
            sw.Elapsed.TotalSeconds,
            engineType,
            key.Language,
            key.UseGpu,
            key.PreviewIntervalMs);

        return engine;
    }

    private static (
        (string ModelPath, string VadPath, string? PreviewPath, string Language, bool UseGpu, int PreviewIntervalMs) Key,
        Func<IAsrEngine> CreateEngine) BuildEngineFactory(LocalEngineSelection selection, string locale, bool enablePreview)
    {
        // Assumes a model file path; MainModelDirectory is not used when building the engine.
        string modelPath = selection.MainModelFilePath!;
        string vadPath = selection.VadPath;
        string? previewPath = enablePreview ? selection.PreviewPath : null;
        string language = GetWhisperLanguage(locale);
        int configuredPreviewMs = enablePreview ? App.GetService<DeveloperSettings>().LocalAsrPreviewIntervalMs : 0;
        // Preview is enabled only when both a preview model and a positive interval exist;
        // otherwise both become null and 0 so keys compare equal. For example, 500 ms with no
        // preview model becomes (null, 0).
        if (previewPath == null || configuredPreviewMs <= 0)
        {
            previewPath = null;
            configuredPreviewMs = 0;
        }

        // The GPU check runs on every call, so if the GPU result or developer setting changes, the
        // key changes and the next request reloads the engine.
        bool useGpu = ResolveUseGpu();
        var key = (modelPath, vadPath, previewPath, language, useGpu, configuredPreviewMs);
        var options = new WhisperEngineOptions
        {
            Language = language,
            UseGpu = useGpu,
            PreviewInterval = TimeSpan.FromMilliseconds(configuredPreviewMs),
        };

        Func<IAsrEngine> createEngine = () => WhisperEngineFactory.Create(modelPath, vadPath, options, previewPath);
        return (key, createEngine);
    }

    /// <summary>
    /// Invalidates the cached engine. Call when ModelPathUsed changes.
    /// </summary>
    public void InvalidateCache()
    {
        // Blocks synchronously, so calling it while GetOrCreateEngineAsync holds the semaphore
        // waits until that load finishes.
        mSemaphore.Wait();
        try
        {
            mEngine?.Dispose();
            mEngine = null;
            mCacheKey = null;
        }
        finally
        {
            mSemaphore.Release();
        }
    }

    public void Dispose()
    {
        // Must run before the semaphore is disposed, because InvalidateCache waits on it.
        InvalidateCache();
        mSemaphore.Dispose();
    }

    /// <summary>
    /// Maps locale to Whisper-supported language code (2-letter ISO 639-1).
    /// Whisper accepts: "en", "zh", "auto", etc.
    /// </summary>
    private static string GetWhisperLanguage(string locale)
    {
        if (string.IsNullOrWhiteSpace(locale))
        {
            return "en";
        }

        int dashIdx = locale.IndexOf('-');
        // Keeps the text before the first dash, lower-cased: "zh-TW" becomes "zh". A leading dash
        // (index 0) keeps the whole string.
        return (dashIdx > 0 ? locale[..dashIdx] : locale).ToLowerInvariant();
    }

    /// <summary>
    /// Decides whether to use GPU (CUDA) for inference based on architecture and hardware availability.
    /// ARM64: CUDA is not supported by the native DLL, so always uses CPU.
    /// x64: Enumerates GPU devices; uses GPU only if at least one capable device is found.
    /// Developer controls: DeveloperSettings.LocalAsrUseGpu = false forces CPU on x64.
    /// </summary>
    private static bool ResolveUseGpu()
    {
        // ARM64 does not support CUDA – Whisper native DLL is CPU-only on ARM64
        if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
        {
            return false;
        }

        DeveloperSettings settings = App.GetService<DeveloperSettings>();

        // Developer override: explicit disable
        if (!settings.LocalAsrUseGpu)
        {
            return false;
        }

        // x64: check if GPU hardware is available at runtime
        try
        {
            // Any failure while enumerating GPU devices is logged and falls back to CPU instead of
            // failing the load.
            return WhisperDeviceHelper.GetGpuDevices().Count > 0;
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(ResolveUseGpu));
            return false;
        }
    }
}
