/*
 * Hosts a text box where the user's text is translated, read aloud, exported as speech or
 * summarized with a chosen template, with the actual work done by TextAssistantPageViewModel. The
 * constructor gives the view model two callbacks into the page, one for the length check and one
 * for alerts, and hands it the two text controls. ClearDelegate removes those callbacks before the
 * page exits or closes its window. Each language-driven button opens a modal picker and continues
 * only when OK was pressed and a non-empty locale came back. Summary templates load in the
 * background from construction, and the view model's messenger is switched on at Loaded and off at
 * Unloaded.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.UserControls;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Storage;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class TextAssistantPage : BaseWindowPage
{
    private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly SummaryTemplateMenuHelper _summaryTemplateMenuHelper;

    public TextAssistantPage()
    {
        // Set before any handler can run, because WhenTextTooLong reads its Capability flags.
        MyLicenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
        _summaryTemplateMenuHelper = new SummaryTemplateMenuHelper();
        _summaryTemplateMenuHelper.TemplateSelected += OnTemplateSelected;

        ViewModel = new TextAssistantPageViewModel();
        ViewModel.CheckTextDelegate = WhenTextTooLong;
        ViewModel.ShowAlertMessage = ShowAlertMessage;

        InitializeComponent();

        // MyTextBox and MyTtsRichEditBox are created by InitializeComponent, so they can only be
        // handed over after it.
        ViewModel.ContentTextBox = MyTextBox;
        ViewModel.TtsRichEditBox = MyTtsRichEditBox;
        Loaded += Page_Loaded;
        Unloaded += Page_Unloaded;

        // Not awaited: IsSummaryTemplatesLoaded becomes true only after LoadTemplatesAsync
        // completes, and stays false if it throws.
        _ = LoadTemplatesAndUpdateStateAsync();
    }

    public TextAssistantPageViewModel ViewModel { get; }
    public com.dormetro.windows.license.utils.LicenseManager MyLicenseManager { get; }

    private void Page_Unloaded(object sender, RoutedEventArgs e)
    {
        // Detaching the handler first means the messenger is deactivated at most once for this
        // page instance.
        Unloaded -= Page_Unloaded;
        ViewModel.DeactivateMessenger();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        // Self-detaching like Page_Unloaded, so activation happens only on the first Loaded.
        Loaded -= Page_Loaded;
        ViewModel.ActivateMessenger();
    }


    #region UI Button

    private async void TranslateButton_Click(object sender, RoutedEventArgs e)
    {
        // Returns early when App.IsRapidClick reports true, so a quick repeat click opens no
        // second picker.
        if (App.IsRapidClick())
        {
            return;
        }

        var languagePickerWindow = new LanguagePickerWindow(GetBaseWindow(),
            LanguagePickerPanelUserControlViewModel.DataOptions.IncludeTranslationOnly);
        await languagePickerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        // An empty locale is treated the same as a cancelled picker.
        if (languagePickerWindow.IsClickOk && languagePickerWindow.ResultLanguageInfo.Locale != "")
        {
            await ViewModel.DoGptTranslateAsync(languagePickerWindow.ResultLanguageInfo);
        }
    }

    private async void TtsPlayButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // During playback the click goes straight to DoTtsPlay with null, skipping both the
            // rapid-click check and the picker.
            if (ViewModel.IsPlaying)
            {
                await ViewModel.DoTtsPlay(null);
                return;
            }

            if (App.IsRapidClick())
            {
                return;
            }

            var languagePickerWindow = new LanguagePickerWindow(GetBaseWindow(),
                LanguagePickerPanelUserControlViewModel.DataOptions.SupportTtsOnly);
            
            await languagePickerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            if (languagePickerWindow.IsClickOk && languagePickerWindow.ResultLanguageInfo.Locale != "")
            {
                await ViewModel.DoTtsPlay(languagePickerWindow.ResultLanguageInfo);
            }
        }
        catch (Exception ex)
        {
            // An exception leaving an async void handler cannot be caught by the caller, so it is
            // logged here as a warning.
            Logger.Warn(ex, "TTS play button click failed.");
        }
    }

    private async void TtsSaveButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (App.IsRapidClick())
            {
                return;
            }

            var languagePickerWindow = new LanguagePickerWindow(GetBaseWindow(),
                LanguagePickerPanelUserControlViewModel.DataOptions.SupportTtsOnly);

            await languagePickerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            if (languagePickerWindow.IsClickOk && languagePickerWindow.ResultLanguageInfo.Locale != "")
            {
                await ViewModel.DoTtsSave(languagePickerWindow.ResultLanguageInfo);
            }
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "TTS export button click failed.");
        }
    }

    private void TextBox_CopyingToClipboard(TextBox sender, TextControlCopyingToClipboardEventArgs args)
    {
        var textCopied = sender.SelectedText;
        // The TextBox separates lines with a bare carriage return, so a selection of a, CR, b
        // becomes a, CR, LF, b on Windows.
        textCopied = textCopied.Replace("\r", Environment.NewLine);
        // With an empty selection Handled stays false and the control's default copy runs.
        if (textCopied.Length > 0)
        {
            var dp = new DataPackage();

            textCopied = textCopied.InsertCopyFromPelbenorIfNeeded();
            
            dp.SetText(textCopied);
            Clipboard.SetContent(dp);
            // Marking the event handled stops the default copy from overwriting the package set
            // above.
            args.Handled = true;
        }
    }

    public event RoutedEventHandler ExitEvent;

    private void ExitButton_Click(object sender, RoutedEventArgs e)
    {
        // The callbacks are cleared before ExitEvent is raised, so the view model can no longer
        // call back into this page once it leaves.
        ClearDelegate();
        ExitEvent?.Invoke(this, e);
    }

    #endregion

    #region Show dialog

    //Show MessageDialog
    private async Task<bool> WhenTextTooLong(string text)
    {
        try
        {
            // Returns true when the text is rejected and a dialog was shown. The full
            // TextAssistant flag is checked first with an 80,000-character limit, and the mini
            // flag only when it is absent, with a 10,000-character limit. For example, 15,000
            // characters pass under the full flag but are rejected under the mini flag. With
            // neither flag, or on any exception, the result is false and the text is not blocked.
            var mode = MyLicenseManager.Capability;
            if (mode.HasFlag(com.dormetro.windows.license.utils.LicenseManager.CapabilityFlags.TextAssistant))
            {
                if (text.Length > 80 * 1000) //80K
                {
                    Func<string> messageProvider = () => { return MyLanguageHelper.Sorry__we_re_unable_to_proceed_with_this_operation__Text_Assista_; };
                    
                    MessageDialog messageDialog = new MessageDialog
                        { RequestedTheme = CurrentTheme, XamlRoot = XamlRoot };
                    // The dialog gets a function rather than strings, and it returns the shared
                    // title paired with this tier's message.
                    messageDialog.SetMessage(() =>
                    {
                        return (MyLanguageHelper.Text_volume_is_too_large_, messageProvider());
                    });
                    await messageDialog.ShowAsync();
                    return true;
                }
            }
            else if (mode.HasFlag(com.dormetro.windows.license.utils.LicenseManager.CapabilityFlags.TextAssistantStringLengthMini))
            {
                if (text.Length > 10 * 1000) //10K
                {
                    Func<string> messageProvider = () => { return MyLanguageHelper.We_re_sorry__but_this_action_cannot_be_completed__Your_subscript_; };
                    
                    MessageDialog messageDialog = new MessageDialog
                        { RequestedTheme = CurrentTheme, XamlRoot = XamlRoot };
                    messageDialog.SetMessage(() =>
                    {
                        return (MyLanguageHelper.Text_volume_is_too_large_, messageProvider());
                    });
                    await messageDialog.ShowAsync();
                    return true;
                }
            }

            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// A message box panel can used the message from MessageDialog or ContentDialog function.
    /// If you use the MessageDialog function, need to set isExitPage = false.
    /// </summary>
    /// <param name="contentProvider"></param>
    /// <param name="isExitPage">
    /// If your view was modal window, isExitPage = false.
    /// If your view not modal window and will be exit after press OK button, isExitPage = true.
    /// </param>
    /// <returns></returns>
    private async Task ShowAlertMessage(Func<(string title, string message)> contentProvider, bool isExitPage = false)
    {
        try
        {
            // In exit mode the message is sent to WeakReferenceMessenger recipients instead of
            // being shown here. The window reference is taken before ClearDelegate, and then the
            // hosting window is closed.
            if (isExitPage)
            {
                WeakReferenceMessenger.Default.Send(new AlertErrorMessage(contentProvider));
                var w = GetBaseWindow();
                ClearDelegate();
                w.Close();
            }
            else
            {
                // In modal mode the dialog is attached to this page's XamlRoot and theme and
                // awaited before returning.
                MessageDialog messageDialog = new MessageDialog()
                    { RequestedTheme = CurrentTheme, XamlRoot = XamlRoot };
                messageDialog.SetMessage(contentProvider);
                await messageDialog.ShowAsync();
            }

            await Task.CompletedTask;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    #endregion

    private void CustomSummaryMenuFlyout_Opening(object sender, object e)
    {
        var isOpenInCn = false;
        // Runs on every Opening of the flyout, with false passed as the second argument.
        _summaryTemplateMenuHelper.BuildMenuFlyout(CustomSummaryMenuFlyout, isOpenInCn);
    }

    private async Task LoadTemplatesAndUpdateStateAsync()
    {
        await _summaryTemplateMenuHelper.LoadTemplatesAsync();
        ViewModel.IsSummaryTemplatesLoaded = true;
    }

    /// <summary>
    /// An async void event handler, so the helper's TemplateSelected event does not wait for the
    /// view model to finish with the template.
    /// </summary>
    private async void OnTemplateSelected(object sender, SummaryTemplateItem template)
    {
        await ViewModel.OnSummaryTemplateSelected(template);
    }

    /// <summary>
    /// Public so the page and its host can detach the view model's callbacks into this page before
    /// it goes away. Both callbacks are set to null together.
    /// </summary>
    public void ClearDelegate()
    {
        ViewModel.CheckTextDelegate = null;
        ViewModel.ShowAlertMessage = null;
    }
}
