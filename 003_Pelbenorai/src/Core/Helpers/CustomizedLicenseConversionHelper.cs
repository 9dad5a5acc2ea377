using com.dormetro.windows.license.utils;
using com.dormetro.windows.suncake.enums;
using NLog;
using LicenseManagerFlags = com.dormetro.windows.license.utils.LicenseManager.CustomizedLicenseFlags;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// 授權類型列舉轉換輔助類別，提供本地 Flags 列舉與雲端翻譯列舉之間的相互轉換
/// 
/// 功能特色：
/// - 雙向轉換：支援本地 Flags 列舉與雲端 Enum 列舉的相互轉換
/// - 強型別安全：使用 Enum.IsDefined 驗證輸入參數的有效性
/// - 完整映射：包含所有已知授權類型的完整映射關係
/// - 錯誤處理：提供詳細的錯誤訊息和安全轉換方法
/// - 日誌記錄：安全轉換失敗時使用 NLog 記錄錯誤
/// 
/// 支援的授權類型映射：
/// - Standard ↔ Standard
/// - TALLEVIK ↔ TALLEVIK
/// - CYSANIX ↔ CYSANIX
/// - TALDATEC ↔ TALDATEC
/// - SOLVOFEN ↔ SOLVOFEN
/// 
/// 注意事項：
/// - 所有轉換方法都會驗證輸入參數，無效值會拋出例外
/// - 建議使用安全轉換方法處理可能失敗的轉換操作
/// - 支援 Flags 和 Enum 兩種不同的列舉轉換策略
/// 
/// 性能考量：
/// - 轉換操作非常輕量，適合高頻率呼叫
/// - 字典查詢提供 O(1) 時間複雜度的轉換效能
/// </summary>
public static class CustomizedLicenseConversionHelper
{
  /// <summary>
  /// 本地授權 Flags 到雲端翻譯授權 Enum 的映射字典
  /// 
  /// 映射關係說明：
  /// - Standard ↔ Standard
  /// - TALLEVIK ↔ TALLEVIK
  /// - CYSANIX ↔ CYSANIX
  /// - TALDATEC ↔ TALDATEC
  /// - SOLVOFEN ↔ SOLVOFEN
  /// 
  /// 轉換特性：
  /// - 使用 IReadOnlyDictionary：防止運行時被意外修改
  /// - 完整覆蓋：包含本地授權方案的所有授權類型
  /// - O(1) 查詢效能：字典結構提供快速查詢
  /// - 明確映射：每種授權類型都有明確的雲端對應
  /// 
  /// 維護注意事項：
  /// - 新增授權類型時必須同步更新此映射字典
  /// - 確保映射關係的語意一致性
  /// - 避免重複映射到同一個目標值
  /// </summary>
  private static readonly IReadOnlyDictionary<LicenseManagerFlags, CustomizedLicenseEnum> LicenseFlagsToCloudEnumMapping =
      new Dictionary<LicenseManagerFlags, CustomizedLicenseEnum>
      {
      { LicenseManagerFlags.Standard, CustomizedLicenseEnum.Standard },
      { LicenseManagerFlags.TALLEVIK, CustomizedLicenseEnum.TALLEVIK },
      { LicenseManagerFlags.CYSANIX, CustomizedLicenseEnum.CYSANIX },
      { LicenseManagerFlags.TALDATEC, CustomizedLicenseEnum.TALDATEC },
      { LicenseManagerFlags.SOLVOFEN, CustomizedLicenseEnum.SOLVOFEN }
      };

  /// <summary>
  /// 雲端翻譯授權 Enum 到本地授權 Flags 的反向映射字典
  /// 
  /// 反向映射特性：
  /// - 提供雙向轉換能力
  /// - 與 LicenseFlagsToCloudEnumMapping 保持一致
  /// - 支援從雲端獲取授權資訊後轉換回本地格式
  /// </summary>
  private static readonly IReadOnlyDictionary<CustomizedLicenseEnum, LicenseManagerFlags> CloudEnumToLicenseFlagsMapping =
      new Dictionary<CustomizedLicenseEnum, LicenseManagerFlags>
      {
      { CustomizedLicenseEnum.Standard, LicenseManagerFlags.Standard },
      { CustomizedLicenseEnum.TALLEVIK, LicenseManagerFlags.TALLEVIK },
      { CustomizedLicenseEnum.CYSANIX, LicenseManagerFlags.CYSANIX },
      { CustomizedLicenseEnum.TALDATEC, LicenseManagerFlags.TALDATEC },
      { CustomizedLicenseEnum.SOLVOFEN, LicenseManagerFlags.SOLVOFEN }
      };

