/*
 * Gives an enum value's wire name: the Value of its EnumMemberAttribute when one is set, otherwise
 * the plain ToString name.
 */
using System.Reflection;
using System.Runtime.Serialization;

namespace com.dormetro.windows.suncake.utils;

public static class EnumExtensions
{
  public static string GetEnumMemberValue(this Enum enumValue)
  {
    MemberInfo? enumMember = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault();
    string? customAttribute = enumMember?.GetCustomAttribute<EnumMemberAttribute>()?.Value;

    return customAttribute ?? enumValue.ToString();
  }
}
