using System.Text.Json;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// An encoder configuration as stored for a device and returned by encoder_config.
    /// </summary>
    public class EncoderConfigParameters
    {
        [JsonPropertyName("password")]
        public string Password { get; set; }

        [JsonPropertyName("config")]
        public JsonElement Config { get; set; }
    }
}
