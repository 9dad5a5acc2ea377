/*
 * Holds one ranked final transcript with its session-relative start and end milliseconds.
 */
namespace Dormetro.LocalASR.Core.Cyberon
{
    internal readonly record struct CyberonNBestResult(string Text, int StartMs, int EndMs);
}
