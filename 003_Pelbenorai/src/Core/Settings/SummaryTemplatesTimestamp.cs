using Nucs.JsonSettings;
using Windows.Storage;

namespace Pelbenor.ai.Core.Settings;

public partial class SummaryTemplatesTimestamp : JsonSettings
{
    public override string FileName { get; set; } = "SummaryTemplatesTimestamp.json";

    /// <summary>
    /// Null means no timestamp has been recorded yet.
    /// </summary>
    public long? SummaryTemplatesTimeStamp { get; set; }
}
