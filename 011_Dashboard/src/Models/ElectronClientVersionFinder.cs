/*
 * Reads the client's DisplayVersion from the current user's Uninstall entry, drops any beta suffix
 * and parses what remains. A missing value yields 0.0.0.0.
 */
using Dashboard.Helpers;
using System;

namespace Dashboard.Models
{
    public class ElectronClientVersionFinder
    {
        public Version GetElectronClientVersion()
        {
            // Only the current user's hive is read, so a per-user install made under another
            // account is not seen.
            string _versionStr = RegistryHelper.GetRegString(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\eba673f9-2aab-5ecd-84f0-804dd9b85e0a", "DisplayVersion");

            if (!string.IsNullOrEmpty(_versionStr))
            {
                // The check is case-sensitive. For 2.3.1-beta.4, everything from the last hyphen
                // is dropped, leaving 2.3.1.
                if(_versionStr.Contains("beta"))
                {
                    _versionStr = _versionStr.Substring(0, _versionStr.LastIndexOf("-"));
                }
                return VersionParser.Parse(_versionStr);
            }

            return new Version(0, 0, 0, 0);
        }
    }
}
