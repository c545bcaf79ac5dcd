/*
 * Builds a temporary ProgramData folder with a saved copy of each config file, plus an install
 * folder with the installed copy. It points both the process environment and the install directory
 * parameter at them, then runs the merge. Saved values are expected to win (Port 9000 over 8999),
 * saved-only keys to stay, install-only keys to be added, the saved connection string to replace
 * the default, and other elements such as runtime to survive. The merge returns false once a saved
 * file is missing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dashboard.Helpers;
using Dashboard.Models;
using Xunit;

namespace Dashboard.Tests
{
    public class ConfigMergeTests
    {
        [Fact]
        public void SavedSettingsAreMergedIntoTheInstalledConfigs()
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var programData = Path.Combine(root, "ProgramData");
            var installDir = Path.Combine(root, "Install");
            Directory.CreateDirectory(Path.Combine(programData, "Renvenor"));
            Directory.CreateDirectory(Path.Combine(installDir, "Crossfire", "ServerComponents"));
            // The ProgramData variable and the install directory parameter send both sides of the
            // merge to the temporary tree.
            Environment.SetEnvironmentVariable("ProgramData", programData);
            ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value = installDir;
            try
            {
                foreach (var name in ConfigFileHelper.configFiles)
                {
                    // Names starting with "AD." are installed in the ServerComponents subfolder,
                    // the others directly in the product folder.
                    var installed = name.StartsWith("AD.") ? Path.Combine(installDir, "Crossfire", "ServerComponents", name) : Path.Combine(installDir, "Crossfire", name);
                    File.WriteAllText(Path.Combine(programData, "Renvenor", name),
                        "<configuration><appSettings><add key=\"Port\" value=\"9000\"/><add key=\"Custom\" value=\"kept\"/></appSettings>" +
                        "<connectionStrings><add name=\"Core\" connectionString=\"Server=SAVED\"/></connectionStrings></configuration>");
                    File.WriteAllText(installed,
                        "<configuration><appSettings><add key=\"Port\" value=\"8999\"/><add key=\"NewSetting\" value=\"new\"/></appSettings>" +
                        "<connectionStrings><add name=\"Core\" connectionString=\"Server=DEFAULT\"/></connectionStrings><runtime/></configuration>");
                }

                Assert.True(ConfigFileHelper.MergeCrossFireConfigFiles());

                // Reads back one of the ServerComponents files as a sample of the merged result.
                var merged = XDocument.Load(Path.Combine(installDir, "Crossfire", "ServerComponents", "AD.VideoEdge.DriverService.exe.config"));
                var settings = merged.Root.Element("appSettings").Elements("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
                Assert.Equal("9000", settings["Port"]);
                Assert.Equal("kept", settings["Custom"]);
                Assert.Equal("new", settings["NewSetting"]);
                Assert.Equal("Server=SAVED", (string)merged.Root.Element("connectionStrings").Element("add").Attribute("connectionString"));
                Assert.NotNull(merged.Root.Element("runtime"));

                // Without its saved copy, the first config file makes the whole merge report
                // false.
                File.Delete(Path.Combine(programData, "Renvenor", ConfigFileHelper.configFiles[0]));
                Assert.False(ConfigFileHelper.MergeCrossFireConfigFiles());
            }
            finally
            {
                // Removes the temporary tree even when an assertion fails.
                Directory.Delete(root, true);
            }
        }
    }
}
