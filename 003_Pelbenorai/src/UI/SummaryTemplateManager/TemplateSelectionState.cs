/*
 * Names what is selected in the template tree: root, folder, template, or several.
 */
namespace Pelbenor.ai.UI.SummaryTemplateManager;

public enum TemplateSelectionState
{
    None,
    SystemRoot,
    UserRoot,
    SystemFolder,
    UserFolder,
    SystemTemplate,
    UserTemplate,
    MultiSelect
}
