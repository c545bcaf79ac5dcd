using Dashboard.Helpers;
using System;

namespace Dashboard.Models
{
    public class UpdateRepositoryVersionFinder
    {
        public Version GetUpdateRepositoryVersion()
        {
            string _updateRepositoryVersion = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Renvenor\Renvenor Incremental Update Server\Repository\NVR", "RepositoryVersion");

            // Only null or empty counts as absent. A whitespace value still goes to VersionParser.
            if (!string.IsNullOrEmpty(_updateRepositoryVersion))
            {
                return VersionParser.Parse(_updateRepositoryVersion);
            }

            return new Version(0, 0, 0, 0);
        }
    }
}
