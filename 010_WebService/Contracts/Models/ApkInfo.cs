namespace WebService.Contracts.Models
{
    /// <summary>
    /// Package facts read from an APK file.
    /// </summary>
    public class ApkInfo
    {
        public string PackageName { get; set; }

        public string Version { get; set; }

        public string VersionCode { get; set; }
    }
}
