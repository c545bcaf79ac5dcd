using System;
using System.IO;
using WebService.Contracts.Configuration;

namespace OffloadService.Helpers
{
    /// <summary>
    /// Settings of the offload service, bound from the OffloadServiceOptions section.
    /// </summary>
    public class OffloadServiceOptions
    {
        /// <summary>
        /// Folder watched for file-system devices (one JSON metadata file per device). Empty
        /// disables the file driver.
        /// </summary>
        public string? FileWatchFolder { get; set; }

        /// <summary>
        /// Where recordings that cannot be offloaded are kept, with what tells why.
        /// </summary>
        public string QuarantineLocation { get; set; } = Path.Combine(WebServiceOptions.DefaultMediaLocation, "Quarantine");

        /// <summary>
        /// Most devices offloaded at once; missing or not positive means no limit.
        /// </summary>
        public int? MaxConcurrentOffloads { get; set; }

        /// <summary>
        /// Sets each docked device to the time zone of this machine.
        /// </summary>
        public bool SyncTimezone { get; set; } = true;

        /// <summary>
        /// Pause between two status checks of a docked device.
        /// </summary>
        public TimeSpan UpdateInterval { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// How long a failed offload waits to see whether it failed because the device left.
        /// </summary>
        public TimeSpan CancellationCheckInterval { get; set; } = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Pause between two looks for USB devices to switch to accessory mode.
        /// </summary>
        public TimeSpan DetectInterval { get; set; } = TimeSpan.FromSeconds(5);
    }
}
