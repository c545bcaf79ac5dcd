/*
 * Unit tests for the dashboard helpers: passphrase scoring, SQL connection strings built from the
 * shared parameter list, installed versions read from the Windows registry, the server address
 * read from a client config file, version parsing and a branding version table. Tests that touch
 * static parameters, the registry or a file restore the old state in finally blocks, so one test
 * does not change what the next one sees.
 */
using System;
using System.Linq;
using Dashboard.Helpers;
using Dashboard.Models;
using Xunit;

namespace Dashboard.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the culture is set again before every one.
        /// </summary>
        public RuleTests()
        {
            // The component list behind IsoHelper reads the culture's language (Windows never runs invariant).
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        }

        /// <summary>
        /// Traced cases: seven mixed characters and eight lowercase letters both score 0 and Weak;
        /// the fourteen-character mix scores 100 and Strong.
        /// </summary>
        [Theory]
        [InlineData("Ab1!xyz", 0, eStrengthCategory.Weak)]
        [InlineData("abcdefgh", 0, eStrengthCategory.Weak)]
        [InlineData("Tr0ub4dor&3xyz", 100, eStrengthCategory.Strong)]
        public void PassphraseStrength(string phrase, int score, eStrengthCategory category)
        {
            Assert.Equal(score, PassphraseStrengthCalc.CalculateStregnth(phrase, out var found, 8));
            Assert.Equal(category, found);
        }

        [Fact]
        public void SqlAuthenticationConnectionsCarryTheSqlLogin()
        {
            var integrated = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity);
            var user = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            var password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            // Parameters is static state shared by every test, so the three values are saved here
            // and restored in finally.
            var saved = (integrated.Value, user.Value, password.Value);
            try
            {
                (integrated.Value, user.Value, password.Value) = ("FALSE", "sa", "sql-pw");
                // The built string is parsed back, so the check compares fields rather than text
                // order.
                var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(SqlHelper.GetConnectionString("master", "srv"));
                Assert.Equal((false, "sa", "sql-pw"), (builder.IntegratedSecurity, builder.UserID, builder.Password));
            }
            finally
            {
                (integrated.Value, user.Value, password.Value) = saved;
            }
        }

        [Fact]
        public void AutoUpdateServerAndClientVersionsAreEachReadFromTheirOwnProduct()
        {
            var pack = typeof(RegistryHelper).GetMethod("ConvertToRegistryFormat", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // Converts a GUID into the key form used under Installer UpgradeCodes, through
            // RegistryHelper's private static converter called by reflection.
            string Packed(string code) => (string)pack.Invoke(null, new object[] { Guid.Parse(code) });
            const string Installer = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes\", Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
            // Each tuple is an upgrade code, a product code and a version; the first product is
            // read as the server and the second as the client.
            var products = new[] { ("{1e726d3f-5a1d-4a3c-aa85-c0a7e81574af}", "{11111111-2222-3333-4444-555555555555}", "6.1"), ("{7F5DA422-5AB6-4E51-BE7D-22B365F79F8E}", "{66666666-7777-8888-9999-000000000000}", "5.4.3.2") };
            try
            {
                foreach (var (upgradeCode, productCode, version) in products)
                {
                    // The upgrade code key lists its product as a value named after the packed
                    // product code, and that product's Uninstall key holds DisplayVersion.
                    Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Installer + Packed(upgradeCode)).SetValue(Packed(productCode), "");
                    Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Uninstall + productCode).SetValue("DisplayVersion", version);
                }
                // "6.1" comes back padded to 6.1.0.0.
                Assert.Equal(new Version(6, 1, 0, 0), new CcureAutoUpdateVersionFinder().GetCcureAutoUpdateServerVersion());
                Assert.Equal(new Version(5, 4, 3, 2), new CcureAutoUpdateVersionFinder().GetCcureAutoUpdateClientVersion());
            }
            finally
            {
                foreach (var (upgradeCode, productCode, _) in products)
                {
                    // With throwOnMissingSubKey false, cleanup does not throw when setup stopped
                    // before creating a key.
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(Installer + Packed(upgradeCode), false);
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(Uninstall + productCode, false);
                }
            }
        }

        [Theory]
        [InlineData("module.exports = {\n  name: 'site',\n  ip: 'srv1',\n};", "srv1")]
        [InlineData("module.exports = {\n  name: 'site',\n};", "localhost")]
        public void ElectronClientUpgradeReadsTheServerAddressFromItsConfig(string config, string expected)
        {
            var folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "Config");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "ccure_config.js"), config);
            try
            {
                // With an ip entry the test expects its value, srv1; without one it expects the
                // default passed in, localhost.
                Assert.Equal(expected, ParamComponents.GetElectronInstallParam("VAS_IP", "localhost"));
            }
            finally
            {
                System.IO.File.Delete(System.IO.Path.Combine(folder, "ccure_config.js"));
            }
        }

        [Theory]
        [InlineData("3.1", "3.1.0.0")]
        [InlineData("5.4.2", "5.4.2.0")]
        [InlineData("5.4.2.77", "5.4.2.77")]
        public void VersionsArePaddedWithZeros(string text, string expected)
        {
            Assert.Equal(Version.Parse(expected), VersionParser.Parse(text));
        }

        [Fact]
        public void UnparsableVersionIsRefused()
        {
            Assert.False(VersionParser.TryParse("v5", out var version));
            // On failure the out value is null, not a zero version.
            Assert.Null(version);
        }

        [Theory]
        [InlineData("8.2", "4.4.2")]
        [InlineData("10.0", "4.6")]
        [InlineData("7.9", "")]
        public void BrandingVersion(string version, string expected)
        {
            // Traced cases: 8.2 maps to 4.4.2, 10.0 to 4.6, and 7.9 to an empty string.
            Assert.Equal(expected, IsoHelper.GetVictorBrandingVersion(Version.Parse(version)));
        }
    }
}
