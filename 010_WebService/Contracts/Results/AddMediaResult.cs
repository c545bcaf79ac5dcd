using System.Text.Json.Serialization;

namespace WebService.Contracts.Results
{
    /// <summary>
    /// Outcome of adding a media file: its sequence number and stored path, or that it was
    /// already received.
    /// </summary>
    public class AddMediaResult
    {
        [JsonPropertyName("seq")]
        public uint? Id { get; set; }

        [JsonPropertyName("destination")]
        public string Destination { get; set; }

        [JsonPropertyName("is_duplicated")]
        public bool IsDuplicated { get; set; }
    }
}
