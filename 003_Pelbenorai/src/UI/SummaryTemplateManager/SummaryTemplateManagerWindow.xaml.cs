/*
 * Hosts the template manager page in a modal window with a custom standard-height title bar. The
 * window opens at 960×680 and cannot shrink below 760×570. Escape closes it, the page gets a
 * reference to this window, and the page's exit event closes the window.
 */
using Microsoft.UI.Windowing;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 摘要或翻譯範本管理視窗，呈現 SummaryTemplateManagerPage 內容及標題列。
/// </summary>
public sealed partial class SummaryTemplateManagerWindow : BaseModalWindow
{
	/// <summary>
	/// 初始化視窗類別。
	/// </summary>
	public SummaryTemplateManagerWindow(BaseWindow parentWindow) : base(parentWindow)
	{
		InitializeComponent();

		// 啟用標題列與可調整大小
		if (AppWindow.Presenter is OverlappedPresenter presenter)
		{
			presenter.SetBorderAndTitleBar(hasBorder: true, hasTitleBar: true);
			presenter.IsResizable = true;
			// Only resizing is allowed here; maximize and minimize are turned off. The whole block
			// is skipped when the presenter is not an OverlappedPresenter.
			presenter.IsMaximizable = false;
			presenter.IsMinimizable = false;
		}

		// 使用標準標題列高度
		this.AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;

		// 允許客戶端方式延伸內容至標題列（自訂標題列）
		ExtendsContentIntoTitleBar = true;

		// 設定視窗初始大小
		this.SetWindowSize(960, 680);
		// 設定最小尺寸限制
		MinWidth = 760;
		MinHeight = 570;

		// 啟用 Escape 鍵關閉視窗
		EnableEscapeToClose = true;

		// 將視窗傳給頁面
		SummaryTemplateManagerPage.SetWindow(this);
	}

	/// <summary>
	/// 處理頁面的退出事件。
	/// </summary>
	private void Page_ExitEvent(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
	{
		Close();
	}
}
