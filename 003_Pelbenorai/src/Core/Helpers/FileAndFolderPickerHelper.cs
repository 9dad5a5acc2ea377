using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// Provides helper methods for file and folder picker operations in the application.
/// </summary>
public class FileAndFolderPickerHelper
{
    /// <summary>
    /// Creates a new instance of the <see cref="FileSavePicker"/> class.
    /// </summary>
    /// <param name="window">The window to which the file save picker will be attached.</param>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeChoices">The dictionary containing the file types to filter by.</param>
    /// <param name="suggestedFileName">The suggested file name.</param>
    /// <param name="defaultFileExtension">Default (primary) file extension, in format '.ext'</param>
    /// <param name="suggestedStartLocation">The suggested start location.</param>
    /// <returns>A new instance of the FileSavePicker class.</returns>
    static FileSavePicker FileSavePicker(Window window, nint windowHandle,
                    IDictionary<string, IList<string>> fileTypeChoices,
                    string suggestedFileName, string defaultFileExtension,
                    PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        FileSavePicker fileSavePicker = new()
        {
            SuggestedStartLocation = suggestedStartLocation
        };
        foreach (KeyValuePair<string, IList<string>> fileTypeChoice in fileTypeChoices)
        {
            // The keys come from a dictionary, so they are already unique. Each key is the label
            // shown in the type list, and its list gives the extensions saved under that label.
            fileSavePicker.FileTypeChoices.Add(fileTypeChoice.Key, fileTypeChoice.Value);
        }
        // A null or empty name leaves the picker's own default in place instead of assigning an
        // empty suggestion.
        if (!string.IsNullOrEmpty(suggestedFileName))
        {
            fileSavePicker.SuggestedFileName = suggestedFileName;
        }
        // Same rule for the extension: it is set only when non-empty, and it is expected in the
        // form ".ext".
        if (!string.IsNullOrEmpty(defaultFileExtension))
        {
            fileSavePicker.DefaultFileExtension = defaultFileExtension;
        }

        // Initialize the file picker with the window handle (HWND).
        if (window is null)
        {
            // The overloads that take a handle pass a null window, so this branch uses the
            // caller's HWND directly. A desktop WinUI app must bind the picker to an owner window
            // before showing it.
            WinRT.Interop.InitializeWithWindow.Initialize(fileSavePicker, windowHandle);
        }
        // Initialize the file picker with the window handle (HWND).
        if (windowHandle == 0) // IntPtr.Zero
        {
            // The overloads that take a window pass 0 as the handle, so the HWND is read from the
            // window here. Every public overload sets exactly one of the two, so only one of these
            // branches runs for them.
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(window);
            WinRT.Interop.InitializeWithWindow.Initialize(fileSavePicker, hwnd);
        }

        return fileSavePicker;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="FileOpenPicker"/> class.
    /// </summary>
    /// <param name="window">The window to which the file open picker will be attached.</param>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeFilter">The list of file type extensions to filter the files by.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the file open picker.</param>
    /// <param name="pickerViewMode">The view mode for the file open picker.</param>
    /// <returns>A new instance of the <see cref="FileOpenPicker"/> class.</returns>
    static FileOpenPicker FileOpenPicker(Window window, nint windowHandle,
                                         IList<string> fileTypeFilter,
                                         PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder,
                                         PickerViewMode pickerViewMode = PickerViewMode.Thumbnail)
    {
        FileOpenPicker fileOpenPicker = new()
        {
            ViewMode = pickerViewMode,
            SuggestedStartLocation = suggestedStartLocation
        };

        // Initialize the file picker with the window handle (HWND).
        if (window is null)
        {
            // Same rule as for the save picker: a null window means the given handle is the owner.
            WinRT.Interop.InitializeWithWindow.Initialize(fileOpenPicker, windowHandle);
        }
        // Initialize the file picker with the window handle (HWND).
        if (windowHandle == 0) // IntPtr.Zero
        {
            // A handle of 0 means the owner is looked up from the window.
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(window);
            WinRT.Interop.InitializeWithWindow.Initialize(fileOpenPicker, hwnd);
        }
        // The filters are added after the picker is bound to its window. The order of these two
        // steps does not matter, but the picker needs at least one filter entry, or picking fails.
        foreach (var fileType in fileTypeFilter)
        {
            fileOpenPicker.FileTypeFilter.Add(fileType);
        }

        return fileOpenPicker;
    }

    /// <summary>
    /// Creates a new instance of the FolderPicker class.
    /// </summary>
    /// <param name="window">The parent window.</param>
    /// <param name="windowHandle">The window handle.</param>
    /// <param name="fileTypeFilter">The list of file types to filter.</param>
    /// <param name="suggestedStartLocation">The suggested start location.</param>
    /// <param name="pickerViewMode">The picker view mode.</param>
    /// <returns>A new instance of the FolderPicker class.</returns>
    private static FolderPicker FolderPicker(Window window, nint windowHandle,
                                             IList<string> fileTypeFilter = null,
                                             PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder,
                                             PickerViewMode pickerViewMode = PickerViewMode.Thumbnail)
    {
        FolderPicker folderPicker = new();

        // Initialize the file picker with the window handle (HWND).
        if (window is null)
        {
            // The folder picker follows the same owner rule: a null window means the handle is
            // used.
            WinRT.Interop.InitializeWithWindow.Initialize(folderPicker, windowHandle);
        }
        // Initialize the file picker with the window handle (HWND).
        if (windowHandle == 0) // IntPtr.Zero
        {
            // A handle of 0 means the HWND is taken from the window.
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(window);
            WinRT.Interop.InitializeWithWindow.Initialize(folderPicker, hwnd);
        }

        // A null filter list on the folder picker is allowed and replaced by a wildcard.
        if (fileTypeFilter != null)
        {
            foreach (var fileType in fileTypeFilter)
            {
                folderPicker.FileTypeFilter.Add(fileType);
            }
        }
        else
        {
            // "*" lets every file show while browsing folders. The folder picker needs at least
            // one filter entry before it is shown.
            folderPicker.FileTypeFilter.Add("*");
        }

        // These are set after initialization; the save and open pickers set them in their
        // initializers instead. Both orders behave the same.
        folderPicker.SuggestedStartLocation = suggestedStartLocation;
        folderPicker.ViewMode = pickerViewMode;
        return folderPicker;
    }

    /// <summary>
    /// Picks a save file asynchronously with the specified file type choices.
    /// </summary>
    /// <param name="window">The window object.</param>
    /// <param name="fileTypeChoices">A dictionary mapping file type names to their corresponding file extensions.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the file picker. (default is ComputerFolder)</param>
    /// <returns>The saved file.</returns>
    public static async Task<StorageFile> PickSaveFileAsync(Window window,
                                                IDictionary<string, IList<string>> fileTypeChoices,
                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        var storageFile = await FileSavePicker(window, 0, fileTypeChoices, null, null, suggestedStartLocation).PickSaveFileAsync();
        // The task result is null when the user cancels the dialog, so callers must check for null
        // before using the file.
        return storageFile;
    }

    /// <summary>
    /// Pick a save file asynchronously.
    /// </summary>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeChoices">The file type choices.</param>
    /// <param name="suggestedStartLocation">The suggested start location. </param>
    /// <returns>The saved file.</returns>
    public static async Task<StorageFile> PickSaveFileAsync(nint windowHandle,
                                                IDictionary<string, IList<string>> fileTypeChoices,
                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        // A null window makes FileSavePicker bind to windowHandle, which must be a real HWND here.
        var storageFile = await FileSavePicker(null, windowHandle, fileTypeChoices, null, null, suggestedStartLocation).PickSaveFileAsync();
        return storageFile;
    }

    /// <summary>
    /// Saves a file asynchronously.
    /// </summary>
    /// <param name="window">The window object.</param>
    /// <param name="fileTypeChoices">The dictionary mapping file type names to their corresponding file extensions.</param>
    /// <param name="suggestedFileName">The suggested file name.</param>
    /// <param name="suggestedStartLocation">The suggested starting location for the file picker.(default is ComputerFolder)</param>
    /// <returns>The saved storage file.</returns>
    public static async Task<StorageFile> PickSaveFileAsync(Window window,
                                                IDictionary<string, IList<string>> fileTypeChoices,
                                                string suggestedFileName,
                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        var storageFile = await FileSavePicker(window, 0, fileTypeChoices, suggestedFileName, null, suggestedStartLocation).PickSaveFileAsync();
        return storageFile;
    }

    /// <summary>
    /// Saves a file asynchronously using the provided window handle, file type choices, suggested file name, and suggested start location.
    /// </summary>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeChoices">The file type choices dictionary.</param>
    /// <param name="suggestedFileName">The suggested file name.</param>
    /// <param name="suggestedStartLocation">The suggested start location.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the saved file.</returns>
    public static async Task<StorageFile> PickSaveFileAsync(nint windowHandle,
                                                IDictionary<string, IList<string>> fileTypeChoices,
                                                string suggestedFileName,
                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        var storageFile = await FileSavePicker(null, windowHandle, fileTypeChoices, suggestedFileName, null, suggestedStartLocation).PickSaveFileAsync();
        return storageFile;
    }

    /// <summary>
    /// Saves a file asynchronously and returns the saved storage file.
    /// </summary>
    /// <param name="window">The window object.</param>
    /// <param name="fileTypeChoices">The dictionary containing file type choices.</param>
    /// <param name="suggestedFileName">The suggested file name.</param>
    /// <param name="defaultFileExtension">Default (primary) file extension, in format '.ext'</param>
    /// <param name="suggestedStartLocation">The suggested starting location for the file picker.(default is ComputerFolder)</param>
    /// <returns>The saved storage file.</returns>
    public static async Task<StorageFile> PickSaveFileAsync(Window window,
                                                IDictionary<string, IList<string>> fileTypeChoices,
                                                string suggestedFileName,
                                                string defaultFileExtension,
                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        var storageFile = await FileSavePicker(window, 0, fileTypeChoices, suggestedFileName, defaultFileExtension, suggestedStartLocation).PickSaveFileAsync();
        return storageFile;
    }

    /// <summary>
    /// Saves a file asynchronously using the provided window handle, file type choices, suggested file name, and suggested start location.
    /// </summary>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeChoices">The file type choices.</param>
    /// <param name="suggestedFileName">The suggested file name.</param>
    /// <param name="defaultFileExtension">Default (primary) file extension, in format '.ext'</param>
    /// <param name="suggestedStartLocation">The suggested start location.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the saved file.</returns>
    public static async Task<StorageFile> PickSaveFileAsync(nint windowHandle,
                                                IDictionary<string, IList<string>> fileTypeChoices,
                                                string suggestedFileName,
                                                string defaultFileExtension,
                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder)
    {
        var storageFile = await FileSavePicker(null, windowHandle, fileTypeChoices, suggestedFileName, defaultFileExtension, suggestedStartLocation).PickSaveFileAsync();
        return storageFile;
    }

    /// <summary>
    /// Pick multiple files asynchronously based on the specified parameters.
    /// </summary>
    /// <param name="window">The window handle.</param>
    /// <param name="fileTypeFilter">The list of file types to filter the files by.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the file picker.</param>
    /// <param name="pickerViewMode">The view mode of the file picker. (default is Thumbnail)</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a read-only list of picked files.</returns>
    public static async Task<IReadOnlyList<StorageFile>> PickMultipleFilesAsync(Window window,
                                                                                IList<string> fileTypeFilter,
                                                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder,
                                                                                PickerViewMode pickerViewMode = PickerViewMode.Thumbnail)
    {
        // Returns an empty list, not null, when the user cancels without selecting anything.
        var pickedFiles = await FileOpenPicker(window, 0, fileTypeFilter, suggestedStartLocation, pickerViewMode).PickMultipleFilesAsync();
        return pickedFiles;
    }

    /// <summary>
    /// Pick multiple files asynchronously.
    /// </summary>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeFilter">The list of file types to filter the files by.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the file picker.</param>
    /// <param name="pickerViewMode">The view mode for the file picker. (default is Thumbnail)</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a read-only list of picked files.</returns>
    public static async Task<IReadOnlyList<StorageFile>> PickMultipleFilesAsync(nint windowHandle,
                                                                                IList<string> fileTypeFilter,
                                                                                PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder,
                                                                                PickerViewMode pickerViewMode = PickerViewMode.Thumbnail)
    {
        var pickedFiles = await FileOpenPicker(null, windowHandle, fileTypeFilter, suggestedStartLocation, pickerViewMode).PickMultipleFilesAsync();
        return pickedFiles;
    }

    /// <summary>
    /// Picks a single file asynchronously using a file picker dialog.
    /// </summary>
    /// <param name="window">The owner window of the file picker dialog.</param>
    /// <param name="fileTypeFilter">The list of file types to filter.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the file picker.</param>
    /// <param name="pickerViewMode">The view mode of the file picker. (default is Thumbnail)</param>
    /// <returns>The picked file.</returns>
    public static async Task<StorageFile> PickSingleFileAsync(Window window,
                                                              IList<string> fileTypeFilter,
                                                              PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder, // default is ComputerFolder
                                                              PickerViewMode pickerViewMode = PickerViewMode.Thumbnail) // default is Thumbnail
    {
        // Null when the dialog is cancelled.
        var pickedFile = await FileOpenPicker(window, 0, fileTypeFilter, suggestedStartLocation, pickerViewMode).PickSingleFileAsync();

        return pickedFile;
    }

    /// <summary>
    /// Picks a single file asynchronously.
    /// </summary>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeFilter">The list of file types to filter by.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the file picker.</param>
    /// <param name="pickerViewMode">The view mode of the file picker. (default is Thumbnail)</param>
    /// <returns>The picked file.</returns>
    public static async Task<StorageFile> PickSingleFileAsync(nint windowHandle,
                                                              IList<string> fileTypeFilter,
                                                              PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder, // default is ComputerFolder
                                                              PickerViewMode pickerViewMode = PickerViewMode.Thumbnail) // default is Thumbnail
    {
        var pickedFile = await FileOpenPicker(null, windowHandle, fileTypeFilter, suggestedStartLocation, pickerViewMode).PickSingleFileAsync();
        return pickedFile;
    }


    /// <summary>
    /// Picks single folder asynchronously.
    /// </summary>
    /// <param name="window">The window object.</param>
    /// <param name="fileTypeFilter">The list of file types filter.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the folder picker.</param>
    /// <param name="pickerViewMode">The view mode of the folder picker.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the picked storage folder.</returns>
    public static async Task<StorageFolder> PickSingleFolderAsync(Window window,
                                                                  IList<string> fileTypeFilter = null,
                                                                  PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder, // default is ComputerFolder
                                                                  PickerViewMode pickerViewMode = PickerViewMode.Thumbnail) // default is Thumbnail
    {
        // Null when the user closes the dialog without choosing a folder.
        var pickedFolder = await FolderPicker(window, 0, fileTypeFilter, suggestedStartLocation, pickerViewMode).PickSingleFolderAsync();
        return pickedFolder;
    }

    /// <summary>
    /// Picks single folder asynchronously.
    /// </summary>
    /// <param name="windowHandle">We can retrieve the window handle in the 'OnActivated' event.</param>
    /// <param name="fileTypeFilter">The list of file types filter.</param>
    /// <param name="suggestedStartLocation">The suggested start location for the folder picker.</param>
    /// <param name="pickerViewMode">The view mode of the folder picker.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the picked storage folder.</returns>
    public static async Task<StorageFolder> PickSingleFolderAsync(nint windowHandle,
                                                                  IList<string> fileTypeFilter = null,
                                                                  PickerLocationId suggestedStartLocation = PickerLocationId.ComputerFolder, // default is ComputerFolder
                                                                  PickerViewMode pickerViewMode = PickerViewMode.Thumbnail)// default is Thumbnail
    {
        var pickedFolder = await FolderPicker(null, windowHandle, fileTypeFilter, suggestedStartLocation, pickerViewMode).PickSingleFolderAsync();
        return pickedFolder;
    }

    /// <summary>
    /// 音訊探測結果：是否偵測到音軌，以及容器長度。
    /// </summary>
    public readonly record struct AudioProbeResult(bool HasAudioTrack, TimeSpan Duration);

    /// <summary>
    /// One logger is shared by all calls. It is named after this class, so probe warnings can be
    /// filtered by that name.
    /// </summary>
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// WAV 走 WaveFileReader；其餘副檔名（或 WAV 解析失敗時）走 MediaFoundationReader。
    /// </summary>
    private static NAudio.Wave.WaveStream OpenProbeReader(string path)
    {
        // The extension decides only which reader is tried first. The comparison ignores case, so
        // ".WAV" and ".wav" both take the WaveFileReader path.
        if (string.Equals(System.IO.Path.GetExtension(path), ".wav", StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                return new NAudio.Wave.WaveFileReader(path);
            }
            catch
            {
                // 副檔名與實際內容不符時，改由 MediaFoundationReader 依內容判別容器。
            }
        }
        // Reached for every non-WAV extension and for WAV files that WaveFileReader rejected. Any
        // exception from here propagates to TryProbeReader.
        return new NAudio.Wave.MediaFoundationReader(path);
    }

    private static long SafeGetFileLength(string path)
    {
        // Returns -1 when the size cannot be read, so building the log message never throws a
        // second time after the probe has already failed.
        try { return new System.IO.FileInfo(path).Length; }
        catch { return -1; }
    }

    /// <summary>
    /// 快速探測音訊容器的可用音軌與長度（不做完整 decode），失敗回 (false, Zero)。
    /// 讀取器探測不到長度時，改讀檔案的音樂屬性補上音軌與長度。
    /// 判定無音軌時附帶容器/長度診斷訊息寫入 log。
    /// </summary>
    public static async Task<AudioProbeResult> ProbeAudioAsync(string path, CancellationToken cancellationToken = default)
    {
        // An empty path or a missing file returns (false, Zero) straight away, without touching
        // either reader and without logging.
        if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
        {
            // A missing file gives the same result as a file with no audio, so callers cannot tell
            // the two apart from the result alone.
            return new AudioProbeResult(false, TimeSpan.Zero);
        }
        bool hasAudioTrack = false;
        TimeSpan duration = TimeSpan.Zero;
        Exception probeError = null;

        // This local function captures probeError and assigns it on the worker thread. The value
        // is read only after the await below has completed, so the write is visible by then.
        TimeSpan? TryProbeReader()
        {
            try
            {
                // Checked before the file is opened, so a request cancelled while the work was
                // queued does no I/O and surfaces as OperationCanceledException rather than as a
                // probe failure.
                cancellationToken.ThrowIfCancellationRequested();
                using NAudio.Wave.WaveStream reader = OpenProbeReader(path);
                // TotalTime comes from the container header or index, not from decoding. The using
                // disposes the reader before the value reaches the caller, so no file handle
                // outlives the probe.
                return reader.TotalTime;
            }
            catch (OperationCanceledException)
            {
                // 取消要往上拋，不能當成「這個檔案無音訊容器」。
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is recorded as the reason and turned into null. Null means
                // "reader could not open the file", which is different from a zero duration.
                probeError = ex;
                return null;
            }
        }

        // Runs the reader on a thread-pool thread so that opening a media file never blocks the
        // caller's UI thread. The token only stops the work from being scheduled. Once the work
        // has started, the check inside TryProbeReader is the only point where cancellation is
        // observed.
        TimeSpan? fromReader = await Task.Run<TimeSpan?>(TryProbeReader, cancellationToken);
        // A non-null result means the reader opened the file, and that alone counts as having an
        // audio track, even if the duration is zero.
        if (fromReader is TimeSpan probeDuration)
        {
            hasAudioTrack = true;
            duration = probeDuration;
        }

        // The property-store fallback runs when the reader failed, and also when it opened the
        // file but reported a duration of zero or less. For example, a reader result of 00:00:00
        // still triggers this lookup to try to fill in the length.
        if (!hasAudioTrack || duration <= TimeSpan.Zero)
        {
            try
            {
                var storageFile = await StorageFile.GetFileFromPathAsync(path);
                var musicProperties = await storageFile.Properties.GetMusicPropertiesAsync();

                // A positive bitrate in the music properties is the only evidence this path uses
                // for an audio track. A zero bitrate leaves hasAudioTrack unchanged, so it never
                // clears a track found by the reader.
                if (musicProperties.Bitrate > 0)
                {
                    hasAudioTrack = true;
                }
                // A positive duration from the reader always wins. The property value is used only
                // when the reader gave nothing usable. For example, a reader result of 00:03:10 is
                // kept even if the properties report 00:03:11.
                if (duration <= TimeSpan.Zero && musicProperties.Duration > TimeSpan.Zero)
                {
                    duration = musicProperties.Duration;
                }
            }
            catch (Exception ex)
            {
                // The ??= keeps the reader's exception when there is one, so the log shows the
                // first failure rather than the fallback's.
                probeError ??= ex;
            }
        }

        // 判定無音訊容器時把原因連同容器識別與長度寫進 log。
        if (!hasAudioTrack && probeError is not null)
        {
            Logger.Warn(probeError, "ProbeAudioAsync 判定無音軌：{0}（副檔名 {1}，實際容器 {2}，大小 {3} bytes）",
                System.IO.Path.GetFileName(path),
                System.IO.Path.GetExtension(path),
                Pelbenor.ai.Core.Audio.AudioContainerSniffer.DetectContainerExtension(path) ?? "無法判讀",
                SafeGetFileLength(path));
        }
        // A duration of zero is possible together with HasAudioTrack true, when neither source
        // could report a length.
        return new AudioProbeResult(hasAudioTrack, duration);
    }
}
