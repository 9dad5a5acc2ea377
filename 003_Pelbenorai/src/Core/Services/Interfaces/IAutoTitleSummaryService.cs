/*
 * Generates a transcript's summary, and optionally its title, under a cancellation token.
 */
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services.Interfaces;

public interface IAutoTitleSummaryService
{
    Task GenerateTitleAndSummaryAsync(Transcript transcript, bool generateTitle, CancellationToken ct);
}
