/*
 * Backs the auto-export settings page. When it is constructed, it copies each stored value from
 * the AutoExportFileSettings service into observable properties that the page binds to. Edits stay
 * in these properties until the window's OK handler writes them back and saves.
 */
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

public partial class AutoExportFilesSettingsPageViewModel : BasePageViewModel
{
	[ObservableProperty] private bool _isEnabled;
	[ObservableProperty] private string _folderPath;
	/// <summary>
	/// These true initializers apply only until the constructor overwrites them with the stored
	/// settings.
	/// </summary>
	[ObservableProperty] private bool _hasAudioM4a = true;
	[ObservableProperty] private bool _hasTranscriptDOCX = true;
	[ObservableProperty] private bool _hasTranscriptXLSX;
	[ObservableProperty] private bool _hasTranscriptCSV;
	[ObservableProperty] private bool _hasTranscriptTXT;
	[ObservableProperty] private bool _hasTranscriptSRT;
	[ObservableProperty] private bool _hasSummaryDOCX = true;
	[ObservableProperty] private bool _hasSummaryTXT;
	
	public AutoExportFilesSettingsPageViewModel()
	{
		// The page sees only copies, so edits leave the service untouched until OK is clicked.
		var settings = App.GetService<AutoExportFileSettings>();
		
		IsEnabled = settings.IsEnabled;
		FolderPath = settings.FolderPath;
		HasAudioM4a = settings.HasAudioM4a;
		HasTranscriptDOCX = settings.HasTranscriptDOCX;
		HasTranscriptXLSX = settings.HasTranscriptXLSX;
		HasTranscriptCSV = settings.HasTranscriptCSV;
		HasTranscriptTXT = settings.HasTranscriptTXT;
		HasTranscriptSRT = settings.HasTranscriptSRT;
		HasSummaryDOCX = settings.HasSummaryDOCX;
		HasSummaryTXT = settings.HasSummaryTXT;
	}
}
