using System;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public abstract class VictorVersionFinder
    {
        protected static Version GetVictorClientDisplayVersion()
        {
            return GetVictorClientVersion(VictorClientDisplayTypes.DisplayVersion);
        }

        protected static Version GetVictorClientBrandingVersion()
        {
            return GetVictorClientVersion(VictorClientDisplayTypes.BrandingVersion);
        }

        private static Version GetVictorClientVersion(string victorClientDisplayType)
        {
            // The product code is looked up from the fixed identifier and then wrapped in braces
            // to build the Uninstall key, so it is expected without braces.
            string regString = RegistryHelper.GetProductCode("{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}");

            if (!string.IsNullOrEmpty(regString))
            {
                string productKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + regString + "}";
                string displayVersion = RegistryHelper.GetRegString(productKey, victorClientDisplayType);

                if (!string.IsNullOrEmpty(displayVersion))
                {
                    // Removes every lowercase v, not only a prefix, then trims: " v4.4.120 "
                    // becomes "4.4.120".
                    displayVersion = displayVersion.Replace("v", string.Empty).Trim();

                    Version victorClientVersion;
                    if (VersionParser.TryParse(displayVersion, out victorClientVersion))
                    {
                        return victorClientVersion;
                    }

                    LogHelper.log("GetVersion", "Unable to parse victor client version number '" + displayVersion + "'");
                    return new Version(0, 0, 0, 0);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }

            return new Version(0, 0, 0, 0);
        }

        internal class VictorClientDisplayTypes
        {
            /// <summary>
            /// These constants are the registry value names read under the product key.
            /// </summary>
            internal const string DisplayVersion = "DisplayVersion";
            internal const string BrandingVersion = "BrandingVersion";
        }
    }
}
