using System.Collections.Generic;
using System.Text;

namespace Pelbenor.ai.Core.Audio.Analysis;

/// <summary>
/// Translates <see cref="ChannelActivityAnalyzer"/> attribution into the
/// engine-neutral speaker labels the conversation pipeline uses.
/// </summary>
public static class MicSpeakerLabeler
{
    /// <summary>Label for system audio.</summary>
    public const string SystemLabel = "System";

    /// <summary>Label used when no channel is active.</summary>
    public const string UnknownLabel = "Unknown";

    /// <summary>Label used when the attribution is system audio.</summary>
    public const string GuestLabel = "Guest";

    /// <summary>Per-seat label prefix ("Speaker-N").</summary>
    public const string SeatPrefix = "Speaker-";

    /// <summary>
    /// Convert a channel attribution into the seat label for transcript
    /// tagging. The strongest active channel's seat (by name map, else
    /// "Speaker-N") wins; system audio labels the guest.
    /// </summary>
    /// <param name="channelNames">
    /// Backend channel-number (1-based) → display label.
    /// </param>
    public static string ToSeatLabel(
        ChannelAttribution attribution,
        IReadOnlyDictionary<int, string>? channelNames)
    {
        if (attribution.IsSystemAudio)
        {
            return GuestLabel;
        }

        var active = attribution.ActiveChannels;
        // A leading -1 (the system sentinel without the system flag) falls through to Unknown.
        if (active is not null && active.Count > 0 && active[0] >= 0)
        {
            // Analyzer channels are 0-based while the names map is 1-based, so channel 0 is
            // labelled "Speaker-1".
            var channelNumber = active[0] + 1;
            if (channelNames is not null
                && channelNames.TryGetValue(channelNumber, out var name)
                && !string.IsNullOrWhiteSpace(name))
            {
                // A blank mapped name falls back to the Speaker-N form.
                return name;
            }

            return $"{SeatPrefix}{channelNumber}";
        }

        return UnknownLabel;
    }

    /// <summary>
    /// Recover a 1-based channel number from an engine-neutral seat label.
    /// </summary>
    public static bool TryParseSeatChannel(string seatLabel, out int channelNumber)
    {
        channelNumber = 0;
        if (string.IsNullOrEmpty(seatLabel))
        {
            return false;
        }

        string? numeric = null;
        if (seatLabel.StartsWith(SeatPrefix, System.StringComparison.Ordinal))
        {
            numeric = seatLabel.Substring(SeatPrefix.Length);
        }

        // Only the "Speaker-N" form parses. Custom display names, "Guest" and "Unknown" return
        // false, as does "Speaker-0".
        return numeric is not null
            && int.TryParse(numeric, out channelNumber)
            && channelNumber > 0;
    }

    /// <summary>
    /// Single-line attribution summary for diagnostics.
    /// </summary>
    public static string Describe(ChannelAttribution attribution)
    {
        var sb = new StringBuilder();
        sb.Append("ch=[");
        if (attribution.ActiveChannels is not null)
        {
            sb.Append(string.Join(",", attribution.ActiveChannels));
        }

        sb.Append("] sysE=").Append(attribution.SystemAverageEnergy.ToString("F4"));
        sb.Append(" fb=").Append(attribution.UsedFallback);
        return sb.ToString();
    }
}
