/*
 * Starts a dock controller process for the web tests, then the web itself as a child dotnet
 * process configured only through environment variables, and stops both on Dispose. Start waits
 * for the web's listening line in the captured output and then for a first API call, so no test
 * runs against a web that is not ready. Client, LoggedIn and DockEncoder then give the tests HTTP
 * access to the web and to the dock controller.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using BodyWornCamera.DAL;
using WebService.Tests;
using Xunit;

namespace BodyWornCamera.Web.Tests
{
    /// <summary>
    /// The camera web started as a user starts it (dotnet BodyWornCamera.Web.dll) on 127.0.0.1, with a new
    /// database created from the BWC_* settings, pointed at the dock controller given by <see cref="OffloadServer"/>.
    /// </summary>
    public sealed class WebProgram : IDisposable
    {
        /// <summary>
        /// Both passwords are fresh for each fixture, so only this fixture and the processes it
        /// starts know them.
        /// </summary>
        public readonly string AdminPassword = Guid.NewGuid().ToString("N");
        public readonly string ApiPassword = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Field initialisers run before the constructor body, so the ports are chosen before Start
        /// uses them.
        /// </summary>
        public readonly string Url = "https://127.0.0.1:" + DockControllerProcess.FreePort() + "/";
        public readonly StringBuilder Output = new StringBuilder();
        public readonly DockControllerProcess Dock = new DockControllerProcess();
        public readonly int DockHttpsPort = DockControllerProcess.FreePort();
        private Process process;

        public WebProgram()
        {
            // A throwing constructor hands back no object to dispose, so whatever was already
            // started is stopped here before rethrowing.
            try
            {
                Start();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private void Start()
        {
            // Removing the file makes the web create a new database, which the first request waits
            // for.
            File.Delete(Entities.DatabasePath);
            Assert.True(Dock.StartAsync("--WebServiceOptions:HttpAuthMode=Digest", "--HttpServer:Endpoints:Https:Port=" + DockHttpsPort).Result, Dock.Output);
            var start = new ProcessStartInfo("dotnet", "BodyWornCamera.Web.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["BWCKioskURL"] = Url;
            start.Environment["BWC_AdminPassword"] = AdminPassword;
            start.Environment["BWC_VideoEdgeUsername"] = "nvr";
            start.Environment["BWC_VideoEdgePassword"] = ApiPassword;
            start.Environment["BWC_ZenbeVoServer"] = "localhost:9000";
            start.Environment["BWC_ChargingBattery"] = "50";
            start.Environment["BWC_OffloadServer"] = "127.0.0.1:" + DockHttpsPort;
            start.Environment["BWC_OffloadServerPassword"] = DockControllerProcess.Password;
            process = Process.Start(start);
            // The handlers run on other threads, hence the lock around the shared builder.
            process.OutputDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Polls up to 300 × 100 ms = 30 s, failing early with the captured output if the
            // process exits.
            for (var i = 0; i < 300 && !Output.ToString().Contains("Now listening on: " + Url.TrimEnd('/')); i++)
            {
                Assert.False(process.HasExited, Output.ToString());
                Thread.Sleep(100);
            }
            Assert.Contains("Now listening on: " + Url.TrimEnd('/'), Output.ToString());
            // the first request that reads the database waits for it to be made
            Assert.Equal(HttpStatusCode.OK, Client("nvr", ApiPassword).GetAsync("api/venvr/v1/list_info").Result.StatusCode);
        }

        /// <summary>A client of the web: with a cookie jar, no redirects followed, its own certificate accepted.</summary>
        public HttpClient Client(string basicUser = null, string basicPassword = null)
        {
            // Relative paths such as api/kiosk/v1/wearers resolve under BaseAddress, and the
            // trailing slash of Url keeps them below the root.
            var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer(), ServerCertificateCustomValidationCallback = (m, c, ch, e) => true }) { BaseAddress = new Uri(Url) };
            if (basicUser != null)
            {
                // The Basic value is the base64 of user:password in ASCII bytes.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(basicUser + ":" + basicPassword)));
            }
            return client;
        }

        /// <summary>The dock controller's view of a camera (its HTTP endpoint, with Digest credentials).</summary>
        public System.Text.Json.Nodes.JsonNode DockEncoder(string deviceId)
        {
            // NetworkCredential lets the handler answer the Digest challenge, the mode the dock
            // controller was started with.
            using var client = new HttpClient(new HttpClientHandler { Credentials = new NetworkCredential("admin", DockControllerProcess.Password) });
            var encoders = System.Text.Json.Nodes.JsonNode.Parse(client.GetStringAsync($"http://127.0.0.1:{Dock.HttpPort}/api/dock_controller/v1/encoders").Result);
            // Returns null when no encoder has that device_id.
            return encoders["encoders"].AsArray().FirstOrDefault(x => (string)x["device_id"] == deviceId);
        }

        /// <summary>A client logged in through the login page.</summary>
        public HttpClient LoggedIn(string username, string password)
        {
            var client = Client();
            var response = client.PostAsync("Login/Login", new FormUrlEncodedContent(new Dictionary<string, string> { ["Username"] = username, ["Password"] = password })).Result;
            // Redirects are not followed, so the 200 comes from the login post itself; the cookie
            // jar keeps the session for later calls.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return client;
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree; process is null if Start failed before
            // launching it.
            process?.Kill(true);
            process?.WaitForExit();
            Dock.Dispose();
        }
    }

    /// <summary>
    /// Every class marked with the web collection shares the one WebProgram that xUnit creates for
    /// the collection and disposes after its last test.
    /// </summary>
    [CollectionDefinition("web")]
    public class WebCollection : ICollectionFixture<WebProgram>
    {
    }
}
