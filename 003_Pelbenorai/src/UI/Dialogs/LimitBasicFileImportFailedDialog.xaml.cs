/*
 * Shows a dialog that fetches its language helper from the app's services before loading its XAML,
 * and whose OK button simply hides it.
 */
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI.Dialogs;

public sealed partial class LimitBasicFileImportFailedDialog : ContentDialog
{
    public Languages.LanguageHelper MyLanguageHelper { get; }

    public LimitBasicFileImportFailedDialog()
    {
        MyLanguageHelper = App.GetService<Languages.LanguageHelper>();
        InitializeComponent();
    }

    private void BtnOK_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // Hiding sets no result value.
        Hide();
    }
}
