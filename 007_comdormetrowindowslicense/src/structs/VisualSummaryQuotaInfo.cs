/*
 * Plain settable quota figures for visual summaries; nothing here keeps CurrentUsage, Limit and
 * Remaining consistent, so producers must honor the documented sentinel values.
 */
namespace com.dormetro.windows.license.structs
{
    public class VisualSummaryQuotaInfo
    {
        /// <summary>目前已使用次數（0 ~ Limit）</summary>
        public int CurrentUsage { get; set; }

        /// <summary>日額度上限（0 = 無限制）</summary>
        public int Limit { get; set; }

        /// <summary>剩餘額度（-1 = 無限制）</summary>
        public int Remaining { get; set; }

        /// <summary>下一次重置時間（UTC 時間戳，毫秒）</summary>
        public long NextResetAt { get; set; }

        public bool HasUsageLimit { get; set; }
    }

}
