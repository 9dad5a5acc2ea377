using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// Writes an enum by name; a name or number it doesn't know reads back as the default value given
/// in the attribute instead of failing the whole file.
/// </summary>
public class SafeStringEnumConverter : StringEnumConverter
{
    public object DefaultValue { get; }

    public SafeStringEnumConverter(object defaultValue)
    {
        DefaultValue = defaultValue;
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        try
        {
            var value = base.ReadJson(reader, objectType, existingValue, serializer);
            return value is not null && Enum.IsDefined(Nullable.GetUnderlyingType(objectType) ?? objectType, value) ? value : DefaultValue;
        }
        catch (JsonSerializationException)
        {
            return DefaultValue;
        }
    }
}
