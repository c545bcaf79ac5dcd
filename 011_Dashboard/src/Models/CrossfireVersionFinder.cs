using System;
using System.IO;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class CrossfireVersionFinder
    {
        public Version GetCrossfireVersion()
        {
            if (IsCrossfire252Installed())
            {
                return new Version(2, 52, 0, 0);
            }
            if (IsCrossfire255Installed())
            {
                return new Version(2, 55, 0, 0);
            }
            var unifiedCrossfireServerVersion = GetUnifiedCrossfireServerVersion();
            return unifiedCrossfireServerVersion ?? new Version(0, 0, 0, 0);
        }

        internal Version GetUnifiedCrossfireServerVersion()
        {
            if (RegistryHelper.KeyExist("SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup"))
            {
                string regString = RegistryHelper.GetRegString("SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "Version");
                if (string.IsNullOrEmpty(regString))
                {
                    // Falls back to the Wow6432Node path only when the native value is empty; if
                    // the native Setup key is absent, the method returns null without trying it.
                    regString = RegistryHelper.GetRegString("SOFTWARE\\Wow6432Node\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "Version");
                }
                if (string.IsNullOrEmpty(regString))
                {
                    return null;
                }
                Version version = VersionParser.Parse(regString);
                // A version such as 2.60 read from this key returns null, so only 3.x and later
                // count here.
                if (version.Major >= 3)
                {
                    return version;
                }
                return null;
            }
            return null;
        }

        internal bool IsCrossfire252Installed()
        {
            return RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{C996D139-6594-4988-9262-0D5E7B46D8CB}");
        }

        internal bool IsCrossfire255Installed()
        {
            if (!RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{2C03DBCB-ED66-4D99-A021-6CC2E0BDF0F1}"))
            {
                return false;
            }
            string regString = RegistryHelper.GetRegString("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{2C03DBCB-ED66-4D99-A021-6CC2E0BDF0F1}", "InstallLocation");
            if (string.IsNullOrWhiteSpace(regString))
            {
                return false;
            }
            // The key alone is not enough: a registration without the executable on disk counts as
            // not installed, and only that case is logged.
            regString = Path.Combine(regString, "LanneDex.CrossFire.Server.exe");
            var foundCrossfire = File.Exists(regString);
            if (!foundCrossfire)
            {
                LogHelper.log("VersionFinder", "Crossfire 2.55 registry key exists but crossfire exe not found.");
            }

            return foundCrossfire;
        }
    }
}
