/*
 * Specializes the BelteVia device access for BW600 units. It recognizes their connect and
 * disconnect events and forwards them to registered listeners, and it wraps the dock activities,
 * the QA assist flag, offload progress, encoder name, recordings password and the wearer and
 * config JSON files. Listeners live in a list guarded by _listenerLock. Registering one also
 * starts the inherited connection monitor if it is not running, after which the overridden connect
 * and disconnect handlers notify a snapshot of the list. Most status values are exchanged as small
 * files in the adb subfolder of the encoder app's files directory, where a file's presence alone
 * can act as a flag.
 */
using SharpAdbClient;
using System.Collections.Generic;
using System.IO;

namespace AndroidADBHelper
{
    public class BW600ADBDevice : BelteViaADBDevice, IBW600ADBDevice
    {
        /// <summary>
        /// Guards every read and write of _listeners, so registration and the snapshots taken by
        /// the event handlers never see the list half-changed.
        /// </summary>
        private readonly object _listenerLock = new object();
        private readonly List<IBW600ADBDeviceListener> _listeners = new List<IBW600ADBDeviceListener>();
        private static string BW600_ADB_DEVICE_NAME = "BW600";
        /// <summary>
        /// Serials starting with this prefix are treated as BW600 in connect and disconnect events.
        /// </summary>
        private static string BW600_JALBERIO_SERIAL_SUPPLIER_PREFIX = "D15"; // This prefix is assigned to JALBERIO
        private static string BW600_DOCK_ACTIVITY = "com.beltevia.dock.DockActivity";
        private static string BW600_ADB_DOCK_ACTIVITY = "com.beltevia.adbdock.ADBDockActivity";
        private static string BW600_USB_DOCK_ACTIVITY = "com.beltevia.dock.usb.USBDockActivity";
        private static string BW600_EV_CONFIG_JSON_FILE_NAME = "ev_config.json";
        private static string BW600_EV_CONFIG_JSON_FILE_PATH = "/sdcard/";
        private static string BW600_QA_ASSIST_FILE_NAME = ".qa_assist";
        private static string BW600_QA_ASSIST_FILE_PATH = "/storage/emulated/0/Android/data/" + BELTEVIA_ENCODER_PACKAGE_NAME + "/files/";
        private static string BW600_FW_US_VARIANT_IDENTIFIER = "_US_";
        /// <summary>
        /// The dock's status files live here; DeleteAppFolderContent in the base class keeps this
        /// folder when it clears the app files.
        /// </summary>
        private static string BW600_ADB_STATUS_DIRECTORY = BELTEVIA_FILES_DIRECTORY + "/adb";
        private static string BW600_ADB_STATUS_OFFLOAD_PROGRESS_FILE = "progress";
        private static string BW600_ADB_STATUS_ENCODER_NAME_FILE = "encname";
        private static string BW600_ADB_STATUS_RECORDINGS_PASSWORD_FILE = "recordingpw";
        private static string BW600_ADB_STATUS_SERVICE_RUNNING_FILE = "servicerunning";
        private static string BW600_EV_WEARER_JSON_FILE_NAME = "ev_wearer.json";
        private static string BW600_LAST_WEARER_JSON_FILE_NAME = "last_wearer.json";
        /// <summary>
        /// Notifies listeners only for serials that IsRecognizedAsBW600 accepts; other devices are
        /// ignored.
        /// </summary>
        protected override void OnDeviceConnected(object? sender, DeviceDataEventArgs e)
        {
            string bw600Serial = e.Device.Serial;
            if (IsRecognizedAsBW600(bw600Serial))
            {
                // Iterates a copy, so a listener can register or unregister during its callback
                // without changing the list being walked, and the lock is not held while listeners
                // run.
                foreach (IBW600ADBDeviceListener listener in GetListenersLocked())
                {
                    listener.OnBW600Connected(bw600Serial);
                }
            }
        }

        protected override void OnDeviceDisconnected(object? sender, DeviceDataEventArgs e)
        {
            string bw600Serial = e.Device.Serial;
            if (IsRecognizedAsBW600(bw600Serial))
            {
                foreach (IBW600ADBDeviceListener listener in GetListenersLocked())
                {
                    listener.OnBW600Disconnected(bw600Serial);
                }
            }
        }

