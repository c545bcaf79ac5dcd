/*
 * Shared enumerations of the dashboard's model: the component and parameter identifiers whose
 * member names carry command-line meaning; the install, navigation and progress states; the
 * server, prerequisite, quick-selection and platform choices; and two delegates through which
 * installation steps report progress and ask whether to go on.
 */
namespace Dashboard.Models
{
    /// <summary>
    /// The components the dashboard knows; a name here is also the value of a /F: switch on the
    /// command line. Upgrades run in this order, the order in which DashboardComponents lists the
    /// components.
    /// </summary>
    public enum ComponentId
    {
        /// <summary>
        /// Value 0, so any ComponentId that is never set reads as Unkown. The spelling is part of
        /// the name text, so changing it changes what a /F: switch must carry.
        /// </summary>
        Unkown,
        VictorAutoUpdateServer,
        VictorApplicationServer,
        Ccure9000EvaluationVictorApplicationServer,
        Ccure9000Client,
        Ccure9000EvaluationClient,
        VictorExpress,
        VictorClient,
        VussDashboard,
        SS2Dashboard,
        SqlServer,
        CcureLegacyWebClient,
        CcureGoWebService,
        VictorWebService,
        CCUREAutoUpdateServer,
        victorClientAutoUpdatePackage,
        CCUREAutoUpdateClient,
        OldCCURELanguagePack,
        UnifiedLanguagePack,
        CcurePortalWeb,
        CCPortal,
        VictorAutoUpdateClient,
        VictorWebClient,
        CCureWebClient,
        FireFramework,
        MZXIntegration,
        ADSDKSetup,
        ADSDKSetup64,
        ADSDKSetupFull,
        ADSDKSetupFull64,
        ADSDKRedistFull,
        IncUpdateRepository,
        CamFirmRepository,
        ElectronClient,
        BodyWornCamera,
        OffloadServer,
        VictorApplicationServerJumperVersion230,
        VictorApplicationServerJumperVersion250,
        AMAGIntegration,
        ConnectedProgramKit,
        victorSDK,
        WebClientSDK,
        Freeswitch,
        PREREQ,
        DirectX,
        /// <summary>
        /// Each redistributable has separate X86 and X64 members, one per platform.
        /// </summary>
        CPP_REDIST2010_X86,
        CPP_REDIST2010_X64,
        CPP_REDIST2012_X86,
        CPP_REDIST2012_X64,
        CPP_REDIST2013_X86,
        CPP_REDIST2013_X64,
        CPP_REDIST2019_X86,
        CPP_REDIST2019_X64,
        /// <summary>
        /// Each Uninst member sits directly before the member that installs the same thing, so in
        /// the listed order the removal comes first.
        /// </summary>
        UninstAccessDB,
        AccessDB,
        UninstCouchDB,
        CouchDB,
        UninstNodeJS_127,
        NodeJS,
        vASServicePack,
        ARR,
        DSCPowerSeries,
    }

    /// <summary>
    /// The parameter names; a name here is also the name of a -Param: switch after a /F: switch.
    /// </summary>
    public enum ParameterNames
    {
        /// <summary>
        /// Because member names are the -Param: switch text, renaming or removing a member changes
        /// the command-line syntax that scripts rely on.
        /// </summary>
        WebSiteName,
        WanAddress,
        VictorExpressFound,
        /// <summary>
        /// Shares its name with ComponentId.SqlServer, but the two are different types with
        /// different values.
        /// </summary>
        SqlServer,
        BrandedInstall,
        RootFolder,
        RenvenorInstallDirectory,
        ULPAddLocal,
        SS2RootFolder,
        VasServicePassword,
        SQLServerPassword,
        EncryptionPassPhrase,
        WebServiceDomainName,
        InstallerType,
        AddLocal,
        VictorWebPort,
        CCureWebPort,
        CCurePortalPort,
        UseHTTPS,
        UseHTTPSPortal,
        ServerMode,
        IpType,
        SeedDatabase,
        AllowRemoteConnections,
        VictorWebPortNumber,
        CCureWebPortNumber,
        CCurePortalPortNumber,
        VasServiceDomainName,
        VasServiceUsername,
        SQLServerUsername,
        WebServiceUsername,
        WebServicePassword,
        VictorWebClientAdminUsername,
        VictorWebClientAdminPassword,
        VictorWebClientAdminPasswordReenter,
        LocalServiceAccount,
        VasServer,
        vWCServer,
        PortalServer,
        VasServiceAccountType,
        BwcServiceAccountType,
        IntegratedSecurity,
        VasLocalServiceAccount,
        VictorWebClientInstallType,
        CCureWebClientInstallType,
        WebserviceDevice,
        VictorIntegrationOption,
        VasForWebServiceLocalOrRemote,
        IsSqlServerLocal,
        IsSqlServerRemote,
        VasServerMode,
        AppServerType,
        DBManagerExePath,
        VasIsEval,
        MasName,
        ServerType,
        DBBuildConfiguration,
        DBBuildInstallConfig,
        DBInstallDeployOptionName,
        VictorOnlyIsInstalled,
        CCureClientIsInstalled,
        VictorClientIsInstalled,
        CcureAutoUpdateInstallDate,
        VasRedundantServerName,
        SqlConnectionString,
        VictorWebClientLicenseMgr,
        CCureWebClientLicenseMgr,
        EnhancedSecurity,
        EncryptionSecurity,
        RepoDir,
        BodyCameraApplicationURL,
        BodyCameraApplicationUsername,
        BodyCameraApplicationPassword,
        BodyCameraKioskPassword,
        OffloadServerSerial,
        OffloadServerPassword,
    }

