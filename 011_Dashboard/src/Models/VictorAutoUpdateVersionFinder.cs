using Dashboard.Helpers;
using System;

namespace Dashboard.Models
{
    public class VictorAutoUpdateVersionFinder
    {
        public Version GetServerInstalledVersion()
        {
            string _serverInstalledVersion = RegistryHelper.GetRegString(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Renvenor\Renvenor Update Server", "Version");
            if (string.IsNullOrWhiteSpace(_serverInstalledVersion))
            {
                return (new Version(0, 0, 0, 0));
            }
            else
            {
                 // VersionParser.Parse throws on a string that is not in
                 // major.minor[.build[.revision]] form, and nothing here catches it.
                 return VersionParser.Parse(_serverInstalledVersion);
            }
        }

        public Version GetClientInstalledVersion()
        {
            string _clientInstalledVersion = RegistryHelper.GetRegString(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Renvenor\Renvenor Update Client", "Version");
            // Whitespace-only text counts as missing here, unlike the IsNullOrEmpty checks in the
            // repository finders.
            if (string.IsNullOrWhiteSpace(_clientInstalledVersion))
            {
                return (new Version(0, 0, 0, 0));
            }
            else
            {
                return VersionParser.Parse(_clientInstalledVersion);
            }
        }
    }
}
