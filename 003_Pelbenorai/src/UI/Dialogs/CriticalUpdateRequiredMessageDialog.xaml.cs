using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.UI.Base;




// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace Pelbenor.ai.UI.Dialogs
{
    public sealed partial class CriticalUpdateRequiredMessageDialog : BaseContentDialog
    {
        /// <summary>
        /// Modal prompt that blocks use until the user picks Update Now or Exit; both buttons close
        /// it, so callers must act on the result either way.
        /// </summary>
        public CriticalUpdateRequiredMessageDialog(BaseWindow baseWindow) : base(baseWindow)
        {
            InitializeComponent(); // 初始化這個 MessageDialog 的 UI 元件
        }

        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Ok() signals the update choice.
            Ok();
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // Cancel() means exit.
            Cancel();
        }

    }
}
