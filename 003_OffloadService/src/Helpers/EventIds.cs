/*
 * Fixed log event identifiers for the offload service, each pairing a number in the 2000 range
 * with its own field name. Ids are grouped by tens: device connection, device offload, dock app
 * and device reads, per-file steps, configuration changes, wearer changes, APK updates and
 * accessory mode. Log filters and queries can match on these numbers, so an existing value must
 * not change or be reused.
 */
using Microsoft.Extensions.Logging;

namespace OffloadService.Helpers
{
    /// <summary>
    /// Event identifiers of the offload service's log entries.
    /// </summary>
    public static class EventIds
    {
        /// <summary>
        /// nameof gives each event the same name as its field. Renaming a field changes the logged
        /// name but keeps the id.
        /// </summary>
        public static readonly EventId DeviceConnected = new EventId(2000, nameof(DeviceConnected));
        public static readonly EventId DeviceDisconnected = new EventId(2001, nameof(DeviceDisconnected));
        /// <summary>
        /// Paired events in a group use consecutive numbers: started, then finished, then error.
        /// </summary>
        public static readonly EventId DeviceOffloadStarted = new EventId(2010, nameof(DeviceOffloadStarted));
        public static readonly EventId DeviceOffloadFinished = new EventId(2011, nameof(DeviceOffloadFinished));
        public static readonly EventId DeviceOffloadError = new EventId(2012, nameof(DeviceOffloadError));
        /// <summary>
        /// The 2020s are sequential single events, not started/finished pairs, and cover the dock
        /// app, QA assist, and reads of time zone, battery and wearer data.
        /// </summary>
        public static readonly EventId DockAppStarted = new EventId(2020, nameof(DockAppStarted));
        public static readonly EventId DockAppError = new EventId(2021, nameof(DockAppError));
        public static readonly EventId QaAssistEnabled = new EventId(2022, nameof(QaAssistEnabled));
        public static readonly EventId TimezoneError = new EventId(2023, nameof(TimezoneError));
        public static readonly EventId BatteryStatusError = new EventId(2024, nameof(BatteryStatusError));
        public static readonly EventId WearerReadWarning = new EventId(2025, nameof(WearerReadWarning));
        /// <summary>
        /// FileList opens the 2030s. Each step that follows takes two numbers, a started id and
        /// then its error id, except offload, which pairs started with finished.
        /// </summary>
        public static readonly EventId FileList = new EventId(2030, nameof(FileList));
        public static readonly EventId FileOffloadStarted = new EventId(2031, nameof(FileOffloadStarted));
        public static readonly EventId FileOffloadFinished = new EventId(2032, nameof(FileOffloadFinished));
        public static readonly EventId FilePullStarted = new EventId(2033, nameof(FilePullStarted));
        public static readonly EventId FilePullError = new EventId(2034, nameof(FilePullError));
        public static readonly EventId FilePushStarted = new EventId(2035, nameof(FilePushStarted));
        public static readonly EventId FilePushError = new EventId(2036, nameof(FilePushError));
        public static readonly EventId FileTranscodeStarted = new EventId(2037, nameof(FileTranscodeStarted));
        public static readonly EventId FileTranscodeError = new EventId(2038, nameof(FileTranscodeError));
        public static readonly EventId FileUploadStarted = new EventId(2039, nameof(FileUploadStarted));
        public static readonly EventId FileUploadError = new EventId(2040, nameof(FileUploadError));
        public static readonly EventId FileDeleteStarted = new EventId(2041, nameof(FileDeleteStarted));
        public static readonly EventId FileDeleteError = new EventId(2042, nameof(FileDeleteError));
        /// <summary>
        /// Configuration and wearer changes each take a started, finished and error id at the start
        /// of their own group of ten.
        /// </summary>
        public static readonly EventId ConfigChangeStarted = new EventId(2050, nameof(ConfigChangeStarted));
        public static readonly EventId ConfigChangeFinished = new EventId(2051, nameof(ConfigChangeFinished));
        public static readonly EventId ConfigChangeError = new EventId(2052, nameof(ConfigChangeError));
        public static readonly EventId WearerChangeStarted = new EventId(2060, nameof(WearerChangeStarted));
        public static readonly EventId WearerChangeFinished = new EventId(2061, nameof(WearerChangeFinished));
        public static readonly EventId WearerChangeError = new EventId(2062, nameof(WearerChangeError));
        /// <summary>
        /// APK updates follow the same started, finished and error pattern at 2070.
        /// </summary>
        public static readonly EventId ApkUpdateStarted = new EventId(2070, nameof(ApkUpdateStarted));
        public static readonly EventId ApkUpdateFinished = new EventId(2071, nameof(ApkUpdateFinished));
        public static readonly EventId ApkUpdateError = new EventId(2072, nameof(ApkUpdateError));
        /// <summary>
        /// Accessory mode has a single event at the start of the 2080 group.
        /// </summary>
        public static readonly EventId AccessoryModeSent = new EventId(2080, nameof(AccessoryModeSent));
    }
}
