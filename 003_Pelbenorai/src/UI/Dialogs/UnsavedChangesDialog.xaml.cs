/*
 * Asks the user what to do with unsaved changes: each button handler stores its choice in Result
 * and hides the dialog, so callers read Result once the shown dialog closes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Runtime.CompilerServices;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Dialogs
{
    public sealed partial class UnsavedChangesDialog : ContentDialog
    {
        public LanguageHelper MyLanguageHelper { get;  }

        public enum UnsavedChangesResult
        {
            Save,
            DontSave,
            Cancel
        }

        public UnsavedChangesDialog()
        {
            // Resolved before InitializeComponent so the helper is already set when the markup
            // loads.
            this.MyLanguageHelper = App.GetService<LanguageHelper>();
            this.InitializeComponent();
        }

        /// <summary>
        /// Defaults to Cancel, so dismissing the dialog without pressing a button counts as Cancel.
        /// </summary>
        public UnsavedChangesResult Result { get; private set; } = UnsavedChangesResult.Cancel;

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            Result = UnsavedChangesResult.Save;
            this.Hide();
        }

        private void BtnUnsave_Click(object sender, RoutedEventArgs e)
        {
            Result = UnsavedChangesResult.DontSave;
            this.Hide();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = UnsavedChangesResult.Cancel;
            this.Hide();
        }
    }
}
