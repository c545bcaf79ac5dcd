using System.Text.Json.Serialization;

namespace OffloadService.Helpers
{
    /// <summary>
    /// The camera's wearer file (last_wearer.json read from it, ev_wearer.json pushed to it).
    /// </summary>
    public class WearerConfig
    {
        [JsonPropertyName("wearer")]
        public NameConfig? Wearer { get; set; }

        public class NameConfig
        {
            [JsonPropertyName("name")]
            public string? Name { get; set; }

            [JsonPropertyName("displayName")]
            public string? DisplayName { get; set; }
        }
    }
}
