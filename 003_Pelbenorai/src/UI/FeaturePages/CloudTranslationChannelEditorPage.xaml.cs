/*
 * Drives a page that either creates a new cloud translation channel or edits an existing one,
 * depending on whether a channel was passed in. The host calls InitializeForCreate or
 * LoadChannelData first, then waits on OnConfirmedAction or OnCancelAction. The view model's
 * confirm and cancel callbacks are the only route into HandleConfirm and HandleCancel, and
 * HandleConfirm builds the ChannelInfo result from view model state. At construction the viewer
 * count menu is filled from the license capability, while the translation language list is edited
 * through a picker dialog and remove buttons that appear on hover.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Linq;
using System.Collections.Generic;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.UserControls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class CloudTranslationChannelEditorPage : BaseWindowPage
    {
        /// <summary>
        /// In edit mode this is the caller's own instance, and CreateChannelFromViewModel writes
        /// the edited values straight onto it rather than onto a copy.
        /// </summary>
        private ChannelInfo _currentChannel = null; // null = Create mode, not null = Edit mode

        public CloudTranslationChannelEditorPageViewModel ViewModel { get; }

        // Action callbacks for confirm/cancel
        public Action<ChannelInfo>? OnConfirmedAction { get; set; }
        public Action? OnCancelAction { get; set; }

        public CloudTranslationChannelEditorPage()
        {
            // The view model must exist before UpdateViewerCountMenuItems runs, and that call also
            // needs InitializeComponent to have created ViewerCountDropDown, so these three steps
            // must stay in this order.
            this.ViewModel = new CloudTranslationChannelEditorPageViewModel();
            this.InitializeComponent();

            // Populate viewer count flyout menu from license capacity
            UpdateViewerCountMenuItems();

            // Set up ViewModel callbacks
            ViewModel.OnConfirmedAction = HandleConfirm;
            ViewModel.OnCancelAction = HandleCancel;

            // Subscribe to UI language changes via WeakReferenceMessenger
            this.Loaded += (s, e) =>
            {
                // Loaded can fire again each time the page re-enters the visual tree, and
                // WeakReferenceMessenger throws if the same recipient registers twice for one
                // message type, so the check guards against that.
                if (!WeakReferenceMessenger.Default.IsRegistered<UiLanguageChangedMessage>(this))
                {
                    // The handler reaches the page through the recipient argument r instead of
                    // capturing this, so the closure holds no strong reference to the page.
                    WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m) =>
                    {
                        ((CloudTranslationChannelEditorPage)r).OnUiLanguageChanged();
                    });
                }
            };
            this.Unloaded += (s, e) =>
            {
                // This pairs with the Loaded registration, so a page that is unloaded and loaded
                // again registers exactly once.
                WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
            };
        }

        private void OnUiLanguageChanged()
        {
            // The message may arrive on a thread other than the UI thread, so the refresh is
            // queued on the page's dispatcher. If TryEnqueue fails, the refresh is simply skipped.
            this.DispatcherQueue.TryEnqueue(() =>
            {
                ViewModel.RefreshLocalizedTexts();
            });
        }

        public void UpdateViewerCountMenuItems()
        {
            // The cast assumes the dropdown's flyout is a MenuFlyout. Clearing first lets this
            // public method be called again without duplicating items.
            MenuFlyout viewerCountFlyout = (MenuFlyout)ViewerCountDropDown.Flyout;
            viewerCountFlyout.Items.Clear();

            // Get maximum viewer counts from license manager
            LicenseManager licenseManager = App.GetService<LicenseManager>();
            LicenseManager.CloudTranslationCapabilityFlags licenseCap = licenseManager.CloudTranslationCapability;
            // Each count becomes one menu item, and its int Tag is read back in
            // MaxViewerCountMenuItem_Click.
            List<int> viewerCounts = ViewModel.GetViewerCountListFromCapacity(licenseCap);

            // Create MenuFlyoutItem for each viewer count
            foreach (var count in viewerCounts)
            {
                var menuItem = new MenuFlyoutItem
                {
                    Text = count.ToString(),
                    Tag = count,
                };
                menuItem.Click += MaxViewerCountMenuItem_Click;
                viewerCountFlyout.Items.Add(menuItem);
            }
        }

        #region Public Methods

        /// <summary>
        /// Initialize for Create mode (new channel)
        /// </summary>
        public void InitializeForCreate()
        {
            // A null channel is what puts the page in create mode for CreateChannelFromViewModel
            // and IsEditMode.
            _currentChannel = null;
            ViewModel.InitializeForCreate();
        }

        /// <summary>
        /// Load existing channel data for Edit mode
        /// </summary>
        public void LoadChannelData(ChannelInfo channel)
        {
            _currentChannel = channel;
            ViewModel.LoadChannelData(channel);
        }

        /// <summary>
        /// Handle confirm button click from ViewModel
        /// </summary>
        private void HandleConfirm()
        {
            // Create ChannelInfo from ViewModel data
            ChannelInfo updatedChannel = CreateChannelFromViewModel();

            // Invoke the confirmed action
            OnConfirmedAction?.Invoke(updatedChannel);
        }

        /// <summary>
        /// Handle cancel button click from ViewModel
        /// </summary>
        private void HandleCancel()
        {
            OnCancelAction?.Invoke();
        }

        /// <summary>
        /// Create ChannelInfo object from ViewModel data
        /// </summary>
        private ChannelInfo CreateChannelFromViewModel()
        {
            // Reuse current channel or create a new one
            ChannelInfo channel = _currentChannel ?? new ChannelInfo();

            // Apply settings from ViewModel
            channel.Title = ViewModel.ChannelTitle;
            // Both create and edit mode overwrite Title, Capacity and Languages.
            channel.Capacity = ViewModel.SelectedMaxViewerCount;

            // Convert locale strings back to LanguageEnum array
            System.Collections.Generic.List<com.dormetro.windows.suncake.enums.LanguageEnum> languageList = new();
            foreach (LanguageInfo lang in ViewModel.TranslationLanguages)
            {
                // A locale that is null, empty or fails to parse into LanguageEnum is skipped
                // silently, so Languages can hold fewer entries than the view model list.
                if (lang != null && !string.IsNullOrEmpty(lang.Locale) &&
                    Pelbenor.ai.Core.Extensions.EnumExtensions.TryParseFromEnumMember<com.dormetro.windows.suncake.enums.LanguageEnum>(lang.Locale, out var langEnum))
                {
                    languageList.Add(langEnum);
                }
            }
            // The whole array is replaced, so languages removed in the editor disappear from the
            // channel.
            channel.Languages = languageList.ToArray();

            // For new channels, set appropriate defaults
            if (_currentChannel == null)
            {
                // Only new channels get these starting values. In edit mode the existing viewer
                // count and on-air state are left as they were.
                channel.ViewrCount = 0;
                channel.IsOnAir = false;
            }

            return channel;
        }

        public bool IsEditMode => _currentChannel != null;
        #endregion

        #region Event Handlers

        private void MaxViewerCountMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Items whose Tag is not an int are ignored, so the capacity only changes to a count
            // that came from the license-derived list.
            if (sender is MenuFlyoutItem menuItem && menuItem.Tag is int viewerCount)
            {
                ViewModel.SetMaxViewerCount(viewerCount);
            }
        }

        #endregion

        /// <summary>
        /// As an async void event handler, any exception is caught and discarded here, so a failure
        /// leaves the page running and shows no message.
        /// </summary>
        private async void AddTranslationLanguageButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prepare currently selected languages (as locale strings) from ViewModel
                var selectedLanguages = ViewModel.TranslationLanguages.Select(l => l.Locale).ToList();

                // Create and show language picker dialog
                var dialog = new LanguagePickerDialog(
                    this.GetBaseWindow(),
                    LanguagePickerPanelUserControlViewModel.DataOptions.IncludeTranslationOnly,
                    selectedLanguages,
                    ViewModel.MaxTranslationLanguagesCount,
                    true
                );

                // The dialog receives the current locales as its preselection and the view model's
                // maximum as its limit. Nothing in the list changes until the user confirms.
                await dialog.ShowAsync();

                // Handle user confirmation
                if (dialog.IsClickOk)
                {
                    // Clear existing translation languages
                    ViewModel.TranslationLanguages.Clear();

                    // Add selected languages directly from dialog results
                    foreach (var selectedLanguage in dialog.ResultLanguageInfos)
                    {
                        // Check for duplicates before adding
                        var existingLanguage = ViewModel.TranslationLanguages.FirstOrDefault(l =>
                            l.Locale == selectedLanguage.Locale);
                        // The list was cleared just before this loop, so the check only drops
                        // repeats inside the dialog result, for example en, ja, en becomes en, ja.
                        if (existingLanguage == null)
                        {
                            ViewModel.TranslationLanguages.Add(selectedLanguage);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void RemoveTranslationLanguagesItemButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.UI.Xaml.Controls.Button? deleteButton = sender as Microsoft.UI.Xaml.Controls.Button;
            if (deleteButton != null)
            {
                LanguageInfo? addressInfo = deleteButton.Tag as LanguageInfo;
                if (addressInfo != null)
                {
                    // The button is hidden before the item is removed. Its Tag carries the
                    // LanguageInfo that the row represents.
                    deleteButton.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                    ViewModel.RemoveTranslationLanguagesItem(addressInfo);
                }
            }
        }

        private void TranslationLanguagesItem_PointerEntered(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            var gridElement = sender as Grid;
            if (gridElement != null)
            {
                var deleteButton = this.FindChildByName<Button>(gridElement, "RemoveTranslationLanguagesItemButton");
                // The delete button only appears while languages can be edited. PointerExited
                // hides it whatever that flag says.
                if (deleteButton != null && ViewModel.CanEditTranlationLanguages)
                {
                    deleteButton.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                }
            }
        }

        private void TranslationLanguagesItem_PointerExited(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            var gridElement = sender as Grid;
            if (gridElement != null)
            {
                var deleteButton = this.FindChildByName<Button>(gridElement, "RemoveTranslationLanguagesItemButton");
                if (deleteButton != null)
                {
                    deleteButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Searches depth-first and returns the first descendant in visit order that is of type T
        /// and has the given name, or null if none does. A child whose type or name does not match
        /// is still searched below, so a matching element nested deeper is found.
        /// </summary>
        private T? FindChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typedChild && typedChild.Name == name)
                {
                    return typedChild;
                }
                else
                {
                    T? result = FindChildByName<T>(child, name);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
    }
}
