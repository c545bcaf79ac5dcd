/*
 * Wraps a local adb server and the SharpAdbClient library to drive Android devices: file transfer
 * and file operations, app install and launch, device property queries, screenshots, and clock and
 * timezone control. The static constructor starts the adb server once, before any instance is
 * used. Every instance method then works on a caller-supplied DeviceData. File checks and
 * transfers each open their own SyncService connection to the loopback adb port. Shell work goes
 * through the shared AdbClient, and the methods parse the returned text. Paths and other caller
 * values are single-quoted before they are put into shell command lines.
 */
using SharpAdbClient;
using SharpAdbClient.DeviceCommands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TimeZoneConverter;

namespace AndroidADBHelper
{
    public class ADBDevice : IADBDevice
    {
        // SharpAdbClient Helper Stuff
        private static readonly AdbServer _server;
        /// <summary>
        /// One client per instance, shared by every shell command and device listing this instance
        /// issues.
        /// </summary>
        private readonly AdbClient _adbClient = new AdbClient();
        /// <summary>
        /// Stays null until StartConnectionMonitor runs, which is why IsConnectionMonitorRunning
        /// checks for null before reading IsRunning.
        /// </summary>
        private DeviceMonitor _adbMonitor;
        /// <summary>
        /// Guards reads and writes of _adbMonitor so a check of the monitor never sees it half set
        /// up.
        /// </summary>
        private readonly object _adbMonitorLock = new object();

        // ADB.EXE Path Stuff
        private static readonly string ADB_EXE_LOCATION;
        /// <summary>
        /// Each of these fields holds shell text on the device. Command prefixes end in a space
        /// because callers append a quoted argument directly to them.
        /// </summary>
        private static readonly string ADB_DELETE_FILE_COMMAND;
        private static readonly string ADB_DELETE_DIRECTORY_COMMAND;
        private static readonly string ADB_TOUCH_COMMAND;
        private static readonly string ADB_ECHO_COMMAND;
        private static readonly string ADB_CAT_COMMAND;
        private static readonly string ADB_MAKE_DIRECTORY_COMMAND;
        private static readonly string ADB_REBOOT_COMMAND;
        private static readonly string ADB_START_APP_COMMAND;
        private static readonly string ADB_STOP_APP_COMMAND;
        private static readonly string APK_FILE_EXTENSION;
        private static readonly string ADB_PACKAGE_INFO_COMMAND;
        private static readonly string ADB_PACKAGE_INFO_COMMAND_VERSION_NAME_SUFFIX;
        private static readonly string ADB_ANDROID_VERSION_COMMAND;
        private static readonly string ADB_ANDROID_API_LEVEL_COMMAND;
        private static readonly string ADB_FIRMWARE_VERSION_COMMAND;
        private static readonly string ADB_DEVICE_MANUFACTURER;
        private static readonly string ADB_DEVICE_SERIAL_NUMBER;
        private static readonly string ADB_SCREEN_CAPTURE_COMMAND;
        private static readonly string ADB_SCREEN_CAPTURE_DEVICE_DIRECTORY;
        private static readonly string ADB_SCREEN_CAPTURE_DEVICE_FILE;
        private static readonly string ADB_CURRENT_ACTIVITY_COMMAND;
        private static readonly string ADB_SET_TIME_COMMAND;
        private static readonly string ADB_BROADCAST_TIME_UPDATED_COMMAND;
        private static readonly string ADB_GET_TIMEZONE_COMMAND;
        private static readonly string ADB_SET_TIMEZONE_COMMAND;

        // Constructors
        public ADBDevice()
        {
        }

