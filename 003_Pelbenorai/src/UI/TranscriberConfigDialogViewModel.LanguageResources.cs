/*
 * Manages the language-resource part of the transcriber configuration dialog's view model. It
 * restores the saved glossary, fuzzy-correction, translation-dictionary and word-set settings and
 * builds the option lists for the system-glossary and word-set dropdowns. It keeps the
 * "(count/limit)" labels for three multi-line inputs and merges entries imported from .xlsx or
 * .csv files into those inputs. ConfigLanguageResources runs first: it stores the glossary helper
 * and fills the limits that the later refresh and count methods depend on. The Get* methods turn
 * the current selections back into storable values, with "Off" and the empty string standing for a
 * disabled choice.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CsvHelper;
using CsvHelper.Configuration;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using LanguageDetection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Dispatching;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Features.WordSetModule.Services;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialogViewModel : BaseWindowPageViewModel, IRecipient<UiLanguageChangedMessage>
    {
        /// <summary>
        /// 是否支援 Application Loopback 功能（Windows 10 build 20348 或更新版本）
        /// </summary>
        private bool IsSupportApplicationLoopback()
        {
            OperatingSystem os = Environment.OSVersion;

            // Major must be exactly 10 and the build at least 20348; for example, version
            // 10.0.19045 returns false and 10.0.22631 returns true. A report with a higher major
            // number also returns false.
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 10 && os.Version.Build >= 20348)
            {
                Console.WriteLine("The OS is Windows 10 build 20348 or later.");
                return true;
            }

            Console.WriteLine("The OS is not Windows 10 build 20348 or later.");
            return false;
        }

        /// <summary>
        /// This helper is assigned only in ConfigLanguageResources. If UpdatePresetGlossarySetting
        /// runs before that, the null helper throws inside its try block, and the dropdown falls
        /// back to the lone "Off" option.
        /// </summary>
        private GlossaryHelper MyGlossaryHelper { get; set; }      

        /// <summary>
        /// 設定Other的內容
        /// </summary>
        /// <param name="config"></param>
        private void ConfigLanguageResources(TranscriberConfig config)
        {
            // 取得GlossaryHelper實例
            MyGlossaryHelper = App.GetService<GlossaryHelper>();

            // 預設詞彙選項先只放「關閉」
            SystemGlossaryCategoryList = new ObservableCollection<SystemGlossaryOption>
            {
                new SystemGlossaryOption("Off", MyLanguageHelper.Off_)
            };

            // 只有支援時才恢復使用者選擇的類別
            if (CanUseSystemGlossary)
            {
                // The saved category is put into SelectedSystemGlossaryCategory as a standalone
                // option that is not an item of the list. UpdatePresetGlossarySetting reads it as
                // the "original" category, then replaces it with the matching list item, or with
                // Off when the current STT language offers no words for it.
                string category = config.SystemGlossaryCategory;
                SelectedSystemGlossaryCategory = new SystemGlossaryOption(category, GetSystemGlossaryCategoryDisplayName(category));
                UpdatePresetGlossarySetting();
            }

            // 自備詞彙
            CustomGlossaryString = config.CustomGlossaryString ?? "";
            // The limits are set before the count updaters run, so the first "(n/limit)" text
            // already shows the real limit instead of the default value.
            GlossaryLimit = LanguageResourcesHelper.GetCustomGlossaryLimit();
            UpdateCustomGlossaryCount(CustomGlossaryString);
            EnableCustomGlossary = config.EnableCustomGlossary;
            
            // 模糊詞彙
            FuzzyWordCorrectionString = config.FuzzyWordCorrectionString ?? "";
            FuzzyWordLimit = LanguageResourcesHelper.GetFuzzyWordCorrectionLimitCount();
            UpdateFuzzyWordCorrectionCount(FuzzyWordCorrectionString);
            // When the feature cannot be used, the saved Enable flag is not copied, and the
            // property keeps whatever value it already had.
            if (CanUseFuzzyWordCorrection)
            {
                EnableFuzzyWordCorrection = config.EnableFuzzyWordCorrection;
            }

            // 翻譯詞典
            TranslationDictionaryString = config.TranslationDictionaryString ?? "";
            TranslationDictionaryLimit = LanguageResourcesHelper.GetTranslationDictionaryLimitCount();
            UpdateTranslationDictionaryCount(TranslationDictionaryString);
            if (CanUseTranslationDictionary)
            {
                EnableTranslationDictionary = config.EnableTranslationDictionary;
            }

            UpdatePlaceholderText();

            // 更新單字集列表
            UpdateWordSetList(config.WordSetId);
        }

        /// <summary>
        /// 取得選中的系統詞彙表類別
        /// </summary>
        /// <returns>詞彙表類別字串，如果選中「關閉」或未選中則返回 &quot;Off&quot;</returns>
        public string GetSelectedSystemGlossaryCategory()
        {
            // "Off" is detected by reference to the list's first item, not by its Category text.
            // So a fresh SystemGlossaryOption("Off", …) that is not list[0] falls through and
            // returns its own Category. A null selection also yields "Off".
            if (SystemGlossaryCategoryList != null && SystemGlossaryCategoryList.Count > 0 && ReferenceEquals(SystemGlossaryCategoryList[0], SelectedSystemGlossaryCategory))
            {
                return "Off";
            }

            return SelectedSystemGlossaryCategory?.Category ?? "Off";
        }

        /// <summary>
        /// 取得選中的單字集 Id
        /// </summary>
        /// <returns>單字集 Id 字串，如果選中「關閉」則返回空字串</returns>
        public string GetSelectedWordSetId()
        {
            // Only a selection contained in the service's current word-set list returns its Id.
            // The "Off" placeholder built in UpdateWordSetList, a null selection, or a set no
            // longer returned by the service all give the empty string.
            if (MyWordSetService.GetAllWordSets().Contains(SelectedWordSet))
            {
                return SelectedWordSet.Id;
            }

            return string.Empty;
        }

        /// <summary>
        /// 更新單字集下拉選單的內容
        /// </summary>
        /// <param name="selectedId">當前選中的單字集 Id</param>
        public void UpdateWordSetList(string selectedId)
        {
            // The list is rebuilt from scratch: an "Off" entry with an empty Id first, then every
            // set from the service. The selection becomes the first entry whose Id equals
            // selectedId, or the "Off" entry if none matches. For example, a selectedId of ""
            // matches the placeholder itself, because its Id is "".
            WordSetList = new ObservableCollection<WordSet>
            {
                // 加入「關閉」選項
                new WordSet(MyLanguageHelper.Off_, "")
            };

            // 加入所有單字集
            MyWordSetService.GetAllWordSets().ForEach(ws => WordSetList.Add(ws));

            // 設定選中項目
            WordSet selectedUpdateWordSet = WordSetList.FirstOrDefault(x => x.Id == selectedId, WordSetList[0]);
            SelectedWordSet = selectedUpdateWordSet;
        }

        /// <summary>
        /// 更新 placeholder text
        /// </summary>
        public void UpdatePlaceholderText()
        {
            // Each hint is a localized instruction, a blank line, then two localized example lines
            // separated by a newline. Calling this method again rebuilds both texts from the
            // current language strings.
            FuzzyWordTextBoxPlaceholderText = MyLanguageHelper.Enter_one_incorrect_term_and_its_corresponding_correction_per_li_
                + "\n\n" +
                MyLanguageHelper.Incorrect_Word_1__Correct_Word_1_
                + "\n" +
                MyLanguageHelper.Incorrect_Word_2__Correct_Word_2_;

            TranslationTextBoxPlaceholderText = MyLanguageHelper.Enter_one_pair_of_original_text_and_translation_per_line_to_impr_
                + "\n\n" +
                MyLanguageHelper.Original_Text_1__Translation_1_
                + "\n" +
                MyLanguageHelper.Original_Text_2__Translation_2_;
        }


        /// <summary>
        /// 更新系統詞彙表設定
        /// </summary>
        public void UpdatePresetGlossarySetting()
        {
            try
            {
                string originalCategory = SelectedSystemGlossaryCategory?.Category; // 記住原本選中的類別
                // A locale is used only when exactly one STT language is selected. With none, or
                // with several, the empty string is passed, so the categories offered are whatever
                // the helper returns for "".
                string currentSttLanguage = SttLanguages.Count == 1 ? SttLanguages[0].locale : ""; // 取得當前STT語言設定
                List<string> categorys = MyGlossaryHelper.CategoriesSupportLocale(currentSttLanguage); // 取得支援本語言的分類清單
                // Both conditions must hold. If the feature is unavailable, HavePresetGlossary
                // stays false even when the current language has categories.
                HavePresetGlossary = CanUseSystemGlossary && categorys.Count > 0;

                // 產生選項清單：先放「關閉(Off)」，後面按 categorys 順序產生項目
                var newList = new ObservableCollection<SystemGlossaryOption>
                {
                    new SystemGlossaryOption("Off", MyLanguageHelper.Off_)
                };
                if (categorys.Count > 0)
                {
                    foreach (var item in categorys)
                    {
                        string itemDisplayName = string.Empty;
                        itemDisplayName = GetSystemGlossaryCategoryDisplayName(item);
                        newList.Add(new SystemGlossaryOption(item, itemDisplayName));
                    }
                }
                // Replacing the whole collection, rather than editing it, means the list always
                // starts with a fresh "Off" item at index 0. GetSelectedSystemGlossaryCategory
                // relies on that position. After both the try and the catch paths,
                // IsUnsupportedSystemGlossary becomes true when this list holds only that "Off"
                // item.
                SystemGlossaryCategoryList = newList;

                // 原類別在目前語言下有詞彙時才恢復選取，否則選「關閉」
                List<string> glossaries = string.IsNullOrEmpty(originalCategory) || categorys.Count <= 0
                    ? null
                    : MyGlossaryHelper.Glossaries(originalCategory, currentSttLanguage);
                // The old category is restored only if the helper still has words for it in the
                // current locale. For example, with original "AI", categories ["AI", "ESG"] and a
                // non-empty AI list, the new "AI" item is selected. If the AI list is empty, or
                // the categories are empty, the selection is "Off". If the helper reports words
                // but "AI" is not among the categories, FirstOrDefault also falls back to
                // newList[0].
                SelectedSystemGlossaryCategory = glossaries?.Count > 0
                    ? newList.FirstOrDefault(item => item.Category == originalCategory, newList[0])
                    : newList[0];
            }
            catch (Exception _)
            {
                // 異常情況時重置為「關閉」
                SystemGlossaryCategoryList = new ObservableCollection<SystemGlossaryOption>
                {
                    new SystemGlossaryOption("Off", MyLanguageHelper.Off_)
                };
                // Any exception above, including one from a null helper, leaves a consistent
                // state: only "Off" is listed and selected, and HavePresetGlossary is false.
                HavePresetGlossary = false;
                SelectedSystemGlossaryCategory = SystemGlossaryCategoryList[0];
            }

            // 如果預設專業詞彙類別列表數量 <= 1，代表無可用的預設專業詞彙
            IsUnsupportedSystemGlossary = SystemGlossaryCategoryList.Count <= 1;
        }

        /// <summary>
        /// 取得系統詞彙表類別顯示名稱
        /// </summary>
        private string GetSystemGlossaryCategoryDisplayName(string sysGlossaryMode)
        {
            string sysGlossaryDisplayName = string.Empty;
            // The match is exact and case-sensitive on the category strings the glossary helper
            // returns. Any unknown value, such as "ai" or null, is labelled with the localized
            // "Off" text but keeps its own Category.
            switch (sysGlossaryMode)
            {
                case "AI":
                    sysGlossaryDisplayName = MyLanguageHelper.AI_;
                    break;
                case "ESG":
                    sysGlossaryDisplayName = MyLanguageHelper.ESG_;
                    break;
                case "Semiconductor":
                    sysGlossaryDisplayName = MyLanguageHelper.Semiconductor_;
                    break;
                case "Dentistry":
                    sysGlossaryDisplayName = MyLanguageHelper.Dentistry_;
                    break;
                case "Orthopedics":
                    sysGlossaryDisplayName = MyLanguageHelper.Orthopedics_;
                    break;
                case "Aesthetic Medicine":
                    sysGlossaryDisplayName = MyLanguageHelper.Aesthetic_Medicine_;
                    break;
                case "Internal Medicine":
                    sysGlossaryDisplayName = MyLanguageHelper.Internal_Medicine_;
                    break;
                case "Pediatrics":
                    sysGlossaryDisplayName = MyLanguageHelper.Pediatrics_;
                    break;
                case "Information Security":
                    sysGlossaryDisplayName = MyLanguageHelper.Information_Security_;
                    break;
                default:
                    sysGlossaryDisplayName = MyLanguageHelper.Off_;
                    break;
            }
            return sysGlossaryDisplayName;
        }

        /// <summary>
        /// 更新目前輸入的計數顯示
        /// </summary>
        /// <param name="value"></param>
        public void UpdateCustomGlossaryCount(string value)
        {
            // This counts every non-blank line, without checking format or removing duplicates.
            // For example, "a\r\n\r\n  \nb" splits into "a", "  ", "b", and the whitespace-only
            // line is dropped, giving 2. The value must not be null, because Split would throw.
            var currentCount = value.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                                  .Count(line => !string.IsNullOrWhiteSpace(line));
            CustomGlossaryCountText = $"({currentCount}/{GlossaryLimit})";
        }

        /// <summary>
        /// 更新目前輸入的計數顯示
        /// </summary>
        /// <param name="value"></param>
        public void UpdateFuzzyWordCorrectionCount(string value)
        {
            // Unlike the glossary count, fuzzy-word lines count only if they have the
            // "candidate:replacement" format, and only once per candidate.
            var currentCount = CountColonSeparatedValidLines(value);
            FuzzyWordCorrectionCountText = $"({currentCount}/{FuzzyWordLimit})";
        }

        /// <summary>
        /// 更新目前輸入的計數顯示
        /// </summary>
        /// <param name="value"></param>
        public void UpdateTranslationDictionaryCount(string value)
        {
            // Uses the same rule as the fuzzy-word count, so a dictionary line "Hello:" or a
            // repeated original is not counted.
            var currentCount = CountColonSeparatedValidLines(value);
            TranslationDictionaryCountText = $"({currentCount}/{TranslationDictionaryLimit})";
        }

        /// <summary>
        /// 計算符合「候選:取代」格式的有效行數（以候選為唯一 key 去重）。
        /// 非有效行（空行、不符指定的格式、候選/取代為空）與重複候選皆不計入。
        /// 若內部發生任何例外，則回傳 0 避免數字異常。
        /// </summary>
        private static int CountColonSeparatedValidLines(string text)
        {
            // Null, empty or whitespace-only text returns 0 before any splitting happens.
            if (string.IsNullOrWhiteSpace(text))
            {
                return 0;
            }

            try
            {
                // "\r\n" is listed first so Windows line endings split as one break. Otherwise
                // they would leave empty pieces, which RemoveEmptyEntries would drop anyway.
                string[] lines = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                var seenKeys = new HashSet<string>();
                int count = 0;
                foreach (string line in lines)
                {
                    if (!IsValidColonSeparatedLine(line))
                    {
                        continue;
                    }

                    // 去重 key 為「候選」欄位（colon 前的文字）。
                    string candidate = line.Trim().Split(':')[0].Trim();
                    // Duplicates are found on the trimmed candidate with the default
                    // case-sensitive comparer. For example, "foo:bar\nfoo :baz\nFoo:x\nx:y:z\n :a"
                    // counts "foo" and "Foo" but not " foo" again, rejects "x:y:z" (three parts)
                    // and " :a" (empty candidate), and gives 2.
                    if (!seenKeys.Add(candidate))
                    {
                        continue; // 重複候選，略過
                    }
                    count++;
                }
                return count;
            }
            catch (Exception _)
            {
                return 0;
            }
        }

        /// <summary>
        /// 檢查是否為有效的 "候選:取代" 格式
        /// </summary>
        /// <param name="line">要檢查的行</param>
        /// <returns>是否為有效格式</returns>
        private static bool IsValidColonSeparatedLine(string line)
        {
            if (string.IsNullOrWhiteSpace(line)) 
            {
                return false;
            }
            
            // A line with two or more colons splits into more than two parts and is rejected. This
            // means a candidate or replacement can never contain a colon.
            var parts = line.Trim().Split(':');
            // 恰好兩段，且候選與取代皆不得為空字串（含純空白）
            return parts.Length == 2 && !string.IsNullOrWhiteSpace(parts[0].Trim()) && !string.IsNullOrWhiteSpace(parts[1].Trim());
        }

        /// <summary>
        /// 從 Excel 儲存格中取得實際文字值，正確處理 SharedString 儲存格
        /// </summary>
        /// <param name="cell">Excel 儲存格</param>
        /// <param name="sharedStringTable">共享字串表</param>
        /// <returns>儲存格中的實際文字值</returns>
        private string GetExcelCellValue(Cell? cell, SharedStringTable? sharedStringTable)
        {
            if (cell == null)
            {
                return string.Empty;
            }

            // For shared-string cells, InnerText holds the index into the workbook's shared string
            // table, not the text itself. Other cells hold their value directly.
            string? cellValue = cell.InnerText;

            // 如果有 SharedString 資料類型且有共享字串表，則使用索引取值
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString && sharedStringTable != null)
            {
                // The index counts the table's child elements in order. A non-numeric value makes
                // int.Parse throw, and the exception goes up to the calling reader's catch.
                return sharedStringTable.ElementAt(int.Parse(cellValue)).InnerText;
            }

            // 直接返回 InnerText
            return cellValue ?? string.Empty;
        }

        /// <summary>
        /// 根據列索引從儲存格列表中取得指定索引的儲存格值
        /// </summary>
        /// <param name="cells">儲存格列表</param>
        /// <param name="columnIndex">列索引</param>
        /// <param name="sharedStringTable">共享字串表</param>
        /// <returns>儲存格值</returns>
        private string GetExcelCellValueAtIndex(List<Cell> cells, int columnIndex, SharedStringTable? sharedStringTable)
        {
            // This early return also keeps cells without a CellReference from matching. Those
            // cells map to -1 in GetExcelColumnIndex, and the search below is skipped for an index
            // of -1.
            if (columnIndex == -1)
            {
                return string.Empty;
            }

            // 找到對應列索引的儲存格
            var cell = cells.FirstOrDefault(c => GetExcelColumnIndex(c.CellReference?.Value ?? string.Empty) == columnIndex);
            // Cells are matched by their letter reference, not by their position in the row.
            // Spreadsheets usually leave empty cells out of a row, so a row holding only A2 and C2
            // still puts C2 at index 2.
            if (cell == null)
            {
                return string.Empty;
            }

            return GetExcelCellValue(cell, sharedStringTable);
        }

        /// <summary>
        /// 根據儲存格參考（如 "A1"）取得列索引
        /// </summary>
        /// <param name="cellReference">儲存格參考</param>
        /// <returns>列索引</returns>
        private int GetExcelColumnIndex(string cellReference)
        {
            if (string.IsNullOrEmpty(cellReference))
            {
                return -1;
            }

            // 提取列字母部分（A, B, C...）
            string columnName = new string(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
            
            // 將列字母轉換為數字索引
            int columnIndex = 0;
            foreach (char c in columnName)
            {
                // Letters are read as a base-26 number in which A=1. For example, "AB12" keeps
                // "AB", and then 0*26+1=1 and 1*26+2=28. Lowercase letters give the same result
                // because of ToUpper.
                columnIndex = columnIndex * 26 + (char.ToUpper(c) - 'A' + 1);
            }
            
            // Subtracting 1 gives A→0, Z→25 and AB→27. An empty letter part, as in a reference
            // starting with a digit, gives -1.
            return columnIndex - 1; // 轉為 0-based 索引
        }

        /// <summary>
        /// 從 .xlsx 檔案讀取專屬詞彙表
        /// </summary>
        /// <param name="file">要讀取的檔案</param>
        public async Task ReadLanguageResourceFromXlsxFileAsync(StorageFile file)
        {
            try
            {
                string customGlossaryContent = string.Empty;
                string fuzzyWordCorrectionContent = string.Empty;
                string translationContent = string.Empty;

                // The results are built in local strings and written to the bound properties only
                // after the file has been read. An exception partway through therefore leaves all
                // three inputs unchanged.
                using (var stream = await file.OpenStreamForReadAsync())
                {
                    using var spreadsheetDocument = SpreadsheetDocument.Open(stream, false);

                    // 目前暫時不考慮多工作表
                    var workbookPart = spreadsheetDocument.WorkbookPart;
                    // Only the first worksheet part is read. Its order in WorksheetParts is the
                    // package's part order, which is not necessarily the order of the workbook's
                    // sheet tabs.
                    var worksheetPart = workbookPart?.WorksheetParts.FirstOrDefault();
                    var sheetData = worksheetPart?.Worksheet?.GetFirstChild<SheetData>();
                    var sharedStringTable = workbookPart?.SharedStringTablePart?.SharedStringTable;
                    // A workbook with no sheet data returns before the properties are touched, so
                    // nothing is appended.
                    if (sheetData == null)
                    {
                        return;
                    }

                    // 跳過 Row 1 標題列，自 Row 2 開始讀取
                    foreach (var row in sheetData.Elements<Row>().Skip(1))
                    {
                        var cells = row.Elements<Cell>().ToList();

                        // 直接根據儲存格所在的欄位讀取各欄，缺少的儲存格不影響讀取
                        var glossary = GetExcelCellValueAtIndex(cells, 0, sharedStringTable).Trim();
                        // The columns are fixed by position, not by header text: A=glossary,
                        // B=fuzzy word, C=correction, D=original text, E=translation.
                        var fuzzyWord = GetExcelCellValueAtIndex(cells, 1, sharedStringTable).Trim();
                        var correction = GetExcelCellValueAtIndex(cells, 2, sharedStringTable).Trim();
                        var original = GetExcelCellValueAtIndex(cells, 3, sharedStringTable).Trim();
                        var translation = GetExcelCellValueAtIndex(cells, 4, sharedStringTable).Trim();

                        // Each column group is collected on its own. A row with only column D
                        // filled adds to the translation dictionary alone.
                        if (!string.IsNullOrWhiteSpace(glossary))
                        {
                            if (!string.IsNullOrEmpty(customGlossaryContent))
                            {
                                customGlossaryContent += "\r\n";
                            }
                            customGlossaryContent += glossary;
                        }

                        if (!string.IsNullOrWhiteSpace(fuzzyWord))
                        {
                            if (!string.IsNullOrEmpty(fuzzyWordCorrectionContent))
                            {
                                fuzzyWordCorrectionContent += "\r\n";
                            }
                            // The pair is written even when the correction cell is blank, giving
                            // "word:". CountColonSeparatedValidLines does not count such a line.
                            fuzzyWordCorrectionContent += $"{fuzzyWord}:{correction}";
                        }

                        if (!string.IsNullOrWhiteSpace(original))
                        {
                            if (!string.IsNullOrEmpty(translationContent))
                            {
                                translationContent += "\r\n";
                            }
                            translationContent += $"{original}:{translation}";
                        }
                    }
                }

                // The separator is added only when both the existing text and the imported text
                // are non-empty. This way there is no leading or trailing break. For example,
                // "alpha" plus "beta\r\ngamma" becomes "alpha\r\nbeta\r\ngamma". Existing lines
                // are kept, and duplicates are not removed here.
                if (!string.IsNullOrEmpty(CustomGlossaryString) && !string.IsNullOrEmpty(customGlossaryContent))
                {
                    CustomGlossaryString += "\r\n";
                }
                CustomGlossaryString += customGlossaryContent;

                if (!string.IsNullOrEmpty(FuzzyWordCorrectionString) && !string.IsNullOrEmpty(fuzzyWordCorrectionContent))
                {
                    FuzzyWordCorrectionString += "\r\n";
                }
                FuzzyWordCorrectionString += fuzzyWordCorrectionContent;

                if (!string.IsNullOrEmpty(TranslationDictionaryString) && !string.IsNullOrEmpty(translationContent))
                {
                    TranslationDictionaryString += "\r\n";
                }
                TranslationDictionaryString += translationContent;
            }
            catch (Exception _)
            {
                // 忽略錯誤
            }

            return;
        }

        /// <summary>
        /// 從 .csv 檔案讀取專屬詞彙表
        /// </summary>
        /// <param name="file">要讀取的檔案</param>
        public async Task ReadLanguageResourcesFromCsvFileAsync(StorageFile file)
        {
            try
            {
                string customGlossaryContent = string.Empty;
                string fuzzyWordCorrectionContent = string.Empty;
                string translationContent = string.Empty;

                using (var stream = await file.OpenStreamForReadAsync())
                using (var reader = new StreamReader(stream))
                using (var csv = new CsvReader(reader, System.Globalization.CultureInfo.InvariantCulture))
                {
                    // The first record is taken as the header. Later GetField calls look up
                    // columns by these exact names.
                    csv.Read(); // 讀取首行作為標題列
                    csv.ReadHeader();
                    // The file is accepted if it has a Glossary column, or both FuzzyWord and
                    // Correction, or both Original and Translation. The && operators bind before
                    // ||, which pairs the columns this way. Array Contains compares names exactly,
                    // so "glossary" in lowercase is not accepted. The exception is swallowed by
                    // the outer catch, so a rejected file changes nothing.
                    if (csv.HeaderRecord == null
                        || !(csv.HeaderRecord.Contains("Glossary")
                        || csv.HeaderRecord.Contains("FuzzyWord") && csv.HeaderRecord.Contains("Correction")
                        || csv.HeaderRecord.Contains("Original") && csv.HeaderRecord.Contains("Translation")))
                    {
                        // contains nothing
                        throw new InvalidDataException("The CSV file does not contain the corresponding columns.");
                    }

                    // Each remaining record is one row, and the three output strings are built the
                    // same way as in the .xlsx reader.
                    while (csv.Read())
                    {
                        // 使用 try-catch 來處理缺失列的問題
                        string glossary = string.Empty;
                        string fuzzyWord = string.Empty;
                        string correction = string.Empty;
                        string original = string.Empty;
                        string translation = string.Empty;

                        // A column missing from the header makes GetField fail. Each field
                        // therefore has its own guard, so a file with only a Glossary column still
                        // reads, with the other values left empty.
                        try { glossary = csv.GetField("Glossary") ?? string.Empty; }
                        catch { glossary = string.Empty; }

                        try { fuzzyWord = csv.GetField("FuzzyWord") ?? string.Empty; }
                        catch { fuzzyWord = string.Empty; }

                        try { correction = csv.GetField("Correction") ?? string.Empty; }
                        catch { correction = string.Empty; }

                        try { original = csv.GetField("Original") ?? string.Empty; }
                        catch { original = string.Empty; }

                        try { translation = csv.GetField("Translation") ?? string.Empty; }
                        catch { translation = string.Empty; }

                        // Unlike the .xlsx reader, these values are not trimmed. Surrounding
                        // spaces stay in the appended text, although blank-only values are still
                        // skipped.
                        if (!string.IsNullOrWhiteSpace(glossary))
                        {
                            if (!string.IsNullOrEmpty(customGlossaryContent))
                            {
                                customGlossaryContent += "\r\n";
                            }
                            customGlossaryContent += glossary;
                        }
                        if (!string.IsNullOrWhiteSpace(fuzzyWord))
                        {
                            if (!string.IsNullOrEmpty(fuzzyWordCorrectionContent))
                            {
                                fuzzyWordCorrectionContent += "\r\n";
                            }
                            // A FuzzyWord with no Correction column still produces "word:",
                            // because the correction falls back to empty.
                            fuzzyWordCorrectionContent += $"{fuzzyWord}:{correction}";
                        }

                        if (!string.IsNullOrWhiteSpace(original))
                        {
                            if (!string.IsNullOrEmpty(translationContent))
                            {
                                translationContent += "\r\n";
                            }
                            translationContent += $"{original}:{translation}";
                        }
                    }
                }

                // The merge step is the same as in the .xlsx reader. Because it runs only after
                // every record has been read, a parse error on a later row discards the rows
                // already read from this file.
                if (!string.IsNullOrEmpty(CustomGlossaryString) && !string.IsNullOrEmpty(customGlossaryContent))
                {
                    CustomGlossaryString += "\r\n";
                }
                CustomGlossaryString += customGlossaryContent;

                if (!string.IsNullOrEmpty(FuzzyWordCorrectionString) && !string.IsNullOrEmpty(fuzzyWordCorrectionContent))
                {
                    FuzzyWordCorrectionString += "\r\n";
                }
                FuzzyWordCorrectionString += fuzzyWordCorrectionContent;

                if (!string.IsNullOrEmpty(TranslationDictionaryString) && !string.IsNullOrEmpty(translationContent))
                {
                    TranslationDictionaryString += "\r\n";
                }
                TranslationDictionaryString += translationContent;
            }
            catch (Exception _)
            {
                // 忽略錯誤
            }
        }
    }
}
