/*
 * Modal window that fills its view model with the given names, preselects the first one, and
 * records in IsClickOk whether the next-step button, rather than cancel, closed it.
 */
using Microsoft.UI.Xaml;
using System.Collections.Generic;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class LanguageResourceSelectWindow : BaseModalWindow
    {
        public LanguageResourceSelectWindowViewModel ViewModel { get; }
        public bool IsClickOk { get; set; }
        public LanguageResourceSelectWindow(BaseWindow baseWindow,List<string> names) : base(baseWindow)
        {
            ViewModel = new LanguageResourceSelectWindowViewModel();
            foreach (string name in names)
                ViewModel.PackageNames.Add(name);
            // An empty names list leaves SelectedPackage null, as the view model constructor sets
            // it.
            if (ViewModel.PackageNames.Count > 0)
                ViewModel.SelectedPackage = ViewModel.PackageNames[0];

            // Reset here so that closing the window another way than through either button still
            // reads as not confirmed.
            IsClickOk = false;
            this.InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            IsClickOk = false;
            this.Close();
        }

        private void NextStepButton_Click(object sender, RoutedEventArgs e)
        {
            IsClickOk = true;
            this.Close();
        }
    }
}
