/***
* This package manager allows ADB installs with "-d" to allow version downgrades
***/
using Microsoft.Extensions.Logging;
using SharpAdbClient;
using SharpAdbClient.DeviceCommands;
using System;
using System.Reflection;

namespace AndroidADBHelper
{
    /// <summary>
    /// Reaches the base class's non-public validation, upload and removal helpers and its client
    /// field through reflection, so it can build its own pm install command.
    /// </summary>
    public class CustomPackageManager : PackageManager
    {
        private readonly MethodInfo _validateMethod;
        private readonly MethodInfo _syncMethod;
        private readonly MethodInfo _removeMethod;
        private readonly IAdbClient _client;

        public CustomPackageManager(IAdbClient client, DeviceData device, bool thirdPartyOnly = false, Func<IAdbClient, DeviceData, ISyncService>? syncServiceFactory = null, bool skipInit = false, ILogger<PackageManager>? logger = null) : base(client, device, thirdPartyOnly, syncServiceFactory, skipInit, logger)
        {
            // Each helper is looked up by name once per instance; GetMethod returns null when the
            // library has no member with that name.
            _validateMethod = typeof(PackageManager).GetMethod("ValidateDevice", BindingFlags.Instance | BindingFlags.NonPublic);
            _syncMethod = typeof(PackageManager).GetMethod("SyncPackageToDevice", BindingFlags.Instance | BindingFlags.NonPublic);
            _removeMethod = typeof(PackageManager).GetMethod("RemoveRemotePackage", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo? clientField = typeof(PackageManager).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
            // Reads the base class's private client field after the base constructor has run; the
            // result is null if the field is not found.
            _client = clientField?.GetValue(this) as IAdbClient;
        }

        /// <summary>
        /// Order matters: the device is validated, the APK is uploaded to a temporary remote path
        /// and installed from there, and the temporary copy is then removed.
        /// </summary>
        public void InstallPackage(string packageFilePath, bool reinstall, bool allowDowngrade)
        {
            this.ValidateDevice();

            // Sync the package file to a temporary directory
            string filePath = this.SyncPackageToDevice(packageFilePath);

            // Install the sideloaded application
            this.InstallRemotePackage(filePath, reinstall, allowDowngrade);

            // Remove the temporary file
            this.RemoveRemotePackage(filePath);
        }

        public void InstallRemotePackage(string remoteFilePath, bool reinstall, bool allowDowngrade)
        {
            this.ValidateDevice();

            InstallReceiver? receiver = new InstallReceiver();
            // Each flag carries a trailing space, so reinstall and allowDowngrade both true give
            // pm install -r -d followed by the remote path.
            string arguments = reinstall ? "-r " : string.Empty;
            string allowDowngradeParam = allowDowngrade ? "-d " : string.Empty;
            string command = "pm install " + arguments + allowDowngradeParam + remoteFilePath;

            _client.ExecuteShellCommand(this.Device, command, receiver);

            // Any error message captured by the receiver is raised as a
            // PackageInstallationException.
            if (!string.IsNullOrEmpty(receiver.ErrorMessage))
            {
                throw new PackageInstallationException(receiver.ErrorMessage);
            }
        }

        private void ValidateDevice()
        {
            // Invoke wraps any exception thrown by the target method in a
            // TargetInvocationException.
            this._validateMethod.Invoke(this, Array.Empty<object>());
        }

        private string SyncPackageToDevice(string packageFilePath)
        {
            return this._syncMethod.Invoke(this, new object[] { packageFilePath }) as string;
        }

        private void RemoveRemotePackage(string remoteFilePath)
        {
            this._removeMethod.Invoke(this, new object[] { remoteFilePath });
        }
    }
}