        // Static Constructor
        static ADBDevice()
        {
            // Resolves adb against the application's base directory, not the working directory, so
            // the PlatformTools folder must ship next to the binaries. The executable name depends
            // on the host OS.
            ADB_EXE_LOCATION = Path.Combine(AppContext.BaseDirectory, "PlatformTools", OperatingSystem.IsWindows() ? "adb.exe" : "adb");
            ADB_DELETE_FILE_COMMAND = "rm ";
            ADB_DELETE_DIRECTORY_COMMAND = "rm -R ";
            ADB_TOUCH_COMMAND = "touch ";
            ADB_ECHO_COMMAND = "echo ";
            ADB_CAT_COMMAND = "cat ";
            ADB_MAKE_DIRECTORY_COMMAND = "mkdir ";
            ADB_REBOOT_COMMAND = "reboot";
            ADB_START_APP_COMMAND = "am start -n ";
            ADB_STOP_APP_COMMAND = "am force-stop ";
            APK_FILE_EXTENSION = ".apk";
            ADB_PACKAGE_INFO_COMMAND = "dumpsys package ";
            // Appended after the quoted package name, so the grep runs in the device shell over
            // the dumpsys output.
            ADB_PACKAGE_INFO_COMMAND_VERSION_NAME_SUFFIX = " | grep versionName";
            ADB_ANDROID_VERSION_COMMAND = "getprop ro.build.version.release";
            ADB_ANDROID_API_LEVEL_COMMAND = "getprop ro.build.version.sdk";
            ADB_FIRMWARE_VERSION_COMMAND = "getprop ro.build.display.id";
            ADB_DEVICE_MANUFACTURER = "getprop ro.product.manufacturer";
            ADB_DEVICE_SERIAL_NUMBER = "getprop ro.serialno";
            ADB_SCREEN_CAPTURE_COMMAND = "screencap -p ";
            ADB_SCREEN_CAPTURE_DEVICE_DIRECTORY = "/sdcard/";
            ADB_SCREEN_CAPTURE_DEVICE_FILE = "screenshot.png";
            ADB_CURRENT_ACTIVITY_COMMAND = "dumpsys window windows | grep -E 'mCurrentFocus'";
            // The {0} slot is filled by SyncSystemClock with the UTC time formatted as
            // MMddHHmmyyyy.ss.
            ADB_SET_TIME_COMMAND = "date -u {0} set";
            ADB_BROADCAST_TIME_UPDATED_COMMAND = "am broadcast -a android.intent.action.TIME_SET";
            ADB_GET_TIMEZONE_COMMAND = "getprop persist.sys.timezone";
            ADB_SET_TIMEZONE_COMMAND = "setprop persist.sys.timezone ";
            _server = new AdbServer();
            // Runs once per process, on first use of the type. With restartServerIfNewer set, an
            // already running server is restarted if this adb binary is newer.
            _server.StartServer(ADB_EXE_LOCATION, restartServerIfNewer: true);
        }

        // Connection Monitor
        protected void StartConnectionMonitor()
        {
            lock (_adbMonitorLock)
            {
                // Connects to the adb server on the loopback address and default port, the same
                // endpoint the SyncService connections use.
                _adbMonitor = new DeviceMonitor(new AdbSocket(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, AdbClient.AdbServerPort)));
                // Handlers are attached before Start so that no connect or disconnect event raised
                // right after startup is missed.
                _adbMonitor.DeviceConnected += OnDeviceConnected;
                _adbMonitor.DeviceDisconnected += OnDeviceDisconnected;
                _adbMonitor.Start();
            }
        }

        // Is the connection monitor running?
        protected bool IsConnectionMonitorRunning()
        {
            lock (_adbMonitorLock) {
                // Returns false before StartConnectionMonitor has ever been called.
                if (_adbMonitor == null) {
                    return false;
                }
                else {
                    return _adbMonitor.IsRunning;
                }
            }
        }

        // Connection Established
        protected virtual void OnDeviceConnected(object sender, DeviceDataEventArgs e)
        {
            // Virtual so that a subclass can react to connections. The base version only logs the
            // device name to the console.
            Console.WriteLine("The device " + e.Device.Name + " has connected to this PC");
        }

        // Connection Lost
        protected virtual void OnDeviceDisconnected(object sender, DeviceDataEventArgs e)
        {
            Console.WriteLine("The device " + e.Device.Name + " has disconnected from this PC");
        }

