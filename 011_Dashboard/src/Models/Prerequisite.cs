/*
 * Decides, for each prerequisite installer, whether it must run before the main setup. A
 * Prerequisite lists the features it serves, the OS bitness it targets and a set of
 * PrerequisiteTest objects. CheckNeedsInstall filters on an explicit request, on bitness and on
 * selected features, then asks the tests in order and stops at the first that reports true. Each
 * test subclass inspects the registry, file versions, the OS version or other components' state.
 * Several also rewrite the prerequisite they inspect (DisplayName, InstallRelativeFilename,
 * InstallFileParameters) so the later launch runs an uninstaller or a filled-in command. Some
 * tests read NeedsInstall on other prerequisites in DashboardComponents, which reruns those
 * prerequisites' full checks.
 */
using System;
using System.Windows;
using System.Linq;
using System.IO;
using System.Diagnostics;

using Dashboard.Helpers;
using Microsoft.Deployment.WindowsInstaller.Package;
using Microsoft.Deployment.WindowsInstaller;
using Path = System.IO.Path;
using File = System.IO.File;
using System.Globalization;
using Microsoft.Win32;

namespace Dashboard.Models
{
    /// <summary>
    /// This class provides for known installer objects for proquisite installers
    /// </summary>
    public class Prerequisite : Component
    {
        /// <summary>
        /// These features are needed. 
        /// </summary>
        public ComponentId[] NeededForFeatures = new ComponentId[0];

        /// <summary>
        /// these platforms requires the installer.
        /// </summary>
        public Models.OsPlatforms[] InstallToPlatforms = new Models.OsPlatforms[0];

        /// <summary>
        /// Prerequisite tests are here. They all have to pass before the installer gets kicked off.
        /// </summary>
        public PrerequisiteTest[] PrerequisiteNeededTests = new PrerequisiteTest[0];

        /// <summary>
        /// This is the version of the product already installed before we run this installer
        /// </summary>
        Version _versionInstalled = new Version(0, 0, 0, 0);
        /// <summary>
        /// All zeros means nothing installed. IsInstalled relies on that value, so code that
        /// records an installed version must store a non-zero one.
        /// </summary>
        internal Version VersionInstalled
        {
            get { return _versionInstalled; }
            set { _versionInstalled = value; }
        }

        /// <summary>
        /// true, this prerequisite pass the test before the installer launches.
        /// </summary>
        public bool NeedsInstall
        {
            // Reruns CheckNeedsInstall on every read, so the answer follows the current feature
            // selection and any test side effects happen again. The cast never sees null because
            // CheckNeedsInstall assigns _needsInstall on every path.
            get
            {
                CheckNeedsInstall();
                return (bool)_needsInstall;
            }
        }

        /// <summary>
        ///  for retry on failure and want to clear the status and check it again
        /// </summary>
        public void ClearNeedsInstall()
        {
            // Resets the stored answer to unknown; NeedsInstall computes a fresh one on its next
            // read in any case.
            _needsInstall = null;
        }


        /// <summary>
        /// When true, CheckNeedsInstall reports true without looking at tests, platforms or
        /// features.
        /// </summary>
        internal bool ExplicitlyInstall = false;

        public PrerequisiteTypes PrerequisiteType;

        /// <summary>
        /// Null means not yet computed; only CheckNeedsInstall sets it to a value.
        /// </summary>
        private bool? _needsInstall = null;

