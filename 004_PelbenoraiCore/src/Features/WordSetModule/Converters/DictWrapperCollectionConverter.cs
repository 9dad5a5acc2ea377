/*
 * Converts between a JSON array of string-to-string objects and an observable collection of
 * DictWrapper items. Read deserializes the whole array and wraps each non-empty object. Write
 * reads each wrapper's private "dict" field by reflection and writes the non-empty ones back as an
 * array. Both directions catch every exception, log the message to the debug output and fall back
 * to an empty collection or an empty array, so a bad value does not abort the surrounding
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.ObjectModel;
using Pelbenor.ai.Core.Features.WordSetModule.Models;

namespace Pelbenor.ai.Core.Features.WordSetModule.Converters;

public class DictWrapperCollectionConverter : JsonConverter<ObservableCollection<DictWrapper>>
{
    public override ObservableCollection<DictWrapper> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        try
        {
            // The same options are passed on, so naming settings and registered converters also
            // apply to the inner objects. A JSON null array gives null here, which ends up as an
            // empty collection.
            var array = JsonSerializer.Deserialize<Dictionary<string, string>[]>(ref reader, options);
            var result = new ObservableCollection<DictWrapper>();
            if (array != null)
            {
                foreach (var dict in array)
                {
                    // Null elements and empty objects are dropped, so [{}, null, {"en-US":"hi"}]
                    // reads as a single wrapper.
                    if (dict != null && dict.Any())
                    {
                        result.Add(new DictWrapper(dict));
                    }
                }
            }
            return result;
        }
        catch (Exception ex)
        {
            // 記錄反序列化失敗的情況，但不中斷整個過程
            System.Diagnostics.Debug.WriteLine($"DictWrapperCollection反序列化失敗: {ex.Message}");
            return new ObservableCollection<DictWrapper>();
        }
    }

    public override void Write(Utf8JsonWriter writer, ObservableCollection<DictWrapper> value, JsonSerializerOptions options)
    {
        try
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            var list = new List<Dictionary<string, string>>();
            foreach (var wrapper in value)
            {
                if (wrapper != null)
                {
                    // A wrapper whose field can't be read comes back as null and is skipped along
                    // with empty ones, so the written array can be shorter than the collection.
                    var dict = GetUnderlyingDictionary(wrapper);
                    if (dict != null && dict.Any())
                    {
                        list.Add(dict);
                    }
                }
            }
            JsonSerializer.Serialize(writer, list, options);
        }
        catch (Exception ex)
        {
            // 序列化失敗時寫入空數組
            System.Diagnostics.Debug.WriteLine($"DictWrapperCollection序列化失敗: {ex.Message}");
            writer.WriteStartArray();
            writer.WriteEndArray();
        }
    }

    private Dictionary<string, string>? GetUnderlyingDictionary(DictWrapper wrapper)
    {
        try
        {
            // 嘗試通過反射訪問 DictWrapper 的底層字典
            var field = typeof(DictWrapper).GetField("dict", BindingFlags.NonPublic | BindingFlags.Instance);
            return field?.GetValue(wrapper) as Dictionary<string, string>;
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"無法取得DictWrapper底層字典: {ex.Message}");
            return null;
        }
    }
}
