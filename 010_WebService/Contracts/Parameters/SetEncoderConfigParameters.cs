using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Body of POST encoder_config. No devices means every known device.
    /// </summary>
    public class SetEncoderConfigParameters
    {
        [JsonPropertyName("devices")]
        public List<string> Devices { get; set; }

        [JsonPropertyName("password")]
        public string Password { get; set; }

        [JsonPropertyName("config")]
        public JsonElement Config { get; set; }
    }
}
