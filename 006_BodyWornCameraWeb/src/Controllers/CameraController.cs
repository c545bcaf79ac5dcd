/*
 * Serves the admin and check-out pages for body-worn cameras. It lists and filters camera records,
 * edits each camera's stored settings, applies saved profiles to them and moves cameras between
 * users. Every action opens its own Entities context, reads or changes the Cameras, Settings,
 * Profiles, Users and GlobalSettings sets, and disposes the context before returning. Secret
 * fields go to the browser as runs of asterisks of the stored length, and the save handlers skip
 * any secret that comes back as asterisks only, so the stored value survives a round trip.
 * Assigning or checking out a camera first saves the new owner and state, then reports the wearer
 * to the host in the OffloadServer global setting.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using BodyWornCamera.DAL;
using BodyWornCamera.Web.Helpers;
using BodyWornCamera.Web.Models;
using static BodyWornCamera.Web.Models.ApiModels;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net.Http;
using System.Security.Authentication;
using System.Text;
using Newtonsoft.Json;

namespace BodyWornCamera.Web.Controllers
{
    /// <summary>
    /// BasicAuthentication covers every action here, and RequiresAdmin is added per action.
    /// GetAvailableCamera and AssignCamera have no RequiresAdmin and rely on the impersonation
    /// check instead.
    /// </summary>
    [BasicAuthentication]
    public class CameraController : Controller
    {
        // the poller's client: it accepts the dock controller's own certificate and has its Digest credentials
        private static HttpClient httpClient => WindowsBackgroundService.httpClient;
        /// <summary>
        /// Shared NLog logger. The write actions log caught exceptions here and then answer
        /// NotFound, so a caller gets the same plain status for a missing record as for a failure.
        /// </summary>
        static NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Lists every camera with its assigned user. Include(User) loads the owner in the same
        /// query. ToList runs before Select, so each camera is wrapped in CameraWebModel in memory
        /// rather than by the database provider. Refresh=true only sets a ViewData flag for the
        /// view.
        /// </summary>
        [RequiresAdmin]
        public IActionResult Index(bool Refresh = false)
        {
            if (Refresh)
            {
                ViewData["Refresh"] = "true";
            }
            using (var db = new Entities())
            {
                // The list is fully materialized inside the using block, so the model holds loaded
                // data when the view renders after the context is disposed.
                return View(db.Cameras.Include(x => x.User).ToList().Select(x => new CameraWebModel() { Camera = x }).ToList());
            }
        }

        /// <summary>
        /// Same query and model as Index. Only the view differs, and it is picked by the action
        /// name.
        /// </summary>
        [RequiresAdmin]
        public IActionResult CameraList(bool Refresh = false)
        {
            if (Refresh)
            {
                ViewData["Refresh"] = "true";
            }
            using (var db = new Entities())
            {
                return View(db.Cameras.Include(x => x.User).ToList().Select(x => new CameraWebModel() { Camera = x }).ToList());
            }
        }

        /// <summary>
        /// Narrows the camera list by state. The switch match is exact and case-sensitive, so
        /// "Available", an unknown filter or a null filter all fall to the default branch, which
        /// redirects to Index.
        /// </summary>
        [RequiresAdmin]
        public IActionResult CamerasFiltered(string filter, bool Refresh = false)
        {
            if (Refresh)
            {
                ViewData["Refresh"] = "true";
            }
            using (var db = new Entities())
            {
                switch(filter)
                {
                    case "available":
                        // ViewBag.Message carries the heading text for the chosen filter. The
                        // default branch sets none because it redirects.
                        ViewBag.Message = "Available";
                        return View(db.Cameras.Include(x => x.User).Where(x => x.State == BodyWornCamera.DAL.Camera.CameraState.Active).ToList().Select(x => new CameraWebModel() { Camera = x }).ToList());
                    case "checkedout":
                        ViewBag.Message = "Checked Out";
                        // Checked out groups three states: ActiveAndBusy, Busy and Streaming.
                        return View(db.Cameras.Include(x => x.User).Where(x => x.State == BodyWornCamera.DAL.Camera.CameraState.ActiveAndBusy ||
                                                                               x.State == BodyWornCamera.DAL.Camera.CameraState.Busy ||
                                                                               x.State == BodyWornCamera.DAL.Camera.CameraState.Streaming).ToList().Select(x => new CameraWebModel() { Camera = x }).ToList());
                    case "notReady":
                        ViewBag.Message = "Not Ready";
                        // Not ready is defined by exclusion. Any CameraState value other than
                        // these five lands here, including values that none of the other filters
                        // name.
                        return View(db.Cameras.Include(x => x.User).Where(x =>  x.State != BodyWornCamera.DAL.Camera.CameraState.ActiveAndBusy &&
                                                                                x.State != BodyWornCamera.DAL.Camera.CameraState.Busy &&
                                                                                x.State != BodyWornCamera.DAL.Camera.CameraState.Unassigned &&
                                                                                x.State != BodyWornCamera.DAL.Camera.CameraState.Streaming &&
                                                                                x.State != BodyWornCamera.DAL.Camera.CameraState.Active).ToList().Select(x => new CameraWebModel() { Camera = x }).ToList());
                    default:
                        return RedirectToAction("Index", "Camera");
                }
            }
        }

    

        /// <summary>
        /// Shows a single camera. When no row has the id, View() is returned with no model, so the
        /// view receives a null model. The check-out and check-in forms return NotFound in that
        /// case instead.
        /// </summary>
        [RequiresAdmin]
        public IActionResult Camera(int id)
        {
            using (var db = new Entities())
            {
                var cam = db.Cameras.FirstOrDefault(x => x.Id == id);
                if (cam != null)
                {
                    var model = new CameraWebModel()
                    {
                        Camera = cam
                    };
                    return View(model);
                }
            }
            return View();
        }

        /// <summary>
        /// Loads the settings row for a camera and renders it in the view named by ViewName, so
        /// several views can share one model. The lookup goes through Camera.Id, not the settings
        /// row's own Id, and FirstOrDefault takes the first match.
        /// </summary>
        [RequiresAdmin]
        public IActionResult CameraSettings(int CameraID, string ViewName)
        {
            using (var db = new Entities())
            {
                // The model reads Camera.Name and Camera.Password below, so Camera must be
                // included. Camera.User is loaded for the view as well.
                var cam = db.Settings.Include(x => x.Camera).Include(x=>x.Camera.User).FirstOrDefault(x => x.Camera.Id == CameraID);
                if (cam != null)
                {
                    // Secrets are replaced by asterisks of equal length. For example, a stored
                    // SSIDPassword "abc123" is sent as "******". The save handlers recognise an
                    // all-asterisk value and leave the stored secret alone.
                    var model = new CameraSettingWebModel()
                    {
                        Setting = cam,
                        Name = cam.Camera.Name,
                        Password = new string('*', cam.Camera.Password.Length),
                        Resolution = cam.CurrentResolution,
                        FPS = cam.CurrentFPS,
                        AspectRatio = cam.CurrentAspectRatio,
                        EnableWifi = cam.EnableWifi,
                        AutoConfigIP = cam.AutoConfigIP,
                        SSID = cam.SSID,
                        SSIDPassword = new string('*', cam.SSIDPassword.Length),
                        ServerAddress = cam.ServerAddress,
                        ServerEncoderPassword = new string('*', cam.ServerEncoderPassword.Length),
                        AllowSecureConnection = cam.AllowSecureConnection,
                        UseDeviceNameAsEncoderName = cam.UseDeviceNameAsEncoderName,
                        CustomAPNSettings = cam.CustomAPNSettings,
                        APN = cam.APN,
                        APNName = cam.APNName,
                        APNUsername = cam.APNUsername,
                        APNPassword = new string('*', cam.APNPassword.Length),
                        EnableRecordingOnStartup = cam.EnableRecordingOnStartup,
                        RecordWhileStreaming = cam.RecordWhileStreaming,
                        RecordingMode = cam.RecordMode,
                        AlarmThreshold = cam.RecordThreshold,
                        EnableAudioPreRecording = cam.EnableAudioPreRecording,
                        EnableAudioPostRecording = cam.EnableAudioPostRecording,
                        PreRecordingDuration = cam.PreRecordingDuration,
                        PostRecordingDuration = cam.PostRecordingDuration,
                        RecordingAllowSecureConnection = cam.RecordingAllowSecureConnection,
                        EnableLEDS = cam.EnableLEDS,
                        EnableAudioRecording = cam.EnableAudioRecording,
                        EnableSilentModeOnStartup = cam.EnableSilentModeOnStartup,
                        EnableLocationServices = cam.EnableLocationServices
                    };

                    // ViewName chooses the template. ProfileSelected calls this action with
                    // "CameraSettingsOverview".
                    return View(ViewName, model);
                }
            }
            return NotFound();
        }

        /// <summary>
        /// Re-renders the posted settings in the view named by ViewName without saving them. The
        /// database is read only to confirm that the settings row and its camera exist and to
        /// attach the camera to the model.
        /// </summary>
        [RequiresAdmin]
        [HttpPost]
        public IActionResult CameraSettingsCache(CameraSettingWebModel model, string ViewName)
        {
            using (var db = new Entities())
            {
                // Looked up by the settings row's own Id, unlike the GET action, which looks up by
                // camera id.
                var settings = db.Settings.Include(x => x.Camera).FirstOrDefault(x => x.Id == model.Setting.Id);
                if (settings != null)
                {
                    var cam = db.Cameras.FirstOrDefault(x => x.Id == settings.Camera.Id);
                    if (cam != null)
                    {
                        // Attaches the stored camera to the posted settings so the view has camera
                        // data that the form did not post.
                        model.Setting.Camera = cam;

                        model.Password = model.Password;
                        // Text fields go through IsNullOrWhiteSpace, so whitespace-only input
                        // becomes "". The password fields below only replace null, so a password
                        // made of spaces passes through unchanged. This mirrors the normalisation
                        // the save handler applies.
                        model.SSID = !string.IsNullOrWhiteSpace(model.SSID) ? model.SSID : "";
                        model.SSIDPassword = model.SSIDPassword != null ? model.SSIDPassword : "";
                        model.ServerAddress = !string.IsNullOrWhiteSpace(model.ServerAddress) ? model.ServerAddress : "";
                        model.ServerEncoderPassword = model.ServerEncoderPassword != null ? model.ServerEncoderPassword : "";
                        model.APN = !string.IsNullOrWhiteSpace(model.APN) ? model.APN : "";
                        model.APNName = !string.IsNullOrWhiteSpace(model.APNName) ? model.APNName : "";
                        model.APNUsername = !string.IsNullOrWhiteSpace(model.APNUsername) ? model.APNUsername : "";
                        model.APNPassword = model.APNPassword != null ? model.APNPassword : "";

                        return View(ViewName, model);
                    }
                }
            }
            return NotFound();
        }

        /// <summary>
        /// Saves posted settings. The camera name changes only when a non-blank name is posted.
        /// Each secret changes only when the posted value is non-null and not made only of
        /// asterisks. The pattern ^[*]+$ does not match an empty string, so posting "" clears that
        /// secret, while posting "****" keeps it.
        /// </summary>
        [RequiresAdmin]
        [HttpPost]
        public IActionResult CameraSettings(CameraSettingWebModel model)
        {
            try
            {
                using (var db = new Entities())
                {
                    var settings = db.Settings.Include(x => x.Camera).FirstOrDefault(x => x.Id == model.Setting.Id);
                    if (settings != null)
                    {
                        var cam = db.Cameras.FirstOrDefault(x => x.Id == settings.Camera.Id);
                        if (cam != null)
                        {
                            if (!string.IsNullOrWhiteSpace(model.Name))
                            {
                                cam.Name = model.Name;
                            }
                            // Example: a stored password "pass99" is rendered as "******". Posting
                            // "******" matches the pattern and keeps "pass99", while posting
                            // "newpw" replaces it.
                            if (model.Password != null && !Regex.IsMatch(model.Password, "^[*]+$"))
                            {
                                cam.Password = model.Password != null ? model.Password : "";
                            }

                            // The remaining fields are copied as posted with no range checks, so
                            // values such as FPS, the alarm threshold or the recording durations
                            // are stored exactly as bound.
                            settings.CurrentResolution = model.Resolution;
                            settings.CurrentFPS = model.FPS;
                            settings.CurrentAspectRatio = model.AspectRatio;
                            settings.EnableWifi = model.EnableWifi;
                            settings.AutoConfigIP = model.AutoConfigIP;
                            settings.SSID = !string.IsNullOrWhiteSpace(model.SSID) ? model.SSID : "";
                            if(model.SSIDPassword != null && !Regex.IsMatch(model.SSIDPassword, "^[*]+$"))
                            {
                                settings.SSIDPassword = model.SSIDPassword != null ? model.SSIDPassword : "";
                            }
                            settings.ServerAddress = !string.IsNullOrWhiteSpace(model.ServerAddress) ? model.ServerAddress : "";
                            if (model.ServerEncoderPassword != null && !Regex.IsMatch(model.ServerEncoderPassword, "^[*]+$"))
                            {
                                settings.ServerEncoderPassword = model.ServerEncoderPassword != null ? model.ServerEncoderPassword : "";
                            }
                            settings.AllowSecureConnection = model.AllowSecureConnection;
                            settings.UseDeviceNameAsEncoderName = model.UseDeviceNameAsEncoderName;
                            settings.CustomAPNSettings = model.CustomAPNSettings;
                            settings.APN = !string.IsNullOrWhiteSpace(model.APN) ? model.APN : "";
                            settings.APNName = !string.IsNullOrWhiteSpace(model.APNName) ? model.APNName : "";
                            settings.APNUsername = !string.IsNullOrWhiteSpace(model.APNUsername) ? model.APNUsername : "";
                            if(model.APNPassword != null && !Regex.IsMatch(model.APNPassword, "^[*]+$"))
                            {
                                settings.APNPassword = model.APNPassword != null ? model.APNPassword : "";
                            }
                            settings.EnableRecordingOnStartup = model.EnableRecordingOnStartup;
                            settings.RecordWhileStreaming = model.RecordWhileStreaming;
                            settings.RecordMode = model.RecordingMode;
                            settings.RecordThreshold = model.AlarmThreshold;
                            settings.EnableAudioPreRecording = model.EnableAudioPreRecording;
                            settings.EnableAudioPostRecording = model.EnableAudioPostRecording;
                            settings.PreRecordingDuration = model.PreRecordingDuration;
                            settings.PostRecordingDuration = model.PostRecordingDuration;
                            settings.RecordingAllowSecureConnection = model.RecordingAllowSecureConnection;
                            settings.EnableLEDS = model.EnableLEDS;
                            settings.EnableAudioRecording = model.EnableAudioRecording;
                            settings.EnableSilentModeOnStartup = model.EnableSilentModeOnStartup;
                            settings.EnableLocationServices = model.EnableLocationServices;
                            // One SaveChanges writes the camera and the settings changes together,
                            // since this context tracks both.
                            db.SaveChanges();
                            // Ok carries no body. A missing settings row, a missing camera or any
                            // exception ends in NotFound.
                            return Ok();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex, $"Failed to apply settings with id {model.Setting.Id}.");
            }
            return NotFound();
        }

        /// <summary>
        /// Copies a saved profile onto a camera's settings, then returns the settings overview for
        /// that camera. Secrets follow the same rule as the manual save: a profile secret that is
        /// null or only asterisks leaves the camera's current secret in place.
        /// </summary>
        [RequiresAdmin]
        [HttpPost]
        public IActionResult ProfileSelected(int profileID, int SettingsID)
        {
            try
            {
                using (var db = new Entities())
                {
                    var settings = db.Settings.Include(x => x.Camera).FirstOrDefault(x => x.Id == SettingsID);
                    if (settings != null)
                    {
                        var profile = db.Profiles.FirstOrDefault(x => x.Id == profileID);
                        if (profile != null)
                        {
                            settings.CurrentResolution = profile.CurrentResolution;
                            settings.CurrentFPS = profile.CurrentFPS;
                            settings.CurrentAspectRatio = profile.CurrentAspectRatio;
                            settings.EnableWifi = profile.EnableWifi;
                            settings.AutoConfigIP = profile.AutoConfigIP;
                            // Blank profile text fields become "", so applying a profile clears
                            // the camera's SSID, server address and APN fields when the profile
                            // has none.
                            settings.SSID = !string.IsNullOrWhiteSpace(profile.SSID) ? profile.SSID : "";
                            if (profile.SSIDPassword != null && !Regex.IsMatch(profile.SSIDPassword, "^[*]+$"))
                            {
                                settings.SSIDPassword = profile.SSIDPassword != null ? profile.SSIDPassword : "";
                            }
                            settings.ServerAddress = !string.IsNullOrWhiteSpace(profile.ServerAddress) ? profile.ServerAddress : "";
                            if (profile.ServerEncoderPassword != null && !Regex.IsMatch(profile.ServerEncoderPassword, "^[*]+$"))
                            {
                                settings.ServerEncoderPassword = profile.ServerEncoderPassword != null ? profile.ServerEncoderPassword : "";
                            }
                            settings.AllowSecureConnection = profile.AllowSecureConnection;
                            settings.UseDeviceNameAsEncoderName = profile.UseDeviceNameAsEncoderName;
                            settings.CustomAPNSettings = profile.CustomAPNSettings;
                            settings.APN = !string.IsNullOrWhiteSpace(profile.APN) ? profile.APN : "";
                            settings.APNName = !string.IsNullOrWhiteSpace(profile.APNName) ? profile.APNName : "";
                            settings.APNUsername = !string.IsNullOrWhiteSpace(profile.APNUsername) ? profile.APNUsername : "";
                            if (profile.APNPassword != null && !Regex.IsMatch(profile.APNPassword, "^[*]+$"))
                            {
                                settings.APNPassword = profile.APNPassword != null ? profile.APNPassword : "";
                            }
                            settings.EnableRecordingOnStartup = profile.EnableRecordingOnStartup;
                            settings.RecordWhileStreaming = profile.RecordWhileStreaming;
                            settings.RecordMode = profile.RecordMode;
                            settings.RecordThreshold = profile.RecordThreshold;
                            settings.EnableAudioPreRecording = profile.EnableAudioPreRecording;
                            settings.EnableAudioPostRecording = profile.EnableAudioPostRecording;
                            settings.PreRecordingDuration = profile.PreRecordingDuration;
                            settings.PostRecordingDuration = profile.PostRecordingDuration;
                            settings.RecordingAllowSecureConnection = profile.RecordingAllowSecureConnection;
                            settings.EnableLEDS = profile.EnableLEDS;
                            settings.EnableAudioRecording = profile.EnableAudioRecording;
                            settings.EnableSilentModeOnStartup = profile.EnableSilentModeOnStartup;
                            settings.EnableLocationServices = profile.EnableLocationServices;
                            // Saving before the call below matters. CameraSettings opens its own
                            // context and reads the row from the database, so it sees the profile
                            // values only once they are committed.
                            db.SaveChanges();
                            // The overview is rendered through the GET action while this context
                            // is still open. The two contexts do not share tracked entities.
                            return CameraSettings(settings.Camera.Id, "CameraSettingsOverview");
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex, $"Failed to apply profile with id {profileID}.");
            }
            return NotFound();
        }


        /// <summary>
        /// Offers a free camera to a user: the first camera that is Active and has no user. No
        /// ordering is given, so which free camera is chosen is left to the database. The request
        /// is redirected to login when Utilities.IsImpersonating reports true for this context and
        /// UserID.
        /// </summary>
        public IActionResult GetAvailableCamera(int UserID)
        {
            if(Utilities.IsImpersonating(this.HttpContext, UserID))
            {
                return Utilities.RedirectToLogin();
            }

            using (var db = new Entities())
            {
                var user = db.Users.FirstOrDefault(x => x.Id == UserID);
                if (user != null)
                {
                    // Checked before the model is built, so a user with no free camera gets
                    // NotFound rather than a form.
                    var camera = db.Cameras.FirstOrDefault(x => x.State == BodyWornCamera.DAL.Camera.CameraState.Active && x.User == null);
                    if (camera != null)
                    {
                        // The model re-reads the user and the camera with the same conditions as
                        // the checks above.
                        var model = new AssignCameraWebModel()
                        {
                            User = db.Users.FirstOrDefault(x => x.Id == UserID),
                            Camera = db.Cameras.FirstOrDefault(x => x.State == BodyWornCamera.DAL.Camera.CameraState.Active && x.User == null)
                        };
                        return View(model);
                    }
                }
            }

            return NotFound();
        }

        /// <summary>
        /// Assigns a camera to a user from the user-facing flow. There is no RequiresAdmin, so the
        /// impersonation check is the only per-user check here. The camera's current state and
        /// owner are not checked, so an assigned camera is simply reassigned.
        /// </summary>
        [HttpPost]
        public IActionResult AssignCamera(int UserID, int CameraID)
        {
            if (Utilities.IsImpersonating(this.HttpContext, UserID))
            {
                return Utilities.RedirectToLogin();
            }

            try
            {
                using (var db = new Entities())
                {
                    var user = db.Users.FirstOrDefault(x => x.Id == UserID);
                    if (user != null)
                    {
                        var camera = db.Cameras.FirstOrDefault(x => x.Id == CameraID);
                        if (camera != null)
                        {
                            // Owner, state and time stamp are saved before the wearer is reported,
                            // so the assignment stands even when the report fails. An exception
                            // thrown by the post is caught below and returns NotFound, even though
                            // the change is already committed.
                            camera.User = user;
                            camera.State = BodyWornCamera.DAL.Camera.CameraState.ActiveAndBusy;
                            camera.StateTimeUTC = DateTime.UtcNow;
                            db.SaveChanges();

                            // The wearer report goes out only when a GlobalSettings row named
                            // OffloadServer exists. Its Value is placed as the host in an https
                            // URL.
                            var zenbevoServer = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");
                            if (zenbevoServer != null)
                            {
                                // wearer_name joins first and last name with one space, so "Ana"
                                // and "Lee" give "Ana Lee". A null CameraID or Name is sent as "".
                                var payload = JsonConvert.SerializeObject(new WearerPost
                                {
                                    wearer_name = user.FirstName + " " + user.LastName,
                                    device_id = camera.CameraID ?? "",
                                    encoder_name = camera.Name ?? ""
                                });
                                // .Result blocks the request thread until the post completes on
                                // the shared static client. A non-success status is only logged,
                                // and the action still returns Ok.
                                var response = httpClient.PostAsync($"https://{zenbevoServer.Value}/api/dock_controller/v1/wearer", new StringContent(payload, Encoding.UTF8, "application/json")).Result;
                                if (!response.IsSuccessStatusCode)
                                {
                                    Logger.Error($"We encountered an error posting data to edge vis: {response.StatusCode}, {response.Content.ReadAsStringAsync().Result}");
                                }
                            }

                            return Ok();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to assign camera with id: {CameraID} to user with id: {UserID}.");
            }
            return NotFound();
        }


        /// <summary>
        /// Shows the check-out form for one camera, or returns NotFound when the id matches no
        /// camera.
        /// </summary>
        [RequiresAdmin]
        public IActionResult CheckOutCamera (int id)
        {
            using (var db = new Entities())
            {
                var cam = db.Cameras.FirstOrDefault(x => x.Id == id);

                if (cam != null)
                {
                    var model = new CameraWebModel()
                    {
                        Camera = cam
                    };

                    return View(model);
                }
            }
            return NotFound();
        }

        /// <summary>
        /// Admin check-out by username rather than by user id. Both sides are lowercased, so
        /// "ADMIN" finds "admin". Like AssignCamera, it overwrites any current owner and state,
        /// saves, and then reports the wearer to the OffloadServer host.
        /// </summary>
        [RequiresAdmin]
        [HttpPost]
        public IActionResult CheckOutCamera(string Username, int CameraID)
        {
            try
            {
                using (var db = new Entities())
                {
                    var user = db.Users.FirstOrDefault(x => x.Username.ToLower() == Username.ToLower());
                    if (user != null)
                    {
                        var camera = db.Cameras.FirstOrDefault(x => x.Id == CameraID);
                        if (camera != null)
                        {
                            camera.User = user;
                            camera.State = BodyWornCamera.DAL.Camera.CameraState.ActiveAndBusy;
                            camera.StateTimeUTC = DateTime.UtcNow;
                            db.SaveChanges();

                            var zenbevoServer = db.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");
                            if (zenbevoServer != null)
                            {
                                var payload = JsonConvert.SerializeObject(new WearerPost
                                {
                                    wearer_name = user.FirstName + " " + user.LastName,
                                    device_id = camera.CameraID ?? "",
                                    encoder_name = camera.Name ?? ""
                                });
                                // Same report as in AssignCamera. A failed status is logged, and
                                // Ok is still returned.
                                var response = httpClient.PostAsync($"https://{zenbevoServer.Value}/api/dock_controller/v1/wearer", new StringContent(payload, Encoding.UTF8, "application/json")).Result;
                                if (!response.IsSuccessStatusCode)
                                {
                                    Logger.Error($"We encountered an error posting data to edge vis: {response.StatusCode}, {response.Content.ReadAsStringAsync().Result}");
                                }
                            }

                            return Ok();
                        }
                    }
                    else
                    {
                        // Only a missing user gets a message. A missing camera falls through to
                        // the plain NotFound at the end.
                        return NotFound("User not found.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to checkout camera with id: {CameraID} to user: {Username}.");
            }
            return NotFound();
        }

        /// <summary>
        /// Shows the check-in form for one camera, or returns NotFound for an unknown id.
        /// </summary>
        [RequiresAdmin]
        public IActionResult CheckInCamera(int id)
        {
            using (var db = new Entities())
            {
                var cam = db.Cameras.FirstOrDefault(x => x.Id == id);

                if (cam != null)
                {
                    var model = new CameraWebModel()
                    {
                        Camera = cam
                    };

                    return View(model);
                }
            }
            return NotFound();
        }

        /// <summary>
        /// Checks a camera in by setting its state to Busy and stamping the time. Username appears
        /// only in the error log. The camera's User link is left as it was, so the camera still
        /// carries its last user, and Busy is one of the states the checkedout filter lists.
        /// </summary>
        [RequiresAdmin]
        [HttpPost]
        public IActionResult CheckInCamera(string Username, int CameraID)
        {
            try
            {
                using (var db = new Entities())
                {
                    var camera = db.Cameras.FirstOrDefault(x => x.Id == CameraID);
                    if (camera != null)
                    {
                        camera.State = BodyWornCamera.DAL.Camera.CameraState.Busy;
                        camera.StateTimeUTC = DateTime.UtcNow;
                        db.SaveChanges();
                        return Ok();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to checkin camera with id: {CameraID} to user: {Username}.");
            }
            return NotFound();
        }
    }
}
