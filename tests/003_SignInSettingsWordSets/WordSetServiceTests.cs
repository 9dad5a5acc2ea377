// Job: the word-set manager's service: create, edit, and import a generated xlsx.
using System.Text.Json;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Features.WordSetModule.Services;
using Xunit;

namespace Pelbenorai.Tests.App;

/// <summary>
/// The word-set manager's service on a temporary folder: create, edit, import from a generated
/// workbook.
/// </summary>
public class WordSetServiceTests
{
    // The app keeps its data under LocalApplicationData, which follows XDG_DATA_HOME here: the
    // test process points it at a temporary folder before any test reads it.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseTemporaryAppData() =>
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("appdata").FullName);

    /// <summary>
    /// Only generated workbooks go here; the service keeps its store under the redirected
    /// application data folder.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("wordsets").FullName;

    /// <summary>
    /// The path the service writes to, built from LocalApplicationData, which the module
    /// initializer has already redirected.
    /// </summary>
    private static string WordSetsFile => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DORMETRO", "VocalAssistant", "wordsets.json");

    /// <summary>
    /// Reads the file directly, without the service, with case-insensitive property names, so the
    /// assertions check what was actually stored.
    /// </summary>
    private List<WordSet> Stored() =>
        JsonSerializer.Deserialize<List<WordSet>>(File.ReadAllText(WordSetsFile),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

    [Fact]
    public async Task CreateAndEditAreWrittenToTheStore()
    {
        var service = new WordSetService();
        var wordSet = new WordSet("Glossary", "");
        wordSet.PhraseLists.Add(new PhraseList("en-US", new[] { "Pelbenor" }));

        // The result is the number of sets added; syncWithCloud: false keeps the add local.
        Assert.Equal(1, await service.AddWordSetsAsync(new[] { wordSet }, syncWithCloud: false));
        wordSet.Title = "Renamed";
        wordSet.PhraseLists[0].AddPhrase("DORMETRO");
        // The same object is changed in place and then saved through the update.
        Assert.True(await service.UpdateWordSetAsync(wordSet));

        // Other tests write to the same store, so the set is found by its Id instead of expecting
        // the file to hold one set.
        var stored = Assert.Single(Stored(), w => w.Id == wordSet.Id);
        Assert.Equal("Renamed", stored.Title);
        // The added phrase follows the first one, in the order they were added.
        Assert.Equal(new[] { "Pelbenor", "DORMETRO" }, stored.PhraseLists[0].Phrases.Select(p => p.Text));
    }

    [Fact]
    public async Task WorkbookWithTheTerminologySheetImportsItsPhrases()
    {
        var path = Path.Combine(_folder, "Team terms.xlsx");
        // The first row holds the locales. The empty ja-JP cell in the last row gets no cell at
        // all, so DORMETRO exists only in en-US.
        WriteWorkbook(path, "#Terminology#", new[] { new[] { "en-US", "ja-JP" }, new[] { "Pelbenor", "ペルベノール" }, new[] { "DORMETRO", "" } });
        var service = new WordSetService();

        Assert.Contains("#Terminology#", await service.GetExcelSheetNamesAsync(path));
        // No sheet is named here; the import finds the sheet itself. The message in the middle of
        // the tuple is ignored.
        var (success, _, wordSet) = await service.ImportWordSetFromExcelAsync(path);

        Assert.True(success);
        // The title is the file name without its extension.
        Assert.Equal("Team terms", wordSet.Title);
        Assert.Equal(new[] { "Pelbenor", "DORMETRO" }, wordSet.PhraseLists.Single(l => l.Locale == "en-US").Phrases.Select(p => p.Text));
        // An import also writes the new set to the store.
        Assert.Contains(Stored(), w => w.Id == wordSet.Id);
    }

    [Fact]
    public async Task SheetWhoseColumnsStartAtBImportsItsTranslations()
    {
        var path = Path.Combine(_folder, "Glossary.xlsx");
        // Column A is empty in every row, so no A cells are written and the data starts at column
        // B.
        WriteWorkbook(path, "Terms", new[] { new[] { "", "Original", "Translation" }, new[] { "", "meeting", "会議" } });
        var service = new WordSetService();

        // Sheet name and locales are given explicitly; the translation column maps en-US terms to
        // ja-JP.
        var (success, _, wordSet) = await service.ImportWordSetFromExcelSheetAsync(path, "Terms", "en-US", "ja-JP", "en-US", "en-US");

        Assert.True(success);
        Assert.Equal("会議", wordSet.Dictionary.Translate("meeting", "en-US", "ja-JP"));
    }

    /// <summary>
    /// Builds the smallest workbook the importer reads: one workbook part, one worksheet part with
    /// inline string cells and no shared-string table, and a Sheets entry that links the sheet name
    /// to the part by relationship id. Rows are numbered from 1. An empty string writes no cell, so
    /// a gap stays a real gap.
    /// </summary>
    private static void WriteWorkbook(string path, string sheetName, string[][] rows)
    {
        using var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook);
        var workbook = document.AddWorkbookPart();
        workbook.Workbook = new Workbook();
        var sheetPart = workbook.AddNewPart<WorksheetPart>();
        var data = new SheetData();
        for (int r = 0; r < rows.Length; r++)
        {
            var row = new Row { RowIndex = (uint)(r + 1) };
            for (int c = 0; c < rows[r].Length; c++)
            {
                if (rows[r][c].Length == 0) continue;
                // The column letter is 'A' plus the index, so this works for up to 26 columns;
                // e.g. c = 1, r = 0 gives "B1".
                row.Append(new Cell { CellReference = $"{(char)('A' + c)}{r + 1}", DataType = CellValues.String, CellValue = new CellValue(rows[r][c]) });
            }
            data.Append(row);
        }
        sheetPart.Worksheet = new Worksheet(data);
        // SheetId is 1 because there is only one sheet; disposing the document at the end of the
        // using block writes the package to disk.
        workbook.Workbook.AppendChild(new Sheets(new Sheet { Id = workbook.GetIdOfPart(sheetPart), SheetId = 1, Name = sheetName }));
    }
}
