namespace WebService.Contracts.Models
{
    /// <summary>
    /// An APK waiting to be installed on a device.
    /// </summary>
    public class ApkPackage
    {
        public string Version { get; set; }

        public byte[] Data { get; set; }
    }
}
