using System.Collections.Generic;

namespace Dormetro.LocalASR.Core.NGram.Clm;

/// <summary>
/// 轉檔統計的結構化回傳：階數、ARPA 宣告的各階數量與實際保留的各階數量。
/// </summary>
internal sealed record ClmStats(
    int Order,
    IReadOnlyList<long> DeclaredCounts,
    IReadOnlyList<long> KeptCounts);
