/*
 * Json.NET converter that stores enum and nullable enum values as their integer value. When
 * reading, it also accepts numbers inside strings and enum names, so older data written as names
 * still loads.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Pelbenor.ai.Core.Helpers
{
    public sealed class IntegerEnumConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            Type enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return enumType.IsEnum;
        }

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            if (value is null)
            {
                writer.WriteNull();
                return;
            }

            var underlyingInt = Convert.ToInt32(value);
            writer.WriteValue(underlyingInt);
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            Type enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;

            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            if (reader.TokenType == JsonToken.Integer && reader.Value is not null)
            {
                return Enum.ToObject(enumType, Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
            }

            // Backward compatibility: accept enum name from old data.
            var text = reader.Value?.ToString();
            if (!string.IsNullOrEmpty(text))
            {
                // For an enum with B = 2, the integer token 2, the string "2" and the string "b"
                // all read back as B; a name that matches no member makes Enum.Parse throw.
                if (int.TryParse(text, out int n))
                {
                    return Enum.ToObject(enumType, n);
                }
                return Enum.Parse(enumType, text, ignoreCase: true);
            }

            // An empty string or a token with no value, such as an object start, falls back to
            // enum value 0 whether or not a member has that value.
            return Enum.ToObject(enumType, 0);
        }
    }
}
