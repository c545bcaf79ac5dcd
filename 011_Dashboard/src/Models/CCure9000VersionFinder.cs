using System;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class CCure9000VersionFinder
    {
        public Version GetCcure9000Version()
        {
            if (IsCcure210ClientInstalled())
            {
                return new Version(2, 10, 0, 0);
            }

            if (IsCcure220ClientInstalled())
            {
                return new Version(2, 20, 0, 0);
            }

            var ccureClientVersion = GetCcureClientVersion();
            return ccureClientVersion ?? new Version(0, 0, 0, 0);
        }

        public bool IsCcure210ClientInstalled()
        {
            return RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{FD84BF1F-C05A-4930-8E42-0C033FECA93E}");
        }

        public bool IsCcure220ClientInstalled()
        {
            return RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{6FBDC9A4-EB8D-443E-B725-787743F7474B}");
        }

        public Version GetCcureClientVersion()
        {
            if (RegistryHelper.KeyExist("SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup"))
            {
                string regString = RegistryHelper.GetRegString("SOFTWARE\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "Client_Version");
                if (string.IsNullOrEmpty(regString))
                {
                    // The Wow6432Node copy is read only when the native value is empty, and only
                    // after the native Setup key was found to exist.
                    regString = RegistryHelper.GetRegString("SOFTWARE\\Wow6432Node\\Ralsavio Electronics Corporation\\LORMEZASystem\\Setup", "Client_Version");
                }
                if (string.IsNullOrEmpty(regString))
                {
                    return null;
                }
                Version version = VersionParser.Parse(regString);
                // && binds tighter than ||, so this accepts 2.30 and later 2.x versions plus any
                // major version of 3 or above: 2.30 and 3.0 pass, while 2.20 returns null.
                if (version.Major == 2 && version.Minor >= 30 || version.Major >= 3)
                {
                    return version;
                }
                return null;
            }
            return null;
        }
    }
}
