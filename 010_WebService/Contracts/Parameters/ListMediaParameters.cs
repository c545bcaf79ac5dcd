using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Body of POST list_media: inclusive sequence bounds and devices, each optional.
    /// </summary>
    public class ListMediaParameters
    {
        [JsonPropertyName("start")]
        public uint? Start { get; set; }

        [JsonPropertyName("end")]
        public uint? End { get; set; }

        [JsonPropertyName("devices")]
        public List<string> Devices { get; set; }
    }
}
