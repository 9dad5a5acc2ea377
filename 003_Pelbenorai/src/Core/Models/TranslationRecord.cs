using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// 翻譯記錄（對應單筆 history item）
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public partial class TranslationRecord : ObservableObject
{
	/// <summary>
	/// UUID
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("uuid")]
	private string _uuid = "";

	/// <summary>
	/// 標題
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("title")]
	private string _title = "";

	/// <summary>
	/// 建立時間
	/// </summary>
	[ObservableProperty]
	[property: JsonProperty("createdAt")]
	private DateTime? _createdAt;

	/// <summary>
	/// 翻譯內容明細（延遲載入）
	/// </summary>
	private TranslationRecordDetailData? _detailData;

	private SafeJsonManagerAsync<TranslationRecordDetailData>? _detailDataManager;

	/// <summary>
	/// 翻譯內容明細（首次存取時從檔案載入）
	/// </summary>
	public TranslationRecordDetailData DetailData
	{
		// Loads the detail file only on first access and caches it; a failed load returns an empty
		// detail object without caching it, so the next access tries the file again.
		get
		{
			if (_detailData == null)
			{
				try
				{
					// The file path depends on Uuid, so Uuid has to be set before the first
					// access.
					string detailPath = PathHelper.GetDetailDataFilePath(Uuid);
					_detailDataManager ??= new SafeJsonManagerAsync<TranslationRecordDetailData>(detailPath);
					_detailData = _detailDataManager.Load();
				}
				catch
				{
					return new TranslationRecordDetailData();
				}
			}
			return _detailData;
		}
	}

	/// <summary>
	/// 儲存翻譯內容明細
	/// </summary>
	/// <returns>儲存任務</returns>
	public async Task SaveDetailData()
	{
		// 確保有有效的管理器實例
		if (_detailDataManager == null)
		{
			string detailPath = PathHelper.GetDetailDataFilePath(Uuid);
			_detailDataManager = new SafeJsonManagerAsync<TranslationRecordDetailData>(detailPath);
		}

		// Reading DetailData here loads the file first if it has not been loaded yet, so saving
		// never writes a detail object that was skipped.
		var detail = DetailData;
		if (_detailData == null)
		{
			throw new InvalidOperationException("Detail data could not be loaded.");
		}
		await _detailDataManager.SaveAsync(detail);
	}

	/// <summary>
	/// 刪除翻譯內容明細
	/// </summary>
	/// <returns>刪除任務</returns>
	public async Task DeleteDetailData()
	{
		// If the manager was never created, because DetailData was never read and nothing was
		// saved, it is created here so the detail file is still deleted.
		if (_detailDataManager == null)
		{
			string detailPath = PathHelper.GetDetailDataFilePath(Uuid);
			_detailDataManager = new SafeJsonManagerAsync<TranslationRecordDetailData>(detailPath);
		}

		// 刪除主明細檔案
		await _detailDataManager.DeleteAsync(true);

		// 清空記憶體中的明細數據
		_detailData = new TranslationRecordDetailData();
	}
}
