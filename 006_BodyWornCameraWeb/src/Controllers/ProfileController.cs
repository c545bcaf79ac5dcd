/*
 * Lets administrators list, view, edit, create and delete camera profiles stored in the Profiles
 * table. Each action opens its own Entities context and maps between the Profile entity and
 * ProfileWebModel field by field. The entity's Current-prefixed, RecordMode and RecordThreshold
 * fields correspond to differently named model fields. The single-profile view replaces the three
 * stored passwords with asterisks of equal length, and ProfileSave treats an all-asterisk value as
 * that mask and keeps the stored password. Deletion takes two steps: a confirmation view, then a
 * POST that removes the row.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using NLog;
using BodyWornCamera.DAL;
using BodyWornCamera.Web.Models;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using BodyWornCamera.Web.Helpers;

namespace BodyWornCamera.Web.Controllers
{
    public class ProfileController : Controller
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [RequiresAdmin]
        public IActionResult ProfileList()
        {

            // ToList loads every profile before Select runs, so the mapping into ProfileWebModel
            // happens in memory rather than being translated into a query. The second ToList
            // materialises the result before the context is disposed; password fields are passed
            // through as stored.
            using (Entities db = new Entities())
            {
                return View(
                        db.Profiles.ToList().Select(x => new ProfileWebModel()
                        {
                            Id = x.Id,
                            Name = x.Name,
                            Resolution = x.CurrentResolution,
                            FPS = x.CurrentFPS,
                            AspectRatio = x.CurrentAspectRatio,

                            EnableWifi = x.EnableWifi,
                            AutoConfigIP = x.AutoConfigIP,
                            SSID = x.SSID,
                            SSIDPassword = x.SSIDPassword,
                            ServerAddress = x.ServerAddress,
                            ServerEncoderPassword = x.ServerEncoderPassword,
                            AllowSecureConnection = x.AllowSecureConnection,
                            UseDeviceNameAsEncoderName = x.UseDeviceNameAsEncoderName,

                            CustomAPNSettings = x.CustomAPNSettings,
                            APN = x.APN,
                            APNName = x.APNName,
                            APNUsername = x.APNUsername,
                            APNPassword = x.APNPassword,

                            EnableRecordingOnStartup = x.EnableRecordingOnStartup,

                            RecordWhileStreaming = x.RecordWhileStreaming,
                            RecordingMode = x.RecordMode,
                            AlarmThreshold = x.RecordThreshold,

                            EnableAudioPreRecording = x.EnableAudioPreRecording,
                            EnableAudioPostRecording = x.EnableAudioPostRecording,
                            PreRecordingDuration = x.PreRecordingDuration,
                            PostRecordingDuration = x.PostRecordingDuration,

                            RecordingAllowSecureConnection = x.RecordingAllowSecureConnection,
                            EnableLEDS = x.EnableLEDS,
                            EnableAudioRecording = x.EnableAudioRecording,
                            EnableSilentModeOnStartup = x.EnableSilentModeOnStartup,
                            EnableLocationServices = x.EnableLocationServices,
                        }).ToList()
                    );
            }
        }

        [RequiresAdmin]
        public IActionResult ProfileOverview(int Id)
        {
            using (Entities db = new Entities())
            {
                var profileFetch = db.Profiles.FirstOrDefault(x => x.Id == Id);
                // An unknown Id does not produce 404 here; the view is rendered with an empty
                // ProfileWebModel instead.
                if (profileFetch != null)
                {
                    // Masking keeps only the length: a stored password of 8 characters is sent as
                    // eight asterisks. ProfileSave later recognises that value and leaves the
                    // stored password alone.
                    return View(new ProfileWebModel()
                    {
                        Id = profileFetch.Id,
                        Name = profileFetch.Name,
                        Resolution = profileFetch.CurrentResolution,
                        FPS = profileFetch.CurrentFPS,
                        AspectRatio = profileFetch.CurrentAspectRatio,

                        EnableWifi = profileFetch.EnableWifi,
                        AutoConfigIP = profileFetch.AutoConfigIP,
                        SSID = profileFetch.SSID,
                        SSIDPassword = new string('*', profileFetch.SSIDPassword.Length),
                        ServerAddress = profileFetch.ServerAddress,
                        ServerEncoderPassword = new string('*', profileFetch.ServerEncoderPassword.Length),
                        AllowSecureConnection = profileFetch.AllowSecureConnection,
                        UseDeviceNameAsEncoderName = profileFetch.UseDeviceNameAsEncoderName,

                        CustomAPNSettings = profileFetch.CustomAPNSettings,
                        APN = profileFetch.APN,
                        APNName = profileFetch.APNName,
                        APNUsername = profileFetch.APNUsername,
                        APNPassword = new string('*', profileFetch.APNPassword.Length),

                        EnableRecordingOnStartup = profileFetch.EnableRecordingOnStartup,

                        RecordWhileStreaming = profileFetch.RecordWhileStreaming,
                        RecordingMode = profileFetch.RecordMode,
                        AlarmThreshold = profileFetch.RecordThreshold,

                        EnableAudioPreRecording = profileFetch.EnableAudioPreRecording,
                        EnableAudioPostRecording = profileFetch.EnableAudioPostRecording,
                        PreRecordingDuration = profileFetch.PreRecordingDuration,
                        PostRecordingDuration = profileFetch.PostRecordingDuration,
                        RecordingAllowSecureConnection = profileFetch.RecordingAllowSecureConnection,
                        EnableLEDS = profileFetch.EnableLEDS,
                        EnableAudioRecording = profileFetch.EnableAudioRecording,
                        EnableSilentModeOnStartup = profileFetch.EnableSilentModeOnStartup,
                        EnableLocationServices = profileFetch.EnableLocationServices
                    });
                }
            }


            return View(new ProfileWebModel());
        }


        [RequiresAdmin]
        [HttpPost]
        public IActionResult ProfileCache(ProfileWebModel model, String ViewName)
        {
            return View(ViewName, model);
        }


        [RequiresAdmin]
        [HttpPost]
        public IActionResult ProfileSave(ProfileWebModel model)
        {
            try
            {

                // A blank or whitespace-only name is rejected before any database access.
                if (String.IsNullOrWhiteSpace(model.Name))
                {
                    return BadRequest("Invalid profile name.");
                }

                using (Entities db = new Entities())
                {
                    Profile profile = null;

                    // Id 0 marks a new profile. Its duplicate check lowercases both sides, so
                    // "Day" clashes with an existing "day". The update branch compares names with
                    // == instead and excludes the profile's own row, so saving a profile under its
                    // current name is not a conflict.
                    if (model.Id == 0)
                    {
                        profile = db.Profiles.FirstOrDefault(x => x.Name.ToLower() == model.Name.ToLower());

                        if (profile != null)
                        {
                            return Conflict("Profile name already exists.");
                        }

                        profile = new Profile();
                    }
                    else
                    {
                        // An update must target an existing row; an unknown Id answers 404 before
                        // any field is copied.
                        profile = db.Profiles.FirstOrDefault(x => x.Id == model.Id);

                        if (profile == null)
                        {
                            return NotFound($"Profile with Id: {model.Id}, not found.");
                        }

                        if (db.Profiles.FirstOrDefault(x => x.Id != profile.Id && x.Name == model.Name) != null)
                        {
                            return Conflict("Profile name already exists.");
                        }
                    }

                    // Fields are copied in place onto the loaded or new entity. Every rejection
                    // above returns before this point, so a refused request changes nothing.
                    profile.Name = model.Name;
                    profile.CurrentResolution = model.Resolution;
                    profile.CurrentFPS = model.FPS;
                    profile.CurrentAspectRatio = model.AspectRatio;

                    profile.EnableWifi = model.EnableWifi;
                    profile.AutoConfigIP = model.AutoConfigIP;
                    // Free-text fields that are null, empty or whitespace are stored as empty
                    // strings, so these columns never receive null from this method.
                    profile.SSID = !string.IsNullOrWhiteSpace(model.SSID) ? model.SSID : "";

                    // A null value, or one made only of asterisks such as the eight-character mask
                    // from ProfileOverview, leaves the stored password untouched. Any other value
                    // replaces it; on a new profile, skipping this branch means no password is
                    // assigned here.
                    if (model.SSIDPassword != null && !Regex.IsMatch(model.SSIDPassword, "^[*]+$"))
                    {
                        profile.SSIDPassword = model.SSIDPassword != null ? model.SSIDPassword : "";
                    }

                    profile.ServerAddress = !string.IsNullOrWhiteSpace(model.ServerAddress) ? model.ServerAddress : "";

                    // Same mask rule as the SSID password: null or all asterisks keeps the current
                    // value.
                    if (model.ServerEncoderPassword != null && !Regex.IsMatch(model.ServerEncoderPassword, "^[*]+$"))
                    {
                        profile.ServerEncoderPassword = model.ServerEncoderPassword != null ? model.ServerEncoderPassword : "";
                    }

                    profile.AllowSecureConnection = model.AllowSecureConnection;
                    profile.UseDeviceNameAsEncoderName = model.UseDeviceNameAsEncoderName;

                    profile.CustomAPNSettings = model.CustomAPNSettings;
                    profile.APN = !string.IsNullOrWhiteSpace(model.APN) ? model.APN : "";
                    profile.APNName = !string.IsNullOrWhiteSpace(model.APNName) ? model.APNName : "";
                    profile.APNUsername = !string.IsNullOrWhiteSpace(model.APNUsername) ? model.APNUsername : "";

                    // Same mask rule again for the APN password.
                    if (model.APNPassword != null && !Regex.IsMatch(model.APNPassword, "^[*]+$"))
                    {
                        profile.APNPassword = model.APNPassword != null ? model.APNPassword : "";
                    }

                    profile.EnableRecordingOnStartup = model.EnableRecordingOnStartup;

                    profile.RecordWhileStreaming = model.RecordWhileStreaming;
                    // The model's RecordingMode and AlarmThreshold are stored under the entity's
                    // RecordMode and RecordThreshold names, mirroring the read mapping in
                    // ProfileList and ProfileOverview.
                    profile.RecordMode = model.RecordingMode;
                    profile.RecordThreshold = model.AlarmThreshold;

                    profile.EnableAudioPreRecording = model.EnableAudioPreRecording;
                    profile.EnableAudioPostRecording = model.EnableAudioPostRecording;
                    profile.PreRecordingDuration = model.PreRecordingDuration;
                    profile.PostRecordingDuration = model.PostRecordingDuration;

                    profile.RecordingAllowSecureConnection = model.RecordingAllowSecureConnection;
                    profile.EnableLEDS = model.EnableLEDS;
                    profile.EnableAudioRecording = model.EnableAudioRecording;
                    profile.EnableSilentModeOnStartup = model.EnableSilentModeOnStartup;
                    profile.EnableLocationServices = model.EnableLocationServices;

                    // Only a new entity needs Add. An existing one has been tracked by the context
                    // since it was loaded, so SaveChanges writes its changed fields without
                    // further calls.
                    if (model.Id == 0)
                    {
                        db.Profiles.Add(profile);
                    }

                    db.SaveChanges();

                    return Ok();
                }
            }
            catch (Exception ex)
            {
                // Any exception from lookup or save is logged with the posted profile name, and
                // the caller then gets 404 rather than a server error status.
                Logger.Error(ex, $"Failed to apply profile {model.Name}.");
            }

            return NotFound();
        }

        [RequiresAdmin]
        public IActionResult DeleteProfile(int Id)
        {
            using (Entities db = new Entities())
            {
                var profileFetch = db.Profiles.FirstOrDefault(x => x.Id == Id);

                if (profileFetch != null)
                {
                    return View(new ProfileWebModel()
                    {
                        Id = Id,
                        Name = profileFetch.Name
                    });
                }
            }

            return NotFound();
        }

        [RequiresAdmin]
        [HttpPost]
        public IActionResult DeleteProfileConfirmed(int Id)
        {
            try
            {
                using (Entities db = new Entities())
                {
                    // Lookup and removal happen in one statement. If no row has that Id, Remove
                    // receives null; that exception, like any failure while saving, is logged and
                    // turned into 400 instead of 200.
                    db.Profiles.Remove(db.Profiles.FirstOrDefault(x => x.Id == Id));

                    db.SaveChanges();

                    return Ok();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to delete profile with id: {Id}");

                return BadRequest();
            }
        }
    }
}
