/*
 * Locates one keyword match by sentence index, start offset within that sentence and length.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.Core.Models;

public partial class MatchTextLocation : ObservableObject
{
    public int SentenceIndex { get; set; }  // 關鍵詞所在的句子索引
    public int StartPosition { get; set; }  // 關鍵詞在句子中的起始位置
    public int Length { get; set; }         // 關鍵詞的長度
}
