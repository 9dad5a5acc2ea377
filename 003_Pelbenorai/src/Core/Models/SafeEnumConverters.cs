using Microsoft.UI.Xaml;
using Newtonsoft.Json;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Models;

/// <summary>
/// Enum converters for stored settings and transcripts: values are written as member names and
/// read back by name (or number); an unknown or unreadable value falls back to a default instead
/// of failing the whole file.
/// </summary>
public class SafeStringEnumConverter : JsonConverter
{
    private readonly object? _fallback;

    public SafeStringEnumConverter() { }

    public SafeStringEnumConverter(object fallback) => _fallback = fallback;

    public override bool CanConvert(Type objectType) => (Nullable.GetUnderlyingType(objectType) ?? objectType).IsEnum;

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
        string? s = reader.Value?.ToString();
        if (Enum.TryParse(enumType, s, ignoreCase: true, out var result) && Enum.IsDefined(enumType, result!))
            return result;
        if (enumType != objectType) return null;
        return _fallback ?? Fallback(enumType);
    }

    protected virtual object Fallback(Type enumType) => Enum.GetValues(enumType).GetValue(0)!;

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value == null) writer.WriteNull();
        else writer.WriteValue(value.ToString());
    }
}

public class SafeSortCategoryEnumConverter : SafeStringEnumConverter
{
    public SafeSortCategoryEnumConverter() : base(SortCategory.CreatedTime) { }
}

public class SafeVoiceGenderEnumConverter : SafeStringEnumConverter
{
    public SafeVoiceGenderEnumConverter() : base(LanguageInfo.VoiceGender.Female) { }
}

public class SafeElementThemeEnumConverter : SafeStringEnumConverter
{
    public SafeElementThemeEnumConverter() : base(ElementTheme.Default) { }
}

public class SafeRecordNamingMethodEnumConverter : SafeStringEnumConverter
{
    public SafeRecordNamingMethodEnumConverter() : base(RecordNamingMethod.Default) { }
}

public class SafeRetentionPeriodEnumConverter : SafeStringEnumConverter
{
    public SafeRetentionPeriodEnumConverter() : base(RetentionPeriod.Days30) { }
}

/// <summary>A speaker's gender, or null when it is missing or not recognised.</summary>
public class SafeNullableSpeakerGenderConverter : SafeStringEnumConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(SpeakerGender?);
}
