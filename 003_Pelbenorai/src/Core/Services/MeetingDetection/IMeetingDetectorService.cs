/*
 * Raises meeting start and end events while monitoring runs between Start and Stop, and lists
 * supported app names.
 */
namespace Pelbenor.ai.Core.Services.MeetingDetection;

public enum MeetingEventType
{
    Started,
    Ended
}

public interface IMeetingDetectorService
{

    event EventHandler<MeetingEvent> MeetingEventDetected;

    bool IsMonitoring { get; }

    void Start();

    void Stop();

    IReadOnlyList<string> GetSupportedAppNames();
}
