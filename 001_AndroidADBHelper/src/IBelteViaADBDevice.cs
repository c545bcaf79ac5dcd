/*
 * Contract for the BelteVia encoder app: starting and stopping it, transferring its recording
 * database and files, deleting files, clearing folders, and retrieving audit and log files.
 */
using SharpAdbClient;
using System.Collections.Generic;

namespace AndroidADBHelper
{
    public interface IBelteViaADBDevice : IADBDevice
    {
        void StopEncoderApp(DeviceData device);
        void StartEncoderApp(DeviceData device);
        bool PullRecordingDatabase(DeviceData device, string destinationPath, bool preserveFolderStructure = true);
        bool PushRecordingDatabase(DeviceData device, string dbFilePath);
        /// <summary>
        /// csxFileName must be a bare file name from which the archive subfolder can be derived.
        /// </summary>
        bool PullRecordingFile(DeviceData device, string csxFileName, string destinationPath, bool preserveFolderStructure = true);
        bool DeleteRecordingFile(DeviceData device, string csxFileName);
        bool DeleteAppFolderContent(DeviceData device);
        bool DeleteLogsFolderContent(DeviceData device);
        string GetInstalledAPKVersion(DeviceData device);
        List<string> PullAuditFiles(DeviceData device, string destinationPath);
        List<string> PullLogFiles(DeviceData device, string destinationPath);
    }
}
