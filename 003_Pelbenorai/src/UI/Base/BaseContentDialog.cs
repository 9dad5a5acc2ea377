/*
 * A ContentDialog base that takes its theme and XamlRoot from a parent BaseWindow and follows
 * broadcast theme changes until it unloads. It also records whether it was dismissed through Ok or
 * Cancel. Callers await ShowOkCancelAsync, and the dialog's button handlers call Ok or Cancel,
 * which set IsOK before hiding the dialog so that the awaited result shows the choice.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using Pelbenor.ai.Core.Messages;

namespace Pelbenor.ai.UI.Base;

public class BaseContentDialog : ContentDialog
{
    public BaseWindow? MyParentWindow { get; private set; }

    public DispatcherQueue MyDispatcherQueue { get; }
    public ResourceProvider MyResourceProvider { get; }

    public LanguageHelper MyLanguageHelper { get; }

    public BaseContentDialog(BaseWindow parentWindow)
    {
        MyParentWindow = parentWindow;

        MyDispatcherQueue = DispatcherQueue.GetForCurrentThread();


        MyResourceProvider = App.GetService<ResourceProvider>();

        MyLanguageHelper = App.GetService<LanguageHelper>();

        this.RequestedTheme = parentWindow.ActiveTheme;

        // A WinUI 3 ContentDialog needs a XamlRoot before ShowAsync can show it, so the dialog
        // borrows the one from the parent window's content.
        this.XamlRoot = parentWindow.Content.XamlRoot;

        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(
            this,
            (r, m) => this.RequestedTheme = m.Value);

        this.Unloaded += BaseContentDialog_Unloaded;

    }

    private void BaseContentDialog_Unloaded(object sender, RoutedEventArgs e)
    {
        // The handler is detached first so that it runs only once, even if the dialog is loaded
        // and unloaded again.
        this.Unloaded -= BaseContentDialog_Unloaded;

        // Drops the theme subscription so the messenger no longer updates a dialog that has left
        // the tree.
        WeakReferenceMessenger.Default.UnregisterAll(this);

        
        MyParentWindow = null;

        return;
    }

    public bool IsOK { get; private set; }

    /// <summary>Shows the close button, with the UI's Close text, when true.</summary>
    public bool ShowCloseButton
    {
        get => !string.IsNullOrEmpty(CloseButtonText);
        // Setting false clears the text to null, which hides the button. Because the getter reads
        // the text, text set by other means also counts as shown.
        set => CloseButtonText = value ? MyLanguageHelper.Close_ : null;
    }

    public async Task<bool> ShowOkCancelAsync()
    {
        // Any exception from ShowAsync is discarded, for example when another ContentDialog is
        // already open in the same root, and the method still returns IsOK.
        try
        {
            await ShowAsync();
        }
        catch (Exception)
        {

        }

        return IsOK;
    }

    // 成功完成按鈕
    public void Ok()
    {
        IsOK = true;
        Hide();
    }

    // 取消按鈕
    public void Cancel()
    {
        IsOK = false;
        Hide();
    }

}
