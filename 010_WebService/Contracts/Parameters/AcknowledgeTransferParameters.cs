using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Body of POST acknowledge_transfer: sequence numbers fetched, and those that failed.
    /// </summary>
    public class AcknowledgeTransferParameters
    {
        [JsonPropertyName("acknowledgements")]
        public List<uint> Acknowledgements { get; set; }

        [JsonPropertyName("failures")]
        public List<uint> Failures { get; set; }
    }
}
