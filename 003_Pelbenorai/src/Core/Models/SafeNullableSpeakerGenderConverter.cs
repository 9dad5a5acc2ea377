using Newtonsoft.Json;
using Pelbenor.ai.Core.Enums;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// Writes a sentence's speaker gender by name; a null, unknown or unreadable value reads back as
/// null (no gender) instead of failing the whole detail file.
/// </summary>
public sealed class SafeNullableSpeakerGenderConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(SpeakerGender?) || objectType == typeof(SpeakerGender);

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var s = reader.Value?.ToString();
        return Enum.TryParse<SpeakerGender>(s, ignoreCase: true, out var gender) && Enum.IsDefined(gender) ? gender : null;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value is null)
            writer.WriteNull();
        else
            writer.WriteValue(value.ToString());
    }
}
