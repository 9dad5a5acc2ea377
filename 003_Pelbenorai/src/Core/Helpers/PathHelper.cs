/*
 * Builds the file and folder paths the app reads and writes, from three roots: Assets folders
 * under the install directory, an app folder under LocalApplicationData, and a per-user folder
 * below a workspace chosen by license mode. Fixed locations are static readonly fields computed
 * once at type initialization. User-scoped paths are properties recomputed on each read from the
 * current workspace root and user id. Callers pick the mode with SetUserFolderMode and the user
 * with SetCurrentUser; EnsureUserDirectoriesExist then creates the audios and data subfolders.
 * Changing either value redirects later user-scoped paths without moving existing files.
 */
using System;
using System.IO;
using System.Linq;
using Pelbenor.ai.Core.Models;
using com.dormetro.windows.license.enums;

namespace Pelbenor.ai.Core.Helpers;

internal class PathHelper
{
    /// <summary>
    /// Rooted at AppContext.BaseDirectory, the application's base folder, not the current working
    /// directory.
    /// </summary>
    public static readonly string AppAssetsDir = Path.Combine(AppContext.BaseDirectory, "Assets");
    public static readonly string AppAssetsOptionalDir = Path.Combine(AppContext.BaseDirectory, "Assets-Optional");
    public static readonly string AppWindowIco = Path.Combine(AppAssetsDir, "AppIcon.ico");
    public static readonly string AppGlossariesDir = Path.Combine(AppAssetsDir, "Glossary");
    public static readonly string AppIconDir = Path.Combine(AppAssetsDir, "Svgs", "Preset");


    //// public folder data: APPDATA->DORMETRO
    public static readonly string DormetroAppDataOutputFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DORMETRO");
    public static readonly string VocalAssistantOutputFolder = Path.Combine(DormetroAppDataOutputFolder, "VocalAssistant");
    public static readonly string PersonalUserWorkspaceFolder = Path.Combine(VocalAssistantOutputFolder, "users");
    public static readonly string EnterpriseUserWorkspaceFolder = Path.Combine(VocalAssistantOutputFolder, "enterprise-users");
    /// <summary>
    /// volatile so a mode change written on one thread is seen by UserWorkspaceFolder reads on
    /// other threads; starts in personal mode.
    /// </summary>
    private static volatile string _userWorkspaceFolder = PersonalUserWorkspaceFolder;
    public static string UserWorkspaceFolder => _userWorkspaceFolder;

    /// <summary>
    /// Values other than Personal and Enterprise fall back to the personal workspace. Only the root
    /// changes here; no folder is created.
    /// </summary>
    public static void SetUserFolderMode(LicenseModeEnum mode)
    {
        switch (mode)
        {
            case LicenseModeEnum.Personal:
                _userWorkspaceFolder = PersonalUserWorkspaceFolder;
                break;
            case LicenseModeEnum.Enterprise:
                _userWorkspaceFolder = EnterpriseUserWorkspaceFolder;
                break;
            default:
                _userWorkspaceFolder = PersonalUserWorkspaceFolder;
                break;
        }
    }

    public static readonly string MyWebView2Folder = Path.Combine(VocalAssistantOutputFolder, "WebView2");
    public static readonly string MyWinUIExPersistencePath = Path.Combine(VocalAssistantOutputFolder, "WinUIExPersistence.json");
    public static readonly string MyWordSetsPath = Path.Combine(VocalAssistantOutputFolder, "wordsets.json");
    public static readonly string MySTTLogPath = Path.Combine(VocalAssistantOutputFolder, "logfile.txt");
    public static readonly string MyLocalModelsFolder = Path.Combine(VocalAssistantOutputFolder, "LocalModels");

    //// user data in the user workspace folder -> userId
    static string _currentUserId = "";
    public static void SetCurrentUser(string userId)
    {
        _currentUserId = userId;

        if (!Directory.Exists(UserWorkspaceFolder))
        {
            Directory.CreateDirectory(UserWorkspaceFolder);
        }
        if (!Directory.Exists(UserOutputFolder))
        {
            Directory.CreateDirectory(UserOutputFolder);
        }
    }
    public static string GetCurrentUserId()
    {
        return _currentUserId;
    }

