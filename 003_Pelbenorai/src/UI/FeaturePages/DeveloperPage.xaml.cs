/*
 * Code-behind for a developer page that creates its view model, passes license mode change
 * messages into it, and turns menu clicks into a selected API site or a modal network diagnostic
 * window.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;
using com.dormetro.windows.license.api;
using com.dormetro.windows.license.enums;
using Pelbenor.ai.UI.Diagnostic;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// 開發者專用頁面。
/// </summary>
public sealed partial class DeveloperPage : Page
{
    private DeveloperPageViewModel ViewModel { get; }

    public DeveloperPage()
    {
        // The view model is set before InitializeComponent so it already exists while the page's
        // markup loads.
        ViewModel = new DeveloperPageViewModel();
        this.InitializeComponent();

        // 建立弱參考訊息接聽
        WeakReferenceMessenger.Default.Register<LicenseModeChangedMessage>(this, (r, m) =>
        {
            ViewModel.LicenseMode = m.Value;
        });
    }

    public void UpdateContainer()
    {
        ViewModel.UpdateContainer();
    }

    private bool CompareSite(LicensePortalApiSiteEnum current, string target)
    {
        return current.ToString() == target;
    }

    private string FormatToggleText(string label, bool isOn)
    {
        // For example, label "Trace" with isOn true gives "Trace (On)".
        return $"{label} ({(isOn ? "On" : "Off")})";
    }

    private void OnApiSiteItem_Click(object sender, RoutedEventArgs e)
    {
        if (sender is ToggleMenuFlyoutItem item)
        {
            // Items whose Tag is not a string, or does not parse to the enum, leave the selection
            // unchanged.
            if (item.Tag is string siteString && Enum.TryParse<LicensePortalApiSiteEnum>(siteString, out var selectedSite))
            {
                ViewModel.SelectedSite = selectedSite;
            }
        }
    }

    private void OnNetworkDiagnostic_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = App.MainWindow;
        // Without a main window there is no owner for the diagnostic window, so nothing opens.
        if (mainWindow == null)
        {
            return;
        }

        var diagnosticWindow = new NetworkDiagnosticWindow(mainWindow);
        diagnosticWindow.ShowModal(BaseModalWindow.ModalType.ParentCenter);
    }
}
