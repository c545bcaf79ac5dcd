using System;
using System.Linq;
using System.IO;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class VictorExpressVersionFinder : VictorVersionFinder
    {
        public VictorExpressVersionFinder() { }

        public Version GetVictorExpressVersion() 
        {
            {
                Version victorExpress43Version = new Version(7, 0, 0, 0); //to show in help|about menu
                if (IsVictorExpress43Installed()) return victorExpress43Version;
            }
            {
                Version victorExpress44xVersion = GetVictorExpress44xInstalledVersion();
                if (!victorExpress44xVersion.Equals(new Version(0, 0, 0, 0)))
                {
                    return victorExpress44xVersion;
                }
            }

            {
                var victorExpress45xVersion = GetVictorExpress45xInstalledVersion();
                if (!victorExpress45xVersion.Equals(new Version(0, 0, 0, 0)))
                {
                    return victorExpress45xVersion;
                }
            }
            return new Version(0, 0, 0, 0);
        }

        private static bool IsVictorExpress43Installed()
        {
            if (!RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{4474688B-ECBE-47C3-ACD3-058313995710}")) //registered
            {
                return false;
            }
            var victorVersion = GetVictorClientBrandingVersion();
            if (victorVersion != new Version(4, 3, 0, 0)) return false;
            
            // Counts as installed only when remote connections are not licensed for 4.3.
            return !LicenseFileHelper.GetIsEnableRemoteConnectionsLicensedVictor("4.3");
        }

        private static Version GetVictorExpress44xInstalledVersion()
        {
            if (!RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor site manager"))
            {
                return new Version(0, 0, 0, 0);
            }
            string installLocation = RegistryHelper.GetRegString("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor site manager", "InstallLocation");
            if (string.IsNullOrWhiteSpace(installLocation))
            {
                return new Version(0, 0, 0, 0);
            }
            // Requires the server executable inside the registered InstallLocation; a registration
            // without it is logged and ignored.
            installLocation = Path.Combine(installLocation, "LanneDex.CrossFire.Server.exe");
            if (!File.Exists(installLocation))
            {
                LogHelper.log("VersionFinder", "Site Manager 2.55 registry key exists but CrossFire was not found.");
                return new Version(0, 0, 0, 0);
            }

            // The reported number is the client's DisplayVersion, not a value from the
            // site-manager key.
            var victorVersion = GetVictorClientDisplayVersion();
            if (victorVersion == new Version(0, 0, 0, 0)) 
                return new Version(0, 0, 0, 0);

            if (LicenseFileHelper.GetIsEnableRemoteConnectionsLicensedVictor("4.4")) //installed and licensed
                return new Version(0, 0, 0, 0);

            return victorVersion;
        }

        private static Version GetVictorExpress45xInstalledVersion()
        {
            if (RegistryHelper.KeyExist("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor Express"))
            {
                string displayVersion = RegistryHelper.GetRegString("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor Express", "DisplayVersion");

                if (!string.IsNullOrEmpty(displayVersion))
                {
                    // Parsed as is, without the v-stripping that the client lookup applies.
                    return VersionParser.Parse(displayVersion);
                }
                return new Version(0, 0, 0, 0);
            }
            return new Version(0, 0, 0, 0);
        }

        internal static string DetectVictorExpressFilename()
        {
            string victorExpressFilename = null;
            
            string victorInstallDirectory = Path.Combine(Global.RootFolder, @"bin");
            if (Directory.Exists(victorInstallDirectory))
            {
                // Directory.GetFiles gives no guaranteed order, so with several matching names any
                // one of them may be chosen. Matching ignores case, so VictorExpress_x.exe also
                // qualifies.
                victorExpressFilename = Directory.GetFiles(victorInstallDirectory)
                        .Select(x => Path.GetFileName(x))
                        .FirstOrDefault(f => f.StartsWith("victorExpress", StringComparison.InvariantCultureIgnoreCase));
            }

            // Falls back to the default name when the bin folder is missing or holds no match.
            if (string.IsNullOrWhiteSpace(victorExpressFilename))
            {
                victorExpressFilename = "victorExpress.exe";
            }

            return victorExpressFilename;
        }
    }

    public class CCureEvalVersionFinder
    {
        public Version GetVictorClientInstalledVersion()
        {
            return new Version(0, 0, 0, 0);
        }
    }

    public class VussDashboardVersionFinder
    {
        public Version GetVussDashboardVersion()
        {
            // Reads DisplayVersion from a fixed Uninstall key; a missing key or empty value gives
            // 0.0.0.0.
            if (RegistryHelper.KeyExist("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3849E7A9-38D3-4B7C-BEAE-8EC5CFC280C6}"))
            {
                string displayVersion = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3849E7A9-38D3-4B7C-BEAE-8EC5CFC280C6}", "DisplayVersion");
                if (!string.IsNullOrEmpty(displayVersion))
                {
                    return VersionParser.Parse(displayVersion);
                }
                return new Version(0, 0, 0, 0);
            }
            return new Version(0, 0, 0, 0);
        }
    }
}
