namespace WebService.Contracts.Models
{
    /// <summary>
    /// What the offload service needs to know about a registered device: whether it is docked,
    /// how far its offload is, and the changes waiting for it.
    /// </summary>
    public class DeviceStatus
    {
        public bool IsDocked { get; set; }

        public double OffloadProgress { get; set; }

        public string PendingConfig { get; set; }

        public string PendingWearerName { get; set; }

        public ApkPackage PendingPackage { get; set; }
    }
}
