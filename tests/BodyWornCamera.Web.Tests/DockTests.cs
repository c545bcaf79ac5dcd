/*
 * Drives the camera web against a dock controller process whose adb cameras are folders on disk,
 * with files such as .battery that set what each camera reports. Tests post forms through
 * logged-in HttpClients or change those files. They then poll the database with WaitForCamera, and
 * the dock's encoder record with DockControllerProcess.WaitUntilAsync, until the expected state
 * appears. DockCamera and AddWearer prepare a docked camera and a wearer. The "web" collection
 * shares one WebProgram, so database rows outlive each test, and some tests change or delete other
 * cameras' rows before they assert.
 */
using System.Net;
using System.Text.RegularExpressions;
using BodyWornCamera.DAL;
using Microsoft.EntityFrameworkCore;
using WebService.Tests;
using Xunit;

namespace BodyWornCamera.Web.Tests
{
    /// <summary>The jobs of the camera web that reach the dock controller, with cameras docked there over adb.</summary>
    [Collection("web")]
    public class DockTests
    {
        /// <summary>
        /// The shared fixture: the web host, its dock controller, the admin password and the
        /// captured output.
        /// </summary>
        private readonly WebProgram web;

        public DockTests(WebProgram web)
        {
            this.web = web;
            // The static WaitForCamera cannot reach the instance, so each constructor stores a
            // reader of the current fixture's log here for timeout messages.
            Output = () => web.Output.ToString();
        }

