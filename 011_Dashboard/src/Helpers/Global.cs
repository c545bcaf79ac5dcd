/*
 * Holds process-wide installer state and helper checks for the dashboard. Settable properties and
 * fields carry choices made elsewhere. Derived checks combine installed and selected features from
 * DashboardComponents with the ISO type from IsoHelper. Other helpers parse command-line switches,
 * detect a pending reboot from registry values, read MSI and EXE versions, and split branding
 * versions out of this assembly's product name. Most members re-read the environment, registry or
 * disk on each call. _freeSwitchNeedsUpgraded keeps a true result once found, and the branding
 * fields are filled once under _locker.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using Microsoft.Deployment.WindowsInstaller;
using System.Text.RegularExpressions;
using System.Text;
using Dashboard.Models;
using System.Runtime.InteropServices;

namespace Dashboard.Helpers
{
    public static class Global
    {
        /// <summary>
        /// Constants
        /// </summary>
        private const int OS_ANYSERVER = 29;
        /// <summary>
        /// Contains an environment variable and must go through
        /// Environment.ExpandEnvironmentVariables before use, as PassphraseFileExists and
        /// FreeSwitchHelper.EncryptAndAddPasswordToDB do.
        /// </summary>
        internal const string ApplicationPassphraseFile = @"%ALLUSERSPROFILE%\Renvenor\XFire\XFSecurity.xml";
        /// <summary>
        /// Written in the full hive-prefixed form taken by the RegistryHelper calls in
        /// IsRudundantInstallation.
        /// </summary>
        internal const string SETUP_REG_PATH = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup";
        public enum ProgressBarTypes
        {
            SystemPrepare,
            Autofix,
            UpdateCache,
            UninstallExpress,
            UninstallCcureLang,
            UninstallUnifiedLang,
            UninstallFreeSwitch,
            ConfiguringFreeSwitch,
        };

        /// <summary>
        /// Passed to PasswordHelper.GetHash; FreeSwitchHelper uses SHA512.
        /// </summary>
        public enum HashAlgorithm
        {
            SHA256,
            SHA512
        };

        /// <summary>
        /// Properties
        /// </summary>

        public static bool HasAgreedToEula = false;
        public static Boolean UserRequestedExit { get; set; }

        [DllImport("shlwapi.dll", SetLastError = true, EntryPoint = "#437")]
        private static extern bool IsOS(int os);
        public static bool AlwaysOnBottom{ get; set; }
        public static bool IsComplete{ get; set; }
        public static bool OptOutEncryption{ get; set; }
        public static string EncryptionPassPhrase { get; set; }

        /// <summary>
        /// Freeswitch needs to be upgraded (configured) if it exists, 
        /// and victor or victor Application Server are about to be installed/upgraded.
        /// </summary>
        private static object _locker = new object();
        /// <summary>
        /// Cache for FreeSwitchNeedsUpgraded, which only ever sets it to true. Once true, that
        /// method stops checking the file.
        /// </summary>
        public static bool _freeSwitchNeedsUpgraded = false;

        /// <summary>
        /// Computed once, when the type is initialised.
        /// </summary>
        public static string SQLBackupDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "SQLBackups");

        /// <summary>
        /// When not already cached, this returns true only for Unified or AllVictorOnly ISO types
        /// where the event socket config exists and its text lacks "authentication-hash". A missing
        /// file gives false, and so does an already hashed file. A false result is not cached, so
        /// the next call checks again.
        /// </summary>
        public static bool FreeSwitchNeedsUpgraded()
        {
            if (!_freeSwitchNeedsUpgraded)
            {
                if ((IsoHelper.GetIsoType() == IsoHelper.IsoTypes.Unified || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AllVictorOnly))
                {
                    string eventSocketFile = @"C:\Program Files\FreeSWITCH\conf\autoload_configs\event_socket.conf.xml";
                    if (File.Exists(eventSocketFile))
                    {
                        var fileText = File.ReadAllText(eventSocketFile, Encoding.UTF8);
                        if (fileText.Contains("authentication-hash") == false)
                        {
                            _freeSwitchNeedsUpgraded = true;
                        }
                    }
                }
            }
            return _freeSwitchNeedsUpgraded;
        }

        public static bool FreeSwitchNeedsUninstalled
        {
            get
            {
                bool rtnFreeSwitchNeedsUninstalled = false;
                // Requires Features to hold a Freeswitch entry, since First does not accept an
                // empty match. A null Value is treated as not installed.
                var fsFeature = (from c in DashboardComponents.Features
                                 where c.Key == ComponentId.Freeswitch
                                 select c).First().Value;

                if (fsFeature != null && fsFeature.IsInstalled)
                {
                    // FreeSWITCH is installed at version "1.9.0.0" and
                    // victor Application Server or victor is selected for install
                    if (fsFeature.VersionInstalled == new Version("1.9.0.0")
                        && (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall
                            || DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall))
                    {
                        rtnFreeSwitchNeedsUninstalled = true;
                    }
                    // FreeSWITCH is installed at version "1.10.5.0",
                    // victor Application Server is selected for install and FreeSWITCH needs to be upgraded
                    else if (fsFeature.VersionInstalled == new Version("1.10.5.0")
                        && DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall
                        && FreeSwitchNeedsUpgraded())
                    {
                        rtnFreeSwitchNeedsUninstalled = true;
                    }
                }
                return rtnFreeSwitchNeedsUninstalled;
            }
        }


        public static bool IsEncryptionPassPhraseEntryRequired
        {
            get
            {
                // Example: the application server is selected, the ISO type is Unified and no
                // passphrase file exists, so the page is required. The same case with the file
                // present is not required.
                bool isRequired = (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled
                                   || DashboardComponents.Features[ComponentId.VictorApplicationServer]
                                       .IsSelectedForInstall) &&
                                  (IsoHelper.GetIsoType() != IsoHelper.IsoTypes.CamFirmRepositoryOnly &&
                                   IsoHelper.GetIsoType() != IsoHelper.IsoTypes.UpdateRepositoryOnly &&
                                   IsoHelper.GetIsoType() != IsoHelper.IsoTypes.ElectronClientOnly) && !(IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera)
                    ;

                if (isRequired)
                {
                    //No need to show the page if the key file already exists
                    isRequired = !PassphraseFileExists;
                }

                return isRequired;
            }
        }

        public static bool ShowWarningEncryptionPassPhrase
        {
            get
            {
                bool showEncryptionKeyWarning = false;
                // The warning appears only when the unified server is already installed, neither
                // it nor the other feature is being installed now, no passphrase file exists, and
                // the ISO type is not one of the four excluded ones.
                if (DashboardComponents.FeatureUnifiedServer.IsInstalled &&
                    !(DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall || DashboardComponents.FeatureFreeSwitch.IsSelectedForInstall) &&
                    !PassphraseFileExists &&
                    !(IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CamFirmRepositoryOnly ||
                      IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UpdateRepositoryOnly ||
                      IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ElectronClientOnly ||
                      IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera))
                {
                    showEncryptionKeyWarning = true;
                    LogHelper.log("ShowWarningEncryptionPassPhrase", "Current version of victor Application Server is installed, but no Encryption Key passphrase has been set. Show warning message");
                }

                return showEncryptionKeyWarning;
            }
        }
        public static bool IsIISConfigured { get; set; }

        internal static bool IsCommandLineConfigurationMode
        {
            // Always false, so nothing that branches on it takes the command-line path.
            get { return false; }
        }

        internal static string LocalDownloadFolder { get; set; }
        internal static bool InstallPrereqsOnly { get; set; }

        internal static bool FreeSwitchIsDisabled { get; set; }

        public static string RootFolder { get
        {
            // A local download or silent run reads installers from GetInstallSourceDirectory.
            // Otherwise the root is the parent of the executable's folder, e.g. D:\ISO\Dashboard
            // gives D:\ISO.
            if ((DownloadInstallersLocally()==true) || (IsSilentInstall()==true))
            {
                return GetInstallSourceDirectory();
            }
            return Directory.GetParent(DashboardFolder).FullName;
        }}

        public static bool PassphraseFileExists
        {
            get
            {
                // Checked on every access, so a file created during the run is picked up by the
                // passphrase checks above.
                var securityFile = Environment.ExpandEnvironmentVariables(Global.ApplicationPassphraseFile) ?? "";
                return File.Exists(securityFile);
            }
        }

        public static bool EncryptionKeyManagerFailed { get; set; }

        public static string DashboardFolder {
            // The folder holding the running assembly, used as the fallback base for RootFolder
            // and GetInstallSourceDirectory.
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// Checks four registry sources in order and returns at the first that signals a pending
        /// restart, logging which one it was. Under the auto-update key, only a value whose name
        /// parses as a GUID counts.
        /// </summary>
        public static bool IsRebootRequired()
        {
            string registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";

            if (RegistryHelper.KeyExist(registryPath))
            {
                //check for our RebootRequired key...if this exists, its pretty cut and dried that we need a pending restart
                RegistryKey key = RegistryHelper.GetRegistryKey(registryPath, false);
                string[] valuenames = key.GetValueNames();
                foreach (string valueName in valuenames)
                {
                    Guid result;
                    if (Guid.TryParse(valueName, out result))
                    {
                        LogHelper.log("Restart Check", "Pending restart based on HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\WindowsUpdate\\Auto Update\\RebootRequired");
                        return true;
                    }
                }
            }

            registryPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager";
            var regVal = RegistryHelper.GetRegMultiString(registryPath, "PendingFileRenameOperations");
            // Pending file renames count only if the machine has been up for over an hour (or
            // uptime could not be read). Renames listed within the first hour after boot are not
            // treated as a pending restart.
            if (regVal != null && regVal.Any() && !PcWasRebootedInLastHour())
            {
                LogHelper.log("Restart Check", @"Pending restart based on HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager\PendingFileRenameOperations");
                return true;
            }

            registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Updates";
            // Any positive DWORD counts.
            if (RegistryHelper.GetRegDWord(registryPath, "UpdateExeVolatile") > 0)
            {
                LogHelper.log("Restart Check", @"Pending restart based on HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Updates\UpdateExeVolatile");
                return true;
            }

            registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending";
            if (RegistryHelper.KeyExist(registryPath))
            {
                LogHelper.log("Restart Check", @"Pending restart based on HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires a drive letter and colon, or a leading backslash, followed by either a lone
        /// backslash or backslash-led segments without characters such as * ? &lt; &gt; " |.
        /// Example: "C:\Temp" and "C:\" match, but "C:", "C:Temp" and "C:\a?b" do not.
        /// </summary>
        public static bool IsPathFormatValid(string path)
        {
            Regex driveCheck = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");
            return driveCheck.IsMatch(path);
        }

        private static bool PcWasRebootedInLastHour()
        {
            try
            {
                using (var downTimeCounter = new PerformanceCounter("System", "System Up Time"))
                {
                    // The first read only primes the counter; the second gives the seconds since
                    // boot.
                    downTimeCounter.NextValue();

                    var uptimeSpan = TimeSpan.FromSeconds(downTimeCounter.NextValue());
                    // Example: 5400 seconds is 1.5 hours, so the result is false. 3000 seconds is
                    // about 0.83 hours, so the result is true.
                    if (uptimeSpan.TotalHours > 1)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch
            {
                // Any failure reading the counter reports "not rebooted recently", which lets the
                // pending-rename check in IsRebootRequired count.
                return false;
            }
        }

        public static bool IsWindowsServer()
        {
            try
            {
                // Calls the shlwapi export by ordinal; if that call throws, the catch below
                // returns false.
                return IsOS(OS_ANYSERVER);
            }
            catch
            {
                LogHelper.log("IsWindowsServer", "Error determining Windows Server status. Returning a default of false.");
                return false;
            }
        }

        internal static bool CommandLineHelpRequested()
        {
            // Prefix checks, so "/help:x" also counts; the /HELP test ignores case.
            return Environment.GetCommandLineArgs().Any(c => c.StartsWith("/?") || c.ToUpper().StartsWith("/HELP"));
        }

        internal static bool HasFeaturesInCommandLine()
        {
            return Environment.GetCommandLineArgs().Any(c => c.ToUpper().StartsWith("/F:"));
        }

        /// <summary>
        /// A feature list (/F:) or an /UPGRADE switch, in any case, marks the run as silent.
        /// </summary>
        internal static bool IsSilentInstall()
        {
            if (HasFeaturesInCommandLine())
                return true;

            return Environment.GetCommandLineArgs().Any(c => c.ToUpper().StartsWith("/UPGRADE"));
        }

        internal static bool BypassForcedRebootForQaAutomation()
        {
            // Unlike the prefix checks above, this needs the whole argument to equal the switch,
            // ignoring case.
            return Environment.GetCommandLineArgs().Select(c => c.ToUpper()).Contains("/SWHAUTOMATION");
        }

        #region Relevant to redundant server
        /// <summary>
        /// True only when the setup key exists, RedundantServerName is non-blank, and RedundantNode
        /// parses to a positive integer. For example, "2" gives true, while "0" or "abc" gives
        /// false.
        /// </summary>
        internal static bool IsRudundantInstallation()
        {
            if (RegistryHelper.KeyExist(SETUP_REG_PATH))
            {
                //if it is a fresh installation, this value will be missing from the registry
                string strRedunServerName = RegistryHelper.GetRegString(SETUP_REG_PATH, "RedundantServerName");
                if (string.IsNullOrWhiteSpace(strRedunServerName))
                    return false;

                strRedunServerName = RegistryHelper.GetRegString(SETUP_REG_PATH, "RedundantNode");
                if (string.IsNullOrWhiteSpace(strRedunServerName))
                    return false;

                int redundantNode = 0;
                if (!int.TryParse(strRedunServerName, out redundantNode))
                    return false;

                return (redundantNode > 0);

            }

            return false;
        }
        #endregion

        #region "File related functions called by Dashboard & CCure components"
        internal static string GetInstallerVersion(string installerPath)
        {
            var version = "0.0.0.0";

            if (File.Exists(installerPath))
            {
                if (Path.GetExtension(installerPath).Equals(".msi", StringComparison.InvariantCultureIgnoreCase))
                {
                    Type installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                    var installer = (WindowsInstaller.Installer)Activator.CreateInstance(installerType);
                    try
                    {
                        // Queries the MSI Property table read-only through the Windows Installer
                        // COM automation object.
                        var viewstmt = installer.OpenDatabase(installerPath, WindowsInstaller.MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly).OpenView("SELECT * FROM Property WHERE Property = 'ProductVersion'");

                        viewstmt.Execute(null);
                        var record = viewstmt.Fetch();
                        // Field 2 of the Property table row is the Value column; field 1 is the
                        // property name.
                        version = record[2];
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("getInstallerVersion", "Cannot open MSI file: " + installerPath);
                        LogHelper.log("getInstallerVersion", "Error: " + ex.Message);
                    }
                }
                else if (Path.GetExtension(installerPath).Equals(".exe", StringComparison.InvariantCultureIgnoreCase))
                {
                    var versionObject = FileVersionInfo.GetVersionInfo(installerPath);
                    if (versionObject.FileVersion != null)
                    {
                        version = versionObject.FileVersion;
                    }
                    else
                    {
                        versionObject = FileVersionInfo.GetVersionInfo(installerPath);
                        if (versionObject.FileVersion != null)
                        {
                            version = versionObject.FileVersion;
                        }
                        else
                        {
                            Console.WriteLine("getInstallerVersionInstaller file has no version: " + installerPath);
                        }
                    }
                }
            }

            return version;
        }

        /// <summary>
        /// Returns an empty string for non-MSI files, missing files or read errors, so callers must
        /// treat "" as no upgrade code.
        /// </summary>
        internal static string GetInstallerUpgradeCode(string installerPath)
        {
            var upgradeCode = "";

            if (File.Exists(installerPath) &&
                Path.GetExtension(installerPath).Equals(".msi", StringComparison.InvariantCultureIgnoreCase))
            {
                Type installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                var installer = (WindowsInstaller.Installer)Activator.CreateInstance(installerType);
                try
                {
                    var viewstmt =
                        installer.OpenDatabase(installerPath,
                            WindowsInstaller.MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly).OpenView(
                            "SELECT * FROM Property WHERE Property = 'UpgradeCode'");

                    viewstmt.Execute(null);
                    var record = viewstmt.Fetch();
                    upgradeCode = record[2];
                }
                catch (Exception ex)
                {
                    LogHelper.log("getInstallerVersion", "Cannot open MSI file: " + installerPath);
                    LogHelper.log("getInstallerVersion", "Error: " + ex.Message);
                }
            }

            return upgradeCode;
        }

        #endregion

        #region "Relevant to Branding"

        private static string _ccureDefaultBrandingVersion = null;
        /// <summary>
        /// Double-checked locking: the unlocked null test skips the lock once loaded, and the
        /// second test inside the lock stops two threads from both loading. One SetBrandingVersions
        /// call fills both branding fields, so whichever getter runs first loads both.
        /// </summary>
        public static string CcureDefaultBrandingVersion
        {
            get
            {
                if (_ccureDefaultBrandingVersion == null)
                {
                    lock (_locker)
                    {
                        if (_ccureDefaultBrandingVersion == null)
                        {
                            SetBrandingVersions();
                        }
                    }
                }
                return _ccureDefaultBrandingVersion;
            }
        }
        private static string _victorDefaultBrandingVersion = null;
        public static string VictorDefaultBrandingVersion
        {
            get
            {
                if (_victorDefaultBrandingVersion == null)
                {
                    lock (_locker)
                    {
                        if (_victorDefaultBrandingVersion == null)
                        {
                            SetBrandingVersions();
                        }
                    }
                }
                return _victorDefaultBrandingVersion;
            }
        }

        /// <summary>
        /// Both fields are set to empty first, so they are never null afterwards and neither getter
        /// calls this again, even when the product name is empty.
        /// </summary>
        private static void SetBrandingVersions()
        {
            _ccureDefaultBrandingVersion = string.Empty;
            _victorDefaultBrandingVersion = string.Empty;

            var myVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            if (!string.IsNullOrEmpty(myVersion.ProductName))
            {
                try
                {
                    // Example: a product name "A_B" gives "A" and "B". With no underscore, the
                    // first field keeps the whole name and the second stays empty after the caught
                    // index error.
                    var lArr = myVersion.ProductName.Split('_');
                    _ccureDefaultBrandingVersion = lArr[0];
                    _victorDefaultBrandingVersion = lArr[1];
                }
                catch
                {
                    _victorDefaultBrandingVersion = string.Empty;
                    _victorDefaultBrandingVersion = string.Empty;
                }
            }
        }
        #endregion

        public static void displayNoActionAbortMsg()
        {
            // Modal, so the process ends with exit code 0 only after the user closes the box.
            MessageBox.Show("Unable to perform any installation actions due to either system configuration, lack of installation media, or incorrect installation software version.");
            System.Environment.Exit(0);
        }
        #region "system uninstall"
        internal static readonly string[] TYCODOMAINS = new string[] { "CORPAD", "QALAB", "DEVLAB", "CORPFS" };
        #endregion
        /// <summary>
        /// Meant for a using block: construction shows the wait cursor, and Dispose puts back
        /// whatever override was active before, which may be null. Nested instances restore
        /// correctly only if they are disposed in reverse order.
        /// </summary>
        public class WaitCursor : IDisposable
        {
            private Cursor _previousCursor;

            public WaitCursor()
            {
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
            }

            #region IDisposable Members

            public void Dispose()
            {
                Mouse.OverrideCursor = _previousCursor;
            }

            #endregion
        }

        public static bool AllowsInstall = true;

        #region "Core Install Logic"

        private static string _installerDirectory = null;

        /// <summary>
        /// True whenever LocalDownloadFolder holds non-blank text, which switches RootFolder to
        /// GetInstallSourceDirectory.
        /// </summary>
        internal static bool DownloadInstallersLocally()
        {
            return (string.IsNullOrWhiteSpace(LocalDownloadFolder) == false);
        }

        internal static bool SilentInstallDownloadComplete { get; set; }
        internal static string SilentInstallDownloadFolder { get; set; }

        internal static void SetInstallSourceDirectory(string value)
        {
            _installerDirectory = value;
        }

        /// <summary>
        /// This directory will likely be the GLOBAL ISO Root folder (i.e. .\ISO\).  It is expected that installers will 
        /// cache all installation files and directories in this location during an installation.
        /// </summary>
        /// <returns></returns>
        internal static string GetInstallSourceDirectory()
        {
            if (_installerDirectory == null)
            {
                if (IsSilentInstall() && SilentInstallDownloadComplete)
                    return SilentInstallDownloadFolder;

                // The test ignores case; the value is then looked up by argument name SOURCE, also
                // ignoring case.
                if (Environment.GetCommandLineArgs().Select(c => c.ToUpper()).Any(c => c.Contains("/SOURCE:")))
                {
                    var commandlineArgList = new List<Argument>();
                    var parser = new CommandLineParser();
                    parser.ParseArgumentList(Environment.GetCommandLineArgs(), commandlineArgList);

                    return commandlineArgList.First(c => c.Name.ToUpper().Equals("SOURCE")).Value;
                }
                return Directory.GetParent(DashboardFolder).FullName;
            }

            return _installerDirectory;
        }
        #endregion

        /// <summary>
        /// Lazy depth-first walk of the visual tree. Each matching child is yielded before its own
        /// descendants, and non-matching children are still searched. A null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        
        public static bool isOldCCureWebInstalled()
        {
            // An exact, case-sensitive comparison of the registry "brand" string; a missing value
            // does not match, so the result is false.
            string brand = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb", "brand");
            if (brand == "LORMEZA")
            {
                // Old victor Web is installed on the machine
                return true;
            }

            return false;
        }
    }
}
