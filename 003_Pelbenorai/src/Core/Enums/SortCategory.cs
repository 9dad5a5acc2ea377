namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// The history list's sort key; the names are the sort menu's command parameters.
/// </summary>
public enum SortCategory
{
    Title,
    CreatedTime,
    ModifiedTime,
}
