/*
 * Hosts the model manager view: it builds its view model on the control's dispatcher queue and
 * starts the view model's async initialization once the control has loaded.
 */
#nullable enable

using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Data;
using Windows.Foundation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace Pelbenor.ai.UI.ModelManager;

public sealed partial class ModelManagerPage : UserControl
{
    public ModelManagerPage()
    {
        ViewModel = new ModelManagerPageViewModel(DispatcherQueue);
        InitializeComponent();
        // Initialization waits for Loaded rather than running in the constructor, and it runs
        // again each time the control is loaded.
        Loaded += async (_, _) => await ViewModel.InitializeAsync();
    }

    public ModelManagerPageViewModel ViewModel { get; }
}
