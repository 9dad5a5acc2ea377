/*
 * Holds the bindable state for the name choice: the name list, the chosen name and an override
 * flag, each exposed through toolkit-generated properties that raise change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages
{
    public partial class LanguageResourceSelectWindowViewModel : BasePageViewModel
    {
        [ObservableProperty]
        private ObservableCollection<string> _packageNames;
        [ObservableProperty]
        private string _selectedPackage;
        [ObservableProperty]
        private bool _hasOverrideSettings;







        public LanguageResourceSelectWindowViewModel() 
        { 
            PackageNames = new ObservableCollection<string>();
            PackageNames.Clear();
            // Stays null until the window picks the first name, and stays null if there are none.
            SelectedPackage = null;
        }







    }
}
