/*
 * Maps enum values to and from the strings in their EnumMember attributes by reading those
 * attributes through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Pelbenor.ai.Core.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// Gets the EnumMember value of an enum.
    /// </summary>
    public static string GetEnumMemberValue(this Enum enumValue)
    {
        // For a combined flags value, ToString yields a comma-separated list that matches no
        // member, so this falls back to ToString; the same fallback applies when the attribute is
        // absent or its Value is null.
        var member = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault();
        return member?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? enumValue.ToString();
    }

    /// <summary>
    /// Parses an enum value from an EnumMember value string.
    /// </summary>
    public static bool TryParseFromEnumMember<T>(this string value, out T result) where T : struct, Enum
    {
        result = default;
        if (value is null) return false;

        // Each public static field's attribute is compared by ordinal, case-sensitive equality and
        // the first match wins; any exception makes the method return false with result left at
        // default.
        try
        {
            var fields = typeof(T).GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (var field in fields)
            {
                try
                {
                    var attr = field.GetCustomAttribute<EnumMemberAttribute>();
                    if (attr != null && value.Equals(attr.Value))
                    {
                        if (field.GetValue(null) is T t)
                        {
                            result = t;
                            return true;
                        }
                    }
                }
                catch
                {
                    // skip any field this throws on
                }
            }

            return false;
        }
        catch
        {
            return false;
        }
    }
}
