using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;

// Reaches the site that build.sh starts on 127.0.0.1:8080.
static class Site
{
    public static readonly Uri Root = new Uri("http://127.0.0.1:8080/");
    static readonly HttpClient Http = new HttpClient();

    public static string Get(string path) => Http.GetStringAsync(new Uri(Root, path)).Result;

    public static int Status(Uri url) => (int)Http.GetAsync(url).Result.StatusCode;

    // The page's markup with all white space taken out, so generated script lines read as one.
    public static string Flat(string path) => Regex.Replace(Get(path), @"\s", "");

    // The page's DOM after its scripts have run in headless Chromium.
    public static string Dom(string path)
    {
        var profile = Directory.CreateTempSubdirectory().FullName;
        var info = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --no-first-run"
            + " --disable-background-networking --disable-component-update --disable-sync --user-data-dir=" + profile
            + " --virtual-time-budget=3000 --dump-dom \"" + new Uri(Root, path) + "\"")
        { RedirectStandardOutput = true, RedirectStandardError = true };
        using var chromium = Process.Start(info);
        chromium.BeginErrorReadLine();
        var dom = chromium.StandardOutput.ReadToEnd();
        chromium.WaitForExit();
        Directory.Delete(profile, true);
        return dom;
    }

    public static bool Draws(string path) =>
        Regex.IsMatch(Dom(path), "id=\"divContainer\"[^>]*><canvas");
}