        /// <summary>
        /// Matches by serial prefix only, case-sensitively: a serial starting with BW600 or with
        /// D15 counts.
        /// </summary>
        private bool IsRecognizedAsBW600(string deviceSerial)
        {
            if (deviceSerial.StartsWith(BW600_ADB_DEVICE_NAME))
            {
                return true;
            }

            if (deviceSerial.StartsWith(BW600_JALBERIO_SERIAL_SUPPLIER_PREFIX))
            {
                return true;
            }

            return false;
        }

        private List<IBW600ADBDeviceListener> GetListenersLocked()
        {
            lock (_listenerLock)
            {
                return new List<IBW600ADBDeviceListener>(_listeners);
            }
        }

        /// <summary>
        /// Duplicate registrations are ignored, so each listener is notified once per event; the
        /// monitor is started outside the lock.
        /// </summary>
        public void RegisterListener(IBW600ADBDeviceListener listener)
        {
            lock (_listenerLock)
            {
                if (!_listeners.Contains(listener))
                {
                    _listeners.Add(listener);
                }
            }

            if (!IsConnectionMonitorRunning())
            {
                StartConnectionMonitor();
            }
        }

        /// <summary>
        /// Unregistering never stops the connection monitor, even when the list becomes empty.
        /// </summary>
        public void UnRegisterListener(IBW600ADBDeviceListener listener)
        {
            lock (_listenerLock)
            {
                if (_listeners.Contains(listener))
                {
                    _listeners.Remove(listener);
                }
            }
        }

        /// <summary>
        /// Filters by the device name reported by ADB, which must equal BW600 exactly, not by the
        /// serial prefixes used for connect events.
        /// </summary>
        public override List<DeviceData> GetAvailableDevices()
        {
            List<DeviceData> bw600Devices = new List<DeviceData>();
            List<DeviceData> devices = base.GetAvailableDevices();
            foreach (DeviceData device in devices)
            {
                if (device.Name.Equals(BW600_ADB_DEVICE_NAME))
                {
                    bw600Devices.Add(device);
                }
            }
            return bw600Devices;
        }

        public bool StartUSBDockApp(DeviceData device)
        {
            // Full component name: the package, a slash, then the fully qualified activity class.
            string appString = BELTEVIA_ENCODER_PACKAGE_NAME + "/" + BW600_USB_DOCK_ACTIVITY;
            return StartApp(device, appString);
        }

        public bool StartADBDockApp(DeviceData device)
        {
            string appString = BELTEVIA_ENCODER_PACKAGE_NAME + "/" + BW600_ADB_DOCK_ACTIVITY;
            return StartApp(device, appString);
        }

        /// <summary>
        /// The local file must exist and its path must end with ev_config.json; any such suffix
        /// passes, for example my_ev_config.json. The copy on the device is deleted first, and the
        /// result of the push is returned.
        /// </summary>
        public bool PushConfigFile(DeviceData device, string configFilePath)
        {
            if(!File.Exists(configFilePath))
            {
                return false;
            }
            if (!configFilePath.EndsWith(BW600_EV_CONFIG_JSON_FILE_NAME))
            {
                return false;
            }

            string deviceConfigFilePath = BW600_EV_CONFIG_JSON_FILE_PATH + BW600_EV_CONFIG_JSON_FILE_NAME;
            if (DeviceFileExists(device, deviceConfigFilePath))
            {
                DeleteFile(device, deviceConfigFilePath, false);
            }
            return PushFile(device, configFilePath, deviceConfigFilePath);
        }

        /// <summary>
        /// QA assist is on exactly when the marker file exists; its content is never read.
        /// </summary>
        public bool IsQAAssistEnabled(DeviceData device)
        {
            string devicePath = BW600_QA_ASSIST_FILE_PATH + BW600_QA_ASSIST_FILE_NAME;
            return DeviceFileExists(device, devicePath);
        }

        public void EnableQAAssist(DeviceData device)
        {
            string devicePath = BW600_QA_ASSIST_FILE_PATH + BW600_QA_ASSIST_FILE_NAME;
            // An empty file is enough, since only its existence is checked.
            CreateEmptyFile(device, devicePath);
        }

        public void DisableQAAssist(DeviceData device)
        {
            string devicePath = BW600_QA_ASSIST_FILE_PATH + BW600_QA_ASSIST_FILE_NAME;
            // Disabling when QA assist is already off does nothing.
            if(DeviceFileExists(device, devicePath))
            {
                DeleteFile(device, devicePath, false);
            }
        }

        public bool IsUSVariant(DeviceData device)
        {
            // Check if the firmware version contains _US_
            string firmwareVersion = GetFirmwareVersion(device);
            // A substring test, so the marker matches anywhere in the version string, not only at
            // its start or end.
            return firmwareVersion.Contains(BW600_FW_US_VARIANT_IDENTIFIER);
        }

