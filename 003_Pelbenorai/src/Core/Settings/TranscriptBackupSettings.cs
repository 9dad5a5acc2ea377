/*
 * Two small JSON-backed settings objects: a usage counter with its last-use text, and an optional
 * word-set timestamp.
 */
using Nucs.JsonSettings;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Settings
{
    public class VisualSummaryStatistics : JsonSettings
    {
        public override string FileName { get; set; } = "statistics.json";

        /// <summary>
        /// Explicit camelCase JSON names keep the keys in statistics.json independent of the C#
        /// property names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("totalCount")]
        public int TotalCount { get; set; }

        [Newtonsoft.Json.JsonProperty("lastUsedAt")]
        public string LastUsedAt { get; set; } = "";
    }

    public class WordsetsTimestamp: JsonSettings
    {
        public override string FileName { get; set; } = "WordsetsTimestamp.json";

        public int? WordSetsTimeStamp { get; set; }
    }


}
