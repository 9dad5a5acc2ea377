/*
 * A modal editor window for one word set, shown in three editable tables: a term list per locale,
 * a wrong-to-correct word list per locale, and a dictionary whose rows map several locales to one
 * another. The constructor builds columns, search-and-replace commands and locale commands, and
 * then ApplyWordSetData must be called to load data. Each table is bound to a collection that
 * belongs to the word set, so edits change the word set in place. The collection on show always
 * ends with one blank input row, and a new blank row is added once that row gets content. OK
 * strips blank rows and saves through the word set service, while Cancel asks the service to
 * restore the stored copy.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.UserControls;
using Pelbenor.ai.UI.WordSetUI.Helper;
using Pelbenor.ai.UI.WordSetUI.Models;
using WinUI.TableView;

namespace Pelbenor.ai.UI.WordSetUI;

public sealed partial class WordSetEditor : BaseModalWindow, INotifyPropertyChanged
{
    /// <summary>
    /// Used as the dictionary key and the column tag for the case-sensitivity checkbox. Its cell
    /// values are stored as the strings "1" or "0".
    /// </summary>
    public const string DefaultCaseColumnText = "Aa";
    public const string DefaultCaseColumn = "#Aa#";

    /// <summary>
    /// The word set being edited. ApplyWordSetData assigns it, and every tab reads and writes its
    /// collections directly.
    /// </summary>
    private WordSet _currentWordSet;
    public WordSet CurrentWordSet
    {
        get => _currentWordSet;
        set => SetField(ref _currentWordSet, value);
    }

    private string wordSetTitle;
    public string WordSetTitle
    {
        get => wordSetTitle;
        set
        {
            // Copies the title into the word set only when it actually changed, because SetField
            // returns false for an equal value.
            if (!SetField(ref wordSetTitle, value))
                return;
            _currentWordSet.Title = value;
        }
    }

    private readonly IWordSetService wordSetService;

    public WordSetEditor(BaseWindow parentWindow) : base(parentWindow)
    {
        // The table and command setup below runs before ResProvider is assigned. Only
        // GetLocaleColumnTitle needs ResProvider, and it is first reached through ApplyWordSetData
        // after construction.
        InitializeComponent();
        AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Collapsed;
        ExtendsContentIntoTitleBar = true;
        SetTitleBar(TitleBar);

        InitPhraseTableColumn();
        InitPhraseTableSearcher();
        InitFuzzyTableColumn();
        InitFuzzyTableSearcher();
        InitDictionaryTableSearcher();

        InitPhraseLocaleCommand();
        InitFuzzyLocaleCommand();
        InitDictionaryLocaleCommand();
        InitExcelModeForTables();

        ResProvider = App.GetService<ResourceProvider>();
        wordSetService = App.GetService<IWordSetService>();

        // The window is made modal only when its presenter is the overlapped kind. Any other
        // presenter keeps its default behaviour.
        if (AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter OverlappedPresenter)
        {
            OverlappedPresenter.IsModal = true;
        }

        // The handler uses the recipient argument instead of capturing this, so the weak-reference
        // messenger keeps no strong link to the window. The registration is removed again when the
        // window closes.
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Register<Core.Messages.UiLanguageChangedMessage>(this, (r, m) =>
        {
            ((WordSetEditor)r).OnUiLanguageChanged();
        });
        Closed += (_, _) =>
        {
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Unregister<Core.Messages.UiLanguageChangedMessage>(this);
        };
    }
    private void OnUiLanguageChanged()
    {
        // Queues the refresh on this window's dispatcher, so header and list text changes run on
        // its UI thread whichever thread sent the message.
        DispatcherQueue.TryEnqueue(() =>
        {
            RefreshPhraseTableColumnHeaders();
            RefreshFuzzyTableColumnHeaders();
            RefreshDictionaryTableColumnHeaders();
            RefreshPhraseLocaleListDisplayText();
            RefreshFuzzyLocaleListDisplayText();
        });
    }
    /// <summary>
    /// Loads a word set into all three tabs. The field is assigned directly, so no change notice is
    /// raised for CurrentWordSet, and WordSetTitle then pushes the title back into the same object.
    /// </summary>
    public void ApplyWordSetData(WordSet wordSet)
    {
        _currentWordSet = wordSet;
        WordSetTitle = wordSet.Title;
        // Both locale-list loaders select their first locale, which binds that locale's collection
        // and adds the blank input row to it.
        ApplyPhraseLocaleList();
        ApplyFuzzyLocaleList();
        ApplyDictionaryData();
    }
    public void InitExcelModeForTables()
    {
        PhraseTable.ApplyExcelMode();
        FuzzyTable.ApplyExcelMode();
        DictionaryTable.ApplyExcelMode();
    }
    /// <summary>
    /// Removes rows that carry no content before saving. Each query is copied with ToList first,
    /// because removing items from a collection while enumerating it would throw.
    /// </summary>
    public void ClearUselessData()
    {
        CurrentWordSet.PhraseLists.ForEach(pl =>
        {
            // A term row is dropped when its text is null, empty or whitespace. This also covers a
            // blank input row in the term list on show.
            pl.Phrases.Where(p => string.IsNullOrWhiteSpace(p.Text)).ToList().ForEach(ep => pl.Phrases.Remove(ep));
            return;
        });
        CurrentWordSet.FuzzyWordLists.ForEach(fl =>
        {
            // A correction row is dropped only when both sides are blank. A row with just a wrong
            // word or just a correct word is kept.
            fl.FuzzyWords.Where(f => string.IsNullOrWhiteSpace(f.Original) && string.IsNullOrWhiteSpace(f.Correction))
                .ToList().ForEach(ef => fl.FuzzyWords.Remove(ef));
            return;
        });
        // Dictionary entries whose Count is at most one are removed.
        CurrentWordSet.Dictionary.Entries.Where(e => e.Count <= 1).ToList()
            .ForEach(ed => CurrentWordSet.Dictionary.Entries.Remove(ed));
    }
    /// <summary>
    /// Blank rows are removed before UpdateWordSetAsync runs, and the callback reports true only
    /// after the save is awaited and the window is closed.
    /// </summary>
    private async void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        ClearUselessData();
        await wordSetService.UpdateWordSetAsync(CurrentWordSet);
        Close();
        CloseCallback?.Invoke(true);
    }
    /// <summary>
    /// Edits were written straight into CurrentWordSet's collections, so cancelling asks the
    /// service to restore the word set by its id. The restore result is discarded, and the callback
    /// reports false.
    /// </summary>
    private async void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        var (result, _) = await wordSetService.RestoreWordSetAsync(CurrentWordSet.Id);
        Close();
        CloseCallback?.Invoke(false);
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// Stores the value and raises PropertyChanged only when it differs under the default equality
    /// comparer. The return value lets setters skip their follow-up work; for example, selecting
    /// the same locale again does nothing.
    /// </summary>
    private bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    #region Close

    /// <summary>
    /// Invoked once by OK with true or by Cancel with false, after the window has closed.
    /// </summary>
    public Action<bool>? CloseCallback
    {
        get;
        set => SetField(ref field, value);
    }

    public ResourceProvider? ResProvider
    {
        get;
        set => SetField(ref field, value);
    }

    #endregion
    #region Dictionary
    private ObservableCollection<DictWrapper>? currentDictionary;
    /// <summary>
    /// The trailing blank dictionary row that the user types into. It is not yet a real entry.
    /// </summary>
    private DictWrapper? currentNewInputDictionary;

    /// <summary>
    /// The order of steps matters. The input row is removed while the field still points at the old
    /// collection, and only after the swap is a fresh input row added to the new one. The cell slot
    /// is cleared so the table does not keep a cell position from the previous data.
    /// </summary>
    public ObservableCollection<DictWrapper>? CurrentDictionary
    {
        get => currentDictionary;
        set
        {
            if (value == currentDictionary) return;
            DictionaryTable.CurrentCellSlot = null;
            ClearInputItemDictionary();
            SetField(ref currentDictionary, value);
            PrepareInputItemDictionary();
        }
    }

    public IRelayCommand? ManageDictionaryLocaleCommand
    {
        get;
        set => SetField(ref field, value);
    }
    private bool CanManageDictionaryLocale => true;
    private void InitDictionaryLocaleCommand()
    {
        ManageDictionaryLocaleCommand = new RelayCommand(ManageDictionaryLocale, () => CanManageDictionaryLocale);
    }

    /// <summary>
    /// Opens the language picker preloaded with the dictionary's locales, then brings the locales
    /// and columns in line with the user's choice.
    /// </summary>
    private async void ManageDictionaryLocale()
    {
        LanguagePickerDialog dialog = new(this, LanguagePickerPanelUserControlViewModel.DataOptions.Default,
            CurrentWordSet.Dictionary.Locales, int.MaxValue);
        var result = await dialog.ShowAsync();
        // Nothing changes when the dialog is cancelled or returns no languages, so an empty pick
        // cannot wipe every column.
        if (dialog.IsClickOk && dialog.ResultLanguageInfos.Any())
        {
            // Iterates a snapshot, because RemoveLocale changes the Locales list during the loop.
            // The case key is never removed. For example, with locales en and fr and a pick of fr
            // and de, the en column is removed and de is added.
            CurrentWordSet.Dictionary.Locales.ToList().ForEach(locale =>
            {
                if (locale == DefaultCaseColumn) return;
                if (dialog.ResultLanguageInfos.All(info => info.Locale != locale))
                {
                    CurrentWordSet.Dictionary.RemoveLocale(locale);
                    DeleteLocaleColumn(locale);
                }
            });
            dialog.ResultLanguageInfos.ForEach(info =>
            {
                if (!CurrentWordSet.Dictionary.SupportsLocale(info.Locale))
                {
                    CurrentWordSet.Dictionary.Locales.Add(info.Locale);
                    InsertLocaleColumn(info.Locale);
                }
            });
        }
    }

    /// <summary>
    /// Returns a control for the case column and localized text for locale columns. That is why the
    /// return type is object: a column header accepts either.
    /// </summary>
    private object GetLocaleColumnTitle(string localeString)
    {
        if (localeString == DefaultCaseColumn) return new AaInfoUserControl();
        return ResProvider.Locale.GetLanguageInfo(localeString).LocalizedTitle;
    }
    private void ApplyDictionaryData()
    {
        // Columns are rebuilt from nothing: the case column first, then one column per locale.
        // Duplicate tags are skipped by InsertLocaleColumn.
        DictionaryTable.Columns.Clear();
        InsertLocaleColumn(DefaultCaseColumn);
        CurrentWordSet.Dictionary.Locales.ForEach(InsertLocaleColumn);
        CurrentDictionary = CurrentWordSet.Dictionary.Entries;
    }

    /// <summary>
    /// Maps the dictionary's string cell values to checkbox state. After trimming, only "1" is
    /// true; null, empty, "0" and any other text are false.
    /// </summary>
    private class StringToBoolConverter : Microsoft.UI.Xaml.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
                return false;

            var str = value.ToString()?.Trim();
            if (string.IsNullOrEmpty(str))
                return false;

            if (str == "1")
                return true;

            return false;
        }

        /// <summary>
        /// Writes true as "1". False and any non-bool value become "0", so the stored value is
        /// always one of those two strings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is bool boolValue)
            {
                return boolValue ? "1" : "0";
            }
            return "0";
        }
    }

    /// <summary>
    /// Adds one bound column for a locale key. Each cell binds through the row's string indexer
    /// with that key, so the path "[en]" reads and writes entry["en"].
    /// </summary>
    private void InsertLocaleColumn(string locale)
    {
        // A locale that already has a column is ignored. This keeps a repeated key, including the
        // case key when it appears in Locales, from producing a second column.
        if (DictionaryTable.Columns.Any(c => c.Tag.ToString() == locale)) return;
        TableViewColumn column;
        if (locale == DefaultCaseColumn)
        {
            column = new TableViewCheckBoxColumn
            {
                Header = GetLocaleColumnTitle(locale),
                Binding = new Binding
                {
                    Path = new PropertyPath($"[{locale}]"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new StringToBoolConverter()
                },
                IsReadOnly = false,
                CanFilter = false,
                CanSort = false,
                Tag = locale,
            };
        }
        else
        {
            column = new TableViewTextColumn
            {
                Header = GetLocaleColumnTitle(locale),
                Binding = new Binding
                {
                    Path = new PropertyPath($"[{locale}]"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                },
                IsReadOnly = false,
                CanFilter = false,
                CanSort = false,
                Tag = locale,
            };
        }

        // The 70-wide case checkbox column is always placed first. Locale text columns are 200
        // wide and appended in the order they arrive.
        if (locale == DefaultCaseColumn)
        {
            column.Width = new GridLength(70);
            DictionaryTable.Columns.Insert(0, column);
        }
        else
        {
            column.Width = new GridLength(200);
            DictionaryTable.Columns.Add(column);
        }
    }

    /// <summary>
    /// Re-reads localized titles after a UI language change. The case column is skipped because its
    /// header is a control, not text.
    /// </summary>
    private void RefreshDictionaryTableColumnHeaders()
    {
        foreach (var column in DictionaryTable.Columns)
        {
            if (column.Tag is string locale && locale != DefaultCaseColumn)
            {
                column.Header = GetLocaleColumnTitle(locale);
            }
        }
    }

    /// <summary>
    /// Does nothing when no column has this tag, and the case column is never removed.
    /// </summary>
    private void DeleteLocaleColumn(string locale)
    {
        if (DictionaryTable.Columns.All(c => c.Tag.ToString() != locale)) return;
        if (locale == DefaultCaseColumn) return;
        var column = DictionaryTable.Columns.First(c => c.Tag.ToString() == locale);
        DictionaryTable.Columns.Remove(column);
    }

    /// <summary>
    /// Replace acts on the current match only, and Replace All acts on every match in the session.
    /// Both stay disabled until there is a match and the replacement text is not blank.
    /// </summary>
    private void InitDictionaryTableSearcher()
    {
        DictionarySearcher.ReplaceCommand = new RelayCommand(() =>
        {
            if (DictionarySearcher.SearchSession?.Current == null) return;
            DictionaryTableReplace(DictionarySearcher.SearchText,
                DictionarySearcher.ReplaceText,
                DictionarySearcher.IsMatchCase,
                [DictionarySearcher.SearchSession.Current]);
        },
            () => DictionarySearcher.SearchSession?.Current != null &&
                  !string.IsNullOrWhiteSpace(DictionarySearcher.ReplaceText));
        DictionarySearcher.ReplaceAllCommand = new RelayCommand(() =>
        {
            if (DictionarySearcher.SearchSession?.Current == null) return;
            if (!DictionarySearcher.SearchSession.HasResults) return;
            DictionaryTableReplace(DictionarySearcher.SearchText,
                DictionarySearcher.ReplaceText,
                DictionarySearcher.IsMatchCase,
                DictionarySearcher.SearchSession.Matches);
        },
            () => DictionarySearcher.SearchSession is { Count: > 0 } &&
                  !string.IsNullOrWhiteSpace(DictionarySearcher.ReplaceText));
    }
    /// <summary>
    /// Writes replacements back through the row indexer, using the column tag as the locale key.
    /// Each listed cell has every occurrence replaced, not just the first.
    /// </summary>
    internal static void DictionaryTableReplace(string fromStr, string toStr, bool isMatchCase,
        IEnumerable<TableViewSearchSession.TableViewCellMatch> cells)
    {
        foreach (var cell in cells)
        {
            var dict = (DictWrapper)cell.DataItem;

            var columnCode = cell.Column.Tag.ToString() ??
                             throw new InvalidOperationException("Column tag cannot be null");
            var originalText = dict[columnCode];

            // A matched cell is expected to hold text. An empty or missing value throws instead of
            // being skipped.
            if (string.IsNullOrEmpty(originalText))
                throw new InvalidOperationException("Original text must exist when replacing");

            // With "Cat cat", "cat" and "dog": ignoring case gives "dog dog", while matching case
            // gives "Cat dog".
            dict[columnCode] = originalText.Replace(
                fromStr,
                toStr,
                isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }
    }
    private async void DictionaryRowDelete_OnClick(object sender, RoutedEventArgs e)
    {
        await DictionaryTable.RemoveSelectedAsync(currentNewInputDictionary);
    }

    /// <summary>
    /// Keeps exactly one blank input row at the end of the dictionary on show. A new row starts
    /// with the case value "0" and is watched for changes.
    /// </summary>
    private void PrepareInputItemDictionary()
    {
        if (currentNewInputDictionary == null)
        {
            currentNewInputDictionary = new DictWrapper(new Dictionary<string, string>()
            {
                { DefaultCaseColumn, "0" }
            });
            currentNewInputDictionary.PropertyChanged += NewInputDictionary_OnPropertyChanged;
            CurrentDictionary.Add(currentNewInputDictionary);
        }
        else
        {
            // The input row becomes a real entry once it holds any key besides the case key. Its
            // handler is detached and a new blank row is appended. A row whose keys are just the
            // case key, such as after ticking only the checkbox, spawns nothing.
            if (currentNewInputDictionary.GetKeys().Any(l => l != DefaultCaseColumn))
            {
                currentNewInputDictionary.PropertyChanged -= NewInputDictionary_OnPropertyChanged;
                currentNewInputDictionary = new DictWrapper(new Dictionary<string, string>()
                {
                    { DefaultCaseColumn, "0" }
                });
                currentNewInputDictionary.PropertyChanged += NewInputDictionary_OnPropertyChanged;
                CurrentDictionary.Add(currentNewInputDictionary);
            }
        }
    }

    private void NewInputDictionary_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        PrepareInputItemDictionary();
    }

    /// <summary>
    /// Must run while CurrentDictionary still refers to the collection that holds the input row.
    /// The CurrentDictionary setter calls it before swapping.
    /// </summary>
    private void ClearInputItemDictionary()
    {
        if (currentNewInputDictionary != null)
        {
            CurrentDictionary.Remove(currentNewInputDictionary);
        }

        currentNewInputDictionary = null;
    }

    #endregion
    #region Fuzzy
    /// <summary>
    /// Locale entries shown in the correction tab's locale list, built from the word set's
    /// correction lists.
    /// </summary>
    private ObservableCollection<LocaleModel>? fuzzyLocaleList;
    private ObservableCollection<FuzzyWord>? currentFuzzy;
    private FuzzyWord? currentNewInputFuzzy;

    public ObservableCollection<LocaleModel>? FuzzyLocaleList
    {
        get => fuzzyLocaleList;
        set => SetField(ref fuzzyLocaleList, value);
    }

    /// <summary>
    /// Switching locale binds that locale's correction list, creating and adding an empty list to
    /// the word set when none exists. A null selection shows a fresh empty collection that is not
    /// part of the word set.
    /// </summary>
    public LocaleModel? SelectedFuzzyLocale
    {
        get;
        set
        {
            if (!SetField(ref field, value)) return;
            if (value != null)
            {
                var item = CurrentWordSet.FuzzyWordLists.Find(f => f.Locale == value.LocaleString);
                if (item == null)
                {
                    item = new FuzzyWordList(value.LocaleString, []);
                    CurrentWordSet.FuzzyWordLists.Add(item);
                }

                CurrentFuzzy = item.FuzzyWords;
            }
            else
            {
                CurrentFuzzy = [];
            }

            // Refreshes the delete button, whose availability depends on whether a locale is
            // selected.
            FuzzyLocaleDelCommand.NotifyCanExecuteChanged();
        }
    }

    public IRelayCommand FuzzyLocaleAddCommand
    {
        get;
        set => SetField(ref field, value);
    }

    public IRelayCommand FuzzyLocaleDelCommand
    {
        get;
        set => SetField(ref field, value);
    }

    public ObservableCollection<FuzzyWord>? CurrentFuzzy
    {
        get => currentFuzzy;
        set
        {
            if (value == currentFuzzy) return;
            FuzzyTable.CurrentCellSlot = null;
            ClearInputItemFuzzy();
            SetField(ref currentFuzzy, value);
            PrepareInputItemFuzzy();
        }
    }

    private bool CanAddFuzzyLocale => true;
    private bool CanDelFuzzyLocale => SelectedFuzzyLocale != null;
    private void InitFuzzyLocaleCommand()
    {
        FuzzyLocaleAddCommand = new RelayCommand(AddFuzzyLocale, () => CanAddFuzzyLocale);
        FuzzyLocaleDelCommand = new RelayCommand(DelFuzzyLocale, () => CanDelFuzzyLocale);
    }

    /// <summary>
    /// Adds and selects a locale picked in the dialog. Selecting it creates its list through the
    /// SelectedFuzzyLocale setter.
    /// </summary>
    private async void AddFuzzyLocale()
    {
        LanguagePickerDialog dialog = new(this, LanguagePickerPanelUserControlViewModel.DataOptions.Default);
        var result = await dialog.ShowAsync();
        // A cancelled dialog, a blank locale or a locale that already has a list leaves everything
        // as it was. The existing locale is not selected either.
        if (dialog.IsClickOk && !string.IsNullOrWhiteSpace(dialog.ResultLanguageInfo.Locale) &&
            !CurrentWordSet.FuzzyWordLists.Any(f => f.Locale == dialog.ResultLanguageInfo.Locale))
        {
            var item = new LocaleModel
            {
                DisplayText = dialog.ResultLanguageInfo.LocalizedTitle,
                LocaleString = dialog.ResultLanguageInfo.Locale
            };
            FuzzyLocaleList.Add(item);
            SelectedFuzzyLocale = item;
        }
    }

    /// <summary>
    /// The locale string is read first, because the selection moves before the list is deleted.
    /// Changing the selection also moves the input row out of the list being removed.
    /// </summary>
    private void DelFuzzyLocale()
    {
        if (SelectedFuzzyLocale == null) return;
        var locale = SelectedFuzzyLocale.LocaleString;
        FuzzyLocaleList.Remove(SelectedFuzzyLocale);
        // Falls back to the first remaining locale, or null when none are left, which shows an
        // empty table.
        SelectedFuzzyLocale = fuzzyLocaleList.FirstOrDefault();
        var item = CurrentWordSet.FuzzyWordLists.Find(p => p.Locale == locale);
        if (item != null) CurrentWordSet.FuzzyWordLists.Remove(item);
    }

    private void ApplyFuzzyLocaleList()
    {
        FuzzyLocaleList = [];
        // Distinct keeps a locale that appears in several lists from showing twice. Selecting a
        // locale then binds the first list found for it.
        foreach (var locale in CurrentWordSet.FuzzyWordLists.Select(f => f.Locale).Distinct())
        {
            var displayText = MyResourceProvider.Locale.GetLanguageInfo(locale).LocalizedTitle;
            FuzzyLocaleList.Add(new LocaleModel { LocaleString = locale, DisplayText = displayText });
        }

        SelectedFuzzyLocale = fuzzyLocaleList.FirstOrDefault();
    }
    /// <summary>
    /// Adds three columns: a 70-wide checkbox bound to CaseSensitive, then wrong-word and
    /// correct-word text columns 275 wide each. The tags are the keys that the header refresh and
    /// replace code switch on.
    /// </summary>
    private void InitFuzzyTableColumn()
    {
        FuzzyTable.Columns.AddRange([
            new TableViewCheckBoxColumn
            {
                Header = new AaInfoUserControl(),
                Binding = new Binding
                {
                    Path = new PropertyPath(nameof(FuzzyWord.CaseSensitive)),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay
                },
                IsReadOnly = false,
                CanFilter = false,
                CanSort = false,
                Tag = "CaseSensitive",
                Width = new GridLength(70)
            },
            new TableViewTextColumn
            {
                Header = MyResourceProvider.Locale.Wrong_Word_,
                Binding = new Binding
                {
                    Path = new PropertyPath(nameof(FuzzyWord.Original)),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay
                },
                IsReadOnly = false,
                CanFilter = false,
                CanSort = false,
                Tag = "Original",
                Width = new GridLength(275)
            },
            new TableViewTextColumn
            {
                Header = MyResourceProvider.Locale.Correct_Word_,
                Binding = new Binding
                {
                    Path = new PropertyPath(nameof(FuzzyWord.Correction)),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay
                },
                IsReadOnly = false,
                CanFilter = false,
                CanSort = false,
                Tag = "Correction",
                Width = new GridLength(275)
            }
        ]);
    }

    /// <summary>
    /// Only the two text headers are localized. The CaseSensitive header is a control and is left
    /// as it is.
    /// </summary>
    private void RefreshFuzzyTableColumnHeaders()
    {
        foreach (var column in FuzzyTable.Columns)
        {
            switch (column.Tag as string)
            {
                case "Original": column.Header = MyResourceProvider.Locale.Wrong_Word_; break;
                case "Correction": column.Header = MyResourceProvider.Locale.Correct_Word_; break;
            }
        }
    }

    private void RefreshFuzzyLocaleListDisplayText()
    {
        if (FuzzyLocaleList == null) return;
        foreach (var item in FuzzyLocaleList)
        {
            item.DisplayText = MyResourceProvider.Locale.GetLanguageInfo(item.LocaleString).LocalizedTitle;
        }
    }

    /// <summary>
    /// Works like the dictionary searcher: one match for Replace, all matches for Replace All, and
    /// a non-blank replacement text is required.
    /// </summary>
    private void InitFuzzyTableSearcher()
    {
        FuzzySearcher.ReplaceCommand = new RelayCommand(() =>
        {
            if (FuzzySearcher.SearchSession?.Current == null) return;
            FuzzyTableReplace(FuzzySearcher.SearchText, FuzzySearcher.ReplaceText, FuzzySearcher.IsMatchCase,
                [FuzzySearcher.SearchSession.Current]);
        },
            () => FuzzySearcher.SearchSession?.Current != null &&
                  !string.IsNullOrWhiteSpace(FuzzySearcher.ReplaceText));
        FuzzySearcher.ReplaceAllCommand = new RelayCommand(() =>
        {
            if (FuzzySearcher.SearchSession?.Current == null) return;
            if (!FuzzySearcher.SearchSession.HasResults) return;
            FuzzyTableReplace(FuzzySearcher.SearchText, FuzzySearcher.ReplaceText, FuzzySearcher.IsMatchCase,
                FuzzySearcher.SearchSession.Matches);
        },
            () => FuzzySearcher.SearchSession is { Count: > 0 } &&
                  !string.IsNullOrWhiteSpace(FuzzySearcher.ReplaceText));
    }
    /// <summary>
    /// Chooses the field to change from the matched column's tag. Matches in the CaseSensitive
    /// column change nothing, because no case handles that tag.
    /// </summary>
    internal static void FuzzyTableReplace(string fromStr, string toStr, bool isMatchCase,
        IEnumerable<TableViewSearchSession.TableViewCellMatch> cells)
    {
        foreach (var cell in cells)
        {
            var fuzzyWord = (FuzzyWord)cell.DataItem;
            switch (cell.Column.Tag.ToString())
            {
                case "Original":
                    fuzzyWord.Original = fuzzyWord.Original.Replace(fromStr, toStr,
                        isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    break;
                case "Correction":
                    fuzzyWord.Correction = fuzzyWord.Correction.Replace(fromStr, toStr,
                        isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    break;
            }
        }
    }

    private async void FuzzyRowDelete_OnClick(object sender, RoutedEventArgs e)
    {
        await FuzzyTable.RemoveSelectedAsync(currentNewInputFuzzy);
    }

    /// <summary>
    /// Keeps one blank correction row at the end of the list on show. It turns into a real row once
    /// the wrong word or the correct word is non-blank; toggling only CaseSensitive does not add a
    /// new row.
    /// </summary>
    private void PrepareInputItemFuzzy()
    {
        if (currentNewInputFuzzy == null)
        {
            currentNewInputFuzzy = new();
            currentNewInputFuzzy.PropertyChanged += NewInputFuzzy_OnPropertyChanged;
            CurrentFuzzy.Add(currentNewInputFuzzy);
        }
        else
        {
            if (!string.IsNullOrWhiteSpace(currentNewInputFuzzy.Original) ||
                !string.IsNullOrWhiteSpace(currentNewInputFuzzy.Correction))
            {
                currentNewInputFuzzy.PropertyChanged -= NewInputFuzzy_OnPropertyChanged;
                currentNewInputFuzzy = new();
                currentNewInputFuzzy.PropertyChanged += NewInputFuzzy_OnPropertyChanged;
                CurrentFuzzy.Add(currentNewInputFuzzy);
            }
        }
    }

    private void NewInputFuzzy_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        PrepareInputItemFuzzy();
    }

    /// <summary>
    /// Must see the old CurrentFuzzy collection, which is why the setter calls it before the field
    /// is reassigned.
    /// </summary>
    private void ClearInputItemFuzzy()
    {
        if (currentNewInputFuzzy != null)
        {
            CurrentFuzzy.Remove(currentNewInputFuzzy);
        }

        currentNewInputFuzzy = null;
    }

    #endregion
    #region Phrase
    /// <summary>
    /// The term collection on show and its trailing blank input row, handled like their
    /// counterparts in the other two tabs.
    /// </summary>
    private ObservableCollection<PhraseWrapper>? currentPhrase;
    private PhraseWrapper? currentNewInputPhrase;

    public ObservableCollection<LocaleModel>? PhraseLocaleList
    {
        get;
        set => SetField(ref field, value);
    }

    /// <summary>
    /// Like the correction tab, selecting a locale binds that locale's term list and creates an
    /// empty list in the word set when it is missing. A null selection shows an unattached empty
    /// collection.
    /// </summary>
    public LocaleModel? SelectedPhraseLocale
    {
        get;
        set
        {
            if (!SetField(ref field, value)) return;
            if (value != null)
            {
                var item = CurrentWordSet.PhraseLists.Find(p => p.Locale == value.LocaleString);
                if (item == null)
                {
                    item = new PhraseList(value.LocaleString);
                    CurrentWordSet.PhraseLists.Add(item);
                }
                CurrentPhrase = item.Phrases;
            }
            else
            {
                CurrentPhrase = [];
            }

            PhraseLocaleDelCommand.NotifyCanExecuteChanged();
        }
    }

    /// <summary>
    /// Removes the input row from the old collection, swaps collections, then adds a new input row,
    /// as in the other two tabs.
    /// </summary>
    public ObservableCollection<PhraseWrapper>? CurrentPhrase
    {
        get => currentPhrase;
        set
        {
            if (value == currentPhrase) return;
            PhraseTable.CurrentCellSlot = null;
            ClearInputItemPhrase();
            SetField(ref currentPhrase, value);
            PrepareInputItemPhrase();
        }
    }

    public IRelayCommand PhraseLocaleAddCommand
    {
        get;
        set => SetField(ref field, value);
    }

    public IRelayCommand PhraseLocaleDelCommand
    {
        get;
        set => SetField(ref field, value);
    }

    private bool CanAddPhraseLocale => true;
    private bool CanDelPhraseLocale => SelectedPhraseLocale != null;
    private void InitPhraseLocaleCommand()
    {
        PhraseLocaleAddCommand = new RelayCommand(AddPhraseLocale, () => CanAddPhraseLocale);
        PhraseLocaleDelCommand = new RelayCommand(DelPhraseLocale, () => CanDelPhraseLocale);
    }

    /// <summary>
    /// A cancelled dialog, a blank locale or a locale that already has a term list does nothing.
    /// Otherwise the new locale is listed and selected, which creates its list.
    /// </summary>
    private async void AddPhraseLocale()
    {
        LanguagePickerDialog dialog = new(this, LanguagePickerPanelUserControlViewModel.DataOptions.Default, "zh-TW");
        var result = await dialog.ShowAsync();
        if (dialog.IsClickOk && !string.IsNullOrWhiteSpace(dialog.ResultLanguageInfo.Locale) &&
            !CurrentWordSet.PhraseLists.Any(p => p.Locale == dialog.ResultLanguageInfo.Locale))
        {
            var item = new LocaleModel
            {
                DisplayText = dialog.ResultLanguageInfo.LocalizedTitle,
                LocaleString = dialog.ResultLanguageInfo.Locale
            };
            PhraseLocaleList.Add(item);
            SelectedPhraseLocale = item;
        }
    }

    /// <summary>
    /// Reads the locale before the selection moves, then selects the first remaining locale or
    /// null, and finally removes that locale's term list from the word set.
    /// </summary>
    private void DelPhraseLocale()
    {
        if (SelectedPhraseLocale == null) return;
        var locale = SelectedPhraseLocale.LocaleString;
        PhraseLocaleList.Remove(SelectedPhraseLocale);
        SelectedPhraseLocale = PhraseLocaleList.FirstOrDefault();
        var item = CurrentWordSet.PhraseLists.Find(p => p.Locale == locale);
        if (item != null) CurrentWordSet.PhraseLists.Remove(item);
    }

    /// <summary>
    /// Rebuilds the locale list from the word set's term lists without duplicates, and selects the
    /// first locale to load its terms.
    /// </summary>
    private void ApplyPhraseLocaleList()
    {
        PhraseLocaleList = [];
        foreach (var locale in CurrentWordSet.PhraseLists.Select(l => l.Locale).Distinct())
        {
            var displayText = MyResourceProvider.Locale.GetLanguageInfo(locale).LocalizedTitle;
            PhraseLocaleList.Add(new LocaleModel { LocaleString = locale, DisplayText = displayText });
        }

        SelectedPhraseLocale = PhraseLocaleList.FirstOrDefault();
    }

    /// <summary>
    /// The single text column is tagged "Text", which RefreshPhraseTableColumnHeaders uses to find
    /// it after a UI language change.
    /// </summary>
    private void InitPhraseTableColumn()
    {
        PhraseTable.Columns.AddRange([
            new TableViewTextColumn
            {
                Header = MyResourceProvider.Locale.Terminology_,
                Binding = new Binding
                {
                    Path = new PropertyPath(nameof(PhraseWrapper.Text)),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay
                },
                IsReadOnly = false,
                CanFilter = false,
                CanSort = false,
                Tag = "Text",
                Width = new GridLength(720)
            }
        ]);
    }

    private void RefreshPhraseTableColumnHeaders()
    {
        var column = PhraseTable.Columns.FirstOrDefault(c => c.Tag as string == "Text");
        if (column == null) return;
        column.Header = MyResourceProvider.Locale.Terminology_;
    }

    private void RefreshPhraseLocaleListDisplayText()
    {
        if (PhraseLocaleList == null) return;
        foreach (var item in PhraseLocaleList)
        {
            item.DisplayText = MyResourceProvider.Locale.GetLanguageInfo(item.LocaleString).LocalizedTitle;
        }
    }

    /// <summary>
    /// Unlike the other tabs, the term replace code is given row objects rather than cell matches,
    /// because the table has only one text column.
    /// </summary>
    private void InitPhraseTableSearcher()
    {
        PhraseSearcher.ReplaceCommand = new RelayCommand(() =>
        {
            if (PhraseSearcher.SearchSession?.Current == null) return;
            PhraseTableReplace(PhraseSearcher.SearchText, PhraseSearcher.ReplaceText, PhraseSearcher.IsMatchCase,
                [(PhraseWrapper)PhraseSearcher.SearchSession.Current.DataItem]);
        },
            () => PhraseSearcher.SearchSession?.Current != null &&
                  !string.IsNullOrWhiteSpace(PhraseSearcher.ReplaceText));
        PhraseSearcher.ReplaceAllCommand = new RelayCommand(() =>
        {
            if (PhraseSearcher.SearchSession?.Current == null) return;
            if (!PhraseSearcher.SearchSession.HasResults) return;
            PhraseTableReplace(PhraseSearcher.SearchText, PhraseSearcher.ReplaceText, PhraseSearcher.IsMatchCase,
                PhraseSearcher.SearchSession.Matches.Select(m => (PhraseWrapper)m.DataItem));
        },
            () => PhraseSearcher.SearchSession is { Count: > 0 } &&
                  !string.IsNullOrWhiteSpace(PhraseSearcher.ReplaceText));
    }

    /// <summary>
    /// Every occurrence in each row's text is replaced, using an ordinal comparison that either
    /// matches or ignores case.
    /// </summary>
    internal static void PhraseTableReplace(string fromStr, string toStr, bool isMatchCase,
        IEnumerable<PhraseWrapper> dataItems)
    {
        foreach (var dataItem in dataItems)
        {
            dataItem.Text = dataItem.Text.Replace(fromStr, toStr,
                isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }
    }

    private async void PhraseRowDelete_OnClick(object sender, RoutedEventArgs e)
    {
        await PhraseTable.RemoveSelectedAsync(currentNewInputPhrase);
    }

    /// <summary>
    /// Keeps one blank term row at the end. When its text becomes non-blank, its handler is
    /// detached so later edits no longer trigger this, and a new blank row is appended.
    /// </summary>
    private void PrepareInputItemPhrase()
    {
        if (currentNewInputPhrase == null)
        {
            currentNewInputPhrase = new();
            currentNewInputPhrase.PropertyChanged += NewInputPhrase_OnPropertyChanged;
            CurrentPhrase.Add(currentNewInputPhrase);
        }
        else
        {
            if (!string.IsNullOrWhiteSpace(currentNewInputPhrase.Text))
            {
                currentNewInputPhrase.PropertyChanged -= NewInputPhrase_OnPropertyChanged;
                currentNewInputPhrase = new();
                currentNewInputPhrase.PropertyChanged += NewInputPhrase_OnPropertyChanged;
                CurrentPhrase.Add(currentNewInputPhrase);
            }
        }
    }

    private void NewInputPhrase_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        PrepareInputItemPhrase();
    }

    /// <summary>
    /// Takes the input row out of the current collection. The CurrentPhrase setter calls this
    /// before replacing that collection.
    /// </summary>
    private void ClearInputItemPhrase()
    {
        if (currentNewInputPhrase != null)
        {
            CurrentPhrase.Remove(currentNewInputPhrase);
        }

        currentNewInputPhrase = null;
    }

    #endregion
}
