/*
 * Starts a fresh DockControllerProcess for each test case, configures it through command-line
 * switches and checks the HTTP status its API returns. One theory checks when settings handed over
 * with --appSettings take effect. The other checks how each HttpAuthMode treats a missing, correct
 * or wrong password.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using SharedUtils.Helpers;
using Xunit;

namespace WebService.Tests
{
    /// <summary>
    /// Start-up switches and the authentication modes, each on a program started for it.
    /// </summary>
    public class StartupTests
    {
        /// <summary>
        /// The command line asks for Digest while the handed-over settings ask for None, so a
        /// request without credentials gets 200 only when those settings were applied. With a
        /// timestamp ten minutes old they are not applied, Digest stays in force and the request
        /// gets 401.
        /// </summary>
        [Theory]
        [InlineData(true, 0, HttpStatusCode.OK)]
        [InlineData(false, 0, HttpStatusCode.OK)]
        [InlineData(true, 10, HttpStatusCode.Unauthorized)]
        public async Task AppSettingsFromTheCommandLineApplyUnlessStale(bool plainText, int minutesOld, HttpStatusCode expected)
        {
            using var service = new DockControllerProcess();
            var settings = "WebServiceOptions:HttpAuthMode=None;SystemInformation:Serial=ABC123";
            // The timestamp is the current UTC time minus minutesOld, written as a Windows file
            // time. --plainText is appended only when the settings string is sent unencrypted.
            var args = new System.Collections.Generic.List<string>
            {
                "--WebServiceOptions:HttpAuthMode=Digest",
                "--appSettings", plainText ? settings : EncryptionUtils.EncryptText(settings, EncryptionUtils.DefaultSettingsKey),
                "--timestamp", DateTime.UtcNow.AddMinutes(-minutesOld).ToFileTimeUtc().ToString()
            };
            if (plainText)
                args.Add("--plainText");

            Assert.True(await service.StartAsync(args.ToArray()), service.Output);

            var response = await service.Client.GetAsync("api/dock_controller/v1/encoders");
            Assert.Equal(expected, response.StatusCode);
            // Settings that were applied are expected to leave appsettings.json in the media
            // folder, and stale ones leave none.
            Assert.Equal(expected == HttpStatusCode.OK, File.Exists(Path.Combine(service.Media, "appsettings.json")));
        }

        [Theory]
        [InlineData("None", null, HttpStatusCode.OK)]
        [InlineData("Basic", null, HttpStatusCode.Unauthorized)]
        [InlineData("Basic", DockControllerProcess.Password, HttpStatusCode.OK)]
        [InlineData("Basic", "wrong", HttpStatusCode.Unauthorized)]
        [InlineData("Digest", null, HttpStatusCode.Unauthorized)]
        [InlineData("Digest", DockControllerProcess.Password, HttpStatusCode.OK)]
        [InlineData("Digest", "wrong", HttpStatusCode.Unauthorized)]
        public async Task AuthenticationModeGuardsTheApi(string mode, string password, HttpStatusCode expected)
        {
            using var service = new DockControllerProcess();
            Assert.True(await service.StartAsync($"--WebServiceOptions:HttpAuthMode={mode}"), service.Output);

            var uri = new Uri($"http://127.0.0.1:{service.HttpPort}/api/venvr/v1/list_devices?nvrId=nvr1");
            var handler = new HttpClientHandler();
            if (mode == "Digest" && password != null)
                handler.Credentials = new CredentialCache { { uri, "Digest", new NetworkCredential("admin", password) } };
            using var client = new HttpClient(handler);
            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            // Basic credentials are sent up front as base64 of admin:password. Digest credentials
            // are instead given to the handler, which answers the server's 401 challenge.
            if (mode == "Basic" && password != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:" + password)));

            var response = await client.SendAsync(request);
            Assert.Equal(expected, response.StatusCode);
        }
    }
}
