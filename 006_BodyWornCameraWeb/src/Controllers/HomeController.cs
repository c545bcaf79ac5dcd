/*
 * Routes the root request either to a camera wearer's self-assignment page or to the camera list,
 * and renders the error view. A private seeding routine fills an Entities context with placeholder
 * cameras, settings, users and video rows. It saves after each group so that later groups can
 * query the rows the earlier ones added. The class-level BasicAuthentication attribute applies to
 * every action here.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using BodyWornCamera.DAL;
using BodyWornCamera.Web.Models;
using Microsoft.AspNetCore.Authorization;
using BodyWornCamera.Web.Helpers;

namespace BodyWornCamera.Web.Controllers
{
    [BasicAuthentication]
    public class HomeController : Controller
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public HomeController()
        {

        }

        public IActionResult Index()
        {
            // When routing supplied a CameraWearerID value, it is forwarded unchanged as the Id
            // route value of User/SelfAssignUser; any other request lands on Camera/Index.
            if (ControllerContext.RouteData.Values.ContainsKey("CameraWearerID"))
            {
                var cameraWearerID = ControllerContext.RouteData.Values["CameraWearerID"];

                return RedirectToAction("SelfAssignUser", "User", new { Id = cameraWearerID });
            }
            else
            {
                return RedirectToAction("Index", "Camera");
            }
        }

        /// <summary>
        /// Seeds placeholder data for ids 1 to 29 in three passes: cameras with their settings,
        /// then users, then videos. Each pass looks rows up through the database, so the
        /// SaveChanges between passes is what makes rows from an earlier pass visible to the
        /// lookups of a later one.
        /// </summary>
        private void MockObjects()
        {
            using (Entities db = new Entities())
            {
                Random rnd = new Random();

                for (int i = 1; i < 30; ++i)
                {
                    // The name check keeps repeated runs from adding a second camera with the same
                    // number; an existing Camera 5 is left as it is and gets no new setting
                    // either.
                    if (db.Cameras.FirstOrDefault(x => x.Name == $"Camera {i}") == null)
                    {
                        // Random.Next excludes its upper bound, so battery level is 0..99, the
                        // state cast receives 0..8 and the state time lies 1 to 10798 seconds
                        // before now.
                        var newCamera = db.Cameras.Add(new Camera()
                        {
                            Id = i,
                            Name = $"Camera {i}",
                            CameraID = $"ZCAM-123-{i}",
                            Model = $"Mock Model-{i}",
                            BatteryLevel = rnd.Next(0, 100),
                            TotalSpaceMB = rnd.Next(1, 2000000),
                            State = (Camera.CameraState)rnd.Next(0, 9),
                            StateTimeUTC = DateTime.UtcNow.AddSeconds(-rnd.Next(1, 10799)),
                            RemainingTimeOnState = rnd.Next(1, 10799),
                        }).Entity;

                        var newSetting = db.Settings.Add(new Setting()
                        {
                            Id = i,
                            Camera = newCamera
                        });
                    }
                }

                db.SaveChanges();


                // Numbering resumes after the current user count: with 4 users stored, users 5..29
                // are tried, and none at all once 29 or more exist; the username check still skips
                // any that are already present.
                for (int i = db.Users.Count() + 1; i < 30; ++i)
                {
                    if (db.Users.FirstOrDefault(x => x.Username == $"Username{i}") == null)
                    {
                        var newUser = db.Users.Add(new User()
                        {
                            FirstName = $"First{i}",
                            LastName = $"LastName{i}",
                            Username = $"Username{i}",
                            Email = $"test{i}@mail.example",
                            Type = (User.UserType)rnd.Next(0, 2),
                            Id = i,
                            Photo = new byte[1],
                            Password = "test",
                        }).Entity;

                        // rnd.Next(1, 30) yields 1..29, matching the camera ids seeded above; if
                        // that camera row is absent, the user is saved without a camera.
                        var randomCamera = rnd.Next(1, 30);
                        var fetchCamera = db.Cameras.FirstOrDefault(x => x.Id == randomCamera);

                        if (fetchCamera != null)
                        {
                            newUser.Cameras.Add(fetchCamera);
                        }
                    }
                }

                db.SaveChanges();

                // Videos are seeded only when the template file exists. Each row i needs both
                // camera i and user i, and gets its own numbered copy of the template, which is
                // made once and reused on later runs.
                if (System.IO.File.Exists(@"C:\VideoStorage\RandomVideo.mp4"))
                {
                    for (int i = 1; i < 30; ++i)
                    {
                        if (db.Videos.FirstOrDefault(x => x.Id == i) == null)
                        {
                            var fetchCamera = db.Cameras.FirstOrDefault(x => x.Id == i);

                            if (fetchCamera != null)
                            {
                                var fetchUser = db.Users.FirstOrDefault(x => x.Id == i);

                                if (fetchUser != null)
                                {
                                    if (!System.IO.File.Exists(@"C:\VideoStorage\RandomVideo" + i.ToString() + ".mp4"))
                                    {
                                        System.IO.File.Copy(@"C:\VideoStorage\RandomVideo.mp4", @"C:\VideoStorage\RandomVideo" + i.ToString() + ".mp4");
                                    }

                                    var newVideo = db.Videos.Add(new Video()
                                    {
                                        Camera = fetchCamera,
                                        User = fetchUser,
                                        Id = i,
                                        Path = @"C:\VideoStorage\RandomVideo" + i.ToString() + ".mp4",
                                        RecordingStart = DateTime.UtcNow.AddSeconds(-rnd.Next(1, 10799)),
                                        RecordingEnd = DateTime.UtcNow,
                                        State = Video.VideoState.Saved
                                    });
                                }
                            }
                        }
                    }

                    db.SaveChanges();
                }
            }
        }


        /// <summary>
        /// Caching is disabled so each error response carries the identifier of its own request;
        /// the current Activity id is preferred, and the ASP.NET Core trace identifier is used when
        /// no Activity is running.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }


    }
}
