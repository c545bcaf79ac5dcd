using Dashboard.Helpers;
using Dashboard.Properties;
using System;

namespace Dashboard.Models
{
    /// <summary>
    /// Uses base-class state such as InstallFileExists, InstallType and the version properties, and
    /// overrides only how the status text is chosen and logged.
    /// </summary>
    public class Integration : SelectableComponent
    {
        /// <summary>
        /// The delegate is only stored here; nothing in this class calls it.
        /// </summary>
        public Integration(GetVersion getVersion):base() 
        {
            _getVersion = getVersion;
        }
        protected override void SetUpdateDisplayText()
        {
            // Missing media takes precedence over every install type: the text becomes
            // Unavailable, and the early return skips all the version logging below.
            if (InstallFileExists == false)
            {
                LogHelper.log("Integration Setup", string.Format("{0} installation media, '{1}', not found. Installation unavailable.", DisplayName, InstallFullFileName));
                _updateDisplayText = Resources.Unavailable;
                return;
            }
            else
            {
                // Each of the four install types maps to one resource string; any other enum value
                // leaves _updateDisplayText holding whatever it held before.
                switch (InstallType)
                {
                    case InstallTypes.NotAllowed:
                        _updateDisplayText = Resources.UpgradeUnsupported;
                        break;

                    case InstallTypes.Upgrade:
                        _updateDisplayText = Resources.Upgrade;
                        break;

                    case InstallTypes.Repair:
                        _updateDisplayText = Resources.RepairRemove;
                        break;

                    case InstallTypes.New:
                        // A new install shows no status text, which is why the logging below names
                        // the action explicitly instead of reading UpdateDisplayText.
                        _updateDisplayText = string.Empty;
                        break;
                }
            }

            // CompareTo is positive when the installed version is older than the minimum. For
            // example, a minimum of 5.0 against an installed 4.2 gives a positive result, and the
            // refusal is logged. This check only chooses the log message; the text set above stays
            // as it is.
            if ((InstallType == InstallTypes.Upgrade) && (MinimumVersionAllowed.CompareTo(VersionInstalled) > 0))
            {
                LogHelper.log("Integration Setup",
                    string.Format("{0} (ver {1}) is not allowed to upgrade with installer version {2}. Minimum version installed should be {3}.",
                    DisplayName, VersionInstalled, VersionOnInstallMedia, MinimumVersionAllowed));
            }
            else if (InstallType == InstallTypes.New)
            {
                LogHelper.log("Integration Setup",
                    string.Format("{0} (ver {1}) can perform {2} with installer version {3}",
                    DisplayName, VersionInstalled, ("New Install"), VersionOnInstallMedia));
            }
            else
            {
                // Covers Repair, NotAllowed and any upgrade that meets the minimum, using the
                // UpdateDisplayText property as the name of the action in the message.
                LogHelper.log("Integration Setup",
                    string.Format("{0} (ver {1}) can perform {2} with installer version {3}",
                    DisplayName, VersionInstalled, UpdateDisplayText, VersionOnInstallMedia));
            }
        }
    }

