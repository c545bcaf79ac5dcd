using Dashboard.Helpers;
using System;
using System.Xml.Linq;
using System.Linq;
using System.IO;
namespace Dashboard.Models
{
    public class UnifiedLanguagePackVersionFinder
    {
        public Version GetOldCcureLanguagePackVersion()
        {
            //Get the Current product code GUID from Microsoft's respository (keys see page 330 of .70 MSDN offline documents)
            //Need to wrap this in {} to match the array index
            string _productCode =
                Dashboard.Helpers.RegistryHelper.GetProductCode("{06D94FFC-7369-4BE5-9C26-713753190AB3}");

            // No product code means the old pack is not installed.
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

        public Version GetUnifiedLanguagePackVersion()
        {
            string _unifiedLangPackVersion = RegistryHelper.GetRegString(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "UnifiedLangPackInstalled");

            if (!string.IsNullOrEmpty(_unifiedLangPackVersion))
            {
                return VersionParser.Parse(_unifiedLangPackVersion);
            }
            else if (DashboardComponents.Features[ComponentId.OldCCURELanguagePack].IsInstalled)
            {
                return new Version(0, 0, 0, 1);
            }
            //check victor client
            var victorClientVersion = new VictorClientVersionFinder().GetVictorClientVersion();
            Version _12_1_3 = new Version(14, 1, 0, 0);
            // && short-circuits, so the settings files are read only for older clients.
            if (victorClientVersion.CompareTo(_12_1_3) < 0 && IsVictorClientLangPack())
            {
                return new Version(0, 0, 0, 1);
            }
            else
            {
                return (new Version(0, 0, 0, 0));
            }
        }

        public static bool IsVictorClientLangPack()
        {
            bool langPack = false;
            try
            {                
                // This fixed default is used when the ProgramData variable is missing or the
                // combined path does not exist.
                string settingsFile = @"C:\ProgramData\CalraNia\ACVS.Enterprise.Client.Core.Host\ACVS.Enterprise.Client.Core.Host.settings";
                try
                {
                    // If ProgramData is unset, Path.Combine throws ArgumentNullException, which
                    // the inner catch logs while the default path stays in place.
                    settingsFile = Path.Combine(System.Environment.GetEnvironmentVariable("ProgramData"), "CalraNia\\ACVS.Enterprise.Client.Core.Host\\ACVS.Enterprise.Client.Core.Host.settings");
                    if (!File.Exists(settingsFile))
                    {
                        settingsFile = @"C:\ProgramData\CalraNia\ACVS.Enterprise.Client.Core.Host\ACVS.Enterprise.Client.Core.Host.settings";
                    }
                    LogHelper.log("IsVictorClientLangPack settingsFile = ", settingsFile);
                }
                catch (Exception ex)
                {
                    LogHelper.log("IsVictorClientLangPack error", ex.Message);
                }

                // Load throws if the file is missing or is not XML, and the outer catch then logs
                // the error and returns false.
                XDocument xDoc = XDocument.Load(settingsFile);
                // SingleOrDefault throws when a key name appears twice, which also ends in the
                // outer catch and a result of false.
                var nextCultureNameElement = xDoc.Root.Descendants("key").SingleOrDefault(x => x.Value == "NextCultureName");
                var cultureNameElement = xDoc.Root.Descendants("key").SingleOrDefault(x => x.Value == "CultureName");
                bool foundNextCultureName = false;
                if (nextCultureNameElement == null && cultureNameElement == null)
                {
                    LogHelper.logDebug("IsVictorClientLangPack", "No app settings found");
                    // Neither key is in the shared settings, so the decision moves to the config
                    // file next to the installed client.
                    return IsVictorClientLangPackLocal();
                }
                if (nextCultureNameElement != null)
                {
                    // Walks the string entries inside every value element that follows the key
                    // element as a sibling.
                    foreach (var element in nextCultureNameElement
                    .ElementsAfterSelf("value")
                    .Descendants("string"))
                    {
                        // The match is exact, so en-us in lower case counts as non-English.
                        if (element.Value != "en-US")
                        {
                            langPack = true;
                            LogHelper.logDebug("IsVictorClientLangPack", "NextCultureName is not english");
                            break;
                        }
                        else
                        {
                            // An English next culture settles the answer, so CultureName is
                            // skipped. For example, NextCultureName en-US with CultureName fr-FR
                            // returns false.
                            foundNextCultureName = true;
                        }
                    }
                }

                // Runs when NextCultureName is missing or holds no string entries. It also runs
                // after a non-English next culture, where it can only confirm true.
                if (!foundNextCultureName && cultureNameElement != null)
                {
                    foreach (var element in cultureNameElement
                        .ElementsAfterSelf("value")
                        .Descendants("string"))
                    {
                        if (element.Value != "en-US")
                        {
                            langPack = true;
                            LogHelper.logDebug("IsVictorClientLangPack", "CultureName is not english");
                            break;
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                LogHelper.log("IsVictorClientLangPack", ex.Message);
            }
            return langPack;
        }

        private static bool IsVictorClientLangPackLocal()
        {
            bool langPack = false;
            try
            {
                string settingsFilePath = "";
                try
                {
                    // Only the uninstall entry under the WOW6432Node path is checked.
                    string victorInstallRegKeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\victor unified client";
                    if (RegistryHelper.KeyExist(victorInstallRegKeyPath))
                    {
                        // InstallLocation is taken as the client's folder, and the config file is
                        // looked for beside its executable.
                        settingsFilePath = Path.Combine(RegistryHelper.GetRegString(victorInstallRegKeyPath, "InstallLocation"), "ACVS.Enterprise.Client.Core.Host.exe.config");
                    }
                    LogHelper.log("IsVictorClientLangPackLocal settingsFile = ", settingsFilePath);
                }
                catch (Exception ex)
                {
                    LogHelper.log("IsVictorClientLangPackLocal path check", ex.Message);
                }

                // No uninstall entry means no path, so the result is no language pack.
                if(string.IsNullOrWhiteSpace(settingsFilePath))
                {
                    return false;
                }

                XDocument xDoc = XDocument.Load(settingsFilePath);
                // Matching on LocalName ignores any XML namespace on the setting elements.
                foreach (var xElement in xDoc
                    .Descendants()
                    .Where(p => p.Name.LocalName == "setting"))
                {
                    XAttribute name = xElement.Attribute("name");
                    // The name match is case-sensitive. Only a non-empty value other than en-US
                    // counts, so an empty CultureName is treated as English.
                    if (name != null && name.Value != null && name.Value.Equals("CultureName"))
                    {
                        string value = xElement.Value;
                        if (!string.IsNullOrEmpty(value) && !value.Equals("en-US"))
                        {
                            langPack = true;
                            break;
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                LogHelper.log("IsVictorClientLangPackLocal", ex.Message);
            }
            return langPack;
        }
    }
}
