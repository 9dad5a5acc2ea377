/*
 * Runs the view model's network diagnostics once, when the page first loads, and lets the user
 * either close the hosting window or save the view model's report as a text file chosen through a
 * save picker.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.UI.Diagnostic
{
    public sealed partial class NetworkDiagnosticPage : BaseWindowPage
    {
        public NetworkDiagnosticPageViewModel ViewModel { get; }

        public NetworkDiagnosticPage()
        {
            ViewModel = new NetworkDiagnosticPageViewModel();
            this.InitializeComponent();
            this.Loaded += NetworkDiagnosticPage_Loaded;
        }

        private async void NetworkDiagnosticPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means a later Loaded event, such as after re-parenting, does not
            // run the diagnostics again.
            this.Loaded -= NetworkDiagnosticPage_Loaded;
            await ViewModel.RunDiagnosticsCommand.ExecuteAsync(null);
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // With no hosting window found, the null-conditional call makes the click do nothing.
            var baseWindow = GetBaseWindow();
            ((Window?)baseWindow)?.Close();
        }

        private async void OnSaveResultsClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var win = GetBaseWindow();
                // The picker helper is given this window, so without one the save stops here.
                if (win == null) return;

                // The timestamp gives each save a distinct default name, e.g.
                // pelbenor-diag-20240105143000.
                var suggestedFileName = $"pelbenor-diag-{DateTime.Now:yyyyMMddHHmmss}";
                var filters = new Dictionary<string, IList<string>>
                {
                    { "Text", new List<string> { ".txt" } }
                };
                var file = await FileAndFolderPickerHelper.PickSaveFileAsync(win, filters, suggestedFileName, ".txt", PickerLocationId.Desktop);
                // A null file ends the save with nothing written.
                if (file == null) return;

                // The report is built at click time, so it reflects the diagnostics' current
                // state.
                await FileIO.WriteTextAsync(file, ViewModel.BuildReportText());
            }
            catch { }
        }
    }
}
