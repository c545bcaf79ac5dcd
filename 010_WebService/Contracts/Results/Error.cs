using System.Text.Json.Serialization;

namespace WebService.Contracts.Results
{
    /// <summary>
    /// Body of a failed request.
    /// </summary>
    public class Error
    {
        public Error(string description)
        {
            Description = description;
        }

        [JsonPropertyName("description")]
        public string Description { get; set; }
    }
}