        /// <summary>
        /// Builds a url-encoded body from name/value pairs in the given order, as a browser form
        /// would post it.
        /// </summary>
        private static FormUrlEncodedContent Form(params (string Name, string Value)[] fields) => new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value)));

        private static Func<string> Output;

        /// <summary>
        /// Polls up to 300 times, 100 ms apart, about 30 seconds in all. Each pass uses a new
        /// Entities context with AsNoTracking, so it reads the rows as they are now. User and
        /// Setting are included so that callers can read them after the context is disposed.
        /// </summary>
        private static Camera WaitForCamera(string cameraID, Func<Camera, bool> condition)
        {
            string last = "";
            for (var i = 0; i < 300; i++)
            {
                using (var db = new Entities())
                {
                    var camera = db.Cameras.Include(x => x.User).Include(x => x.Setting).AsNoTracking().FirstOrDefault(x => x.CameraID == cameraID);
                    // Keeps the last state seen, for example "Charging 30" or "none", so that a
                    // timeout shows how far the camera got.
                    last = camera == null ? "none" : camera.State + " " + camera.BatteryLevel;
                    if (camera != null && condition(camera))
                    {
                        return camera;
                    }
                }
                Thread.Sleep(100);
            }
            // The timeout names the camera, its last state and the web's whole output.
            throw new TimeoutException(cameraID + " " + last + "\n" + Output?.Invoke());
        }

        /// <summary>
        /// Docks a camera at the dock controller and waits until the camera web has it docked and unassigned
        /// after its offload (a poll that sees the offload end unassigns the camera).
        /// </summary>
        private string DockCamera(string serial)
        {
            // Creates the adb camera folder that the dock controller sees; tests later write files
            // into it or delete it.
            var folder = TestCameras.DockAdbCamera(web.Dock, serial);
            // Waits until the dock's encoder record for this serial reports status Ready, and
            // shows the dock's output if it never does.
            Assert.True(DockControllerProcess.WaitUntilAsync(() => Task.FromResult((string)web.DockEncoder(serial)?["status"] == "Ready")).Result, web.Dock.Output);
            Thread.Sleep(2500);
            WaitForCamera(serial, x => x.State == Camera.CameraState.Docked);
            return folder;
        }

        /// <summary>
        /// Posts the add-user form with password "pw" and type User. The email becomes the
        /// Username, so the new Id is read back by it, and Single fails unless exactly one row
        /// matches.
        /// </summary>
        private async Task<int> AddWearer(HttpClient admin, string first, string last, string email)
        {
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/AddUser", Form(("FirstName", first), ("LastName", last), ("Email", email), ("Password", "pw"), ("UserType", "User")))).StatusCode);
            using var db = new Entities();
            return db.Users.Single(x => x.Username == email).Id;
        }

        [Fact]
        public void Poller_AddsTheDockedCamerasWithTheirBattery_AndFollowsTheirState()
        {
            // A camera the dock reports is added by the poller without any web request.
            var folder = TestCameras.DockAdbCamera(web.Dock, "BW600W0001");
            File.WriteAllText(Path.Combine(folder, ".battery"), "30");
            // A battery of 30 puts the camera in Charging, and the new row comes with its own
            // Setting.
            var camera = WaitForCamera("BW600W0001", x => x.BatteryLevel == 30 && x.State == Camera.CameraState.Charging);
            Assert.NotNull(camera.Setting);
            // charged in the dock, it is available again
            File.WriteAllText(Path.Combine(folder, ".battery"), "80");
            // At 80 the same camera is Docked, so the state follows the battery level on each
            // poll.
            WaitForCamera("BW600W0001", x => x.BatteryLevel == 80 && x.State == Camera.CameraState.Docked);
            // Removing the folder undocks the camera, which then becomes Unassigned.
            Directory.Delete(folder, true);
            WaitForCamera("BW600W0001", x => x.State == Camera.CameraState.Unassigned);
        }

        [Fact]
        public async Task AWearerTakesAnAvailableCamera_AndTheDockControllerGetsTheWearer()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            var userId = await AddWearer(admin, "Ada", "Assigned", "ada@example.test");
            DockCamera("BW600W0002");
            using (var db = new Entities())
            {
                // the docked camera is the only one available
                db.Cameras.Where(x => x.CameraID != "BW600W0002" && x.State == Camera.CameraState.Active).ExecuteUpdate(x => x.SetProperty(c => c.State, Camera.CameraState.Charging));
            }

            var wearer = web.LoggedIn("ada@example.test", "pw");
            // The offer page is HTML that names the camera by serial and carries its database id
            // in a hidden CameraID field.
            var offer = await (await wearer.GetAsync("Camera/GetAvailableCamera?UserID=" + userId)).Content.ReadAsStringAsync();
            Assert.Contains("camera <b>BW600W0002</b> is available", offer);
            // The captured group is the numeric database id, not the serial, which is what
            // AssignCamera expects.
            var cameraId = Regex.Match(offer, "name=\"CameraID\" value=\"(\\d+)\"").Groups[1].Value;
            // the wearer cannot give the camera to someone else
            int adminId;
            using (var db = new Entities())
            {
                adminId = db.Users.Single(x => x.Username == "admin").Id;
            }
            // Naming another user, here the admin, is refused with a redirect, and the camera
            // stays unassigned for the next post.
            Assert.Equal(HttpStatusCode.Redirect, (await wearer.PostAsync("Camera/AssignCamera", Form(("UserID", adminId.ToString()), ("CameraID", cameraId)))).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await wearer.PostAsync("Camera/AssignCamera", Form(("UserID", userId.ToString()), ("CameraID", cameraId)))).StatusCode);
            // Assignment makes the camera ActiveAndBusy and links it to the wearer's account.
            Assert.Equal("ada@example.test", WaitForCamera("BW600W0002", x => x.State == Camera.CameraState.ActiveAndBusy).User.Username);
            // The dock controller learns the wearer as first and last name joined by a space.
            Assert.True(await DockControllerProcess.WaitUntilAsync(() => Task.FromResult((string)web.DockEncoder("BW600W0002")["wearer_name"] == "Ada Assigned")), web.Output.ToString());
        }

        [Fact]
        public async Task CheckOut_GivesTheCameraToTheUserNamed_AndTellsTheDockController()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            await AddWearer(admin, "Otto", "Out", "otto@example.test");
            DockCamera("BW600W0003");
            int id;
            using (var db = new Entities())
            {
                // Check-out pages take the database id, not the serial.
                id = db.Cameras.Single(x => x.CameraID == "BW600W0003").Id;
            }
            Assert.Contains("Check out camera BW600W0003", await (await admin.GetAsync("Camera/CheckOutCamera/" + id)).Content.ReadAsStringAsync());
            // An unknown username gives 404 with a plain text message and no page.
            var unknown = await admin.PostAsync("Camera/CheckOutCamera", Form(("Username", "nobody"), ("CameraID", id.ToString())));
            Assert.Equal((HttpStatusCode.NotFound, "User not found."), (unknown.StatusCode, await unknown.Content.ReadAsStringAsync()));

            // The username is typed in upper case, yet it matches the stored lower-case one.
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("Camera/CheckOutCamera", Form(("Username", "OTTO@example.test"), ("CameraID", id.ToString())))).StatusCode);
            Assert.Equal("otto@example.test", WaitForCamera("BW600W0003", x => x.State == Camera.CameraState.ActiveAndBusy).User.Username);
            Assert.True(await DockControllerProcess.WaitUntilAsync(() => Task.FromResult((string)web.DockEncoder("BW600W0003")["wearer_name"] == "Otto Out")), web.Output.ToString());
            // The checked-out filter now lists the camera.
            Assert.Contains("BW600W0003", await (await admin.GetAsync("Camera/CamerasFiltered?filter=checkedout")).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task FirmwareUpload_SendsThePackageToTheDockControllerForEveryCamera()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            // The firmware page offers a file input for the package.
            Assert.Contains("type=\"file\"", await (await admin.GetAsync("User/Firmware")).Content.ReadAsStringAsync());
            var folder = DockCamera("BW600W0004");
            using (var db = new Entities())
            {
                // every camera that the camera web knows is one docked at the dock controller
                db.Cameras.Where(x => !x.CameraID.StartsWith("BW600W")).ExecuteDelete();
            }
            // Builds a package with this name, version code 21 and version name 2.1.0.
            var apk = TestCameras.CreateApk("com.beltevia.androidencoder", 21, "2.1.0");
            // The form field must be named apkFile.
            var upload = new MultipartFormDataContent { { new ByteArrayContent(apk), "apkFile", "encoder.apk" } };
            var response = await admin.PostAsync("User/FirmwareUpload", upload);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            // The dock installs a package into the camera's folder under
            // data/app/<package>/base.apk.
            var installed = Path.Combine(folder, "data", "app", "com.beltevia.androidencoder", "base.apk");
            // The install counts only once the file holds exactly the uploaded bytes.
            Assert.True(await DockControllerProcess.WaitUntilAsync(() => Task.FromResult(File.Exists(installed) && File.ReadAllBytes(installed).SequenceEqual(apk))), web.Dock.Output);
        }
    }
}
