using System;

namespace Dashboard.Models
{
    public class victorClientAutoUpdatePackageVersionfinder
    {
        public Version GetvictorClientAutoUpdatePackageVersion()
        {
            //Need to wrap this in {} to match the array index
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{FB7E140F-838A-4A33-AE31-A643027613FE}");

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
                    //No display version for some reason use 1.0
                    return new Version(1, 0, 0, 0);
                }
            }

            // No product code for the upgrade code means the package is not installed.
            return new Version(0, 0, 0, 0);
        }
    }
}
