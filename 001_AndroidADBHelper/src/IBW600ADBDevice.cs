/*
 * Contract for BW600-specific operations, adding dock activity control, QA assist, offload
 * progress, status files and configuration file transfer to the BelteVia contract.
 */
using SharpAdbClient;

namespace AndroidADBHelper
{
    public interface IBW600ADBDevice : IBelteViaADBDevice
    {
        bool IsUSBDockActivityRunning(DeviceData device);
        bool IsADBDockActivityRunning(DeviceData device);
        bool IsADBDockServiceRunning(DeviceData device);
        bool StartUSBDockApp(DeviceData device);
        bool StartADBDockApp(DeviceData device);
        void EnableQAAssist(DeviceData device);
        void DisableQAAssist(DeviceData device);
        /// <summary>
        /// The implementation clamps values outside 0..100.
        /// </summary>
        void SetOffloadProgress(DeviceData device, int percent);
        string GetEncoderName(DeviceData device);
        string GetRecordingsPassword(DeviceData device);
        bool PushConfigFile(DeviceData device, string configFilePath);
        bool PushWearerFile(DeviceData device, string wearerFilePath);
        string GetLastWearerConfig(DeviceData device);
        void RemoveWearerConfig(DeviceData device);
    }
}
