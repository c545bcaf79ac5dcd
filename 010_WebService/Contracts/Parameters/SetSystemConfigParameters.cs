using System.Text.Json;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Body of POST system_config: settings merged into or replacing appsettings.json.
    /// </summary>
    public class SetSystemConfigParameters
    {
        [JsonPropertyName("config")]
        public JsonElement Config { get; set; }

        [JsonPropertyName("merge")]
        public bool MergeWithExistingConfig { get; set; } = true;

        public override string ToString() => $"Merge: {MergeWithExistingConfig}\n{Config}";
    }
}
