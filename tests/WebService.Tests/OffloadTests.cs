/*
 * Each test starts its own program through DockControllerProcess, disposed by using, so media,
 * devices and settings never carry over between tests. A test docks cameras through TestCameras
 * and polls the HTTP API until the encoder is Ready. It then checks what ended up in the media
 * store, the quarantine folder, the camera's own folder, or an outside HTTP listener.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace WebService.Tests
{
    /// <summary>
    /// Docked cameras offloaded end to end, the changes pushed to them, and the workers, each on a
    /// program started for it.
    /// </summary>
    public class OffloadTests
    {
        /// <summary>
        /// UTC start of the first recording; other recordings are placed whole hours after it.
        /// </summary>
        private static readonly DateTime First = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);

        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        /// <summary>
        /// Returns null for any status other than success, so polling can run before the device
        /// exists.
        /// </summary>
        private static async Task<JsonNode> GetEncoderAsync(DockControllerProcess service, string deviceId)
        {
            var response = await service.Client.GetAsync("api/dock_controller/v1/encoders/" + deviceId);
            return response.IsSuccessStatusCode ? JsonNode.Parse(await response.Content.ReadAsStringAsync()) : null;
        }

        /// <summary>
        /// False while the device is unknown (null) or not yet Ready.
        /// </summary>
        private static Task<bool> WaitUntilReadyAsync(DockControllerProcess service, string deviceId) =>
            DockControllerProcess.WaitUntilAsync(async () => (string)(await GetEncoderAsync(service, deviceId))?["status"] == "Ready");

        /// <summary>
        /// Always lists for nvr1, the only NVR these tests use.
        /// </summary>
        private static async Task<JsonArray> ListMediaAsync(DockControllerProcess service) =>
            JsonNode.Parse(await (await service.Client.PostAsync("api/venvr/v1/list_media?nvrId=nvr1", Json("{}"))).Content.ReadAsStringAsync())["notifications"].AsArray();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task DockedCameraIsOffloadedIntoTheMediaStore(bool overAdb)
        {
            using var service = new DockControllerProcess();
            Assert.True(await service.StartAsync(), service.Output);
            // a camera file that is gone before it is read does not stop the service
            File.WriteAllText(Path.Combine(service.Watch, "GONE.json"), "{}");
            File.Delete(Path.Combine(service.Watch, "GONE.json"));
            var good = TestCameras.RecordingName(First, 60);
            var broken = TestCameras.RecordingName(First.AddHours(1), 30);
            var other = TestCameras.RecordingName(First.AddHours(2), 45);
            // Each recording is a name carrying its start time and duration in seconds (60, 30,
            // 45) plus its content. The empty one is expected to be quarantined as corrupt.
            var recordings = new[] { (good, "first recording"), (broken, ""), (other, "third recording") };
            var camera = overAdb ? TestCameras.DockAdbCamera(service, "BW600A0001", recordings) : TestCameras.DockFileCamera(service, "FILECAM", recordings);
            // The camera helper returns the camera's folder, and its last path segment is the
            // serial the program uses.
            var serial = Path.GetFileName(camera);

            Assert.True(await WaitUntilReadyAsync(service, serial), service.Output);
            // Progress reaches 100 even though one of the three recordings was quarantined.
            Assert.Equal(100, (double)(await GetEncoderAsync(service, serial))["offload_progress"]);

            // Both good recordings are in the store, with the times their names carry
            var media = (await ListMediaAsync(service)).Where(x => (string)x["deviceID"] == serial).OrderBy(x => (double)x["starttime"]).ToList();
            Assert.Equal(2, media.Count);
            // The expected times are read from the name: the start, and the start plus the 60 s
            // duration, in Unix seconds.
            Assert.Equal(new DateTimeOffset(First).ToUnixTimeSeconds(), (double)media[0]["starttime"]);
            Assert.Equal(new DateTimeOffset(First).ToUnixTimeSeconds() + 60, (double)media[0]["endtime"]);
            Assert.Equal("first recording", await service.Client.GetStringAsync((string)media[0]["media"]));
            Assert.Equal("third recording", await service.Client.GetStringAsync((string)media[1]["media"]));

            // The broken one is kept in quarantine with its reason
            var quarantined = Directory.GetDirectories(Path.Combine(service.Quarantine, serial)).Single();
            Assert.True(File.Exists(Path.Combine(quarantined, broken)));
            Assert.Contains("FileCorrupt", File.ReadAllText(Path.Combine(quarantined, "reason.txt")));

            // Nothing is left on the camera
            Assert.Empty(Directory.Exists(camera) ? Directory.GetFiles(camera, "*.csx", SearchOption.AllDirectories) : Array.Empty<string>());
            if (overAdb)
                Assert.Equal("100", File.ReadAllText(Path.Combine(camera, TestCameras.AppFolder, "adb", "progress")).Trim());

            // This program holds only this camera's two good recordings, so acknowledging both for
            // nvr1 must empty the list.
            var ack = await service.Client.PostAsync("api/venvr/v1/acknowledge_transfer?nvrId=nvr1", Json($"{{\"acknowledgements\":[{media[0]["seq"]},{media[1]["seq"]}]}}"));
            Assert.Equal(HttpStatusCode.OK, ack.StatusCode);
            Assert.Empty(await ListMediaAsync(service));
        }

        [Fact]
        public async Task PendingWearerConfigAndApkReachTheAdbCamera()
        {
            using var service = new DockControllerProcess();
            Assert.True(await service.StartAsync(), service.Output);
            var camera = TestCameras.DockAdbCamera(service, "BW600A0002");
            Assert.True(await WaitUntilReadyAsync(service, "BW600A0002"), service.Output);

            await service.Client.PostAsync("api/dock_controller/v1/wearer", Json("{\"device_id\":\"BW600A0002\",\"wearer_name\":\"Jane Doe\"}"));
            await service.Client.PostAsync("api/dock_controller/v1/encoder_config", Json("{\"devices\":[\"BW600A0002\"],\"password\":\"pw\",\"config\":{\"^deviceConfiguration\":{\"silent_mode\":true}}}"));
            var wearerFile = Path.Combine(camera, TestCameras.AppFolder, "adb", "ev_wearer.json");
            var configFile = Path.Combine(camera, "sdcard", "ev_config.json");
            // The wearer and config are pushed to files in the camera's folder asynchronously, so
            // the test waits until both exist.
            Assert.True(await DockControllerProcess.WaitUntilAsync(() => Task.FromResult(File.Exists(wearerFile) && File.Exists(configFile))), service.Output);
            Assert.Contains("Jane Doe", File.ReadAllText(wearerFile));
            // The config was posted under "^deviceConfiguration", but the file on the camera must
            // carry the key without the ^.
            Assert.Contains("\"deviceConfiguration\":{\"silent_mode\":true}", File.ReadAllText(configFile));

            using var form = new MultipartFormDataContent();
            var apk = TestCameras.CreateApk("com.beltevia.androidencoder", 21, "2.1.0");
            form.Add(new ByteArrayContent(apk), "apkFile", "encoder.apk");
            Assert.Equal(HttpStatusCode.OK, (await service.Client.PostAsync("api/dock_controller/v1/install_package?deviceId=BW600A0002", form)).StatusCode);
            var installed = Path.Combine(camera, "data", "app", "com.beltevia.androidencoder", "base.apk");
            Assert.True(await DockControllerProcess.WaitUntilAsync(() => Task.FromResult(File.Exists(installed))), service.Output);
            // The installed file must be byte for byte the uploaded APK.
            Assert.Equal(apk, File.ReadAllBytes(installed));
        }

        [Fact]
        public async Task AccessoryWorkerSwitchesUsbCamerasToAccessoryMode()
        {
            using var service = new DockControllerProcess();
            // Written before the program starts, so the accessory worker finds the device when it
            // first reads the file. Each line holds two hex ids, a serial and a number.
            File.WriteAllText(service.UsbDevices, "0x0E8D 0x2008 BW600U0001 2\n");
            Assert.True(await service.StartAsync(), service.Output);

            // Waits until the program has rewritten the file so that it starts with 0x18D1 and
            // still names the serial. The file's contents are the failure message.
            Assert.True(await DockControllerProcess.WaitUntilAsync(() => Task.FromResult(File.ReadAllText(service.UsbDevices).Contains("BW600U0001")
                && File.ReadAllText(service.UsbDevices).StartsWith("0x18D1", StringComparison.OrdinalIgnoreCase))), File.ReadAllText(service.UsbDevices));
        }

        [Fact]
        public async Task KioskIsNotifiedWhenACameraDocks()
        {
            // The listener starts before the program, and GetContextAsync is called before
            // docking, so the first notification cannot be missed.
            var port = DockControllerProcess.FreePort();
            using var kiosk = new HttpListener();
            kiosk.Prefixes.Add($"http://127.0.0.1:{port}/api/kiosk/v1/");
            kiosk.Start();
            using var service = new DockControllerProcess();
            Assert.True(await service.StartAsync($"--WebServiceOptions:KioskAddress=http://127.0.0.1:{port}/api/kiosk/v1/"), service.Output);

            var received = kiosk.GetContextAsync();
            TestCameras.DockFileCamera(service, "KIOSKCAM");
            // Task.Delay caps the wait at 30 s; Assert.Same fails if the delay finished first.
            Assert.Same(received, await Task.WhenAny(received, Task.Delay(30000)));
            var context = await received;
            var body = JsonNode.Parse(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            // Closing the response lets the program's request complete.
            context.Response.Close();

            Assert.EndsWith("/api/kiosk/v1/dock_notification", context.Request.Url.AbsolutePath);
            var notification = body["notifications"][0];
            Assert.Equal("KIOSKCAM", (string)notification["device_id"]);
            Assert.True((bool)notification["is_docked"]);
        }

        [Fact]
        public async Task MaintenanceRemovesMediaEveryNvrAcknowledged()
        {
            using var service = new DockControllerProcess();
            // Maintenance runs every second, so the deletion shows up within the polling time.
            Assert.True(await service.StartAsync("--WebServiceOptions:MaintenanceInterval=00:00:01"), service.Output);
            TestCameras.DockFileCamera(service, "MAINTCAM", (TestCameras.RecordingName(First, 60), "acknowledged"), (TestCameras.RecordingName(First.AddHours(1), 60), "kept"));
            Assert.True(await WaitUntilReadyAsync(service, "MAINTCAM"), service.Output);

            var media = (await ListMediaAsync(service)).OrderBy(x => (double)x["starttime"]).ToList();
            // Only the first recording is acknowledged, by nvr1, the only NVR that has listed
            // media on this program.
            await service.Client.PostAsync("api/venvr/v1/acknowledge_transfer?nvrId=nvr1", Json($"{{\"acknowledgements\":[{media[0]["seq"]}]}}"));

            // Polls until the acknowledged recording's media URL answers 404.
            Assert.True(await DockControllerProcess.WaitUntilAsync(async () => (await service.Client.GetAsync((string)media[0]["media"])).StatusCode == HttpStatusCode.NotFound), service.Output);
            // Stored media files have " - " in their names, and only the unacknowledged one may
            // remain in the media folder.
            Assert.Single(Directory.GetFiles(service.Media, "* - *"));
            Assert.Equal("kept", await service.Client.GetStringAsync((string)media[1]["media"]));
        }
    }
}
