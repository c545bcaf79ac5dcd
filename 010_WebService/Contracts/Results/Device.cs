using System.Text.Json.Serialization;

namespace WebService.Contracts.Results
{
    /// <summary>
    /// A device as list_devices reports it to NVRs.
    /// </summary>
    public class Device
    {
        [JsonPropertyName("ID")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("model")]
        public string Model { get; set; }
    }
}
