using System;

namespace Dashboard.Models
{
    public class FreeSwitchVersionFinder
    {
        public Version GetFreeSwitchVersion()
        {
            //Get the Current product code GUID from Microsoft's respository
            //Need to wrap this in {} to match the array index
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{3AF7020B-1348-45E8-A0CF-80909D4EB421}");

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
