/*
 * Decides whether the web routing prerequisites are installed by reading two version strings from
 * the machine registry. IsValidARRInstall first requires the routing extension's version to exist
 * and be at least 3.0.0, and only then checks that the rewrite extension's version exists. During
 * a silent install each failure reason and a closing message are written to the log; otherwise the
 * caller gets only the boolean.
 */
using System;

namespace Dashboard.Helpers
{
    class ARRHelper
    {
        public ARRHelper()
        {

        }

        public static bool IsValidARRInstall()
        {
            string reason = string.Empty; // This is keep for later enhancement
            bool validInstall = true;
            // The comparison uses System.Version, so a registry value of 3.0 counts as older than
            // 3.0.0: its missing build part is -1, which sorts below 0.
            Version minARRVersion = new Version("3.0.0");
            bool silentInstall = Global.IsSilentInstall();
            Version installedARRVersion = GetARRVersion();
            if (installedARRVersion == null)
            {
                validInstall = false;
                reason = Dashboard.Properties.Resources.UnifiedWebValidationARR;
                if (silentInstall)
                {
                    LogHelper.log("IsValidARRInstall", reason);
                }
            }
            else if (installedARRVersion.CompareTo(minARRVersion) < 0)
            {
                validInstall = false;
                reason = string.Format(Dashboard.Properties.Resources.UnifiedWebValidationARRVersion, installedARRVersion.ToString());
                if (silentInstall)
                {
                    LogHelper.log("IsValidARRInstall", reason);
                }
            }

            // Repeats the version test from above so that the rewrite check runs only when the
            // routing version passed; a missing or old version never reaches it.
            if (installedARRVersion == null || installedARRVersion.CompareTo(minARRVersion) < 0) // no need to check other condition
            {
                validInstall = false;
            }
            else
            {
                if (GetURLRewriteVersion() == null)
                {
                    validInstall = false;
                    reason = Dashboard.Properties.Resources.UnifiedWebValidationURLRewrite;
                    if (silentInstall)
                    {
                        LogHelper.log("IsValidARRInstall", Dashboard.Properties.Resources.UnifiedWebValidationURLRewrite);
                    }
                }
            }

            if (validInstall == false && silentInstall)
            {
                string link = @"https://www.iis.net/downloads/microsoft/application-request-routing";
                LogHelper.log("IsValidARRInstall", Dashboard.Properties.Resources.ArrRequiredWithLink + link);
            }
            return validInstall;
        }

        private static Version GetARRVersion()
        {
            const string K = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\IIS Extensions\Application Request Routing";
            const string N = "Version";
            string str = RegistryHelper.GetRegString(K, N);
            // Returns null when the value is absent or empty; a malformed string makes new Version
            // throw, and nothing here catches it.
            if (!string.IsNullOrEmpty(str))
            {
                return new Version(str);
            }
            return null;
        }

        public static Version GetURLRewriteVersion()
        {
            const string K = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\IIS Extensions\URL Rewrite";
            const string N = "Version";
            string str = RegistryHelper.GetRegString(K, N);
            if (!string.IsNullOrEmpty(str))
            {
                return new Version(str);
            }
            return null;
        }
    }
}
