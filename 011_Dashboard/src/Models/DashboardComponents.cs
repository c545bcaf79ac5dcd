/*
 * Holds the setup program's static catalogue: installable features, the third-party prerequisites
 * they depend on, one integration package and one known issue, all kept in static collections that
 * fill on first use. The first read of Features, Prerequisites or Integrations runs
 * LoadDashboardProducts under a shared lock. That one call fills all three collections, so
 * whichever getter runs first also loads the other two. Loading also works out the minimum allowed
 * version of the Ccure9000Client feature. It steps two rows back in a generated table of version
 * bands, from the version on the install media and from each jumper server package whose file is
 * present. The many named properties are lookups of one entry each: by dictionary key for features
 * and with First for prerequisites and the integration, so they throw when that entry is absent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dashboard.Helpers;
using Dashboard.Properties;

namespace Dashboard.Models
{
    /// <summary>
    /// Static-only catalogue: no member uses instance state, and every collection sits in a static
    /// field shared by the whole process. A load done for one caller is therefore seen by all later
    /// callers, and changes made to an entry through any getter are seen everywhere.
    /// </summary>
    public class DashboardComponents
    {
        /// <summary>
        /// One lock object guards the first fill of all four collections. A thread loading features
        /// blocks a thread asking for known issues as well, even though KnownIssues fills only its
        /// own list.
        /// </summary>
        private static readonly object _locker = new object();

        /// <summary>
        /// Keyed by each Feature's ComponentID and filled with Dictionary.Add, which throws
        /// ArgumentException when a key is already present, so every new feature needs a
        /// ComponentId no other feature uses. readonly fixes only the reference; the Features
        /// getter hands out this same dictionary, so entries can still be changed, as
        /// LoadDashboardProducts itself does for the client's minimum version.
        /// </summary>
        private static readonly Dictionary<ComponentId, Feature> _features = new Dictionary<ComponentId, Feature>();

        /// <summary>
        /// Filled by AddRange and never cleared in this class. Many entries share
        /// ComponentId.PREREQ, and several set no PrerequisiteType. Only an entry with its own
        /// ComponentId, or with a PrerequisiteType it is the first to use, can be picked out by the
        /// First lookups below, and list order decides which entry First returns.
        /// </summary>
        private static readonly List<Prerequisite> _prerequisites = new List<Prerequisite>();

        /// <summary>
        /// Not readonly because LoadDashboardProducts replaces the whole list at its end instead of
        /// adding to it. The getter wraps whichever list the field holds at the moment of the call.
        /// </summary>
        private static List<Integration> _integrations = new List<Integration>();

        /// <summary>
        /// Filled only by the KnownIssues getter, never by LoadDashboardProducts. After the first
        /// read it holds exactly one entry.
        /// </summary>
        private static List<KnownIssue> _knownIssues = new List<KnownIssue>();

        /// <summary>
        /// Unlike the other three collection getters, this returns the live dictionary rather than
        /// a read-only view, so callers can add, remove or replace features.
        /// </summary>
        public static Dictionary<ComponentId, Feature> Features
        {
            get
            {
                // The unlocked test lets every read after the first load skip the lock. Any entry
                // at all counts as loaded, so once LoadDashboardProducts has added a feature, this
                // getter never calls it again.
                if (!_features.Any())
                {
                    lock (_locker)
                    {
                        // Tested again under the lock because a thread that waited here while
                        // another thread finished loading would otherwise load a second time.
                        // LoadDashboardProducts would then clear and refill the dictionary, but it
                        // would append every prerequisite to the list again.
                        if (!_features.Any())
                        {
                            // Runs while holding _locker. LoadDashboardProducts reads Features
                            // again near its end; by then the dictionary is no longer empty, so
                            // the outer test returns at once and the method does not call itself
                            // again.
                            LoadDashboardProducts();
                        }
                    }
                }
                return _features;
            }
        }

        /// <summary>
        /// Each read builds a new ReadOnlyCollection over the same list. ReadOnlyCollection wraps
        /// without copying, so it shows the list as it stands and blocks only adding, removing and
        /// replacing items through the wrapper.
        /// </summary>
        public static ReadOnlyCollection<Prerequisite> Prerequisites
        {
            get
            {
                // A first read of this property alone is enough to fill the feature dictionary and
                // the integration list too, because LoadDashboardProducts builds all three in one
                // call.
                if (!_prerequisites.Any())
                {
                    lock (_locker)
                    {
                        if (!_prerequisites.Any())
                        {
                            LoadDashboardProducts();
                        }
                    }
                }

                // The items in the wrapper are the Prerequisite objects themselves. Setting a
                // property on one through this collection changes the catalogue entry for every
                // later reader.
                return new ReadOnlyCollection<Prerequisite>(_prerequisites);
            }
        }

        /// <summary>
        /// Loads on first read in the same way as the other getters. After loading, the list holds
        /// the single Integration that LoadDashboardProducts builds, the one
        /// IntegrationDSCPowerSeries looks up.
        /// </summary>
        public static ReadOnlyCollection<Integration> Integrations
        {
            get
            {
                if (!_integrations.Any())
                {
                    lock (_locker)
                    {
                        // The field tested here is reassigned only as the last step of
                        // LoadDashboardProducts, so it stays empty until every feature and
                        // prerequisite has been built.
                        if (!_integrations.Any())
                        {
                            LoadDashboardProducts();

                        }
                    }
                }
                // Wraps the list the field refers to now; a wrapper taken from this getter always
                // follows a completed load, because the test above runs the load first.
                return new ReadOnlyCollection<Integration>(_integrations);
            }
        }

        /// <summary>
        /// internal, so only this assembly can read it. Unlike the other getters it does not call
        /// LoadDashboardProducts; it builds its own list under the shared lock, with the same
        /// double test.
        /// </summary>
        internal static ReadOnlyCollection<KnownIssue> KnownIssues
        {
            get
            {
                if (!_knownIssues.Any())
                {
                    lock (_locker)
                    {
                        if (!_knownIssues.Any())
                        {
                            // The only known issue is created here. Further issues belong inside
                            // this same block so that they are created once and under the lock;
                            // adding them after the emptiness test would add them on every
                            // first-time race instead.
                            _knownIssues.Add(new DBManagerIssue519054());

                        }
                    }
                }
                return new ReadOnlyCollection<KnownIssue>(_knownIssues);
            }
        }

        /// <summary>
        /// Each shortcut reads Features, so the first use of any of them triggers the full load.
        /// The indexer throws KeyNotFoundException for a ComponentId with no entry, so removing or
        /// renaming a feature in LoadDashboardProducts means updating its shortcut too. Property
        /// names and keys do not always match word for word: FeatureUnifiedServer reads
        /// ComponentId.VictorApplicationServer, FeatureSqlExpress reads ComponentId.SqlServer, and
        /// FeatureCCureEval reads the evaluation server key.
        /// </summary>
        public static Feature FeatureCCureEval => Features[ComponentId.Ccure9000EvaluationVictorApplicationServer];
        public static Feature FeatureVictorClient => Features[ComponentId.VictorClient];
        public static Feature FeatureCCureClient => Features[ComponentId.Ccure9000Client];
        public static Feature FeatureVictorExpress => Features[ComponentId.VictorExpress];
        public static Feature FeatureUnifiedServer => Features[ComponentId.VictorApplicationServer];
        public static Feature FeatureVussDashboard => Features[ComponentId.VussDashboard];
        public static Feature FeatureConnectedProgramKit => Features[ComponentId.ConnectedProgramKit];
        public static Feature FeatureSS2Dashboard => Features[ComponentId.SS2Dashboard];
        public static Feature FeatureSqlExpress => Features[ComponentId.SqlServer];

        /// <summary>
        /// These return Feature objects even where the name starts with Integration. They come from
        /// the feature dictionary, not from the Integrations list, which holds only the entry that
        /// IntegrationDSCPowerSeries returns.
        /// </summary>
        public static Feature IntegrationVisitorManagementWeb => Features[ComponentId.CcurePortalWeb];
        public static Feature FeatureCCPortal => Features[ComponentId.CCPortal];
        public static Feature IntegrationCcureWebClientWebService => Features[ComponentId.CcureLegacyWebClient];
        public static Feature IntegrationCcureGoWebService => Features[ComponentId.CcureGoWebService];
        public static Feature IntegrationVictorWebService => Features[ComponentId.VictorWebService];
        public static Feature IntegrationCCUREAutoUpdateServer => Features[ComponentId.CCUREAutoUpdateServer];
        public static Feature FeaturevictorClientAutoUpdatePackage => Features[ComponentId.victorClientAutoUpdatePackage];
        public static Feature IntegrationCCUREAutoUpdateClient => Features[ComponentId.CCUREAutoUpdateClient];
        public static Feature IntegrationFireFramework => Features[ComponentId.FireFramework];
        public static Feature IntegrationMZXIntegration => Features[ComponentId.MZXIntegration];
        public static Feature FeatureLanguagePack => Features[ComponentId.UnifiedLanguagePack];
        public static Feature FeatureVictorSDK => Features[ComponentId.victorSDK];
        public static Feature FeatureWebClientSDK => Features[ComponentId.WebClientSDK];

        /// <summary>
        /// Not every dictionary entry has a shortcut. The evaluation client, the old language pack,
        /// the ADSDK setups, the auto-update client and server, the two web clients and the two
        /// jumper server entries are reached only through Features. For the jumpers, that is by key
        /// prefix in GetCCUREClientMinimumAllowedVersion.
        /// </summary>
        public static Feature FeatureUpdateRepository => Features[ComponentId.IncUpdateRepository];

        public static Feature FeatureCamFirmRepository => Features[ComponentId.CamFirmRepository];
        public static Feature FeatureElectronClient => Features[ComponentId.ElectronClient];
        public static Feature FeatureBodyWornCamera => Features[ComponentId.BodyWornCamera];
        public static Feature FeatureOffloadServer => Features[ComponentId.OffloadServer];
        public static Feature FeatureFreeSwitch => Features[ComponentId.Freeswitch];



        /// <summary>
        /// Searched with First on every read, so each call builds a new wrapper and walks the list.
        /// Throws InvalidOperationException if no integration carries ComponentId.DSCPowerSeries.
        /// </summary>
        public static Integration IntegrationDSCPowerSeries => Integrations.First(c => c.ComponentID == ComponentId.DSCPowerSeries);

        /// <summary>
        /// The prerequisite shortcuts apply First to the live list and match on ComponentID, which
        /// works only for entries whose ComponentID no other prerequisite shares. Each throws
        /// InvalidOperationException when its entry is missing, and the first read of any of them
        /// triggers the full load.
        /// </summary>
        public static Prerequisite PrereqCPPRedist2010X86 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2010_X86);

        public static Prerequisite PrereqCPPRedist2010X64 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2010_X64);

        public static Prerequisite PrereqCPPRedist2012X86 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2012_X86);

        public static Prerequisite PrereqCPPRedist2012X64 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2012_X64);

        public static Prerequisite PrereqCPPRedist2013X86 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2013_X86);

        public static Prerequisite PrereqCPPRedist2013X64 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2013_X64);

        public static Prerequisite PrereqCPPRedist2019X86 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2019_X86);

        public static Prerequisite PrereqCPPRedist2019X64 => Prerequisites.First(c => c.ComponentID == ComponentId.CPP_REDIST2019_X64);

        public static Prerequisite PrereqDirectX => Prerequisites.First(c => c.ComponentID == ComponentId.DirectX);

        /// <summary>
        /// ComponentId.NodeJS belongs to the install entry alone, so this returns it; the uninstall
        /// entry read by PrereqUninstNodeJS127 is a separate prerequisite with its own ComponentId.
        /// </summary>
        public static Prerequisite PrereqNodeJS => Prerequisites.First(c => c.ComponentID == ComponentId.NodeJS);

        /// <summary>
        /// The uninstall shortcuts, this one, PrereqUninstCouchDB and PrereqUninstAccessDB, return
        /// entries whose InstallRelativeFilename and parameter strings are empty. Their
        /// PrerequisiteNeededTests hold the only type particular to each of them.
        /// </summary>
        public static Prerequisite PrereqUninstNodeJS127 => Prerequisites.First(c => c.ComponentID == ComponentId.UninstNodeJS_127);

        public static Prerequisite PrereqCouchDB => Prerequisites.First(c => c.ComponentID == ComponentId.CouchDB);

        public static Prerequisite PrereqUninstCouchDB => Prerequisites.First(c => c.ComponentID == ComponentId.UninstCouchDB);

        /// <summary>
        /// Matches on PrerequisiteType because both ADSDK redistributable entries carry
        /// ComponentId.PREREQ. Two entries have PrerequisiteTypes.ADSDK, and First returns the one
        /// listed earlier, the .msi entry shown as v5.3, so swapping their order changes what this
        /// returns. In the same way, three entries share PrerequisiteTypes.VC2019Redist: the two
        /// Visual C++ 2019 redistributables and the KB2533623 update. A type match there would find
        /// the x86 redistributable first.
        /// </summary>
        public static Prerequisite PrereqADSDK => Prerequisites.First(c => c.PrerequisiteType == PrerequisiteTypes.ADSDK);

        /// <summary>
        /// AccessDB and UninstAccessDB are separate entries, an install and an uninstall, both
        /// listed for ComponentId.VictorClient only; the uninstall entry comes first in the list.
        /// </summary>
        public static Prerequisite PrereqAccessDB => Prerequisites.First(c => c.ComponentID == ComponentId.AccessDB);

        public static Prerequisite PrereqUninstAccessDB => Prerequisites.First(c => c.ComponentID == ComponentId.UninstAccessDB);

        /// <summary>
        /// Builds every feature, prerequisite and the integration, and stores them in the static
        /// fields. Its two callers hold _locker around it. The steps run in order: features into
        /// the dictionary, then the client's minimum version, which needs the filled dictionary,
        /// then prerequisites, then the integration. Features receive version finders as delegates,
        /// whereas prerequisites that set VersionInstalled call their finder at once, so those
        /// reads happen during this load.
        /// </summary>
        private static void LoadDashboardProducts()
        {
            // Empties the dictionary so the Add calls below start clean. The prerequisite list
            // gets no matching clear and is appended to further down.
            _features.Clear();

            
            // Each entry hands a version finder's method to the Feature as a delegate rather than
            // its result, so no installed version is read here for features. Several features
            // share one finder method: the four ADSDK setups all use GetADSDKVersion, and the
            // server entry and both jumper entries use GetCrossfireVersion. Entries without
            // LogFileLocation either write their log through a /l*v, /V or -l switch inside a
            // parameter string or set no log at all. A {0} inside a parameter string is a format
            // placeholder for a value supplied elsewhere.
            var listOfFeatures = new List<Feature>
            {
                new Feature(new VictorAutoUpdateVersionFinder().GetServerInstalledVersion)
                {
                    // All four switch strings here are identical, so change them together. The
                    // text becomes: /s /v"/qn {0} /l*v
                    // "%ALLUSERSPROFILE%\Renvenor\InstallerTemp\RenvenorUpdateServerInstall_%TIMESTAMP%.log"".
                    // Everything inside the quotes after /v is one argument. The last two quotes
                    // close first the log path and then that argument; dropping either leaves the
                    // quoting unbalanced. The log path is written into the switches, which is why
                    // this entry sets no LogFileLocation. %ALLUSERSPROFILE% is a Windows
                    // environment variable. %TIMESTAMP% is not one, so plain environment expansion
                    // leaves it as written.
                    ComponentID = ComponentId.VictorAutoUpdateServer,
                    DisplayName = "Renvenor " + Properties.Resources.UpdateServer,
                    InstallRelativeFilename = @"Prerequisites\Renvenor Update Server\UpdateRepositorySetup.exe",
                    InstallSilentParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateServerInstall_%TIMESTAMP%.log\"\"",
                    UpgradeSilentParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateServerInstall_%TIMESTAMP%.log\"\"",
                    InstallFileParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateServerInstall_%TIMESTAMP%.log\"\"",
                    UpgradeFileParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateServerInstall_%TIMESTAMP%.log\"\"",
                    MinimumVersionAllowed = new Version(1, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                },
                new Feature(new CrossfireVersionFinder().GetCrossfireVersion)
                {
                    ComponentID = ComponentId.VictorApplicationServer,
                    DisplayName = Properties.Resources.AppServer,
                    InstallRelativeFilename = @"bin\UnifiedServer.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    MinimumVersionAllowed = new Version(2, 52, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\UnifiedServer_%TIMESTAMP%.log"
                },
                new Feature(new CCureEvalVersionFinder().GetVictorClientInstalledVersion)
                {
                    ComponentID = ComponentId.Ccure9000EvaluationVictorApplicationServer,
                    DisplayName =  "victor " + Properties.Resources.AppServer,
                    InstallRelativeFilename = @"bin\UnifiedServer.msi",
                    InstallFileParameters = "EVAL=\"1\"",
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = "EVAL=\"1\"",
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\UnifiedServer_%TIMESTAMP%.log"
                },
                new Feature(new CCure9000VersionFinder().GetCcure9000Version)
                {
                    ComponentID = ComponentId.Ccure9000Client,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " 9000 " + Properties.Resources.Client,
                    InstallRelativeFilename = @"bin\CC9000Client.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    MinimumVersionAllowed = null,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CC9000Client_%TIMESTAMP%.log"
                },
                new Feature(new CCureEvalVersionFinder().GetVictorClientInstalledVersion)
                {
                    ComponentID = ComponentId.Ccure9000EvaluationClient,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " 9000 " + Properties.Resources.Client,
                    InstallRelativeFilename = @"bin\CC9000Client.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CC9000Client_%TIMESTAMP%.log"
                },
                new Feature(new VictorExpressVersionFinder().GetVictorExpressVersion)
                {
                    ComponentID = ComponentId.VictorExpress,
                    DisplayName = "victor Express",
                    InstallRelativeFilename = @"bin\victorExpress.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    MinimumVersionAllowed = new Version(8, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = true,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\victorExpress_%TIMESTAMP%.log"
                },
               
                new Feature(new VictorClientVersionFinder().GetVictorClientVersion)
                {
                    ComponentID = ComponentId.VictorClient,
                    DisplayName = "victor Unified " + Properties.Resources.Client,
                    InstallRelativeFilename = @"bin\victorClient.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    MinimumVersionAllowed = new Version(1, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = true,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\victorClient_%TIMESTAMP%.log"
                },
                new Feature(new VussDashboardVersionFinder().GetVussDashboardVersion)
                {
                    ComponentID = ComponentId.VussDashboard,
                    DisplayName = "vUSS " + Properties.Resources.Dashboard,
                    InstallRelativeFilename = "bin\\TSP.SiteServer.Setup.msi",
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    MinimumVersionAllowed = new Version(1, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\TSP.SiteServer_%TIMESTAMP%.log"
                },
                new Feature(new SiteServerDashboardVersionFinder().GetSiteServerDashboardVersion)
                {
                    ComponentID = ComponentId.SS2Dashboard,
                    DisplayName = "Site Server " + Properties.Resources.Dashboard,
                    InstallRelativeFilename = "bin\\TSP.SiteServer.Setup.msi",
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    MinimumVersionAllowed = new Version(1, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\TSP.SiteServer_%TIMESTAMP%.log"
                },
                new Feature(new SqlServerVersionFinder().GetSqlServerExpressVersion)
                {
                    ComponentID = ComponentId.SqlServer,
                    DisplayName = "Sql Server Feature",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL 2019 Express\SQLEXPR_x64_ENU.exe",
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false
                },
                new Feature(new CcureWebClientVersionFinder().GetWebClientVersion)
                {
                    ComponentID = ComponentId.CcureLegacyWebClient,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.ClassicWeb,
                    InstallRelativeFilename = @"bin\WebClient.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\WebClient_%TIMESTAMP%.log"
                },
                new Feature(new CcureGoVersionFinder().GetCcureGoVersion)
                {
                    ComponentID = ComponentId.CcureGoWebService,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " GO " + Properties.Resources.WebService,
                    InstallRelativeFilename = @"bin\CCureGoWebService.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CCureGoWebService_%TIMESTAMP%.log"
                },
                new Feature(new VictorWebServiceVersionFinder().GetVictorWebServiceVersion)
                {
                    ComponentID = ComponentId.VictorWebService,
                    DisplayName = "victor " + Properties.Resources.WebService + Properties.Resources.API,
                    InstallRelativeFilename = @"bin\CrossFireWebService.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CrossFireWebService_%TIMESTAMP%.log"
                },
                new Feature(new CcureAutoUpdateVersionFinder().GetCcureAutoUpdateServerVersion)
                {
                    ComponentID = ComponentId.CCUREAutoUpdateServer,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.ServerAutoUpdate,
                    InstallRelativeFilename = @"bin\AutoUpdate.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\AutoUpdate_%TIMESTAMP%.log"
                },
                new Feature(new victorClientAutoUpdatePackageVersionfinder().GetvictorClientAutoUpdatePackageVersion)
                {
                    ComponentID = ComponentId.victorClientAutoUpdatePackage,
                    DisplayName = "victor Client Auto Update Package",
                    InstallRelativeFilename = @"bin\victorClientAutoUpdatePackage.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\victorClientAutoUpdatePackage_%TIMESTAMP%.log"
                },
                new Feature(new CcureAutoUpdateVersionFinder().GetCcureAutoUpdateClientVersion)
                {
                    ComponentID = ComponentId.CCUREAutoUpdateClient,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.ClientAutoUpdate,
                    InstallRelativeFilename = @"bin\CCure9000ClientAutoupdate.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CCure9000ClientAutoupdate_%TIMESTAMP%.log"
                },
                new Feature(new UnifiedLanguagePackVersionFinder().GetOldCcureLanguagePackVersion)
                {
                    ComponentID = ComponentId.OldCCURELanguagePack,
                    DisplayName = Properties.Resources.LanguagePack,
                    InstallRelativeFilename = @"bin\CCURELanguagePack_DontFindMe.exe",
                    InstallFileParameters = @"/V""/l*v %ALLUSERSPROFILE%\Renvenor\InstallerTemp\CCURELanguagePack_%TIMESTAMP%.log""",
                    UpgradeFileParameters = @"/V""/l*v %ALLUSERSPROFILE%\Renvenor\InstallerTemp\CCURELanguagePack_%TIMESTAMP%.log""",
                    IsRenvenorProduct = true,
                    Is64Bit = false
                },
                new Feature(new UnifiedLanguagePackVersionFinder().GetUnifiedLanguagePackVersion)
                {
                    ComponentID = ComponentId.UnifiedLanguagePack,
                    DisplayName = Properties.Resources.LanguagePack,
                    InstallRelativeFilename = @"bin\UnifiedLanguagePack.msi",
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    IsRenvenorProduct = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\UnifiedLanguagePack_%TIMESTAMP%.log",
                    Is64Bit = true
                },
                new Feature(new VisitorManagementWebVersionFinder().GetVisitorManagementWebVersion)
                {
                    ComponentID = ComponentId.CcurePortalWeb,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.Web + " Portal",
                    InstallRelativeFilename = @"bin\CCurePortal.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = "KEEP_VISITS=\"1\"",
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CCurePortal_%TIMESTAMP%.log"
                },
                new Feature(new VisitorManagementWebVersionFinder().Get300VisitorManagementWebVersion)
                {
                    ComponentID = ComponentId.CCPortal,
                    DisplayName = "New " + Helpers.CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.Web + " Portal",
                    InstallRelativeFilename = @"bin\CCPortal.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = "KEEP_VISITS=\"1\"",
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\CCPortal_%TIMESTAMP%.log"
                },

                new Feature(new VictorAutoUpdateVersionFinder().GetClientInstalledVersion)
                {
                    ComponentID = ComponentId.VictorAutoUpdateClient,
                    DisplayName = "Renvenor Update Client",
                    InstallSilentParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateClientInstall_%TIMESTAMP%.log\"\"",
                    InstallRelativeFilename = @"Prerequisites\Renvenor Update Client\UpdateClientSetup.exe",
                    InstallFileParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateClientInstall_%TIMESTAMP%.log\"\"",
                    UpgradeSilentParameters = "/s /v\"/qn {0} /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateClientInstall_%TIMESTAMP%.log\"\"",
                    UpgradeFileParameters = string.Empty,
                    MinimumVersionAllowed = new Version(1, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                },
                new Feature(new VictorWebClientVersionFinder().GetVictorWebClientVersion)
                 {
                     ComponentID = ComponentId.VictorWebClient,
                    DisplayName = ParamComponents.GetVictorWebClientUpgradeValues("ClientName", "victor") + " " + Properties.Resources.Web + " " + Properties.Resources.Client,
                     InstallRelativeFilename = @"bin\vWCSetup.exe",
                     InstallSilentParameters = @"{0}",
                     InstallFileParameters = @"/qn /l*v ""%ALLUSERSPROFILE%\Renvenor\InstallerTemp\VictorWebClientInstall_%TIMESTAMP%.log""",
                     UpgradeFileParameters = @"{0}",
                     UpgradeSilentParameters = @"{0}",
                     MinimumVersionAllowed = new Version(1, 0, 0, 0),
                     IsRenvenorProduct = true,
                     Is64Bit = false,
                 },
                new Feature(new CCureWebClientVersionFinder().GetCCureWebClientVersion)
                {
                    ComponentID = ComponentId.CCureWebClient,
                    DisplayName = Helpers.CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.Web + " " + Properties.Resources.Client,
                    InstallRelativeFilename = @"bin\CCureWeb.msi",
                    InstallSilentParameters = @"{0}",
                    InstallFileParameters = @"/qn /l*v ""%ALLUSERSPROFILE%\Renvenor\InstallerTemp\CCureWebClientInstall_%TIMESTAMP%.log""",
                    UpgradeFileParameters = @"{0}",
                    UpgradeSilentParameters = @"{0}",
                    MinimumVersionAllowed = new Version(1, 0, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                },
                new Feature(new FireFrameworkVersionFinder().GetFireFrameworkVersion)
                {
                    ComponentID = ComponentId.FireFramework,
                    DisplayName = Properties.Resources.FireFramework,
                    InstallRelativeFilename = @"bin\Melrevex\FireFramework.msi",
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\FireFramework_%TIMESTAMP%.log"
                },
                new Feature(new MzxIntegrationVersionFinder().GetMzxIntegrationVersion)
                {
                    ComponentID = ComponentId.MZXIntegration,
                    DisplayName = "Melrevex Integration",
                    InstallRelativeFilename = @"bin\Melrevex\Melrevex Integration.msi",
                    InstallFileParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\MelrevexIntegration_%TIMESTAMP%.log"
                },
                new Feature(new ADSDKVersionFinder().GetADSDKVersion)
                {
                    ComponentID = ComponentId.ADSDKSetup,
                    DisplayName = "American Dynamics SDK",
                    InstallRelativeFilename = @"bin\ADSDKSetup.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    IsRenvenorProduct=true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\ADSDKSetup_%TIMESTAMP%.log"
                },
                new Feature(new ADSDKVersionFinder().GetADSDKVersion)
                {
                    ComponentID = ComponentId.ADSDKSetup64,
                    DisplayName = "American Dynamics SDK X64",
                    InstallRelativeFilename = @"bin\ADSDKSetupX64.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    IsRenvenorProduct=true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\ADSDKSetupX64_%TIMESTAMP%.log"
                },
                new Feature(new ADSDKVersionFinder().GetADSDKVersion)
                {
                    ComponentID = ComponentId.ADSDKSetupFull,
                    DisplayName = "American Dynamics SDK Full",
                    InstallRelativeFilename = @"bin\ADSDKSetup.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    IsRenvenorProduct=true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\ADSDKSetup_%TIMESTAMP%.log"
                },
                new Feature(new ADSDKVersionFinder().GetADSDKVersion)
                {
                    ComponentID = ComponentId.ADSDKSetupFull64,
                    DisplayName = "American Dynamics SDK Full X64",
                    InstallRelativeFilename = @"bin\ADSDKSetupX64.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    IsRenvenorProduct=true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\ADSDKSetupX64_%TIMESTAMP%.log"
                },
                new Feature(new ADSDKVersionFinder().GetADSDKRedistVersion)
                {
                    ComponentID = ComponentId.ADSDKRedistFull,
                    DisplayName = "American Dynamics SDK Redist Full",
                    InstallRelativeFilename = @"bin\ADSDKRedist32_64.exe",
                    InstallFileParameters = @"/q -l ""%ALLUSERSPROFILE%\Renvenor\InstallerTemp\ADSDKFull_%TIMESTAMP%.log""",
                    InstallSilentParameters = @"/q -l ""%ALLUSERSPROFILE%\Renvenor\InstallerTemp\ADSDKFulll_%TIMESTAMP%.log""",
                    Is64Bit = false,
                    IsRenvenorProduct=true
                },
                new Feature(new UpdateRepositoryVersionFinder().GetUpdateRepositoryVersion)
                {
                    ComponentID = ComponentId.IncUpdateRepository,
                    DisplayName = "NVR Update Repository",
                    InstallRelativeFilename = @"bin\RenvenorIncrementUpdateRepoNVR.msi",
                    InstallFileParameters=string.Empty,
                    InstallSilentParameters=string.Empty,
                    UpgradeFileParameters=string.Empty,
                    UpgradeSilentParameters=string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorIncrementUpdateRepoNVR_%TIMESTAMP%.log"
                },
                new Feature(new CamFirmRepositoryVersionFinder().GetCamFirmRepositoryVersion)
                {
                    ComponentID = ComponentId.CamFirmRepository,
                    DisplayName = "Camera Firmware Update Repository",
                    InstallRelativeFilename = @"bin\TURIncrementalCamFirm.msi",
                    InstallFileParameters=string.Empty,
                    InstallSilentParameters=string.Empty,
                    UpgradeFileParameters=string.Empty,
                    UpgradeSilentParameters=string.Empty,
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\TURIncrementalCamFirm_%TIMESTAMP%.log"
                },
                new Feature(new ElectronClientVersionFinder().GetElectronClientVersion)
                {
                    ComponentID = ComponentId.ElectronClient,
                    DisplayName = "C-CURE",
                    InstallRelativeFilename = @"bin\C-CURE-Setup.exe",
                    InstallFileParameters = @"/S",
                    InstallSilentParameters = @"/S",
                    UpgradeFileParameters = @"/S",
                    UpgradeSilentParameters = @"/S",
                    IsRenvenorProduct = true,
                    Is64Bit = true                        
                },
                new Feature(new BodyWornCameraVersionFinder().GetBodyWornCameraVersion)
                {
                    ComponentID = ComponentId.BodyWornCamera,
                    DisplayName = "Body Worn Camera Kiosk",
                    InstallRelativeFilename = @"bin\BodyWornCamera.Setup.Bundle.exe",
                    InstallFileParameters = "/S",
                    InstallSilentParameters = "/S",
                    UpgradeFileParameters = "/S",
                    UpgradeSilentParameters = "/S",
                    IsRenvenorProduct = true,
                    Is64Bit = false

                },
                new Feature(new OffloadServerVersionFinder().GetOffloadServerVersion)
                {
                    ComponentID = ComponentId.OffloadServer,
                    DisplayName = Properties.Resources.DockController,
                    InstallRelativeFilename = "bin\\DockController.msi",
                    InstallFileParameters = "",
                    InstallSilentParameters = "",
                    UpgradeFileParameters = "",
                    UpgradeSilentParameters = "",
                    IsRenvenorProduct = true,
                    Is64Bit = false
                },
                new Feature(new CrossfireVersionFinder().GetCrossfireVersion)
                {
                    ComponentID = ComponentId.VictorApplicationServerJumperVersion230,
                    DisplayName = Properties.Resources.AppServer,
                    InstallRelativeFilename = @"bin\UnifiedServer_2.30.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    MinimumVersionAllowed = new Version(2, 52, 0, 0),
                    Is64Bit = false,
                    IsRenvenorProduct = true
                },
                new Feature(new CrossfireVersionFinder().GetCrossfireVersion)
                {
                    ComponentID = ComponentId.VictorApplicationServerJumperVersion250,
                    DisplayName = Properties.Resources.AppServer,
                    InstallRelativeFilename = @"bin\UnifiedServer_2.50.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    MinimumVersionAllowed = new Version(2, 52, 0, 0),
                    IsRenvenorProduct = true,
                    Is64Bit = false,
                },
                new Feature(new AMAGVersionFinder().GetAMAGVersion)
                {
                    ComponentID = ComponentId.AMAGIntegration,
                    DisplayName = "AMAG Integration",
                    InstallRelativeFilename = @"bin\AMAGIntegration.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    IsRenvenorProduct = true,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\AMAGIntegration_%TIMESTAMP%.log",
                    Is64Bit = false
                },
                new Feature(new ConnectedProgramKitVersionFinder().GetConnectedKitVersion)
                {
                    ComponentID = ComponentId.ConnectedProgramKit,
                    DisplayName = Properties.Resources.ConnectedProgramKit,
                    InstallRelativeFilename = @"bin\ConnectedProgramKit.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\ConnectedProgramKit_%TIMESTAMP%.log",
                    Is64Bit = false
                },
                new Feature(new victorSDKKitVersionFinder().GetvictorSDKVersion)
                {
                    ComponentID = ComponentId.victorSDK,
                    DisplayName = Properties.Resources.victorSDK,
                    InstallRelativeFilename = @"bin\Victor_SDK.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\Victor_SDK_%TIMESTAMP%.log",
                    Is64Bit = false
                },
                new Feature(new victorClientSDKVersionFinder().GetvictorClientSDKVersion)
                {
                    ComponentID = ComponentId.WebClientSDK,
                    DisplayName = Properties.Resources.victorWebSDK,
                    InstallRelativeFilename = @"bin\WebClientSample.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\WebClientSample_%TIMESTAMP%.log",
                    Is64Bit = false
                },
                new Feature(new FreeSwitchVersionFinder().GetFreeSwitchVersion)
                {
                    ComponentID = ComponentId.Freeswitch,
                    DisplayName = "FreeSWITCH Server (1.10.5)",
                    InstallRelativeFilename = @"Prerequisites\FreeSWITCH\FreeSWITCH-1.10.5-Release-x64.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    UpgradeFileParameters = string.Empty,
                    UpgradeSilentParameters = string.Empty,
                    IsRenvenorProduct = false
                }
            };

            // Copies the list into the dictionary in list order. Dictionary.Add throws
            // ArgumentException on a ComponentID already present, so two entries with the same
            // ComponentID stop the load at that point with the dictionary partly filled.
            foreach (var feature in listOfFeatures)
            {
                _features.Add(feature.ComponentID, feature);
            }

            FeatureCCureClient.MinimumVersionAllowed = GetCCUREClientMinimumAllowedVersion(FeatureCCureClient.VersionOnInstallMedia);

            // AddRange appends to whatever the list already holds. Order inside the array matters
            // for First lookups and also ties some entries together. The SqlExpressDecompress
            // entry extracts the SQL Server 2019 Express package with /x:C:\Sql2019, and the
            // SqlExpress and SqlExpressUpgrade entries after it run C:\Sql2019\setup.exe, so the
            // extraction folder and those two paths must stay the same. Three entries set
            // IsPostrequisite: the branding tool, the service pack and the restricted workstation
            // file.
            _prerequisites.AddRange(new[]
            {
                new Prerequisite
                {
                    // Three x86 packages, Synchronization, Provider Services and Database
                    // Providers, are each listed twice with the same file and test, once for
                    // OsPlatforms.Win32 and once for OsPlatforms.Win64. Each also has an x64 entry
                    // for Win64 only, so a 64-bit machine is given both builds. The two entries
                    // that uninstall the 2010 redistributables run %windir%\system32\MsiExec.exe
                    // with /X and a product code. The same codes appear in the RegistryVacantTest
                    // keys of the CPP_REDIST2010 entries, so a change to one code must be made in
                    // both places.
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.DotNet351,
                    DisplayName = "Microsoft .NET Framework V3.5 SP1",
                    InstallRelativeFilename = @"Prerequisites\Microsoft .NET Framework V3.5 SP1\dotnetfx35.exe",
                    InstallFileParameters = "/q /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.CCureWebClient, ComponentId.VictorWebClient, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new DotNet351Test() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.DotNet48,
                    DisplayName = "Microsoft .NET Framework V4.8",
                    InstallRelativeFilename = @"Prerequisites\Microsoft .NET Framework 4.8 Full\dotNet4.8.exe",
                    InstallFileParameters = "/q /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.AMAGIntegration, ComponentId.ADSDKRedistFull, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64 },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new RegistryBelowVersionTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", 
                            "Version", new Version(4, 8, 0, 0))
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.DotNetCore,
                    DisplayName = "Microsoft .NET Core v3.1",
                    InstallRelativeFilename = @"Prerequisites\Microsoft .NET Core 3.1\windowsdesktop-runtime-3.1.1-win-x64.exe",
                    InstallFileParameters = "/q /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new RegistryBelowVersionTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\dotnet\Setup\InstalledVersions\x64\sharedhost",
                            "Version", new Version(3, 1, 1))
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.DotNet351LanguagePack,
                    DisplayName = Properties.Resources.NETFrameworkLanguagePack,
                    InstallRelativeFilename = DotNetLanguagePack.GetDotNet3511LanguagePackFilename(),
                    InstallFileParameters = "/q /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.Ccure9000EvaluationClient, ComponentId.VictorClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                    new DotNet4LanguagePackTest(),
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Uninstall Microsoft Visual C++ 2010 SP1 Redist (x86)",
                    InstallRelativeFilename = @"%windir%\system32\MsiExec.exe",
                    InstallFileParameters = "/norestart /passive /X{F0C3E5D1-1ADE-321E-8167-68EF0DE699A5}",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull , ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new UninstallCpp2010Test()
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Uninstall Microsoft Visual C++ 2010 SP1 Redist (x64)",
                    InstallRelativeFilename = @"%windir%\system32\MsiExec.exe",
                    InstallFileParameters = "/norestart /passive /X{1D8E6291-B0D5-35EC-8441-6616F567A0F7}",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new UninstallCpp2010Test() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.DirectX,
                    DisplayName = "DirectX June 2010 Redist",
                    InstallRelativeFilename = @"Prerequisites\DirectX_June2010_Redist\DXSETUP.exe",
                    InstallFileParameters = "/silent",
                    InstallToPlatforms = new[] {OsPlatforms.Win32, OsPlatforms.Win64},
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = PrerequisiteTest.GetDirectXTests()
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2010_X86,
                    DisplayName = "Microsoft Visual C++ 2010 SP1 Redist (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2010 SP1 Redist\vcredist_x86.exe",
                    InstallFileParameters = "/q /norestart",
                    InstallToPlatforms = new[] {OsPlatforms.Win32, OsPlatforms.Win64},
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = PrerequisiteTest.GetDirectXTests().Concat(new[] {new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{F0C3E5D1-1ADE-321E-8167-68EF0DE699A5}")}).ToArray()
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2010_X64,
                    DisplayName = "Microsoft Visual C++ 2010 SP1 Redist (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2010 SP1 Redist\vcredist_x64.exe",
                    InstallFileParameters = "/q /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = PrerequisiteTest.GetDirectXTests().Concat( new []{new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{1D8E6291-B0D5-35EC-8441-6616F567A0F7}") }).ToArray()
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2012_X86,
                    DisplayName = "Microsoft Visual C++ 2012 Update 4 Redist (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2012 Redist\vcredist_x86.exe",
                    InstallFileParameters = "/install /quiet /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{33d1fd90-4274-48a1-9bc1-97e33d9c2d6f}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2012_X64,
                    DisplayName = "Microsoft Visual C++ 2012 Update 4 Redist (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2012 Redist\vcredist_x64.exe",
                    InstallFileParameters = "/install /quiet /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorExpress ,ComponentId.VictorWebClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{ca67548a-5ebe-413a-b50c-4b9ceb6d66c6}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2013_X86,
                    DisplayName = "Microsoft Visual C++ 2013 Redist (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2013 Redist\vcredist_x86.exe",
                    InstallFileParameters = "/install /quiet /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{f65db027-aff3-4070-886a-0d87064aabb1}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2013_X64,
                    DisplayName = "Microsoft Visual C++ 2013 Redist (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2013 Redist\vcredist_x64.exe",
                    InstallFileParameters = "/install /quiet /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{050d4fc8-5d48-4b8f-8972-47c82c46020f}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Minimum Update",
                    InstallRelativeFilename = string.Empty,
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] {OsPlatforms.Win32, OsPlatforms.Win64},
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorExpress, ComponentId.VictorAutoUpdateClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new UserTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2019_X86,
                    DisplayName = "Microsoft Visual C++ 2019 Redist (x86)",
                    PrerequisiteType = PrerequisiteTypes.VC2019Redist,
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2019 Redist\vcredist_x86.exe",
                    InstallFileParameters = "/install /quiet /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorAutoUpdateClient, ComponentId.VictorWebClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryBelowVersionTestByUpgradeCode(@"{65E5BD06-6392-3027-8C26-853107D3CF1A}", @"{F899BAD3-98ED-308E-A905-56B5338963FF}", "Version", new Version(14, 25, 28508, 0)) }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CPP_REDIST2019_X64,
                    DisplayName = "Microsoft Visual C++ 2019 Redist (x64)",
                    PrerequisiteType = PrerequisiteTypes.VC2019Redist,
                    InstallRelativeFilename = @"Prerequisites\Microsoft Visual C++ 2019 Redist\vcredist_x64.exe",
                    InstallFileParameters = "/install /quiet /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorAutoUpdateClient, ComponentId.VictorWebClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryBelowVersionTestByUpgradeCode(@"{36F68A90-239C-34DF-B58C-64B30153CE35}", @"{C146EF48-4D31-3C3D-A2C5-1E91AF8A0A9B}", "Version", new Version(14, 25, 28508, 0)) }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.ADSDK,
                    DisplayName = "ADSDK Redistributable v5.3",
                    InstallRelativeFilename = @"Prerequisites\ADSDK Redistributable\ADSDKRedist.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = true,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\ADSDKv5_3_%TIMESTAMP%.log",
                    NeededForFeatures = new[] { ComponentId.AMAGIntegration },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryBelowPrereqInstallFilenameTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORLEVO\ADSDK\SETUP", "Version") },
                    VersionInstalled = new PrereqVersionFinder().GetADSDKVersion()
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.ADSDK,
                    DisplayName = "ADSDK Redistributable",
                    InstallRelativeFilename = @"Prerequisites\ADSDK Redistributable\ADSDKRedist32_64.exe",
                    InstallFileParameters = @"/q -l %ALLUSERSPROFILE%\Renvenor\InstallerTemp\ADSDK_%TIMESTAMP%.log",
                    InstallSilentParameters = @"/q -l %ALLUSERSPROFILE%\Renvenor\InstallerTemp\ADSDK_%TIMESTAMP%.log",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = true,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.ADSDKSetup, ComponentId.ADSDKSetup64, ComponentId.ADSDKSetupFull, ComponentId.ADSDKSetupFull64, ComponentId.ADSDKRedistFull, ComponentId.AMAGIntegration},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryBelowPrereqInstallFilenameTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORLEVO\ADSDK\SETUP", "Version") },
                    VersionInstalled = new PrereqVersionFinder().GetADSDKVersion()
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.IntellexApi,
                    DisplayName = "Intellex API V5.0",
                    InstallRelativeFilename = @"Prerequisites\Intellex API V5.0\IntellexAPIComponents.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = true,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\IntellexAPIComponents_%TIMESTAMP%.log",
                    NeededForFeatures = new[] { ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new AlwaysTest() },
                    VersionInstalled = new PrereqVersionFinder().GetUninstallDisplayVersion("{FDE85CF9-D7AF-4D95-B685-CEB23B31DEA2}")
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft SQL Server Compact 4.0 SP1 (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL Server CE 4.0 SP1\SSCERuntime_x86-ENU.exe",
                    InstallFileParameters = "/i /qn",
                    InstallToPlatforms = new[] { OsPlatforms.Win32 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new RegistryBelowVersionTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0", "Version", new Version(4, 0, 8876, 1))
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft SQL Server Compact 4.0 SP1 (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL Server CE 4.0 SP1\SSCERuntime_x64-ENU.exe",
                    InstallFileParameters = "/i /qn /norestart",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.VictorExpress},
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new RegistryBelowVersionTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server Compact Edition\v4.0", "Version", new Version(4, 0, 8876, 1))
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Synchronization (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Synchronization v2.1\Synchronization-v2.1-x64-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{973B9FF6-B6F0-49CE-A5E8-A13797A86807}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Synchronization (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Synchronization v2.1\Synchronization-v2.1-x86-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{67BAD5BC-0F33-4808-83AA-A317D442ADAA}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Synchronization (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Synchronization v2.1\Synchronization-v2.1-x86-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{67BAD5BC-0F33-4808-83AA-A317D442ADAA}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Provider Services (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft ProviderServices v2.1\ProviderServices-v2.1-x64-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{2FD91588-8637-446B-8C85-5E1822AE7EBB}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Provider Services (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft ProviderServices v2.1\ProviderServices-v2.1-x86-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{5499F6A7-8F4D-4A41-8FDC-F3B2D9786D5F}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Provider Services (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft ProviderServices v2.1\ProviderServices-v2.1-x86-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{5499F6A7-8F4D-4A41-8FDC-F3B2D9786D5F}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Database Providers (x64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft DatabaseProviders v3.1\DatabaseProviders-v3.1-x64-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{8FA72768-1B02-46AF-9DC8-8942EEC5BA10}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Database Providers (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft DatabaseProviders v3.1\DatabaseProviders-v3.1-x86-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{C41C4D09-6C05-42B1-951D-8F0DE6B1553D}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Database Providers (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft DatabaseProviders v3.1\DatabaseProviders-v3.1-x86-ENU.msi",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient, ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{C41C4D09-6C05-42B1-951D-8F0DE6B1553D}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Primary Interoperability Assemblies 2005",
                    InstallRelativeFilename = @"Prerequisites\VS90_PIAREDIST\vs90_piaredist.exe",
                    InstallFileParameters = "/qn",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.Ccure9000Client, ComponentId.VictorClient},
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\VisualStudio\9.0\Setup\Microsoft Primary Interoperability Assemblies 2005")
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.UninstAccessDB,
                    DisplayName = "Uninstall Microsoft Access Database Engine 2007",
                    InstallRelativeFilename = "",
                    InstallSilentParameters = "",
                    InstallFileParameters = "",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorClient},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new UninstallAccessDB2007() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.AccessDB,
                    DisplayName = "Microsoft Access Database Engine 2010",
                    InstallRelativeFilename = @"Prerequisites\AccessDatabaseEngine\AccessDatabaseEngine.exe",
                    InstallFileParameters = "/quiet",
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new MsOfficeTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.SqlExpressDecompress,
                    DisplayName = Properties.Resources.Decompressing + " Microsoft SQL Server 2019 Express",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL 2019 Express\SQLEXPR_x64_ENU.exe",
                    InstallFileParameters = "/u /q /x:C:\\Sql2019",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new SqlServerInstallTest(),
                        new SqlServerUpgradeTest(),
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.SqlExpress,
                    DisplayName =  "Microsoft SQL Server 2019 Express",
                    InstallRelativeFilename = @"C:\Sql2019\setup.exe",
                    InstallFileParameters = @"/IACCEPTSQLSERVERLICENSETERMS /CONFIGURATIONFILE=""%TEMP%\SQLConfig64.ini""",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new SqlServerInstallTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.SqlExpressUpgrade,
                    DisplayName = "Microsoft SQL Server 2019 Express Upgrade",
                    InstallRelativeFilename = @"C:\Sql2019\setup.exe",
                    InstallFileParameters = @"/IACCEPTSQLSERVERLICENSETERMS /QUIETSIMPLE=""True"" /ACTION=""UPGRADE"" /INSTANCENAME=""{0}""",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer},
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new SqlServerUpgradeTest()
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.SqlManagementStudio,
                    DisplayName = Properties.Resources.SSMS + " for Microsoft SQL Server 2019 Express",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL 2019 Management Studio\SSMS-Setup-ENU.exe",
                    InstallFileParameters = "/u /q",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.SqlServer },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new SqlServerInstallTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName =  "Microsoft LocalDB (X64)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL 2014 LocalDB\SQLLocalDBx64.msi",
                    InstallFileParameters = @"IACCEPTSQLLOCALDBLICENSETERMS=YES",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorExpress },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new SqlLocalDBTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName =  "Microsoft LocalDB (x86)",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL 2014 LocalDB\SQLLocalDBx86.msi",
                    InstallFileParameters = @"IACCEPTSQLLOCALDBLICENSETERMS=YES",
                    InstallToPlatforms = new[] { OsPlatforms.Win32 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorExpress },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new SqlLocalDBTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = @"Microsoft SQL Server 2017 Feature Pack",
                    InstallRelativeFilename = @"Prerequisites\Microsoft SQL Server 2017 Feature Pack\x64\SQLSysClrTypes.msi",
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.Ccure9000EvaluationVictorApplicationServer, ComponentId.VictorExpress, ComponentId.Ccure9000Client },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{9D78F5D4-79D2-4FC6-AC56-F364A0ABC54F}") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "7Zip",
                    InstallRelativeFilename = @"Prerequisites\7Zip\7z938.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorWebClient, ComponentId.CcureLegacyWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\7-Zip") }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Wkhtmltopdf",
                    InstallRelativeFilename = @"Prerequisites\WkHtmlToPdf\wkhtmltopdf_x86.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorWebClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\Wkhtmltopdf") }
                },

                 new Prerequisite
                {
                    ComponentID = ComponentId.UninstCouchDB,
                    DisplayName = "Uninstall CouchDB ",
                    InstallRelativeFilename = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.CCureWebClient, ComponentId.VictorWebClient, ComponentId.CCPortal},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new UninstallCouchDBTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.CouchDB,
                    DisplayName = "Apache CouchDB",
                    InstallRelativeFilename = @"Prerequisites\CouchDB\apache-couchdb-3.1.1.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.CCureWebClient, ComponentId.VictorWebClient, ComponentId.CCPortal},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new InstallCouchDBTest() }
                },
                
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Axis IP Camera",
                    InstallRelativeFilename = @"Prerequisites\Axis Media Control Redistributable\AXISMediaControlSDK_redist.exe",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = "/VERYSILENT",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.Ccure9000Client },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\AXIS Media Control SDK_is1") }
                },
                
                new Prerequisite
                {
                    ComponentID = ComponentId.UninstNodeJS_127,
                    DisplayName = "Uninstall Node.js ",
                    InstallRelativeFilename = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.CCureWebClient, ComponentId.VictorWebClient, ComponentId.CCPortal},
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new UninstallNodeJSTest() }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.NodeJS,
                    PrerequisiteType = PrerequisiteTypes.NodeJS,
                    DisplayName = "Node JS (ver 14.18.2)",
                    InstallRelativeFilename = @"Prerequisites\NodeJS\node-v14.18.2-x64.msi",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.CCureWebClient, ComponentId.VictorWebClient, ComponentId.IncUpdateRepository, ComponentId.CamFirmRepository, ComponentId.CCPortal},
                     
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                     {
                        new RegistryBelowVersionTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\Node.js", "Version", new Version("14.18.2"))
                     }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.BrandingTool,
                    DisplayName = Properties.Resources.ResourceUpdater,
                    InstallRelativeFilename = "bin\\Branding\\ResourceUpdater.exe",
                    InstallFileParameters = string.Empty,
                    IsRenvenorProduct = true,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    NeededForFeatures = new[] { ComponentId.VictorClient },
                    IsPostrequisite = true,
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                     {
                        new PrereqInstallFileExists()
                     }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = " KB2533623 Update required",
                    PrerequisiteType = PrerequisiteTypes.VC2019Redist,
                    InstallRelativeFilename = @"Prerequisites\KB2533623\KB2533623.exe",
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer, ComponentId.VictorClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new KB2533623InstallerTest("KB2533623"),
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.SqlExpressMigrate,
                    DisplayName = "Microsoft SQL Server 2014 Migration",
                    InstallRelativeFilename = string.Empty,
                    InstallFileParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new SqlServerUpgradeTest(),
                    }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.vASServicePack,
                    PrerequisiteType = PrerequisiteTypes.ServicePack,
                    DisplayName = Properties.Resources.ServicePack,
                    InstallRelativeFilename = @"bin\UnifiedServer.msp",
                    InstallFileParameters = "/qn /norestart REINSTALL=ALL REINSTALLMODE=e WIX_DEMO_MODE=1 CONFIG_IIS=0 /l*v " + "\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\UnifiedServerPatchInstall_%TIMESTAMP%.log\"",
                    IsRenvenorProduct = true,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    NeededForFeatures = new[] { ComponentId.VictorApplicationServer },
                    IsPostrequisite = true,
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                     {
                        new InstallVASServicePackTest()
                     }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.RestrictedWorkstation,
                    DisplayName = "Restricted Workstation",
                    InstallRelativeFilename = "bin\\BasicAuthenticationUsers.dll",
                    InstallFileParameters = string.Empty,
                    IsRenvenorProduct = true,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    NeededForFeatures = new[] { ComponentId.VictorClient },
                    IsPostrequisite = true,
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                     {
                        new PrereqInstallFileExists()
                     }
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    PrerequisiteType = PrerequisiteTypes.UpdateFileServer,
                    DisplayName = "Renvenor Update File Server",
                    InstallRelativeFilename = @"Prerequisites\UpdateFileServer\RenvenorUpdateFileServer.msi",
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\RenvenorUpdateFileServer_%TIMESTAMP%.log",
                    InstallFileParameters = string.Empty,
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.IncUpdateRepository, ComponentId.CamFirmRepository },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                     {
                        new UpdateFileServerBelowVersion()
                     },
                    VersionInstalled = new PrereqVersionFinder().GetUpdateFileServerVersion()
                },
                new Prerequisite
                {
                    ComponentID = ComponentId.PREREQ,
                    DisplayName = "Microsoft Edge WebView 2",
                    InstallRelativeFilename = @"Prerequisites\Microsoft Edge WebView 2\MicrosoftEdgeWebView2RuntimeInstallerX64.exe",
                    InstallFileParameters = "/silent /install",
                    InstallToPlatforms = new[] { OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.VictorClient },
                    PrerequisiteNeededTests = new PrerequisiteTest[]
                    {
                        new RegistryVacantTest(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}")
                    }
                },
                new Prerequisite
                {
                    ComponentID =  ComponentId.ARR,
                    DisplayName = "ARRv3 setup ",
                    InstallRelativeFilename = @"Prerequisites\ARRv3\ARRv3_setup_amd64_en-us.EXE",
                    InstallFileParameters =  " /q ",
                    InstallSilentParameters = string.Empty,
                    InstallToPlatforms = new[] { OsPlatforms.Win32, OsPlatforms.Win64 },
                    IsRenvenorProduct = false,
                    NeededForFeatures = new[] { ComponentId.CCureWebClient, ComponentId.VictorWebClient, ComponentId.CCPortal },
                    PrerequisiteNeededTests = new PrerequisiteTest[] { new InstallARRTest() }
                }
            });

            // Replaces the list instead of adding to it, and runs last. The entry uses the same
            // connection text in InstallSilentParameters, InstallFileParameters and
            // UpgradeFileParameters, and sets no UpgradeSilentParameters, so those three strings
            // must change together.
            _integrations = new List<Integration>
            {
                new Integration(new DSCPowerSeriesVersionFinder().GetDSCPowerSeriesVersion)
                {
                    // The verbatim string turns each doubled quote into one quote character,
                    // giving SQLConnect="…" with semicolon-separated parts inside; the last quote
                    // closes the value, so the trailing password part is empty. In .\SQLEXPRESS
                    // the dot names the local machine and SQLEXPRESS the instance.
                    ComponentID = ComponentId.DSCPowerSeries,
                    DisplayName = "DSC",
                    InstallRelativeFilename = @"Integrations\Intrusion\DSC\DSCPowerSeries.msi",
                    InstallSilentParameters = @"SQLConnect=""svDBSERVER=.\SQLEXPRESS; svDB_AUTHENTICATON = WIN; svSQLACCOUNT_NAME =; svSQLACCOUNT_PASSWORD = """,
                    InstallFileParameters = @"SQLConnect=""svDBSERVER=.\SQLEXPRESS; svDB_AUTHENTICATON = WIN; svSQLACCOUNT_NAME =; svSQLACCOUNT_PASSWORD = """,
                    UpgradeFileParameters = @"SQLConnect=""svDBSERVER=.\SQLEXPRESS; svDB_AUTHENTICATON = WIN; svSQLACCOUNT_NAME =; svSQLACCOUNT_PASSWORD = """,
                    IsRenvenorProduct = true,
                    LogFileLocation = "%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\DSCPowerSeries_%TIMESTAMP%.log"
                }
            };
        }

        internal class CCURERelease
        {
            /// <summary>
            /// Holds a full four-part Version with the band's major, its first minor and zero build
            /// and revision; this is the value GetCCureClientTwoVersionsBack returns.
            /// </summary>
            internal Version MajorVersion;
            /// <summary>
            /// Ten consecutive minor numbers starting at MajorVersion.Minor; only the membership
            /// test in GetCCureClientTwoVersionsBack reads it.
            /// </summary>
            internal int[] MinorVersions;
        }

        /// <summary>
        /// null until CCUREVersions is first read; after that it holds the built table for the life
        /// of the process.
        /// </summary>
        private static List<CCURERelease> _CCUREVersions;

        /// <summary>
        /// Builds a fixed band table: majors 2 to 4, bands starting at minor 0, 10, … 90, with 2.90
        /// left out, giving 9 + 10 + 10 = 29 rows in ascending order. Position in this list is what
        /// "two back" counts, so the order produced here is the release order the lookup relies on.
        /// </summary>
        private static List<CCURERelease> CCUREVersions
        {
            get
            {
                // No lock is taken here. Its only caller path in this class starts at
                // LoadDashboardProducts, whose callers already hold _locker.
                if (_CCUREVersions == null)
                {
                    // Filled completely before it is stored in _CCUREVersions, so the field never
                    // holds a half-built table.
                    List<CCURERelease> theList = new List<CCURERelease>();
                    // One scratch list reused for every band and cleared at the top of each pass.
                    List<Version> PossibleVersions = new List<Version>();
                    // minorV moves in steps of 10 and stops at 90, because 100 fails the <= 99
                    // test, so each major gets bands 0 through 90.
                    for (int majorV = 2; majorV <= 4; majorV++)
                        for (int minorV = 0; minorV <= 99; minorV += 10)
                        {
                            // Leaves out the 2.90 band; with steps of 10, the 90 to 99 range
                            // matches only 90. Without this skip the table would have 30 rows, and
                            // 3.0 would step back to 2.80 instead of 2.70. Any 2.9x version now
                            // matches no band at all.
                            if (majorV == 2 && minorV >= 90 && minorV <= 99)
                                continue;
                            // The band's base version, with build and revision set to 0.
                            Version major = new Version(majorV, minorV, 0, 0);
                            PossibleVersions.Clear();
                            // Adds minorV through minorV + 9, ten values; for the 4.90 band that
                            // is 90 through 99.
                            for (int i = minorV; i < (minorV + 10); i++)
                            {
                                PossibleVersions.Add(new Version(majorV, i));
                            }
                            // ToArray copies the minors into a new array here, before the next
                            // pass clears PossibleVersions, so each release keeps its own ten
                            // values.
                            CCURERelease cr = new CCURERelease()
                            {
                                MajorVersion = major,
                                MinorVersions = (from c in PossibleVersions select c.Minor).ToArray()
                            };
                            theList.Add(cr);
                        }
                    _CCUREVersions = theList;
                }
                return _CCUREVersions;
            }
        }

        private static Version GetCCureClientTwoVersionsBack(Version version)
        {
            // Finds the band whose major equals version.Major and whose minor list holds
            // version.Minor. Build and Revision are ignored, so 3.25.1 and 3.25.9 land in the same
            // band. FirstOrDefault yields null when nothing matches, and a null argument throws
            // here when the lambda reads version.Major.
            CCURERelease r = CCUREVersions.FirstOrDefault(
                    c => c.MajorVersion.Major == version.Major
                    &&
                    ((from minorV in c.MinorVersions where minorV == version.Minor select 1).Any()
                    ));
            if (CCUREVersions == null)
            {
                LogHelper.log("GetCCureClientTwoVersionsBack", string.Format("Unable to determine ccure ccure version {0} in Two Back List.", version));
            }
            else
            {
                // CCURERelease does not override Equals, so IndexOf finds r by reference. When r
                // is null the result is -1, which fails this test just as rows 0 and 1 do, so
                // unknown versions fall through to row 0 instead of throwing.
                if (CCUREVersions.IndexOf(r) > 1)
                {
                    // The > 1 test above keeps this index at 0 or more. Counting is by list
                    // position across majors, so from row 9 (3.0) it reaches row 7 (2.70).
                    int index = CCUREVersions.IndexOf(r, 0) - 2;
                    return CCUREVersions[index].MajorVersion;
                }
                // Row 0 is the 2.0 band, the floor for versions too early to step back from or not
                // found in the table.
                return CCUREVersions[0].MajorVersion;
            }
            return version;
        }
        /// <summary>
        /// Returns the lowest of two values: two bands back from the media version, and two bands
        /// back from each jumper server package whose file exists. A present jumper package can
        /// only lower the result, never raise it.
        /// </summary>
        private static Version GetCCUREClientMinimumAllowedVersion(Version currentVersion)
        {
            // Starting value from the media version alone; for example, 4.10 sits in row 20 and
            // gives row 18, 3.90.0.0.
            Version MinVersion = GetCCureClientTwoVersionsBack(currentVersion);
            //compare with CCure AC's
            foreach (Feature cFeature in (from c in DashboardComponents.Features where c.Key.ToString().StartsWith("VictorApplicationServerJumperVersion") select c.Value))
            {
                // Only jumper packages whose file exists count, so media without
                // UnifiedServer_2.30.msi or UnifiedServer_2.50.msi keep the media-based value.
                // Jumpers are picked by enum name prefix, so a new jumper entry takes part only if
                // its ComponentId member name starts with VictorApplicationServerJumperVersion.
                if (cFeature.InstallFileExists)
                {
                    Version acVersion = GetCCureClientTwoVersionsBack(new Version((cFeature.InstallRelativeFilename.ToLower().Replace(".msi", string.Empty)).Split('_')[1].Trim()));
                    if (acVersion < MinVersion)
                    {
                        MinVersion = acVersion;
                    }
                }
            }
            return MinVersion;
        }
    }
}
