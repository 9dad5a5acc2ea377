/*
 * Json.NET converter that writes DateTimeOffset values as UTC text with whole seconds and a
 * trailing Z, and reads them back as UTC offsets.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Pelbenor.ai.Core.Helpers
{
    public sealed class Iso8601UtcDateTimeOffsetConverter : JsonConverter
    {
        private const string Format = "yyyy-MM-ddTHH:mm:ssZ"; // UTC with seconds and "Z"

        public override bool CanConvert(Type objectType)
            => objectType == typeof(DateTimeOffset) || objectType == typeof(DateTimeOffset?);

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            if (value is DateTimeOffset dto)
            {
                // Converting to UTC before formatting keeps the literal Z accurate. The format
                // drops fractional seconds, so a round trip loses sub-second precision.
                var utc = dto.ToUniversalTime();
                writer.WriteValue(utc.ToString(Format, CultureInfo.InvariantCulture));
                return;
            }
            writer.WriteNull();
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            DateTimeOffset parsed;
            // Depending on the reader's date handling, Json.NET may already have parsed a
            // date-looking string into a DateTime or DateTimeOffset before this runs, so those
            // values are normalised here without reparsing.
            if (reader.Value is DateTime dt) { return new DateTimeOffset(dt.ToUniversalTime()); }
            if (reader.Value is DateTimeOffset dot) { return dot.ToUniversalTime(); }
            // Prefer parsing the raw string to preserve what we wrote: "yyyy-MM-ddTHH:mm:ssZ"
            var s = reader.Value?.ToString();
            if (string.IsNullOrEmpty(s))
                return null;
            parsed = DateTimeOffset.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

            // If someone stored with offsets, normalize to UTC anyway:
            return parsed.ToUniversalTime();
        }
    }
}
