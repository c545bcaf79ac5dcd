/*
 * Wraps a list of encoder states in a JSON object under the key "encoders".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Results.Collections
{
    public class EncoderStatusCollection
    {
        [JsonPropertyName("encoders")]
        public List<EncoderStatus> Encoders { get; set; }
    }
}
