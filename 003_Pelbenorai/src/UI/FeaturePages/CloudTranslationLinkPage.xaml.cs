/*
 * Code-behind for a page that shows a link and a channel code for a cloud translation session,
 * with their own view model. The constructor forwards the view model's ConfirmRequested as
 * ExitClicked and starts a one-second timer that refreshes the viewer count. The copy buttons run
 * view model commands and then show a toast for two seconds. Page_Unloaded stops the timer,
 * detaches the forwarding handler and clears the QR image.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Pelbenor.ai.Core.Features.CloudTranslation;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class CloudTranslationLinkPage : Page
{
    public CloudTranslationLinkPageViewModel ViewModel { get; }

    private DispatcherTimer? _viewerCountTimer;    
    /// <summary>
    /// Kept in a field so Page_Unloaded can remove this exact delegate; removing a new lambda would
    /// leave the original subscribed.
    /// </summary>
    private readonly EventHandler _confirmRequestedHandler;
    public event EventHandler? ExitClicked;
    public CloudTranslationModule? cloudTranslation;

    public CloudTranslationLinkPage()
    {
        ViewModel = new CloudTranslationLinkPageViewModel();
        InitializeComponent();

        _confirmRequestedHandler = (s, e) =>
           ExitClicked?.Invoke(this, EventArgs.Empty);
        ViewModel.ConfirmRequested += _confirmRequestedHandler;

        _viewerCountTimer = new()
        {
            Interval = TimeSpan.FromMilliseconds(1000)
        };

        // DispatcherTimer ticks on the UI thread, so the view model can update bound properties
        // directly.
        _viewerCountTimer.Tick += (s, e) =>
        {
            ViewModel.UpdateViewerCount();
        };

        _viewerCountTimer.Start();
       
    }

    private async void OnCopyLinkButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // With no URL the method returns early, so nothing is copied and no toast appears.
            if (string.IsNullOrEmpty(ViewModel.ViewerPageUrl))
            {
                return;
            }

            ViewModel.CopyLinkCommand.Execute(null);

            await ShowSuccessedToastNotification();
        }
        catch (Exception)
        {
            // If the copy or the toast fails, the toast is closed so it does not stay on screen.
            CopySuccessToast.IsOpen = false;
        }
    }

    private async void OnCopyChannelCodeButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(ViewModel.ChannelCode))
            {
                return;
            }

            ViewModel.CopyChannelCodeCommand.Execute(null);

            await ShowSuccessedToastNotification();
        }
        catch (Exception)
        {
            CopySuccessToast.IsOpen = false;
        }
    }

    private async Task ShowSuccessedToastNotification()
    {
        CopySuccessToast.IsOpen = true;

        await Task.Delay(2000);

        // The toast is closed after the delay only if it is still open at that point.
        if (CopySuccessToast.IsOpen)
        {
            CopySuccessToast.IsOpen = false;
        }
    }

    private void CopyLinkButton_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        this.ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.Hand);
    }

    private void CopyLinkButton_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        this.ProtectedCursor = null;
    }

    public void UpdateLayout(bool maximized, bool isLandscape)
    {
        // Only one view is visible at a time. For example, maximized with isLandscape false shows
        // PageNormalView.
        PageMaxView.Visibility = (maximized && isLandscape) ? Visibility.Visible : Visibility.Collapsed;
        PageNormalView.Visibility = (maximized && isLandscape) ? Visibility.Collapsed : Visibility.Visible;
    }

    private void Page_Unloaded(object sender, RoutedEventArgs e)
    {
        // 停止計時器防止內存洩漏
        if (_viewerCountTimer != null)
        {
            _viewerCountTimer.Stop();
            // The timer is created only in the constructor, so once it is cleared here the count
            // is not refreshed again on this instance.
            _viewerCountTimer = null;
        }

        ViewModel.ConfirmRequested -= _confirmRequestedHandler;

        ViewModel.QrCodeImage = null;
    }
}
