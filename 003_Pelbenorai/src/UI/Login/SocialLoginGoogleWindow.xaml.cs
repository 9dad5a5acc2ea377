/*
 * Modal 1080x720 window hosting the Google login page, which HideLoginPage swaps for a loading
 * ring.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using WinUIEx;

namespace Pelbenor.ai.UI.Login
{
	public sealed partial class SocialLoginGoogleWindow : UI.Base.BaseModalWindow
	{
		public SocialLoginGoogleWindow(UI.Base.BaseWindow parentWindow) : base(parentWindow)
		{
			this.InitializeComponent();
			this.SetWindowSize(1080, 720);
			AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;
			this.Closed += (_, _) =>
			{
				// Detaching on close stops web messages reaching the page after its window is
				// gone.
				SocialLoginGooglePage.Clear();
			};
		}
		public void HideLoginPage()
		{
			SocialLoginGooglePage.Visibility = Visibility.Collapsed;
			LaunchLoadingProgressRing.Visibility = Visibility.Visible;
		}
	}
}
