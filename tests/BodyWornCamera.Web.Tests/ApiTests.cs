/*
 * Drives the running web over HTTPS the way its two machine clients do, through a kiosk API and a
 * video-edge API, each behind Basic credentials. Each test seeds cameras, users and videos
 * straight through the data layer. It then checks that a wrong password gets 401, and that the
 * seeded rows and posted notifications come back in the JSON answers. Both tests use the one web
 * that the fixture starts, so rows written by one test stay in the database for the other.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using BodyWornCamera.DAL;
using Xunit;

namespace BodyWornCamera.Web.Tests
{
    /// <summary>
    /// Joins the collection that hands every test the same WebProgram; xUnit runs the tests of one
    /// collection one after another.
    /// </summary>
    [Collection("web")]
    public class ApiTests
    {
        private readonly WebProgram web;

        public ApiTests(WebProgram web)
        {
            this.web = web;
        }

        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        [Fact]
        public async Task KioskApi_AnswersWithBasicCredentials_AndRefusesAWrongPassword()
        {
            using (var db = new Entities())
            {
                // KIOSK-3 never gets a dock notification, so the encoder list must also report
                // cameras known only from the database, with the wearer's first and last names
                // joined.
                db.Cameras.Add(new Camera { CameraID = "KIOSK-3", Name = "Camera K3", Model = "BelteVia", User = new User { Username = "wearer.kiosk", FirstName = "Kim", LastName = "Osk", Type = User.UserType.Wearer } });
                db.SaveChanges();
            }
            var api = web.Client("nvr", web.ApiPassword);
            Assert.Equal(HttpStatusCode.Unauthorized, (await web.Client("nvr", "wrong").GetAsync("api/kiosk/v1/wearers")).StatusCode);

            // Each entry completes the string into one notification array, e.g.
            // [{"encoder_name":"KIOSK-1","docked":true}]. KIOSK-1 is docked and then undocked, so
            // the later notification must win.
            foreach (var notification in new[] { "KIOSK-1\",\"docked\":true", "KIOSK-2\",\"docked\":true", "KIOSK-1\",\"docked\":false" })
            {
                Assert.Equal(HttpStatusCode.OK, (await api.PostAsync("api/kiosk/v1/dock_notification", Json("[{\"encoder_name\":\"" + notification + "}]"))).StatusCode);
            }
            // One request carries two notifications; KIOSK-5 being listed as docked shows that
            // entries after the first in a batch are applied too.
            Assert.Equal(HttpStatusCode.OK, (await api.PostAsync("api/kiosk/v1/dock_notification", Json("[{\"encoder_name\":\"KIOSK-4\",\"docked\":true},{\"encoder_name\":\"KIOSK-5\",\"docked\":true}]"))).StatusCode);

            var encoders = JsonNode.Parse(await api.GetStringAsync("api/kiosk/v1/encoders")).AsArray();
            Assert.Contains(encoders, x => (string)x["encoder_name"] == "KIOSK-1" && !(bool)x["docked"]);
            // The expected server address is the one WebProgram passes to the web in its
            // environment.
            Assert.Contains(encoders, x => (string)x["encoder_name"] == "KIOSK-2" && (bool)x["docked"] && (string)x["zenbevo_server"] == "localhost:9000");
            Assert.Contains(encoders, x => (string)x["encoder_name"] == "KIOSK-3" && (string)x["wearer_name"] == "Kim Osk");
            Assert.Contains(encoders, x => (string)x["encoder_name"] == "KIOSK-5" && (bool)x["docked"]);
            // The trailing space is part of the expected wearer name, which is compared exactly.
            Assert.Contains(JsonNode.Parse(await api.GetStringAsync("api/kiosk/v1/wearers")).AsArray(), x => (string)x["wearer_name"] == "Administrator ");
            var configuration = JsonNode.Parse(await api.GetStringAsync("api/kiosk/v1/configuration"));
            Assert.Equal("localhost:9000", (string)configuration["zenbevo_servers"][0]["zenbevo_server"]);
            Assert.Single(configuration["offload_servers"].AsArray());
        }

        [Fact]
        public async Task VideoEdgeApi_ListsDevicesAndMedia_ServesThem_AndForgetsAcknowledgedMedia()
        {
            // A small recording whose 11 ASCII bytes give the media_size and the SHA-256 signature
            // checked below.
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("a recording"));
            var largeFile = Path.GetTempFileName();
            // SetLength makes the file 3L << 30 = 3,221,225,472 bytes without writing them. That
            // is past int.MaxValue (2,147,483,647), so the reported media_size shows that sizes
            // travel as 64-bit numbers.
            using (var large = File.OpenWrite(largeFile)) large.SetLength(3L << 30);
            int videoId;
            using (var db = new Entities())
            {
                var user = new User { Username = "wearer.ve", FirstName = "Vera", LastName = "Edge", Type = User.UserType.Wearer };
                var camera = new Camera { Id = 900, CameraID = "VE-1", Name = "Camera VE", Model = "BelteVia", User = user };
                var video = new Video { Path = file, Camera = camera, User = user, State = Video.VideoState.Saved, RecordingStart = DateTime.UtcNow.AddMinutes(-5), RecordingEnd = DateTime.UtcNow };
                db.Videos.Add(video);
                db.Videos.Add(new Video { Path = largeFile, Camera = new Camera { Id = 901, CameraID = "VE-2", Name = "Camera VE2", Model = "BelteVia" }, State = Video.VideoState.Saved, RecordingStart = DateTime.UtcNow.AddHours(-2), RecordingEnd = DateTime.UtcNow });
                db.SaveChanges();
                // The Id is read after SaveChanges; list_media must return it as seq, and
                // acknowledge_transfer takes it back.
                videoId = video.Id;
            }
            var api = web.Client("nvr", web.ApiPassword);
            Assert.Equal(HttpStatusCode.Unauthorized, (await web.Client("nvr", "wrong").GetAsync("api/venvr/v1/list_info")).StatusCode);

            Assert.Equal("BWC Kiosk", (string)JsonNode.Parse(await api.GetStringAsync("api/venvr/v1/list_info"))["model"]);
            Assert.Equal("Vera Edge", await api.GetStringAsync("api/venvr/v1/get_wearer?encoder_name=VE-1"));
            Assert.Equal(HttpStatusCode.NotFound, (await api.GetAsync("api/venvr/v1/get_wearer?encoder_name=NONE")).StatusCode);
            Assert.Contains(JsonNode.Parse(await api.GetStringAsync("api/venvr/v1/list_devices?nvrid=1"))["devices"].AsArray(), x => (string)x["ID"] == "VE-1" && (string)x["name"] == "Camera VE");

            // The body names the devices whose media are wanted; only VE-1's single video matches.
            var media = JsonNode.Parse(await (await api.PostAsync("api/venvr/v1/list_media?nvrid=1", Json("{\"devices\":[\"VE-1\"]}"))).Content.ReadAsStringAsync())["notifications"].AsArray();
            var notification = Assert.Single(media);
            Assert.Equal(videoId, (int)notification["seq"]);
            Assert.Equal(11, (int)notification["media_size"]);
            var metadata = JsonNode.Parse(await api.GetStringAsync((string)notification["metadata"]));
            // Convert.ToHexString gives uppercase hex, so the signature must be the uppercase
            // SHA-256 of the file's bytes.
            Assert.Equal(Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(file))), (string)metadata["signature"]);
            Assert.Equal("wearer.ve", (string)metadata["wearerID"]);
            Assert.Equal("a recording", await api.GetStringAsync((string)notification["media"]));
            var largeMedia = JsonNode.Parse(await (await api.PostAsync("api/venvr/v1/list_media?nvrid=1", Json("{\"devices\":[\"VE-2\"]}"))).Content.ReadAsStringAsync())["notifications"].AsArray();
            Assert.Equal(3L << 30, (long)Assert.Single(largeMedia)["media_size"]);

            // Acknowledging the video by its seq must drop it from later VE-1 listings, which the
            // next line checks.
            Assert.Equal(HttpStatusCode.OK, (await api.PostAsync("api/venvr/v1/acknowledge_transfer?nvrid=1", Json("{\"acknowledgements\":[" + videoId + "]}"))).StatusCode);
            Assert.Empty(JsonNode.Parse(await (await api.PostAsync("api/venvr/v1/list_media?nvrid=1", Json("{\"devices\":[\"VE-1\"]}"))).Content.ReadAsStringAsync())["notifications"].AsArray());
            File.Delete(largeFile);
        }
    }
}
