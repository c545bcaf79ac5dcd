using System;
using Microsoft.Deployment.WindowsInstaller;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class ADSDKVersionFinder
    {
        /// <summary>
        /// Maps the upgrade code to a product code, then reads that product's DisplayVersion. A
        /// missing code or a missing version gives 0.0.0.0.
        /// </summary>
        public Version GetADSDKVersion()
        {
            //Get the Current product code GUID from Microsoft's respository (keys see page 330 of .70 MSDN offline documents)
            //Need to wrap this in {} to match the array index
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{1C6D995B-B8FC-409F-89BD-57B474E0A155}");

            if (!string.IsNullOrEmpty(_productCode))
            {
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall
                // Get Version for THIS installed product (app)
                string _displayVersion =
                    Dashboard.Helpers.RegistryHelper.GetRegString(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + _productCode + "}", "DisplayVersion");

                if (!string.IsNullOrEmpty(_displayVersion))
                {
                    return VersionParser.Parse(_displayVersion);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }

            return new Version(0, 0, 0, 0);
        }

        /// <summary>
        /// Tries the product code's Uninstall entry first, then the fixed ADSDK Redistributable
        /// entry.
        /// </summary>
        public Version GetADSDKRedistVersion()
        {
            //Get the Current product code GUID from Microsoft's respository (keys see page 330 of .70 MSDN offline documents)
            //Need to wrap this in {} to match the array index
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{DACEA32C-1EDB-48C9-B5B6-47B8F421727F}");

            if (!string.IsNullOrEmpty(_productCode))
            {
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall
                // Get Version for THIS installed product (app)
                string _displayVersion =
                    Dashboard.Helpers.RegistryHelper.GetRegString(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + _productCode + "}", "DisplayVersion");

                // The fixed entry is consulted when the product code's entry has no
                // DisplayVersion.
                if (!string.IsNullOrEmpty(_displayVersion))
                {
                    return VersionParser.Parse(_displayVersion);
                }
                else
                {
                    // We support both the old product code and the new one. If finding the display version fails for the old (auto) code try the manual code.

                    _displayVersion = Dashboard.Helpers.RegistryHelper.GetRegString(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ADSDK Redistributable", "DisplayVersion");

                    if (!string.IsNullOrEmpty(_displayVersion))
                    {
                        return VersionParser.Parse(_displayVersion);
                    }
                    return new Version(0, 0, 0, 0);
                }
            }

            // With no product code at all, the fixed entry is read directly.
            string _redistVersion = Dashboard.Helpers.RegistryHelper.GetRegString(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ADSDK Redistributable", "DisplayVersion");

            if (!string.IsNullOrEmpty(_redistVersion))
            {
                return VersionParser.Parse(_redistVersion);
            }
            return new Version(0, 0, 0, 0);
        }
    }
}
