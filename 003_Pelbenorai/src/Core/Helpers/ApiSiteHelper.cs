using com.dormetro.windows.license.enums;
using com.dormetro.windows.suncake.enums;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// API 站點列舉轉換輔助類別，提供雲端翻譯與 License Portal 之間站點列舉的相互轉換
/// 
/// 功能特色：
/// - 雙向轉換：支援雲端翻譯 ↔ License Portal 站點的相互轉換
/// - 強型別安全：使用 Enum 進行類型安全的轉換
/// - 完整映射：包含所有已知站點的完整映射關係
/// - 擴充方法：提供便捷的擴充方法簡化轉換操作
/// 
/// 站點關係說明：
/// - Production ↔ Production
/// - PreProduction ↔ PreProduction
/// - Developer ↔ Developer：開發伺服器（開發用途）
/// 
/// LicensePortalApiSiteEnum: Developer=0, Production=1, PreProduction=2
/// ApiSiteEnum: Developer=0, Production=1, PreProduction=2
/// 
/// 注意事項：
/// - 必須使用明確的轉換方法，不能隱式轉換
/// - 轉換失敗會拋出例外，請適當處理錯誤情況
/// - 開發站點 (Developer) 僅供開發和測試使用
/// </summary>
public static class ApiSiteHelper
{
  /// <summary>
  /// License Portal API 站點到雲端翻譯站點的映射
  /// </summary>
  private static readonly IReadOnlyDictionary<LicensePortalApiSiteEnum, ApiSiteEnum> LicenseToCloudTranslationMapping =
      new Dictionary<LicensePortalApiSiteEnum, ApiSiteEnum>
      {
      { LicensePortalApiSiteEnum.Production, ApiSiteEnum.Production },
      { LicensePortalApiSiteEnum.PreProduction, ApiSiteEnum.PreProduction },
      { LicensePortalApiSiteEnum.Developer, ApiSiteEnum.Developer }
      };

  /// <summary>
  /// 雲端翻譯站點到 License Portal API 站點的映射
  /// </summary>
  private static readonly IReadOnlyDictionary<ApiSiteEnum, LicensePortalApiSiteEnum> CloudTranslationToLicenseMapping =
      new Dictionary<ApiSiteEnum, LicensePortalApiSiteEnum>
      {
      { ApiSiteEnum.Production, LicensePortalApiSiteEnum.Production },
      { ApiSiteEnum.PreProduction, LicensePortalApiSiteEnum.PreProduction },
      { ApiSiteEnum.Developer, LicensePortalApiSiteEnum.Developer }
      };

  /// <summary>
  /// 將 License Portal API 站點轉換為雲端翻譯的 API 站點
  /// </summary>
  /// <param name="licenseSite">License Portal API 站點</param>
  /// <returns>對應的雲端翻譯 API 站點</returns>
  /// <exception cref="ArgumentException">當站點不支援時拋出</exception>
  public static ApiSiteEnum ToCloudTranslationSite(this LicensePortalApiSiteEnum licenseSite)
  {
    // The two tables must stay exact inverses, otherwise a round trip between site kinds would
    // change the site.
    if (LicenseToCloudTranslationMapping.TryGetValue(licenseSite, out var cloudSite))
    {
      return cloudSite;
    }

    // Unmapped values, such as an undefined integer cast to the enum, end here instead of falling
    // back to a default.
    throw new ArgumentException($"無法將 License Portal 站點 '{licenseSite}' 轉換為雲端翻譯站點", nameof(licenseSite));
  }

  /// <summary>
  /// 將雲端翻譯的 API 站點轉換為 License Portal API 站點
  /// </summary>
  /// <param name="cloudSite">雲端翻譯 API 站點</param>
  /// <returns>對應的 License Portal API 站點</returns>
  /// <exception cref="ArgumentException">當站點不支援時拋出</exception>
  public static LicensePortalApiSiteEnum ToLicensePortalSite(this ApiSiteEnum cloudSite)
  {
    if (CloudTranslationToLicenseMapping.TryGetValue(cloudSite, out var licenseSite))
    {
      return licenseSite;
    }

    throw new ArgumentException($"無法將雲端翻譯站點 '{cloudSite}' 轉換為 License Portal 站點", nameof(cloudSite));
  }

  /// <summary>
  /// 嘗試將 License Portal API 站點轉換為雲端翻譯的 API 站點
  /// </summary>
  /// <param name="licenseSite">License Portal API 站點</param>
  /// <param name="cloudSite">輸出的雲端翻譯 API 站點</param>
  /// <returns>轉換是否成功</returns>
  public static bool TryConvertToCloudTranslationSite(this LicensePortalApiSiteEnum licenseSite, out ApiSiteEnum cloudSite)
  {
    // Non-throwing form; on failure cloudSite is the enum default, which is Developer.
    return LicenseToCloudTranslationMapping.TryGetValue(licenseSite, out cloudSite);
  }

  /// <summary>
  /// 嘗試將雲端翻譯的 API 站點轉換為 License Portal API 站點
  /// </summary>
  /// <param name="cloudSite">雲端翻譯 API 站點</param>
  /// <param name="licenseSite">輸出的 License Portal API 站點</param>
  /// <returns>轉換是否成功</returns>
  public static bool TryConvertToLicensePortalSite(this ApiSiteEnum cloudSite, out LicensePortalApiSiteEnum licenseSite)
  {
    return CloudTranslationToLicenseMapping.TryGetValue(cloudSite, out licenseSite);
  }

  /// <summary>
  /// 將 License Portal API 站點轉換為整數
  /// </summary>
  /// <param name="site">License Portal API 站點</param>
  /// <returns>對應的整數值</returns>
  public static int ToInt(this LicensePortalApiSiteEnum site)
  {
    return (int)site;
  }

  /// <summary>
  /// 嘗試從整數轉換為 License Portal API 站點
  /// </summary>
  /// <param name="value">整數值</param>
  /// <param name="site">輸出的 License Portal API 站點</param>
  /// <returns>轉換是否成功</returns>
  public static bool TryParseToLicensePortalSite(int value, out LicensePortalApiSiteEnum site)
  {
    // Enum.IsDefined rejects values outside the declared members, so 2 succeeds and 3 fails with
    // the values listed above.
    if (Enum.IsDefined(typeof(LicensePortalApiSiteEnum), value))
    {
      site = (LicensePortalApiSiteEnum)value;
      return true;
    }
    // The returned false is the real signal; default is only there to assign the out parameter.
    site = default;
    return false;
  }

  /// <summary>
  /// 安全地將整數轉換為 License Portal API 站點，轉換失敗時返回預設值
  /// </summary>
  /// <param name="value">整數值</param>
  /// <param name="defaultValue">預設值</param>
  /// <returns>License Portal API 站點</returns>
  public static LicensePortalApiSiteEnum ToLicensePortalSiteOrDefault(int value, LicensePortalApiSiteEnum defaultValue = LicensePortalApiSiteEnum.Production)
  {
    // For example, 7 is not defined, so it returns Production unless another default is passed.
    return TryParseToLicensePortalSite(value, out var site) ? site : defaultValue;
  }
}
