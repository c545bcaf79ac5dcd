using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using OffloadService.Helpers;
using OffloadService.Events;
using SharpAdbClient;
using SharpAdbClient.DeviceCommands;
using AndroidADBHelper;

namespace OffloadService.Drivers
{
    /// <summary>
    /// Implementation of device driver for BW600 in FileSystem mode
    /// </summary>
    public class BW600FileDriver : IBW600ADBDevice, IBelteViaADBDevice, IDisposable
    {
        /// <summary>
        /// Both the watcher and the directory scan use this pattern, so they see the same set of
        /// files.
        /// </summary>
        private const string METADATA_FILTER = "*.json";
        private const string DATABASE_FOLDER = "db";
        private const string DATABASE_NAME = "rec.db";

        private readonly ILogger _logger;
        /// <summary>
        /// Keyed by the full path of the JSON file, the same value handed out as
        /// DeviceData.TransportId. Only files that parsed get an entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, DeviceMetadata> _watchedFiles = new ConcurrentDictionary<string, DeviceMetadata>();

        private FileSystemWatcher? _watcher;

        private bool _disposedValue;

        public event EventHandler<MetadataEventArgs>? DeviceConnected;
        public event EventHandler<MetadataEventArgs>? DeviceDisconnected;

        public BW600FileDriver(ILogger<BW600FileDriver> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Any earlier watcher is torn down first, so calling this again for another folder drops
        /// the old devices without raising disconnect events for them.
        /// </summary>
        public void StartWatcher(string path)
        {
            StopWatcher();

            // The watcher must exist before the scan because GetAvailableMetadataFiles reads its
            // Path.
            _watcher = new FileSystemWatcher(path, METADATA_FILTER);
            // Files already present are announced here, once each. Events are enabled only after
            // this loop, so a file created during the scan is not reported.
            foreach ((string fullPath, DeviceMetadata metadata) in GetAvailableMetadataFiles())
            {
                _watchedFiles[fullPath] = metadata;

                // we do not check for virtual devices here as we always use file based (vs UI) configuration
                DeviceConnected?.Invoke(this, new MetadataEventArgs(metadata));
            }

            _watcher.Created += OnWatcherFileCreated;
            _watcher.Deleted += OnWatcherFileDeleted;
            _watcher.Renamed += OnWatcherFileRenamed;
            _watcher.Changed += OnWatcherFileChanged;

            // No watcher events fire before this point.
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Clears the tracked devices without raising DeviceDisconnected. Afterwards
        /// GetAvailableMetadataFiles fails until StartWatcher runs again.
        /// </summary>
        public void StopWatcher()
        {
            _watchedFiles.Clear();

            _watcher?.Dispose();
            _watcher = null;
        }

        private FileStream? WaitForFile(string path)
        {
            // Up to 10 attempts with a 50 ms pause between them, about 450 ms in all, to wait out
            // a writer still holding the file. FileNotFoundException is an IOException, so a
            // missing file is retried as well.
            for (int i = 1; i <= 10; i++)
            {
                try
                {
                    return File.OpenRead(path);
                }
                catch (IOException)
                {
                    // After the tenth failure the last IOException goes to the caller.
                    if (i == 10)
                    { 
                        throw;
                    }

                    // wait 50ms and try again
                    Thread.Sleep(50);
                }
            }

            return null;
        }

        /// <summary>
        /// An IOException left over from the retries is not caught here; only read and parse errors
        /// in the stream overload become null.
        /// </summary>
        private DeviceMetadata? ReadMetadata(string path)
        {
            using FileStream? stream = WaitForFile(path);

            return ReadMetadata(stream);
        }

        /// <summary>
        /// Any failure is logged and returns null. The reader disposes the stream. A file holding
        /// just the JSON literal null also yields null.
        /// </summary>
        private DeviceMetadata? ReadMetadata(Stream stream)
        {
            try
            {
                using StreamReader reader = new StreamReader(stream);
                string jsonString = reader.ReadToEnd();

                return JsonSerializer.Deserialize<DeviceMetadata>(jsonString);
            }
            catch (Exception e)
            {
                _logger.LogWarning(EventIds.FilePullError, e, "Cannot parse metadata");
                return null;
            }
        }

        /// <summary>
        /// Files that cannot be parsed are not tracked, so deleting them later raises no
        /// disconnect.
        /// </summary>
        private void OnWatcherFileCreated(object sender, FileSystemEventArgs e)
        {
            DeviceMetadata? metadata;
            try
            {
                metadata = ReadMetadata(e.FullPath);
            }
            catch (IOException ex)
            {
                _logger.LogWarning(EventIds.FilePullError, ex, "Cannot read metadata file {path}", e.FullPath);
                return;
            }
            if (metadata == null)
            {
                return;
            }

            // The indexer replaces any entry already held for this path.
            _watchedFiles[e.FullPath] = metadata;

            // we do not check for virtual devices here as we always use file based (vs UI) configuration
            DeviceConnected?.Invoke(this, new MetadataEventArgs(metadata));
        }

        /// <summary>
        /// Only re-keys an entry, with no connect or disconnect event. A file that was not tracked
        /// under its old name stays untracked after the rename.
        /// </summary>
        private void OnWatcherFileRenamed(object sender, RenamedEventArgs e)
        {
            if (!_watchedFiles.TryGetValue(e.OldFullPath, out DeviceMetadata? metadata))
            {
                return;
            }

            _watchedFiles.TryRemove(e.OldFullPath, out _);
            _watchedFiles[e.FullPath] = metadata;
        }

        private void OnWatcherFileDeleted(object sender, FileSystemEventArgs e)
        {
            // Untracked paths, such as files that never parsed, are ignored.
            if (!_watchedFiles.TryGetValue(e.FullPath, out DeviceMetadata? metadata))
            {
                return;
            }

            _watchedFiles.TryRemove(e.FullPath, out _);

            // we do not check for virtual devices here as we always use file based (vs UI) configuration
            DeviceDisconnected?.Invoke(this, new MetadataEventArgs(metadata));
        }

        /// <summary>
        /// A change is handled as a disconnect followed by a reconnect with freshly read metadata.
        /// If the new content does not parse, the device stays disconnected. Several Changed events
        /// for one write each produce such a pair.
        /// </summary>
        private void OnWatcherFileChanged(object sender, FileSystemEventArgs e)
        {
            OnWatcherFileDeleted(sender, e);
            OnWatcherFileCreated(sender, e);
        }

        /// <summary>
        /// Reads the folder afresh rather than the tracked map, so the result can list files the
        /// watcher has not yet handled.
        /// </summary>
        public List<DeviceData> GetAvailableDevices()
        {
            return GetAvailableMetadataFiles()
                .Select(x => new DeviceData
                {
                    // take the full file name as the ID - avoiding issues with wrongly formatted
                    // serial numbers
                    Serial = x.metadata.SerialNumber,
                    TransportId = x.fullPath,
                })
                .ToList();
        }

        public List<(string fullPath, DeviceMetadata metadata)> GetAvailableMetadataFiles()
        {
            List<(string fullPath, DeviceMetadata metadata)> metadataFiles = new List<(string fullPath, DeviceMetadata metadata)>();
            // Requires StartWatcher to have run; with no watcher the null-forgiving access throws.
            foreach (string jsonFile in Directory.GetFiles(_watcher!.Path, METADATA_FILTER))
            {
                DeviceMetadata? metadata = ReadMetadata(jsonFile);
                if (metadata != null)
                {
                    metadataFiles.Add((jsonFile, metadata));
                }
            }

            return metadataFiles;
        }

        public bool StartUSBDockApp(DeviceData device)
        {
            // noop
            return true;
        }

        public bool StartADBDockApp(DeviceData device)
        {
            _logger.LogTrace(EventIds.DockAppStarted, "Dock app started for filesystem device {serial}", device.Serial);
            return true;
        }

        public void EnableQAAssist(DeviceData device)
        {
            _logger.LogTrace(EventIds.QaAssistEnabled, "QA assist enabled for filesystem device {serial}", device.Serial);
        }

        public void DisableQAAssist(DeviceData device)
        {
            _logger.LogTrace(EventIds.QaAssistEnabled, "QA assist disabled for filesystem device {serial}", device.Serial);
        }

        public void SetOffloadProgress(DeviceData device, int percent)
        {
            _logger.LogTrace("Offload set to {percent}% for filesystem device {serial}", percent, device.Serial);
        }

        /// <summary>
        /// An unknown device yields an empty string rather than an error.
        /// </summary>
        public string GetEncoderName(DeviceData device)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return string.Empty;
            }

            return metadata.EncoderName;
        }

