using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WebService.Helpers
{
	/// <summary>
	/// Time conversions for the NVR API.
	/// </summary>
	public static class DateTimeUtils
	{
		private static readonly Regex OffsetRegex = new Regex(@"^[+-]\d{4}$");

		/// <summary>
		/// Seconds since the Unix epoch, with the fraction of a second kept.
		/// </summary>
		public static double DateTimeToTimeStamp(DateTime dateTimeUtc)
		{
			return (DateTime.SpecifyKind(dateTimeUtc, DateTimeKind.Utc) - DateTime.UnixEpoch).TotalMilliseconds / 1000.0;
		}

		/// <summary>
		/// Gives the UTC offset ("+0100") of a time zone at the given time. The zone may be an
		/// offset already, or a Windows or IANA zone ID; an unknown zone gives "+0000".
		/// </summary>
		public static string TimezoneToUtcOffset(string timeZone, DateTime dateTimeUtc)
		{
			if (string.IsNullOrWhiteSpace(timeZone))
				return "+0000";

			if (OffsetRegex.IsMatch(timeZone))
				return timeZone;

			if (!TimeZoneInfo.TryFindSystemTimeZoneById(timeZone, out var zone))
				return "+0000";

			var offset = zone.GetUtcOffset(DateTime.SpecifyKind(dateTimeUtc, DateTimeKind.Utc));
			return (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm", CultureInfo.InvariantCulture);
		}
	}
}
