/*
 * Outcomes of a DNS check: match, mismatch, unresolvable name, or error.
 */
namespace Pelbenor.ai.Core.Diagnostics;

public enum DnsCheckResultEnum
{
    Match,
    Mismatch,
    NotResolvable,
    Error
}
