using System;
using System.Threading.Tasks;
using Windows.Media.Capture;
using Microsoft.Win32;


namespace Pelbenor.ai
{
	public class AudioCapturePermissions
	{
		public static async Task<bool> RequestMicrophonePermission()
		{
			try
			{
				// Request access to the microphone.
				// https://docs.microsoft.com/uwp/api/windows.media.capture.mediacapture#Windows_Media_Capture_MediaCapture_InitializeAsync_Windows_Media_Capture_MediaCaptureInitializationSettings_
				MediaCaptureInitializationSettings settings =
				   new MediaCaptureInitializationSettings();
				settings.StreamingCaptureMode =
				   StreamingCaptureMode.Audio;
				settings.MediaCategory =
				   MediaCategory.Communications;
				// The capture object is created only so InitializeAsync raises the microphone
				// access prompt.
				MediaCapture capture = new MediaCapture();
				await capture.InitializeAsync(settings);
			}
			catch (System.UnauthorizedAccessException)
			{
				// speech with remote sessions when the application is RDP'd or other windows desktop remoting is used.
				return false;
			}
			catch (Exception ex)
			{
				App.LogException(ex, "RequestMicrophonePermission");
			}
			return true;
		}
	}
}
