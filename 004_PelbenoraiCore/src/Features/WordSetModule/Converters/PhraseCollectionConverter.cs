/*
 * Maps an observable collection of PhraseWrapper items to a plain JSON array of strings and back.
 * On read, null or blank strings are dropped and the rest are trimmed before being wrapped. On
 * write, null wrappers and blank texts are skipped and the remaining Text values are written
 * unchanged. Failures are logged to the debug output and replaced with an empty collection or an
 * empty array.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.ObjectModel;
using System.Linq;
using Pelbenor.ai.Core.Features.WordSetModule.Models;

namespace Pelbenor.ai.Core.Features.WordSetModule.Converters;

public class PhraseCollectionConverter : JsonConverter<ObservableCollection<PhraseWrapper>>
{
    public override ObservableCollection<PhraseWrapper> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        try
        {
            var array = JsonSerializer.Deserialize<string[]>(ref reader, options);
            var result = new ObservableCollection<PhraseWrapper>();
            if (array != null)
            {
                // Example: ["  hello ", "", null, "hi"] reads as two wrappers, "hello" and "hi".
                foreach (var phrase in array.Where(s => !string.IsNullOrWhiteSpace(s)))
                {
                    result.Add(new PhraseWrapper(phrase.Trim()));
                }
            }
            return result;
        }
        catch (Exception ex)
        {
            // 記錄反序列化失敗的情況，但不中斷整個過程
            System.Diagnostics.Debug.WriteLine($"PhraseCollection反序列化失敗: {ex.Message}");
            return new ObservableCollection<PhraseWrapper>();
        }
    }

    public override void Write(Utf8JsonWriter writer, ObservableCollection<PhraseWrapper> value, JsonSerializerOptions options)
    {
        try
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Text is not trimmed here, so surrounding spaces survive a write and are removed only
            // on the next read.
            var array = value.Where(w => w != null && !string.IsNullOrWhiteSpace(w.Text))
                             .Select(w => w.Text).ToArray();
            JsonSerializer.Serialize(writer, array, options);
        }
        catch (Exception ex)
        {
            // 序列化失敗時寫入空數組
            System.Diagnostics.Debug.WriteLine($"PhraseCollection序列化失敗: {ex.Message}");
            writer.WriteStartArray();
            writer.WriteEndArray();
        }
    }
}
