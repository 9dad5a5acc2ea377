namespace Pelbenor.ai.Core.Editing;

/// <summary>
/// Pure helpers for the transcript edit flows. Every method is a deterministic
/// function of its inputs — no I/O, no observable objects, no UI types — so
/// the view-models around them stay easy to test.
/// </summary>
public static class TranscriptEditMath
{
    /// <summary>
    /// Picks the cut point for a "delete to here" operation, given the
    /// cumulative end time of the previous segment and the start time of
    /// the new boundary.
    ///
    /// When the previous segment already overlaps the boundary
    /// (<paramref name="previousEndTicks"/> &gt;= <paramref name="selectedStartTicks"/>),
    /// we anchor exactly there — splitting would create zero-or-negative
    /// duration halves. Otherwise we pick the midpoint of the gap so each
    /// side gets some breathing room.
    /// </summary>
    public static long ComputeCutTicks(long previousEndTicks, long selectedStartTicks)
    {
        // Equal values also land here, so touching segments cut exactly at the boundary.
        if (previousEndTicks >= selectedStartTicks)
        {
            return selectedStartTicks;
        }
        // Integer division truncates: ends 10 and 15 give a cut at 12. The sum can overflow for
        // values near long.MaxValue.
        return (previousEndTicks + selectedStartTicks) / 2;
    }

    /// <summary>
    /// Shifts an offset by the supplied tick delta and clamps the lower
    /// bound at zero.
    /// </summary>
    public static long ShiftOffset(long offsetTicks, long shiftTicks)
    {
        // Shifting 100 by -250 yields 0, not -150, so an offset never goes before the start.
        return Math.Max(0L, offsetTicks + shiftTicks);
    }

    /// <summary>
    /// Returns the duration that keeps <c>offset + duration</c> at or below
    /// <paramref name="maxEndTicks"/>. Returns the input duration unchanged
    /// when there's room; otherwise clamps it downward to whatever fits,
    /// never below zero.
    /// </summary>
    public static long? ClampDurationToEnd(long offsetTicks, long? durationTicks, long maxEndTicks)
    {
        // A null duration counts as zero for the fit test and is returned as null when it fits;
        // once clamped, a value is always returned.
        if (offsetTicks + (durationTicks ?? 0) <= maxEndTicks)
        {
            return durationTicks;
        }
        // Offset 120 with max end 100 gives 0 rather than -20.
        return Math.Max(0L, maxEndTicks - offsetTicks);
    }

    /// <summary>
    /// Builds a list of the given locales, preserving their order and
    /// skipping any that are already present. Empty strings are dropped so
    /// the union never carries placeholder entries from upstream callers.
    /// </summary>
    public static List<string> UnionLocalesPreservingOrder(params string[] locales)
    {
        List<string> union = new();
        foreach (string? locale in locales)
        {
            // Duplicate checks are exact and case-sensitive, and List.Contains makes the union
            // quadratic in the input count.
            if (string.IsNullOrEmpty(locale) || union.Contains(locale))
            {
                continue;
            }

            union.Add(locale);
        }
        return union;
    }

    /// <summary>
    /// Joins two voice-answer notes with a blank-line separator. Either
    /// input may be null or empty; empty values are dropped before
    /// joining so we never emit a leading or trailing blank line in the
    /// merged note. Returns an empty string when both inputs are empty.
    /// </summary>
    public static string JoinNotes(string? first, string? second)
    {
        // Whitespace-only notes count as non-empty and are kept.
        IEnumerable<string> nonEmpty = new[] { first, second }
            .Where(note => !string.IsNullOrEmpty(note))!;
        return string.Join("\n\n", nonEmpty);
    }
}
