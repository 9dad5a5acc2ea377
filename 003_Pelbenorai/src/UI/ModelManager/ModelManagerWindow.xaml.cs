/*
 * Builds the modal model manager window with a custom title bar, a set starting size and minimum
 * bounds. When the window closes, it releases the hosted page's view model through Cleanup.
 */
using Microsoft.UI.Windowing;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using WinUIEx;

#pragma warning disable CS1591

namespace Pelbenor.ai.UI.ModelManager
{
    public sealed partial class ModelManagerWindow : BaseModalWindow
    {
        public ModelManagerWindow(BaseWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();
            ExtendsContentIntoTitleBar = true;
            WindowHelper.SetWindowSizeControl(this, false, false, true);
            AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;
            MinWidth  = 640;
            MinHeight = 360;
            this.SetWindowSize(760, 480);
            Title = "Model Manager";
            AppWindow.SetIcon(PathHelper.AppWindowIco);
            SetTitleBar(AppTitleBar);

            // Null-conditional access lets closing proceed even if the page or its view model was
            // never set.
            Closed += (_, _) => ModelManagerPage?.ViewModel?.Cleanup();
        }
    }
}
#pragma warning restore CS1591
