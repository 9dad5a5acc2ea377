// Licence portal stand-in (part 007, com.dormetro.windows.license): not the real portal.
// Routes are <base>/api/v1/<prefix>/<name>, requests form-encoded (GET: query string), replies
// the portal's envelope {msg, err, errno, data}. Sign-in is a plain stand-in: any login that
// names an account is accepted and gets a token (no real authentication). No account here holds
// a licence: the licence query answers so (hasProduct and hasTrialLicense false), and every other
// route (trial, key, usage and entitlement) refuses, as a licence-server stand-in always does;
// a request without a token this server issued gets errno 45 (sign-in expired).
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StandInServer;

public static class LicensePortalRoutes
{
    private const int TokenExpired = 45;
    private const int Refused = 403;

    private static readonly string[] SignInRoutes =
        { "login", "social/apple/webkit/loginByResultToken", "social/google/app/signin" };

    // token -> account named at sign-in
    private static readonly ConcurrentDictionary<string, string> Tokens = new();

    public static void Map(WebApplication app)
    {
        foreach (var prefix in new[] { "user", "auth" })
            app.Map($"/api/v1/{prefix}/{{**name}}", Handle);
    }

    private static async Task<IResult> Handle(HttpContext context, string name)
    {
        var fields = context.Request.HasFormContentType
            ? (IEnumerable<KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues>>)await context.Request.ReadFormAsync()
            : context.Request.Query;
        var form = fields.ToDictionary(f => f.Key, f => f.Value.ToString());

        if (SignInRoutes.Contains(name))
        {
            var account = new[] { "username", "email", "token" }
                .Select(k => form.GetValueOrDefault(k)).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            if (account == null || string.IsNullOrEmpty(form.GetValueOrDefault("productCode")))
                return Reply("account and productCode are required", true, 400);
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = account;
            return Reply("ok", false, 0, new { token });
        }

        var bearer = context.Request.Headers.Authorization.ToString();
        var current = bearer.StartsWith("Bearer ") ? bearer.Substring(7) : null;
        if (current == null || !Tokens.TryGetValue(current, out var user))
            return Reply("sign-in expired", true, TokenExpired);

        switch (name)
        {
            case "logout":
                Tokens.TryRemove(current, out _);
                return Reply("ok", false, 0);
            case "refreshToken":
                Tokens.TryRemove(current, out _);
                var renewed = Guid.NewGuid().ToString("N");
                Tokens[renewed] = user;
                return Reply("ok", false, 0, new { token = renewed });
            case "getProfileInfo":
                return Reply("ok", false, 0, new { dormetroID = user, email = user });
            case "getProductLicenseInfo":
                return Reply("ok", false, 0, new { hasProduct = false, hasTrialLicense = false });
            default:
                return Reply("refused: the licence-server stand-in grants no licence", true, Refused);
        }
    }

    private static IResult Reply(string msg, bool err, int errno, object data = null) =>
        Results.Json(new { msg, err, errno, data });
}
