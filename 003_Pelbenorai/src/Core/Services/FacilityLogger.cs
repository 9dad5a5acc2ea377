using NLog;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// Debug log of the app's facilities, such as the start-up stages and their elapsed times,
/// written through NLog.
/// </summary>
public class FacilityLogger
{
    private static readonly Logger Logger = LogManager.GetLogger(nameof(FacilityLogger));

    public void LogDebug(string message) => Logger.Debug(message);
}
