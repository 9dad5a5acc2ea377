// Older form of the confirm snapshot (a scale setting and an ImageRenderer that exist nowhere in this version); OkButton_Click calls SnapshotConfirm (TranscriberConfigDialog.SnapshotAndLanguageButtons.cs) instead. Out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Pelbenor.ai.UI.Base;
using Windows.Foundation;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialog : BaseContentDialog
{
    /// <summary>Size of the dialog's content while it is still shown; null when the content is no element.</summary>
    private Size? ContentPanelSizeBeforeHidden =>
        Content is FrameworkElement root ? new Size(root.ActualWidth, root.ActualHeight) : null;

    private async Task CaptureConfirmSnapshotAsync()
    {
        /*
         ┌──────────────────────────── Page ────────────────────────────────┐   
         │10pix padding    10pix padding    10pix padding    10pix padding │
         │░░░┌───────────────────────Grid ────────────────────────┐       │
         │░░░│                50pix margin                        │       │  
         │░░░│   ┌─────────────────ScrollViewer ───────────────┐   │       │
         │░░░│   │                  10pix margin               │   │       │
         │░░░│   │   ┌──────────────contentPanel ────────┐     │   │       │
         │░░░│   │   │                 10 pix padding     │     │   │       │
         │░░░│   │   │  Dialog                            │     │   │       │
         │░░░│   │   │                                    │     │   │       │
         │░░░│   │   │                                    │     │   │       │
         │░░░│   │   │                                    │     │   │       │
         │░░░│   │   │                                    │     │   │       │
         │░░░│   │   │                                    │     │   │       │
         │░░░│   │   └────────────────────────────────────┘     │   │       │
         │░░░│   └──────────────────────────────────────────────┘   │       │
         │░░░└──────────────────────────────────────────────────────┘       │
         └──────────────────────────────────────────────────────────────────┘
         */
        int totalPadding = 160; // window margin 50x2, page padding 10x4, contentPanel padding 10x2, ScrollViewer margin 10x2
        int verticalTitleBar = 32; // This dialog is not using BaseWindow
        // Null means no size was recorded, and the fallback below switches to the parent window's
        // actual size.
        Size? aspectSize = ContentPanelSizeBeforeHidden;
        double scale = Settings.ConfirmSnapshotScale;
        // The bitmap is rendered while the dialog is still visible, before Opacity is set to 0 and
        // Ok() closes it.
        ConfirmSnapshot = await ImageRenderer.RenderDialogAsBitmapAsync(this, scale);
        // Width adds the padding only when a pre-hidden panel size exists; otherwise the parent
        // width is used as is. Height always adds the title bar and padding. Example: panel
        // 600x400 gives 760 by 592 (400+32+160).
        ConfirmSnapshotSize = new Size(
            (aspectSize?.Width + totalPadding) ?? MyParentWindow.Width,
            (aspectSize?.Height ?? MyParentWindow.Height) + verticalTitleBar + totalPadding);
    }
}
