/*
 * Defines diagnostic states; network diagnostics add Info and Warning between Success and Failure.
 */
namespace Pelbenor.ai.UI.Diagnostic;

public enum DiagnosticStatus
{
    Pending,
    Running,
    Success,
    Failure
}

public enum NetworkDiagnosticStatus
{
    Pending,
    Running,
    Success,
    Info,
    Warning,
    Failure
}
