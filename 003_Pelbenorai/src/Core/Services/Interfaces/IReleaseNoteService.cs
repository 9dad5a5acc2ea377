using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.Core.Services.Interfaces;

/// <summary>
/// Orchestrates Release Note dialog presentation:
/// builds the localized page URL, fetches its FR-004 snapshot,
/// and coordinates with <see cref="IQuickStartGuideService"/> for FIFO queuing.
/// </summary>
public interface IReleaseNoteService
{
    /// <summary>
    /// Determines whether a snapshot refresh + auto-present should run.
    /// No-op unless the cached snapshot is <c>Enabled</c>;
    /// offline/fetch-failure falls back to the last successfully loaded snapshot.
    /// When qualifying, refreshes, queues the dialog behind the FRM for the
    /// current version, and lets FIFO drain start it once the user sees the FRM
    /// (immediately if the guide is already closed,
    /// otherwise after the GuideClosed/Page2Opened event).
    /// </summary>
    Task AutoPresentIfNeededAsync(BaseWindow parent);

    /// <summary>
    /// Opens the Release Note dialog immediately (no refresh, no queue-clearing).
    /// Used by the FRM manual trigger and the automatic presenter.
    /// </summary>
    void PresentManually(BaseWindow parent);

    /// <summary>
    /// Builds the localized Release Note WebView2 URL: platform host HTML page
    /// plus a hosting version/language query so the page renders install-agnostic.
    /// </summary>
    Uri BuildReleaseNotePageUrl();
}
