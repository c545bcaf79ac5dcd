using System;
using Microsoft.Deployment.WindowsInstaller;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class BodyWornCameraVersionFinder
    {
        public Version GetBodyWornCameraVersion()
        {
            //Get the Current product code GUID from Microsoft's respository (keys see page 330 of .70 MSDN offline documents)
            //Need to wrap this in {} to match the array index
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{1bcd6c2e-9be8-404f-a42f-167709cad407}");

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
