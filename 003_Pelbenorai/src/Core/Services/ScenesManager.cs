/*
 * Reads five scene configurations from JSON files in PathHelper.VocalAssistantOutputFolder when
 * the manager is built, calls EnsureConfig on each, and exposes them as properties, with a sixth
 * scene built in memory. Callers reach one instance through the static shared field. Each mutating
 * method changes the in-memory config first and then calls Save on that same config object, so the
 * file for that scene is rewritten on every edit.
 */
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services;

class ScenesManager
{
    public ScenesManager()
    {
        // Each file-backed scene follows the same order: build the path from its DefaultFileName,
        // load, then EnsureConfig before the property is used.
        var recordPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, TranscriberConfigForRecord.DefaultFileName);
        this.SceneForRecord = JsonSettingsSafe.LoadOrDefault<TranscriberConfigForRecord>(recordPath);
        this.SceneForRecord.EnsureConfig();

        var importPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, TranscriberConfigForImport.DefaultFileName);
        this.SceneForImport = JsonSettingsSafe.LoadOrDefault<TranscriberConfigForImport>(importPath);
        this.SceneForImport.EnsureConfig();

        var pelbenorCam4KPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, TranscriberConfigForPelbenorCam4K.DefaultFileName);
        this.SceneForPelbenorCam4K = JsonSettingsSafe.LoadOrDefault<TranscriberConfigForPelbenorCam4K>(pelbenorCam4KPath);
        this.SceneForPelbenorCam4K.EnsureConfig();

        var vocalTranscriberPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, TranscriberConfigForVocalTranscriber.DefaultFileName);
        this.SceneForVocalTranscriber = JsonSettingsSafe.LoadOrDefault<TranscriberConfigForVocalTranscriber>(vocalTranscriberPath);
        this.SceneForVocalTranscriber.EnsureConfig();

        var customConfigPath = Path.Combine(PathHelper.VocalAssistantOutputFolder, TranscriberConfigForCustom.DefaultFileName);
        this.ScenesForCustom = JsonSettingsSafe.LoadOrDefault<TranscriberConfigForCustom>(customConfigPath);
        this.ScenesForCustom.EnsureConfig();

        // 專屬情境不讀檔，直接建構。
        ScenesForTallevik = new TranscriberConfigForTallevik();
        // This scene is rebuilt on every construction, and no method in this class saves it.
        ScenesForTallevik.EnsureConfig();
    }

    #region 來源實體
    public TranscriberConfigForRecord SceneForRecord { get; private set; }
    public TranscriberConfigForImport SceneForImport { get; private set; }
    public TranscriberConfigForPelbenorCam4K SceneForPelbenorCam4K { get; private set; }
    public TranscriberConfigForVocalTranscriber SceneForVocalTranscriber { get; private set; }
    public TranscriberConfigForCustom ScenesForCustom { get; private set; }
    public TranscriberConfigForTallevik ScenesForTallevik { get; private set; }
    #endregion

    /// <summary>
    /// The whole custom-scene file is saved after each single add.
    /// </summary>
    public void AddCustomScene(TranscriberConfig scene)
    {
        this.ScenesForCustom.Config.Add(scene);
        this.ScenesForCustom.Save();
    }

    /// <summary>
    /// Save runs even when the scene was not in the list and nothing was removed.
    /// </summary>
    public void RemoveCustomScene(TranscriberConfig scene)
    {
        this.ScenesForCustom.Config.Remove(scene);
        this.ScenesForCustom.Save();
    }

    /// <summary>
    /// Replaces in place, so order is kept: if oldScene sits at index 2, newScene takes slot 2.
    /// When IndexOf returns -1, nothing changes and nothing is saved.
    /// </summary>
    public void UpdateCustomScene(TranscriberConfig oldScene, TranscriberConfig newScene)
    {
        var index = this.ScenesForCustom.Config.IndexOf(oldScene);

        if (index >= 0 && index < this.ScenesForCustom.Config.Count)
        {
            this.ScenesForCustom.Config[index] = newScene;

            this.ScenesForCustom.Save();
        }
    }

    /// <summary>
    /// Single-scene kinds swap the whole Config object and then save.
    /// </summary>
    public void UpdateSceneForRecord(TranscriberConfig newScene)
    {
        this.SceneForRecord.Config = newScene;
        this.SceneForRecord.Save();
    }

    public void UpdateSceneForImport(TranscriberConfig newScene)
    {
        this.SceneForImport.Config = newScene;
        this.SceneForImport.Save();
    }

    public void UpdateSceneForPelbenorCam4K(TranscriberConfig newScene)
    {
        this.SceneForPelbenorCam4K.Config = newScene;
        this.SceneForPelbenorCam4K.Save();
    }

    public void UpdateSceneForVocalTranscriber(TranscriberConfig newScene)
    {
        this.SceneForVocalTranscriber.Config = newScene;
        this.SceneForVocalTranscriber.Save();
    }

    /// <summary>
    /// Created when the class is first used, so all the scene files are read at that moment.
    /// </summary>
    public static ScenesManager shared = new();
}
