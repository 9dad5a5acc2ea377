/*
 * Holds one detection result: its local time, app name, Started or Ended type, window title and
 * window handle.
 */
namespace Pelbenor.ai.Core.Services.MeetingDetection;

public class MeetingEvent
{
    public DateTime Timestamp { get; set; }

    public string AppName { get; set; } = string.Empty;

    public MeetingEventType EventType { get; set; }

    public string WindowTitle { get; set; } = string.Empty;

    public IntPtr SourceWindowHandle { get; set; }
}
