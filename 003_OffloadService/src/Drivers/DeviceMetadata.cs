/*
 * Describes one filesystem device as read from its JSON file; the driver looks it up to return
 * encoder name, password, APK version and time zone.
 */
namespace OffloadService.Drivers
{
    public class DeviceMetadata
    {
        public string SerialNumber { get; set; }

        public string Path { get; set; }

        public string Model { get; set; }

        public string EncoderName { get; set; }

        public string RecordingsPassword { get; set; }

        public string ApkVersion { get; set; }

        /// <summary>
        /// Defaults to true, so a JSON file that omits this property permits installs.
        /// </summary>
        public bool ShouldAllowApkInstall { get; set; } = true;

        public string TimeZone { get; set; }
    }
}
