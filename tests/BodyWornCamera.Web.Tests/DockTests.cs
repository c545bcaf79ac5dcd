using System.Net;
using System.Text.RegularExpressions;
using BodyWornCamera.DAL;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace BodyWornCamera.Web.Tests
{
    /// <summary>The jobs of the camera web that reach the dock controller.</summary>
    [Collection("web")]
    public class DockTests
    {
        private readonly WebProgram web;

        public DockTests(WebProgram web)
        {
            this.web = web;
        }

        private static FormUrlEncodedContent Form(params (string Name, string Value)[] fields) => new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value)));

        private static Camera WaitForCamera(string cameraID, Func<Camera, bool> condition)
        {
            for (var i = 0; i < 100; i++)
            {
                using (var db = new Entities())
                {
                    var camera = db.Cameras.Include(x => x.User).Include(x => x.Setting).AsNoTracking().FirstOrDefault(x => x.CameraID == cameraID);
                    if (camera != null && condition(camera))
                    {
                        return camera;
                    }
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(cameraID);
        }

        private string WaitForPost(string start)
        {
            for (var i = 0; i < 100; i++)
            {
                var post = web.Dock.Received.FirstOrDefault(x => x.StartsWith(start));
                if (post != null)
                {
                    return post;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(start);
        }

        private void Dock(string deviceId, bool docked, int battery, string wearer = "")
        {
            web.Dock.Encoders = "{\"encoders\":[{\"device_id\":\"" + deviceId + "\",\"is_docked\":" + docked.ToString().ToLower() + ",\"battery\":" + battery + ",\"status\":\"Ready\",\"wearer_name\":\"" + wearer + "\"}]}";
        }

        [Fact]
        public void Poller_AddsTheDockedCamerasWithTheirBattery_AndFollowsTheirState()
        {
            Dock("BW600-POLL", true, 80);
            var camera = WaitForCamera("BW600-POLL", x => x.BatteryLevel == 80);
            Assert.Equal((Camera.CameraState.Docked, "Default"), (camera.State, camera.Setting != null ? "Default" : null));
            Dock("BW600-POLL", true, 30);
            WaitForCamera("BW600-POLL", x => x.BatteryLevel == 30 && x.State == Camera.CameraState.Charging);
            Dock("BW600-POLL", false, 30);
            WaitForCamera("BW600-POLL", x => x.State == Camera.CameraState.Unassigned);
        }

        [Fact]
        public async Task AWearerTakesAnAvailableCamera_AndTheDockControllerGetsTheWearer()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/AddUser", Form(("FirstName", "Ada"), ("LastName", "Assigned"), ("Email", "ada@example.test"), ("Password", "ada-pw"), ("UserType", "User")))).StatusCode);
            Dock("BW600-ASSIGN", true, 95);
            WaitForCamera("BW600-ASSIGN", x => x.State == Camera.CameraState.Active);

            var wearer = web.LoggedIn("ada@example.test", "ada-pw");
            int userId;
            using (var db = new Entities())
            {
                userId = db.Users.Single(x => x.Username == "ada@example.test").Id;
            }
            var offer = await (await wearer.GetAsync("Camera/GetAvailableCamera?UserID=" + userId)).Content.ReadAsStringAsync();
            var cameraId = Regex.Match(offer, "name=\"CameraID\" value=\"(\\d+)\"").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, (await wearer.PostAsync("Camera/AssignCamera", Form(("UserID", userId.ToString()), ("CameraID", cameraId)))).StatusCode);
            using (var db = new Entities())
            {
                var camera = db.Cameras.Include(x => x.User).Single(x => x.Id == int.Parse(cameraId));
                Assert.Equal(("ada@example.test", Camera.CameraState.ActiveAndBusy), (camera.User.Username, camera.State));
                Assert.Contains("\"wearer_name\":\"Ada Assigned\"", WaitForPost("wearer {\"device_id\":\"" + camera.CameraID + "\""));
            }
        }

        [Fact]
        public async Task CheckOut_GivesTheCameraToTheUserNamed_AndTellsTheDockController()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/AddUser", Form(("FirstName", "Otto"), ("LastName", "Out"), ("Email", "otto@example.test"), ("Password", "otto-pw"), ("UserType", "User")))).StatusCode);
            using (var db = new Entities())
            {
                db.Cameras.Add(new Camera { Id = 700, CameraID = "BW600-OUT", Name = "Out camera", State = Camera.CameraState.Docked, Setting = new Setting() });
                db.SaveChanges();
            }
            Assert.Contains("Check out camera Out camera", await (await admin.GetAsync("Camera/CheckOutCamera/700")).Content.ReadAsStringAsync());
            var unknown = await admin.PostAsync("Camera/CheckOutCamera", Form(("Username", "nobody"), ("CameraID", "700")));
            Assert.Equal((HttpStatusCode.NotFound, "User not found."), (unknown.StatusCode, await unknown.Content.ReadAsStringAsync()));

            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("Camera/CheckOutCamera", Form(("Username", "OTTO@example.test"), ("CameraID", "700")))).StatusCode);
            Assert.Equal("otto@example.test", WaitForCamera("BW600-OUT", x => x.State == Camera.CameraState.ActiveAndBusy).User.Username);
            Assert.Contains("\"wearer_name\":\"Otto Out\"", WaitForPost("wearer {\"device_id\":\"BW600-OUT\""));
            Assert.Contains("Out camera", await (await admin.GetAsync("Camera/CamerasFiltered?filter=checkedout")).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task FirmwareUpload_SendsThePackageToTheDockControllerForEveryCamera()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            Assert.Contains("type=\"file\"", await (await admin.GetAsync("User/Firmware")).Content.ReadAsStringAsync());
            using (var db = new Entities())
            {
                db.Cameras.Add(new Camera { Id = 600, CameraID = "BW600-FW", Name = "Firmware camera", Setting = new Setting() });
                db.SaveChanges();
            }
            var upload = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 80, 75, 3, 4 }), "apkFile", "encoder.apk" } };
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/FirmwareUpload", upload)).StatusCode);
            Assert.Contains("encoder.apk", WaitForPost("install_package?deviceId=BW600-FW "));
        }
    }
}