        protected string ExecuteRemoteCommand(DeviceData device, string command)
        {
            ConsoleOutputReceiver receiver = new ConsoleOutputReceiver();
            // Blocks until the shell command finishes, with all output collected into the
            // receiver.
            _adbClient.ExecuteRemoteCommand(command, device, receiver);
            // Strips only trailing CR/LF, so "34\r\n" becomes "34" while leading spaces stay.
            // Callers such as DeleteFile and IsBooting rely on this trimmed form.
            return receiver.ToString().TrimEnd(new char[] {'\r', '\n' });
        }

        // Wrap a value in single quotes so the device shell treats it as one literal argument
        private static string QuoteShellArgument(string value)
        {
            // Closes the quote, adds an escaped quote and reopens it. For example, it's becomes
            // 'it'\''s' and the shell reads it back as it's. A null value becomes ''.
            return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
        }

        public bool IsDirectory(FileStatistics fs)
        {
            // Masks the mode with the Directory bit, so other type or permission bits do not
            // affect the result.
            if (((int)fs.FileMode & (int)SharpAdbClient.UnixFileMode.Directory) == (int)SharpAdbClient.UnixFileMode.Directory) {
                return true;
            }
            else {
                return false;
            }
        }

        public bool IsDirectory(DeviceData device, string androidFilePath)
        {
            // Stats the path over a fresh sync connection. A path with no entry has a mode without
            // the Directory bit and yields false.
            using (SyncService service = new SyncService(new AdbSocket(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, AdbClient.AdbServerPort)), device))
            {
                FileStatistics fs = service.Stat(androidFilePath);
                if (((int)fs.FileMode & (int)SharpAdbClient.UnixFileMode.Directory) == (int)SharpAdbClient.UnixFileMode.Directory)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual List<DeviceData> GetAvailableDevices()
        {
            return _adbClient.GetDevices();
        }

        public List<String> ListFiles(DeviceData device, string androidDevicePath)
        {
            List<string> results = new List<string>();

            using (SyncService service = new SyncService(new AdbSocket(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, AdbClient.AdbServerPort)), device))
            {
                // Lists only one level; subdirectories are not descended into.
                List<FileStatistics> fsList = service.GetDirectoryListing(androidDevicePath);
                foreach (FileStatistics fs in fsList)
                {
                    string path = fs.Path;
                    // Skips the self and parent entries so they are not reported as files.
                    if (path == "." || path == "..") { continue; }
                    if (IsDirectory(fs)) { continue; }
                    string actualPath = androidDevicePath;
                    // Joins with a single slash whether or not the caller gave one, so both
                    // "/sdcard" and "/sdcard/" with entry a.txt give "/sdcard/a.txt".
                    if (actualPath.EndsWith("/") == false){ actualPath += "/"; }
                    results.Add(actualPath + fs.Path);
                }
            }

            return results;
        }

        public bool DeviceFileExists(DeviceData device, string remoteFile)
        {
            using (SyncService service = new SyncService(new AdbSocket(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, AdbClient.AdbServerPort)), device))
            {
                FileStatistics fileStatistics = service.Stat(remoteFile);
                // A stat mode of 0 is treated as "no such path". Any nonzero mode, file or
                // directory, counts as existing.
                if (fileStatistics.FileMode != 0)
                {
                    return true;
                }
            }

