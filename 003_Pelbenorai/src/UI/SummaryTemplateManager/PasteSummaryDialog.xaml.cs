/*
 * Dialog whose text box contents callers read through PastedText; the OK and Cancel button
 * handlers defer to the base dialog's Ok and Cancel.
 */
using Microsoft.UI.Xaml;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

public sealed partial class PasteSummaryDialog : BaseContentDialog
{
    /// <summary>
    /// Returns an empty string rather than null when the text box holds no text.
    /// </summary>
    public string PastedText => PasteTextBox.Text ?? string.Empty;

    public PasteSummaryDialog(BaseWindow parentWindow) : base(parentWindow)
    {
        InitializeComponent();
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        Ok();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        Cancel();
    }
}
