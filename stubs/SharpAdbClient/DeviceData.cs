// Stand-in for SharpAdbClient's DeviceData and DeviceDataEventArgs: a device as the adb server lists it.
using System;

namespace SharpAdbClient
{
    public class DeviceData
    {
        public string Serial { get; set; }

        // The "device:" field of "host:devices-l"
        public string Name { get; set; }

        public string TransportId { get; set; }
    }

    public class DeviceDataEventArgs : EventArgs
    {
        public DeviceDataEventArgs(DeviceData device)
        {
            Device = device;
        }

        public DeviceData Device { get; }
    }
}
