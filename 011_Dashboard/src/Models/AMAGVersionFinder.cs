using System;

namespace Dashboard.Models
{
    public class AMAGVersionFinder
    {
        public Version GetAMAGVersion()
        {
            // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall
            string _displayVersion =
                Dashboard.Helpers.RegistryHelper.GetRegString(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", "DisplayVersion");

            // Null and empty both mean not installed, while whitespace-only text still goes to the
            // parser.
            if (!string.IsNullOrEmpty(_displayVersion))
            {
                return VersionParser.Parse(_displayVersion);
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }           
        }
    }
}
