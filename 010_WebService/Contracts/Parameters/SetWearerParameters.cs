/*
 * Binds the snake_case JSON keys device_id, encoder_name and wearer_name of the wearer request to
 * the three string properties by name.
 */
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Body of POST wearer.
    /// </summary>
    public class SetWearerParameters
    {
        [JsonPropertyName("device_id")]
        public string DeviceId { get; set; }

        [JsonPropertyName("encoder_name")]
        public string EncoderName { get; set; }

        [JsonPropertyName("wearer_name")]
        public string WearerName { get; set; }
    }
}
