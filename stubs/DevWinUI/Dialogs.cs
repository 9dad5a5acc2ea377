// Stand-in for the DevWinUI dialog helpers (package DevWinUI, not served here); not the real
// library: ContentDialogs shown on the owner's XamlRoot, and a Win32 message box.
using System.Runtime.InteropServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace DevWinUI;

public static class ContentDialogHelper
{
    public static Task<ContentDialogResult> ShowMessageDialogAsync(XamlRoot xamlRoot, object title, object content,
        string primaryButtonText, string closeButtonText = null)
    {
        var dialog = new ContentDialog
        {
            XamlRoot = xamlRoot,
            Title = title,
            Content = content,
            PrimaryButtonText = primaryButtonText,
            CloseButtonText = closeButtonText,
            DefaultButton = ContentDialogButton.Primary,
        };
        return dialog.ShowAsync().AsTask();
    }
}

/// <summary>A content dialog for an owner window (here shown inside the owner).</summary>
public partial class WindowedContentDialog
{
    public object Title { get; set; }
    public object Content { get; set; }
    public string PrimaryButtonText { get; set; }
    public string SecondaryButtonText { get; set; }
    public string CloseButtonText { get; set; }
    public Window OwnerWindow { get; set; }
    public ElementTheme RequestedTheme { get; set; }
    public Style PrimaryButtonStyle { get; set; }
    public Style SecondaryButtonStyle { get; set; }

    public Task<ContentDialogResult> ShowAsync(bool isModal = true)
    {
        var dialog = new ContentDialog
        {
            XamlRoot = OwnerWindow?.Content?.XamlRoot,
            Title = Title,
            Content = Content,
            PrimaryButtonText = PrimaryButtonText,
            SecondaryButtonText = SecondaryButtonText,
            CloseButtonText = CloseButtonText,
            RequestedTheme = RequestedTheme,
        };
        if (PrimaryButtonStyle != null) dialog.PrimaryButtonStyle = PrimaryButtonStyle;
        if (SecondaryButtonStyle != null) dialog.SecondaryButtonStyle = SecondaryButtonStyle;
        return dialog.ShowAsync().AsTask();
    }
}

public static partial class MessageBox
{
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int MessageBoxW(nint hWnd, string text, string caption, uint type);

    private const uint MB_OK = 0x0, MB_ICONERROR = 0x10;

    /// <summary>Shows a Win32 error box with an OK button and completes when it is closed.</summary>
    public static Task ShowErrorAsync(string message, string title) =>
        Task.Run(() => MessageBoxW(0, message, title, MB_OK | MB_ICONERROR));
}

public static class ListExtension
{
    /// <summary>Removes the item when the list holds it; true when it was removed.</summary>
    public static bool DeleteIfExists<T>(IList<T> list, T item) => list != null && list.Remove(item);
}
