/*
 * Backs a page that either creates a new cloud translation channel or edits an existing one. The
 * constructor reads the license's language limit. InitializeForCreate or LoadChannelData then
 * fills the title, capacity and language list, with the list going through
 * LoadTranslationLanguages. Any change to TranslationLanguages recomputes the count text, the
 * colour and the range flag, and that flag together with the title drives EnableConfirmButton.
 * GetViewerCountListFromCapacity fills ViewerCountList, and InitializeForCreate reads that list to
 * pick its default capacity, so it should run first. The confirm and close commands only invoke
 * callbacks supplied by the host.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.dormetro.windows.license.utils;
using com.dormetro.windows.suncake.enums;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages
{

    // "Editor" represents both edit mode and create mode
    public partial class CloudTranslationChannelEditorPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Null in create mode; holds the channel passed to LoadChannelData in edit mode and is
        /// exposed read-only through OriginalChannel.
        /// </summary>
        private ChannelInfo? _originalChannel;
        public CloudTranslationChannelEditorPageViewModel()
        {
            LicenseManager licenseManager = App.GetService<LicenseManager>(); ;
            // This limit is the upper bound for the range check and also trims the default
            // language list in create mode.
            MaxTranslationLanguagesCount = licenseManager.NumberOfCloudTranslationLanguages();
            // Runs before the handler is attached, so the page starts at "(0/N)" in red with
            // confirm disabled, because zero languages is out of range.
            UpdateTranslationLanguagesCountDisplay();
            // The handler is bound to the collection instance that exists now, and every method
            // here changes that instance in place rather than replacing it.
            TranslationLanguages.CollectionChanged += (s, e) =>
            {
                UpdateTranslationLanguagesCountDisplay();
            };
        }
        /// <summary>
        /// Both callbacks are set by the host page; the commands invoke them null-conditionally, so
        /// an unset callback makes the button do nothing.
        /// </summary>
        public Action OnConfirmedAction { get; set; }
        public Action OnCancelAction { get; set; }

        [ObservableProperty]
        private string _pageTitle = string.Empty;

        [ObservableProperty]
        private string _confirmButtonText = string.Empty;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(EnableConfirmButton))]
        private string _channelTitle = string.Empty;

        [ObservableProperty]
        private int _selectedMaxViewerCount;

        [ObservableProperty]
        private ObservableCollection<LanguageInfo> _translationLanguages = new();

        [ObservableProperty]
        private string _translationLanguagesCountDisplay;

        /// <summary>
        /// Raising change for EnableConfirmButton here and on ChannelTitle keeps the computed
        /// property's binding current, since it has no backing field of its own.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(EnableConfirmButton))]
        private bool _isSelectedTranslationLanguagesCountWithinRange;

        [ObservableProperty]
        private bool _maxLanguageReached;

        [ObservableProperty]
        private Brush _translationLanguageCountColor;

        [ObservableProperty]
        private bool _isEditMode;

        [ObservableProperty]
        private bool _canEditViewerCount = true;

        [ObservableProperty]
        private bool _canEditTranlationLanguages = true;

        /// <summary>
        /// For example, title "Lobby" with zero languages gives false, and an empty title with two
        /// languages also gives false.
        /// </summary>
        public bool EnableConfirmButton => !string.IsNullOrEmpty(this.ChannelTitle) &&
            this.IsSelectedTranslationLanguagesCountWithinRange;

        /// <summary>
        /// A plain field that raises no notifications, so changing it later has no effect on the
        /// display until UpdateTranslationLanguagesCountDisplay runs again.
        /// </summary>
        public int MaxTranslationLanguagesCount;

        public List<int> ViewerCountList = new List<int>();


        [RelayCommand]
        private void OnConfirmButton()
        {
            OnConfirmedAction?.Invoke();
        }

        [RelayCommand]
        private void OnCloseButton()
        {
            OnCancelAction?.Invoke();
        }

        public void RefreshLocalizedTexts()
        {
            if (IsEditMode)
            {
                this.PageTitle = MyLanguageHelper.Edit_Channel_;
                this.ConfirmButtonText = MyLanguageHelper.OK_;
            }
            else
            {
                this.PageTitle = MyLanguageHelper.Create_Channel_;
                this.ConfirmButtonText = MyLanguageHelper.Create_;
            }

            // Re-assign language entries so the bound list refreshes its items.
            if (this.TranslationLanguages == null)
            {
                return;
            }

            for (int i = 0; i < this.TranslationLanguages.Count; i++)
            {
                // The self-assignment raises a Replace change for each item, so the bound list
                // re-renders its entries with the current language's text; it also re-runs the
                // count handler.
                this.TranslationLanguages[i] = this.TranslationLanguages[i];
            }
        }

        public void InitializeForCreate()
        {
            this.IsEditMode = false;
            this._originalChannel = null;
            this.CanEditViewerCount = true;
            this.CanEditTranlationLanguages = true;

            this.PageTitle = MyLanguageHelper.Create_Channel_;
            this.ConfirmButtonText = MyLanguageHelper.Create_;
            this.ChannelTitle = string.Empty;
            // Prefers 50; otherwise takes the last entry, which is the largest because the list is
            // filled in ascending order. For example, [10, 25] gives 25 and an empty list gives 0.
            this.SelectedMaxViewerCount = this.ViewerCountList.Contains(50)
                ? 50
                : (this.ViewerCountList.Count > 0 ? this.ViewerCountList.Last() : 0);

            CloudTranslationSettingsService settings = new CloudTranslationSettingsService();
            List<LanguageEnum> allLanguages = settings.Languages;
            // Saved languages beyond the license limit are dropped from the end; with five saved
            // and a limit of three, only the first three load.
            List<LanguageEnum> languagesToLoad = allLanguages.Count <= this.MaxTranslationLanguagesCount
                ? allLanguages
                : allLanguages.GetRange(0, this.MaxTranslationLanguagesCount);

            this.LoadTranslationLanguages(languagesToLoad);
        }
        public void LoadChannelData(ChannelInfo channel)
        {
            // A null channel leaves every field as it was, including the mode.
            if (channel == null)
            {
                return;
            }

            this.IsEditMode = true;
            this._originalChannel = channel;
            // A non-editable channel locks both capacity and languages, while its title is still
            // loaded and stays editable.
            this.CanEditViewerCount = channel.IsEditable;
            this.CanEditTranlationLanguages = channel.IsEditable;

            // Set UI data

            this.PageTitle = MyLanguageHelper.Edit_Channel_;
            this.ConfirmButtonText = MyLanguageHelper.OK_;
            this.ChannelTitle = channel.Title ?? string.Empty;
            // The capacity is taken as stored, even if it is not one of the values in
            // ViewerCountList.
            this.SelectedMaxViewerCount = channel.Capacity;


            List<LanguageEnum> selectedLanguages = channel.Languages?.ToList() ?? new List<LanguageEnum>();
            this.LoadTranslationLanguages(selectedLanguages);

        }

        private void LoadTranslationLanguages(IEnumerable<LanguageEnum> languages)
        {
            // Clear and each Add fire CollectionChanged, so counts are recomputed along the way;
            // the explicit call at the end guarantees the final state even for an empty input.
            this.TranslationLanguages.Clear();
            foreach (LanguageEnum language in languages)
            {
                string enumMemberValue = language.GetEnumMemberValue();
                // Languages with no matching LanguageInfo are skipped silently, so the list can
                // end up shorter than the input.
                LanguageInfo? languageInfo = MyLanguageHelper.GetLanguageInfoHaveNull(enumMemberValue);
                if (languageInfo != null)
                {
                    this.TranslationLanguages.Add(languageInfo);
                }
            }

            this.UpdateTranslationLanguagesCountDisplay();
        }

        public ChannelInfo? OriginalChannel => this._originalChannel;

        public void SetMaxViewerCount(int count)
        {
            this.SelectedMaxViewerCount = count;
        }

        public void RemoveTranslationLanguagesItem(LanguageInfo language)
        {
            // The Contains guard makes removing an absent item a no-op; an actual removal fires
            // the collection handler, which refreshes the count.
            if (this.TranslationLanguages != null && this.TranslationLanguages.Contains(language))
            {
                this.TranslationLanguages.Remove(language);
            }
        }


        public void UpdateTranslationLanguagesCountDisplay()
        {
            var count = this.TranslationLanguages?.Count ?? 0;
            // With a limit of 3: a count of 0 is out of range and red; a count of 3 is in range
            // and sets MaxLanguageReached; a count of 4 is out of range again.
            this.IsSelectedTranslationLanguagesCountWithinRange = count > 0 && count <= this.MaxTranslationLanguagesCount;
            this.MaxLanguageReached = count >= this.MaxTranslationLanguagesCount;
            this.TranslationLanguageCountColor = count == 0 ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.Gray);

            // Renders as, for example, "(2/3)" for two languages under a limit of three.
            this.TranslationLanguagesCountDisplay = $"({this.TranslationLanguages?.Count ?? 0}/{this.MaxTranslationLanguagesCount})";
        }

        public List<int> GetViewerCountListFromCapacity(LicenseManager.CloudTranslationCapabilityFlags capacity)
        {
            // Clear previous viewer count list
            this.ViewerCountList.Clear();

            var capacityMapping = new[]
            {
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_10,        Value: 10),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_25, Value: 25),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_50,      Value: 50),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_100,    Value: 100),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_500,      Value: 500),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_1000,      Value: 1000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_2000,      Value: 2000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_5000,      Value: 5000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_10000,      Value: 10000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_15000,      Value: 15000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_20000,      Value: 20000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_25000,      Value: 25000),
                (Flag: LicenseManager.CloudTranslationCapabilityFlags.Capacity_30000,      Value: 30000),

            };

            foreach (var mapping in capacityMapping)
            {
                // The developer switch adds all 13 capacities regardless of which license flags
                // are set.
                if (App.IsDeveloperForceOpenCloudTranslation() || capacity.HasFlag(mapping.Flag))
                {
                    this.ViewerCountList.Add(mapping.Value);
                }
            }

            // Returns the field itself rather than a copy, so later calls refill the list the
            // caller already holds.
            return this.ViewerCountList;
        }
    }
}
