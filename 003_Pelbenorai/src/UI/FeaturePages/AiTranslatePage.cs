/*
 * Code-behind for the AI translate page. It rebuilds the microphone menu from the devices the
 * audio monitor reports each time the menu opens, and saves the chosen microphone to app settings.
 * It opens a modal language picker for each of the two spoken languages and saves the chosen
 * locale. The view model's messenger is turned on at load and off at unload. Exit clicks are
 * passed on to ExitEvent subscribers.
 */
namespace Pelbenor.ai.UI.FeaturePages;
using System;
using Pelbenor.ai.UI.Base;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Settings;
using System.Collections.Generic;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.UserControls;

public sealed partial class AiTranslatePage : BaseWindowPage
{
    public AiTranslatePageViewModel ViewModel { get; }

    public AiTranslatePage()
    {
        ViewModel = new AiTranslatePageViewModel();
        InitializeComponent();
        Loaded += Page_Loaded;
        Unloaded += Page_Unloaded;
    }

    private void Page_Unloaded(object sender, RoutedEventArgs e)
    {
        // The handler removes itself, so the messenger is deactivated only once even if Unloaded
        // fires again.
        Unloaded -= Page_Unloaded;
        ViewModel.DeactivateMessenger();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        Loaded -= Page_Loaded;
        ViewModel.ActivateMessenger();
    }

    private void MenuFlyout_Opening(object sender, object e)
    {
        var menuFlyout = (MenuFlyout)sender;
        // The setting holds either a device name or the fixed word "Default", never the translated
        // label.
        var selected = ViewModel.MyAppSettings.MicrophoneName;

        try
        {
            List<IAudioDevice> microphones = AudioDeviceMonitor.Instance.Microphones;
            // With no microphones found, the old items stay in place. Any exception is swallowed,
            // which can leave the menu already cleared or only partly rebuilt.
            if (microphones.Count > 0)
            {
                menuFlyout.Items.Clear();

                // Shows the translated label but is checked by comparing against the stored
                // "Default" value.
                var defaultItem = new ToggleMenuFlyoutItem
                {
                    Text = ViewModel.MyLanguageHelper.Default_,
                    IsChecked = selected == "Default"
                };
                defaultItem.Click += OnMicrophoneMenuItem_Click;
                menuFlyout.Items.Add(defaultItem);

                // ⭐ 加入其他 Microphone 裝置
                foreach (var device in microphones)
                {
                    var item = new ToggleMenuFlyoutItem
                    {
                        Text = device.Name,
                        IsChecked = selected == device.Name
                    };
                    item.Click += OnMicrophoneMenuItem_Click;
                    menuFlyout.Items.Add(item);
                }
            }
        }
        catch
        {
        }
    }

    // ⭐ 記錄選取的 microphone
    private void OnMicrophoneMenuItem_Click(object sender, RoutedEventArgs e)
    {
        var selected = ((ToggleMenuFlyoutItem)sender).Text;
        // Turns the translated label back into "Default", so the saved value does not depend on
        // the interface language.
        if (selected == ViewModel.MyLanguageHelper.Default_)
        {
            selected = "Default";
        }
        // The view model and the settings both get the choice, and Save writes it to storage.
        ViewModel.SelectedMicrophone = selected;
        ViewModel.MyAppSettings.MicrophoneName = selected;
        ViewModel.MyAppSettings.Save();
    }

    private async void DisplaySelectPrimaryTranscribeLanguagePageButton_Click(object sender, RoutedEventArgs e)
    {
        // Ignores a click that comes too soon after the previous one, so a second picker cannot
        // open.
        if (App.IsRapidClick())
        {
            return;
        }
        var languagePickerWindow = new LanguagePickerWindow(
            GetBaseWindow(), 
            ViewModel.SelectedLanguageInfo.Locale,
            1,
            true);
        await languagePickerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        // The choice applies only when OK was pressed and a locale came back. Cancelling keeps the
        // current language.
        if (languagePickerWindow.IsClickOk && languagePickerWindow.ResultLanguageInfo.Locale != "")
        {
            ViewModel.SelectedLanguageInfo = languagePickerWindow.ResultLanguageInfo;
            var myAppSettings = App.GetService<AppSettings>();
            myAppSettings.AiTranslateSpokenLanguage1 = ViewModel.SelectedLanguageInfo.Locale;
            myAppSettings.Save();
        }
    }

    private async void DisplaySelectSecondaryTranscribeLanguagePageButton_Click(object sender, RoutedEventArgs e)
    {
        if (App.IsRapidClick())
        {
            return;
        }
        var languagePickerWindow = new LanguagePickerWindow(
            GetBaseWindow(), 
            ViewModel.SelectedLanguageInfo2.Locale,
            1,
            true);
        await languagePickerWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
        // Same rule as for the first language, but saved as the second spoken language.
        if (languagePickerWindow.IsClickOk && languagePickerWindow.ResultLanguageInfo.Locale != "")
        {
            ViewModel.SelectedLanguageInfo2 = languagePickerWindow.ResultLanguageInfo;
            var myAppSettings = App.GetService<AppSettings>();
            myAppSettings.AiTranslateSpokenLanguage2 = ViewModel.SelectedLanguageInfo2.Locale;
            myAppSettings.Save();
        }
    }

    public event RoutedEventHandler ExitEvent;

    private void ExitButton_Click(object sender, RoutedEventArgs e)
    {
        // Does nothing when no one has subscribed.
        ExitEvent?.Invoke(this, e);
    }
}
