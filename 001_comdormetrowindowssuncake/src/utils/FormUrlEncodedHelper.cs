/*
 * Flattens an IDto's readable, non-null public properties into name/value string pairs, which
 * API.GetResult joins into a GET query string. Enums and enum arrays use EnumMember names; other
 * values use ToString.
 */
using com.dormetro.windows.suncake.interfaces;
using System.Reflection;

namespace com.dormetro.windows.suncake.utils;

public static class FormUrlEncodedHelper
{
  public static List<KeyValuePair<string, string>> ToFormData<T>(this T dto) where T : IDto
  {
    // typeof(T) is the static type, so properties only on a subclass passed as its base are
    // skipped.
    PropertyInfo[] properties = typeof(T).GetProperties();

    List<KeyValuePair<string, string>> formData = [.. properties
      .Where(property => property.CanRead && property.GetValue(dto) is not null)
      .Select(property =>
      {
        object? value = property.GetValue(dto);

        // 檢查是否為列舉型別，如果是則執行轉換
        if (value is Enum enumValue)
        {
          return new KeyValuePair<string, string>(property.Name, enumValue.GetEnumMemberValue());
        }

        // 檢查是否為陣列且元素為列舉型別
        if (value is Array arrayValue && property.PropertyType.GetElementType()!.IsEnum)
        {
          IEnumerable<string> enumMemberValues = arrayValue.Cast<Enum>()
            .Select(e => e.GetEnumMemberValue());

          // Example: two values give "a,b"; an empty array gives an empty string and is still
          // included.
          return new KeyValuePair<string, string>(property.Name, string.Join(",", enumMemberValues));
        }

        return new KeyValuePair<string, string>(property.Name, value!.ToString()!);
      })];

    return formData;
  }
}
