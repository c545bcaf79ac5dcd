using System;

namespace WebService.Contracts.Parameters
{
    /// <summary>
    /// Query of POST upload_media (deviceId, wearerName, startTimeUtc, endTimeUtc, timeZone).
    /// </summary>
    public class UploadMediaParameters
    {
        public string DeviceId { get; set; }

        public string WearerName { get; set; }

        public DateTime StartTimeUtc { get; set; }

        public DateTime EndTimeUtc { get; set; }

        public string TimeZone { get; set; }
    }
}
