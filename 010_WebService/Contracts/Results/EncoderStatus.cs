using System.Text.Json.Serialization;

namespace WebService.Contracts.Results
{
    /// <summary>
    /// State of one encoder as the dock controller API reports it.
    /// </summary>
    public class EncoderStatus
    {
        [JsonPropertyName("device_id")]
        public string DeviceId { get; set; }

        [JsonPropertyName("encoder_name")]
        public string EncoderName { get; set; }

        [JsonPropertyName("is_docked")]
        public bool IsDocked { get; set; }

        /// <summary>
        /// Battery level in percent.
        /// </summary>
        [JsonPropertyName("battery")]
        public int Battery { get; set; }

        /// <summary>
        /// Undocked, Error, Downloading (offload running) or Ready.
        /// </summary>
        [JsonPropertyName("status")]
        public string Status { get; set; }

        [JsonPropertyName("offload_progress")]
        public double OffloadProgress { get; set; }

        [JsonPropertyName("wearer_name")]
        public string WearerName { get; set; }

        [JsonPropertyName("pending_config")]
        public bool PendingConfig { get; set; }
    }
}
