// Job: the summary-template manager's service (add, move, delete, disable) and its docx/pdf import.
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.SummaryTemplateManager;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace Pelbenorai.Tests.App;

/// <summary>
/// The summary-template service on a temporary user folder: add, move, delete, disable, and the
/// text import reads of docx and pdf files. The cloud upload behind each save finds no licence
/// service and is skipped, as the service's own error path does.
/// </summary>
[Collection(AppUserFolderCollection.Name)]
public sealed class SummaryTemplateTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("templates-").FullName;

    public SummaryTemplateTests() => PathHelper.SetCurrentUser(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    private static SummaryTemplateItem Item(string id, string type = SummaryTemplateItem.TypeTemplate) =>
        new() { Id = id, Title = id, Type = type, Children = type == SummaryTemplateItem.TypeFolder ? [] : null };

    [Fact]
    public async Task AddMoveAndDeleteArePersisted()
    {
        var service = new SummaryTemplateService();
        var folder = Item("f1", SummaryTemplateItem.TypeFolder);
        var a = Item("a");
        var b = Item("b");
        var all = await service.LoadUserTemplatesAsync();
        all.AddRange([folder, a, b]);
        await service.SaveTemplateContentAsync(a, "Template A", all);
        await service.SaveTemplateContentAsync(b, "Template B", all);

        // Move b into the folder, delete a.
        all.Remove(b);
        folder.Children.Add(b);
        all.Remove(a);
        await service.DeleteTemplateFileAsync(a);
        await service.SaveAllUserTemplatesAsync(all);

        var reloaded = new SummaryTemplateService();
        var tree = await reloaded.LoadUserTemplatesAsync();
        var onlyRoot = Assert.Single(tree);
        Assert.True(onlyRoot.IsFolder);
        var moved = Assert.Single(onlyRoot.Children);
        Assert.Equal("b", moved.Id);
        Assert.Equal("Template B", await reloaded.GetTemplateContentAsync(moved));
        Assert.Equal(string.Empty, await reloaded.GetTemplateContentAsync(a));
        Assert.Same(moved, reloaded.GetTemplateById("b"));
    }

    [Fact]
    public async Task DisabledSystemTemplatesAreRestoredOnLoad()
    {
        var service = new SummaryTemplateService();
        var system = await service.LoadSystemTemplatesAsync();
        var general = Assert.Single(system, t => t.Id == "General");
        Assert.NotEmpty(await service.GetPromptTemplateAsync(general));

        await service.SaveSystemDisabledAsync([], ["General"]);

        var reloaded = await new SummaryTemplateService().LoadSystemTemplatesAsync();
        Assert.True(reloaded.Single(t => t.Id == "General").IsDisabled);
    }

    [Fact]
    public void ImportReadsDocxAndPdfText()
    {
        var docx = Path.Combine(_dir, "in.docx");
        using (var doc = WordprocessingDocument.Create(docx, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
        {
            doc.AddMainDocumentPart().Document = new Document(new Body(
                new Paragraph(new Run(new Text("Agenda"))), new Paragraph(new Run(new Text("Decisions")))));
        }
        Assert.Equal("Agenda\nDecisions\n", SummaryTemplateManagerViewModel.ExtractDocxText(docx).ReplaceLineEndings("\n"));

        var pdf = Path.Combine(_dir, "in.pdf");
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4).AddText("Action items", 12, new UglyToad.PdfPig.Core.PdfPoint(50, 700), font);
        File.WriteAllBytes(pdf, builder.Build());
        Assert.Equal("Action items", SummaryTemplateManagerViewModel.ExtractPdfText(pdf));

        // A file whose trailer names an /Encrypt dictionary is refused before it is parsed.
        var locked = Path.Combine(_dir, "locked.pdf");
        File.WriteAllText(locked, "%PDF-1.4\ntrailer << /Encrypt 5 0 R >>\n%%EOF", Encoding.Latin1);
        Assert.Throws<PdfPasswordRequiredException>(() => SummaryTemplateManagerViewModel.ExtractPdfText(locked));
    }
}

[CollectionDefinition(Name)]
public sealed class AppUserFolderCollection
{
    /// <summary>Tests that point the app's per-user folder (PathHelper) somewhere run one at a time.</summary>
    public const string Name = "app user folder";
}
