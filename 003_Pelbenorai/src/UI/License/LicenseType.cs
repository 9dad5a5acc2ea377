/*
 * License tiers, each serialized by EnumMember as a string equal to its name.
 */
using System.Runtime.Serialization;

namespace Pelbenor.ai.UI.License
{
    public enum LicenseType
    {
        [EnumMember(Value = "Free")]
        Free,

        [EnumMember(Value = "Trial")]
        Trial,

        [EnumMember(Value = "Advanced")]
        Advanced,

        [EnumMember(Value = "Pro")]
        Pro,
    }
}
