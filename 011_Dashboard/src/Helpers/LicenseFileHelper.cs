/*
 * Checks licence features by running a separate licence query tool and reading its answer. It also
 * stages licence tools into the temp folder so they run outside the dashboard folder. The staging
 * methods copy an executable and its resource DLLs from Global.DashboardFolder into %TEMP%,
 * returning the copied path, or an empty string when the source is missing or a copy fails.
 * GetIsEnableRemoteConnectionsLicensedVictor stages and runs the query tool itself and reads its
 * output. CheckForLicenseFeature uses an installed query tool or falls back to
 * GetTempQueryLicenseExe, and judges by exit code. Errors inside their try blocks are logged and
 * reported as false.
 */
using Dashboard.Models;
using System;
using System.Diagnostics;
using System.IO;


namespace Dashboard.Helpers
{
    class LicenseFileHelper
    {

        /// <summary>
        /// Stages the 64-bit query tool whatever the OS, into a fresh random subfolder of %TEMP%,
        /// so repeated calls get separate copies. The tool's two resource DLLs are copied into an
        /// x64 folder beside it. If the source exe is missing or any copy fails, including a
        /// missing DLL, the result is an empty string.
        /// </summary>
        private static string GetTempQueryLicenseExe()
        {
            var path = Global.DashboardFolder;
            var QueryLicense = "QueryLicense64.exe"; 
            LogHelper.logDebug("GetTempQueryLicenseExe", "QueryLicense = " + QueryLicense);

            if (!File.Exists(Path.Combine(path, QueryLicense)))
            {
                LogHelper.log("GetTempQueryLicenseExe", "cannot locate query license tool at " +path);
                return string.Empty;
            }

            try
            {
                // GetRandomFileName only produces a name and creates nothing, hence the
                // CreateDirectory call that follows.
                var tempDir = Path.Combine(Environment.ExpandEnvironmentVariables("%TEMP%"), Path.GetRandomFileName());
                LogHelper.logDebug("GetTempQueryLicenseExe", "TEMP path = " + tempDir);

                Directory.CreateDirectory(tempDir);
                File.Copy(Path.Combine(path, QueryLicense), Path.Combine(tempDir, QueryLicense), true);

                var subDir = "x64";
                Directory.CreateDirectory(Path.Combine(tempDir, subDir));
                File.Copy(Path.Combine(path, subDir, "ADResource2.dll"), Path.Combine(tempDir, subDir, "ADResource2.dll"), true);
                File.Copy(Path.Combine(path, subDir, "LORMEZAResource1.dll"), Path.Combine(tempDir, subDir, "LORMEZAResource1.dll"), true);

                return Path.Combine(tempDir, QueryLicense);
            }
            catch (Exception e)
            {
                LogHelper.log("GetTempQueryLicenseExe", "Exception on executing querylicense: " + e.Message);
                return string.Empty;
            }      
        }

        /// <summary>
        /// Picks the 32- or 64-bit installer by OS. It copies directly into %TEMP%, not a random
        /// subfolder, overwriting any earlier copy. LORMEZAResource1.dll is placed beside the exe
        /// rather than in the subfolder.
        /// </summary>
        public static string GetTempInstallLicenseExe()
        {
            var path = Global.DashboardFolder;
            var QueryLicense = Environment.Is64BitOperatingSystem ? "InstallLicense64.exe" : "InstallLicense32.exe";
            LogHelper.logDebug("GetTempInstallLicenseExe", "QueryLicense = " + QueryLicense);

            if (!File.Exists(Path.Combine(path, QueryLicense)))
            {
                LogHelper.log("GetTempInstallLicenseExe", "cannot locate install license tool at " + path);
                return string.Empty;
            }

            try
            {
                var tempDir = Environment.ExpandEnvironmentVariables("%TEMP%");
                LogHelper.logDebug("GetTempInstallLicenseExe", "TEMP path = " + tempDir);

                Directory.CreateDirectory(tempDir);
                File.Copy(Path.Combine(path, QueryLicense), Path.Combine(tempDir, QueryLicense), true);

                var subDir = Environment.Is64BitOperatingSystem ? "x64" : "x86";
                Directory.CreateDirectory(Path.Combine(tempDir, subDir));
                File.Copy(Path.Combine(path, subDir, "LORMEZAResource1.dll"), Path.Combine(tempDir, "LORMEZAResource1.dll"), true);

                return Path.Combine(tempDir, QueryLicense);
            }

            catch (Exception e)
            {
                LogHelper.log("GetTempInstallLicenseExe", "Exception on executing querylicense: " + e.Message);
                return string.Empty;
            }
        }

