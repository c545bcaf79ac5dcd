using System;
using System.IO;
using WebService.Contracts.Enums;

namespace WebService.Contracts.Configuration
{
    /// <summary>
    /// Service wide settings, bound from the WebServiceOptions section of the settings.
    /// </summary>
    public class WebServiceOptions
    {
        /// <summary>
        /// Folder holding the settings file, its backup and (by default) the media and database. The
        /// DOCK_CONTROLLER_MEDIA_LOCATION environment value replaces the Windows default on machines
        /// where that folder cannot be written.
        /// </summary>
        public static string DefaultMediaLocation { get; } =
            Environment.GetEnvironmentVariable("DOCK_CONTROLLER_MEDIA_LOCATION") is { Length: > 0 } location
                ? location
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JALBERIO", "Dock Controller");

        public string MediaLocation { get; set; } = DefaultMediaLocation;

        public HttpAuthMode HttpAuthMode { get; set; } = HttpAuthMode.Digest;

        public string HttpRealm { get; set; } = "Dock Controller";

        /// <summary>
        /// MD5 of "admin:&lt;realm&gt;:&lt;password&gt;" as lowercase hex; the secret of both the
        /// Digest and the Basic authentication.
        /// </summary>
        public string HttpChecksum { get; set; }

        public Version MinimumPackageVersion { get; set; } = new Version(0, 0, 0);

        /// <summary>
        /// Base address of the kiosk API, ending in "/", e.g. https://host/api/kiosk/v1/.
        /// </summary>
        public string KioskAddress { get; set; }

        public bool DisableHttpEndpoints { get; set; }

        public CertificateGenerationMode CertificateGenerationMode { get; set; } = CertificateGenerationMode.Automatic;

        public int CertificateMonthLifespan { get; set; } = 12;

        public TimeSpan MaintenanceInterval { get; set; } = TimeSpan.FromHours(1);

        public TimeSpan NvrInactivityPeriod { get; set; } = TimeSpan.FromDays(7);

        public TimeSpan DuplicateCheckPeriod { get; set; } = TimeSpan.FromDays(7);
    }
}
