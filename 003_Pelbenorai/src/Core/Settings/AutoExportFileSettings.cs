/*
 * Holds the persisted auto-export choices as JSON: an on/off switch, a target folder, and one flag
 * per output (audio, transcript and summary formats).
 */
using System;
using Nucs.JsonSettings;
using Windows.Storage;

namespace Pelbenor.ai.Core.Settings;

public partial class AutoExportFileSettings : JsonSettings
{
    public override string FileName { get; set; } = "AutoExportFileSettings.json";

    public bool IsEnabled { get; set; } = false;

    /// <summary>
    /// Backing field. It may be null or blank, and the getter treats either as unset.
    /// </summary>
    private string? fieldFolderPath; // 自動保存パスのフィールド
    public string FolderPath
    {
        // A stored path is returned only if it is not blank. Otherwise each read falls back to the
        // user's Documents folder, so callers never get an empty path, and the field itself stays
        // unset.
        get
        {
            if (!string.IsNullOrWhiteSpace(fieldFolderPath))
            {
                return fieldFolderPath;
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
        set
        {
            fieldFolderPath = value;
        }
    }

    public bool HasAudioM4a { get; set; } = true; 
    public bool HasTranscriptDOCX { get; set; } = true;
    public bool HasTranscriptXLSX { get; set; } = false;
    public bool HasTranscriptCSV { get; set; } = false;
    public bool HasTranscriptTXT { get; set; } = false;
    public bool HasTranscriptSRT { get; set; } = false;
    public bool HasSummaryDOCX { get; set; } = true;
    public bool HasSummaryTXT { get; set; } = false;

}