        internal bool IsInstalled
        {
            get
            {
                return this.VersionInstalled != new Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Show pop-up if prerequisite installer fails.
        /// </summary>
        internal bool IsPostrequisite = false;

        /// <summary>
        /// check whether prerequisite needs to be installed
        /// </summary>
        internal void CheckNeedsInstall()
        {
            // Checks run in this order: explicit request, empty test list, OS bitness, selected
            // features, then the tests. An empty test list returns true before the bitness and
            // feature filters, so such a prerequisite installs on every platform and for every
            // feature selection.
            if (ExplicitlyInstall)
                _needsInstall = true;
            else
            {
                bool b = false;
                if (!PrerequisiteNeededTests.Any())
                {
                    _needsInstall = true;
                    return;
                }

                // Bitness comes from the operating system, not the process. For example, a
                // prerequisite listing only Win32 is skipped on 64-bit Windows even when setup
                // runs as a 32-bit process.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!InstallToPlatforms.Contains(OsPlatforms.Win64))
                    {
                        _needsInstall = false;
                        return;
                    }
                }
                else
                {
                    if (!InstallToPlatforms.Contains(OsPlatforms.Win32))
                    {
                        _needsInstall = false;
                        return;
                    }
                }
                bool i = false;


                // Only features selected for a New or Upgrade install count; a selected feature
                // with any other install type does not pull in its prerequisites.
                ComponentId[] selectedFeatures = DashboardComponents.Features
                    .Where(c => c.Value.IsSelectedForInstall &&
                        (c.Value.InstallType == InstallTypes.New || c.Value.InstallType == InstallTypes.Upgrade))
                    .Select(c => c.Value.ComponentID).ToArray();

                // One match among NeededForFeatures is enough. An empty NeededForFeatures array
                // never matches, so the prerequisite is then skipped.
                foreach (ComponentId c in this.NeededForFeatures)
                {
                    if (selectedFeatures.Contains(c))
                    {
                        i = true;
                        break;
                    }
                }
                if (!i)
                {
                    _needsInstall = false;
                    return;
                }

                // Tests are ORed and short-circuited. The first test returning true stops the
                // loop, so later tests and their side effects do not run. For example, with the
                // DirectX file checks, a missing second DLL ends the loop before the third and
                // fourth are examined. If all tests are false, the result is false.
                foreach (PrerequisiteTest c in PrerequisiteNeededTests)
                {
                    b = c.IsNeeded(this);
                    if (b)
                        break;
                }
                _needsInstall = b;
            }
        }
    }

    /// <summary>
    /// Prerequisite test class
    /// </summary>
    public abstract class PrerequisiteTest
    {
        /// <summary>
        /// Returns true when the step for this prerequisite has to run; for the uninstall tests
        /// that step is the uninstall.
        /// </summary>
        public abstract bool IsNeeded(Prerequisite prerequisite);

        /// <summary>
        /// Null, empty or whitespace paths count as missing, so every test built on this treats a
        /// blank key as absent.
        /// </summary>
        protected bool IsKeyMissing(string reg_key)
        {
            if (String.IsNullOrWhiteSpace(reg_key))
            {
                return true;
            }
            else
            {
                return !RegistryHelper.KeyExist(reg_key);
            }
        }

        /// <summary>
        /// Returns true, meaning the install is needed, whenever the version cannot be read: a null
        /// key or value name, a missing value, or a string that fails to parse. Example: stored
        /// 4.7.2 with minimum 4.8 gives true; stored 4.8 with minimum 4.8 gives false, since only a
        /// strictly greater minimum counts.
        /// </summary>
        protected bool IsBelowMinVersion(string reg_key, string reg_sub, Version minimumVersion)
        {
            if ((reg_key == null) || (reg_sub == null))
                return true;

            string regValue = RegistryHelper.GetRegString(reg_key, reg_sub);

            if (regValue == null)
                return true;

            Version v = null;

            try
            {
                v = new Version(regValue);                
            }
            catch (ArgumentException)
            {
                if (regValue.Contains("-preview"))
                {
                    try
                    {
                        string part1 = regValue.Substring(0, regValue.IndexOf("-preview"));
                        string part2 = regValue.Substring(regValue.IndexOf("-preview") + 1);
                        regValue = part1 + part2.Substring(part2.IndexOf("."));
                        v = new Version(regValue);
                    }
                    catch (Exception)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }

            if (v == null)
                return true;

            if (v == new Version(25, 6, 267, 376))
            {
                v = new Version(20, 0, 267, 376);
            }

            return minimumVersion.CompareTo(v) > 0;   // Returns true if minimum version is greater than actual version
        }

        /// <summary>
        /// Builds four file checks under %WINDIR%\System32. Because CheckNeedsInstall stops at the
        /// first true, any one DLL that is missing or has an older product version triggers the
        /// install.
        /// </summary>
        public static PrerequisiteTest[] GetDirectXTests()
        {
            return new PrerequisiteTest[]
            { 
                new ValidateFileTest("%WINDIR%\\System32\\XAudio2_7.dll", new Version(9, 29, 1962, 0)),
                new ValidateFileTest("%WINDIR%\\System32\\D3DX9_43.dll", new Version(9, 29, 952, 3111)),
                new ValidateFileTest("%WINDIR%\\System32\\D3DX10_43.dll", new Version(9, 29, 952, 3111)),
                new ValidateFileTest("%WINDIR%\\System32\\xinput1_3.dll", new Version(9, 18, 944, 0))
            };
        }
    }

