namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// How a transcript from a background task is named; the value is the settings combo box index.
/// </summary>
public enum RecordNamingMethod
{
    AI = 0,
    Default = 1,
}
