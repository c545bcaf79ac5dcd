/*
 * Adds operations for the BelteVia encoder app on top of the basic device access: pushing and
 * pulling its recording database; pulling, deleting and locating recording files; pulling audit
 * and log files; clearing app and log folders; and starting, stopping and checking the app's
 * activities. Every device path is derived from the encoder package name and the app files
 * directory defined here, which BW600ADBDevice also reuses. DetermineCSXDirectoryFromFileName
 * turns fields of a recording file name into its archive subfolder, and the recording pull and
 * delete methods both depend on it.
 */
using SharpAdbClient;
using SharpAdbClient.DeviceCommands;
using SharpAdbClient.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AndroidADBHelper
{
    public class BelteViaADBDevice : ADBDevice, IBelteViaADBDevice
    {
        private static string CSX_FILE_EXTENSION = ".csx";
        private static string CSXS_FILE_EXTENSION = ".csxs";

        /// <summary>
        /// Protected so BW600ADBDevice can build its own component names and paths from it.
        /// </summary>
        protected static readonly string BELTEVIA_ENCODER_PACKAGE_NAME = "com.beltevia.androidencoder";
        private static readonly string BELTEVIA_ENCODER_MAIN_ACTIVITY = "activities.MainActivity";
        private static readonly string BELTEVIA_ENCODER_PREVIEW_ACTIVITY = "activities.PreviewActivity";
        private static readonly string BELTEVIA_LOGS_DIRECTORY = "/sdcard/logs";
        protected static readonly string BELTEVIA_FILES_DIRECTORY = "/storage/sdcard/Android/data/" + BELTEVIA_ENCODER_PACKAGE_NAME + "/files";

        private static readonly string BELTEVIA_RECORDING_DATABASE_DIRECTORY_NAME = "db";
        private static readonly string BELTEVIA_RECORDING_DATABASE_DIRECTORY_PATH = BELTEVIA_FILES_DIRECTORY + "/" + BELTEVIA_RECORDING_DATABASE_DIRECTORY_NAME;
        private static readonly string BELTEVIA_RECORDING_DATABASE_FILE_NAME = "rec.db";
        private static readonly string BELTEVIA_RECORDING_DATABASE_FILE_PATH = BELTEVIA_RECORDING_DATABASE_DIRECTORY_PATH + "/" + BELTEVIA_RECORDING_DATABASE_FILE_NAME;

        private static readonly string BELTEVIA_RECORDING_CSX_FILES_DIRECTORY = BELTEVIA_FILES_DIRECTORY + "/archive";
        private static readonly string BELTEVIA_AUDIT_DIRECTORY = BELTEVIA_FILES_DIRECTORY + "/Audit";

        public BelteViaADBDevice() : base()
        {
        }

        public bool PullRecordingDatabase(DeviceData device, string destinationPath, bool preserveFolderStructure = true)
        {
            // With folder structure, the destination is kept only when its directory part is
            // exactly db and its name is rec.db, as in the relative path db/rec.db; otherwise it
            // is treated as a folder, so C:\out becomes C:\out\db\rec.db. Without folder
            // structure, rec.db is appended unless the path already ends with that file name.
            if(preserveFolderStructure)
            {
                string directoryName = Path.GetDirectoryName(destinationPath);
                string fileName = Path.GetFileName(destinationPath);
                if(directoryName != BELTEVIA_RECORDING_DATABASE_DIRECTORY_NAME || fileName != BELTEVIA_RECORDING_DATABASE_FILE_NAME)
                {
                    destinationPath = Path.Combine(destinationPath, BELTEVIA_RECORDING_DATABASE_DIRECTORY_NAME, BELTEVIA_RECORDING_DATABASE_FILE_NAME);
                }
            }
            else
            {
                if (Path.GetFileName(destinationPath) != BELTEVIA_RECORDING_DATABASE_FILE_NAME)
                {
                    destinationPath = Path.Combine(destinationPath, BELTEVIA_RECORDING_DATABASE_FILE_NAME);
                }
            }
            return PullFile(device, BELTEVIA_RECORDING_DATABASE_FILE_PATH, destinationPath);
        }

        public bool PushRecordingDatabase(DeviceData device, string dbFilePath)
        {
            // Only an existing local file whose path ends with rec.db is accepted; the device copy
            // is deleted before the push.
            if(!File.Exists(dbFilePath))
            {
                return false;
            }
            if (!dbFilePath.EndsWith(BELTEVIA_RECORDING_DATABASE_FILE_NAME))
            {
                return false;
            }

            string deviceDbFilePath = BELTEVIA_RECORDING_DATABASE_FILE_PATH;
            if (DeviceFileExists(device, deviceDbFilePath))
            {
                DeleteFile(device, deviceDbFilePath, false);
            }
            return PushFile(device, dbFilePath, deviceDbFilePath);
        }

        public bool PullRecordingFile(DeviceData device, string csxFileName, string destinationPath, bool preserveFolderStructure = true)
        {
            string directoryPath = DetermineCSXDirectoryFromFileName(csxFileName);
            // Returns false before any device access when the name yields no archive subfolder.
            if(directoryPath.Length == 0)
            {
                return false;
            }
            if(destinationPath.Length == 0)
            {
                // An empty destination means the current working directory.
                destinationPath = Directory.GetCurrentDirectory();
            }
            if(preserveFolderStructure)
            {
                // The remote subfolder is rebuilt locally with the local separator. For example,
                // "b/c/d/" becomes "b\c\d\" under the destination on Windows.
                destinationPath = Path.Combine(destinationPath, directoryPath.Replace('/', Path.DirectorySeparatorChar), csxFileName);
            }
            else
            {
                // Without folder structure, the file name is appended unless the destination
                // already names it.
                if (Path.GetFileName(destinationPath) != csxFileName)
                {
                    destinationPath = Path.Combine(destinationPath, csxFileName);
                }
            }

            // directoryPath ends with a slash, so the remote path is the archive folder, then
            // b/c/d/, then the file name.
            string fileToPull = BELTEVIA_RECORDING_CSX_FILES_DIRECTORY + "/" + directoryPath + csxFileName;
            return PullFile(device, fileToPull, destinationPath);
        }

        public List<string> PullAuditFiles(DeviceData device, string destinationPath)
        {
            List<string> auditFiles = new List<string>();
            // An AdbException for one entry is swallowed so the remaining files are still pulled;
            // only files pulled successfully are returned.
            List<string> remoteFiles = ListFiles(device, BELTEVIA_AUDIT_DIRECTORY);
            foreach (string remoteFilePath in remoteFiles)
            {
                string fileName = Path.GetFileName(remoteFilePath);
                // All files land flat in destinationPath under their own names.
                string destinationFilePath = Path.Combine(destinationPath, fileName);
                try
                {
                    if (PullFile(device, remoteFilePath, destinationFilePath))
                    {
                        auditFiles.Add(destinationFilePath);
                    }
                }
                catch (AdbException e)
                {
                    //Ignore IsADirectory exceptions
                }
            }
            return auditFiles;
        }
        
        public List<string> PullLogFiles(DeviceData device, string destinationPath)
        {
            List<string> logFiles = new List<string>();
            // Same pattern as PullAuditFiles, reading from the logs folder on the SD card.
            List<string> remoteFiles = ListFiles(device, BELTEVIA_LOGS_DIRECTORY);
            foreach (string remoteFilePath in remoteFiles)
            {
                string fileName = Path.GetFileName(remoteFilePath);
                string destinationFilePath = Path.Combine(destinationPath, fileName);
                try
                {
                    if (PullFile(device, remoteFilePath, destinationFilePath))
                    {
                        logFiles.Add(destinationFilePath);
                    }
                }
                catch (AdbException e)
                {
                    //Ignore IsADirectory exceptions
                }
            }
            return logFiles;
        }

        public bool DeleteRecordingFile(DeviceData device, string csxFileName)
        {
            string directoryPath = DetermineCSXDirectoryFromFileName(csxFileName);
            // An unrecognized name returns false without touching the device.
            if(string.IsNullOrEmpty(directoryPath))
            {
                return false;
            }
            string fileToRemove = BELTEVIA_RECORDING_CSX_FILES_DIRECTORY + "/" + directoryPath + csxFileName;
            return DeleteFile(device, fileToRemove, false);
        }

        public bool DeleteAppFolderContent(DeviceData device)
        {
            // ls -A includes hidden entries, and grep -v adb drops every entry whose name contains
            // adb, so the adb status folder survives; because of &&, rm runs only if the cd
            // succeeds.
            string cmd = "cd " + BELTEVIA_FILES_DIRECTORY + " && rm -R $(ls -A | grep -v adb)";
            string output = ExecuteRemoteCommand(device, cmd);
            // Success means the command printed nothing; any error text from cd or rm makes the
            // result false.
            return string.IsNullOrEmpty(output);
        }

        public bool DeleteLogsFolderContent(DeviceData device)
        {
            // The device shell expands the glob, and * does not match hidden entries that start
            // with a dot.
            string cmd = "rm -R " + BELTEVIA_LOGS_DIRECTORY + "/*";
            string output = ExecuteRemoteCommand(device, cmd);
            return string.IsNullOrEmpty(output);
        }

        /// <summary>
        /// Public and static so callers can map a file name without a device.
        /// </summary>
        public static string DetermineCSXDirectoryFromFileName(string csxFileName)
        {
            // Both suffixes are tested because .csx is not a suffix of .csxs.
            if (!csxFileName.EndsWith(CSX_FILE_EXTENSION) && !csxFileName.EndsWith(CSXS_FILE_EXTENSION))
            {
                return "";
            }
            // First get the unserscore count
            if(csxFileName.Count(c => c == '_') != 8)
            {
                return "";
            }
            string[] splitString = csxFileName.Split('_');
            return splitString[1] + "/" + splitString[2] + "/" + splitString[3] + "/";
        }

        public void StartEncoderApp(DeviceData device)
        {
            // "/." names the activity relative to the package:
            // com.beltevia.androidencoder/.activities.MainActivity.
            string appString = BELTEVIA_ENCODER_PACKAGE_NAME + "/." + BELTEVIA_ENCODER_MAIN_ACTIVITY;
            StartApp(device, appString);    
        }

        public void StopEncoderApp(DeviceData device)
        {
            // Stops the whole package by name, not a single activity.
            StopApp(device, BELTEVIA_ENCODER_PACKAGE_NAME);
        }

        public string GetInstalledAPKVersion(DeviceData device)
        {
            // Delegates to the overload that takes a package name, fixed to the encoder package.
            return GetInstalledAPKVersion(device, BELTEVIA_ENCODER_PACKAGE_NAME);
        }

        public bool IsMainActivityRunning(DeviceData device)
        {
            // Uses the same relative /. form as StartEncoderApp.
            string activityPath = BELTEVIA_ENCODER_PACKAGE_NAME + "/." + BELTEVIA_ENCODER_MAIN_ACTIVITY;
            return IsActivityRunning(device, activityPath);
        }
        public bool IsPreviewActivityRunning(DeviceData device)
        {
            string activityPath = BELTEVIA_ENCODER_PACKAGE_NAME + "/." + BELTEVIA_ENCODER_PREVIEW_ACTIVITY;
            return IsActivityRunning(device, activityPath);
        }
    }
}