    public enum InstallTypes
    {
        /// <summary>
        /// None is value 0, the default before an install type is chosen;
        /// ContinueInstallationDelegate receives the current one of these values.
        /// </summary>
        None,
        New,
        Upgrade,
        Repair,
        Remove,
        Block,
        NotAllowed
    }

    public enum NavigationPages
    {
        /// <summary>
        /// Main is value 0, the page any unset NavigationPages value points to.
        /// </summary>
        Main,
        QuickSelect,
        AdvancedSelection,
        Configuration,
        Review,
        Eula,
        Installation,
        Uninstall,
        BlockedUpgrade,
        OsNotSupported,
        CommandLineHelp
    }

    /// <summary>
    /// Standalone server, master (MAS) or satellite (SAS) application server.
    /// </summary>
    public enum ServerTypes
    {
        /// <summary>
        /// Unknown is value 0, the value of any ServerTypes field that has not been set.
        /// </summary>
        Unknown,
        Standalone,
        MAS,
        SAS
    }

    public enum PrerequisiteTypes
    {
        SqlExpressUpgrade,
        ADSDK,
        DotNet351,
        DotNet48,
        DotNetCore,
        DotNet351LanguagePack,
        VC2019Redist,
        IntellexApi,
        SqlExpressDecompress,
        SqlExpress,
        SqlManagementStudio,
        NodeJS,
        BrandingTool,
        SqlExpressMigrate,
        ServicePack,
        RestrictedWorkstation,
        UpdateFileServer,
    }

    /// <summary>
    /// Several names also appear in ComponentId with different numbers: VictorExpress is 8 here but
    /// 6 there, and ADSDKSetup64 is 9 here but 27 there. Converting between the two must therefore
    /// go by name, not by a numeric cast.
    /// </summary>
    public enum QuickLinkSelections
    {
        VictorClientServer,
        VictorClientOnly,
        CcureClientServer,
        CcureClientOnly,
        Eval,
        Advanced,
        Enterprise,
        VictorWeb,
        VictorExpress,
        ADSDKSetup64,
        ADSDKSetup,
        ADSDKSetupFull64,
        ADSDKSetupFull,
        ADSDKRedistFull,
        AMAG,
        UpdateRepository,
        CamFirmRepository,
        UnifiedLanguagePack,
        CCureWeb,
        ElectronClient,
        BodyWornCamera,
    }

    public enum OsPlatforms
    {
        Win32,
        Win64
    }

    public enum InstallOperationId
    {
        /// <summary>
        /// CollationFix is the only operation defined.
        /// </summary>
        CollationFix
    }

    public enum InstallOperationTypes
    {
        /// <summary>
        /// PreInstall is the only operation type defined.
        /// </summary>
        PreInstall
    }

    public enum ProgressType
    {
        /// <summary>
        /// Passed to NewProgressEventHandler to say which kind of progress bar a step updates.
        /// </summary>
        Prereq,
        Feature,
        Integration
    }

    public enum ProgressCompletionType
    {
        /// <summary>
        /// InProgress is value 0, so a ProgressCompletionType that is never set reads as still
        /// running.
        /// </summary>
        InProgress,
        Incomplete,
        Continue,
        Complete
    }

    /// <summary>
    /// Raised for each step of an installation: the progress bar's name, its kind, how far it is
    /// and an optional message.
    /// </summary>
    internal delegate void NewProgressEventHandler(string name, ProgressType progressType, ProgressCompletionType progressCompletion, string progressMessage = null);

    /// <summary>
    /// Asked before an install of the given type goes on; false stops the installation.
    /// </summary>
    internal delegate bool ContinueInstallationDelegate(InstallTypes currentInstallType);
}
