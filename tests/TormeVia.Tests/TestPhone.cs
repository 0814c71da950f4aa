/*
 * Starts the in-process API server once per test run, on a loopback port that the OS picks, and
 * builds phone hosts pointed at it. Tests drive a phone by text: Tap and Type find the numbered
 * screen line that holds the text and send its number. Tests run one at a time, since the popup
 * stack, connectivity flag and next purchase are process-wide statics shared by all phones.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TormeVia.Tests
{
    /// <summary>Starts the API stand-in once on a free loopback port, and phones that talk to it.</summary>
    public static class TestPhone
    {
        private static readonly Lazy<string> Api = new Lazy<string>(() =>
        {
            // Port 0 lets the OS choose a free port, and after StartAsync app.Urls reports the
            // address actually bound.
            var app = global::Api.ApiServer.Create("--urls", "http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            // A "/" is appended because the address comes back without one, matching the phone's
            // default API address.
            return app.Urls.First() + "/";
        });

        public static PhoneHost Start(string platform = "iOS") => new PhoneHost(Api.Value, platform);

        public static PhoneHost LoggedIn()
        {
            var phone = Start();
            phone.Type("Email", "ann@example.com");
            phone.Type("Password", "ann-pass");
            phone.Tap("button \"Login\"");
            return phone;
        }

        /// <summary>Taps the numbered line that holds the text.</summary>
        public static string Tap(this PhoneHost phone, string text) => phone.Command("tap " + Number(phone.Screen, text));

        public static string Type(this PhoneHost phone, string placeholder, string text) =>
            phone.Command($"type {Number(phone.Screen, $"entry \"{placeholder}\"")} {text}");

        private static int Number(string screen, string text)
        {
            // The multiline "^" anchors each screen line, so the first "[N] " line that holds the
            // text later on the same line wins, e.g. "[3] entry \"Email\"" gives 3.
            var line = Regex.Match(screen, @"^\[(\d+)\] [^\n]*" + Regex.Escape(text), RegexOptions.Multiline);
            // A failed match fails the test and prints the whole screen.
            Assert.True(line.Success, $"no numbered line with {text} on:\n{screen}");
            return int.Parse(line.Groups[1].Value);
        }
    }
}