    /// <summary>
    /// Visual C++ 2010 runtime uninstall pre-requisite test class
    /// </summary>
    public class UninstallCpp2010Test : PrerequisiteTest
    {
        /// <summary>
        /// Asks for an uninstall only when the DirectX prerequisite itself needs installing, and
        /// reading that NeedsInstall reruns its full check. The registry key checked depends on
        /// whether this prerequisite lists Win32, not on OS bitness. A prerequisite listing both
        /// platforms uses the first key. True means that key is present.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool d = DashboardComponents.PrereqDirectX.NeedsInstall;
            bool retValue = false;
            if (d)
            {
                if (prerequisite.InstallToPlatforms.Contains(OsPlatforms.Win32))
                {
                    //VS C++ 2010 x86
                    retValue = new RegistryPresentTest("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{F0C3E5D1-1ADE-321E-8167-68EF0DE699A5}").IsNeeded(prerequisite);
                }
                else
                {
                    // VS C++ 2010 x64
                    retValue = new RegistryPresentTest("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{1D8E6291-B0D5-35EC-8441-6616F567A0F7}").IsNeeded(prerequisite);
                }
            }
            if (retValue)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - uninstall required.");
            }
            
            return retValue;
        }
    }

    /// <summary>
    /// NodeJSTest class
    /// </summary>
    public class UninstallNodeJSTest : PrerequisiteTest
    {
        /// <summary>
        /// True whenever the Node.js prerequisite needs installing and the per-user Node.js key
        /// exists, even if no cached uninstaller is found afterwards. The presence test is given
        /// the uninstall prerequisite object, which only changes the name in its log line.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool retValue = false;
            if (DashboardComponents.PrereqNodeJS.NeedsInstall && new RegistryPresentTest("HKEY_CURRENT_USER\\SOFTWARE\\Node.js").IsNeeded(DashboardComponents.PrereqUninstNodeJS127))
            {
                retValue = true;
                string NodeJS_current_Upgradecode = "{47C07A3A-42EF-4213-A85D-8F5A59077C28}"; //Node.js 6.11.1
                string NodeJS_old_Upgradecode = "{47C07A3A-42EF-4213-A85D-8F5A59077C28}"; //Node.js 6.11.1
                string NodeJS_OldUpgradecode = "{1D60944C-B9CE-4A71-A7C0-0384EB884BAA}"; //Node.js 0.2.7
                string NodeJS_OldUpgradecodeInstaller = string.Empty;


                // Cached installers are looked up by upgrade code in a fixed order, stopping at
                // the first hit. Each hit also renames this prerequisite for display.
                NodeJS_OldUpgradecodeInstaller = RegistryHelper.GetCachedInstaller(NodeJS_old_Upgradecode);
                if (!string.IsNullOrEmpty(NodeJS_OldUpgradecodeInstaller))
                {
                    prerequisite.DisplayName = "Uninstall Node.js";
                }

                if (string.IsNullOrEmpty(NodeJS_OldUpgradecodeInstaller))
                {
                    NodeJS_OldUpgradecodeInstaller = RegistryHelper.GetCachedInstaller(NodeJS_OldUpgradecode);
                    if (!string.IsNullOrEmpty(NodeJS_OldUpgradecodeInstaller))
                    {
                        prerequisite.DisplayName = "Uninstall Node.js Version 0.12.7";
                    }
                }

                if (string.IsNullOrEmpty(NodeJS_OldUpgradecodeInstaller))
                {
                    NodeJS_OldUpgradecodeInstaller = RegistryHelper.GetCachedInstaller(NodeJS_current_Upgradecode);
                    if (!string.IsNullOrEmpty(NodeJS_OldUpgradecodeInstaller))
                    {
                        prerequisite.DisplayName = "Uninstall Node.js Version 6.11.1";
                    }
                }

                if (string.IsNullOrEmpty(NodeJS_OldUpgradecodeInstaller))
                {
                    LogHelper.log("UninstallNodeJS",
                        "Unable to find cached installer for NodeJS 0.12.7 with updgrade code " + NodeJS_OldUpgradecode + " or " + NodeJS_current_Upgradecode);
                }
                else
                {
                    // The named service is stopped, if it exists, before the uninstall is
                    // scheduled. The found installer path becomes the file the Node.js uninstall
                    // prerequisite launches.
                    if (ServiceStatusHelper.serviceExists("victorWeb"))
                        ServiceStatusHelper.StopAbsolute("victorWeb");

                    DashboardComponents.PrereqUninstNodeJS127.InstallRelativeFilename = NodeJS_OldUpgradecodeInstaller;
                    LogHelper.log("UninstallNodeJS ", DashboardComponents.PrereqUninstNodeJS127.InstallRelativeFilename);
                }
            }
            if (retValue)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - uninstall required.");
            }
            return retValue;
        }
    }

    /// <summary>
    /// CouchDB install pre-requisite test class
    /// </summary>
    public class InstallCouchDBTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // The version on the install media is the target version; see IsCouchDBNeedToUpgrade.
            return IsCouchDBNeedToUpgrade(prerequisite.VersionOnInstallMedia);

        }
        /// <summary>
        /// With no per-user CouchDB key, CouchDB counts as absent and the install is needed.
        /// Otherwise CouchDBHelper compares what is installed with packageVersion.
        /// </summary>
        public bool IsCouchDBNeedToUpgrade(Version packageVersion)
        {
            bool needUpgrade = false;

            if (!RegistryHelper.KeyExist("HKEY_CURRENT_USER\\Software\\Apache\\CouchDB"))
            {
                needUpgrade = true;
            }
            else
            {
                var couchDBhelper = new CouchDBHelper();
                needUpgrade = couchDBhelper.IsCouchDBNeedToUpgrade(packageVersion);
            }
            return needUpgrade;
        }
    }

    public class InstallARRTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool retVal = false;
            // Only full IIS of major version 8 or later, without IIS Express, is considered. For
            // example, IIS 7.5, or any machine with IIS Express, returns false. Otherwise the
            // result is true when ARRHelper finds no valid ARR install.
            bool isIisExpressInstalled = IISHelper.IsIISExpressInstalled();
            Version IisVersion = IISHelper.GetIISVersion();
            if (!isIisExpressInstalled && (IisVersion.Major >= 8))
            {
                retVal = (!ARRHelper.IsValidARRInstall());
            }

            return retVal;

        }
    }
    /// <summary>
    /// CouchDB uninstall pre-requisite test class
    /// </summary>
    public class UninstallCouchDBTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool retValue = false; 
            // Applies only when the CouchDB install prerequisite needs to run, which reruns its
            // check. The per-user key is tested if it exists, otherwise the 32-bit Uninstall
            // entry.
            if (DashboardComponents.PrereqCouchDB.NeedsInstall)
            {
                if (new RegistryPresentTest(RegistryHelper.KeyExist("HKEY_CURRENT_USER\\Software\\Apache\\CouchDB") ?
                    "HKEY_CURRENT_USER\\Software\\Apache\\CouchDB" :
                        "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\ApacheCouchDB_is1").IsNeeded(DashboardComponents.PrereqUninstCouchDB))
                {
                    retValue = true;
                    // Two uninstall routes exist. A recorded UninstallString is launched directly
                    // once its quotes are removed and the file exists. Failing that, a per-user
                    // key leads to a quiet msiexec /x with the product code looked up by upgrade
                    // code. If the string names a missing file, only a log line is written and the
                    // launch target stays as it was.
                    string sCurrentVersionUninstallInfo = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\ApacheCouchDB_is1", "UninstallString");
                    string couchDBInstaller = string.Empty;
                    if (!string.IsNullOrEmpty(sCurrentVersionUninstallInfo))
                    {
                        couchDBInstaller = sCurrentVersionUninstallInfo;
                        if (!File.Exists(couchDBInstaller.Replace("\"", String.Empty)))
                        {
                            LogHelper.log("UninstallCouchDBTest", "Unable to find cached installer for CouchDB at location " + couchDBInstaller);
                        }
                        else
                        {
                            if (couchDBInstaller.Contains("\""))  
                            {
                                couchDBInstaller = couchDBInstaller.Replace("\"",String.Empty);
                            }                            
                            prerequisite.InstallRelativeFilename = couchDBInstaller;
                            LogHelper.log("UninstallCouchDB ", couchDBInstaller);
                        }
                    }
                    else if (RegistryHelper.KeyExist("HKEY_CURRENT_USER\\Software\\Apache\\CouchDB")){
                        string ProductCode = RegistryHelper.GetProductCode(MsiHelper.CouchDB_UpgradeCode);
                        // Braces are added around the returned code here; /qn runs the msiexec
                        // uninstall with no user interface.
                        prerequisite.InstallFileParameters = "/x {" + ProductCode + "} /qn ";
                        prerequisite.InstallRelativeFilename = "msiexec.exe";                        
                    }
                    // Renamed in every branch that found a key, whether or not a launch target was
                    // set.
                    prerequisite.DisplayName = "Uninstall CouchDB"; 
                }               
            }
            if (retValue)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - uninstall required.");
            }
            return retValue;
        }
    }

    /// <summary>
    /// Always test  class
    /// </summary>
    public class AlwaysTest : PrerequisiteTest
    {
        /// <summary>
        /// Always true, so the outcome rests entirely on the explicit-request, bitness and feature
        /// filters in CheckNeedsInstall that run before the tests.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - installs always.");
            return true;
        }
    }

    public class UserTest : PrerequisiteTest
    {
        /// <summary>
        /// Never true, so a prerequisite whose only test is this one runs only when
        /// ExplicitlyInstall is set.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            return false;
        }
    }

    public class UninstallAccessDB2007 : PrerequisiteTest
    {
        /// <summary>
        /// True when the Access database prerequisite needs installing and any Office 10.0, 11.0 or
        /// 12.0 ProductVersion key exists. The cached installer lookup runs whenever the first
        /// condition holds, even with no Office key. Its result goes to the Access uninstall
        /// prerequisite, not to the object passed in.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool retValue = false;
            if (DashboardComponents.PrereqAccessDB.NeedsInstall)
            {
                retValue =
                RegistryHelper.KeyExist(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\10.0\Common\ProductVersion") ||
                RegistryHelper.KeyExist(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\11.0\Common\ProductVersion") ||
                RegistryHelper.KeyExist(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\12.0\Common\ProductVersion");

                string WindowsDatabase2007UpgradeCode = "{00120000-00d1-0000-0000-0000000ff1ce}";
                string WindowsDatabase2007Installer = string.Empty;

                WindowsDatabase2007Installer = RegistryHelper.GetCachedInstaller(WindowsDatabase2007UpgradeCode);
                // A missing cached installer is only logged; retValue is returned unchanged, so
                // this can report true while no launch file has been set.
                if (string.IsNullOrEmpty(WindowsDatabase2007Installer))
                {
                    LogHelper.log("Uninstall Access Database  ", "Unable to find cached installer with updgrade code " + WindowsDatabase2007UpgradeCode);
                }
                else
                {
                    DashboardComponents.PrereqUninstAccessDB.InstallRelativeFilename = WindowsDatabase2007Installer;
                }
            }
            if (retValue)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - uninstall required.");
            }
            return retValue;

        }
    }

    public class MsOfficeTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // True only when none of the Office 14.0, 15.0 and 16.0 keys exist; any one present is
            // enough to skip the install.
            bool retValue =
            (IsKeyMissing(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\14.0\Common\ProductVersion") &&
            IsKeyMissing(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\15.0\Common\ProductVersion") &&
                IsKeyMissing(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\16.0\Common\ProductVersion"));

            if (retValue)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - registry key version missing");
            }

            else
            {
                Dashboard.Helpers.LogHelper.logDebug("PrereqRequirement", "False  : Prerequisite " + prerequisite.DisplayName + " - registry key version present");
            }
            return retValue;
        }
    }

    public class SqlLocalDBTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // Same pattern for LocalDB 11.0, 12.0 and 13.0: true only when all three keys are
            // missing.
            bool retValue =
                (IsKeyMissing(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions\11.0") &&
                IsKeyMissing((@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions\12.0")) &&
                IsKeyMissing((@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions\13.0")));

            if (retValue)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - registry key version missing");
            }
            else
            {
                Dashboard.Helpers.LogHelper.logDebug("PrereqRequirement", "False : Prerequisite " + prerequisite.DisplayName + " - registry key version present");
            }

            return retValue;
        }
    }

    /// <summary>
    /// checks the given registry path. if it is NOT installed then the installer needs to run.  
    /// </summary>
    public class RegistryVacantTest : PrerequisiteTest
    {
        /// <summary>
        /// The key is fixed per instance at construction; an empty or whitespace key makes IsNeeded
        /// return true.
        /// </summary>
        public RegistryVacantTest(string registryKey)
        {
            this._registryKey = registryKey;
        }

        private string _registryKey { get; set; }

        /// <summary>
        /// The opposite of RegistryPresentTest: true when the key is absent, so the installer runs
        /// on machines lacking it.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool retValue = false;

            retValue = IsKeyMissing(this._registryKey);

            Dashboard.Helpers.LogHelper.log("PrereqRequirement", "Prerequisite " + prerequisite.DisplayName + " - registry key vacant = " + retValue.ToString());
            return retValue;
        }
    }

    /// <summary>
    /// checks the given registry path to see if it is present. if it is present then the installer needs to run.  
    /// </summary>
    public class RegistryPresentTest : PrerequisiteTest
    {
        /// <summary>
        /// Used by the uninstall tests to detect an existing product; a blank key reports false.
        /// </summary>
        public RegistryPresentTest(string registryKey)
        {
            this._registryKey = registryKey;
        }

        private string _registryKey { get; set; }

        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool retValue = false;

            retValue = (!IsKeyMissing(this._registryKey));

            Dashboard.Helpers.LogHelper.log("PrereqRequirement", "Prerequisite " + prerequisite.DisplayName + " - registry key present = " + retValue.ToString());
            return retValue;
        }
    }

    public class KB2533623InstallerTest : PrerequisiteTest
    {
        private string _kb_name;

        public KB2533623InstallerTest(string KB_name)
        {
            this._kb_name = KB_name;
        }

        /// <summary>
        /// Only Windows version 6.1 qualifies. There, the result is true when the unified server or
        /// client feature is selected or already installed. The non-short-circuit | reads all four
        /// properties.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            Dashboard.Helpers.LogHelper.log("PrereqRequirement", "Prerequisite " + prerequisite.DisplayName + " - Check OS version");

            if (Environment.OSVersion.Version.Major != 6 || Environment.OSVersion.Version.Minor != 1)
            {
                return false;
            }

            Dashboard.Helpers.LogHelper.log("PrereqRequirement", "Prerequisite " + prerequisite.DisplayName + " - OS version 7");
            bool isNeeded = DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall | DashboardComponents.FeatureUnifiedServer.IsInstalled | DashboardComponents.FeatureVictorClient.IsSelectedForInstall | DashboardComponents.FeatureVictorClient.IsInstalled;

            Dashboard.Helpers.LogHelper.log("PrereqRequirement", "Prerequisite " + prerequisite.DisplayName + " - IsNeeded returns " + (isNeeded ? "true" : "false"));

            return isNeeded;
        }
    }

    /// <summary>
    /// checks the given registry path to see if it is less than the given version. if this test fails then the installer needs to run.   
    /// </summary>
    public class RegistryBelowVersionTest : PrerequisiteTest
    {
        /// <summary>
        /// Compares the value registrySubKey under registryKey with a fixed minimum; unreadable
        /// cases all count as below (see IsBelowMinVersion).
        /// </summary>
        public RegistryBelowVersionTest(string registryKey, string registrySubKey, Version minimumVersion)
        {
            this._registryKey = registryKey;
            this._registrySubKey = registrySubKey;
            this._minimumVersion = minimumVersion;
        }

        private string _registryKey { get; set; }
        private string _registrySubKey { get; set; }
        private Version _minimumVersion { get; set; }

        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool below = IsBelowMinVersion(this._registryKey, this._registrySubKey, this._minimumVersion);
            if (below)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - registry key version missing or lower than min version");
            }
            else
            {
                Dashboard.Helpers.LogHelper.logDebug("PrereqRequirement", "False  : Prerequisite " + prerequisite.DisplayName + " - registry key version higher");
            }
            return below;
        }
    }

    /// <summary>
    /// checks the given registry path to see if it is less than the given version. if this test fails then the installer needs to run.   
    /// </summary>
    public class RegistryBelowVersionTestByUpgradeCode : PrerequisiteTest
    {
        /// <summary>
        /// A bundle product code found under the Uninstall keys is appended to this path, and
        /// _registrySubKey is then read from that key as the version.
        /// </summary>
        private const string ProductCodeVersionKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Classes\Installer\Dependencies";  // HKLM\...\Installer\Dependencies contains ProductVersion
        private const string UninstallCodeRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string UninstallCodeRegistryKeyWow = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        public RegistryBelowVersionTestByUpgradeCode(string runtimeupgradecode, string bundleupgradecode, string registrySubKey, Version minimumVersion)
        {
            this._runtimeupgradecode = runtimeupgradecode;
            this._bundleupgradecode = bundleupgradecode;
            this._registrySubKey = registrySubKey;
            this._minimumVersion = minimumVersion;
        }

        private string _runtimeupgradecode { get; set; }
        private string _bundleupgradecode { get; set; }
        private string _registrySubKey { get; set; }
        private Version _minimumVersion { get; set; }

        /// <summary>
        /// Starts from below = true, so both an uninstalled runtime upgrade code and a bundle found
        /// under neither Uninstall key mean the installer must run. The Wow6432Node key is searched
        /// before the native one.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool below = true;
            bool isInstalled = RegistryHelper.IsInstalled(_runtimeupgradecode);
            if (isInstalled)
            {
                //
                // (1) Find a bundle in HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\ 
                //     having a "BundleUpgradeCode" equal to this._bundleupgradecode
                //

                string bundleproductcode = RegistryHelper.FindValueFromBundleProviderKey(UninstallCodeRegistryKeyWow, "BundleUpgradeCode", _bundleupgradecode);
                if (String.IsNullOrEmpty(bundleproductcode))
                {
                    //
                    // (2) If above not found, Find a bundle in HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ 
                    //     having a "BundleUpgradeCode" equal to this._bundleupgradecode
                    //
                    bundleproductcode = RegistryHelper.FindValueFromBundleProviderKey(UninstallCodeRegistryKey, "BundleUpgradeCode", _bundleupgradecode);
                }

                if (!String.IsNullOrEmpty(bundleproductcode))
                {
                    //
                    // HKLM\...\Installer\Dependencies contains ProductVersion
                    //

                    string keyname = ProductCodeVersionKey + @"\" + bundleproductcode;
                    below = IsBelowMinVersion(keyname, this._registrySubKey, this._minimumVersion);
                }
            }
            if (below)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - registry key version missing or lower than min version");
            }
            else
            {
                Dashboard.Helpers.LogHelper.logDebug("PrereqRequirement", "False  : Prerequisite " + prerequisite.DisplayName + " - registry key version higher");
            }
            return below;
        }
    }

    /// <summary>
    /// checks the given registry path to see if it is less than the given version. if this test fails then the installer needs to run.   
    /// </summary>
    public class RegistryBelowPrereqInstallFilenameTest : PrerequisiteTest
    {
        public RegistryBelowPrereqInstallFilenameTest(string registryKey, string registrySubKey)
        {
            this._registryKey = registryKey;
            this._registrySubKey = registrySubKey;
        }

        private string _registryKey { get; set; }
        private string _registrySubKey { get; set; }

        /// <summary>
        /// The minimum is the version on the install media, so the installer runs when the machine
        /// has an older copy. For example, registry 1.2 with media 1.3 gives true, and equal
        /// versions give false.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            bool below = IsBelowMinVersion(this._registryKey, this._registrySubKey, prerequisite.VersionOnInstallMedia);
            if (below)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName + " - registry key version missing or lower than min ver");
            }
            else
            {
                Dashboard.Helpers.LogHelper.logDebug("PrereqRequirement", "False : Prerequisite " + prerequisite.DisplayName + " - registry key version higher");
            }
            return below;
        }
    }

    /// <summary>
    /// check if the given file needs to be installed or upgraded. if it these does not exist returns true 
    /// </summary>
    public class ValidateFileTest : PrerequisiteTest
    {
        public ValidateFileTest(string fileToTest, Version minimumVersion)
        {
            this._fileToTest = fileToTest;
            this._minimumVersion = minimumVersion;
        }

        private string _fileToTest { get; set; }
        private Version _minimumVersion { get; set; }

        /// <summary>
        /// Blank paths, missing files and unreadable versions all count as below, so each of them
        /// asks for the install.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // minimum version
            bool below = this.IsFileBelowMinVersion(this._fileToTest, this._minimumVersion);
            if (below)
            {
                Dashboard.Helpers.LogHelper.log("PrereqRequirement", "True  : Prerequisite " + prerequisite.DisplayName
                     + " - file version missing or lower, " + this._fileToTest);
            }
            else
            {
                Dashboard.Helpers.LogHelper.logDebug("PrereqRequirement", "False : Prerequisite " + prerequisite.DisplayName
                    + " - file version found as higher or same, " + this._fileToTest);
            }

            return below;  //  or bad data
        }
        protected bool IsFileBelowMinVersion(string filePath, Version minimumFileVersion)
        {
            if (String.IsNullOrWhiteSpace(filePath))
            {
                return true;
            }
            // Environment variables are expanded first, so %WINDIR%\System32\x.dll resolves
            // against the current Windows folder.
            string path = Environment.ExpandEnvironmentVariables(filePath);
            if (!System.IO.File.Exists(path))
            {
                return true;            // IsNeeded
            }
            try
            {
                // ProductVersion, not FileVersion, is compared. A ProductVersion that Version
                // cannot parse, such as one with extra text, lands in the catch and returns true.
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
                Version currentFileVersion = new Version(versionInfo.ProductVersion);
                return minimumFileVersion.CompareTo(currentFileVersion) > 0;   // Returns true if minimum version is greater than actual version
            }
            catch
            {
                return true;
            }
        }
    }

    public class DotNet4LanguagePackTest : PrerequisiteTest
    {
        /// <summary>
        /// True only when this prerequisite's install file exists and there is no .NET 4 Full
        /// subkey for the current culture's LCID, for example Full\1031 for German.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // if the lang pack is present
            if (LanguagePackExists(prerequisite.InstallFullFileName))
            {
                // and dot net language variation isn't installed
                if (!RegistryHelper.KeyExist(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\" + CultureInfo.CurrentCulture.LCID.ToString()))
                {
                    LogHelper.log("PrereqRequirement", string.Format("Language pack LCID {0} needs installed", CultureInfo.CurrentCulture.LCID));
                    return true;
                }
            }
            return false;
        }

        private static bool LanguagePackExists(string langPackFilename)
        {
            return ((!String.IsNullOrWhiteSpace(langPackFilename)) && (File.Exists(langPackFilename)));
        }
    }

    public class DotNet351Test : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            if (!RegistryHelper.IsPresentNet35())
            {
                LogHelper.log("PrereqRequirement", "Dot Net 3.5 sp1 needs to be installed");
                return true;
            }
            return false;
        }
    }

    public class SqlServerInstallTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // Depends only on whether the SQL Express feature is selected; no machine state is
            // checked.
            return DashboardComponents.FeatureSqlExpress.IsSelectedForInstall;
        }
    }

    public class SqlServerUpgradeTest : PrerequisiteTest
    {
        /// <summary>
        /// These are instance fields, so they keep their values between calls; once isNeeded
        /// becomes true, every later call on this object returns true.
        /// </summary>
        bool isNeeded = false;
        string errorMessage = string.Empty;

        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // Only considered when the SQL Server feature is not selected for install. The version
            // is that of the SQL instance chosen for install, and null ends the check.
            if (!DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall)
            {
                Version officialVer = SqlHelper.GetSelectedToInstallSQLVersion();

                if (officialVer == null)
                {
                    LogHelper.log("PrereqRequirement", "SQL Express not found so skip upgrade");
                    return isNeeded;    
                }

                else if (officialVer.Major == 12 && officialVer.Build < 5000)
                {
                    // get instance from path *param.value could be whole path, so check
                    string inst = ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SqlServer &&
                        !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).First().Value.Split('\\').Last();

                    // Only major version 12 below build 5000 reaches here. The instance is the
                    // last backslash segment of the SqlServer parameter without a VictorExpress
                    // format; for example, HOST\SQLEXPRESS gives SQLEXPRESS, and First throws if
                    // no such parameter exists.
                    string[] supportedInstances = { "SQLEXPRESS", "SQLEXPRESS2014" };
                    // Only the two listed instance names, compared case-insensitively, go on to
                    // the upgrade checks.
                    if (supportedInstances.Any(x => inst.Equals(x, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // The upgrade is skipped for a full SQL Server instance, for LocalDB and
                        // for the SAS server type.
                        if (!SqlHelper.IsInstanceSQLFull(out errorMessage)     // full instance
                               && !SqlHelper.SelectedSqlIsLocalDB()             // localdb
                               && ParamComponents.ServerType != Models.ServerTypes.SAS     // sas (special deps)
                           )
                        {
                            // The upgrade prerequisite's parameters act as a format template with
                            // {0} for the instance name. After this assignment the placeholder is
                            // gone, so a second call leaves the parameters as they are.
                            Prerequisite sqlUpgrade = DashboardComponents.Prerequisites.First(c => c.PrerequisiteType == PrerequisiteTypes.SqlExpressUpgrade);
                            // append instance to install file params
                            sqlUpgrade.InstallFileParameters = string.Format(sqlUpgrade.InstallFileParameters, inst);
                            isNeeded = true;
                            LogHelper.log("PrereqRequirement", "SQL Express will be upgraded.");
                        }
                    }
                }
            }
            return isNeeded;
        }
    }

    class PrereqInstallFileExists : PrerequisiteTest
    {
        /// <summary>
        /// True whenever the prerequisite's install file is present, whatever is installed on the
        /// machine.
        /// </summary>
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            return prerequisite.InstallFileExists;
        }
    }

    class UniversalCRuntimeBelowVersion : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            // With no install file there is nothing to run, so the result is false.
            if (!prerequisite.InstallFileExists)
            {
                return false;
            }

            try
            {
                // System32 is tried first, then the System folder. If neither holds ucrtbase.dll,
                // the runtime is treated as missing and the result is true. These paths are fixed
                // under C:\Windows, not expanded from variables.
                string path = @"C:\Windows\System32\ucrtbase.dll";
                if (!File.Exists(path))
                {
                    path = @"C:\Windows\System\ucrtbase.dll";
                    if (!File.Exists(path))
                    {
                        return true;
                    }
                }
                LogHelper.log("C runtime version Check", "C File Version: " + FileVersionInfo.GetVersionInfo(path).ProductVersion);

                // True when the product version is below 10.0.10240.0; for example, 10.0.10586.0
                // gives false and 6.2.9200.0 gives true. Unlike ValidateFileTest, a parse failure
                // is logged and gives false.
                return (Version.Parse(FileVersionInfo.GetVersionInfo(path).ProductVersion) < new Version(10, 0, 10240, 0));
            }
            catch (Exception ex)
            {
                LogHelper.log("C runtime version Check", "Error: " + ex.Message);
            }

            return false;
        }
    }
}
