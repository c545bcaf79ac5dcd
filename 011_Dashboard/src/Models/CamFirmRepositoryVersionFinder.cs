using Dashboard.Helpers;
using System;

namespace Dashboard.Models
{
    public class CamFirmRepositoryVersionFinder
    {
        public Version GetCamFirmRepositoryVersion()
        {
            string _camRepositoryVersion = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Renvenor\Renvenor Incremental Update Server\Repository\CameraFirmware", "RepositoryVersion");

            // Only null or empty counts as absent. A whitespace value still goes to VersionParser.
            if (!string.IsNullOrEmpty(_camRepositoryVersion))
            {
                return VersionParser.Parse(_camRepositoryVersion);
            }

            return new Version(0, 0, 0, 0);
        }
    }
}
