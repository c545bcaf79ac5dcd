/*
 * Serves a kiosk JSON API. Three GET actions read users, cameras and global settings and return
 * them serialized with Newtonsoft. One POST action updates or creates camera records from dock
 * notifications. Each action opens and disposes its own Entities context, so no database state is
 * shared between calls. The ZenbeVoServer global setting decides whether any encoders are listed
 * and supplies the server value for both the encoder and configuration responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BodyWornCamera.DAL;
using BodyWornCamera.Web.Helpers;
using BodyWornCamera.Web.Models;
using static BodyWornCamera.Web.Models.ApiModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace BodyWornCamera.Web.Controllers
{
    [VideoEdgeApi(BasicRealm = "BWC Api")]
    public class Api : Controller
    {
        [Route("/api/kiosk/v1/wearers")]
        public IActionResult GetWearers()
        {
            using (var ctx = new BodyWornCamera.DAL.Entities())
            {
                var items = new List<Wearer>();

                // Loads every user, and each one is reported as active. String concatenation
                // treats a null name part as empty, so a user without a first name gives " Smith".
                var users = ctx.Users.ToList();

                foreach(var user in users) 
                {
                    items.Add(new Wearer 
                    {
                        active = true,
                        wearer_id = user.Id.ToString(),
                        wearer_name = user.FirstName + " " + user.LastName
                    });
                }

                // Content with a string sends the serialized JSON as-is, so the field names are
                // exactly the model's property names.
                return Content(JsonConvert.SerializeObject(items));
            }
        }

        [Route("/api/kiosk/v1/encoders")]
        public IActionResult GetEncoders()
        {
            using (var ctx = new BodyWornCamera.DAL.Entities())
            {
                var items = new List<EncoderResponse>();
                // Without an "ZenbeVoServer" setting the encoder list stays empty, even when
                // cameras exist.
                var zenbevo = ctx.GlobalSettings.FirstOrDefault(x => x.Name == "ZenbeVoServer");
                if(zenbevo != null)
                {
                    // Include loads each camera's User in the same query so the wearer name can be
                    // built. A camera with no user gives a wearer_name of a single space through
                    // the null-conditional access.
                    var cameras = ctx.Cameras.Include(x => x.User).ToList();

                    foreach (var camera in cameras)
                    {
                        // Any state other than Undocked or Unknown counts as docked, so Docked
                        // reports true.
                        items.Add(new EncoderResponse
                        {
                            docked = camera.State != Camera.CameraState.Undocked && camera.State != Camera.CameraState.Unknown,
                            zenbevo_server = zenbevo.Value,
                            encoder_name = camera.CameraID,
                            wearer_name = camera.User?.FirstName + " " + camera.User?.LastName
                        });
                    }
                }

                return Content(JsonConvert.SerializeObject(items));
            }
        }

        [Route("/api/kiosk/v1/configuration")]
        public IActionResult GetConfiguration()
        {
            using (var ctx = new BodyWornCamera.DAL.Entities())
            {
                var configuration = new KioskConfiguration();
                // Both settings are optional, and a missing one adds no entry to its server list.
                var zenbevo = ctx.GlobalSettings.FirstOrDefault(x => x.Name == "ZenbeVoServer");
                if (zenbevo != null)
                {
                    configuration.zenbevo_servers.Add(new ZenbevoServer { zenbevo_server = zenbevo.Value });

                }
                var offload = ctx.GlobalSettings.FirstOrDefault(x => x.Name == "OffloadServer");
                if(offload != null)
                {
                    configuration.offload_servers.Add(new OffloadServer { offload_server = offload.Value });
                }
                return Content(JsonConvert.SerializeObject(configuration));
            }
        }

        [Route("/api/kiosk/v1/dock_notification")]
        [HttpPost]
        public IActionResult DockNotification([FromBody] List<Notification> notifications)
        {
            using(var ctx = new BodyWornCamera.DAL.Entities())
            {
                foreach(var notification in notifications)
                {
                    // The search checks tracked-but-unsaved cameras first, because nothing is
                    // saved until the end. If a request has two notifications for one new
                    // encoder_name, the second updates the camera added by the first instead of
                    // inserting a duplicate.
                    var fromKiosk = ctx.Cameras.Local.FirstOrDefault(x => x.CameraID == notification.encoder_name)
                        ?? ctx.Cameras.FirstOrDefault(x => x.CameraID == notification.encoder_name);
                    if(fromKiosk != null)
                    {
                        fromKiosk.State = notification.docked ? Camera.CameraState.Docked : Camera.CameraState.Undocked;
                    }
                    else
                    {
                        // The Id is one more than the larger of the saved maximum and the pending
                        // maximum. With a saved maximum of 7, two new cameras in one request get 8
                        // and then 9, and an empty table starts at 1.
                        var camera = ctx.Cameras.Add(new Camera
                        {
                            Id = Math.Max(ctx.Cameras.Any() ? ctx.Cameras.Max(x => x.Id) : 0,
                                ctx.Cameras.Local.Any() ? ctx.Cameras.Local.Max(x => x.Id) : 0) + 1,
                            BatteryLevel = 0,
                            CameraID = notification.encoder_name,
                            Model = "",
                            Name = notification.encoder_name,
                            Password = "",
                            RemainingTimeOnState = 0,
                            TotalSpaceMB = 0,
                            StateTimeUTC = DateTime.UtcNow,
                            State = notification.docked ? Camera.CameraState.Docked : Camera.CameraState.Undocked
                        }).Entity;

                        // Each newly created camera also gets a Setting row linked to it, numbered
                        // the same way.
                        ctx.Settings.Add(new Setting
                        {
                            Id = Math.Max(ctx.Settings.Any() ? ctx.Settings.Max(x => x.Id) : 0,
                                ctx.Settings.Local.Any() ? ctx.Settings.Local.Max(x => x.Id) : 0) + 1,
                            Camera = camera
                        });
                        
                    }
                }

                // All state changes and inserts are committed together, and if saving throws, none
                // of them persist. An empty list saves nothing and still returns 200.
                ctx.SaveChanges();

                return Ok();
            }
        }
    }
}
