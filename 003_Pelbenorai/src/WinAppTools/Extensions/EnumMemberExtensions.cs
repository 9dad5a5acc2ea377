using System;
using Pelbenor.ai.Core.Extensions;

namespace WinAppTools.Extensions;

public static class EnumMemberExtensions
{
    /// <summary>
    /// The value of the member's EnumMember attribute, or its name when it has none. The work is
    /// the app's own EnumExtensions.GetEnumMemberValue; this is the name the WinAppTools callers use.
    /// </summary>
    public static string ToEnumMemberAttrValue(this Enum enumValue) => enumValue.GetEnumMemberValue();
}
