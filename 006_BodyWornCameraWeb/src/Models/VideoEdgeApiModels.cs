/*
 * Nested data classes hold the bodies sent to and received from a camera service: unit info,
 * camera lists, recording metadata, media requests, notification lists and acknowledgements. They
 * carry no logic. The lowercase property names are used as written, and System.Text.Json by
 * default uses property names unchanged as JSON keys.
 */
using static BodyWornCamera.DAL.Definitions;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BodyWornCamera.Web.Models
{
    public class VideoEdgeApiModels
    {
        public class Info
        {
            public string? serial { get; set; }

            public string? model { get; set; }

            public string? version { get; set; }
        }

        public class CamerasList
        {
            /// <summary>
            /// Starts as an empty list, so a body that omits this key leaves an empty list rather
            /// than null.
            /// </summary>
            public List<Device> devices { get; set; } = new List<Device>();
        }

        public class Device
        {
            public string name { get; set; }

            public string ID { get; set; }

            public string model { get; set; }
        }

        public class Metadata
        {
            /// <summary>
            /// Device ID is the Camera Serial Number
            /// </summary>
            public string deviceID { get; set; }

            /// <summary>
            /// WearerID is User Number
            /// </summary>
            public string wearerID { get; set; }

            public double starttime { get; set; }

            public double endtime { get; set; }

            public string? timezone { get; set; }

            public string? signature { get; set; }

            public string? signature_algorithm { get; set; }

        }

        public class AcknowledgementsModel
        {
            /// <summary>
            /// Both lists start empty, so serializing a new instance writes both keys as empty
            /// arrays.
            /// </summary>
            public List<int> acknowledgements { get; set; } = new List<int>();

            public List<int> failures { get; set; } = new List<int>();
        }

        public class MediaRequest
        {
            /// <summary>
            /// Both bounds default to -1, which stays in place whenever the caller does not assign
            /// them.
            /// </summary>
            public int start { get; set; } = -1;

            public int end { get; set; } = -1;

            /// <summary>
            /// List of device IDs
            /// </summary>
            public List<string> devices { get; set; } = new List<string>();
        }

        public class Notification
        {
            public int seq { get; set; }

            /// <summary>
            /// Device ID is the Camera Serial Number
            /// </summary>
            public string deviceID { get; set; }

            public decimal starttime { get; set; }

            public decimal endtime { get; set; }

            public string metadata { get; set; }

            public string media { get; set; }

            /// <summary>
            /// A long holds sizes past the int limit of about 2.1 billion bytes.
            /// </summary>
            public long media_size { get; set; }
        }

        public class MediaList
        {
            /// <summary>
            /// Starts empty, so a response without notifications gives an empty list to loop over.
            /// </summary>
            public List<Notification> notifications { get; set; } = new List<Notification>();
        }
    }
}
