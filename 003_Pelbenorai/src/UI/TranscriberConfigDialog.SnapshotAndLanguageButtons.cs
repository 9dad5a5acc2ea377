/*
 * Captures a picture of the dialog for a confirmation step and handles the dialog's language-tile
 * buttons and two help-document buttons. SnapshotConfirm renders the dialog's content into a
 * bitmap and records its layout size, but only in batch mode. The language handlers climb the
 * visual tree from the clicked tile to its GridViewItem and map that container to an index in
 * MyGridView. The settings handler then opens a modal language picker to replace that entry, while
 * the delete handler removes it and recomputes the remaining time through the ViewModel. The guide
 * buttons open a document with the system's default handler, picking a Traditional Chinese version
 * when that culture is active.
 */
using System.CodeDom.Compiler;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.System;
using Windows.UI.Popups;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using WinUIEx;
using WinAppTools.MultiLanguage;
using Pelbenor.ai.Languages;

using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialog : BaseContentDialog
{

    public async Task SnapshotConfirm()
    {
        if (ViewModel.IsBatchMode &&  //不是batch，不截圖
            Content is FrameworkElement root)
        {
            try
            {
                RenderTargetBitmap bmp = new RenderTargetBitmap();
                // Renders root's current visual tree; the layout size is kept separately from the
                // bitmap's own pixel dimensions.
                await bmp.RenderAsync(root);
                ConfirmSnapshot = bmp;
                ConfirmSnapshotSize = new Size(root.ActualWidth, root.ActualHeight);
            }
            catch
            {
                // A failed render clears the snapshot, so no earlier capture survives.
                ConfirmSnapshot = null;
            }
        }
    }

    private async void Language_Settings_Button_Click(object sender, RoutedEventArgs e)
    {
        // Repeated clicks in quick succession are ignored, so only one picker opens at a time.
        if (App.IsRapidClick()) return;

        if (sender is not LanguageInfoButtonUserControl btn)
            return;

        // The click comes from a control inside the item template, so the code climbs parents
        // until it reaches the GridViewItem whose index matches the bound item.
        DependencyObject parent = VisualTreeHelper.GetParent(btn);
        while (parent != null && parent is not GridViewItem)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }

        int index = MyGridView.IndexFromContainer(parent);
        LanguageInfo lang = (LanguageInfo)MyGridView.Items[index];


        var pickerWindow = new LanguagePickerWindow(MyParentWindow,
                                LanguagePickerPanelUserControlViewModel.DataOptions.Default,
                                lang.Locale);
        // Waits for the modal picker, centred on the parent window, to close before its result is
        // read.
        await pickerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);

        if (pickerWindow.IsClickOk && pickerWindow.ResultLanguageInfo.Locale != "")
        {
            // Replacing by index keeps the language's position in the list.
            ViewModel.ReplaceSttLanguage(pickerWindow.ResultLanguageInfo, index);
        }
    }

    private async void Language_Delete_Button_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        if (sender is not LanguageInfoButtonUserControl btn)
            return;

        DependencyObject parent = VisualTreeHelper.GetParent(btn);
        while (parent != null && parent is not GridViewItem)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }

        int index = MyGridView.IndexFromContainer(parent);
        LanguageInfo lang = (LanguageInfo)MyGridView.Items[index];


        ViewModel.RemoveSttLanguage(lang);
        // Removing a language changes the set, so the remaining time is recalculated afterwards.
        await ViewModel.CalculateAndDisplayRemainingTimeAsync();
    }

    private async void Button_ViewMicSeparate6CHSetupGuide_Click(object sender, RoutedEventArgs e)
    {
        var url = "https://downloads.example/doc/transcriber/Multichannel-Setup-Guide_us.pdf";

        // Every culture other than Traditional Chinese gets the default document.
        if (MyLanguageHelper.CurrentCulture == LocaleCulture.TraditionalChinese)
        {
            url = "https://downloads.example/doc/transcriber/Multichannel-Setup-Guide_cht.pdf";
        }

        await Launcher.LaunchUriAsync(new Uri(url));

        // Hides the guide prompt once the document has been launched.
        ViewModel.ShowMicSeparation8chGuide = false;
    }

    private async void ViewMaterialAboutAHAButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick()) return;

        var url = "https://share.example/s/For/material-sheet_us?download=1";

        if (MyLanguageHelper.CurrentCulture == LocaleCulture.TraditionalChinese)
        {
            url = "https://share.example/s/For/material-sheet_cht?download=1";
        }

        await Windows.System.Launcher.LaunchUriAsync(new Uri(url));
    }
}
