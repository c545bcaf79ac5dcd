/*
 * Finds the installed site server dashboard version. It asks RegistryHelper for the product code
 * tied to a fixed GUID, then reads DisplayVersion from the braced uninstall entry for that code
 * and parses it.
 */
using System;

namespace Dashboard.Models
{
    public class SiteServerDashboardVersionFinder
    {
        public Version GetSiteServerDashboardVersion()
        {
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{5A0B85F6-1A15-4E37-8CF8-32421EC301A7}");

            // No product code means the product is not installed, which gives 0.0.0.0.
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
    }
}
