// Stand-in for SharpAdbClient's PackageManager, InstallReceiver, PackageInstallationException and the
// ExecuteShellCommand extension: installs a package by copying it to the device and running "pm install".
// 001's CustomPackageManager reaches ValidateDevice, SyncPackageToDevice, RemoveRemotePackage and the
// "client" field by reflection, so they keep these names.
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading;

namespace SharpAdbClient.DeviceCommands
{
    public class PackageManager
    {
        private const string TempInstallationDirectory = "/data/local/tmp/";
        private readonly IAdbClient client;
        private readonly Func<IAdbClient, DeviceData, ISyncService> syncServiceFactory;

        // The package list is never read here, so thirdPartyOnly and skipInit change nothing
        public PackageManager(IAdbClient client, DeviceData device, bool thirdPartyOnly = false, Func<IAdbClient, DeviceData, ISyncService> syncServiceFactory = null, bool skipInit = false, ILogger<PackageManager> logger = null)
        {
            this.client = client ?? throw new ArgumentNullException(nameof(client));
            Device = device ?? throw new ArgumentNullException(nameof(device));
            this.syncServiceFactory = syncServiceFactory ?? ((c, d) => new SyncService(AdbClient.Connect(), d));
        }

        public DeviceData Device { get; }

        private void ValidateDevice()
        {
            if (string.IsNullOrEmpty(Device.Serial))
            {
                throw new ArgumentOutOfRangeException(nameof(Device), "The device has no serial number");
            }
        }

        // Copies the local package to the device's temporary folder and returns its remote path
        private string SyncPackageToDevice(string localFilePath)
        {
            ValidateDevice();
            string remoteFilePath = TempInstallationDirectory + Path.GetFileName(localFilePath);
            using (ISyncService sync = syncServiceFactory(client, Device))
            using (Stream stream = File.OpenRead(localFilePath))
            {
                sync.Push(stream, remoteFilePath, 420, File.GetLastWriteTime(localFilePath), null, CancellationToken.None);
            }
            return remoteFilePath;
        }

        private void RemoveRemotePackage(string remoteFilePath)
        {
            client.ExecuteShellCommand(Device, "rm \"" + remoteFilePath + "\"", null);
        }
    }

    // "pm install" ends with "Success", or with "Failure [REASON]" or "Error: ..."
    public class InstallReceiver : IShellOutputReceiver
    {
        private bool _success;

        public string ErrorMessage { get; private set; }

        public void AddOutput(string line)
        {
            if (line.StartsWith("Success"))
            {
                _success = true;
            }
            else if (line.StartsWith("Failure") || line.StartsWith("Error"))
            {
                ErrorMessage = line;
            }
        }

        public void Flush()
        {
            if (!_success && ErrorMessage == null)
            {
                ErrorMessage = "Unknown failure";
            }
        }
    }

    public class PackageInstallationException : Exception
    {
        public PackageInstallationException(string message) : base(message)
        {
        }
    }

    public static class DeviceExtensions
    {
        public static void ExecuteShellCommand(this IAdbClient client, DeviceData device, string command, IShellOutputReceiver receiver)
        {
            client.ExecuteRemoteCommand(command, device, receiver);
        }
    }
}
