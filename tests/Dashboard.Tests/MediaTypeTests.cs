/*
 * Checks IsoHelper.GetIsoType, which classifies installation media by which installers are marked
 * present. Media sets the InstallFileExists flag on every feature and prerequisite, so each case
 * starts from exactly the given files. An unmatched combination, or no files at all, gives
 * Unknown, while the client installer together with the branding tool gives branded media.
 */
using System.Globalization;
using Dashboard.Helpers;
using Dashboard.Models;
using Xunit;

namespace Dashboard.Tests
{
    public class MediaTypeTests
    {
        public MediaTypeTests()
        {
            // The component list reads the culture's language (Windows never runs invariant).
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
        }

        // Marks as present exactly the installers whose relative file names are given.
        private static void Media(params string[] files)
        {
            // Features and Prerequisites are static, so every flag is reset on each call.
            // Array.IndexOf compares strings ordinally, so a name must match exactly, case
            // included.
            foreach (var feature in DashboardComponents.Features.Values)
                feature.InstallFileExists = System.Array.IndexOf(files, feature.InstallRelativeFilename) >= 0;
            foreach (var prerequisite in DashboardComponents.Prerequisites)
                prerequisite.InstallFileExists = System.Array.IndexOf(files, prerequisite.InstallRelativeFilename) >= 0;
        }

        /// <summary>
        /// Each case lists the relative installer paths that are present and the media type
        /// expected from them.
        /// </summary>
        [Theory]
        [InlineData(IsoHelper.IsoTypes.VictorClientOnly, @"bin\victorClient.msi")]
        [InlineData(IsoHelper.IsoTypes.CcureOnly, @"bin\CC9000Client.msi", @"bin\CCure9000ClientAutoupdate.msi", @"bin\UnifiedLanguagePack.msi")]
        [InlineData(IsoHelper.IsoTypes.ADSDKSetup, @"bin\ADSDKSetup.msi")]
        [InlineData(IsoHelper.IsoTypes.ADSDKSetupFull, @"bin\ADSDKSetup.msi", @"Prerequisites\DirectX_June2010_Redist\DXSETUP.exe")]
        [InlineData(IsoHelper.IsoTypes.Unknown, @"bin\victorClient.msi", @"bin\C-CURE-Setup.exe")]
        [InlineData(IsoHelper.IsoTypes.Unknown)]
        public void MediaTypeFollowsTheInstallersPresent(IsoHelper.IsoTypes expected, params string[] files)
        {
            Media(files);
            Assert.Equal(expected, IsoHelper.GetIsoType());
        }

        [Fact]
        public void BrandedMediaNeedsTheBrandingTool()
        {
            // The branding tool is found by its prerequisite type, so its file name comes from the
            // component list itself.
            var brandingTool = System.Linq.Enumerable.First(DashboardComponents.Prerequisites, p => p.PrerequisiteType == PrerequisiteTypes.BrandingTool);
            Media(@"bin\victorClient.msi", brandingTool.InstallRelativeFilename);
            Assert.Equal(IsoHelper.IsoTypes.AllBrandedOnly, IsoHelper.GetIsoType());
        }
    }
}
