/*
 * A busy dialog that refuses to close until ForceClose is called. A ForceClose that arrives before
 * the dialog has opened is remembered and carried out in Opened.
 */
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI.Dialogs;

public sealed partial class OperationInProgressDialog : ContentDialog
{
    private bool _allowClose;
    private bool _isOpened;
    private bool _closeRequested;

    public OperationInProgressDialog()
    {
        InitializeComponent();
        Opened += (_, _) =>
        {
            _isOpened = true;
            if (_closeRequested)
            {
                Close();
            }
        };
        Closing += (_, args) =>
        {
            if (!_allowClose)
            {
                // Cancels closes the user starts, such as pressing Escape, because only Close sets
                // _allowClose.
                args.Cancel = true;
            }
        };
    }

    public void SetMessage(string title, string description)
    {
        MessageTitle.Text = title;
        MessageDescription.Text = description;
    }

    public void ForceClose()
    {
        _closeRequested = true;
        if (_isOpened)
        {
            Close();
        }
    }

    private void Close()
    {
        // Set before Hide so that the Closing handler lets this close through.
        _allowClose = true;
        Hide();
    }
}