        public void SetOffloadProgress(DeviceData device, int percent)
        {
            // Clamps to 0..100: -5 is written as 0 and 150 as 100.
            if (percent < 0)
            {
                percent = 0;
            }
            if (percent > 100)
            {
                percent = 100;
            }

                // Delete the progress file if it exists
            string fileName = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_ADB_STATUS_OFFLOAD_PROGRESS_FILE;
            // The old file is removed first so the new one holds only the new value.
            if (DeviceFileExists(device, fileName))
            {
                DeleteFile(device, fileName, false);
            }

            // Create the status directory if it does not exist
            if (!DeviceFileExists(device, BW600_ADB_STATUS_DIRECTORY))
            {
                CreateDirectory(device, BW600_ADB_STATUS_DIRECTORY);
            }

            // Stored as plain decimal text, for example 42.
            CreateFileWithContent(device, fileName, percent.ToString());
        }

        public string GetEncoderName(DeviceData device)
        {
            string fileName = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_ADB_STATUS_ENCODER_NAME_FILE;
            if(!DeviceFileExists(device, fileName))
            {
                return string.Empty;
            }
            string name = ReadFileContents(device, fileName);
            // Error text returned by the read is treated like a missing file, so callers get an
            // empty string instead of the message.
            if(name.Contains("No such file or directory", System.StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            return name;
        }
       
        public string GetRecordingsPassword(DeviceData device)
        {
            string fileName = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_ADB_STATUS_RECORDINGS_PASSWORD_FILE;
            if (!DeviceFileExists(device, fileName))
            {
                // Returns null when the file is absent, unlike GetEncoderName and
                // GetLastWearerConfig, which return an empty string.
                return null;
            }
            // Returned as read, with no trimming or error-text check.
            string password = ReadFileContents(device, fileName);
            return password;
        }

        public bool IsDockActivityRunning(DeviceData device)
        {
            // These dock activity names are fully qualified, so no leading dot follows the slash.
            string activityPath = BELTEVIA_ENCODER_PACKAGE_NAME + "/" + BW600_DOCK_ACTIVITY;
            return IsActivityRunning(device, activityPath);
        }

        public bool IsUSBDockActivityRunning(DeviceData device)
        {
            string activityPath = BELTEVIA_ENCODER_PACKAGE_NAME + "/" + BW600_USB_DOCK_ACTIVITY;
            return IsActivityRunning(device, activityPath);
        }

        public bool IsADBDockActivityRunning(DeviceData device)
        {
            string activityPath = BELTEVIA_ENCODER_PACKAGE_NAME + "/" + BW600_ADB_DOCK_ACTIVITY;
            return IsActivityRunning(device, activityPath);
        }

        public bool IsADBDockServiceRunning(DeviceData device)
        {
            // The service counts as running while its marker file exists in the adb folder.
            string fileName = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_ADB_STATUS_SERVICE_RUNNING_FILE;
            return DeviceFileExists(device, fileName);
        }

        public bool PushWearerFile(DeviceData device, string wearerFilePath)
        {
            if (!File.Exists(wearerFilePath))
            {
                return false;
            }
            if (!wearerFilePath.EndsWith(BW600_EV_WEARER_JSON_FILE_NAME))
            {
                return false;
            }

            // Same checks as PushConfigFile, but the wearer file goes to the adb status folder,
            // replacing any existing copy.
            string deviceFilePath = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_EV_WEARER_JSON_FILE_NAME;
            if (DeviceFileExists(device, deviceFilePath))
            {
                DeleteFile(device, deviceFilePath, false);
            }
            return PushFile(device, wearerFilePath, deviceFilePath);
        }

        public string GetLastWearerConfig(DeviceData device)
        {
            string deviceFilePath = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_LAST_WEARER_JSON_FILE_NAME;
            if (!DeviceFileExists(device, deviceFilePath))
            {
                // An empty string means the device holds no last_wearer.json.
                return "";
            }
            return ReadFileContents(device, deviceFilePath);
        }

        public void RemoveWearerConfig(DeviceData device)
        {
            // Removes only the pushed ev_wearer.json; last_wearer.json is left in place.
            string deviceFilePath = BW600_ADB_STATUS_DIRECTORY + "/" + BW600_EV_WEARER_JSON_FILE_NAME;
            if (DeviceFileExists(device, deviceFilePath))
            {
                DeleteFile(device, deviceFilePath, false);
            }
        }
    }
}
