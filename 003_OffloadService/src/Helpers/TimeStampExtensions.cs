using System;

namespace OffloadService.Helpers
{
    public static class TimeStampExtensions
    {
        /// <summary>
        /// Converts a camera time stamp (milliseconds since the Unix epoch, UTC) to a UTC DateTime.
        /// </summary>
        public static DateTime TimeStampToDateTime(this long timeStamp)
        {
            return DateTime.UnixEpoch.AddMilliseconds(timeStamp);
        }
    }
}
