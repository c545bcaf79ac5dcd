using System;

namespace Dashboard.Models
{
    public class VictorWebClientVersionFinder
    {
        public Version GetVictorWebClientVersion()
        {
            string _victorWebBrand = Dashboard.Helpers.RegistryHelper.GetRegString(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb", "Brand");

            string _victorWebClientversion = string.Empty;

            // Any non-blank Brand is enough here. The web client finder, by contrast, requires
            // LORMEZA.
            if( !string.IsNullOrWhiteSpace(_victorWebBrand) )
            {
                _victorWebClientversion = Dashboard.Helpers.RegistryHelper.GetRegString(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb", "CurrentVersion" );
            }

            if (string.IsNullOrWhiteSpace(_victorWebClientversion))
            {
                return (new Version(0, 0, 0, 0));
            }

            if (string.Equals(_victorWebClientversion, "4.7.1.6"))
            {
                //This is a reset of the legacy non-standard versioning on victorWebClient installed in v1.0
                _victorWebClientversion = "3.0.0.0";
                Helpers.LogHelper.log("GetVictorWebClientVersion", "Convert legacy versioning from '4.7.1.6' to '3.0.0.0' to insure proper upgrading");
            }
            return (VersionParser.Parse(_victorWebClientversion));
        }
    }
}