  /// <summary>
  /// NLog 日誌記錄器實例，安全轉換失敗時記錄錯誤訊息
  /// </summary>
  private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

  /// <summary>
  /// 將 License Portal 的授權模型轉換為雲端翻譯授權模型
  /// </summary>
  /// <param name="licenseFlag"> License Portal 的授權模型</param>
  /// <returns> 雲端翻譯授權模型</returns>
  /// <exception cref="ArgumentException">當授權類型不支援時拋出</exception>
  public static CustomizedLicenseEnum LicenseProtalConvertToCloudLicense(LicenseManagerFlags licenseFlag)
  {
    // Stops flag combinations and undefined values before the lookup, for example TALLEVIK|CYSANIX
    // is not a single defined member.
    if (!Enum.IsDefined(typeof(LicenseManagerFlags), licenseFlag))
    {
      throw new ArgumentException($"無效的 License Lib 授權旗標：{licenseFlag} ({(ulong)licenseFlag})", nameof(licenseFlag));
    }

    if (LicenseFlagsToCloudEnumMapping.TryGetValue(licenseFlag, out var cloudLicense))
    {
      return cloudLicense;
    }

    // 理論上不應該到達這裡，因為我們已經驗證了所有的 Flags 值
    throw new NotSupportedException($"License Lib 的授權旗標 '{licenseFlag}' 沒有對應的雲端翻譯授權類型。" +
                                  $"請檢查映射表是否需要更新。");
  }

  /// <summary>
  /// 將雲端翻譯授權模型轉換為 License Portal 的授權模型
  /// </summary>
  /// <param name="cloudLicense">雲端翻譯授權模型</param>
  /// <returns> License Portal 的授權模型</returns>
  /// <exception cref="ArgumentException">當授權類型不支援時拋出</exception>
  public static LicenseManagerFlags CloudLicenseConvertToLicenseProtal(CustomizedLicenseEnum cloudLicense)
  {
    // Rejects undefined integers cast to the enum before the lookup.
    if (!Enum.IsDefined(typeof(CustomizedLicenseEnum), cloudLicense))
    {
      throw new ArgumentException($"無效的雲端翻譯授權列舉：{cloudLicense} ({(int)cloudLicense})", nameof(cloudLicense));
    }

    if (CloudEnumToLicenseFlagsMapping.TryGetValue(cloudLicense, out var licenseFlag))
    {
      return licenseFlag;
    }

    // 理論上不應該到達這裡，因為我們已經驗證了所有的 Enum 值
    throw new NotSupportedException($"雲端翻譯的授權列舉 '{cloudLicense}' 沒有對應的本地授權旗標。" +
                                  $"請檢查映射表是否需要更新。");
  }

  /// <summary>
  /// 安全地將 License Portal 授權模型轉換為雲端翻譯授權模型，轉換失敗時返回 Standard
  /// 
  /// 安全轉換特性：
  /// - 永不拋出異常：對於任何輸入值都會返回有效的 CustomizedLicenseEnum
  /// - 錯誤日誌：轉換失敗時記錄例外訊息
  /// - 失敗降級：轉換失敗時提供安全的預設值
  /// 
  /// 行為說明：
  /// - 正常轉換：完全依照標準轉換邏輯
  /// - 無效輸入：返回 CustomizedLicenseEnum.Standard 而不是拋出異常
  /// - 未支援值：返回 CustomizedLicenseEnum.Standard 而不是拋出異常
  /// </summary>
  /// <param name="licenseType">授權類型</param>
  /// <returns>成功時返回對應的雲端翻譯授權 Enum，失敗時返回 CustomizedLicenseEnum.Standard</returns>
  public static CustomizedLicenseEnum LicenseProtalConvertToCloudLicenseSafely(this LicenseManagerFlags licenseType)
  {
    try
    {
      return LicenseProtalConvertToCloudLicense(licenseType);
    }
    catch (Exception ex)
    {
      // Every failure, including an invalid flag, is logged and reported as Standard, so callers
      // cannot tell it from a real Standard.
      Logger.Error("ConvertToCloudLicenseSafely exception => " + ex.Message);
      return CustomizedLicenseEnum.Standard;
    }
  }
}
