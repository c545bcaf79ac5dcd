using System;

namespace OffloadService.Helpers
{
    /// <summary>
    /// A transcoded recording: the file written and the times its header carries (UTC).
    /// </summary>
    public class TranscodeResult
    {
        public string Path { get; set; } = "";

        public DateTime StartTimeUtc { get; set; }

        public DateTime EndTimeUtc { get; set; }
    }
}
