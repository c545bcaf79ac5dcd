using System;
using System.Linq;
using Dashboard.Helpers;
using Dashboard.Models;
using Xunit;

namespace Dashboard.Tests
{
    public class RuleTests
    {
        public RuleTests()
        {
            // The component list behind IsoHelper reads the culture's language (Windows never runs invariant).
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        }

        /// <summary>
        /// "Ab1!xyz" mixes all four character kinds but has seven characters, fewer than the 8
        /// passed, and still scores 0.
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
            // Several parameters share these names. Only the one formatted for the application
            // server is the one GetConnectionString reads here.
            var user = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            var password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            // The parameters are process-wide statics, so their values are captured here and
            // restored in finally for the tests that follow.
            var saved = (integrated.Value, user.Value, password.Value);
            try
            {
                (integrated.Value, user.Value, password.Value) = ("FALSE", "sa", "sql-pw");
                // The string is parsed back through the builder, so the assertion does not depend
                // on key order or spelling.
                var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(SqlHelper.GetConnectionString("master", "srv"));
                Assert.Equal((false, "sa", "sql-pw"), (builder.IntegratedSecurity, builder.UserID, builder.Password));
            }
            finally
            {
                (integrated.Value, user.Value, password.Value) = saved;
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
            // A failed parse sets the out value to null, not to an empty Version.
            Assert.False(VersionParser.TryParse("v5", out var version));
            Assert.Null(version);
        }

        /// <summary>
        /// Versions below the supported range map to an empty string rather than throwing.
        /// </summary>
        [Theory]
        [InlineData("8.2", "4.4.2")]
        [InlineData("10.0", "4.6")]
        [InlineData("7.9", "")]
        public void BrandingVersion(string version, string expected)
        {
            Assert.Equal(expected, IsoHelper.GetVictorBrandingVersion(Version.Parse(version)));
        }
    }
}
