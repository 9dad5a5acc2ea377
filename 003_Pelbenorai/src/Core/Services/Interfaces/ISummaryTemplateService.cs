/*
 * Declares template access split into system and user sets. System templates are loaded and read,
 * and only their disabled folder and template ids are saved. User templates are loaded, read,
 * saved, created and deleted as files, and saving one template's content also takes the whole user
 * list. SyncAsync takes a long timestamp. BeginBatchOperation pairs with EndBatchOperationAsync to
 * bracket a batch of calls.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// Manages System prompt, .prmpt Templates
/// </summary>
public interface ISummaryTemplateService
{
    SummaryTemplateItem GetTemplateById(string id);
    List<SummaryTemplateItem> GetAllTemplates();
    Task<string> GetPromptTemplateAsync(SummaryTemplateItem item);

    Task<List<SummaryTemplateItem>> LoadSystemTemplatesAsync();
    Task<string> GetSystemTemplateContentAsync(SummaryTemplateItem item,
        CancellationToken cancellationToken = default);

    Task SaveSystemDisabledAsync(
        IReadOnlyList<string> disabledFolderIds,
        IReadOnlyList<string> disabledTemplateIds);

    Task<List<SummaryTemplateItem>> LoadUserTemplatesAsync();
    Task<string> GetTemplateContentAsync(SummaryTemplateItem item,
        CancellationToken cancellationToken = default);
    Task SaveTemplateContentAsync(SummaryTemplateItem item, string content,
        List<SummaryTemplateItem> allUserTemplates);
    Task SaveAllUserTemplatesAsync(List<SummaryTemplateItem> allUserTemplates);
    Task CreateTemplateFileAsync(SummaryTemplateItem item);
    Task DeleteTemplateFileAsync(SummaryTemplateItem item);
    Task SyncAsync(long timestamp);

    void BeginBatchOperation();
    Task EndBatchOperationAsync();
}
