/*
 * Shows the user's word sets as a tile list in a modal window, with a trailing "add" tile, and
 * routes create, edit, copy, delete, import and export requests to IWordSetService.
 * ApplyWordSetData rebuilds the cached list and the bound collection from a service snapshot;
 * editor closes and successful imports call it again so the tiles match the service, while add,
 * copy and delete patch the collection in place. Editing goes through BuildWordSetCommand, which
 * opens a WordSetEditor and may remove a fresh set when the edit is cancelled. The one add-tile
 * instance is kept at the end of the collection by EnsureAddButtonLast after every add or rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DevWinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.WordSetUI.Models;
using Pelbenor.ai.UI.Settings;
using Pelbenor.ai.Themes.Resource;

namespace Pelbenor.ai.UI.WordSetUI
{
    public sealed partial class WordSetManager : BaseModalWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Bound collection; ApplyWordSetData clears and refills this same instance rather than
        /// assigning a new one, so the property setter and its change notification are not used on
        /// reloads.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<WordSetModel> allWordSetModels = new System.Collections.ObjectModel.ObservableCollection<WordSetModel>();
        /// <summary>
        /// Plain list holding the last service snapshot; AddWordSetAsync appends to it and delete
        /// removes from it, but nothing here reads it back for display.
        /// </summary>
        private System.Collections.Generic.List<WordSet> currentWordSets;
        private readonly IWordSetService wordSetService;
        /// <summary>
        /// Sentinel tile flagged IsAddButton; the same instance is reused across rebuilds so
        /// EnsureAddButtonLast can find and move it.
        /// </summary>
        private readonly WordSetModel addButtonFakeModel;

        public WordSetManager(BaseWindow parentWindow)
            : base(parentWindow)
        {
            this.InitializeComponent();

            // Window is resizable but can't be maximized or minimized, and uses the XAML TitleBar
            // element as its drag region.
            var presenter = this.AppWindow.Presenter as Microsoft.UI.Windowing.OverlappedPresenter;
            if (presenter != null)
            {
                presenter.SetBorderAndTitleBar(hasBorder: true, hasTitleBar: true);
                presenter.IsResizable = true;
                presenter.IsMaximizable = false;
                presenter.IsMinimizable = false;
            }

            // Set the common settings for the title bar
            this.AppWindow.TitleBar.PreferredHeightOption = Microsoft.UI.Windowing.TitleBarHeightOption.Standard;

            this.ExtendsContentIntoTitleBar = true;
            this.SetTitleBar(this.TitleBar);

            // Built before ApplyWordSetData runs below, because that call ends in
            // EnsureAddButtonLast, which would otherwise append a null field.
            this.addButtonFakeModel = new WordSetModel
            {
                IsAddButton = true,
                ClickCommand = DelegateCommand.Create(async () =>
                {
                    await this.CreateAndEditNewWordSetAsync();
                })
            };

            this.wordSetService = App.GetService<IWordSetService>();
            this.ApplyWordSetData(this.wordSetService.GetAllWordSets());

            // Modality is switched on only after the initial data load.
            if (this.AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter modalPresenter)
            {
                modalPresenter.IsModal = true;
            }
            WindowHelper.SetWindowSizeControl(this, false, false, false);
        }

        /// <summary>
        /// Setter raises PropertyChanged only when a different collection is assigned, via
        /// SetField.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<WordSetModel> AllWordSetModels
        {
            get { return this.allWordSetModels; }
            set
            {
                this.SetField(ref this.allWordSetModels, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the old under the default
        /// comparer; otherwise stores it and raises PropertyChanged with the caller's name, e.g.
        /// "AllWordSetModels".
        /// </summary>
        private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Clearing also removes the add tile; each set then gets one tile in list order and the
        /// add tile is re-appended, so 3 sets give 4 items and an empty list gives only the add
        /// tile.
        /// </summary>
        private void ApplyWordSetData(List<WordSet> wordSets)
        {
            this.currentWordSets = wordSets;
            this.AllWordSetModels.Clear();

            foreach (var wordSet in wordSets)
            {
                var wordSetModel = new WordSetModel
                {
                    Title = wordSet.Title,
                    ClickCommand = this.BuildWordSetCommand(wordSet),
                    WordSet = wordSet,
                };

                this.allWordSetModels.Add(wordSetModel);
            }

            this.EnsureAddButtonLast();
        }

        /// <summary>
        /// Returns a command that opens the editor for this set, centered on this window. With
        /// delOnCancel, a cancelled editor removes the set through the service; in every case the
        /// close callback reloads the full list so the tiles reflect edits or removal.
        /// </summary>
        private IDelegateCommand BuildWordSetCommand(WordSet wordSet, bool delOnCancel = false)
        {
            return DelegateCommand.Create(async () =>
            {
                var dlg = new WordSetEditor(this);

                dlg.CloseCallback = async (isOk) =>
                {
                    if (!isOk && delOnCancel)
                    {
                        await this.wordSetService.RemoveWordSetAsync(wordSet.Id, false);
                    }

                    this.ApplyWordSetData(this.wordSetService.GetAllWordSets());
                };

                // The set is loaded into the editor before it is shown, since the awaited
                // ShowModalAsync is the last step.
                dlg.ApplyWordSetData(wordSet);
                await dlg.ShowModalAsync(ModalType.ParentCenter);
            });
        }

        /// <summary>
        /// Persists the set with syncWithCloud false, then appends it to the cache and the
        /// collection without a reload. Its tile is built with delOnCancel true, so until the next
        /// reload a cancelled edit opened from that tile removes the set.
        /// </summary>
        private async Task AddWordSetAsync(WordSet wordSet)
        {
            await this.wordSetService
                .AddWordSetsAsync(new[] { wordSet }, syncWithCloud: false);

            this.currentWordSets.Add(wordSet);

            this.AllWordSetModels.Add(new WordSetModel
            {
                Title = wordSet.Title,
                WordSet = wordSet,
                ClickCommand = this.BuildWordSetCommand(wordSet, delOnCancel: true),
            });

            // Moves the add tile back behind the tile just appended.
            this.EnsureAddButtonLast();
        }

        /// <summary>
        /// Creates a set with the localized default title, then looks up the UI language entry
        /// whose culture matches the current one; First throws if none matches. That locale seeds
        /// one phrase list, one fuzzy word list and the dictionary's locale list.
        /// </summary>
        private async Task CreateAndEditNewWordSetAsync()
        {
            var newTitle = MyResourceProvider.Locale.New_Glossary_;
            var wordSet = new WordSet(newTitle, string.Empty);

            var currLang = App.GetService<LanguageHelper>().UiLanguageInfos
                .First(x => x.Item1 == MyResourceProvider.Locale.CurrentCulture).Item2;

            wordSet.PhraseLists.Add(new PhraseList { Locale = currLang.locale });
            wordSet.FuzzyWordLists.Add(new FuzzyWordList { Locale = currLang.locale });
            wordSet.Dictionary.Locales.Add(currLang.locale);

            // The set is stored before the editor opens, so a cancelled editor deletes it through
            // the delOnCancel path.
            await this.AddWordSetAsync(wordSet);
            // Execute starts the async command without awaiting it, so this method returns while
            // the editor is still open.
            this.BuildWordSetCommand(wordSet, delOnCancel: true).Execute(null);
        }

        private async Task CommonExportWordSetFile(WordSet wordSet)
        {
            // A null file means the picker was dismissed, and nothing further happens.
            var saveFile = await FileAndFolderPickerHelper.PickSaveFileAsync(this, new Dictionary<string, IList<string>>
            {
                { "WordSet", new List<string> { ".vws" } },
            });

            if (saveFile != null)
            {
                // The result carries success and message; the dialog shows the saved path on
                // success and the service's message on failure.
                var result = await this.wordSetService.ExportWordSetAsync(wordSet, saveFile.Path);

                var dlg = new ContentDialog
                {
                    XamlRoot = this.Content.XamlRoot,
                    Title = result.success ? "Export Success" : "Export Failed",
                    Content = result.success ? saveFile.Path : result.message,

                    PrimaryButtonText = this.MyResourceProvider.Locale.OK_,
                };

                await dlg.ShowAsync();
            }
        }

        private async Task CommonExportAllWordSetFile()
        {
            // Same flow as the single export, but writes every set to one file with the .vwss
            // filter.
            var saveFile = await FileAndFolderPickerHelper.PickSaveFileAsync(this, new Dictionary<string, IList<string>>
            {
                { "WordSet", new List<string> { ".vwss" } },
            });

            if (saveFile != null)
            {
                var result = await this.wordSetService.ExportAllWordSetsAsync(saveFile.Path);

                var dlg = new ContentDialog
                {
                    XamlRoot = this.Content.XamlRoot,
                    Title = result.success ? "Export Success" : "Export Failed",
                    Content = result.success ? saveFile.Path : result.message,

                    PrimaryButtonText = this.MyResourceProvider.Locale.OK_,
                };

                await dlg.ShowAsync();
            }
        }

        private async Task CommonImportWordSetFile()
        {
            // Pick a single `xlsx` or `vws` or `vwss` file
            var restrictedFileTypes = new List<string> { ".xlsx", ".vws", ".vwss" };
            // Dispatch is by lower-cased extension; isSucceed stays false unless a branch produces
            // a result, and it decides between the failure dialog and a reload.
            var selectedFile = await FileAndFolderPickerHelper.PickSingleFileAsync(
                this,
                restrictedFileTypes);

            if (selectedFile != null)
            {
                bool isSucceed = false;

                if (selectedFile.FileType.ToLower() == ".xlsx")
                {
                    var currSheetNames = await this.wordSetService.GetExcelSheetNamesAsync(
                        selectedFile.Path, CancellationToken.None);

                    // If any of the three special sheet names is present, the whole workbook is
                    // imported by the service and the sheet filter below is skipped.
                    if (currSheetNames.Contains(Pelbenor.ai.Global.SpecialExcelSheetName_Terminology) ||
                        currSheetNames.Contains(Pelbenor.ai.Global.SpecialExcelSheetName_Fuzzyword) ||
                        currSheetNames.Contains(Pelbenor.ai.Global.SpecialExcelSheetName_Translation))
                    {
                        var specialResult = await this.wordSetService.ImportWordSetFromExcelAsync(selectedFile.Path);

                        if (specialResult.success && specialResult.wordSet != null)
                        {
                            isSucceed = true;
                            var wordSet = specialResult.wordSet;

                            // The editor opens for the imported set, and a cancelled edit removes
                            // it.
                            this.BuildWordSetCommand(wordSet, delOnCancel: true).Execute(null);
                        }
                    }
                    else if (currSheetNames.Count > 0)
                    {
                        // Drops blank names and names both starting and ending with '#': "#meta#"
                        // is excluded, "#meta" is kept.
                        var validSheetNames = currSheetNames
                            .Where(sheetName =>
                                !string.IsNullOrWhiteSpace(sheetName) && !(sheetName.StartsWith(("#")) && sheetName.EndsWith("#")))
                            .ToList();

                        if (validSheetNames.Count > 0)
                        {
                            var excelImporter = new ExcelImporter(
                                this,
                                selectedFile.Path,
                                validSheetNames.ToArray(),
                                this.wordSetService);

                            // A null result counts as failure; a workbook with no sheets or only
                            // excluded ones also falls through to the failure dialog.
                            var wordSet = await excelImporter.TryToImport();

                            if (wordSet != null)
                            {
                                isSucceed = true;
                                this.BuildWordSetCommand(wordSet, delOnCancel: true).Execute(null);
                            }
                        }
                    }
                }
                else if (selectedFile.FileType.ToLower() == ".vws")
                {
                    var result = await this.wordSetService.ImportWordSetFromVwsFileAsync(selectedFile.Path);

                    if (result.success && result.wordSet != null)
                    {
                        isSucceed = true;
                        var wordSet = result.wordSet;

                        this.BuildWordSetCommand(wordSet, delOnCancel: true).Execute(null);
                    }
                }
                else if (selectedFile.FileType.ToLower() == ".vwss")
                {
                    // A multi-set file opens no editor; success comes only from the service
                    // result.
                    var result = await this.wordSetService.ImportWordSetsFromVwssFileAsync(selectedFile.Path);

                    isSucceed = result.success;
                }

                if (!isSucceed)
                {
                    // The same "unsupported format" text is shown for every failure, including a
                    // failed read of an accepted extension.
                    var dlg = new ContentDialog
                    {
                        XamlRoot = Content.XamlRoot,
                        Title = this.MyResourceProvider.Locale.File_Import_Failed_,
                        Content = this.MyResourceProvider.Locale.Unsupported_File_Format_,

                        PrimaryButtonText = this.MyResourceProvider.Locale.OK_,
                    };

                    await dlg.ShowAsync();
                }
                else
                {
                    // Runs right after the editor was started, while it is still open; the
                    // editor's close callback reloads the list again.
                    this.ApplyWordSetData(this.wordSetService.GetAllWordSets());
                }
            }
        }

        private async void ImportFileButton_OnClick(object sender, RoutedEventArgs e)
        {
            await this.CommonImportWordSetFile();
        }

        private async void ExportAllFileButton_OnClick(object sender, RoutedEventArgs e)
        {
            await this.CommonExportAllWordSetFile();
        }

        private async void WordSetMenuFlyoutCopy_OnClick(object sender, RoutedEventArgs e)
        {
            // Clicks not coming from a menu item carrying a WordSetModel are ignored; a model
            // without a WordSet throws.
            if (!(sender is MenuFlyoutItem menuFlyoutItem &&
                menuFlyoutItem.CommandParameter is WordSetModel model))
            {
                return;
            }

            if (model.WordSet is null)
            {
                throw new InvalidOperationException();
            }

            var copyWordSet = await this.wordSetService.CopyWordSetAsync(model.WordSet);

            if (copyWordSet is null)
            {
                throw new InvalidOperationException();
            }
            // The copy is persisted and appended like a new set, with its tile placed before the
            // add tile.
            await this.AddWordSetAsync(copyWordSet);
        }

        private async void WordSetMenuFlyoutDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is not MenuFlyoutItem menuFlyoutItem ||
                menuFlyoutItem.CommandParameter is not WordSetModel model)
            {
                return;
            }

            if (model.WordSet is null)
            {
                throw new InvalidOperationException();
            }

            // Asks for confirmation before deleting; any exception while showing it is swallowed,
            // and IsOK alone decides whether deletion proceeds.
            var dlg = new MessageComfirmationDialog()
            {
                XamlRoot = this.Content.XamlRoot,
            };

            dlg.SetMessage(() => (
                this.MyResourceProvider.Locale.Delete_this_glossary_,
                this.MyResourceProvider.Locale.Deletion_cannot_be_undone__All_terminology__corrections__and_dic_
            ));

            try
            {
                await dlg.ShowAsync();
            }
            catch (Exception)
            {
                // ignore
            }

            if (dlg.IsOK)
            {
                // The cache and the tile are removed before the service call, so the UI updates
                // before the removal finishes.
                DevWinUI.ListExtension.DeleteIfExists(this.currentWordSets, model.WordSet);
                this.AllWordSetModels.Remove(model);

                await this.wordSetService.RemoveWordSetAsync(model.WordSet.Id, true);
            }
        }

        private async void WordSetMenuFlyoutExport_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is MenuFlyoutItem menuFlyoutItem &&
                menuFlyoutItem.CommandParameter is WordSetModel model))
            {
                return;
            }

            if (model.WordSet is null)
            {
                throw new InvalidOperationException();
            }

            // The same guards as copy apply; export then prompts for a .vws target.
            await this.CommonExportWordSetFile(model.WordSet);
        }

        /// <summary>
        /// If the add tile is present but not last it is moved to the end, e.g. [A, add, B] becomes
        /// [A, B, add]; if absent it is appended. Contains succeeding guarantees Count is at least
        /// 1, so Count - 1 is a valid index.
        /// </summary>
        private void EnsureAddButtonLast()
        {
            if (this.AllWordSetModels.Contains(this.addButtonFakeModel))
            {
                if (this.AllWordSetModels[this.AllWordSetModels.Count - 1] != this.addButtonFakeModel)
                {
                    this.AllWordSetModels.Remove(this.addButtonFakeModel);
                    this.AllWordSetModels.Add(this.addButtonFakeModel);
                }
            }
            else
            {
                this.AllWordSetModels.Add(this.addButtonFakeModel);
            }
        }
    }
}
