/*
 * Turns text into QR code images in three forms: a BitmapImage for display, a square JPG file, and
 * a one-page PDF whose modules are drawn as vector rectangles. The two display generators render
 * PNG bytes with QRCoder and pass them to BytesToBitmapImage, which loads them through an
 * in-memory WinRT stream; both return null on empty text or on any exception. The two JPG methods
 * render a PNG, decode it with BitmapDecoder, and re-encode it as JPEG into the opened file, with
 * a nearest-neighbour scale transform to targetSize. The JPG and PDF methods throw on bad
 * arguments and rethrow any later failure. The PDF method reads the raw module matrix at ECC level
 * H and draws it with SkiaSharp, placing an optional icon over the centre.
 */
using QRCoder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using BitmapDecoder = Windows.Graphics.Imaging.BitmapDecoder;
using BitmapEncoder = Windows.Graphics.Imaging.BitmapEncoder;
using BitmapImage = Microsoft.UI.Xaml.Media.Imaging.BitmapImage;

namespace Pelbenor.ai.Core.Helpers;

public static class QRCodeUtility
{
    /// <summary>
    /// 生成 QR Code (跨平台方式)
    /// </summary>
    public static BitmapImage GenerateQRCode(string text, bool haveWhiteEdge = true, int pixelsPerModule = 20, QRCodeGenerator.ECCLevel eccLevel = QRCodeGenerator.ECCLevel.Q)
    {
        // Null or empty text gives null instead of an exception, so callers must null-check the
        // result.
        if (string.IsNullOrEmpty(text)) { return null; }

        // Any exception from encoding or image loading is swallowed here and reported as a null
        // result.
        try
        {
            QRCodeGenerator qrGenerator  = new();
            QRCodeData      qrCodeData   = qrGenerator.CreateQrCode(text, eccLevel);
            PngByteQRCode   qrCode       = new(qrCodeData);
            // The PNG's side in pixels is the module count times pixelsPerModule, and the
            // quiet-zone border is included only when haveWhiteEdge is true.
            byte[]          qrCodeBytes  = qrCode.GetGraphic(pixelsPerModule, haveWhiteEdge);

            return BytesToBitmapImage(qrCodeBytes);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// 生成含 Icon QR Code (跨平台方式)
    /// </summary>
    public static BitmapImage GenerateQRCodeWithIcon(string text, Bitmap iconImage = null, bool haveWhiteEdge = true, int pixelsPerModule = 20, QRCodeGenerator.ECCLevel eccLevel = QRCodeGenerator.ECCLevel.Q, int iconSizePercent = 15)
    {
        if (string.IsNullOrEmpty(text)) { return null; }

        try
        {
            QRCodeGenerator qrGenerator  = new();
            QRCodeData      qrCodeData   = qrGenerator.CreateQrCode(text, eccLevel);
            // Uses the System.Drawing-based QRCode rather than PngByteQRCode because it can
            // overlay iconImage. The background here is WhiteSmoke, while the JPG icon variant
            // uses White.
            QRCode          qrCode       = new(qrCodeData);

            using Bitmap qrCodeImage = qrCode.GetGraphic(pixelsPerModule, Color.Black, Color.WhiteSmoke, iconImage, iconSizePercent);

            using MemoryStream stream = new();
            // Re-encoding as PNG lets this image follow the same byte-loading path as the plain
            // variant.
            qrCodeImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            byte[] imageBytes = stream.ToArray();

            return BytesToBitmapImage(imageBytes);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// 生成 QR Code 並保存為 JPG 圖片
    /// </summary>
    /// <param name="qrCodeUrl">QR Code 的內容 URL</param>
    /// <param name="file">目標 JPG 檔案</param>
    /// <param name="targetSize">目標圖片大小（正方向像素）</param>
    /// <returns>異步操作</returns>
    public static async Task GenerateAndSaveQRCodeAsJpg(string qrCodeUrl, StorageFile file, int targetSize)
    {
        // These checks sit outside the try, so the argument exceptions reach the caller directly.
        if (string.IsNullOrEmpty(qrCodeUrl)) { throw new ArgumentException("QR Code 內容不能為空", nameof(qrCodeUrl)); }
        if (file == null) { throw new ArgumentNullException(nameof(file)); }
        if (targetSize <= 0) { throw new ArgumentException("目標大小必須大於 0", nameof(targetSize)); }

        try
        {
            // 生成 QR Code PNG 數據
            int pixelsPerModule = Math.Max(1, targetSize / 32);
            // pixelsPerModule is targetSize / 32 rounded down, with a floor of 1. For example,
            // targetSize 512 gives 16, so a 29-module code renders at 464 px and is scaled to 512
            // below; targetSize 20 gives 1.
            QRCoder.PngByteQRCode qrCode = new(new QRCoder.QRCodeGenerator().CreateQrCode(qrCodeUrl, QRCoder.QRCodeGenerator.ECCLevel.Q));
            // Leaving out the white edge lets the modules fill the whole JPG after scaling.
            byte[] qrCodeBytes = qrCode.GetGraphic(pixelsPerModule, false); // 不含白邊

            // 將 PNG 數據寫入記憶體流
            using IRandomAccessStream stream = await file.OpenAsync(FileAccessMode.ReadWrite);
            using InMemoryRandomAccessStream memoryStream = new();
            // The PNG bytes are copied into an in-memory WinRT stream because BitmapDecoder reads
            // from an IRandomAccessStream; StoreAsync commits them before the writer is disposed.
            using (DataWriter writer = new(memoryStream.GetOutputStreamAt(0)))
            {
                writer.WriteBytes(qrCodeBytes);
                await writer.StoreAsync();
            }

            // 解碼並調整大小
            memoryStream.Seek(0);
            // The stream was rewound just before this, so the decoder reads the PNG from its first
            // byte.
            BitmapDecoder decoder = await BitmapDecoder.CreateAsync(memoryStream);

            // 創建 BitmapEncoder 調整大小到目標 targetSize
            BitmapEncoder encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.JpegEncoderId, stream);
            // Both dimensions are set to targetSize. The source is square, so the code is scaled
            // without distortion.
            encoder.BitmapTransform.ScaledWidth  = (uint)targetSize;
            encoder.BitmapTransform.ScaledHeight = (uint)targetSize;
            // Nearest-neighbour sampling keeps module edges hard instead of blending black and
            // white into grey.
            encoder.BitmapTransform.InterpolationMode = BitmapInterpolationMode.NearestNeighbor; // 保持像素清晰

            // 獲取像素數據
            PixelDataProvider pixelData = await decoder.GetPixelDataAsync();
            // The pixels are handed over at the decoder's oriented size, and the transform set
            // above rescales them to targetSize when the encoder flushes.
            encoder.SetPixelData(
                decoder.BitmapPixelFormat,
                decoder.BitmapAlphaMode,
                decoder.OrientedPixelWidth,
                decoder.OrientedPixelHeight,
                decoder.DpiX,
                decoder.DpiY,
                pixelData.DetachPixelData());

            // Only at FlushAsync is the JPEG actually written into the file stream.
            await encoder.FlushAsync();
        }
        catch (Exception)
        {
            throw; // 拋出異常供調用者處理
        }
    }

    /// <summary>
    /// 生成含 Icon 的 QR Code 並保存為 JPG 圖片
    /// </summary>
    /// <param name="qrCodeUrl">QR Code 的內容 URL</param>
    /// <param name="file">目標 JPG 檔案</param>
    /// <param name="targetSize">目標圖片大小（正方向像素）</param>
    /// <param name="iconImage">可選的 Icon 圖片</param>
    /// <returns>異步操作</returns>
    public static async Task GenerateAndSaveQRCodeWithIconAsJpg(string qrCodeUrl, StorageFile file, int targetSize, Bitmap iconImage = null)
    {
        if (string.IsNullOrEmpty(qrCodeUrl)) { throw new ArgumentException("QR Code 內容不能為空", nameof(qrCodeUrl)); }
        if (file == null) { throw new ArgumentNullException(nameof(file)); }
        if (targetSize <= 0) { throw new ArgumentException("目標大小必須大於 0", nameof(targetSize)); }

        try
        {
            // 生成原始 QR Code 圖像
            int pixelsPerModule = Math.Max(1, targetSize / 32);
            // Same pipeline as the plain JPG method, except that the System.Drawing QRCode draws
            // the optional icon at 15 percent on a white background, and the quiet zone is kept.
            QRCoder.QRCode qrCode = new(new QRCoder.QRCodeGenerator().CreateQrCode(qrCodeUrl, QRCoder.QRCodeGenerator.ECCLevel.Q));
            using Bitmap qrCodeImage = qrCode.GetGraphic(pixelsPerModule, Color.Black, Color.White, iconImage, 15);

            // 將 QR Code 圖像轉換為字節數組
            using MemoryStream stream = new();
            // PNG keeps the icon and modules lossless until the single JPEG encode at the end.
            qrCodeImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            byte[] imageBytes = stream.ToArray();

            // 將圖像數據寫入記憶體流
            using IRandomAccessStream fileStream = await file.OpenAsync(FileAccessMode.ReadWrite);
            using InMemoryRandomAccessStream memoryStream = new();
            using (DataWriter writer = new(memoryStream.GetOutputStreamAt(0)))
            {
                writer.WriteBytes(imageBytes);
                await writer.StoreAsync();
            }

            // 解碼並調整大小
            memoryStream.Seek(0);
            // The stream is rewound to zero first so the decoder starts at the PNG header.
            BitmapDecoder decoder = await BitmapDecoder.CreateAsync(memoryStream);

            // 創建 BitmapEncoder 調整大小到目標 targetSize
            BitmapEncoder encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.JpegEncoderId, fileStream);
            encoder.BitmapTransform.ScaledWidth  = (uint)targetSize;
            encoder.BitmapTransform.ScaledHeight = (uint)targetSize;
            // Nearest-neighbour sampling also enlarges the icon blockily, because the whole image
            // is scaled as one bitmap.
            encoder.BitmapTransform.InterpolationMode = BitmapInterpolationMode.NearestNeighbor; // 保持像素清晰

            // 獲取像素數據
            PixelDataProvider pixelData = await decoder.GetPixelDataAsync();
            encoder.SetPixelData(
                decoder.BitmapPixelFormat,
                decoder.BitmapAlphaMode,
                decoder.OrientedPixelWidth,
                decoder.OrientedPixelHeight,
                decoder.DpiX,
                decoder.DpiY,
                pixelData.DetachPixelData());

            await encoder.FlushAsync();
        }
        catch (Exception)
        {
            throw; // 拋出異常供調用者處理
        }
    }

    /// <summary>
    /// 生成含 icon 的 QR Code 並保存為 PDF 檔案（向量格式）
    /// </summary>
    /// <param name="qrCodeUrl">QR Code 的內容 URL</param>
    /// <param name="file">目標 PDF 檔案</param>
    /// <param name="iconImage">可選的 Icon 圖片</param>
    /// <param name="pageSizeMm">PDF 頁面大小 (寬 x 高, 單位：mm)，未指定時與 QR Code 大小相同</param>
    /// <param name="qrCodeSizeMm">QR Code 大小 (mm)，默認 100mm</param>
    /// <returns>異步操作</returns>
    public static async Task GenerateVectorQRCodeWithIconAsPdf(string qrCodeUrl, StorageFile file, Bitmap iconImage = null, (float WidthMm, float HeightMm) pageSizeMm = default, float qrCodeSizeMm = 100f)
    {
        // Unlike the display methods, an empty URL throws here instead of producing an empty file.
        if (string.IsNullOrEmpty(qrCodeUrl))
        {
            throw new ArgumentException("QR Code 內容不能為空", nameof(qrCodeUrl));
        }

        if (file == null)
        {
            throw new ArgumentNullException(nameof(file));
        }

        // 如果頁面大小未指定，使用 QR Code 大小
        if (pageSizeMm.WidthMm == 0 && pageSizeMm.HeightMm == 0)
        {
            // Only when both dimensions are zero, as in the default tuple, does the page take the
            // QR size, so the code fills the page with no margin; a single zero dimension is used
            // as given.
            pageSizeMm = (qrCodeSizeMm, qrCodeSizeMm);
        }

        try
        {
            // 將 mm 轉換為 points (1 point = 1/72 inch)
            float pageWidthPoints  = pageSizeMm.WidthMm  * 2.83465f; // mm to points
            // 2.83465 is 72 / 25.4 points per millimetre; for example, 100 mm becomes 283.465
            // points.
            float pageHeightPoints = pageSizeMm.HeightMm * 2.83465f;
            float qrCodeSizePoints = qrCodeSizeMm        * 2.83465f;

            // 生成 QR Code 數據
            List<BitArray> moduleMatrix = new QRCoder.QRCodeGenerator().CreateQrCode(qrCodeUrl, QRCoder.QRCodeGenerator.ECCLevel.H).ModuleMatrix;
            // ECC level H tolerates more obscured modules than the Q used elsewhere, which matters
            // because the icon covers the centre. The matrix is square, so its row count is also
            // its column count.
            int moduleCount = moduleMatrix.Count;

            // 將 Icon 轉換為 SKBitmap
            SkiaSharp.SKBitmap iconBitmap = null;
            // The System.Drawing icon goes through PNG bytes because SkiaSharp cannot draw it
            // directly. If decoding yields null, the icon is simply skipped below.
            if (iconImage != null)
            {
                using MemoryStream iconStream = new();
                iconImage.Save(iconStream, System.Drawing.Imaging.ImageFormat.Png);
                iconStream.Position = 0;
                iconBitmap = SkiaSharp.SKBitmap.Decode(iconStream);
            }

            // 創建 PDF 文檔
            using MemoryStream pdfStream = new(); // 記憶體流用來儲存 PDF 資料
            // The PDF is written into pdfStream, and the document is finished only by the Close
            // call at the end of this block.
            using (SkiaSharp.SKDocument document = SkiaSharp.SKDocument.CreatePdf(pdfStream))
            {
                using (SkiaSharp.SKCanvas canvas = document.BeginPage(pageWidthPoints, pageHeightPoints))
                {
                    // A white page background is needed because only the dark modules are painted.
                    canvas.Clear(SkiaSharp.SKColors.White);

                    // 計算 QR Code 的位置（水平和垂直居中）
                    float xOffset = (pageWidthPoints  - qrCodeSizePoints) / 2;
                    // The offsets centre the code and go negative when it is larger than the page.
                    // For example, an A4 page of 210 x 297 mm with a 100 mm code gives about 155.9
                    // and 279.2 points.
                    float yOffset = (pageHeightPoints - qrCodeSizePoints) / 2;

                    // 計算每個模組的大小
                    float moduleSize = qrCodeSizePoints / moduleCount;

                    // 創建繪製目標的 paint
                    using SkiaSharp.SKPaint paint = new()
                    {
                        Color = SkiaSharp.SKColors.Black,
                        Style = SkiaSharp.SKPaintStyle.Fill,
                        IsAntialias = false, // 避免邊緣模糊
                    };

                    // 遍歷模組矩陣，繪製 QR Code
                    for (int y = 0; y < moduleCount; y++)
                    {
                        for (int x = 0; x < moduleCount; x++)
                        {
                            // Row y maps to the vertical axis, and Skia's y grows downward, so row
                            // 0 is drawn at the top.
                            if (moduleMatrix[y][x]) // 如果模組為黑色
                            {
                                float rectX = xOffset + (x * moduleSize);
                                float rectY = yOffset + (y * moduleSize);
                                // moduleSize is fractional (283.465 / 29 is about 9.77 points),
                                // and turning antialiasing off keeps the shared edges of adjacent
                                // squares from showing grey seams.
                                canvas.DrawRect(rectX, rectY, moduleSize, moduleSize, paint);
                            }
                        }
                    }

                    // 如果提供 Icon，繪製到 QR Code 中心
                    if (iconBitmap != null)
                    {
                        float iconSize = qrCodeSizePoints * 0.2f; // Icon 大小為 QR Code 的 20%

                        // Centring example: a 100 mm code gives an icon about 56.7 points wide,
                        // placed at xOffset + 141.7 - 28.3.
                        float iconX = xOffset + (qrCodeSizePoints / 2) - (iconSize / 2);
                        float iconY = yOffset + (qrCodeSizePoints / 2) - (iconSize / 2);
                        // The icon is stretched into this square whatever its own aspect ratio is.
                        SkiaSharp.SKRect iconRect = new(iconX, iconY, iconX + iconSize, iconY + iconSize);

                        using SkiaSharp.SKPaint paintBitmap = new()
                        {
                            IsAntialias = true,
                        };
                        // High-quality (cubic) sampling, which SkiaSharp now takes at draw time.
                        using SkiaSharp.SKImage iconSkImage = SkiaSharp.SKImage.FromBitmap(iconBitmap);
                        // Mitchell cubic resampling smooths the icon, unlike the hard-edged
                        // modules.
                        canvas.DrawImage(iconSkImage, iconRect, new SkiaSharp.SKSamplingOptions(SkiaSharp.SKCubicResampler.Mitchell), paintBitmap);
                    }
                }

                // EndPage runs after the canvas block has disposed the page canvas, and the page
                // must be ended before the document is closed.
                document.EndPage();
                document.Close(); // 確保文件完整寫入
            }

            // The icon bitmap is released only after the document that drew from it has been
            // closed.
            iconBitmap?.Dispose();


            // 將 PDF 保存到 StorageFile
            byte[] pdfBytes = pdfStream.ToArray();
            // WriteBytesAsync replaces the file's content with the complete PDF in a single write.
            await FileIO.WriteBytesAsync(file, pdfBytes);
        }
        catch (Exception)
        {
            throw; // 拋出異常供調用者處理
        }
    }

    /// <summary>
    /// 將 byte[] 轉為 BitmapImage
    /// </summary>
    private static BitmapImage BytesToBitmapImage(byte[] imageBytes)
    {
        // Missing or empty bytes give null, which the display generators pass straight through.
        if (imageBytes == null || imageBytes.Length == 0) { return null; }

        try
        {
            BitmapImage bitmapImage = new();
            using InMemoryRandomAccessStream stream = new();
            
            using (DataWriter writer = new(stream.GetOutputStreamAt(0)))
            {
                writer.WriteBytes(imageBytes);
                // Blocking on StoreAsync lets this helper and both display generators stay
                // synchronous.
                writer.StoreAsync().AsTask().GetAwaiter().GetResult();
            }

            stream.Seek(0);
            // The stream was rewound first so SetSource reads the image from its start.
            bitmapImage.SetSource(stream);

            return bitmapImage;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