        // false if not licensed or exception executing querylicense
        internal static bool GetIsEnableRemoteConnectionsLicensedVictor(string featureVersion)
        {
            LogHelper.logDebug("GetIsEnableRemoteConnectionsLicensedVictor", "Starting GetIsEnableRemoteConnectionsLicensedVictor");

            // The licence folder comes from this uninstall key's InstallLocation, so without the
            // key there is nothing to query. The method stops before staging anything, and this
            // check sits outside the try block.
            if (!RegistryHelper.KeyExist("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor site manager"))
            {
                LogHelper.log("GetIsEnableRemoteConnectionsLicensedVictor", "cannot locate site manager key");
                return false;
            }

            var path = Global.DashboardFolder;
            // Unlike GetTempQueryLicenseExe, this picks the 32-bit tool on a 32-bit OS and stages
            // only ADResource2.dll, into the matching x64 or x86 subfolder.
            var QueryLicense = Environment.Is64BitOperatingSystem ? "QueryLicense64.exe" : "QueryLicense32.exe";
            LogHelper.logDebug("GetIsEnableRemoteConnectionsLicensedVictor", "QueryLicense = " + QueryLicense);

            if (!File.Exists(Path.Combine(path, QueryLicense)))
            {
                LogHelper.log("GetIsEnableRemoteConnectionsLicensedVictor", string.Format("cannot locate query license tool at '{0}'", path));
                return false;
            }
            
            try
            {
                // A random subfolder per call keeps this copy separate from any other staged tool.
                var tempDir = Path.Combine(Environment.ExpandEnvironmentVariables("%TEMP%"), Path.GetRandomFileName());
                LogHelper.logDebug("GetIsEnableRemoteConnectionsLicensedVictor", "TEMP path = " + tempDir);

                Directory.CreateDirectory(tempDir);
                File.Copy(Path.Combine(path, QueryLicense), Path.Combine(tempDir, QueryLicense), true);

                var subDir = Environment.Is64BitOperatingSystem ? "x64" : "x86";
                Directory.CreateDirectory(Path.Combine(tempDir, subDir));
                File.Copy(Path.Combine(path, subDir, "ADResource2.dll"), Path.Combine(tempDir, subDir, "ADResource2.dll"), true);

                // The licence folder is InstallLocation plus License; for example, C:\App gives
                // C:\App\License.
                string licenseFolder = Path.Combine(RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor site manager", "InstallLocation"), "License") ?? "";

                // The arguments are the feature GUID (Guid.ToString gives hyphenated lowercase
                // hex), the feature version, and the licence folder in quotes so that a path with
                // spaces stays one argument.
                var arg = FeatureGuids.UnifiedClientConnections + " " + featureVersion + " " + "\"" + licenseFolder + "\"";
                LogHelper.logDebug("GetIsEnableRemoteConnectionsLicensedVictor", "QueryLicense params = " + arg);

                var startInfo = new ProcessStartInfo();
                startInfo.FileName = Path.Combine(tempDir, QueryLicense);
                startInfo.Arguments = arg;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // UseShellExecute must be false for output and error redirection to be allowed;
                // the window settings keep the tool invisible.
                startInfo.UseShellExecute = false;
                startInfo.ErrorDialog = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.CreateNoWindow = true;
                startInfo.WorkingDirectory = tempDir;

                var cmd = new Process();
                cmd.StartInfo = startInfo;
                cmd.Start();

                // Output is read to the end only after the process exits, and is then logged in
                // full.
                StreamReader result = cmd.StandardOutput;
                cmd.WaitForExit();
                var sTemp = result.ReadToEnd() ?? "";
                LogHelper.log("GetIsEnableRemoteConnectionsLicensedVictor", sTemp);

                // Licensed only if the trimmed output contains the exact, case-sensitive text Is
                // Licensed...; any other output, including empty, means false. The exit code is
                // not consulted.
                return sTemp.Trim().Contains("Is Licensed...");
            }
            catch (Exception e)
            {
                LogHelper.log("GetIsEnableRemoteConnectionsLicensedVictor", "Exception on executing querylicense: " + e.Message);
                return false;
            }
        }


        // SSA
        public static bool CheckForValidVictorSSA()
        {
            // Both SSA checks query version 1.0 of their feature key through
            // CheckForLicenseFeature and differ only in the key passed.
            return CheckForLicenseFeature(FeatureGuids.victorSSA, "1.0");
        }


        public static bool CheckForValidCCureSSA()
        {
            return CheckForLicenseFeature(FeatureGuids.CCureSSA, "1.0");
        }


        /// <summary>
        /// Queries the given feature key and version against the licence folder of whichever
        /// product is both installed and selected. The web client is tested first, then the express
        /// product; otherwise the base system registry entry is used. Exit code 1000 or 1001 counts
        /// as licensed. Any other code, a missing install location, or an exception returns false.
        /// </summary>
        public static bool CheckForLicenseFeature(string guid, string version)
        {
            try
            {
                string strSoftwareInstallPath;
                if (DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled
                    && DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall)
                {
                    strSoftwareInstallPath = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\victorWeb", "InstallLocation");
                }
                else if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled
                    && DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall)
                {
                    strSoftwareInstallPath = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor Express", "InstallLocation");
                }
                else
                {
                    // This should cover the potential patches.
                    strSoftwareInstallPath = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "InstallLocation");
                    // A null read from the native registry view falls back to the WOW6432Node
                    // view, where 32-bit installers record their keys on 64-bit Windows.
                    if (strSoftwareInstallPath == null)
                    {
                        strSoftwareInstallPath = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "InstallLocation");
                    }
                }
                if (strSoftwareInstallPath == null)
                {
                    LogHelper.log("CheckForUnifiedLicense", "No software registry entry found");
                    return false;
                }

