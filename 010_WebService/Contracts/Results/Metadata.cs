using System.Text.Json.Serialization;

namespace WebService.Contracts.Results
{
    /// <summary>
    /// Metadata of one media item (assets/metadata). Times are Unix seconds; the time zone is an
    /// offset such as "+0100".
    /// </summary>
    public class Metadata
    {
        [JsonPropertyName("deviceID")]
        public string DeviceId { get; set; }

        [JsonPropertyName("wearerID")]
        public string WearerId { get; set; }

        [JsonPropertyName("starttime")]
        public double StartTime { get; set; }

        [JsonPropertyName("endtime")]
        public double EndTime { get; set; }

        [JsonPropertyName("timezone")]
        public string TimeZone { get; set; }

        [JsonPropertyName("signature")]
        public string Signature { get; set; }

        [JsonPropertyName("signature_algorithm")]
        public string SignatureAlgorithm { get; set; }
    }
}
