/*
 * Describes a cloud translation channel as read from JSON, with properties mapped to snake_case
 * fields, plus a QR code image built on demand from QrCodeUrl. A channel can be copied and checked
 * against license limits on language count and capacity.
 */
using com.dormetro.windows.suncake.enums;
using Microsoft.UI.Xaml.Media.Imaging;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Linq;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Features.CloudTranslation.Models;

public class ChannelInfo
{
    [JsonProperty("short_url")]
    public string Code { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("capacity")]
    public int Capacity { get; set; }

    [JsonProperty("session_id")]
    public string Id { get; set; }

    [JsonProperty("languages")]
    public LanguageEnum[] Languages { get; set; }

    [JsonProperty("viewer_count")]
    public int ViewrCount { get; set; }

    [JsonProperty("is_fgs")]
    public bool IsFGSession { get; set; } = false;

    [JsonProperty("is_on_air")]
    public bool IsOnAir { get; set; } = false;

    [JsonProperty("expires_at")]
    public DateTime ExpiresAt { get; set; }

    [JsonProperty("refreshed_at")]
    public DateTime LastActivity { get; set; }

    [JsonProperty("is_editable")]
    public bool IsEditable { get; set; } = false;

    /// <summary>
    /// Has no JsonProperty attribute; it must be set before QrCodeImage is first read, because the
    /// image is built once and then cached.
    /// </summary>
    public string QrCodeUrl { get; set; }

    private BitmapImage _qrCodeImage;
    public BitmapImage QrCodeImage
    {
        get
        {
            if (_qrCodeImage == null && !string.IsNullOrEmpty(QrCodeUrl))
            {
                // Built on first read only, with a logo at 10 percent of the size and error
                // correction level Q so the code stays readable under the icon; later changes to
                // QrCodeUrl do not rebuild it.
                _qrCodeImage = QRCodeUtility.GenerateQRCodeWithIcon(QrCodeUrl, iconImage: App.SharedPelbenorPlanViewModel.LogoForQrCode, iconSizePercent: 10, eccLevel: QRCodeGenerator.ECCLevel.Q);
            }
            return _qrCodeImage;
        }
    }

    public ChannelInfo()
    {
    }

    public ChannelInfo(string code, string title, int capacity, string id, LanguageEnum[] languages, bool isFGSession, DateTime expiresAt)
    {
        this.Code = code;
        this.Title = title;
        this.Capacity = capacity;
        this.Id = id;
        this.Languages = languages;
        this.IsFGSession = isFGSession;
        this.ExpiresAt = expiresAt;
    }

    /// <summary>
    /// Languages is cloned into a new array, or empty when null; QrCodeUrl and the cached image are
    /// not carried over, so the copy has no QR image until QrCodeUrl is set.
    /// </summary>
    public ChannelInfo Copy()
    {
        return new ChannelInfo
        {
            Code = this.Code,
            Title = this.Title,
            Capacity = this.Capacity,
            Id = this.Id,
            Languages = this.Languages?.ToArray() ?? [],
            ViewrCount = this.ViewrCount,
            ExpiresAt = this.ExpiresAt,
            IsFGSession = this.IsFGSession,
            LastActivity = this.LastActivity,
            IsOnAir = this.IsOnAir,
            IsEditable = this.IsEditable,
        };
    }

    /// <summary>
    /// Both limits must hold: a license allowing 3 languages rejects a channel with 4, whatever its
    /// capacity.
    /// </summary>
    public bool IsCompatibleWith(com.dormetro.windows.license.utils.LicenseManager license)
    {
        if (license.NumberOfCloudTranslationLanguages() < this.Languages.Length) return false;
        if (license.MaxCloudTranslationCapacity() < this.Capacity) return false;
        return true;
    }
}
