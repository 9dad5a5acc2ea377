namespace Pelbenor.ai.UI.BackgroundTaskManager;

/// <summary>
/// Converting and Saving are appended after Failed, so the declaration order is not the task
/// lifecycle order.
/// </summary>
public enum BackgroundTaskStatus
{
    Queueing,
    Uploading,
    Processing,
    Completed,
    Failed,
    Converting,
    Saving,
}

/// <summary>
/// Completed also covers a visual summary that already existed.
/// </summary>
public enum VisualSummaryStatus
{
    /// <summary>Generating visual summary</summary>
    Generating,
    /// <summary>If caller already exists visual summary return succeeded, else return Failed if it has any error</summary>
    Completed,
    Failed,
}
