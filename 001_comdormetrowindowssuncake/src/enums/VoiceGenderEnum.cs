using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace com.dormetro.windows.suncake.enums
{
    /// <summary>
    /// Voice gender enum
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum VoiceGenderEnum
    {
        /// <summary>
        /// Male
        /// </summary>
        [EnumMember(Value = "male")]
        Male,
        /// <summary>
        /// Female
        /// </summary>
        [EnumMember(Value = "female")]
        Female
    }
}
