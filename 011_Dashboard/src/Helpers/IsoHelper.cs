/*
 * Works out which kind of installation disc the dashboard runs from by comparing the installers
 * present on the media with a fixed catalogue of expected feature and prerequisite sets. It also
 * maps a product version to a display string. Each static ISOTypesHelper pairs a feature list and
 * a prerequisite list with one IsoTypes value, and listOfTypes gathers them in match order.
 * GetIsoType collects the installers whose files exist, then returns the first catalogue entry
 * whose features equal the detected set exactly and whose prerequisites were all found.
 * isFullVersion refines the two SDK setup results.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using Dashboard.Models;
using Dashboard.Helpers;

namespace Dashboard.Helpers
{
    public class IsoHelper
    {
        /// <summary>
        /// Labels returned by GetIsoType. Unknown is the fallback when no entry matches.
        /// ADSDKSetupFull and ADSDKSetupFull64 have no catalogue entry and are reached only through
        /// isFullVersion.
        /// </summary>
        public enum IsoTypes
        {
            Unknown,
            Unified,
            AllVictorOnly,
            VictorExpressOnly,
            VictorClientOnly,
            CcureOnly,
            VictorApplicationServerOnly,
            AllBrandedOnly,
            VictorWebOnly,
            UpdateRepositoryOnly,
            ElectronClientOnly,
            ADSDKSetup,
            ADSDKSetup64,
            ADSDKSetupFull,
            ADSDKSetupFull64,
            ADSDKRedistFull,
            CamFirmRepositoryOnly,
            UnifiedLanguagePackOnly,
            AMAGOnly,
            CCurePartnersSDK,
            victorPartnersSDK,
            CCureWebOnly,
            CCureWebandVictorWebServiceOnly,
            BodyWornCamera
            
        }

        /// <summary>
        /// Each catalogue entry lists exactly the features a disc of that kind carries. A match
        /// needs the detected set to have the same count and to contain every listed feature, so
        /// adding or dropping a feature here changes which discs are recognised.
        /// </summary>
        private static ISOTypesHelper CcureOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureCCureClient,
                DashboardComponents.IntegrationCCUREAutoUpdateClient,
                DashboardComponents.FeatureLanguagePack
            },
            new List<Prerequisite>(),
            IsoTypes.CcureOnly
        );

        /// <summary>
        /// This is the broadest set. Because matching is exact on count, a disc holding all of
        /// these installers matches here rather than any smaller subset.
        /// </summary>
        private static ISOTypesHelper Unified = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.Features[ComponentId.VictorWebClient],
                DashboardComponents.IntegrationCCUREAutoUpdateServer,
                DashboardComponents.IntegrationCcureGoWebService,
                DashboardComponents.Features[ComponentId.CcurePortalWeb],
                DashboardComponents.Features[ComponentId.CCPortal],
                DashboardComponents.IntegrationVictorWebService,
                DashboardComponents.Features[ComponentId.VussDashboard],
                DashboardComponents.FeatureLanguagePack,
                DashboardComponents.FeatureUnifiedServer,
                DashboardComponents.FeatureVictorClient,
                DashboardComponents.FeatureCCureClient,
                DashboardComponents.IntegrationCCUREAutoUpdateClient,
                DashboardComponents.FeaturevictorClientAutoUpdatePackage,
                DashboardComponents.Features[ComponentId.CCureWebClient],
                DashboardComponents.FeatureFreeSwitch,
                DashboardComponents.FeatureElectronClient
            },
            new List<Prerequisite>(),
            IsoTypes.Unified
        );

        private static ISOTypesHelper AllVictorOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.Features[ComponentId.VictorWebClient],
                DashboardComponents.IntegrationVictorWebService,
                DashboardComponents.FeatureUnifiedServer,
                DashboardComponents.FeatureVictorClient,
                DashboardComponents.FeatureLanguagePack,
                DashboardComponents.FeaturevictorClientAutoUpdatePackage,
                DashboardComponents.FeatureFreeSwitch,
                DashboardComponents.FeatureElectronClient
            },
            new List<Prerequisite>(),
            IsoTypes.AllVictorOnly
        );

        private static ISOTypesHelper UnifiedLanguagePack = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureLanguagePack
            },
            new List<Prerequisite>(),
            IsoTypes.UnifiedLanguagePackOnly
        );

        private static ISOTypesHelper victorWebOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.Features[ComponentId.VictorWebClient]
            },
            new List<Prerequisite>(),
            IsoTypes.VictorWebOnly
        );
        private static ISOTypesHelper CCureWebOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.Features[ComponentId.CCureWebClient]
            },
            new List<Prerequisite>(),
            IsoTypes.CCureWebOnly
        );
        private static ISOTypesHelper CCureWebandVictorWebServiceOnly = new ISOTypesHelper(
           new List<Feature>{
               DashboardComponents.Features[ComponentId.CCureWebClient],
               DashboardComponents.IntegrationVictorWebService
           },
           new List<Prerequisite>(),
           IsoTypes.CCureWebandVictorWebServiceOnly
       );

        private static ISOTypesHelper VictorAplicationServerOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureUnifiedServer
            },
            new List<Prerequisite>(),
            IsoTypes.VictorApplicationServerOnly
        );
        private static ISOTypesHelper VictorExpressOnly = new ISOTypesHelper(
            new List<Feature>
            {
                DashboardComponents.FeatureVictorExpress
            },
            new List<Prerequisite>(),
            IsoTypes.VictorExpressOnly
        );
        /// <summary>
        /// This is the only entry with a prerequisite, so it matches only when the branding tool
        /// installer is present alongside the single client feature. First throws if
        /// DashboardComponents.Prerequisites holds no BrandingTool entry, and since this runs
        /// during static initialisation, the whole class would then fail on first use.
        /// </summary>
        private static ISOTypesHelper AllBrandedOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureVictorClient
            },
            new List<Prerequisite>() {
                DashboardComponents.Prerequisites.First(c => c.PrerequisiteType == PrerequisiteTypes.BrandingTool)
            },
            IsoTypes.AllBrandedOnly
        );

        private static ISOTypesHelper UpdateRepositoryOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureUpdateRepository
            },
            new List<Prerequisite>(),
            IsoTypes.UpdateRepositoryOnly
        );

        private static ISOTypesHelper ElectronClientOnly = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureElectronClient
            },
            new List<Prerequisite>(),
            IsoTypes.ElectronClientOnly
        );

        private static ISOTypesHelper BodyWornCamera = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureBodyWornCamera,
                DashboardComponents.FeatureOffloadServer
            },
            new List<Prerequisite>(),
            IsoTypes.BodyWornCamera
        );

        /// <summary>
        /// The SDK setup entries list no prerequisites, so whether DirectX is present does not
        /// affect their match. GetIsoType passes them on to isFullVersion, which checks DirectX
        /// separately.
        /// </summary>
        private static ISOTypesHelper ADSDKSetup = new ISOTypesHelper(
            new List<Feature>{
                    DashboardComponents.Features[ComponentId.ADSDKSetup]
            },
            new List<Prerequisite>(),
            IsoTypes.ADSDKSetup
        );

        private static ISOTypesHelper ADSDKSetup64 = new ISOTypesHelper(
            new List<Feature>{
                    DashboardComponents.Features[ComponentId.ADSDKSetup64]
            },
            new List<Prerequisite>(),
            IsoTypes.ADSDKSetup64
        );
        private static ISOTypesHelper ADSDKRedistFull = new ISOTypesHelper(
            new List<Feature>{
                    DashboardComponents.Features[ComponentId.ADSDKRedistFull]
            },
            new List<Prerequisite>(),
            IsoTypes.ADSDKRedistFull
        );

        private static ISOTypesHelper CamFirmRepositoryOnly = new ISOTypesHelper(
           new List<Feature>{
                    DashboardComponents.Features[ComponentId.CamFirmRepository]
           },
           new List<Prerequisite>(),
             IsoTypes.CamFirmRepositoryOnly
       );

        private static ISOTypesHelper AMAGOnly = new ISOTypesHelper(
             new List<Feature>{
                    DashboardComponents.Features[ComponentId.AMAGIntegration]
             },
              new List<Prerequisite>(),
               IsoTypes.AMAGOnly
         );

        private static ISOTypesHelper CCurePartnersSDK = new ISOTypesHelper(
            new List<Feature>{
                DashboardComponents.FeatureUnifiedServer,
DashboardComponents.FeatureCCureClient,
DashboardComponents.Features[ComponentId.VictorWebService],
DashboardComponents.Features[ComponentId.ConnectedProgramKit],
DashboardComponents.FeatureFreeSwitch
             },
              new List<Prerequisite>(),
            IsoTypes.CCurePartnersSDK
            );
        private static ISOTypesHelper victorPartnersSDK = new ISOTypesHelper(
           new List<Feature>{
               DashboardComponents.Features[ComponentId.VictorClient],
               DashboardComponents.Features[ComponentId.victorSDK],
               DashboardComponents.Features[ComponentId.VictorWebClient],
               DashboardComponents.Features[ComponentId.WebClientSDK]
           },
            new List<Prerequisite>(),
               IsoTypes.victorPartnersSDK
           );      
        private static ISOTypesHelper VictorClientOnly = new ISOTypesHelper(
          new List<Feature>{
              DashboardComponents.FeatureVictorClient
          },
           new List<Prerequisite>(),
              IsoTypes.VictorClientOnly
      );


        /// <summary>
        /// Static fields initialise in textual order, so this list must stay below every entry it
        /// references; above them it would be filled with nulls. The list order is also the match
        /// order, since GetIsoType returns the first hit.
        /// </summary>
        private static List<ISOTypesHelper> listOfTypes = new List<ISOTypesHelper>
        {
            CcureOnly,
            Unified,
            AllVictorOnly,
            UnifiedLanguagePack,
            victorWebOnly,
            VictorAplicationServerOnly,
            VictorExpressOnly,
            AllBrandedOnly,
            UpdateRepositoryOnly,
            ElectronClientOnly,
            ADSDKSetup,
            ADSDKSetup64,
            ADSDKRedistFull,
            CamFirmRepositoryOnly,
            AMAGOnly,
            CCurePartnersSDK,
            victorPartnersSDK,
            VictorClientOnly,
            CCureWebOnly,
            CCureWebandVictorWebServiceOnly,
            BodyWornCamera
            
        };


        public static IsoTypes GetIsoType()
        {

            var prerequisites = new List<Prerequisite>();
            var features = new List<Feature>();

            // Only components whose installer file is present on the media count toward the
            // detected set.
            foreach (var item in DashboardComponents.Features.Values.Where(c => c.InstallFileExists))
            {
                // A component counts as a feature if its installer is an .msi, or an .exe whose
                // relative path starts with bin; other .exe files are skipped. The extension
                // comparison is case-sensitive, so .MSI would not count.
                if (Path.GetExtension(item.InstallFullFileName) == ".msi" ||
                    (Path.GetExtension(item.InstallFullFileName) == ".exe" && item.InstallRelativeFilename.StartsWith("bin")))
                {
                    // Duplicates are removed by full installer path, so two components sharing one
                    // installer file add a single entry. The count comparison below relies on this
                    // deduplicated count.
                    if (!IsContained(features, item))
                    {
                        features.Add(item);
                    }
                }
            }

            // Prerequisites are collected separately and only need their installer file present,
            // with no extension test.
            foreach (var item in DashboardComponents.Prerequisites)
            {
                if (item.InstallFileExists)
                {
                    prerequisites.Add(item);
                }
            }

            foreach (var item in listOfTypes)
            {
                // These are the catalogue features that were not detected; any entry here rules
                // the candidate out.
                var featuresNotincludedinISO = item.Features.Except(features);
                int ctr = 0;
                // Counts how many detected prerequisites the candidate expects. Detected
                // prerequisites the candidate does not list are ignored, so extra prerequisites on
                // the disc never block a match.
                foreach (var prerequisite in prerequisites)
                {
                    if (item.Prerequisites.Contains(prerequisite))
                    {
                        ctr++;
                    }
                }
                // An exact match needs three things: no listed feature missing, no extra detected
                // feature (equal counts), and every listed prerequisite found. Example: if only
                // the language pack is detected, the count is 1 and nothing is missing. CcureOnly
                // (3 features) fails, Unified and AllVictorOnly fail, and UnifiedLanguagePack
                // succeeds.
                if (featuresNotincludedinISO.Count() == 0 && item.Features.Count == features.Count && ctr == item.Prerequisites.Count)
                {
                    if (item.isoType == IsoTypes.ADSDKSetup || item.isoType == IsoTypes.ADSDKSetup64)
                    {
                        return isFullVersion(item.isoType);
                    }
                    return item.isoType;
                }
            }

            // Reached when the detected installers match no catalogue entry exactly, including
            // when nothing was detected, since every entry lists at least one feature.
            return IsoTypes.Unknown;
        }

        /// <summary>
        /// Upgrades an SDK setup result to its full variant when the DirectX prerequisite installer
        /// is present: ADSDKSetup becomes ADSDKSetupFull and ADSDKSetup64 becomes ADSDKSetupFull64.
        /// Any other input, or a missing DirectX file, returns the input unchanged.
        /// </summary>
        private static IsoTypes isFullVersion(IsoTypes isoType)
        {
            if (isoType == IsoTypes.ADSDKSetup && DashboardComponents.PrereqDirectX.InstallFileExists)
            {
                return IsoTypes.ADSDKSetupFull;
            }else if (isoType == IsoTypes.ADSDKSetup64 && DashboardComponents.PrereqDirectX.InstallFileExists)
            {
                return IsoTypes.ADSDKSetupFull64;
            }
           
            return isoType;
        }

        /// <summary>
        /// This is a linear search by InstallFullFileName rather than by object identity, so
        /// distinct Feature objects pointing at the same file are treated as one.
        /// </summary>
        static bool IsContained(List<Feature> Features, Feature feature)
        {

            foreach (var f in Features)
            {
                if (f.InstallFullFileName == feature.InstallFullFileName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a branding string by prefixing 4. to the major part minus 4. Majors 8 through 99
        /// are handled; any other major gives an empty string. Example: 9.2 gives 4.5.2, and 10.0
        /// gives 4.6 because a zero minor is left off. Build and revision are ignored.
        /// </summary>
        public static string GetVictorBrandingVersion(Version displayVersion)
        {
            string displayVersionstr = string.Empty;

            if (displayVersion.Major >= 8 && displayVersion.Major <= 99)
            {
                displayVersionstr = string.Format("4.{0}", displayVersion.Major - 4);

                if (displayVersion.Minor > 0)
                {
                    displayVersionstr += ("." + displayVersion.Minor.ToString());
                }
            }
            return displayVersionstr;
        }

    }
}
