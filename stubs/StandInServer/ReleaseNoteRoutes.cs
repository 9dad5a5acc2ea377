// Release-notes site stand-in (part 003, ReleaseNoteService): not the real site. Plain stand-in:
// GET /release-version/win answers {status, data} with the release version it is given
// (setting ReleaseNotes:Version, default 1.0.0), and /{lang}/release-note/win is a plain page.
// GET /update/win.json is the update file the update check (WinAppTools AutoUpdater) reads,
// {Version, Url} with that version, naming /update/<version>/Setup.exe: a few bytes, no installer.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace StandInServer;

public static class ReleaseNoteRoutes
{
    public static void Map(WebApplication app)
    {
        var version = app.Configuration["ReleaseNotes:Version"] ?? "1.0.0";
        app.MapGet("/release-version/win", () => Results.Json(new { status = true, data = version }));
        app.MapGet("/{lang}/release-note/win", (string lang) =>
            Results.Content($"<html><body><h1>Release notes {version}</h1><p>Stand-in page ({lang}).</p></body></html>", "text/html"));
        app.MapGet("/update/win.json", (HttpRequest request) =>
            Results.Json(new { Version = version, Url = $"{request.Scheme}://{request.Host}/update/{version}/Setup.exe" }));
        app.MapGet("/update/{name}/Setup.exe", (string name) =>
            Results.Bytes(System.Text.Encoding.UTF8.GetBytes($"Stand-in installer {name}"), "application/octet-stream"));
    }
}
