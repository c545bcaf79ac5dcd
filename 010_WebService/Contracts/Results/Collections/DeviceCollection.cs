/*
 * Wraps the device list in a JSON object under the key "devices".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Results.Collections
{
    public class DeviceCollection
    {
        [JsonPropertyName("devices")]
        public List<Device> Devices { get; set; }
    }
}
