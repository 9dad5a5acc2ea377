/*
 * Builds the transcriber configuration dialog by setting its data context to a view model, loading
 * its markup and then subscribing handlers for the primary and secondary buttons.
 */
using System.Collections.Concurrent;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.Base;
using TelnoVio;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialog : BaseContentDialog
    {
        public TranscriberConfigDialog()
        {
            // The view model is read from the current main view model rather than created in this
            // constructor.
            this.DataContext = MainViewModel.Current.TranscriberConfigDialogViewModel;
            this.InitializeComponent();
            this.PrimaryButtonClick += ConfigDialog_PrimaryButtonClick;
            this.SecondaryButtonClick += TranscriberConfigDialog_SecondaryButtonClick;
        }
    }
}
