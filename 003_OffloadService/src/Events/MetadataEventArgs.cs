using System;
using OffloadService.Drivers;

namespace OffloadService.Events
{
    /// <summary>
    /// A file-system device that appeared or went away.
    /// </summary>
    public class MetadataEventArgs : EventArgs
    {
        public MetadataEventArgs(DeviceMetadata metadata)
        {
            Metadata = metadata;
        }

        public DeviceMetadata Metadata { get; }
    }
}
