using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// 翻譯記錄明細 Model
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public partial class TranslationRecordDetailData : ObservableObject
{
	/// <summary>
	/// 句子列表
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("sentences")]
	private ObservableCollection<TranslationSentence> _sentences = [];
}
