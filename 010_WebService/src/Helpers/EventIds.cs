/*
 * Holds fixed event IDs for the web service's log entries, grouped in blocks of ten by subject:
 * 1000 system and configuration, 1010 certificates, 1020 requests, 1030 APK parsing, 1040 media,
 * 1050 acknowledgements, 1060 NVRs, 1070 uploads and 1080 kiosk notifications.
 */
using Microsoft.Extensions.Logging;

namespace WebService.Helpers
{
	/// <summary>
	/// Event identifiers of the dock controller's log entries (also the Windows event log IDs).
	/// </summary>
	public static class EventIds
	{
		/// <summary>
		/// Each EventId pairs its number with the field's name through nameof, so renaming a field
		/// changes the logged name but not the number.
		/// </summary>
		public static readonly EventId SystemIssue = new EventId(1000, nameof(SystemIssue));
		public static readonly EventId SystemConfigIssue = new EventId(1001, nameof(SystemConfigIssue));
		public static readonly EventId SystemConfigChanged = new EventId(1002, nameof(SystemConfigChanged));
		public static readonly EventId CertificateInfo = new EventId(1010, nameof(CertificateInfo));
		public static readonly EventId CertificateIssue = new EventId(1011, nameof(CertificateIssue));
		public static readonly EventId RequestReceived = new EventId(1020, nameof(RequestReceived));
		public static readonly EventId ApkParseIssue = new EventId(1030, nameof(ApkParseIssue));
		public static readonly EventId MediaAddIssue = new EventId(1040, nameof(MediaAddIssue));
		public static readonly EventId MediaRemoved = new EventId(1041, nameof(MediaRemoved));
		public static readonly EventId MediaRemoveIssue = new EventId(1042, nameof(MediaRemoveIssue));
		public static readonly EventId AcknowledgementAddIssue = new EventId(1050, nameof(AcknowledgementAddIssue));
		public static readonly EventId NoNvr = new EventId(1060, nameof(NoNvr));
		public static readonly EventId NvrRemoved = new EventId(1061, nameof(NvrRemoved));
		/// <summary>
		/// The numbers appear in the written log entries, so changing one splits the same event
		/// across two IDs in existing logs; new events take a free number in their subject's block.
		/// </summary>
		public static readonly EventId UploadsRemoved = new EventId(1070, nameof(UploadsRemoved));
		public static readonly EventId UploadsRemoveIssue = new EventId(1071, nameof(UploadsRemoveIssue));
		public static readonly EventId KioskNotificationSent = new EventId(1080, nameof(KioskNotificationSent));
		public static readonly EventId KioskNotificationIssue = new EventId(1081, nameof(KioskNotificationIssue));
	}
}
