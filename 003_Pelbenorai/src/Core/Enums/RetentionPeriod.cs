namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// How long finished background tasks are kept. Each value is its number of days; Forever keeps
/// them and is checked before any cast to days.
/// </summary>
public enum RetentionPeriod
{
    Forever = 0,
    Days7 = 7,
    Days15 = 15,
    Days30 = 30,
}
