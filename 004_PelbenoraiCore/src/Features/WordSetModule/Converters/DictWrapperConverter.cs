/*
 * Converts a single DictWrapper to and from a JSON object of string values. Reading wraps the
 * deserialized dictionary and substitutes an empty one for JSON null or for any failure. Writing
 * reads the wrapper's private "dict" field by reflection and serializes it, and writes {} when
 * that field is missing or an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelbenor.ai.Core.Features.WordSetModule.Models;

namespace Pelbenor.ai.Core.Features.WordSetModule.Converters;

public class DictWrapperConverter : JsonConverter<DictWrapper>
{
    public override DictWrapper Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        try
        {
            var dict = JsonSerializer.Deserialize<Dictionary<string, string>>(ref reader, options);
            // Because a JSON null still produces a wrapper around an empty dictionary, Read never
            // returns null.
            return new DictWrapper(dict ?? new Dictionary<string, string>());
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"DictWrapper反序列化失敗: {ex.Message}");
            return new DictWrapper(new Dictionary<string, string>());
        }
    }

    public override void Write(Utf8JsonWriter writer, DictWrapper value, JsonSerializerOptions options)
    {
        try
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // This is the same reflection lookup that the collection converter uses, so both
            // converters depend on that field name in DictWrapper staying the same.
            var dictField = typeof(DictWrapper).GetField("dict",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            if (dictField != null)
            {
                // If the field holds something other than Dictionary<string, string>, the cast
                // gives null and the serializer writes a JSON null instead of {}.
                var dict = dictField.GetValue(value) as Dictionary<string, string>;
                JsonSerializer.Serialize(writer, dict, options);
            }
            else
            {
                // 回退方案：寫入空物件
                writer.WriteStartObject();
                writer.WriteEndObject();
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"DictWrapper序列化失敗: {ex.Message}");
            writer.WriteStartObject();
            writer.WriteEndObject();
        }
    }
}
