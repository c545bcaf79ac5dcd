/*
 * Contract for basic operations on attached Android devices, implemented by ADBDevice.
 */
using SharpAdbClient;
using System.Collections.Generic;

namespace AndroidADBHelper
{
    public interface IADBDevice
    {
        List<DeviceData> GetAvailableDevices();
        /// <summary>
        /// Every operation except GetAvailableDevices takes its target device explicitly.
        /// </summary>
        void InstallAPK(DeviceData device, string apkPath, bool reinstall, bool allowDowngrade);
        void SyncSystemClock(DeviceData device);
        string GetTimezone(DeviceData device, bool windowsFormat);
        bool SetTimezone(DeviceData device, string timezone);
        string GetBatteryStatus(DeviceData device);
        bool IsBooting(DeviceData device);
    }
}
