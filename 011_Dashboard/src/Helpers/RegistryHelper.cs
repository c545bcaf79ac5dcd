/*
 * Reads and writes Windows registry values addressed by full path strings that start with a hive
 * name, and builds OS, .NET and installer queries on top of them. Path strings are resolved by
 * GetRegistryKey, which gets the hive from GetBaseKey and the remaining path from GetSubKey, then
 * tries the 64-bit registry view before the 32-bit one. Installer lookups read the standard
 * Windows Installer and Uninstall keys, where product, upgrade and patch GUIDs are stored in
 * packed form; ConvertToRegistryFormat and ConvertFromRegistryFormat translate between that form
 * and Guid values. A few methods write settings back under the application's own Setup key. The
 * only shared state is the two read-only fields.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.DirectoryServices.ActiveDirectory;
using System.Configuration;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Linq;
using Dashboard.Models;

namespace Dashboard.Helpers
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Chunk lengths used to pack a GUID: the first three groups are reversed whole and each of
        /// the remaining eight bytes has its two hex digits swapped; the lengths sum to 32, the
        /// number of hex digits in a GUID without dashes.
        /// </summary>
        private static readonly int[] GuidRegistryFormatPattern = { 8, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2 };
        /// <summary>
        /// Each subkey here is a packed upgrade code, and its value names are the packed product
        /// codes that belong to it.
        /// </summary>
        private const string UpgradeCodeRegistryKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UpgradeCodes";

        /// <summary>
        /// Matches by substring anywhere in the path, so HKEY_USERS, an unknown hive or a null path
        /// all fall through to LocalMachine.
        /// </summary>
        public static RegistryHive GetBaseKey(String key)
        {
            // split out base registry key.
            RegistryHive bkey;
            if (key != null)
            {
                if (key.Contains("HKEY_CLASSES_ROOT"))
                {
                    bkey = RegistryHive.ClassesRoot;
                }
                else if (key.Contains("HKEY_CURRENT_USER"))
                {
                    bkey = RegistryHive.CurrentUser;
                }
                else if (key.Contains("HKEY_CURRENT_CONFIG"))
                {
                    bkey = RegistryHive.CurrentConfig;
                }
                else
                {
                    bkey = RegistryHive.LocalMachine;
                }
            }
            else
            {
                bkey = RegistryHive.LocalMachine;
            }
            return bkey;
        }

        /// <summary>
        /// Each Substring cut equals the hive name's length plus one backslash, for example 18 for
        /// HKEY_CLASSES_ROOT (17 characters), so the path must begin with the hive name and a
        /// single backslash.
        /// </summary>
        public static string GetSubKey(String key)
        {
            // split out sub registry key.
            if (key != null)
            {
                if (key.Contains("HKEY_CLASSES_ROOT"))
                {
                    return key.Substring(18);
                }
                else if (key.Contains("HKEY_CURRENT_USER"))
                {
                    return key.Substring(18);
                }
                else if (key.Contains("HKEY_CURRENT_CONFIG"))
                {
                    // HKEY_CURRENT_CONFIG is 19 characters, plus the separator gives 20.
                    return key.Substring(20);
                }
                else if (key.Contains("HKEY_LOCAL_MACHINE"))
                {
                    // HKEY_LOCAL_MACHINE is 18 characters, plus the separator gives 19.
                    return key.Substring(19);
                }
                else
                {
                    // NO known base key.
                    return key;
                }
            }
            // A null path yields an empty subpath, which OpenSubKey resolves to the hive root
            // itself.
            return string.Empty;
        }

        /// <summary>
        /// Returns null when the key exists in neither view; on a 64-bit OS the 64-bit view wins
        /// when both views contain the key, so reads and writes go to that copy.
        /// </summary>
        public static RegistryKey GetRegistryKey(String key, bool writeable = false)
        {
            // New parsing engine for registy
            RegistryView hivemode = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32; // Needed for the correct (Wow6432Node) key on 64bit OS.
            RegistryKey regkey = RegistryKey.OpenBaseKey(GetBaseKey(key), hivemode);
            regkey = regkey.OpenSubKey(GetSubKey(key), writeable);

            // The fallback reaches keys that 32-bit installers wrote under the Wow6432Node
            // redirection; it is skipped on a 32-bit OS, where the first attempt already used the
            // 32-bit view.
            if (regkey == null && Environment.Is64BitOperatingSystem)
            {
                // If regkey is null at this point, and we are on a 64 bit os, then check the 32 bit path.
                hivemode = RegistryView.Registry32;
                regkey = RegistryKey.OpenBaseKey(GetBaseKey(key), hivemode);
                regkey = regkey.OpenSubKey(GetSubKey(key), writeable);
            }
            return regkey;
        }

        /// <summary>
        /// Only the primary view is used here, with no 32-bit fallback; CreateSubKey opens the key
        /// if it already exists and creates any missing parent keys.
        /// </summary>
        public static void CreateRegistryKey(String key)
        {
            // New parsing engine for registy
            RegistryView hivemode = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32; // Needed for the correct (Wow6432Node) key on 64bit OS.
            RegistryKey regkey = RegistryKey.OpenBaseKey(GetBaseKey(key), hivemode);
            regkey.CreateSubKey(GetSubKey(key));
        }

        /// <summary>
        /// The key must exist, because GetValue is called on the result directly. A value that is
        /// missing or not a DWORD becomes null through the cast, and Convert.ToInt32 turns that
        /// into 0, so callers receive 0 rather than null.
        /// </summary>
        public static int? GetRegDWord(String key, String item)
        {
            // New parsing engine for registy
            return Convert.ToInt32(GetRegistryKey(key).GetValue(item) as int?);
        }

        /// <summary>
        /// The key must already exist (see CreateRegistryKey), since the writable key is used
        /// without a null check.
        /// </summary>
        public static void SetRegDWord(String key, String name, int value)
        {
            // New parsing engine for registy
            RegistryKey appKey = GetRegistryKey(key, true);
            appKey.SetValue(name, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// True when the key is found in either registry view.
        /// </summary>
        public static bool KeyExist(String key)
        {
           return (GetRegistryKey(key) != null);
        }

        /// <summary>
        /// Returns null when the key is missing, the value is missing, or the value is not a string
        /// type.
        /// </summary>
        public static String GetRegString(String key, String item)
        {
            String result = null;
            RegistryKey regkey = GetRegistryKey(key);
            if (regkey != null)
            {
                // must cast to a string
                result = regkey.GetValue(item) as String;
            }
            return result;
        }

        /// <summary>
        /// Like SetRegDWord, this needs an existing key and writes to the view GetRegistryKey found
        /// first.
        /// </summary>
        public static void SetRegString(string key, string name, string value)
        {
            // New parsing engine for registy
            RegistryKey regkey = GetRegistryKey(key, true);
            regkey.SetValue(name, value, RegistryValueKind.String);
        }

        /// <summary>
        /// Returns null unless the value exists and is stored as a multi-string.
        /// </summary>
        public static string[] GetRegMultiString(String key, String item)
        {
            string[] result = null;
            RegistryKey regkey = GetRegistryKey(key);
            if (regkey != null)
            {
                // must cast to a multi-string
                result = regkey.GetValue(item) as string[];
            }
            return result;
        }

        /// <summary>
        /// Reads from the process's default view of HKLM, not through GetRegistryKey, and tries the
        /// Wow6432Node path only when the first open fails.
        /// </summary>
        public static bool IsWindows10()
        {
            //check windwows version for windows 10
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
            if (rk == null)
            {
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows NT\\CurrentVersion");
            }
            if (rk != null)
            {
                string productname = (string)rk.GetValue("ProductName");
                LogHelper.log("ProductName is ", productname);
                // The prefix test is case-sensitive, and a missing or empty ProductName returns
                // false.
                if (!String.IsNullOrEmpty(productname) && (productname.StartsWith("Windows 10")))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decides by the CurrentBuild number rather than by ProductName; a missing value converts
        /// to 0 and gives false.
        /// </summary>
        public static bool IsWindows11()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
            if (rk == null)
            {
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows NT\\CurrentVersion");
            }
            if (rk != null)
            {
                var currentBuild = Convert.ToInt32(rk.GetValue("CurrentBuild"));
                LogHelper.log("IsWindows11", $"Windows build number is {currentBuild}");
                // For example, a CurrentBuild of 19045 returns false and 22621 returns true.
                if (currentBuild >= 22000)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same lookup as IsWindows10, with the caller supplying the ProductName prefix to match.
        /// </summary>
        public static bool IsServer(string serverVersion)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
            if (rk == null)
            {
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows NT\\CurrentVersion");
            }
            if (rk != null)
            {
                string productname = (string)rk.GetValue("ProductName");
                LogHelper.log("ProductName is ", productname);
                if (!String.IsNullOrEmpty(productname) && (productname.StartsWith(serverVersion)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when the installed v3.5 Version is at least the baseline; a missing Version returns
        /// false, and a malformed one makes the Version constructor throw.
        /// </summary>
        public static bool IsPresentNet35()
        {
            String sBaselineNet35Ver = "3.5.30729.4926";
            string sPresentNet35Ver = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5", "Version");
            if (sPresentNet35Ver == null)
            {
                return false;
            }

            System.Version baselineNet35Ver = new System.Version(sBaselineNet35Ver);
            System.Version presentNet35Ver = new System.Version(sPresentNet35Ver);
            // CompareTo works field by field, so a present "3.5.30729.5420" returns true and
            // "3.5.21022.8" returns false.
            return (baselineNet35Ver.CompareTo(presentNet35Ver) <= 0);
        }

        /// <summary>
        /// Needs both the version baseline and an SP value of 1 or more; a missing SP value reads
        /// as 0 and fails.
        /// </summary>
        public static bool IsPresentNet35SP1()
        {
            if (!IsPresentNet35()) return false;
            
            int? netInstalled = RegistryHelper.GetRegDWord("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5", "SP");

            return (netInstalled != null && netInstalled >= 1);
        }

        /// <summary>
        /// Reads the v4 Client Version and compares it to the two-part baseline 4.8.
        /// </summary>
        public static bool isPresentNet48()
        {
            string sBaselineNet48Version = "4.8";
            string sPresentNet48Version = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Client", "Version");
            if (sPresentNet48Version == null)
            { 
                return false; 
            }

            System.Version baselineNet48Version = new System.Version(sBaselineNet48Version);
            System.Version presentNet48Version = new System.Version(sPresentNet48Version);
            // A two-part Version has an undefined build number, which compares lower than any real
            // one, so "4.8.03761" returns true and "4.7.03062" returns false.
            return (baselineNet48Version.CompareTo(presentNet48Version) <= 0);
        }

        /// <summary>
        /// The upgrade code must be a parseable GUID string, or the Guid constructor throws; the
        /// product counts as installed when its packed upgrade-code key exists.
        /// </summary>
        public static bool IsInstalled(string upgradecode)
        {
            Guid upgradeCode = new Guid(upgradecode);
            string registryKey = UpgradeCodeRegistryKey + "\\" + ConvertToRegistryFormat(upgradeCode);

            return KeyExist(registryKey);
        }

        /// <summary>
        /// Scans each direct subkey of rootkey for a multi-string value named entryname that
        /// contains value, ignoring case, and returns that subkey's BundleProviderKey string from
        /// the first match. Returns null when the root key is missing or nothing matches.
        /// </summary>
        public static String FindValueFromBundleProviderKey(string rootkey, string entryname, string value)
        {
            RegistryKey key = GetRegistryKey(rootkey);
            if (key != null)
            {
                foreach (string subKeyName in key.GetSubKeyNames())
                {
                    string[] values = GetRegMultiString(rootkey + "\\" + subKeyName, entryname);
                    if (values != null)
                    {
                        foreach (string s in values)
                        {
                            if (s.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return GetRegString(rootkey + "\\" + subKeyName, "BundleProviderKey");
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the upgrade code that owns a product code by scanning every packed upgrade-code
        /// key for a value name that contains the packed product code, then unpacks the matching
        /// key's name.
        /// </summary>
        public static Guid? GetUpgradeCode(Guid productCode)
        {
            string productCodeSearchString = ConvertToRegistryFormat(productCode);

            RegistryKey upgradeCodesKey = GetRegistryKey(UpgradeCodeRegistryKey);
            if (upgradeCodesKey == null)
                return null;

            foreach (string subKeyName in upgradeCodesKey.GetSubKeyNames())
            {
                RegistryKey subkey = upgradeCodesKey.OpenSubKey(subKeyName);

                if (subkey == null)
                {
                    continue;
                }

                // The match is a case-insensitive substring test on value names, and the first
                // matching key in enumeration order wins.
                var productCodes = subkey.GetValueNames().Where(s => s.IndexOf(productCodeSearchString, StringComparison.OrdinalIgnoreCase) >= 0);
                if (productCodes.Any())
                {
                    // The upgrade code is the last segment of the key's full name; a segment that
                    // is not 32 characters makes ConvertFromRegistryFormat throw.
                    string upgradeCode = subkey.Name.Split('\\').LastOrDefault();
                    return ConvertFromRegistryFormat(upgradeCode);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the upgrade-code key does not exist and an empty string when it has no
        /// named values. The upgrade code must parse as a GUID.
        /// </summary>
        public static string GetProductCode(string upgradeCode)
        {
            string productCode = string.Empty;

            // This is the path where the product code (32 characters/no dashes) is the value of an empty key the upgradeCode it pertains to.
            // This is the path to read product codes from if you have an upgrade code
            string convertedUpgradeCode = ConvertToRegistryFormat(Guid.Parse(upgradeCode));

           LogHelper.logDebug("GetProductCode", @"Testing registry: " + @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\" + @"CurrentVersion\Installer\UpgradeCodes\" + convertedUpgradeCode);

            RegistryKey regKey = GetRegistryKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\" + @"CurrentVersion\Installer\UpgradeCodes\" + convertedUpgradeCode);
            if (regKey == null)
            {
                return null;
            }

            string[] all = regKey.GetValueNames();
            // When several products share the upgrade code, the last non-empty value name returned
            // by the registry wins.
            foreach (string value in regKey.GetValueNames())
            {
                if (!string.IsNullOrEmpty(value))
                {
                    productCode = ConvertFromRegistryFormat(value).ToString();
                }
            }

            return productCode;
        }

        /// <summary>
        /// Looks for the cached installer package path of the product that belongs to an upgrade
        /// code, first through the per-user installer data and then through the Uninstall entry.
        /// Any exception, including a failure to parse the product code, is logged, and the path
        /// found so far, usually empty, is returned.
        /// </summary>
        public static string GetCachedInstaller(string upgradecode)
        {
            string mstFileName = string.Empty;
            try
            {
                // Shouldn't be missing "installer" for the file that was used for installation (this value is available in the registry for either 32 or 64 bit installs)
                if (!string.IsNullOrEmpty(upgradecode))
                {
                    string productCode = GetProductCode(upgradecode);
                    string uninstallKey = string.Empty;
                    if (productCode != null)
                    {
                        // With no product code, uninstallKey stays empty, so no product subkey
                        // matches and the Uninstall fallback is skipped as well.
                        uninstallKey = ConvertToRegistryFormat(Guid.Parse(productCode));
                    }
                    string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\" + @"CurrentVersion\Installer\UserData";
                    RegistryKey regKey = RegistryHelper.GetRegistryKey(key);
                    if (regKey == null)
                    {
                        return string.Empty;
                    }

                    // Each UserData subkey holds one user's installer records, and each has its
                    // own Products list keyed by packed product code.
                    foreach (string subkey in regKey.GetSubKeyNames())
                    {
                        RegistryKey reg = GetRegistryKey(key + "\\" + subkey);
                        if (reg == null)
                        {
                            continue;
                        }
                        RegistryKey kprod = reg.OpenSubKey("Products");
                        if (kprod != null)
                        {
                            foreach (string prodkey in kprod.GetSubKeyNames())
                            {
                                if (prodkey.Equals(uninstallKey, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (RegistryHelper.GetRegistryKey(key +
                                                           @"\" + subkey + @"\Products\" + prodkey + @"\InstallProperties") != null) //this may not exist. Not sure 100%
                                    {
                                        mstFileName = RegistryHelper.GetRegString(key +
                                                           @"\" + subkey + @"\Products\" + prodkey + @"\InstallProperties", "LocalPackage");
                                        // This break leaves only the product loop; the outer loop
                                        // keeps scanning the remaining user subkeys.
                                        break;
                                    }
                                }
                            }
                        } 
                    }

                    // The fallback uses the braced product code as the Uninstall subkey name and
                    // reads InstallSource from it.
                    if (string.IsNullOrEmpty(mstFileName) && productCode != null)
                    {
                        Guid g = new Guid(productCode);
                        string RegProductCode = g.ToString("B");
                        var uninstallKey1 = $"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{RegProductCode}";
                        if (RegistryHelper.GetRegistryKey(uninstallKey1) != null)
                        {
                            try
                            {
                                mstFileName = GetRegString(uninstallKey1, "InstallSource");
                            }
                            catch (Exception)
                            {
                                mstFileName = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("GetCachedInstaller", "Error getting cached installer for upgradecode : " + upgradecode + "\r\n" + e.ToString());
            }
            return mstFileName;
        }

        /// <summary>
        /// True only for an InstallerArchitecture value of exactly "x64", compared
        /// case-sensitively; an absent or empty value is treated as a 32-bit install.
        /// </summary>
        public static bool VictorExpress64BitInstalled()
        {
            string installerArch = GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor Express", "InstallerArchitecture");

            if (!string.IsNullOrEmpty(installerArch))
            {
                LogHelper.log("VictorExpress64BitInstalled", "Installer Architecture: " + installerArch);
                if (installerArch.Equals("x64"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                LogHelper.log("VictorExpress64BitInstalled", "Registry does not contain Architecture value, install is 32bit");
                return false;
            }
        }

        /// <summary>
        /// Same rule as VictorExpress64BitInstalled for a different Uninstall entry, without
        /// logging the value found.
        /// </summary>
        public static bool VictorClient64BitInstalled()
        {
            string installerArch = GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor unified Client", "InstallerArchitecture");

            if (!string.IsNullOrEmpty(installerArch))
            {
                if (installerArch.Equals("x64"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                LogHelper.log("VictorClient64BitInstalled", "Registry does not contain Architecture value, install is 32bit");
                return false;
            }
        }

        /// <summary>
        /// Same "x64" rule, applied to another Uninstall entry.
        /// </summary>
        public static bool ADSDK64BitInstalled()
        {
            string installerArch = GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\ADSDK Redistributable", "InstallerArchitecture");

            if (!string.IsNullOrEmpty(installerArch))
            {
                LogHelper.log("ADSDK64BitInstalled", "Installer Architecture: " + installerArch);
                if (installerArch.Equals("x64"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                LogHelper.log("ADSDK64BitInstalled", "Registry does not contain Architecture value, install is 32bit");
                return false;
            }
        }

        /// <summary>
        /// Writes the Transforms value of an installed product's Classes\Installer\Products entry.
        /// File names that map to no component, a product that is not installed and a blank
        /// transform all leave the registry untouched and still return true; false comes only from
        /// an exception.
        /// </summary>
        public static bool updateTransformReg(string newTransform, string filename)
        {
            LogHelper.log("updateTransformReg", "Starting");
            //update registry as needed
            try
            {
                ComponentId componentId = ComponentId.Unkown;
                switch (filename)
                {
                    case "UnifiedServer.msi":
                        componentId = ComponentId.VictorApplicationServer;
                        break;
                    case "CC9000Client.msi":
                        componentId = ComponentId.Ccure9000Client;
                        break;
                    case "CCureGoWebService.msi":
                        componentId = ComponentId.CcureGoWebService;
                        break;
                }

                if (componentId != ComponentId.Unkown)
                {
                    LogHelper.log("updateTransformReg", $"component ID for {filename} = {componentId}");
                    String ProductCode = RegistryHelper.GetProductCode(ProductInstallHistory.UpgradeCodes[componentId]);
                    if (!string.IsNullOrEmpty(ProductCode))
                    {
                        Guid uguid = new Guid(ProductCode);
                        // The installer's Products entries are keyed by the packed product code,
                        // not the braced GUID.
                        string regkey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\Installer\\Products\\" + ConvertToRegistryFormat(uguid);
                        if (!string.IsNullOrWhiteSpace(newTransform))
                        {
                            LogHelper.log("UpdateRegistry", "Setting application server version in registry to " + newTransform);
                            RegistryHelper.SetRegString(regkey, "Transforms", newTransform);
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                LogHelper.log("updateTransformReg", "Exceptio: " + e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Guid.ToString yields lowercase hex, so the result is lowercase; registry lookups ignore
        /// case, and the comparisons in this class use case-insensitive matching.
        /// </summary>
        private static string ConvertToRegistryFormat(Guid productCode)
        {
            return Reverse(productCode, GuidRegistryFormatPattern);
        }

        /// <summary>
        /// Accepts only the 32-character packed form; anything else, including null, throws
        /// FormatException before parsing.
        /// </summary>
        private static Guid ConvertFromRegistryFormat(string upgradeCode)
        {
            if (upgradeCode == null || upgradeCode.Length != 32)
            {
                throw new FormatException("Product code was in an invalid format");
            }
            
            // Reversing each chunk is its own inverse, so applying the same pattern again restores
            // the plain digit order, which Guid.Parse accepts without dashes.
            upgradeCode = Reverse(upgradeCode, GuidRegistryFormatPattern);

            return Guid.Parse(upgradeCode);
        }

        /// <summary>
        /// Removes dashes from the value's text, then reverses each chunk named by pattern in turn.
        /// For example, a GUID starting "0123abcd-4567-89ef-" starts out as "dcba3210" "7654"
        /// "fe98". The input must have at least as many characters as the pattern's lengths add up
        /// to, or Substring throws.
        /// </summary>
        private static string Reverse(object value, params int[] pattern)
        {
            string result = value.ToString().Replace("-", "");
            StringBuilder splitResult = new StringBuilder();
            int splitPoint = 0;

            foreach (int length in pattern)
            {
                // Reverse here is the LINQ sequence reversal over the chunk's characters, turned
                // back into a char array for Append.
                splitResult.Append(result.Substring(splitPoint, length).Reverse().ToArray());
                splitPoint += length;
            }
            LogHelper.logDebug("Reverse", "Code: " + value + " To: " + splitResult.ToString());
            return splitResult.ToString();
        }

        /// <summary>
        /// Returns all the patches found to be installed on the machine in the correct format for uninstallation.
        /// </summary>
        public static List<UnifiedPatch> getPatchesToUninstall()
        {
            // Builds the list from one fixed bundle product code and then from each subkey of the
            // Setup\Patches key, keeping a patch only when its Uninstall entry exists.
            string _uninstallKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            string _patchesKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup\\Patches";
            string dtFormat = "MM/dd/yyyy HH:mm:ss";
            List<UnifiedPatch> patches = new List<UnifiedPatch>();

            //make sure CU01 is checked.  Has bundle (exe) 
            UnifiedPatch p = new UnifiedPatch();
            // This entry is added first and gets no install date, so it keeps DateTime.MinValue.
            p.productCode = "{2aa9cd2b-b221-4299-8150-113faa7dff8a}";
            if (RegistryHelper.KeyExist(_uninstallKey + "\\" + p.productCode))
            {
                //installed.  Add it
                p.displayName = "victor Application Server CU01";
                p.bundlePath = RegistryHelper.GetRegString(_uninstallKey + "\\" + p.productCode, "BundleCachePath");
                string quietUninstall = RegistryHelper.GetRegString(_uninstallKey + "\\" + p.productCode, "QuietUninstallString");
                if (!String.IsNullOrWhiteSpace(quietUninstall))
                {
                    // Keeps the switches from the first "/" onward and drops the executable path;
                    // the string must contain a "/", because IndexOf returns -1 otherwise and
                    // Substring throws.
                    p.quietUninstall = quietUninstall.Substring(quietUninstall.IndexOf("/"));

                }
                else
                {
                    p.quietUninstall = String.Empty;
                }
                patches.Add(p);
            }

            //Now check the unified uninstall keys
            RegistryKey patchKey = RegistryHelper.GetRegistryKey(_patchesKey);
            if (patchKey != null)
            {
                foreach (string patchname in patchKey.GetSubKeyNames())
                {
                    RegistryKey regkey = patchKey.OpenSubKey(patchname);
                    if (regkey != null)
                    {
                        Guid productCode;
                        // Subkeys whose ProductCode value is missing or not a GUID are skipped
                        // silently.
                        if (Guid.TryParse(regkey.GetValue("ProductCode") as string, out productCode))
                        {
                            p = new UnifiedPatch();
                            p.displayName = patchname;
                            p.productCode = productCode.ToString("B");

                            string installdatetimestr = regkey.GetValue("InstallDateTime") as string;
                            // 19 is the length of the "MM/dd/yyyy HH:mm:ss" format, so any
                            // trailing characters are cut before the exact parse.
                            if (installdatetimestr != null && installdatetimestr.Length > 19)
                            {   
                                //truncate excess characters
                                installdatetimestr = installdatetimestr.Substring(0, 19);
                            }
                            
                            // If both parses fail, TryParseExact leaves installDateTime at
                            // DateTime.MinValue, so the patch sorts to the end of the list.
                            if (!DateTime.TryParseExact(installdatetimestr,
                                dtFormat, System.Globalization.CultureInfo.InvariantCulture,
                                System.Globalization.DateTimeStyles.None,
                                out p.installDateTime))
                            {
                                //try installdate
                                DateTime.TryParseExact(RegistryHelper.GetRegString(_uninstallKey + "\\" + p.productCode, "InstallDate"),
                                    "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                                    System.Globalization.DateTimeStyles.None,
                                    out p.installDateTime); 
                            }

                            p.bundlePath = RegistryHelper.GetRegString(_uninstallKey + "\\" + p.productCode, "BundleCachePath");
                            string quietUninstall = RegistryHelper.GetRegString(_uninstallKey + "\\" + p.productCode, "QuietUninstallString");
                            if (!String.IsNullOrWhiteSpace(quietUninstall))
                            {
                                p.quietUninstall = quietUninstall.Substring(quietUninstall.IndexOf("/"));

                            }
                            else
                            {
                                p.quietUninstall = String.Empty;
                            }

                            //check that it is really installed before adding it to the list
                            if (RegistryHelper.KeyExist(_uninstallKey + "\\" + p.productCode))
                            {
                                patches.Add(p);
                            }
                            else
                            {
                                LogHelper.log("getPatchesToUninstall", "Patch '"+p.displayName +"' is not installed.");
                            }  
                        }
                    }
                    
                }
            }
            //sort patches by the DateTime in descending order
            patches.Sort((a, b) => b.installDateTime.CompareTo(a.installDateTime));

            // The list is sorted newest first; entries with equal dates, such as several undated
            // ones, have no guaranteed relative order because List.Sort is unstable.
            return patches;
        }

        /// <summary>
        /// Plain fields rather than properties, because installDateTime is passed directly as an
        /// out argument to DateTime.TryParseExact.
        /// </summary>
        public class UnifiedPatch
        {
            public string displayName;
            public string productCode;
            public string bundlePath;
            public string quietUninstall;
            public DateTime installDateTime;
        }

        /// <summary>
        /// Sets WixDatabaseServer unconditionally, then replaces every case-sensitive occurrence of
        /// the old instance name in sqlConnString, if that value is present. The old name must not
        /// be empty, since string.Replace throws on an empty search string.
        /// </summary>
        public static void UpdateInstanceNameInRegistry(string sql2008Instance, string sql2014Instance)
        {
            LogHelper.log("UpdateInstanceNameInRegistry", "Changing WixDatabseServer to " + sql2014Instance);
            RegistryHelper.SetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "WixDatabaseServer", sql2014Instance);
            string sqlconnstring = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "sqlConnString");
            if (!string.IsNullOrWhiteSpace(sqlconnstring))
            {
                sqlconnstring = sqlconnstring.Replace(sql2008Instance, sql2014Instance);
                LogHelper.log("UpdateInstanceNameInRegistry", "Changing sqlConnString to " + sqlconnstring);
                RegistryHelper.SetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "sqlConnString", sqlconnstring);
            }
        }

        /// <summary>
        /// Copies the DisplayVersion of the installed product for the VictorApplicationServer
        /// component into the Setup Version value; nothing is written when the product code or
        /// version cannot be found.
        /// </summary>
        public static void UpdateRenvenorRegistry()
        {
            String productCode = GetProductCode(ProductInstallHistory.UpgradeCodes[ComponentId.VictorApplicationServer]);
            if (!string.IsNullOrEmpty(productCode))
            {
                Guid uguid = new Guid(productCode);
                string appVersion = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + uguid.ToString("B"), "DisplayVersion");
                if (!string.IsNullOrWhiteSpace(appVersion))
                {
                    LogHelper.log("UpdateRegistry", "Setting application server version in registry to " + appVersion);
                    RegistryHelper.SetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "Version", appVersion);
                }
            }
        }

        /// <summary>
        /// prodCode is appended to the Uninstall path as given, so it must already be the subkey
        /// name, such as a braced GUID. An empty prodCode or a missing value returns null.
        /// </summary>
        public static string GetProductUninstallValue(string prodCode, string valname)
        {
            String value = null;
            string _uninstallKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            if (!string.IsNullOrEmpty(prodCode))
            {
                LogHelper.log("GetProductUninstallValue", "Checking registry " + _uninstallKey + "\\" + prodCode);
                value = RegistryHelper.GetRegString(_uninstallKey + "\\" + prodCode, valname);
            }
            return value;
        }

        /// <summary>
        /// Lists the patches recorded for a product under the LocalSystem account's (S-1-5-18)
        /// installer data. The product must be installed, because a null product code makes
        /// Guid.Parse throw outside the per-patch try.
        /// </summary>
        public static List<InstalledPatch> GetInstalledPatches(string upgradeCode)
        {
            List<InstalledPatch> installedPatches = new List<InstalledPatch>();
            const string regKeyFmt = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\{0}\Patches\";
            string productCodeStr = ConvertToRegistryFormat(Guid.Parse(GetProductCode(upgradeCode)));
            string rootKey = string.Format(regKeyFmt, productCodeStr);
            RegistryKey key = GetRegistryKey(rootKey);
            if (key != null)
            {
                foreach (string subKeyName in key.GetSubKeyNames())
                {
                    try
                    {
                        InstalledPatch ip = new InstalledPatch();
                        // rootKey already ends with a backslash, so the subkey name is appended
                        // directly.
                        string patchRootKey = rootKey + subKeyName;
                        ip.DisplayName = GetRegString(patchRootKey, "DisplayName");
                        // Patch subkey names are packed GUIDs; a name that is not 32 characters
                        // throws and drops only this patch through the catch below.
                        ip.PatchGuid = ConvertFromRegistryFormat(subKeyName); // to convert the regKeyName toa GUID
                        
                        int? intVal = GetRegDWord(patchRootKey, "State");
                        // GetRegDWord never returns null, so a missing State is tested as 0;
                        // values that the enum does not define leave PatchState at its default.
                        if (Enum.IsDefined(typeof(InstalledPatch.State), intVal))
                        {
                            ip.PatchState = (InstalledPatch.State)intVal;

                        }
                        intVal = GetRegDWord(patchRootKey, "PatchType");
                        if (Enum.IsDefined(typeof(InstalledPatch.Type), intVal))
                        {
                            ip.PatchType = (InstalledPatch.Type)intVal;
                        }

                        installedPatches.Add(ip);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("RegistryHelper.GetInstalledPatches", "Failed to get installed patch " + subKeyName + " Exception " + ex.Message);
                    }
                }
            }

            return installedPatches;
        }

        /// <summary>
        /// Defaults to true, and returns false only when the key has an Enabled value that reads as
        /// 0. A non-DWORD Enabled value also reads as 0 through GetRegDWord.
        /// </summary>
        public static bool IsProtocolEnabled(string strBaseKey)
        {
            bool result = true;

            RegistryKey registryKey = GetRegistryKey(strBaseKey);
            if (registryKey != null && registryKey.GetValueNames().Contains("Enabled"))
            {
                result = Convert.ToBoolean(GetRegDWord(strBaseKey, "Enabled"));
            }

            return result;
        }
    }
}
