/*
 * Quick-start guide dialog shown over a parent window; its skip and start buttons both just hide
 * it.
 */
using CommunityToolkit.WinUI.Converters;
using Microsoft.UI.Xaml;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs;

public sealed partial class QuickStartGuideDialog
{
    public QuickStartGuideDialogViewModel ViewModel { get; }

    public QuickStartGuideDialog(BaseWindow parentWindow) : base(parentWindow)
    {
        // The view model is created before InitializeComponent, so it already exists when the
        // markup is built.
        ViewModel = new QuickStartGuideDialogViewModel();
        InitializeComponent();
    }

    private void SkipButton_Click(object sender, RoutedEventArgs e) => Hide();

    private void StartButton_Click(object sender, RoutedEventArgs e) => Hide();
}
