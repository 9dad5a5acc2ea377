/*
 * A content dialog whose two buttons either close it or exit the whole application, with a
 * language helper exposed for its XAML.
 */
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.License
{
    /// <summary>
    /// 提示网际网路连线中断对话框
    /// </summary>
    public sealed partial class LicenseNoInternetDialog : ContentDialog
    {
        public LanguageHelper MyLanguageHelper { get; }
        /// <summary>
        /// 初始化LicenseNoInternetDialog实例。
        /// </summary>
        public LicenseNoInternetDialog()
        {
            // Assigned before InitializeComponent, so the helper is already set when the XAML
            // loads.
            this.MyLanguageHelper = App.GetService<LanguageHelper>();
            this.InitializeComponent();
        }
        private void BtnOk_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            this.Hide();
        }

        private void BtnExit_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            App.ExitApplication();
        }
    }
}
