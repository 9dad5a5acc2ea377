using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// 統一翻譯資料庫 Model
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public partial class TranslationLibrary : ObservableObject
{
	/// <summary>
	/// 格式版本
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("version")]
	private string _version = "1.0";

	/// <summary>
	/// 翻譯記錄列表
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("aiTranslateHistory")]
	private ObservableCollection<TranslationRecord> _history = [];
}