                // Repeats the same product tests, so the licence subfolder matches the branch that
                // supplied the install path.
                string licenseFolder;
                if (DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled
                    && DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall)
                {
                    licenseFolder = Path.Combine(strSoftwareInstallPath, "victorWeb\\server\\License") ?? "";
                }
                else if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled
                   && DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall)
                {
                    licenseFolder = Path.Combine(strSoftwareInstallPath, "License") ?? "";
                }
                else
                {
                    licenseFolder = Path.Combine(strSoftwareInstallPath, "CrossFire\\License") ?? "";
                }

                string filename;
                var subDir = Environment.Is64BitOperatingSystem ? "x64" : "x86";
                // A query tool already installed under the licence folder's platform subfolder is
                // preferred; otherwise a temp copy of the 64-bit tool is staged.
                if (File.Exists(Path.Combine(licenseFolder, subDir, "QueryLicense.exe")))
                {
                    filename = Path.Combine(licenseFolder, subDir, "QueryLicense.exe");
                }
                else
                {
                    filename = GetTempQueryLicenseExe();
                }
                if (filename == null)
                {
                    return false;
                }
                // The tool runs with its own folder as working directory, so files beside it
                // resolve.
                var folder = Directory.GetParent(filename).FullName;

                // Same argument layout as the remote connections check: key, version, then the
                // quoted licence folder.
                string args = guid + " " + version + " " + "\"" + licenseFolder + "\"";
                LogHelper.log("CheckForUnifiedLicense", "Command Line: " + args);

                if (File.Exists(filename))
                {
                    var proc = new Process();

                    ProcessStartInfo procStartInfo = new ProcessStartInfo();
                    procStartInfo.UseShellExecute = true;
                    procStartInfo.WorkingDirectory = folder;
                    procStartInfo.FileName = filename;
                    procStartInfo.Arguments = args;
                    // This later assignment overrides the true set above; it must be false for the
                    // redirection below to be accepted.
                    procStartInfo.UseShellExecute = false;
                    procStartInfo.CreateNoWindow = true;
                    procStartInfo.RedirectStandardOutput = true;
                    
                    procStartInfo.RedirectStandardError = true;

                    proc = Process.Start(procStartInfo);
                    proc.WaitForExit();

                    LogHelper.log("CheckForUnifiedLicense", "Process completed with Exit Code: " + proc.ExitCode);

                    // Only exit codes 1000 and 1001 mean licensed. Output is redirected but never
                    // read, so the decision rests on the exit code alone.
                    if (proc.ExitCode == 1000 || proc.ExitCode == 1001)
                    {
                        return true;
                    }
                    else
                    {
                        LogHelper.log("CheckForUnifiedLicense", "QueryLicense failed with code " + proc.ExitCode);
                        return false;
                    }
                }
                else
                {
                    LogHelper.log("CheckForUnifiedLicense", "Unable to find file " + folder + "\\" + filename);

                    return false;
                }
            }
            catch (Exception e)
            {
                LogHelper.log("CheckForUnifiedLicense", "Exception thrown: " + e.Message);
                return false;
            }
        }



        #region -- Constants --

        /// <summary>
        /// Feature keys passed as the first argument to the query tool. UnifiedClientConnections is
        /// a Guid and the other two are strings; all are concatenated into the command line the
        /// same way.
        /// </summary>
        internal static class FeatureGuids
        {
            public static Guid UnifiedClientConnections = new Guid("AAC6CD73-B2DD-404f-7aA4-E3F691C92EE4");
            public static string victorSSA = "24FE82163A2C4bc18C775258476195";
            public static string CCureSSA = "SSA_Expiration_Date";
        }

        #endregion
    }
}