            return false;
        }

        public bool PullFile(DeviceData device, string androidDevicePath, string windowsPCPath)
        {
            // Fail if local already exists
            if (File.Exists(windowsPCPath))
            {
                // Refuses to overwrite local files. This also makes TakeScreenShot fail when its
                // target already exists.
                return false;
            }

            // Fail if remote file does not exist
            if (DeviceFileExists(device, androidDevicePath) == false)
            {
                return false;
            }

            // Fail if remote file is a directory
            if (IsDirectory(device, androidDevicePath) == true)
            {
                return false;
            }

            // Create directory on windows PC if it does not already exist
            Directory.CreateDirectory(Path.GetDirectoryName(windowsPCPath));

            // Copy file from Android device local to windows PC
            using (SyncService service = new SyncService(new AdbSocket(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, AdbClient.AdbServerPort)), device))
            using (Stream stream = File.OpenWrite(windowsPCPath))
            {
                // No progress reporting and no cancellation; the call blocks until the whole file
                // has been written to the local stream.
                service.Pull(androidDevicePath, stream, null, CancellationToken.None);
            }

            return true;
        }
        
        public bool PushFile(DeviceData device, string windowsPCPath, string androidDevicePath)
        {
            // Fail if local does not exist
            if (File.Exists(windowsPCPath) == false)
            {
                return false;
            }

            // Fail if remote already exists
            if (DeviceFileExists(device, androidDevicePath))
            {
                return false;
            }

            // Copy file from windows PC local to Android device
            using (SyncService service = new SyncService(new AdbSocket(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, AdbClient.AdbServerPort)), device))
            using (Stream stream = File.OpenRead(windowsPCPath))
            {
                service.Push(stream, androidDevicePath, 444, DateTimeOffset.Now, null, CancellationToken.None);
            }

            return true;
        }

        public bool DeleteFile(DeviceData device, string androidDevicePath, bool recurse)
        {
            // Fail if remote file does not exist
            if (DeviceFileExists(device, androidDevicePath) == false)
            {
                return false;
            }

            // Delete Remote File
            string command = (recurse == true ? ADB_DELETE_DIRECTORY_COMMAND : ADB_DELETE_FILE_COMMAND) + QuoteShellArgument(androidDevicePath);
            string result = ExecuteRemoteCommand(device, command);
            // rm prints nothing on success. Any output, such as an error message, counts as
            // failure.
            if (string.IsNullOrEmpty(result))
            {
                return true;
            }

            return false;
        }

        public bool CreateEmptyFile(DeviceData device, string androidDevicePath)
        {
            // Fail if remote file or directory exists
            if (DeviceFileExists(device, androidDevicePath))
            {
                return false;
            }
            
            // Create File
            string command = ADB_TOUCH_COMMAND + QuoteShellArgument(androidDevicePath);
            // Passes a null receiver, so the command's output is discarded. Success is judged only
            // by the stat that follows.
            _adbClient.ExecuteRemoteCommand(command, device, null);

            // Check File Exists
            if (DeviceFileExists(device, androidDevicePath))
            {
                return true;
            }

            return false;
        }

        public bool CreateFileWithContent(DeviceData device, string androidDevicePath, string content)
        {
            // Fail if remote file or directory exists
            if (DeviceFileExists(device, androidDevicePath))
            {
                return false;
            }

            // Create File With Content
            string command = ADB_ECHO_COMMAND + QuoteShellArgument(content) + " > " + QuoteShellArgument(androidDevicePath);
            _adbClient.ExecuteRemoteCommand(command, device, null);

            // Check File Exists
            if (DeviceFileExists(device, androidDevicePath))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns "" for a missing path, for a directory and for an empty file alike, so callers
        /// cannot tell these cases apart from the result.
        /// </summary>
        public string ReadFileContents(DeviceData device, string androidDevicePath)
        {
            // Fail if remote file or directory does not exist
            if (DeviceFileExists(device, androidDevicePath) == false)
            {
                return "";
            }
            
            // Return "" if the remote file is a directory
            if (IsDirectory(device, androidDevicePath))
            {
                return "";
            }

            // Read File Content
            string command = ADB_CAT_COMMAND + QuoteShellArgument(androidDevicePath);
            // cat output passes through ExecuteRemoteCommand, so the file's trailing line breaks
            // are removed from the returned text.
            return ExecuteRemoteCommand(device, command);
        }

        public bool CreateDirectory(DeviceData device, string androidDevicePath)
        {
            // Fail if remote file or directory exists
            if (DeviceFileExists(device, androidDevicePath))
            {
                return false;
            }
            
            // Create Directory
            string command = ADB_MAKE_DIRECTORY_COMMAND + QuoteShellArgument(androidDevicePath);
            // mkdir is called without -p, so a missing parent makes it fail. The stat below then
            // reports false.
            _adbClient.ExecuteRemoteCommand(command, device, null);

            // Check Directory Created
            if (DeviceFileExists(device, androidDevicePath))
            {
                return true;
            }

            return false;
        }

        public void InstallAPK(DeviceData device, string apkPath, bool reinstall, bool allowDowngrade)
        {
            // Throw If APK does not exist
            if (File.Exists(apkPath) == false)
            {
                // Both checks run on the host before any device traffic. They throw instead of
                // returning false, unlike the file methods.
                throw new PackageInstallationException("APK file does not exist");
            }

            // Throw if file is not an APK
            if (apkPath.EndsWith(APK_FILE_EXTENSION) == false)
            {
                throw new PackageInstallationException("APK file does not have the correct format");
            }

            // Install APK
            CustomPackageManager packageManager = new CustomPackageManager(_adbClient, device);
            packageManager.InstallPackage(apkPath, reinstall, allowDowngrade);
        }

        public void Reboot(DeviceData device)
        {
            _adbClient.ExecuteRemoteCommand(ADB_REBOOT_COMMAND, device, null);
        }

        public bool StartApp(DeviceData device, string packageNameAndActivity)
        {
            // Run Command
            string command = ADB_START_APP_COMMAND + QuoteShellArgument(packageNameAndActivity);
            ConsoleOutputReceiver receiver = new ConsoleOutputReceiver();
            _adbClient.ExecuteRemoteCommand(command, device, receiver);

            // Check Application Opened
            if (receiver.ToString().Contains("Error: ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        public void StopApp(DeviceData device, string packageName)
        {
            string command = ADB_STOP_APP_COMMAND + QuoteShellArgument(packageName);
            // Force-stop output is discarded, so this gives no indication of whether the package
            // was running or exists.
            _adbClient.ExecuteRemoteCommand(command, device, null);
        }

        public string GetInstalledAPKVersion(DeviceData device, string packageName)
        {
            // Get APK
            string command = ADB_PACKAGE_INFO_COMMAND + QuoteShellArgument(packageName) + ADB_PACKAGE_INFO_COMMAND_VERSION_NAME_SUFFIX;
            string output = ExecuteRemoteCommand(device, command);
            // An empty result means grep matched nothing, for example because the package is not
            // installed.
            if (string.IsNullOrEmpty(output))
            {
                return string.Empty;
            }

            // Return the version name
            output = output.Split(new char[] { '\r', '\n' })[0];
            // Takes the text after the first '=', so "    versionName=1.2.3" gives "1.2.3". With
            // no '=', IndexOf gives -1, the substring starts at 0 and the whole line is returned.
            return output.Substring(output.IndexOf("=") + 1).TrimEnd();
        }

        public string GetAndroidVersion(DeviceData device)
        {
            string command = ADB_ANDROID_VERSION_COMMAND;
            return ExecuteRemoteCommand(device, command);
        }

        public int GetAndroidAPILevel(DeviceData device)
        {
            string command = ADB_ANDROID_API_LEVEL_COMMAND;
            // Non-numeric output, including an empty string, makes Convert.ToInt32 throw
            // FormatException.
            return Convert.ToInt32(ExecuteRemoteCommand(device, command));
        }

        public string GetFirmwareVersion(DeviceData device)
        {
            string command = ADB_FIRMWARE_VERSION_COMMAND;
            return ExecuteRemoteCommand(device, command);
        }

        public string GetManufacturer(DeviceData device)
        {
            string command = ADB_DEVICE_MANUFACTURER;
            return ExecuteRemoteCommand(device, command);
        }

        public string GetSerialNumber(DeviceData device)
        {
            string command = ADB_DEVICE_SERIAL_NUMBER;
            return ExecuteRemoteCommand(device, command);
        }

        public bool TakeScreenShot(DeviceData device, string windowsPCPath)
        {
            // Validate The INput
            if (windowsPCPath.EndsWith(".png") == false)
            {
                return false;
            }

            // Create SCreen Shot On The Device
            string devicePath = ADB_SCREEN_CAPTURE_DEVICE_DIRECTORY + ADB_SCREEN_CAPTURE_DEVICE_FILE;
            string command = ADB_SCREEN_CAPTURE_COMMAND + devicePath;
            _adbClient.ExecuteRemoteCommand(command, device, null);

            // Pull screenshot to windows directory
            if (PullFile(device, devicePath, windowsPCPath) == false)
            {
                return false;
            }

            // Delete File on device
            if (DeleteFile(device, devicePath, false) == false)
            {
                return false;
            }

            return true;
        }

        public string GetCurrentActivity(DeviceData device)
        {
            string command = ADB_CURRENT_ACTIVITY_COMMAND;
            string result = ExecuteRemoteCommand(device, command);
            // Keeps the last space-separated token. For "mCurrentFocus=Window{42 u0
            // com.pkg/com.pkg.Main}" this gives "com.pkg/com.pkg.Main}". With no space, the whole
            // string is kept.
            result = result.Substring(result.LastIndexOf(' ') + 1);
            // Drops the final character, the closing brace, giving "com.pkg/com.pkg.Main".
            // Math.Max keeps empty output from producing a negative length.
            result = result.Substring(0, Math.Max(result.Length - 1, 0));
            return result;
        }

        public bool IsActivityRunning(DeviceData device, string activity)
        {
            // An exact, case-sensitive match against the "package/activity" string that
            // GetCurrentActivity produces.
            if (GetCurrentActivity(device) == activity) {
                return true;
            }
            else {
                return false;
            }
        }

        public void SyncSystemClock(DeviceData device)
        {
            // Set Time
            string currentTime = DateTime.UtcNow.ToString("MMddHHmmyyyy.ss");
            string command = string.Format(ADB_SET_TIME_COMMAND, currentTime);
            _adbClient.ExecuteRemoteCommand(command, device, null);

            // Broadcast Time Update
            command = ADB_BROADCAST_TIME_UPDATED_COMMAND;
            // Sent after the clock change to announce the new time on the device.
            _adbClient.ExecuteRemoteCommand(command, device, null);
        }

        public string GetTimezone(DeviceData device, bool windowsFormat)
        {
            // Get Timezone String
            string command = ADB_GET_TIMEZONE_COMMAND;
            // Returns the IANA id as stored in the device property.
            string result = ExecuteRemoteCommand(device, command);

            // Windows Format
            if (windowsFormat)
            {
                // Converts the IANA id to its Windows id, for example "America/Los_Angeles" to
                // "Pacific Standard Time".
                result = TZConvert.IanaToWindows(result);
            }

            return result;
        }

        public bool SetTimezone(DeviceData device, string timezone)
        {
            // Fail if the timezone is invalid
            try
            {
                // Accepts either an IANA or a Windows id. Any name TimeZoneConverter cannot
                // resolve is rejected before the device is touched.
                TZConvert.GetTimeZoneInfo(timezone);
            }
            catch (TimeZoneNotFoundException)
            {
                return false;
            }

            // Attempt Convert if timezone is in windows format
            string iana;
            // A Windows id such as "Pacific Standard Time" is converted to its IANA form. Anything
            // that does not convert is assumed to be IANA already and is passed on unchanged.
            if (TZConvert.TryWindowsToIana(timezone, out iana) == false)
            {
                iana = timezone;
            }
            
            // Set Timezone
            string command = ADB_SET_TIMEZONE_COMMAND + iana;
            // The id is not quoted, but it has already been checked against known timezone names.
            _adbClient.ExecuteRemoteCommand(command, device, null);

            // Returns true once the command is sent; the device's output is not checked.
            return true;
        }

        public string GetBatteryStatus(DeviceData device)
        {
            string command = "dumpsys battery";
            // Returns the raw dumpsys text unparsed. Callers must extract fields such as the level
            // themselves.
            return ExecuteRemoteCommand(device, command);
        }

        public bool IsBooting(DeviceData device)
        {
            string input1 = "getprop sys.boot_completed";
            string input2 = "getprop init.svc.bootanim";
            string output1 = ExecuteRemoteCommand(device, input1);
            string output2 = ExecuteRemoteCommand(device, input2);
            // Counts as booting while boot_completed is anything but "1", including empty before
            // the property is set, or while the boot animation service still reports running.
            if (output1 != "1" || output2 == "running") {
                return true;
            }
            return false;
        }
    }
}