    /// <summary>
    /// Reads prerequisite versions from fixed registry locations instead of resolving a product
    /// code first.
    /// </summary>
    public class PrereqVersionFinder
    {
        public Version GetADSDKVersion()
        {
            // A null or empty result is treated the same as an absent value; both lead to the zero
            // version rather than a parse attempt.
            string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\ACVS\\ADSDK\\SETUP", "Version");

            if (!string.IsNullOrEmpty(versionStr))
            {
                return VersionParser.Parse(versionStr);
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The caller must pass the identifier already wrapped in braces, because it is appended to
        /// the Uninstall key path unchanged; the finders below add the braces themselves.
        /// </summary>
        public Version GetUninstallDisplayVersion(string guidWithBrackets)
        {
            string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + guidWithBrackets, "DisplayVersion");

            if (!string.IsNullOrEmpty(versionStr))
            {
                return VersionParser.Parse(versionStr);
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }

        public Version GetUpdateFileServerVersion()
        {
            // Follows the same empty-to-zero rule as the other two lookups in this class.
            string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Renvenor\\Update File Server", "Version");

            if (!string.IsNullOrEmpty(versionStr))
            {
                return VersionParser.Parse(versionStr);
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Returns a constant zero version, the same value every other finder here uses when nothing is
    /// found.
    /// </summary>
    public class BlankVersionFinder
    {
        public Version GetBlankVersion()
        {
            return new Version(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// Holds two lookups that follow one pattern with different identifiers; each runs on its own,
    /// and neither falls back to the other.
    /// </summary>
    public class VisitorManagementWebVersionFinder
    {
        public Version GetVisitorManagementWebVersion()
        {
            // Two-step lookup: RegistryHelper maps the identifier to a product code, and the
            // Uninstall entry for that code supplies DisplayVersion. The code is wrapped in braces
            // when the key path is built, so it has to come back without them.
            string productCode = RegistryHelper.GetProductCode("{26AB6EE5-E720-4160-81FE-0576B69FDEB7}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                // A null or empty product code skips the Uninstall read entirely.
                return new Version(0, 0, 0, 0);
            }
        }

        public Version Get300VisitorManagementWebVersion()
        {
            // Same two-step lookup as GetVisitorManagementWebVersion with its own identifier; a
            // zero result from one method says nothing about the other.
            string productCode = RegistryHelper.GetProductCode("{DB4F5377-B739-4ECC-86BF-A13C9A1B7B77}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Single-identifier finder that follows the product-code-then-DisplayVersion path shown above.
    /// </summary>
    public class MzxIntegrationVersionFinder
    {
        public Version GetMzxIntegrationVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{73999957-2018-4012-92E3-35E92D151815}");
            if (!string.IsNullOrEmpty(productCode))
            {
                // Only DisplayVersion is read; if the entry exists but lacks that value, the
                // result is the same zero version as when no product code is found.
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup, differing only in the identifier passed to GetProductCode.
    /// </summary>
    public class FireFrameworkVersionFinder
    {
        public Version GetFireFrameworkVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{F7010DA8-A717-4CA2-9F77-92F3C9361FEF}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup with its own identifier; both failure points return the zero version.
    /// </summary>
    public class CcureWebClientVersionFinder
    {
        public Version GetWebClientVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{53199939-80FF-4059-8CF6-9B22417D3D7D}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup as the finders above.
    /// </summary>
    public class CcureGoVersionFinder
    {
        public Version GetCcureGoVersion()
        {
            // This identifier is written in lowercase and passed as is, so any case handling is
            // left to RegistryHelper.
            string productCode = RegistryHelper.GetProductCode("{87ba80ed-3d75-4c19-8c76-b3d1f051c3a0}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup, with its own identifier.
    /// </summary>
    public class VictorWebServiceVersionFinder
    {
        public Version GetVictorWebServiceVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{9EE8202C-96C5-4C5F-B276-F350C116D096}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Holds two separate lookups, one per identifier; each returns zero on its own failure without
    /// affecting the other.
    /// </summary>
    public class CcureAutoUpdateVersionFinder
    {
        public Version GetCcureAutoUpdateServerVersion()
        {
            // Lowercase identifier, passed to GetProductCode unchanged like the one in
            // GetCcureGoVersion.
            string productCode = RegistryHelper.GetProductCode("{1e726d3f-5a1d-4a3c-aa85-c0a7e81574af}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }

        public Version GetCcureAutoUpdateClientVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{7F5DA422-5AB6-4E51-BE7D-22B365F79F8E}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// The only finder with a fallback identifier.
    /// </summary>
    public class DSCPowerSeriesVersionFinder
    {
        public Version GetDSCPowerSeriesVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{64F1F4D9-1199-4019-BFEA-B86AFA7FA5EB}");
            // The second identifier is tried only when the first yields no product code. If the
            // first succeeds, the second is never consulted; if both fail, the method returns
            // zero.
            if (string.IsNullOrEmpty(productCode))
            {
                productCode = RegistryHelper.GetProductCode("{22695E29-CF13-436E-8730-A1711989AD57}");
            }

            if (!string.IsNullOrEmpty(productCode))
            {
                // The log records the resolved code, so the output shows which product code was
                // actually used for the version read.
                Helpers.LogHelper.log("GetDSCPowerSeriesVersion", "Product Code: " + productCode);

                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Single-identifier lookup that also logs the resolved code, like the fallback finder above.
    /// </summary>
    public class GalaxyVersionFinder
    {
        public Version GetGalaxyVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{567B4386-25A9-4118-9B57-26C525C2558C}");

            if (!string.IsNullOrEmpty(productCode))
            {
                // This log line is written only when a product code was found; a miss returns zero
                // silently.
                Helpers.LogHelper.log("GetGalaxyVersion", "Product Code: " + productCode);

                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup with a lowercase identifier passed unchanged.
    /// </summary>
    public class ConnectedProgramKitVersionFinder
    {
        public Version GetConnectedKitVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{03df1663-f0dc-46dc-9e5f-0b8ef3ca1f1e}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup as the other single-identifier finders.
    /// </summary>
    public class victorSDKKitVersionFinder
    {
        public Version GetvictorSDKVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{2A2F0E2A-599A-4A34-B52F-FEB40582E959}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Same two-step lookup, with its own identifier.
    /// </summary>
    public class victorClientSDKVersionFinder
    {
        public Version GetvictorClientSDKVersion()
        {
            string productCode = RegistryHelper.GetProductCode("{19FCA3E0-6B18-41E6-9F12-F3BB582E5042}");
            if (!string.IsNullOrEmpty(productCode))
            {
                string versionStr = RegistryHelper.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + productCode + "}", "DisplayVersion");
                if (!string.IsNullOrEmpty(versionStr))
                {
                    return VersionParser.Parse(versionStr);
                }
                else
                {
                    return new Version(0, 0, 0, 0);
                }
            }
            else
            {
                return new Version(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Public fields with no constructor, so every field starts at its language default: strings
    /// are null, bools are false, and enums hold their zero value until a caller sets them.
    /// </summary>
    public class LaunchArgs
    {
        /// <summary>
        /// The two argument strings are stored side by side; nothing in this class chooses between
        /// them or checks that they are set.
        /// </summary>
        public string NonSilentCmdArguments, SilentCmdArguments, File;
        public ComponentId ComponentID;
        public InstallTypes InstallType;
        public PrerequisiteTypes PrereqType;
        /// <summary>
        /// Defaults to false, as UseWorkingFolder does.
        /// </summary>
        public bool DropDatabasesOnUninstall;
        public bool UseWorkingFolder;
        /// <summary>
        /// Stored separately from the UseWorkingFolder flag, so a path can be set while the flag is
        /// false.
        /// </summary>
        public string WorkingFolder;
        /// <summary>
        /// LogFile and LogFileLocation are separate fields; nothing here joins them into one path.
        /// </summary>
        public string LogFile;
        public string LogFileLocation;
    }
}
