using SkiaSharp;
using Svg.Skia;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// Finishes a generated visual summary image: a footer band under it carries the transcript's
/// title and date and the "powered by" logo.
/// </summary>
public static class VisualSummaryImageHelper
{
    private const int FooterHeight = 56;
    private const int Margin = 16;

    /// <summary>The logo shipped beside the program; the footer leaves it out when the file is absent.</summary>
    public static string GetDefaultLogoSvgPath() => Path.Combine(AppContext.BaseDirectory, "Assets", "PoweredByLogo.svg");

    /// <summary>
    /// Returns the image with the footer added, as PNG. Bytes that are no image are returned as
    /// they are.
    /// </summary>
    public static byte[] ComposeWithPoweredByLogo(byte[]? imageBytes, string logoPath, string title, DateTime createdAt)
    {
        if (imageBytes is null || imageBytes.Length == 0)
            return imageBytes ?? Array.Empty<byte>();

        using var source = SKBitmap.Decode(imageBytes);
        if (source is null)
            return imageBytes;

        var info = new SKImageInfo(source.Width, source.Height + FooterHeight);
        using var surface = SKSurface.Create(info);
        var canvas = surface.Canvas;
        canvas.Clear(SKColors.White);
        canvas.DrawBitmap(source, 0, 0);

        using var font = new SKFont(SKTypeface.Default, 18);
        using var paint = new SKPaint { Color = new SKColor(60, 60, 60), IsAntialias = true };
        var baseline = source.Height + FooterHeight / 2f + font.Size / 3f;
        var caption = string.IsNullOrEmpty(title) ? createdAt.ToString("g") : $"{title}  {createdAt:g}";
        canvas.DrawText(caption, Margin, baseline, SKTextAlign.Left, font, paint);

        if (!string.IsNullOrEmpty(logoPath) && File.Exists(logoPath))
        {
            using var svg = new SKSvg();
            if (svg.Load(logoPath) is { } picture && picture.CullRect.Height > 0)
            {
                var scale = (FooterHeight - Margin) / picture.CullRect.Height;
                var left = source.Width - Margin - picture.CullRect.Width * scale;
                var matrix = SKMatrix.CreateScale(scale, scale).PostConcat(SKMatrix.CreateTranslation(left, source.Height + Margin / 2f));
                canvas.DrawPicture(picture, in matrix);
            }
        }

        using var image = surface.Snapshot();
        using var data = image.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }
}
