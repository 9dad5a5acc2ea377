using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// 翻譯句子 Model（對應 sentences 中的單筆記錄）
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public partial class TranslationSentence : ObservableObject
{
	/// <summary>
	/// 原文
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("text")]
	private string _text;

	/// <summary>
	/// 說話者 ID
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("speakerId")]
	private string _speakerId;

	/// <summary>
	/// 時間戳
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("timestamp")]
	private DateTime _timestamp;

	/// <summary>
	/// 翻譯結果
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("translation")]
	private string _translatedText = "";

	/// <summary>
	/// 是否顯示在右側（對應說話者為User 2）
	/// </summary>
	[ObservableProperty]
	private bool _isDisplayOnRight;

	/// <summary>
	/// Newtonsoft calls this constructor when deserializing, so a JSON "translation" value fills
	/// TranslatedText and the right-side flag is computed on load.
	/// </summary>
	[JsonConstructor]
	public TranslationSentence(
		string text,
		string speakerId,
		DateTime timestamp,
		string translation = ""
	)
	{
		Text = text;
		SpeakerId = speakerId;
		Timestamp = timestamp;
		TranslatedText = translation;

		// 初始化時設置右側顯示狀態
		UpdateIsDisplayOnRight();
	}

	/// <summary>
	/// 更新右側顯示狀態（基於說話者 ID）
	/// </summary>
	private void UpdateIsDisplayOnRight()
	{
		// This is an exact, case-sensitive match; it is set only in the constructor, so a later
		// change to SpeakerId does not update it.
		IsDisplayOnRight = SpeakerId == "User 2";
	}
}