        public string GetRecordingsPassword(DeviceData device)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return string.Empty;
            }

            return metadata.RecordingsPassword;
        }

        /// <summary>
        /// Pulls Audit files from device.
        /// </summary>
        /// <returns>Always an empty list</returns>
        public List<string> PullAuditFiles(DeviceData device, string destinationPath)
        {
            // filesystem mode does not support Audit files
            return new List<string>();
        }

        /// <summary>
        /// Pulls Log files from device.
        /// </summary>
        /// <returns>Always an empty list</returns>
        public List<string> PullLogFiles(DeviceData device, string destinationPath)
        {
            // filesystem mode does not support Log files
            return new List<string>();
        }

        /// <summary>
        /// Callers must pass preserveFolderStructure as false, because the default of true throws.
        /// The source file is &lt;Path&gt;/db/rec.db.
        /// </summary>
        public bool PullRecordingDatabase(DeviceData device, string destinationPath, bool preserveFolderStructure = true)
        {
            if (preserveFolderStructure)
            {
                throw new NotSupportedException("preserveFolderStructure is expected to be false");
            }

            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            // destinationPath may be a folder or the target file itself. For example "out" becomes
            // "out/rec.db", while "out/rec.db" is kept as it is.
            string fileName = Path.GetFileName(destinationPath);
            if (fileName != DATABASE_NAME)
            {
                destinationPath = Path.Combine(destinationPath, DATABASE_NAME);
            }
            string deviceFile = Path.Combine(metadata.Path, DATABASE_FOLDER, DATABASE_NAME);
            // An existing destination is never overwritten; the call returns false instead.
            if (!File.Exists(deviceFile) || File.Exists(destinationPath))
            {
                return false;
            }

            try
            {
                File.Copy(deviceFile, destinationPath);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(EventIds.FilePullError, ex, "Cannot pull database for filesystem device {serial}", device.Serial);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the device copy at &lt;Path&gt;/db/rec.db; overwriting is allowed here, unlike
        /// in the pull.
        /// </summary>
        public bool PushRecordingDatabase(DeviceData device, string dbFilePath)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            if (!File.Exists(dbFilePath))
            {
                return false;
            }

            string deviceFile = Path.Combine(metadata.Path, DATABASE_FOLDER, DATABASE_NAME);
            try
            {
                File.Copy(dbFilePath, deviceFile, true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(EventIds.FilePushError, ex, "Cannot push database for filesystem device {serial}", device.Serial);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Callers must pass preserveFolderStructure as false. The source file is
        /// &lt;Path&gt;/archive/&lt;subfolder&gt;/&lt;csxFileName&gt;, where the subfolder is
        /// derived from the file name.
        /// </summary>
        public bool PullRecordingFile(DeviceData device, string csxFileName, string destinationPath, bool preserveFolderStructure = true)
        {
            if (preserveFolderStructure)
            {
                throw new NotSupportedException("preserveFolderStructure is expected to be false");
            }

            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            string subFolder = BelteViaADBDevice.DetermineCSXDirectoryFromFileName(csxFileName);
            // A name from which no subfolder can be derived is treated as not found.
            if (String.IsNullOrEmpty(subFolder))
            {
                return false;
            }

            if (String.IsNullOrEmpty(destinationPath))
            {
                // An empty destination means the process working directory.
                destinationPath = Directory.GetCurrentDirectory();
            }

            // For example "out" becomes "out/<csxFileName>"; a path already ending in that name is
            // kept.
            string fileName = Path.GetFileName(destinationPath);
            if (fileName != csxFileName)
            {
                destinationPath = Path.Combine(destinationPath, csxFileName);
            }

            string deviceFile = Path.Combine(metadata.Path, "archive", subFolder, csxFileName);
            // An existing destination is never overwritten; the call returns false instead.
            if (!File.Exists(deviceFile) || File.Exists(destinationPath))
            {
                return false;
            }

            try
            {
                File.Copy(deviceFile, destinationPath);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(EventIds.FilePullError, ex, "Cannot pull recording file {fileName} for filesystem device {serial}", csxFileName, device.Serial);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a given CSX file from the archive folder of the device.
        /// </summary>
        /// <param name="device">Device to delete from</param>
        /// <param name="csxFileName">csx file to delete</param>
        /// <returns>true of successful</returns>
        public bool DeleteRecordingFile(DeviceData device, string csxFileName)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            // Uses the same subfolder rule as PullRecordingFile, so a pulled file is deleted from
            // the place it was read.
            string subFolder = BelteViaADBDevice.DetermineCSXDirectoryFromFileName(csxFileName);
            if (String.IsNullOrEmpty(subFolder))
            {
                return false;
            }

            string deviceFile = Path.Combine(metadata.Path, "archive", subFolder, csxFileName);
            if (!File.Exists(deviceFile))
            {
                return false;
            }

            try
            {
                File.Delete(deviceFile);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(EventIds.FileDeleteError, ex, "Cannot delete recording file {fileName} for filesystem device {serial}", csxFileName, device.Serial);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the application folder of the device
        /// </summary>
        public bool DeleteAppFolderContent(DeviceData device)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            if (!Directory.Exists(metadata.Path))
            {
                return false;
            }

            try
            {
                // Removes the whole device folder, database and archive included, not only its
                // contents. The JSON file and the tracked entry remain, so later pulls return
                // false.
                Directory.Delete(metadata.Path, true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(EventIds.FileDeleteError, ex, "Cannot delete archive folder for filesystem device {serial}", device.Serial);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs are not kept in filesystem mode; succeeds for any known device
        /// </summary>
        public bool DeleteLogsFolderContent(DeviceData device)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the BW600 installed APK version.
        /// </summary>
        /// <param name="device">Device to check</param>
        /// <returns>APK version or empty on error</returns>
        public string GetInstalledAPKVersion(DeviceData device)
        {
            if (_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return metadata.ApkVersion;
            }

            return String.Empty;
        }

        /// <summary>
        /// Checks whether the device would accept an APK; nothing is installed in filesystem mode.
        /// </summary>
        /// <param name="device">Device to push the APK to</param>
        /// <param name="apkPath">APK file path</param>
        /// <param name="reinstall">Will reinstall APK when true even when installed APK version is the same version</param>
        /// <param name="allowDowngrade">Will downgrade APK version</param>
        /// <exception cref="PackageInstallationException">Is thrown on any failure</exception>
        public void InstallAPK(DeviceData device, string apkPath, bool reinstall, bool allowDowngrade)
        {
            // Returning without an exception means the install counts as accepted.
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                throw new PackageInstallationException("Device is not connected");
            }

            if (!metadata.ShouldAllowApkInstall)
            {
                throw new PackageInstallationException("Device does not allow installing APK packages");
            }
        }

        /// <summary>
        /// Logs a system clock sync for the device
        /// </summary>
        /// <param name="device">Device to sync time on</param>
        public void SyncSystemClock(DeviceData device)
        {
            _logger.LogTrace("Syncing system clock for filesystem device {serial}", device.Serial);
        }

        /// <summary>
        /// Returns device timezone as given in its metadata
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="windowsFormat">Not used in filesystem mode</param>
        /// <returns>Time zone or null for an unknown device.</returns>
        public string GetTimezone(DeviceData device, bool windowsFormat)
        {
            // windowsFormat is ignored; the stored string is returned as written in the JSON.
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return null;
            }

            return metadata.TimeZone;
        }

        /// <summary>
        /// Sets device timezone.
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="timezone">Time zone in IANA format</param>
        /// <returns>True on success</returns>
        public bool SetTimezone(DeviceData device, string timezone)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            _logger.LogTrace("Setting timezone to '{timezone}' for filesystem device {serial}", timezone, device.Serial);

            // Changes only the in-memory metadata and never rewrites the JSON. A later Changed
            // event or a restart brings back the value from the file.
            metadata.TimeZone = timezone;

            return true;
        }

        /// <summary>
        /// Stop encoder app (no-op)
        /// </summary>
        /// <param name="device">Device</param>
        public void StopEncoderApp(DeviceData device)
        {
        }

        /// <summary>
        /// Starts encoder app (no-op)
        /// </summary>
        /// <param name="device">Device</param>
        public void StartEncoderApp(DeviceData device)
        {
        }

        /// <summary>
        /// Returns a fixed sample of battery service content.
        /// </summary>
        /// <returns>Sample output in the format of "dumpsys battery".</returns>
        public string GetBatteryStatus(DeviceData device)
        {
            // The same text is returned for every device, known or not. Lines end in \r\n, so
            // parsers must accept CRLF.
            return  "Current Battery Service state:\r\n" +
                    "  AC powered: false\r\n" +
                    "  USB powered: true\r\n" +
                    "  Wireless powered: false\r\n" +
                    "  Max charging current: 500000\r\n" +
                    "  Max charging voltage: 5000000\r\n" +
                    "  Charge counter: 99\r\n" +
                    "  status: 2\r\n" +
                    "  health: 2\r\n" +
                    "  present: true\r\n" +
                    "  level: 87\r\n" +
                    "  scale: 100\r\n" +
                    "  voltage: 4353\r\n" +
                    "  temperature: 210\r\n" +
                    "  technology: Li-ion\r\n";
        }


        /// <summary>
        /// Accepts a config file; nothing is pushed in filesystem mode
        /// </summary>
        /// <param name="device">Device to push the Config to</param>
        /// <param name="configFilePath">Config file path</param>
        /// <returns>always true</returns>
        public bool PushConfigFile(DeviceData device, string configFilePath)
        {
            return true;
        }

        /// <summary>
        /// Determines if the USB Dock App is running (in the foreground or the background).
        /// </summary>
        /// <param name="device">Device to check</param>
        /// <returns>always true</returns>
        public bool IsUSBDockActivityRunning(DeviceData device)
        {
            // True even for a device that is not tracked.
            return true;
        }

        /// <summary>
        /// Determines if the ADB Dock App is running (in the foreground).
        /// </summary>
        /// <param name="device">Device to check</param>
        /// <returns>true if running</returns>
        public bool IsADBDockActivityRunning(DeviceData device)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if the ADB Dock Service is running (in the background).
        /// </summary>
        /// <param name="device">Device to check</param>
        /// <returns>true if running</returns>
        public bool IsADBDockServiceRunning(DeviceData device)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if device is still booting; filesystem devices never are
        /// </summary>
        /// <param name="device">Device to check</param>
        /// <returns>state</returns>
        public bool IsBooting(DeviceData device)
        {
            return false;
        }


        /// <summary>
        /// Accepts wearer metadata for a known device
        /// </summary>
        /// <param name="device">Device to push the wearer metadata to</param>
        /// <param name="wearerFilePath">Wearer file path</param>
        /// <returns>true on success</returns>
        public bool PushWearerFile(DeviceData device, string wearerFilePath)
        {
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return false;
            }

            // assume success
            return true;
        }

        /// <summary>
        /// Retrieves json content of current wearer config from device
        /// </summary>
        public string GetLastWearerConfig(DeviceData device)
        {
            // Unknown devices get an empty string; known ones always get the same placeholder
            // wearer.
            if (!_watchedFiles.TryGetValue(device.TransportId, out DeviceMetadata? metadata))
            {
                return String.Empty;
            }

            // return some fake data:
            WearerConfig config = new WearerConfig()
            {
                Wearer = new WearerConfig.NameConfig()
                {
                    Name = "TBD",
                    DisplayName = "TBD"
                }
            };
            return JsonSerializer.Serialize(config);
        }


        /// <summary>
        /// Clear wearer metadata from device (no-op)
        /// </summary>
        public void RemoveWearerConfig(DeviceData device)
        {
        }

        /// <summary>
        /// Only explicit disposal stops the watcher; repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    StopWatcher();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
