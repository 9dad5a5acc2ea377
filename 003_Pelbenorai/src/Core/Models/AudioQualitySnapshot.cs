/*
 * Holds one audio-quality sample for JSON: elapsed seconds, average dBFS and an optional average
 * VAD score.
 */
using System.Text.Json;
using Newtonsoft.Json;

namespace Pelbenor.ai.Core.Models;

public class AudioQualitySnapshot
{
    [JsonProperty("elapsedSeconds")]
    public int ElapsedSeconds { get; set; }

    [JsonProperty("avgDbfs")]
    public double AvgDbfs { get; set; }

    /// <summary>
    /// When the score is null, Newtonsoft leaves the avgVadScore key out of the output entirely.
    /// </summary>
    [JsonProperty("avgVadScore",NullValueHandling = NullValueHandling.Ignore)]  
    public float? AvgVadScore { get; set; }
}
