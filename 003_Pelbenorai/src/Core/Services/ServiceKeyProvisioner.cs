/*
 * Provisions AI service keys. It joins three Base64-decoded DormetroStone entries with CRLF to
 * form a PEM: a prefix, a data entry chosen by the API site tag, and a suffix. The PEM is parsed
 * with BouncyCastle to get a private key, which sets up RSA-OAEP decryption. The encrypted key
 * list is then fetched from LicenseManager. Each entry's apiKey is decrypted and stored
 * Base64-encoded in DormetroStone under its service name, with optional endpoint and host under
 * derived names. If the PEM does not yield a private key, the method returns before any fetch.
 */
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;
using QuanoDex;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Services.Interfaces;
using WinAppTools.Extensions;
using global::com.dormetro.windows.license.enums;
using global::com.dormetro.windows.license.utils;
using static global::com.dormetro.windows.license.utils.Api;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 登入後向授權伺服器取得加密的 AI 服務金鑰，以內建 RSA 私鑰解密後
/// 連同 endpoint / host 存入 DormetroStone。
/// </summary>
public class ServiceKeyProvisioner : IServiceKeyProvisioner
{
    private readonly LicenseManager _licenseManager;
    private readonly DormetroStone _dormetroStone;

    public ServiceKeyProvisioner(LicenseManager licenseManager, DormetroStone dormetroStone)
    {
        _licenseManager = licenseManager;
        _dormetroStone = dormetroStone;
    }

    public async Task ProvisionAsync()
    {
        // The tag picks which PEM data entry is read and also labels error log lines.
        var tag = Api.ApiSite.ToEnumMemberAttrValue();

        // Combine Base64-encoded strings (Prefix + Data + Suffix)
        var encodedPem = $"{_dormetroStone.ToString("RallyPemNipponPrefix").FromBase64()}\r\n" +
                         $"{_dormetroStone.ToString("RallyPemNipponData" + tag).FromBase64()}\r\n" +
                         $"{_dormetroStone.ToString("RallyPemNipponSuffix").FromBase64()}";

        using var pemReader = new StringReader(encodedPem);

        // ReadObject may return a key pair or a lone key. Both cases give the private part, and
        // any other object ends provisioning silently.
        var pemObject = new PemReader(pemReader).ReadObject();
        AsymmetricKeyParameter privateKeyParam;
        switch (pemObject)
        {
            case AsymmetricCipherKeyPair pair:
                privateKeyParam = pair.Private;
                break;
            case AsymmetricKeyParameter { IsPrivate: true } keyParam:
                privateKeyParam = keyParam;
                break;
            default:
                return;
        }

        // 重建 RSA 引擎
        var decryptionEngine = new OaepEncoding(new RsaEngine());
        // false puts the engine in decrypt mode, and this one engine is reused for every entry
        // below.
        decryptionEngine.Init(false, privateKeyParam);

        var fetchServiceKeysResponse =
            await _licenseManager.FetchEncryptedServiceKeyAsync(GPTServiceModelEnum.Apim, "en-US");

        // Entries are handled only when err is false and data converts to a non-null list of
        // string dictionaries.
        if (!fetchServiceKeysResponse.err &&
            ((JArray)fetchServiceKeysResponse.data).ToObject<List<Dictionary<string, string>>>() is { } serviceKeys1)
        {
            foreach (var serviceKey1 in serviceKeys1)
            {
                // Each entry has its own try, so one bad entry is logged and the rest still get
                // stored.
                try
                {
                    // A missing apiKey or service field throws KeyNotFoundException, which is
                    // caught below and skips only this entry.
                    var encryptedApiKey = serviceKey1["apiKey"];

                    var service = serviceKey1["service"];
                    if (serviceKey1.TryGetValue("region", out var region) && !string.IsNullOrWhiteSpace(region))
                    {
                        // A non-blank region is appended in brackets: service S with region R is
                        // stored under "S[R]".
                        service += "[" + region + "]";
                    }

                    var encryptedBytes = Convert.FromBase64String(encryptedApiKey);
                    // Invalid Base64 or a block that fails OAEP decoding throws here, before
                    // anything is stored for this entry.
                    var decryptedBytes = decryptionEngine.ProcessBlock(encryptedBytes, 0, encryptedBytes.Length);
                    var decryptedApiKey = Encoding.UTF8.GetString(decryptedBytes);

                    _dormetroStone.ToStringX(service, decryptedApiKey.ToBase64());
                    decryptedApiKey = String.Empty;

                    if (serviceKey1.TryGetValue("endpoint", out var endpoint)
                        && !string.IsNullOrWhiteSpace(endpoint))
                    {
                        // With service "S[R]", the endpoint goes under "S[R][endpoint]"; a blank
                        // or absent endpoint writes nothing.
                        var endpointKey = service + "[endpoint]";
                        _dormetroStone.ToStringX(endpointKey, endpoint.ToBase64());
                    }

                    if (serviceKey1.TryGetValue("host", out var host)
                        && !string.IsNullOrWhiteSpace(host))
                    {
                        // Same naming rule as endpoint: "S[R][host]".
                        var hostKey = service + "[host]";
                        _dormetroStone.ToStringX(hostKey, host.ToBase64());
                    }
                }
                catch (Exception ex)
                {
                    // TryGetValue keeps the log line itself from throwing when the failure came
                    // from a missing field.
                    serviceKey1.TryGetValue("service", out var baseService);
                    serviceKey1.TryGetValue("region", out var regionForLog);
                    var regionForLogStr = string.IsNullOrWhiteSpace(regionForLog) ? string.Empty : "[" + regionForLog + "]";
                    App.LogException(ex, $"Error processing service => [{tag}] \"{baseService}{regionForLogStr}\"");
                }
            }
        }
    }
}
