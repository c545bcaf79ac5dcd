/*
 * Converts a DateTime to whole seconds since the Unix epoch in UTC, truncated.
 */
using System;

namespace BodyWornCamera.Web.Helpers
{
    public static class DateTimeHelpers
    {
        public static int ToUnixTimeStamp(this DateTime dateTime)
        {
            return (int)dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
