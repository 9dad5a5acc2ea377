/*
 * Runs the OAuth 2.0 authorization-code flow against Google's endpoints. GetRequestURL builds the
 * consent URL with a fresh random state. IsRequestedState checks the state that comes back to the
 * redirect URI. GetIdToken then trades the returned code for an ID token. The client ID and secret
 * are read from the app's service container and passed through FromBase64 on every call. The state
 * is shared static data, so only a callback from the most recent request URL passes the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Extensions;

namespace Pelbenor.ai.Core.Services;

class GoogleTokenService
{
    public static readonly string RedirectUri = @"http://localhost:8500/api/auth/google";
    static readonly string OAuthServerEndpoint = @"https://accounts.google.com/o/oauth2/v2/auth";
    static readonly string TokenServerEndpoint = @"https://oauth2.googleapis.com/token";

    private static readonly HttpClient _httpClient = new HttpClient();

    /// <summary>
    /// The state sent by the last GetRequestURL; a callback must bring it back before its code is
    /// exchanged.
    /// </summary>
    private static string _state = "";

    private static string GetClientID() => App.GetService<QuanoDex.DormetroStone>().ToString("RallySocialNipponLoginGoogleOAuthClientId").FromBase64();

    private static string GetClientSecret() => App.GetService<QuanoDex.DormetroStone>().ToString("RallySocialNipponLoginGoogleOAuthClientSecret").FromBase64();

    public static string GetRequestURL()
    {
        // 16 random bytes become a 32-character hex string, which needs no escaping; each call
        // overwrites the previous state.
        _state = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        var parameters = new Dictionary<string, string>
        {
            {"client_id", GetClientID()},
            {"redirect_uri", RedirectUri},
            {"response_type", "code"},
            {"scope", "email profile"},
            {"state", _state}
        };
        // Each value is percent-escaped, so the space in the scope is sent as %20.
        var query = string.Join("&", parameters.Select(kv => kv.Key + "=" + Uri.EscapeDataString(kv.Value)));
        return OAuthServerEndpoint + "?" + query;
    }

    /// <summary>
    /// True only for the state of the last request URL, so a code this app did not ask for is
    /// refused.
    /// </summary>
    public static bool IsRequestedState(string state) => !string.IsNullOrEmpty(state) && state == _state;

    public static async Task<string> GetIdToken(string code)
    {
        using var content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            {"client_id", GetClientID()},
            {"client_secret", GetClientSecret()},
            {"redirect_uri", RedirectUri},
            {"grant_type", "authorization_code"},
            {"code", code}
        });
        using var response = await _httpClient.PostAsync(TokenServerEndpoint, content);
        // A non-success status gives an empty string instead of an exception, so callers must test
        // for empty; exceptions from PostAsync itself still propagate.
        if (!response.IsSuccessStatusCode)
        {
            return "";
        }
        var responseString = JsonNode.Parse(await response.Content.ReadAsStringAsync());
        if (responseString is null) return "";
        // A reply with no id_token also gives an empty string.
        return responseString["id_token"]?.ToString() ?? "";
    }
}
