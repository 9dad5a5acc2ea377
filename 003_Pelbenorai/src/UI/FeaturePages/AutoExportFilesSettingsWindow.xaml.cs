/*
 * Shows the auto-export settings page in a 600 by 580 modal window. OK copies each view model
 * value back to the AutoExportFileSettings service, then saves and closes. Cancel closes without
 * copying or saving.
 */
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class AutoExportFilesSettingsWindow : BaseModalWindow
{
	public AutoExportFilesSettingsWindow(BaseWindow parentWindow) : base(parentWindow)
	{
		InitializeComponent();
		this.SetWindowSize(600, 580);
		
		// Gives the hosted page a reference to this window.
		AutoExportFilesSettingsPage.MyWindow = this;

		EnableEscapeToClose = true;
		// This handler is empty, so pressing Escape does nothing further here.
		EscapeKeyPressed += (s, e) =>
		{
		};
	}
	private void CancelButton_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}

	private void OkButton_Click(object sender, RoutedEventArgs e)
	{
		var vm = AutoExportFilesSettingsPage.ViewModel;
		var settings = App.GetService<AutoExportFileSettings>();
		
		settings.IsEnabled = vm.IsEnabled;
		settings.FolderPath = vm.FolderPath;
		settings.HasAudioM4a = vm.HasAudioM4a;
		settings.HasTranscriptDOCX = vm.HasTranscriptDOCX;
		settings.HasTranscriptXLSX = vm.HasTranscriptXLSX;
		settings.HasTranscriptCSV = vm.HasTranscriptCSV;
		settings.HasTranscriptTXT = vm.HasTranscriptTXT;
		settings.HasTranscriptSRT = vm.HasTranscriptSRT;
		settings.HasSummaryDOCX = vm.HasSummaryDOCX;
		settings.HasSummaryTXT = vm.HasSummaryTXT;

		// Save runs only after every field has been assigned.
		settings.Save();
		
		Close();
	}
}
