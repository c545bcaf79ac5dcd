/*
 * Exercises the camera web's pages through HttpClients that each hold their own cookie session:
 * anonymous, administrator or wearer. Tests post url-encoded forms as the browser would and check
 * status codes, redirect targets from the Location header, fragments of the returned HTML, and
 * rows read straight from the database with fresh Entities contexts. The "web" collection shares
 * one WebProgram, so rows persist between tests, and each test uses its own emails, camera names
 * and ids.
 */
using System.Net;
using System.Text;
using BodyWornCamera.DAL;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace BodyWornCamera.Web.Tests
{
    [Collection("web")]
    public class PageTests
    {
        private readonly WebProgram web;

        public PageTests(WebProgram web)
        {
            this.web = web;
        }

        /// <summary>
        /// Builds a url-encoded body from name/value pairs, keeping their order.
        /// </summary>
        private static FormUrlEncodedContent Form(params (string Name, string Value)[] fields) => new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value)));

        /// <summary>
        /// Redirects come back unfollowed, as Location shows, so a page that redirects fails here
        /// instead of returning the login page.
        /// </summary>
        private static async Task<string> Page(HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>Adds a camera wearer through the users page and gives its id.</summary>
        private async Task<int> AddWearer(HttpClient admin, string email)
        {
            // The password is "pw-" plus the email and the first name is always Wendy, so login
            // and welcome checks can be derived from the email alone.
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/AddUser", Form(("FirstName", "Wendy"), ("LastName", email), ("Email", email), ("Password", "pw-" + email), ("UserType", "User")))).StatusCode);
            using var db = new Entities();
            return db.Users.Single(x => x.Username == email).Id;
        }

        /// <summary>
        /// Gives null when there is no Location header; OriginalString keeps a relative target as
        /// sent.
        /// </summary>
        private static string Location(HttpResponseMessage response) => response.Headers.Location?.OriginalString;

        [Fact]
        public async Task Login_TakesAdministratorAndWearerToTheirPages_RefusesAWrongPassword_AndLogoutEndsTheSession()
        {
            var anonymous = web.Client();
            Assert.Contains("loginForm", await Page(anonymous, "Login/Login"));
            // A known user with a wrong password gets 400 with a plain text reason.
            var wrong = await anonymous.PostAsync("Login/Login", Form(("Username", "admin"), ("Password", "wrong")));
            Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
            Assert.Equal("Invalid password.", await wrong.Content.ReadAsStringAsync());
            // An unknown user gets a different message from a wrong password.
            Assert.Equal("User not found.", await (await anonymous.PostAsync("Login/Login", Form(("Username", "nobody"), ("Password", "x")))).Content.ReadAsStringAsync());
            // An anonymous request for a protected page is redirected to the login page.
            Assert.EndsWith("/Login/Login", Location(await anonymous.GetAsync("User/Index")));

            var admin = web.Client();
            var login = await admin.PostAsync("Login/Login", Form(("Username", "admin"), ("Password", web.AdminPassword)));
            // A successful login answers with the target path in the body, not with a redirect.
            Assert.Equal("/Home/Index", await login.Content.ReadAsStringAsync());
            // Takes the AuthCookie value from its Set-Cookie header: the text before the first
            // ';', minus the "AuthCookie=" prefix.
            var authCookie = login.Headers.GetValues("Set-Cookie").Single(x => x.StartsWith("AuthCookie=")).Split(';')[0].Substring("AuthCookie=".Length);
            // The cookie must not be the hex of UTF-8 "admin:<password>", compared ignoring case.
            Assert.NotEqual(Convert.ToHexString(Encoding.UTF8.GetBytes("admin:" + web.AdminPassword)), authCookie, StringComparer.OrdinalIgnoreCase);
            // The administrator's home redirects to the camera list.
            Assert.EndsWith("/Camera", Location(await admin.GetAsync("Home/Index")));
            var id = await AddWearer(admin, "login.wearer@example.test");
            Assert.Contains("login.wearer@example.test", await Page(admin, "User/Index"));

            var wearer = web.Client();
            // A wearer's login target is the self-assign page for that user's own id.
            Assert.Equal("/User/SelfAssignUser/" + id, await (await wearer.PostAsync("Login/Login", Form(("Username", "login.wearer@example.test"), ("Password", "pw-login.wearer@example.test")))).Content.ReadAsStringAsync());
            Assert.Contains("Welcome, Wendy", await Page(wearer, "User/SelfAssignUser/" + id));
            Assert.EndsWith("/User/SelfAssignUser/" + id, Location(await wearer.GetAsync("Home/Index")));
            // A wearer is sent to the login page from the administrator's user list.
            Assert.EndsWith("/Login/Login", Location(await wearer.GetAsync("User/Index")));

            // After logout the same client's cookie no longer opens protected pages.
            Assert.EndsWith("/Login/Login", Location(await admin.GetAsync("Login/Logout")));
            Assert.EndsWith("/Login/Login", Location(await admin.GetAsync("User/Index")));
        }

        [Fact]
        public async Task Users_AreAddedEditedByThemselvesOrAnAdministrator_AndDeleted()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            Assert.Contains("name=\"FirstName\"", await Page(admin, "User/AddUser"));
            var id = await AddWearer(admin, "edit.wearer@example.test");
            var other = await AddWearer(admin, "other.wearer@example.test");
            // A second user with an email already in use is refused with 409, even though the form
            // is missing most fields.
            Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync("User/AddUser", Form(("FirstName", "Twin"), ("Email", "edit.wearer@example.test")))).StatusCode);

            Assert.Contains("value=\"edit.wearer@example.test\"", await Page(admin, "User/EditUser/" + id));
            // Eight asterisks are the masked placeholder, so the old password stays; the wearer
            // logs in with it just below.
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/EditUser", Form(("UserID", id.ToString()), ("FirstName", "Edith"), ("LastName", "Edited"), ("Email", "edit.wearer@example.test"), ("Password", "********"), ("UserType", "User")))).StatusCode);

            var wearer = web.LoggedIn("edit.wearer@example.test", "pw-edit.wearer@example.test");
            Assert.Contains("value=\"Edith\"", await Page(wearer, "User/EditSelf"));
            // A wearer editing another user's id gets 400, and the check below shows that user
            // still named Wendy.
            Assert.Equal(HttpStatusCode.BadRequest, (await wearer.PostAsync("User/EditUser", Form(("UserID", other.ToString()), ("FirstName", "Hijack")))).StatusCode);
            // A wearer's own edit saves the name and password, but its UserType of Admin is not
            // applied.
            Assert.Equal(HttpStatusCode.OK, (await wearer.PostAsync("User/EditUser", Form(("UserID", id.ToString()), ("FirstName", "Self"), ("LastName", "Edited"), ("Email", "edit.wearer@example.test"), ("Password", "new-pw"), ("UserType", "Admin")))).StatusCode);
            using (var db = new Entities())
            {
                var user = db.Users.Single(x => x.Id == id);
                // The type is still Wearer after the self-edit that asked for Admin.
                Assert.Equal(("Self", "new-pw", User.UserType.Wearer), (user.FirstName, user.Password, user.Type));
                Assert.Equal("Wendy", db.Users.Single(x => x.Id == other).FirstName);
            }
            // a new password may hold an asterisk
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/EditUser", Form(("UserID", id.ToString()), ("FirstName", "Self"), ("LastName", "Edited"), ("Email", "edit.wearer@example.test"), ("Password", "new*pw"), ("UserType", "User")))).StatusCode);
            using (var db = new Entities())
            {
                Assert.Equal("new*pw", db.Users.Single(x => x.Id == id).Password);
            }

            // The confirmation page names the user by first and last name.
            Assert.Contains("Delete the user Self Edited", await Page(admin, "User/DeleteUser/" + id));
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/DeleteUserConfirmed", Form(("Id", id.ToString())))).StatusCode);
            Assert.DoesNotContain("edit.wearer@example.test", await Page(admin, "User/Index"));
        }

        [Fact]
        public async Task SettingsPage_ShowsSecretsMasked_AndSavesOnlyChangedValues()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            var page = await Page(admin, "User/Settings");
            // ChargingBattery starts at 50 and is shown in a plain text input.
            Assert.Contains("data-name=\"ChargingBattery\" type=\"text\" value=\"50\"", page);
            // A secret is shown in a password input as asterisks, one for each character of the
            // real value.
            Assert.Contains("data-name=\"VideoEdgePassword\" type=\"password\" value=\"" + new string('*', web.ApiPassword.Length) + "\"", page);

            string json;
            using (var db = new Entities())
            {
                // Builds the JSON list that the settings form posts, one wrapped GlobalSetting for
                // each row. It sets ChargingBattery to 40, sends "****" for every name that
                // contains Password, and leaves the other values as stored.
                json = "[" + string.Join(",", db.GlobalSettings.AsNoTracking().ToList().Select(x => "{\"GlobalSetting\":{\"Id\":" + x.Id + ",\"Name\":\"" + x.Name + "\",\"Value\":\"" + (x.Name == "ChargingBattery" ? "40" : x.Name.Contains("Password") ? "****" : x.Value) + "\"}}")) + "]";
            }
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("User/Settings", Form(("jsonSettingsWebModelList", json)))).StatusCode);
            using var check = new Entities();
            Assert.Equal("40", check.GlobalSettings.Single(x => x.Name == "ChargingBattery").Value);
            // The masked value posted back leaves the stored password as it was.
            Assert.Equal(web.ApiPassword, check.GlobalSettings.Single(x => x.Name == "VideoEdgePassword").Value);
        }

        [Fact]
        public async Task Cameras_AreListedFilteredShown_TheirSettingsViewedCachedSavedOrTakenFromAProfile_AndCheckedIn()
        {
            // An API client that sends the service credentials, not a cookie session.
            var api = web.Client("nvr", web.ApiPassword);
            // A docked notification for an unknown encoder name creates that camera in the
            // database.
            Assert.Equal(HttpStatusCode.OK, (await api.PostAsync("api/kiosk/v1/dock_notification", new StringContent("[{\"encoder_name\":\"PAGE-1\",\"docked\":true}]", Encoding.UTF8, "application/json"))).StatusCode);
            int id;
            using (var db = new Entities())
            {
                id = db.Cameras.Single(x => x.CameraID == "PAGE-1").Id;
                // Fixed ids 800 and 801 give the check-in steps below known ids; Busy stands for
                // checked out and Charging for not ready.
                db.Cameras.Add(new Camera { Id = 800, CameraID = "PAGE-OUT", Name = "PAGE-OUT", State = Camera.CameraState.Busy, Setting = new Setting() });
                db.Cameras.Add(new Camera { Id = 801, CameraID = "PAGE-CHARGING", Name = "PAGE-CHARGING", State = Camera.CameraState.Charging, Setting = new Setting() });
                db.SaveChanges();
            }
            var admin = web.LoggedIn("admin", web.AdminPassword);
            // Assert.All takes a synchronous action, so each page is fetched by blocking on
            // Result.
            Assert.All(new[] { "PAGE-1", "PAGE-OUT", "PAGE-CHARGING" }, name => Assert.Contains(name, Page(admin, "Camera/Index").Result));
            // Each tuple is a filter, a camera it must list and one it must leave out; for
            // example, available lists docked PAGE-1 but not Busy PAGE-OUT.
            foreach (var (filter, shown, hidden) in new[] { ("available", "PAGE-1", "PAGE-OUT"), ("checkedout", "PAGE-OUT", "PAGE-CHARGING"), ("notReady", "PAGE-CHARGING", "PAGE-1") })
            {
                var page = await Page(admin, "Camera/CamerasFiltered?filter=" + filter);
                Assert.Contains(shown, page);
                Assert.DoesNotContain(hidden, page);
            }
            Assert.Contains("<td>PAGE-1</td>", await Page(admin, "Camera/Camera/" + id));

            // The settings page's Setting.Id equals the camera id, and the save below finds its
            // Setting row by that id.
            Assert.Contains("name=\"Setting.Id\" value=\"" + id + "\"", await Page(admin, "Camera/CameraSettings?CameraID=" + id + "&ViewName=CameraSettingsOverview"));
            // The cache post returns the view named by ViewName, filled in with the values just
            // posted.
            var cached = await (await admin.PostAsync("Camera/CameraSettingsCache", Form(("Setting.Id", id.ToString()), ("Name", "Front door"), ("SSID", "office"), ("ViewName", "CameraSettingsNetwork")))).Content.ReadAsStringAsync();
            Assert.Contains("value=\"Front door\"", cached);
            Assert.Contains("value=\"office\"", cached);
            // Resolution is posted as the enum member name and EnableLEDS as "true"; model binding
            // turns these into typed values.
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("Camera/CameraSettings", Form(("Setting.Id", id.ToString()), ("Name", "Front door"), ("SSID", "office"), ("SSIDPassword", "wifi-pw"), ("Resolution", "_1280x720_Px"), ("EnableLEDS", "true")))).StatusCode);
            using (var db = new Entities())
            {
                var setting = db.Settings.Include(x => x.Camera).Single(x => x.Id == id);
                // Name is saved on the camera and the network and video values on its Setting.
                Assert.Equal(("Front door", "office", "wifi-pw", Definitions.Resolution._1280x720_Px, true), (setting.Camera.Name, setting.SSID, setting.SSIDPassword, setting.CurrentResolution, setting.EnableLEDS));
            }
            // Choosing profile 1 renders that profile's values, with 1920x1080 selected.
            Assert.Contains("<option selected=\"selected\">_1920x1080</option>", await (await admin.PostAsync("Camera/ProfileSelected", Form(("profileID", "1"), ("SettingsID", id.ToString())))).Content.ReadAsStringAsync());

            Assert.Contains("Check in camera PAGE-OUT", await Page(admin, "Camera/CheckInCamera/800"));
            // An empty username checks in camera 801, which was Charging.
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("Camera/CheckInCamera", Form(("Username", ""), ("CameraID", "801")))).StatusCode);
            using (var db = new Entities())
            {
                // After check-in camera 801 is Busy.
                Assert.Equal(Camera.CameraState.Busy, db.Cameras.Single(x => x.Id == 801).State);
            }
        }

        [Fact]
        public async Task Profiles_AreListedOpenedCachedSavedAndDeleted_AndAnEmptyNameIsAnsweredWithAMessage()
        {
            var admin = web.LoggedIn("admin", web.AdminPassword);
            Assert.Contains("Default", await Page(admin, "Profile/ProfileList"));
            Assert.Contains("value=\"Default\"", await Page(admin, "Profile/ProfileOverview/1"));
            // Id 0 is an unsaved profile; the cache echoes its values into the network view.
            var cached = await (await admin.PostAsync("Profile/ProfileCache", Form(("Id", "0"), ("Name", "Night"), ("SSID", "night-net"), ("ViewName", "ProfileNetwork")))).Content.ReadAsStringAsync();
            Assert.Contains("value=\"Night\"", cached);
            Assert.Contains("value=\"night-net\"", cached);

            var night = Form(("Id", "0"), ("Name", "Night"), ("Resolution", "_1600x900_Px"), ("FPS", "_24_Frames"), ("EnableWifi", "true"), ("SSID", "night-net"), ("SSIDPassword", "wifi-pw"));
            // With Id 0 the save creates a new profile.
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("Profile/ProfileSave", night)).StatusCode);
            // "night" clashes with "Night", so names are compared without regard to case.
            var again = await admin.PostAsync("Profile/ProfileSave", Form(("Id", "0"), ("Name", "night")));
            Assert.Equal((HttpStatusCode.Conflict, "Profile name already exists."), (again.StatusCode, await again.Content.ReadAsStringAsync()));
            // An empty name gets 400 with its own message.
            var empty = await admin.PostAsync("Profile/ProfileSave", Form(("Id", "0"), ("Name", "")));
            Assert.Equal((HttpStatusCode.BadRequest, "Invalid profile name."), (empty.StatusCode, await empty.Content.ReadAsStringAsync()));

            int id;
            using (var db = new Entities())
            {
                var profile = db.Profiles.Single(x => x.Name == "Night");
                // The posted enum names are stored as enum values, and the Wi-Fi password as
                // typed.
                Assert.Equal((Definitions.Resolution._1600x900_Px, Definitions.FPS._24_Frames, "wifi-pw"), (profile.CurrentResolution, profile.CurrentFPS, profile.SSIDPassword));
                id = profile.Id;
            }
            Assert.Contains("night-net", await Page(admin, "Profile/ProfileList"));
            // The overview masks the seven-character "wifi-pw" as seven asterisks.
            Assert.Contains("value=\"*******\"", await Page(admin, "Profile/ProfileOverview/" + id));
            Assert.Contains("Delete the profile Night", await Page(admin, "Profile/DeleteProfile/" + id));
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("Profile/DeleteProfileConfirmed", Form(("Id", id.ToString())))).StatusCode);
            // After deletion the list no longer shows the profile.
            Assert.DoesNotContain("Night", await Page(admin, "Profile/ProfileList"));
        }
    }
}
