/*
 * Converter for System.Text.Json that reads an enum value from its name, ignoring letter case, and
 * writes the value back as its name.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TelnoVio.Converters {
    public class CaseInsensitiveEnumConverter<T> : JsonConverter<T> where T: struct, Enum {
        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, 
        JsonSerializerOptions options) {
            var value = reader.GetString(); 
            // Enum.TryParse also accepts numeric strings such as "1". Any other text throws.
            if (Enum.TryParse<T>(value, true, out var result)) {
                return result;
            }
            throw new JsonException($"Unable to convert \"{value}\" to {typeof(T)}.");}
        public override void Write(Utf8JsonWriter writer, T value, 
        JsonSerializerOptions options) {
            writer.WriteStringValue(value.ToString());
        }
    }
}
