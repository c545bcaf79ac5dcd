/*
 * Calls the dock controller's HTTP API against one running program shared by every test in
 * ApiTests. xUnit creates ApiFixture once for the class. It starts the program, docks the file
 * cameras FILE1, FILE2 and FILE3, and waits until all three are known and FILE1 is Ready. It then
 * undocks FILE2 and FILE3, leaving one docked and two undocked devices. Because the program, its
 * database and its media folder are shared, state changed by one test (forgotten devices, pending
 * packages, uploaded and acknowledged media) is still there for the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace WebService.Tests
{
    /// <summary>
    /// One running program with file-system cameras: FILE1 docked (no recordings, so ready at
    /// once), FILE2 and FILE3 registered and undocked.
    /// </summary>
    public sealed class ApiFixture : IAsyncLifetime
    {
        /// <summary>
        /// Folders and ports are fixed when the process object is created, so Client already
        /// targets the right address before the program starts.
        /// </summary>
        public DockControllerProcess Service { get; } = new DockControllerProcess();

        public HttpClient Client => Service.Client;

        /// <summary>
        /// Returns null for any status other than success, such as the 400 given for an unknown or
        /// forgotten device, so polling conditions can test for null.
        /// </summary>
        public async Task<JsonNode> GetEncoderAsync(string deviceId)
        {
            var response = await Client.GetAsync("api/dock_controller/v1/encoders/" + deviceId);
            return response.IsSuccessStatusCode ? JsonNode.Parse(await response.Content.ReadAsStringAsync()) : null;
        }

        public async Task InitializeAsync()
        {
            // Service.Output is the failure message, so a program that never answers shows its
            // console output.
            Assert.True(await Service.StartAsync(), Service.Output);
            // A device becomes known to the API only by docking, so FILE2 and FILE3 are docked
            // once here and undocked further down.
            foreach (var serial in new[] { "FILE1", "FILE2", "FILE3" })
                TestCameras.DockFileCamera(Service, serial);
            // FILE1 has no recordings, so it can reach Ready without an offload. FILE2 and FILE3
            // only need to exist before they are undocked.
            Assert.True(await DockControllerProcess.WaitUntilAsync(async () => (string)(await GetEncoderAsync("FILE1"))?["status"] == "Ready"
                && (await GetEncoderAsync("FILE2")) != null && (await GetEncoderAsync("FILE3")) != null), Service.Output);
            TestCameras.UndockFileCamera(Service, "FILE2");
            TestCameras.UndockFileCamera(Service, "FILE3");
            // The bool? cast gives null while the encoder cannot be read, so the comparison is
            // false and polling continues.
            Assert.True(await DockControllerProcess.WaitUntilAsync(async () => (bool?)(await GetEncoderAsync("FILE2"))?["is_docked"] == false
                && (bool?)(await GetEncoderAsync("FILE3"))?["is_docked"] == false), Service.Output);
        }

        /// <summary>
        /// Disposing the process kills the program and deletes its folder.
        /// </summary>
        public Task DisposeAsync()
        {
            Service.Dispose();
            return Task.CompletedTask;
        }
    }

    public class ApiTests : IClassFixture<ApiFixture>
    {
        /// <summary>
        /// A configuration used by several tests; its top-level key starts with ^. The first
        /// rejection case shows that the same key without the ^ is refused.
        /// </summary>
        private const string Config = "{\"^deviceConfiguration\":{\"silent_mode\":true}}";
        private readonly ApiFixture _fixture;
        private readonly HttpClient _client;

        public ApiTests(ApiFixture fixture)
        {
            _fixture = fixture;
            _client = fixture.Client;
        }

        private static StringContent Json(string json) => new StringContent(json, System.Text.Encoding.UTF8, "application/json");

        [Fact]
        public async Task EncodersListsDockedAndUndockedDevices()
        {
            var encoders = JsonNode.Parse(await _client.GetStringAsync("api/dock_controller/v1/encoders"))["encoders"].AsArray();

            var file1 = encoders.Single(x => (string)x["device_id"] == "FILE1");
            Assert.Equal("Encoder FILE1", (string)file1["encoder_name"]);
            Assert.True((bool)file1["is_docked"]);
            // Expects 87 as the battery level reported for FILE1.
            Assert.Equal(87, (int)file1["battery"]);
            Assert.Equal("Undocked", (string)encoders.Single(x => (string)x["device_id"] == "FILE2")["status"]);
            // An unknown device is reported as 400, not 404.
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.GetAsync("api/dock_controller/v1/encoders/UNKNOWN")).StatusCode);
        }

        [Fact]
        public async Task WearerReachesTheDockedCamera()
        {
            // The wearer reaches the camera asynchronously, so the test polls until the encoder
            // shows the new name.
            var response = await _client.PostAsync("api/dock_controller/v1/wearer", Json("{\"device_id\":\"FILE1\",\"encoder_name\":\"Encoder FILE1\",\"wearer_name\":\"Jane Doe\"}"));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.True(await DockControllerProcess.WaitUntilAsync(async () => (string)(await _fixture.GetEncoderAsync("FILE1"))["wearer_name"] == "Jane Doe"));

            var unknown = await _client.PostAsync("api/dock_controller/v1/wearer", Json("{\"device_id\":\"UNKNOWN\",\"wearer_name\":\"X\"}"));
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            // The error body's description has to name the unknown device.
            Assert.Contains("UNKNOWN", (string)JsonNode.Parse(await unknown.Content.ReadAsStringAsync())["description"]);
        }

        [Fact]
        public async Task EncoderConfigStaysPendingUntilTheCameraDocks()
        {
            // Sends the config to one docked device and one undocked device at once.
            var body = $"{{\"devices\":[\"FILE1\",\"FILE2\"],\"password\":\"pw\",\"config\":{Config}}}";
            Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("api/dock_controller/v1/encoder_config", Json(body))).StatusCode);

            // FILE2 is undocked, so its config stays pending with the password. encoder_config
            // answers 204 because nothing has been applied to it yet.
            var pending = JsonNode.Parse(await _client.GetStringAsync("api/dock_controller/v1/pending_encoder_config?device_id=FILE2"));
            Assert.Equal("pw", (string)pending["password"]);
            Assert.True((bool)pending["config"]["^deviceConfiguration"]["silent_mode"]);
            Assert.Equal(HttpStatusCode.NoContent, (await _client.GetAsync("api/dock_controller/v1/encoder_config?device_id=FILE2")).StatusCode);

            // The docked camera gets it: it becomes its config and is no longer pending
            Assert.True(await DockControllerProcess.WaitUntilAsync(async () => (await _client.GetAsync("api/dock_controller/v1/encoder_config?device_id=FILE1")).StatusCode == HttpStatusCode.OK));
            // Once applied to FILE1, the config is no longer pending and is served from
            // encoder_config, password included.
            Assert.Equal(HttpStatusCode.NoContent, (await _client.GetAsync("api/dock_controller/v1/pending_encoder_config?device_id=FILE1")).StatusCode);
            Assert.Equal("pw", (string)JsonNode.Parse(await _client.GetStringAsync("api/dock_controller/v1/encoder_config?device_id=FILE1"))["password"]);
        }

        /// <summary>
        /// Rejected bodies: a top-level key without ^, a config that is an array, an unknown
        /// device, and no config at all.
        /// </summary>
        [Theory]
        [InlineData("{\"devices\":[\"FILE2\"],\"config\":{\"deviceConfiguration\":{}}}")]
        [InlineData("{\"devices\":[\"FILE2\"],\"config\":[1]}")]
        [InlineData("{\"devices\":[\"UNKNOWN\"],\"config\":" + Config + "}")]
        [InlineData("{\"devices\":[\"FILE2\"]}")]
        public async Task EncoderConfigRejectsWhatTheCameraWouldNotTake(string body)
        {
            var response = await _client.PostAsync("api/dock_controller/v1/encoder_config", Json(body));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Fact]
        public async Task SystemConfigMergesOrReplacesTheSettingsFile()
        {
            // system_config writes appsettings.json in the program's media location.
            var path = Path.Combine(_fixture.Service.Media, "appsettings.json");
            Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("api/dock_controller/v1/system_config", Json("{\"config\":{\"Custom\":{\"One\":1}}}"))).StatusCode);
            // With merge true, the second post keeps Custom.One from the first post and adds
            // Custom.Two.
            Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("api/dock_controller/v1/system_config", Json("{\"config\":{\"Custom\":{\"Two\":2}},\"merge\":true}"))).StatusCode);
            var merged = JsonNode.Parse(File.ReadAllText(path));
            Assert.Equal(1, (int)merged["Custom"]["One"]);
            Assert.Equal(2, (int)merged["Custom"]["Two"]);

            // With merge false, the file is replaced, so Custom disappears and only Other is left.
            Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("api/dock_controller/v1/system_config", Json("{\"config\":{\"Other\":3},\"merge\":false}"))).StatusCode);
            var replaced = JsonNode.Parse(File.ReadAllText(path));
            Assert.Null(replaced["Custom"]);
            Assert.Equal(3, (int)replaced["Other"]);

            // Keys that differ only in case are refused.
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsync("api/dock_controller/v1/system_config", Json("{\"config\":{\"A\":1,\"a\":2}}"))).StatusCode);
            // Removed so that no test started later inherits these settings.
            File.Delete(path);
        }

        /// <summary>
        /// Only the expected package name with a plain version is accepted. Here 2.1.0 passes,
        /// while a lower version (0.9.0) and a version with a pre-release suffix (2.1.0-beta) are
        /// refused.
        /// </summary>
        [Theory]
        [InlineData("com.beltevia.androidencoder", "2.1.0", HttpStatusCode.OK)]
        [InlineData("com.example.other", "2.1.0", HttpStatusCode.BadRequest)]
        [InlineData("com.beltevia.androidencoder", "0.9.0", HttpStatusCode.BadRequest)]
        [InlineData("com.beltevia.androidencoder", "2.1.0-beta", HttpStatusCode.BadRequest)]
        public async Task InstallPackageChecksTheApk(string package, string version, HttpStatusCode expected)
        {
            using var content = new MultipartFormDataContent();
            // The form field must be named apkFile.
            content.Add(new ByteArrayContent(TestCameras.CreateApk(package, 21, version)), "apkFile", "encoder.apk");

            // FILE2 is undocked, so the package can only be stored as pending for it.
            var response = await _client.PostAsync("api/dock_controller/v1/install_package?deviceId=FILE2", content);
            Assert.Equal(expected, response.StatusCode);
        }

        [Fact]
        public async Task InstallPackageTakesTheSamePendingApkAgain()
        {
            // Posting the same APK twice must succeed both times.
            for (var i = 0; i < 2; i++)
            {
                using var content = new MultipartFormDataContent();
                content.Add(new ByteArrayContent(TestCameras.CreateApk("com.beltevia.androidencoder", 21, "2.2.0")), "apkFile", "encoder.apk");
                Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("api/dock_controller/v1/install_package?deviceId=FILE2", content)).StatusCode);
            }
            // Reads the program's SQLite database in its media folder directly.
            // Devices.PendingPackageId must point at the Packages row with version 2.2.0.
            using var db = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(_fixture.Service.Media, "_database.db"));
            db.Open();
            using var pending = db.CreateCommand();
            pending.CommandText = "SELECT p.Version FROM Devices d JOIN Packages p ON p.Id = d.PendingPackageId WHERE d.DeviceId = $id";
            pending.Parameters.AddWithValue("$id", "FILE2");
            Assert.Equal("2.2.0", pending.ExecuteScalar());
        }

        [Fact]
        public async Task OnlyUndockedDevicesCanBeForgotten()
        {
            // FILE1 is docked and cannot be removed. FILE3 is undocked and can be; afterwards it
            // reads as unknown, so GetEncoderAsync returns null.
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.DeleteAsync("api/dock_controller/v1/encoders/FILE1")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await _client.DeleteAsync("api/dock_controller/v1/encoders/FILE3")).StatusCode);
            Assert.Null(await _fixture.GetEncoderAsync("FILE3"));
        }

        [Fact]
        public async Task ListDevicesNeedsAnNvrId()
        {
            // list_devices requires nvrId: with one it lists FILE1 with its name and model,
            // without one it answers 400.
            var devices = JsonNode.Parse(await _client.GetStringAsync("api/venvr/v1/list_devices?nvrId=nvr1"))["devices"].AsArray();
            var file1 = devices.Single(x => (string)x["ID"] == "FILE1");
            Assert.Equal("Encoder FILE1", (string)file1["name"]);
            Assert.Equal("BW600", (string)file1["model"]);
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.GetAsync("api/venvr/v1/list_devices")).StatusCode);
        }

        /// <summary>
        /// Uploads content as the mediaFile form field for FILE1 with wearer, start and end times,
        /// and time zone. %2B is an URL-encoded +, so the time zone arrives as +0200. Returns the
        /// seq number the program assigns.
        /// </summary>
        private async Task<uint> UploadAsync(string fileName, string content)
        {
            using var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes(content)), "mediaFile", fileName);
            var response = await _client.PostAsync("api/venvr/v1/upload_media?deviceId=FILE1&wearerName=Jane&startTimeUtc=2024-05-01T10:00:00Z&endTimeUtc=2024-05-01T10:01:00Z&timeZone=%2B0200", form);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (uint)JsonNode.Parse(await response.Content.ReadAsStringAsync())["seq"];
        }

        /// <summary>
        /// Posts an empty JSON body and returns the notifications array of media that this NVR has
        /// not yet acknowledged.
        /// </summary>
        private async Task<JsonArray> ListMediaAsync(string nvrId) =>
            JsonNode.Parse(await (await _client.PostAsync("api/venvr/v1/list_media?nvrId=" + nvrId, Json("{}"))).Content.ReadAsStringAsync())["notifications"].AsArray();

        [Fact]
        public async Task UploadedMediaIsListedServedAndAcknowledgedPerNvr()
        {
            var seq = await UploadAsync("clip.mp4", "0123456789");

            var item = (await ListMediaAsync("nvrA")).Single(x => (uint)x["seq"] == seq);
            Assert.Equal("FILE1", (string)item["deviceID"]);
            // The expected starttime is the upload's startTimeUtc in Unix seconds. media_size is
            // the 10 bytes of "0123456789".
            Assert.Equal(1714557600, (double)item["starttime"]);
            Assert.Equal(10, (long)item["media_size"]);

            // The metadata and media fields hold URLs that the client fetches relative to its base
            // address.
            var metadata = JsonNode.Parse(await _client.GetStringAsync((string)item["metadata"]));
            Assert.Equal("Jane", (string)metadata["wearerID"]);
            Assert.Equal("+0200", (string)metadata["timezone"]);
            Assert.False(string.IsNullOrEmpty((string)metadata["signature"]));

            var request = new HttpRequestMessage(HttpMethod.Get, (string)item["media"]);
            // Range 2–5 is inclusive, so from "0123456789" it selects the four bytes "2345" and is
            // answered with 206 Partial Content.
            request.Headers.Range = new RangeHeaderValue(2, 5);
            var media = await _client.SendAsync(request);
            Assert.Equal(HttpStatusCode.PartialContent, media.StatusCode);
            Assert.Equal("2345", await media.Content.ReadAsStringAsync());

            // Acknowledgement is per NVR: the item leaves nvrA's list but stays in nvrB's.
            var ack = await _client.PostAsync("api/venvr/v1/acknowledge_transfer?nvrId=nvrA", Json($"{{\"acknowledgements\":[{seq}]}}"));
            Assert.Equal(HttpStatusCode.OK, ack.StatusCode);
            Assert.DoesNotContain(await ListMediaAsync("nvrA"), x => (uint)x["seq"] == seq);
            Assert.Contains(await ListMediaAsync("nvrB"), x => (uint)x["seq"] == seq);
        }

        [Fact]
        public async Task TheSameRecordingIsStoredOnce()
        {
            await UploadAsync("same.mp4", "same content");
            using var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes("same content")), "mediaFile", "same.mp4");
            // The second upload has the same name, content and times but no wearer or time zone.
            // It is still expected to be flagged as a duplicate of the first.
            var response = await _client.PostAsync("api/venvr/v1/upload_media?deviceId=FILE1&startTimeUtc=2024-05-01T10:00:00Z&endTimeUtc=2024-05-01T10:01:00Z", form);
            Assert.True((bool)JsonNode.Parse(await response.Content.ReadAsStringAsync())["is_duplicated"]);
        }

        [Fact]
        public async Task AddMediaMovesALocalFileIntoTheStore()
        {
            // The source file is placed under the program's root folder, outside its media
            // location.
            var source = Path.Combine(_fixture.Service.Root, "local.mp4");
            File.WriteAllText(source, "local media");
            // JsonSerializer.Serialize turns the path into a JSON string literal, escaping any
            // backslashes.
            var body = $"{{\"source\":{JsonSerializer.Serialize(source)},\"device_id\":\"FILE1\",\"wearer_name\":\"Jane\",\"start_time_utc\":\"2024-05-02T10:00:00Z\",\"end_time_utc\":\"2024-05-02T10:05:00Z\"}}";

            var response = await _client.PostAsync("api/venvr/v1/add_media", Json(body));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var result = JsonNode.Parse(await response.Content.ReadAsStringAsync());
            // The source is gone and the destination holds its content, so the file was moved
            // rather than copied.
            Assert.False(File.Exists(source));
            Assert.Equal("local media", File.ReadAllText((string)result["destination"]));
        }
    }
}
