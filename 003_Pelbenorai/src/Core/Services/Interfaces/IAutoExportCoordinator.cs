/*
 * Starts a transcript export and is told, by uuid, when that transcript's summary completes or is
 * unavailable.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services.Interfaces;

public interface IAutoExportCoordinator
{
    Task BeginExportAsync(Transcript transcript);
    void NoteSummaryComplete(string uuid);
    void NoteSummaryUnavailable(string uuid);
}
