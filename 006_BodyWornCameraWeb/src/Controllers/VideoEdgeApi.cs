/*
 * Serves an HTTP API that lets a client read the kiosk's identity, its cameras and their wearers,
 * and the recorded videos. It then lets the client download each video and confirm that it has
 * received it. The main flow starts at list_media, which returns one notification per video that
 * has not been acknowledged. Each notification carries metadata and media paths that point at
 * /assets/metadata and /assets/media by video Id. The client then posts those Ids to
 * acknowledge_transfer, which marks the videos Acknowledged so later list_media calls leave them
 * out. Each action opens its own Entities context and disposes it when the action exits, so no
 * state is kept between requests.
 */
using BodyWornCamera.DAL;
using BodyWornCamera.Web.Helpers;
using static BodyWornCamera.Web.Models.VideoEdgeApiModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace BodyWornCamera.Web.Controllers
{
    /// <summary>
    /// The attribute sits on the class, so it applies to every action below with the realm "BWC
    /// Api".
    /// </summary>
    [VideoEdgeApi(BasicRealm = "BWC Api")]
    public class VideoEdgeApi : Controller
    {
        [Route("/api/venvr/v1/list_info")]
        public IActionResult GetInfo()
        {
            using (var entities = new Entities())
            {
                var info = new Info()
                {
                    version = "1.0",
                    model = "BWC Kiosk",
                    serial = entities.GlobalSettings.FirstOrDefault(x => x.Name == "VideoEdgeSerial")?.Value ?? ""
                };

                return Content(JsonConvert.SerializeObject(info));
            }
        }

        [Route("/api/venvr/v1/get_wearer")]
        public IActionResult GetWearer(string encoder_name)
        {
            using (var entities = new Entities())
            {
                // The encoder name is matched exactly against CameraID. The user is loaded eagerly
                // because the name is read after the query.
                var camera = entities.Cameras.Include(x => x.User).FirstOrDefault(x => x.CameraID == encoder_name);
                if(camera != null)
                {
                    var user = camera.User;
                    if(user != null)
                    {
                        // Returns plain text, not JSON, for example "Jane Doe". A camera with no
                        // assigned user falls through to 404, the same as an unknown camera.
                        return Content($"{user.FirstName} {user.LastName}");
                    }
                }
            }

            return NotFound();
        }

        [Route("/api/venvr/v1/list_devices")]
        public IActionResult GetDevices(string nvrid)
        {
            using (var entities = new Entities())
            {
                var model = new CamerasList()
                {
                    devices = entities.Cameras.Select(x => new Device
                    {
                        ID = x.CameraID,
                        model = x.Model,
                        name = x.Name
                    }).ToList()
                };

                return Content(JsonConvert.SerializeObject(model));
            }
        }

        [HttpPost]
        [Route("/api/venvr/v1/list_media")]
        public IActionResult GetAllMedia(string nvrid, [FromBody]MediaRequest mediaRequest)
        {
            using (var entities = new Entities())
            {
                // Acknowledged videos are excluded before any other filter, so the list holds only
                // videos that are still waiting for acknowledgement.
                var videos = entities.Videos.Where(x => x.State != Video.VideoState.Acknowledged);
                if (mediaRequest != null)
                {
                    // A value of -1 means no bound on that side. Both bounds are inclusive, so
                    // start=5 and end=9 selects Ids 5 through 9.
                    if(mediaRequest.start != -1)
                    {
                        videos = videos.Where(x => x.Id >= mediaRequest.start);
                    }

                    if(mediaRequest.end != -1)
                    {
                        videos = videos.Where(x => x.Id <= mediaRequest.end);
                    }

                    // An empty or null device list means all cameras, not none.
                    if(mediaRequest.devices != null && mediaRequest.devices.Count > 0)
                    {
                        videos = videos.Where(x => mediaRequest.devices.Any(y => y == x.Camera.CameraID));
                    }
                }

                var model = new MediaList()
                {
                    notifications = videos.Select(x => new Notification
                    { 
                        deviceID = x.Camera.CameraID,
                        starttime = x.RecordingStart.ToUnixTimeStamp(),
                        endtime = x.RecordingEnd.ToUnixTimeStamp(),
                        seq = x.Id,
                        metadata = string.Format("/assets/metadata/?Id={0}", x.Id),
                        media = string.Format("/assets/media/?Id={0}", x.Id),
                        media_size = new FileInfo(x.Path).Length
                    }).ToList()
                };

                return Content(JsonConvert.SerializeObject(model));
            }
        }

        [Route("/assets/metadata")]
        public IActionResult GetMetadata(int Id)
        {
            using (var entities = new Entities())
            {
                var video = entities.Videos.Include(x => x.Camera).Include(x => x.User).FirstOrDefault(x => x.Id == Id);
                if(video != null)
                {
                    // The timezone is always reported as +0000. wearerID is null when the video
                    // has no user.
                    var metadata = new Metadata
                    {
                        deviceID = video.Camera.CameraID,
                        signature_algorithm = "SHA256",
                        wearerID = video.User?.Username,
                        timezone = "+0000",
                        starttime = video.RecordingStart.ToUnixTimeStamp(),
                        endtime = video.RecordingEnd.ToUnixTimeStamp(),
                        signature = SHA.GenerateFileSHA256(video.Path)
                    };

                    return Content(JsonConvert.SerializeObject(metadata));
                }
            }

            return NotFound();
        }

        [Route("/assets/media")]
        public IActionResult GetMedia(int Id)
        {
            using (var entities = new Entities())
            {
                var video = entities.Videos.FirstOrDefault(x => x.Id == Id);
                if(video != null)
                {
                    // Streams the file from its stored path with a fixed video/mp4 content type.
                    return new PhysicalFileResult(video.Path, "video/mp4");
                }
            }

            return NotFound();
        }

        [HttpPost]
        [Route("/api/venvr/v1/acknowledge_transfer")]
        public IActionResult AcknowledgeTransfer(string nvrid, [FromBody]AcknowledgementsModel acknowledgements)
        {
            using (var entities = new Entities())
            {
                // Ids with no matching video are skipped silently, and repeated Ids just set the
                // same state again.
                foreach(var id in acknowledgements.acknowledgements)
                {
                    var video = entities.Videos.FirstOrDefault(x => x.Id == id);
                    if(video != null)
                    {
                        video.State = Video.VideoState.Acknowledged;
                    }
                }
                // A single SaveChanges call writes all state changes from this request together.
                entities.SaveChanges();
            }

            return Ok();
        }
    }
}
