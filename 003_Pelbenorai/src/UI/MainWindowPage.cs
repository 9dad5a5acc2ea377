/*
 * Builds the main window page: it wires the injected view model, dialog service and license
 * controls, then creates controls in code whose bindings all take the page itself as source, so
 * each path starts from a page property such as ViewModel. BindTo is the single helper behind
 * every factory method, resolving converters first from the page's resources and then from the
 * application's. The Loaded handler runs one-time setup, and RefreshLocalization re-reads strings
 * after a language change. Dispose awaits the view model's release before marking the page
 * disposed.
 */
using CommunityToolkit.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
{
    /// <summary>
    /// Loaded can fire again when the page re-enters the visual tree, so this flag keeps the setup
    /// in MainWindowPage_Loaded to a single run.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Set once the dispose body has run, so a later Dispose call does nothing.
    /// </summary>
    private bool disposedValue;

    public MainWindowPage(
        IDialogService dialogService,
        MainWindowPageViewModel viewModel,
        LicenseStateButtonUserControl licenseStateButtonUserControl,
        LanguageHelper? languageHelper,
        ISettingService settingService,
        IAzureADLoginService azureADLoginService)
    {
        this.InitializeComponent();
        dialogService.SetXamlRoot(this.XamlRoot);
        // The code-built bindings set Source to the page, so they resolve even without this
        // DataContext.
        this.DataContext = viewModel;

        this.licenseStateControl.SetXamlRoot(this.XamlRoot);
        this.licenseStateControl.UpdateInformation();

        this.licenseStateButtonUserControl = licenseStateButtonUserControl;
        this.licenseStateButtonUserControl.SetXamlRoot(this.XamlRoot);

        this.MyLanguageHelper = languageHelper;

        this.settingService = settingService;

        this.azureADLoginService = azureADLoginService;

        // Setup that needs the page in the tree is deferred to the Loaded event.
        this.Loaded += MainWindowPage_Loaded;
    }

    /// <summary>
    /// Because the method is async void, the caller regains control at the await, before
    /// ReleaseAsync finishes; disposedValue is set only after that.
    /// </summary>
    protected override async void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                if (this.ViewModel != null)
                {
                    // 等待 MainWindowPageViewModel 釋放完成
                    await this.ViewModel.ReleaseAsync();
                }
            }

            disposedValue = true;
        }
    }

    /// <summary>
    /// Order matters: the language helper is refreshed first so that the view model, resources,
    /// ellipsized menu text, tooltip and license button read the new strings. The helper may be
    /// null because the constructor accepts null.
    /// </summary>
    public void RefreshLocalization()
    {
        this.MyLanguageHelper?.UpdateStrings();
        this.ViewModel.UpdateLanguage();
        this.ViewModel.MyResourceProvider.UpdateResources();

        this.EllipsizeMenuFlyoutItems();
        this.MonitorBarWithEllipsis?.RefreshTooltipText();
        this.licenseStateButtonUserControl?.UpdateButtonInformation();
    }

    private void MainWindowPage_Loaded(object sender, RoutedEventArgs e)
    {
        if (isInitialized == false)
        {
            this.WithEllipsis();
            this.licenseStateButtonUserControl.UpdateButtonInformation();
            isInitialized = true;
        }
    }

    /// <summary>
    /// Page resources win over application resources with the same key; a value that is not an
    /// IValueConverter fails the cast.
    /// </summary>
    private IValueConverter LookupConverter(string key)
    {
        return (IValueConverter)(this.Resources.ContainsKey(key)
            ? this.Resources[key]
            : Application.Current.Resources[key]);
    }

    private void BindTo(
        FrameworkElement target,
        DependencyProperty property,
        string path,
        string? converterKey = null,
        object? converterParameter = null,
        BindingMode mode = BindingMode.OneWay)
    {
        // With Source set to the page, a path like "ViewModel.IsShowSidebar" is read as
        // this.ViewModel.IsShowSidebar; the default mode is OneWay.
        var binding = new Binding
        {
            Source = this,
            Path = new PropertyPath(path),
            Mode = mode
        };

        // A converter parameter is applied only together with a converter key; without a key it is
        // ignored.
        if (converterKey != null)
        {
            binding.Converter = this.LookupConverter(converterKey);
            binding.ConverterParameter = converterParameter;
        }

        target.SetBinding(property, binding);
    }

    private Grid CreateSidebarPanel()
    {
        var sidebarPanel = new Grid();
        this.BindTo(sidebarPanel, UIElement.VisibilityProperty, "ViewModel.IsShowSidebar", "BoolToVisibilityConverter");
        return sidebarPanel;
    }

    private Image CreateHideSidebarIcon()
    {
        var hideSidebarIcon = new Image();
        this.BindTo(hideSidebarIcon, UIElement.VisibilityProperty, "ViewModel.IsShowSidebar", "BoolToVisibilityConverter");
        return hideSidebarIcon;
    }

    private Image CreateShowSidebarIcon()
    {
        var showSidebarIcon = new Image();
        // Same property as the hide icon but a different converter, so the two icons are driven by
        // one flag.
        this.BindTo(showSidebarIcon, UIElement.VisibilityProperty, "ViewModel.IsShowSidebar", "BoolToCollapsedConverter");
        return showSidebarIcon;
    }

    private SwitchPresenter CreateModePresenter()
    {
        var modePresenter = new SwitchPresenter();
        // The index is formatted into a case name, e.g. SelectedModeIndex 2 becomes "Case2", which
        // the presenter matches against its cases.
        this.BindTo(modePresenter, SwitchPresenter.ValueProperty, "ViewModel.SelectedModeIndex", "StringFormatConverter", "Case{0}");
        return modePresenter;
    }

    private ListView CreateModeList()
    {
        var modeList = new ListView();
        // TwoWay lets a user's pick write SelectedModeIndex back, which in turn switches the mode
        // presenter above.
        this.BindTo(modeList, Selector.SelectedIndexProperty, "ViewModel.SelectedModeIndex", mode: BindingMode.TwoWay);
        // The list is disabled while recording, since the negated IsRecording drives IsEnabled.
        this.BindTo(modeList, Control.IsEnabledProperty, "ViewModel.IsRecording", "BoolNegationConverter");
        return modeList;
    }

    private ListViewItem CreateTranscribeModeItem()
    {
        var transcribeModeItem = new ListViewItem();
        this.BindTo(transcribeModeItem, ToolTipService.ToolTipProperty,
            "ViewModel.MyLanguageHelper.Real_time_transcription_of_speech_to_text_with_translation__and_");
        return transcribeModeItem;
    }

    private Image CreateMainLogo()
    {
        var mainLogo = new Image();
        this.BindTo(mainLogo, Image.SourceProperty, "ViewModel.MyResourceProvider.Logos_logo_main");
        return mainLogo;
    }

    private ListView CreateHistoryList()
    {
        var historyList = new ListView();
        this.BindTo(historyList, Control.IsEnabledProperty, "ViewModel.IsRecording", "BoolNegationConverter");
        // The filtered collection is the source, so the search text bound in CreateSearchBox
        // decides which records appear.
        this.BindTo(historyList, ItemsControl.ItemsSourceProperty, "ViewModel.FilterMyRecordModels");
        // Index and item are both two-way bound, so the view model sees a selection through either
        // property.
        this.BindTo(historyList, Selector.SelectedIndexProperty, "ViewModel.SelectedHistoryIndex", mode: BindingMode.TwoWay);
        this.BindTo(historyList, Selector.SelectedItemProperty, "ViewModel.SelectedHistoryItem", mode: BindingMode.TwoWay);
        return historyList;
    }

    private TextBlock[] CreateHistoryContextMenuLabels()
    {
        // These paths have no "ViewModel." prefix, so they resolve against the page's own
        // MyLanguageHelper rather than the view model's.
        return new[]
        {
            this.CreateLanguageLabel("MyLanguageHelper.Delete_"),
            this.CreateLanguageLabel("MyLanguageHelper.Export_Transcript_to_"),
            this.CreateLanguageLabel("MyLanguageHelper.Export_Audio_"),
            this.CreateLanguageLabel("MyLanguageHelper.Generate_Title_"),
            this.CreateLanguageLabel("MyLanguageHelper.Export_Summary_"),
            this.CreateLanguageLabel("MyLanguageHelper.Merge_into_New_Transcript_")
        };
    }

    private TextBlock CreateLanguageLabel(string path)
    {
        var label = new TextBlock();
        this.BindTo(label, TextBlock.TextProperty, path);
        return label;
    }

    private TextBox CreateSearchBox()
    {
        var searchBox = new TextBox();
        this.BindTo(searchBox, TextBox.PlaceholderTextProperty, "ViewModel.MyLanguageHelper.Search_");
        this.BindTo(searchBox, TextBox.TextProperty, "ViewModel.FilterText", mode: BindingMode.TwoWay);
        return searchBox;
    }

    private TextBlock CreateHistoryHeader()
    {
        return this.CreateLanguageLabel("ViewModel.MyLanguageHelper.History_");
    }

    private Button CreateSortDirectionButton()
    {
        var sortDirectionButton = new Button();
        this.BindTo(sortDirectionButton, ButtonBase.CommandProperty, "ViewModel.ToggleSortDirectionCommand");
        return sortDirectionButton;
    }

    private MenuFlyoutSubItem CreateSortBySubItem()
    {
        var sortBySubItem = new MenuFlyoutSubItem();
        this.BindTo(sortBySubItem, MenuFlyoutSubItem.TextProperty, "ViewModel.MyLanguageHelper.Sort_By_");

        sortBySubItem.Items.Add(this.CreateSortCategoryItem("Title", "ViewModel.MyLanguageHelper.Title_"));
        sortBySubItem.Items.Add(this.CreateSortCategoryItem("CreatedTime", "ViewModel.MyLanguageHelper.Creation_Time_"));
        sortBySubItem.Items.Add(this.CreateSortCategoryItem("ModifiedTime", "ViewModel.MyLanguageHelper.Last_Modified_Time_"));

        return sortBySubItem;
    }

    private RadioMenuFlyoutItem CreateSortCategoryItem(string category, string labelPath)
    {
        var sortCategoryItem = new RadioMenuFlyoutItem();
        // All three category items share one command; they differ only in the converter parameter
        // and label.
        this.BindTo(sortCategoryItem, MenuFlyoutItem.CommandProperty, "ViewModel.ChangeSortCategoryCommand");
        // The category name is the converter parameter, so each item compares CurrentSortCategory
        // against its own name, e.g. "Title".
        this.BindTo(sortCategoryItem, ToggleMenuFlyoutItem.IsCheckedProperty, "ViewModel.CurrentSortCategory", "EnumToBooleanConverter", category);
        this.BindTo(sortCategoryItem, MenuFlyoutItem.TextProperty, labelPath);
        return sortCategoryItem;
    }

    private void BindLicenseStateButton(LicenseStateButtonUserControl licenseButton)
    {
        // One-way: the button's IsTranscribing follows the view model's IsRecording.
        this.BindTo(licenseButton, LicenseStateButtonUserControl.IsTranscribingProperty, "ViewModel.IsRecording");
    }

    private MenuFlyoutItem CreateSettingsMenuItem()
    {
        var settingsMenuItem = new MenuFlyoutItem();
        // The text is assigned once here rather than bound; with a null helper the item is left
        // without text.
        if (this.MyLanguageHelper != null)
        {
            settingsMenuItem.Text = this.WithEllipsis(this.MyLanguageHelper.Settings_);
        }

        return settingsMenuItem;
    }
}