    /// <summary>
    /// Recomputed on each read from the volatile root and _currentUserId, so this and every path
    /// below follow the latest SetUserFolderMode and SetCurrentUser calls.
    /// </summary>
    public static string UserOutputFolder => Path.Combine(UserWorkspaceFolder, _currentUserId);
    public static string MyAudioDataOutputFolder => Path.Combine(UserOutputFolder, "audios");
    public static string MyDetailDataOutputFolder => Path.Combine(UserOutputFolder, "data");
    public static string MyLibraryPath => Path.Combine(UserOutputFolder, "library.json");
    public static string MySummaryTemplatesFolder => Path.Combine(UserOutputFolder, "SummaryTemplates");
    public static string MyAiTranslationLibraryPath => Path.Combine(UserOutputFolder, "library_ai_translation.json");
    public static string MyAiChatLibraryPath => Path.Combine(UserOutputFolder, "library_ai_chat.json");
    public static string MyVisualNotesFolder => Path.Combine(UserOutputFolder, "VisualNotes");
    public static string MyVisualSummaryBatchJobsPath => Path.Combine(UserOutputFolder, "VisualSummaryBatchJobs.json");
    public static string MyBatchVisualSummaryResultsFolder => Path.Combine(UserOutputFolder, "BatchVisualSummaryResults");
    /// <summary>
    /// Job id "j1" maps to BatchVisualSummaryResults\j1.png inside the user folder.
    /// </summary>
    public static string GetBatchVisualSummaryResultPath(string jobId) => Path.Combine(MyBatchVisualSummaryResultsFolder, jobId + ".png");
    public static string MyFileTranscriptionBatchJobsPath => Path.Combine(UserOutputFolder, "FileTranscriptionBatchJobs.json");
    public static string MyFileTranscriptionLastConfigPath => Path.Combine(UserOutputFolder, "FileTranscriptionLastConfig.json");
    public static string MyBatchJobLastSeenPath => Path.Combine(UserOutputFolder, "BatchJobLastSeen.json");
    public static string BatchAudioStagingFolder => Path.Combine(UserOutputFolder, "BatchAudioStaging");
    public static string GetBatchAudioStagingPath(string fileName) => Path.Combine(BatchAudioStagingFolder, fileName);
    /// <summary>
    /// Joins Uuid, suffix and locale: Uuid "abc", suffix "_v" and locale "en-US" give
    /// "abc_v_en-US.png" in VisualNotes.
    /// </summary>
    public static string GetVisualNoteFilePath(Transcript transcript, string suffix, string locale)
    {
        return Path.Combine(MyVisualNotesFolder, $"{transcript.Uuid}{suffix}_{locale}.png");
    }

    public static string GetAudioFilePath(string fileName)
    {
        try
        {
            // Path.GetFileName drops any directory part, so both ..\x.wav and C:\a\x.wav become
            // x.wav inside the audios folder.
            var safe = Path.GetFileName(fileName);
            return Path.Combine(MyAudioDataOutputFolder, safe);
        }
        catch (Exception)
        {
            // Any exception from the path calls yields an empty string instead of a path.
            return "";
        }
    }

    public static string GetDetailDataFilePath(string fileName)
    {
        // ".json" is always appended: "42" becomes data\42.json, and "42.json" would become
        // 42.json.json.
        return Path.Combine(MyDetailDataOutputFolder, fileName + ".json");
    }

    /// <summary>
    /// Targets the folder for the id last passed to SetCurrentUser, under the current mode's
    /// workspace.
    /// </summary>
    public static void EnsureUserDirectoriesExist()
    {
        if (!Directory.Exists(UserOutputFolder))
        {
            Directory.CreateDirectory(UserOutputFolder);
        }

        if (!Directory.Exists(MyAudioDataOutputFolder))
        {
            Directory.CreateDirectory(MyAudioDataOutputFolder);
        }

        if (!Directory.Exists(MyDetailDataOutputFolder))
        {
            Directory.CreateDirectory(MyDetailDataOutputFolder);
        }
    }

    /// <summary>
    /// Unpackaged runs use the same LocalApplicationData\DORMETRO\VocalAssistant root as the output
    /// folders. Packaged runs use the bare LocalApplicationData path.
    /// </summary>
    public static string UserLocalDataFolder
    {
        get
        {
            bool isPackaged = PackageHelper.IsAppPackaged();
            if (!isPackaged)
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DORMETRO", "VocalAssistant");
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }
    }

    public static string UserDesktopFolder => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

    public static string LoggerFolder
    {
        get
        {
            // Created on every read if it is missing, so callers can write logs at once; packaged
            // runs get Logs directly under LocalApplicationData.
            var logsFolder = Path.Combine(UserLocalDataFolder, "Logs");
            if (!Directory.Exists(logsFolder))
            {
                Directory.CreateDirectory(logsFolder);
            }
            return logsFolder;
        }
    }

    /// <summary>
    /// Checks if a user directory exists in the workspace
    /// </summary>
    public static bool UserFolderExists(string userId)
    {
        // Looks only in the current mode's workspace, so an id that exists only under the other
        // mode returns false.
        return Directory.Exists(Path.Combine(UserWorkspaceFolder, userId));
    }

    /// <summary>
    /// Lists all existing user directory names in the workspace.
    /// </summary>
    public static string[] GetExistingUserIds()
    {
        // Returns an empty array when the workspace folder has not been created yet.
        if (!Directory.Exists(UserWorkspaceFolder)) return [];
        // Yields bare folder names, not full paths, for the current mode's workspace.
        return Directory.GetDirectories(UserWorkspaceFolder)
            .Select(Path.GetFileName)
            .Where(name => !string.IsNullOrEmpty(name))
            .ToArray()!;
    }

    internal static string UserId = "DefaultUser";
}
