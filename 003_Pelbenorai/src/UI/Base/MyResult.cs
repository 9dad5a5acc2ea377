namespace Pelbenor.ai.UI.Base;

/// <summary>
/// How a modal window that returns a result was closed: OK when the user confirmed a change,
/// Cancel when it was dismissed.
/// </summary>
public enum MyResult
{
    Cancel,
    OK
}
