using System.Text.Json.Serialization;

namespace WebService.Contracts.Results
{
    /// <summary>
    /// One media item as list_media reports it to NVRs. Times are Unix seconds.
    /// </summary>
    public class Notification
    {
        [JsonPropertyName("seq")]
        public uint SequenceNumber { get; set; }

        [JsonPropertyName("deviceID")]
        public string DeviceId { get; set; }

        [JsonPropertyName("starttime")]
        public double StartTime { get; set; }

        [JsonPropertyName("endtime")]
        public double EndTime { get; set; }

        [JsonPropertyName("metadata")]
        public string Metadata { get; set; }

        [JsonPropertyName("media")]
        public string Media { get; set; }

        [JsonPropertyName("media_size")]
        public long MediaSize { get; set; }
    }
}
