/*
 * Part of the ADB device class that covers basic device operations: listing attached devices,
 * installing an APK, and reading or setting the clock, timezone, battery report and boot state.
 * Nearly every operation sends a shell command through ExecuteRemoteCommand and works on its text
 * output, while the APK install goes through CustomPackageManager. The constructor creates the ADB
 * server and client objects and a device listener bound to this instance, and marks the connection
 * monitor as not running until it is started.
 */
using Microsoft.VisualBasic;
using SharpAdbClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using TimeZoneConverter;

namespace AndroidADBHelper
{
    public partial class ADBDevice : IADBDevice
    {
        /*******************************************
         *          Public API
         *******************************************/

        public ADBDevice()
        {
            _adbServer = new AdbServer();
            _adbClient = new AdbClient();
            _monitorListener = new DeviceListener(this);
            _monitorThreadRunning = false;
        }

        /// <summary>
        /// Virtual so subclasses can narrow the list; BW600ADBDevice keeps only devices named
        /// BW600.
        /// </summary>
        public virtual List<DeviceData> GetAvailableDevices()
        {
            return _adbClient.GetDevices();
        }

        public void InstallAPK(DeviceData device, string apkPath, bool reinstall, bool allowDowngrade)
        {
            try
            {
                // A new package manager is built for each install around the shared client, so it
                // acts only on the given device.
                CustomPackageManager customPackageManager = new CustomPackageManager(_adbClient, device);
                customPackageManager.InstallPackage(apkPath, reinstall, allowDowngrade);
            }
            catch(Exception)
            {
                throw;
            }
        }

        public void SyncSystemClock(DeviceData device)
        {
            // The local wall-clock time is converted to UTC before formatting, so the device clock
            // is set to UTC.
            DateTime currentTime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, TimeZoneInfo.Local.Id, "UTC");
            // Two-digit year, month and day, a dot, then hour, minute and second; the device date
            // command receives this string.
            string linuxDate = currentTime.ToString("yyMMdd.HHmmss");

            //Delete the existing file if present
            bool remoteInterfaceREADME_TXTFileExists = DeviceFileExists(device, "/storage/sdcard/remote_interface/README.txt");
            if (remoteInterfaceREADME_TXTFileExists)
            {
                DeleteFile(device, "/storage/sdcard/remote_interface/README.txt", out _);
            }
            //Push the new file
            //decided to keep README.txt for backwards compatibility with CSXManager.
            string localFilePath = "README.txt";

            //Create the file with the date
            File.WriteAllText(localFilePath, linuxDate);

            // The date command runs only when the push succeeds, but the local and remote copies
            // are removed either way.
            if(PushFile(device, localFilePath, "/storage/sdcard/remote_interface/README.txt"))
            {
                // Execute android shell command which will sync system clock from BW600 file
                _ = ExecuteRemoteCommand(device, "sudo busybox date $(cat /storage/sdcard/remote_interface/README.txt)");
            }
            //Cleanup 
            File.Delete(localFilePath);
            _ = DeleteFile(device, "/storage/sdcard/remote_interface/README.txt", out _);
        }

        public string GetTimezone(DeviceData device, bool windowsFormat)
        {
            string timezone = ExecuteRemoteCommand(device, "getprop persist.sys.timezone");
            if(windowsFormat)
            {
                // Converts the IANA name read from the device, such as Europe/Berlin, to its
                // Windows ID.
                timezone = TZConvert.IanaToWindows(timezone);
            }
            return timezone;
        }

        public bool SetTimezone(DeviceData device, string timezone)
        {
            // A name without a slash is taken as a Windows ID and mapped to IANA; if no mapping
            // exists, the method returns false without touching the device.
            if (!timezone.Contains("/"))
            {
                if (!TZConvert.TryWindowsToIana(timezone, out timezone))
                {
                    return false;
                }
            }

            // Each single quote becomes '\'' (close the quote, add an escaped quote, reopen), so
            // the name stays one quoted shell argument.
            _ = ExecuteRemoteCommand(device, "setprop persist.sys.timezone '" + timezone.Replace("'", "'\\''") + "'");
            _ = ExecuteRemoteCommand(device, "sudo busybox date $(date)");

            // Success is judged by reading the property back and comparing it exactly with the
            // requested IANA name.
            string newTimezone = GetTimezone(device, false);
            if (!timezone.Equals(newTimezone))
            {
                return false;
            }

            return true;
        }

        public string GetBatteryStatus(DeviceData device)
        {
            string batteryStatus = ExecuteRemoteCommand(device, "dumpsys battery");
            // Only the final newline is cut, so output ending in two newlines keeps one.
            if (batteryStatus.EndsWith("\n"))
            {
                batteryStatus = batteryStatus.Remove(batteryStatus.LastIndexOf("\n"));
            }
            return batteryStatus;
        }

        public bool IsBooting(DeviceData device)
        {
            string batteryStatus = ExecuteRemoteCommand(device, "getprop sys.boot_completed");
            bool IsRPShellBooting = false;
            // A value that does not parse leaves 0, so empty or error output counts as still
            // booting; only a positive value such as 1 means booting has finished.
            Int32.TryParse(batteryStatus, out int ibatteryStatus);
            if (ibatteryStatus <= 0)
            {
                IsRPShellBooting = true;
            }
            return IsRPShellBooting;
        }
    }
}
