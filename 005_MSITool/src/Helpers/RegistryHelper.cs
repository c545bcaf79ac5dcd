using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace MSITool.Helpers
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Packed registry form of a GUID: the dashes are removed and each chunk of these lengths
        /// is reversed, summing to 32. For example, "12345678-9abc-def0-1234-56789abcdef0" becomes
        /// "87654321cba90fed21436587a9cbed0f".
        /// </summary>
        static readonly int[] GuidRegistryFormatPattern = { 8, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2 };
        /// <summary>
        /// Subkeys are packed upgrade codes, and their value names are packed product codes.
        /// </summary>
        private const string UpgradeCodeRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes";

        /// <summary>
        /// Matches the root name anywhere in the string. Anything else, including null and
        /// HKEY_LOCAL_MACHINE, maps to LocalMachine.
        /// </summary>
        public static RegistryHive GetBaseKey(string key)
        {
            if (key == null)
                return RegistryHive.LocalMachine;
            if (key.Contains("HKEY_CLASSES_ROOT"))
                return RegistryHive.ClassesRoot;
            else if (key.Contains("HKEY_CURRENT_USER"))
                return RegistryHive.CurrentUser;
            else if (key.Contains("HKEY_CURRENT_CONFIG"))
                return RegistryHive.CurrentConfig;

            return RegistryHive.LocalMachine;
        }

        /// <summary>
        /// Each cut length is the root name plus its backslash: "HKEY_LOCAL_MACHINE\" is 19
        /// characters. The root must therefore begin the string. A key with no recognised root is
        /// returned as it is.
        /// </summary>
        public static string GetSubKey(string key)
        {
            if (key == null)
                return String.Empty;
            if (key.Contains("HKEY_CLASSES_ROOT"))
                return key.Substring(18);
            else if (key.Contains("HKEY_CURRENT_USER"))
                return key.Substring(18);
            else if (key.Contains("HKEY_CURRENT_CONFIG"))
                return key.Substring(20);
            else if (key.Contains("HKEY_LOCAL_MACHINE"))
                return key.Substring(19);

            return key;
        }

        /// <summary>
        /// On a 64-bit OS this tries the 64-bit view first and falls back to the 32-bit view only
        /// when the key is missing. Returns null if neither view has the key; the caller gets the
        /// open key.
        /// </summary>
        public static RegistryKey GetRegistryKey(string key, bool writeable = false)
        {
            var view = Environment.Is64BitOperatingSystem
                     ? Microsoft.Win32.RegistryView.Registry64
                     : Microsoft.Win32.RegistryView.Registry32;

            RegistryKey localKey = RegistryKey.OpenBaseKey(GetBaseKey(key), view);
            RegistryKey rk = localKey.OpenSubKey(GetSubKey(key), writeable);
            // if key is not found, try 32 bit operating system if applicable
            if (rk == null && Environment.Is64BitOperatingSystem)
            {
                view = RegistryView.Registry32;
                localKey = RegistryKey.OpenBaseKey(GetBaseKey(key), view);
                rk = localKey.OpenSubKey(GetSubKey(key), writeable);
            }
            return rk;
        }
        /// <summary>
        /// Creates the key in the native view only, with no 32-bit fallback.
        /// </summary>
        public static void CreateRegistryKey(string key)
        {
            var view = Environment.Is64BitOperatingSystem
                     ? Microsoft.Win32.RegistryView.Registry64
                     : Microsoft.Win32.RegistryView.Registry32;

            RegistryKey localKey = RegistryKey.OpenBaseKey(GetBaseKey(key), view);
            localKey.CreateSubKey(GetSubKey(key));
        }

        /// <summary>
        /// Read a DWORD value from Registry
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static int? GetRegDWord(string key, string item)
        {
            // Yields 0, not null, when the value is absent or is not a DWORD.
            return Convert.ToInt32(GetRegistryKey(key).GetValue(item) as int?);
        }
        public static void SetRegDWord(string key, string name, int value)
        {
            GetRegistryKey(key, true).SetValue(name, value, Microsoft.Win32.RegistryValueKind.DWord);
        }


        public static bool KeyExist(string key)
        {
            return GetRegistryKey(key) != null;
        }
        /// <summary>
        /// try to read the registry item value as a string
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetRegString(string key, string item)
        {
            // Null when the key or value is missing, or when the value is not stored as a string.
            string result = null;
            RegistryKey rk = GetRegistryKey(key, false);
            if (null != rk)
            {
                result = rk.GetValue(item) as string;
            }

            return result;
        }
        public static void SetRegString(string key, string name, string value)
        {
            GetRegistryKey(key, true).SetValue(name, value, Microsoft.Win32.RegistryValueKind.String);
        }
        public static string[] GetRegMultiString(string key, string item)
        {
            string[] result = null;
            RegistryKey rk = GetRegistryKey(key);
            if (null != rk)
            {
                result = rk.GetValue(item) as string[];
            }
            return result;
        }


        /// <summary>
        /// The Wow6432Node path is read only if the native path cannot be opened; the result is a
        /// prefix test on ProductName.
        /// </summary>
        public static bool IsWindows10()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            if (null == rk)
                rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows NT\CurrentVersion");
            if (null != rk)
            {
                string productName = (string)rk.GetValue("ProductName");
                LogHelper.Info(string.Format("ProductName is {0}", productName));
                if (!string.IsNullOrEmpty(productName) && productName.StartsWith("Windows 10"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;

        }
        /// <summary>
        /// Compares as System.Version, field by field: "3.5.30729.4926" passes, while
        /// "3.5.30729.01" reads as build 1 and fails. A value that System.Version cannot parse
        /// throws.
        /// </summary>
        public static bool IsPresentNet35()
        {
            /// 3.5.x version numbers are like a.b.c
            /// Applies to versions of the .NET Framework 3.5 and later.
            ///  3.5.30729.4926
            string minVersion = "3.5.30729.4926";

            string detectedVer = GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "Version");

            if (null == detectedVer)
            {
                return false;
            }

            System.Version expectedVersion = new System.Version(minVersion);
            System.Version actualVersion = new System.Version(detectedVer);

            // if the passed in version is less than or equal to the detected we're all set.
            bool result = (expectedVersion.CompareTo(actualVersion) <= 0);

            return result;
        }
        public static bool IsPresentNet35SP1()
        {
            if (!IsPresentNet35())
                return false;

            // SP must be 1 or more; an absent value arrives as 0 and fails the test.
            int? val = GetRegDWord(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "SP");
            if (val == null || val.Value < 1)
                return false;

            return true;
        }

        /// <summary>
        /// "{378758B8-86DD-4D20-B59F-7F57DC3F26C2}"  is in HKLM registry on clean 
        /// Windows 10 Version 1607 (Anniversary Update) and newer cu/lp
        /// versions of the .NET Framework are included with the operating system. 
        /// Version 3.5 SP1 is included with Windows 7 SP1 and earlier.
        /// 
        /// Old way
        /// https://msdn.microsoft.com/en-us/library/ee942965(v=vs.110).aspx#to_detect_net_framework_46
        /// reg query "HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client\" /v Version
        /// 
        /// </summary>
        /// <returns></returns>
        public static bool isPresentNet461()
        {
            /// Applies to versions of the .NET Framework 4.6 and later. 
            /// 4.6.1
            string minVersion = "4.6.1";

            // For example, "4.6.01055" parses as 4.6.1055, which is at least 4.6.1 and passes.
            string detectedVer = GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client", "Version");

            if (null == detectedVer)
            {
                return false;
            }
            
            System.Version expectedVersion = new System.Version(minVersion);
            System.Version actualVersion = new System.Version(detectedVer);

            // if the passed in version is less than or equal to the detected we're all set.
            bool result = (expectedVersion.CompareTo(actualVersion) <= 0);

            return result;
        }

        /// <summary>
        /// Scans every upgrade code subkey for a value name containing the packed product code,
        /// ignoring case, and returns the first match or null. A matched subkey name that is not 32
        /// characters throws FormatException.
        /// </summary>
        public static Guid? GetUpgradeCode(Guid productCode)
        {
            var productCodeSearchString = ConvertToRegistryFormat(productCode);
            RegistryKey upgradeCodesRegistryKey = GetRegistryKey(UpgradeCodeRegistryKey);
            if (upgradeCodesRegistryKey == null)
                return null;

            foreach (var subkey in upgradeCodesRegistryKey.GetSubKeyNames())
            {
                var key = upgradeCodesRegistryKey.OpenSubKey(subkey);
                //yes, there are other ways to do this -- but even with the missing trailing zero 
                //in the aggregator application's upgrade code, this is a nice easy way to match both types
                if (key != null && key.GetValueNames().Any(s => s.IndexOf(productCodeSearchString, StringComparison.OrdinalIgnoreCase) >= 0))
                    return ConvertFromRegistryFormat(key.Name.Split('\\').LastOrDefault());
            }

            return null;
        }
        // UpgradeCodes\FD7CD44A10C6BFB44982EE90AE30B71B
        public static string GetProductCode(string upgradeCode)
        {
            // Returns null when the upgrade code has no key, and empty when the key has no named
            // values. Otherwise it returns the last named value, unbraced, so with several
            // products under one upgrade code the last one listed wins.
            string result = string.Empty;
            string upgradePath = ConvertToRegistryFormat(Guid.Parse(upgradeCode));
            LogHelper.Debug("Testing registry: " + UpgradeCodeRegistryKey + @"\" + upgradePath);
            RegistryKey upgradeKey = GetRegistryKey(UpgradeCodeRegistryKey + @"\" + upgradePath);

            if (upgradeKey == null) return null;
            foreach (var vname in upgradeKey.GetValueNames())
            {
                if (!String.IsNullOrEmpty(vname))
                {
                    result = ConvertFromRegistryFormat(vname).ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Hunt down the previously installed .msi using its upgrade code to get the product code.
        /// Then use the Microsoft Uninstall registry key to find the cached .msi file.
        /// </summary>
        /// <param name="upgradecode"></param>
        /// <returns></returns>
        public static string GetCachedInstaller(string upgradecode)
        {
            string result = string.Empty;
            string productCode = GetProductCode(upgradecode);
            
            string searchstring = string.Empty;

            // With no product code, searchstring stays empty and matches no product subkey.
            if(!string.IsNullOrEmpty(productCode))
            {
                searchstring = ConvertToRegistryFormat(Guid.Parse(productCode));
            }

            string UserDataKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData";

            var users = GetRegistryKey(UserDataKey).GetSubKeyNames();
            // Every user SID is searched. The break leaves only the current SID's product list, so
            // a match under a later SID overwrites an earlier one.
            foreach (string user in users)
            {
                RegistryKey sidKey = GetRegistryKey(UserDataKey + "\\" + user);
                if (sidKey != null)
                {
                    RegistryKey productsKey = sidKey.OpenSubKey("Products");
                    if (productsKey != null)
                    {
                        var products = productsKey.GetSubKeyNames();
                        foreach (string prod in products)
                        {
                            if (prod.Equals(searchstring, StringComparison.InvariantCultureIgnoreCase) &&
                                GetRegistryKey(UserDataKey + "\\" + user + "\\Products\\" + prod + "\\InstallProperties")
                                != null)
                            {
                                result = RegistryHelper.GetRegString(UserDataKey + "\\" + user + "\\Products\\" + prod + "\\InstallProperties", "LocalPackage");
                                break;
                            }
                        }
                    }
                }
            }
            // if cached install file still not found, look it up in the uninstall registry
            if (string.IsNullOrEmpty(result) && !string.IsNullOrWhiteSpace(productCode))
            {
                var guid = new Guid(productCode);
                // Uninstall subkeys are named by the braced product code, hence the "B" format.
                string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + guid.ToString("B");
                if (GetRegistryKey(key) != null)
                {
                    try
                    {
                        result = RegistryHelper.GetRegString(key, "InstallSource");
                    }
                    catch (Exception ex)
                    {
                        result = string.Empty;
                        LogHelper.Error(string.Format("While reading registry '{0}'", key));
                        LogHelper.Error(string.Format("{0}", ex.Message));
                    }
                }
            }
            return result;
        }




        #region Functions to convert the format of an msi productcode and/or upgradecode to the format used by the registry


        private static string ConvertToRegistryFormat(Guid productCode)
        {
            return Reverse(productCode, GuidRegistryFormatPattern);
        }

        private static Guid ConvertFromRegistryFormat(string upgradeCode)
        {
            // Exactly 32 characters are required, the length of a packed GUID with no braces or
            // dashes.
            if (upgradeCode == null || upgradeCode.Length != 32)
                throw new FormatException("Product code was in an invalid format");

            upgradeCode = Reverse(upgradeCode, GuidRegistryFormatPattern);

            return Guid.Parse(upgradeCode);
        }

        /// <summary>
        /// Reverses consecutive chunks of value's text, with dashes removed, using the lengths in
        /// pattern. Text shorter than the pattern's sum makes Substring throw.
        /// </summary>
        private static string Reverse(object value, params int[] pattern)
        {
            var valueText = value.ToString().Replace("-", "");
            var result = new StringBuilder();
            var index = 0;
            foreach (var length in pattern)
            {
                result.Append(valueText.Substring(index, length).Reverse().ToArray());
                index += length;
            }
            LogHelper.Debug("Code: " + value + " To: " + result.ToString());
            return result.ToString();
        }


        #endregion

        #region Search the registry for Patches to uninstall.

        /// <summary>
        /// Object to track a product code, top-level upgrade code, bundle path, and
        /// quiet uninstall string for the uninstallation of unified patch installs.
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
        /// Evaluate the registry for necessary information to properly uninstall 
        /// the unified patch installation from 4.7.1
        /// </summary>
        /// <returns></returns>
        public static List<UnifiedPatch> getPatchesToUninstall()
        {
            // Collects one fixed product code plus each Setup\Patches subkey that has a parseable
            // ProductCode and still has an Uninstall entry, then sorts them newest first.
            string uninstallreg = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            string setuppath= @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup";
            // victor CU01 Build Date and Time
            string datetimefmt = "MM/dd/yyyy HH:mm:ss";
            List<UnifiedPatch> result = new List<UnifiedPatch>();

            // this patch is installed from an MSP, not MSIEXEC
            var vasCU01 = new UnifiedPatch();
            // This entry never gets an install date, so it keeps DateTime.MinValue and sorts after
            // every dated patch.
            vasCU01.productCode = "{2aa9cd2b-b221-4299-8150-113faa7dff8a}";
            if (KeyExist(uninstallreg + "\\" + vasCU01.productCode))
            {
                vasCU01.displayName = "victor Application Server CU01";
                vasCU01.bundlePath = GetRegString(uninstallreg + "\\" + vasCU01.productCode, "BundleCachePath");
                string qus = GetRegString(uninstallreg + "\\" + vasCU01.productCode, "QuietUninstallString");
                if (!string.IsNullOrWhiteSpace(qus))
                {
                    // Keeps the text from the first '/' onward.
                    vasCU01.quietUninstall = qus.Substring(qus.IndexOf("/"));
                }
                else
                {
                    vasCU01.quietUninstall = string.Empty;
                }
                result.Add(vasCU01);
            }

            // find what victor patches have been installed as Unified Patches
            RegistryKey patches = GetRegistryKey(setuppath + @"\Patches");
            if (null != patches)
            {
                foreach (string subkeyname in patches.GetSubKeyNames())
                {
                    RegistryKey patch = patches.OpenSubKey(subkeyname);
                    Guid productCode;

                    if (patch != null && Guid.TryParse(patch.GetValue("ProductCode") as string, out productCode))
                    {
                        var info = new UnifiedPatch();
                        // the key name is what is seen in add/remove programs
                        info.displayName = subkeyname;
                        info.productCode = productCode.ToString("B");
                        // normally install date is available in 1 of 2 locations, depending on siteid bootstrapper pos in suite list
                        string insdate = patch.GetValue("InstallDateTime") as string;
                        // strip off any fraction of second field
                        if(insdate != null && insdate.Length > 19)
                        {
                            // 19 characters is the length of text in the "MM/dd/yyyy HH:mm:ss"
                            // format, so the comparison with datetimefmt stays exact.
                            insdate = insdate.Substring(0, 19);
                        }

                        // The fallback carries a date only, so the time is midnight. If both
                        // parses fail, installDateTime is DateTime.MinValue and the patch sorts
                        // last.
                        if (!DateTime.TryParseExact(insdate, datetimefmt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out info.installDateTime))
                        {
                            // if the Patches registry does not tell the patch install datetime, use the Uninstall key info InstallDate
                            DateTime.TryParseExact(GetRegString(uninstallreg + @"\" + info.productCode, "InstallDate"),
                                                    "yyyyMMdd",
                                                    System.Globalization.CultureInfo.InvariantCulture,
                                                    System.Globalization.DateTimeStyles.None,
                                                    out info.installDateTime);
                        }
                        info.bundlePath = GetRegString(uninstallreg + "\\" + info.productCode, "BundleCachePath");
                        string qus = GetRegString(uninstallreg + "\\" + info.productCode, "QuietUninstallString");
                        if(!string.IsNullOrWhiteSpace(qus))
                        {
                            info.quietUninstall = qus.Substring(qus.IndexOf("/"));
                        }
                        else
                        {
                            info.quietUninstall = string.Empty;
                        }
                        // Bundle path and uninstall string are read before this check and are null
                        // when the Uninstall key is gone; such patches are only logged.
                        if(KeyExist(uninstallreg + "\\" + info.productCode))
                        {
                            result.Add(info);
                        }
                        else
                        {
                            LogHelper.Info(string.Format("Patch '{0}' is not installed.", info.displayName));
                        }
                    }
                }
            }
            // We need to uninstall most recent patch first

            // sort the list so that the most recent install is first
            result.Sort(delegate(UnifiedPatch a, UnifiedPatch b)
            {
                // Comparing b to a gives descending order. List.Sort is not stable, so entries
                // with equal dates come out in no fixed order.
                return b.installDateTime.CompareTo(a.installDateTime);
            });
            return result;
        }

#endregion
    }
}
