/*
 * Collects four locale choices (phrase, fuzzy correction, translation source and translation
 * target) and then asks the word-set service to build a word set from the given language-resources
 * config and title. The constructor copies the config's three resource strings into bindable
 * properties and starts every locale property on one shared placeholder. SetField raises
 * PropertyChanged only when a value really changes. OK awaits the import, keeps part of the result
 * in ImportedWordSet and closes, while Cancel closes and leaves ImportedWordSet null.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.WordSetUI.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.UI;
using Pelbenor.ai.UI.UserControls;
using Microsoft.UI.Windowing;
using Windows.UI.Popups;

namespace Pelbenor.ai.UI.WordSetUI;

public sealed partial class LanguageResourcesConvertToWordSet : BaseModalWindow, INotifyPropertyChanged
{
    private readonly string title;
    private readonly LanguageResourcesConfig languageResourcesConfig;
    private readonly IWordSetService wordSetService;
    private string customGlossaryString;
    private string fuzzyWordCorrectionString;
    private string translationDictionaryString;
    private LocaleModel phraseModel;
    private LocaleModel fuzzyModel;
    private LocaleModel tranOriginModel;
    private LocaleModel tranTargetModel;

    public LanguageResourcesConvertToWordSet(BaseWindow parentWindow, string title, LanguageResourcesConfig languageResourcesConfig,
        IWordSetService wordSetService) : base(parentWindow)
    {
        // Title and service are null-checked, while the config is read directly for its three
        // strings.
        this.title = title ?? throw new ArgumentNullException(nameof(title));
        this.languageResourcesConfig = languageResourcesConfig;
        this.wordSetService = wordSetService ?? throw new ArgumentNullException(nameof(wordSetService));
        CustomGlossaryString = languageResourcesConfig.CustomGlossaryString;
        FuzzyWordCorrectionString = languageResourcesConfig.FuzzyWordCorrectionString;
        TranslationDictionaryString = languageResourcesConfig.TranslationDictionaryString;
        InitializeComponent();
        // ExtendsContentIntoTitleBar with SetTitleBar makes the XAML element named TitleBar act as
        // the window's title bar.
        AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Tall;
        ExtendsContentIntoTitleBar = true;
        SetTitleBar(TitleBar);
        
        // One instance is shared by all four properties, and its empty LocaleString makes
        // GetOkButtonEnabled return false until each one is replaced.
        var defLocaleModel = new LocaleModel { DisplayText = MyResourceProvider.Locale.Select_Language_, LocaleString = string.Empty };
        PhraseModel = defLocaleModel;
        FuzzyModel = defLocaleModel;
        TranOriginModel = defLocaleModel;
        TranTargetModel = defLocaleModel;
    }
    public string CustomGlossaryString
    {
        get => customGlossaryString;
        set => SetField(ref customGlossaryString, value);
    }
    public string FuzzyWordCorrectionString
    {
        get => fuzzyWordCorrectionString;
        set => SetField(ref fuzzyWordCorrectionString, value);
    }
    public string TranslationDictionaryString
    {
        get => translationDictionaryString;
        set => SetField(ref translationDictionaryString, value);
    }
    public LocaleModel PhraseModel
    {
        get => phraseModel;
        set => SetField(ref phraseModel, value);
    }
    public LocaleModel FuzzyModel
    {
        get => fuzzyModel;
        set => SetField(ref fuzzyModel, value);
    }
    
    public LocaleModel TranOriginModel
    {
        get => tranOriginModel;
        set => SetField(ref tranOriginModel, value);
    }
    public LocaleModel TranTargetModel
    {
        get => tranTargetModel;
        set => SetField(ref tranTargetModel, value);
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        // LocaleModel does not override Equals, so this is a reference check: re-assigning the
        // shared placeholder raises no event, but a new model with equal text does.
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    /// <summary>
    /// The picked locale is written only to the clicked button's Content, not to any of the four
    /// properties.
    /// </summary>
    private async void CommonLocaleButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is not Button button)
        {
            return;
        }
        var dialog = new LanguagePickerDialog(this, LanguagePickerPanelUserControlViewModel.DataOptions.Default);
        await dialog.ShowAsync();
        // A cancelled dialog or a blank locale leaves the button's content unchanged.
        if (!dialog.IsClickOk)
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(dialog.ResultLanguageInfo.Locale))
        {
            return;
        }
        // A new model is built on each pick, so the Content is replaced even when the same locale
        // is chosen again.
        button.Content = new LocaleModel { DisplayText = dialog.ResultLanguageInfo.LocalizedTitle, LocaleString = dialog.ResultLanguageInfo.Locale };
    }

    /// <summary>
    /// Stays null unless the OK handler finishes its import.
    /// </summary>
    public Pelbenor.ai.Core.Features.WordSetModule.Models.WordSet ImportedWordSet { get; private set; } = null;
    
    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private async void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Arguments go in the order translation source, translation target, fuzzy, phrase, and
        // only Item3 of the returned tuple is kept.
        var convertResult = await wordSetService.ImportWordSetFromLanguageResourcesAsync(languageResourcesConfig, title, TranOriginModel.LocaleString, TranTargetModel.LocaleString, FuzzyModel.LocaleString, PhraseModel.LocaleString);
        ImportedWordSet = convertResult.Item3;
        Close();
    }

    /// <summary>
    /// Example: phrase, fuzzy and source "en-US" with target "zh-CN" gives true, but a source and
    /// target that are both "en-US" give false. A null model or a blank string also gives false,
    /// and != compares ordinally, so "en-US" and "EN-US" count as different.
    /// </summary>
    public static bool GetOkButtonEnabled(LocaleModel phraseModel, LocaleModel fuzzyModel, LocaleModel tranOriginModel, LocaleModel tranTargetModel)
    {
        return !string.IsNullOrWhiteSpace(phraseModel?.LocaleString)
               && !string.IsNullOrWhiteSpace(fuzzyModel?.LocaleString)
               && !string.IsNullOrWhiteSpace(tranOriginModel?.LocaleString)
               && !string.IsNullOrWhiteSpace(tranTargetModel?.LocaleString)
               && tranOriginModel?.LocaleString != tranTargetModel?.LocaleString;
    }
}
