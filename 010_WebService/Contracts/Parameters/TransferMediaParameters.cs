using System;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Body of POST add_media: a file on this machine moved into the media store.
    /// </summary>
    public class TransferMediaParameters
    {
        [JsonPropertyName("source")]
        public string Source { get; set; }

        [JsonPropertyName("device_id")]
        public string DeviceId { get; set; }

        [JsonPropertyName("wearer_name")]
        public string WearerName { get; set; }

        [JsonPropertyName("start_time_utc")]
        public DateTime StartTimeUtc { get; set; }

        [JsonPropertyName("end_time_utc")]
        public DateTime EndTimeUtc { get; set; }

        [JsonPropertyName("time_zone")]
        public string TimeZone { get; set; }
    }
}
