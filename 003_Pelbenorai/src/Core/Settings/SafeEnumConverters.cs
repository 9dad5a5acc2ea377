/*
 * Supplies Json.NET converters that bind one enum type each and give a per-type fallback. Reading
 * accepts a member name in any case or a numeric text. Anything that does not name a declared
 * member becomes the fallback instead of throwing. Writing always emits the member name. Each
 * sealed subclass only picks the enum and its fallback.
 */
using Newtonsoft.Json;
using Pelbenor.ai.Core.Enums;

namespace Pelbenor.ai.Core.Settings;

/// <summary>
/// Writes an enum by name and reads it back by name or number; an unknown or unreadable value
/// gives the fallback instead of failing the whole settings file.
/// </summary>
public abstract class SafeEnumConverter<T> : JsonConverter where T : struct, Enum
{
    protected abstract T Fallback { get; }

    public override bool CanConvert(Type objectType) => objectType == typeof(T);

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var s = reader.Value?.ToString();
        // TryParse accepts names and numeric strings alike, and IsDefined then rejects numbers
        // with no member. With fallback CreatedTime, a stored "999", "Foo" or a null token all
        // read back as CreatedTime.
        return Enum.TryParse<T>(s, ignoreCase: true, out var result) && Enum.IsDefined(result) ? result : Fallback;
    }

    /// <summary>
    /// A null value writes the fallback's name, so the property is never written as null.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        => writer.WriteValue((value ?? Fallback).ToString());
}

public sealed class SafeSortCategoryEnumConverter : SafeEnumConverter<SortCategory>
{
    protected override SortCategory Fallback => SortCategory.CreatedTime;
}

public sealed class AutoTitleSummaryLanguageTypeEnumConverter : SafeEnumConverter<AutoTitleSummaryLanguageType>
{
    protected override AutoTitleSummaryLanguageType Fallback => AutoTitleSummaryLanguageType.Default;
}

public sealed class SafeRecordNamingMethodEnumConverter : SafeEnumConverter<RecordNamingMethod>
{
    protected override RecordNamingMethod Fallback => RecordNamingMethod.AI;
}

public sealed class SafeRetentionPeriodEnumConverter : SafeEnumConverter<RetentionPeriod>
{
    protected override RetentionPeriod Fallback => RetentionPeriod.Days30;
}

public sealed class SafeVoiceGenderEnumConverter : SafeEnumConverter<Pelbenor.ai.Languages.LanguageInfo.VoiceGender>
{
    /// <summary>
    /// default is the member with value zero, or plain 0 if the enum declares none.
    /// </summary>
    protected override Pelbenor.ai.Languages.LanguageInfo.VoiceGender Fallback => default;
}

public sealed class SafeElementThemeEnumConverter : SafeEnumConverter<Microsoft.UI.Xaml.ElementTheme>
{
    protected override Microsoft.UI.Xaml.ElementTheme Fallback => Microsoft.UI.Xaml.ElementTheme.Default;
}
