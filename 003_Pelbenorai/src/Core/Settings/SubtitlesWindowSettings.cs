/*
 * Stores subtitle-window display options and repairs them: FixOutofRangeSettings resets
 * out-of-range indices, font size and opacity to defaults, cleans the three custom colour lists
 * and replaces a null background brush. Brushes are kept in JSON as hex strings through two
 * converters that fall back to default colours on unreadable input. The background converter drops
 * alpha, so background transparency is carried only by BackgroundOpacityValue.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;
using Newtonsoft.Json;
using Nucs.JsonSettings;

namespace Pelbenor.ai.Core.Settings;

public partial class SubtitlesWindowSettings : JsonSettings
{
    /// <summary>
    /// Mutates this instance in place and does not save. Each check is independent, so their order
    /// does not matter. Example: SelectedLineLimitIndex 7 becomes 0, while 5 is kept.
    /// </summary>
    public void FixOutofRangeSettings()
    {
        // 視覚モード 設定値は 0(Original) 1(Translation) 2(OriginalAndTranslation) 以外の値は 2 に正規化
        if (SelectedTextModeIndex < 0 || SelectedTextModeIndex > 2) 
        {
            SelectedTextModeIndex = 2;
        }

        // レイアウト 設定値は 0(Stacked) 1(SideBySide) 以外の値は 0 に正規化
        if (SelectedLayoutIndex < 0 || SelectedLayoutIndex > 1)
        {
            SelectedLayoutIndex = 0;
        }

        // 表示行数 設定値は 0(Unlimited) 1 2 3 4 5 以外の値は 0 に正規化
        if (SelectedLineLimitIndex < 0 || SelectedLineLimitIndex > 5)
        {
            SelectedLineLimitIndex = 0;
        }

        // 字幕間隔 設定値は 0(Compact) 1(Relaxed) 以外の値は 0 に正規化
        if (SelectedSubtitleSpacingIndex < 0 || SelectedSubtitleSpacingIndex > 1)
        {
            SelectedSubtitleSpacingIndex = 0;
        }

        // テキスト文字サイズ ユーザー設定値が 8~512 から外れる場合は 24 に正規化
        if (double.IsNaN(TextFontSize) || TextFontSize < Global.SubtitlesWindowFontSizeMinimum || TextFontSize > Global.SubtitlesWindowFontSizeMaximum)
        {
            // NaN only lands here through the explicit IsNaN test, because every comparison with
            // NaN is false and the range tests alone would keep it.
            TextFontSize = Global.SubtitlesWindowFontSizeDefault;
        }

        // 背景色の透明度 ユーザー設定値が 0.0~1.0 から外れる場合、0.7 に正規化
        if (double.IsNaN(BackgroundOpacityValue) || BackgroundOpacityValue < 0 || BackgroundOpacityValue > 1)
        {
            BackgroundOpacityValue = 0.7;
        }

        // Each list is replaced by a new sanitized copy, capped at four entries for the text
        // colours and two for the background.
        OriginalCustomColors = SanitizeCustomColors(OriginalCustomColors, 4);
        TranslationCustomColors = SanitizeCustomColors(TranslationCustomColors, 4);
        BackgroundCustomColors = SanitizeCustomColors(BackgroundCustomColors, 2);

        // 背景色 ブラシが null の場合、デフォルト黒色に正規化
        if (BackgroundColorBrush == null)
        {
            BackgroundColorBrush = new SolidColorBrush(Global.SubtitlesWindowBackgroundColorDefault);
        }

    }

    /// <summary>
    /// Returns a fresh list. Null input gives an empty list, and blank or unparseable entries are
    /// skipped. Alpha is forced to 255 before formatting, so colours that differ only in alpha
    /// collapse into one entry. The cap counts kept entries, not inputs. Example with maxCount 2:
    /// ["bad", red, half-transparent red, blue, green] keeps red and blue.
    /// </summary>
    private static List<string> SanitizeCustomColors(List<string>? source, int maxCount)
    {
        var result = new List<string>();
        if (source == null)
        {
            return result;
        }

        var set = new HashSet<string>();
        foreach (var colorString in source)
        {
            if (result.Count >= maxCount)
            {
                break;
            }

            if (string.IsNullOrWhiteSpace(colorString) ||
                !Helpers.Generic.TryParseColor(colorString, out var color))
            {
                continue;
            }

            var normalized = Helpers.Generic.ColorToHexString(Windows.UI.Color.FromArgb(255, color.R, color.G, color.B));
            if (set.Add(normalized))
            {
                result.Add(normalized);
            }
        }
        return result;
    }
    public override string FileName { get; set; } = "SubtitlesWindowSettings.json";

    /// <summary>
    /// The default 2 matches the value FixOutofRangeSettings falls back to.
    /// </summary>
    public int SelectedTextModeIndex { get; set; } = 2;
    public int SelectedLayoutIndex { get; set; }
    public int SelectedLineLimitIndex { get; set; }
    public int SelectedSubtitleSpacingIndex { get; set; }
    public bool ShowVolumeBar { get; set; } = true;
    public double TextFontSize { get; set; } = 24;
    public double BackgroundOpacityValue { get; set; } = 0.7;
    
    public bool IsNewestOnTop { get; set; }
    [JsonConverter(typeof(SafeSolidColorBrushConverter))]
    public SolidColorBrush OriginalTextBrush { get; set; } = new(Global.SubtitlesWindowOriginalTextColor);
    [JsonConverter(typeof(SafeSolidColorBrushConverter))]
    public SolidColorBrush TranslationTextBrush { get; set; } = new(Global.SubtitlesWindowTranslationTextColor);
    [JsonConverter(typeof(SafeBackgroundColorBrushConverter))]
    public SolidColorBrush BackgroundColorBrush { get; set; } = new(Global.SubtitlesWindowBackgroundColorDefault);

    /// <summary>
    /// Free-form strings in the file; only FixOutofRangeSettings enforces their format, uniqueness
    /// and count caps.
    /// </summary>
    public List<string> OriginalCustomColors { get; set; } = [];
    public List<string> TranslationCustomColors { get; set; } = [];
    public List<string> BackgroundCustomColors { get; set; } = [];
    
}

public partial class SafeSolidColorBrushConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(SolidColorBrush);
    }
    /// <summary>
    /// A non-string token or an unparseable string yields the original-text default colour,
    /// whichever property uses this converter. Alpha from a parsed string is kept.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var colorString = reader.Value as string;

        if (colorString != null && Helpers.Generic.TryParseColor(colorString, out var c))
        {
            return new SolidColorBrush(c);
        }

        return new SolidColorBrush(Global.SubtitlesWindowOriginalTextColor);
    }

    /// <summary>
    /// Writes the brush colour including its alpha; a value that is not a brush is written as the
    /// original-text default.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value is SolidColorBrush brush)
        {
            // ARGB + Hex に変換して保存
            var color = brush.Color;

            writer.WriteValue(Helpers.Generic.ColorToHexString(color));
        }
        else
        {
            writer.WriteValue(Helpers.Generic.ColorToHexString(Global.SubtitlesWindowOriginalTextColor));
        }
    }
}

public partial class SafeBackgroundColorBrushConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(SolidColorBrush);
    }

    /// <summary>
    /// Parsed colours are made opaque on read as well as on write, so any alpha edited into the
    /// file is discarded.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var colorString = reader.Value as string;

        if (colorString != null && Helpers.Generic.TryParseColor(colorString, out var color))
        {
            return new SolidColorBrush(ToOpaque(color));
        }

        return new SolidColorBrush(Global.SubtitlesWindowBackgroundColorDefault);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value is SolidColorBrush brush)
        {
            var color = ToOpaque(brush.Color);
            writer.WriteValue(Helpers.Generic.ColorToHexString(color));
        }
        else
        {
            writer.WriteValue(Helpers.Generic.ColorToHexString(Global.SubtitlesWindowBackgroundColorDefault));
        }
    }

    private static Windows.UI.Color ToOpaque(Windows.UI.Color color)
    {
        return Windows.UI.Color.FromArgb(255, color.R, color.G, color.B);
    }
}
