/*
 * Builds, caches and updates the shared list of Parameter entries that pair a value with
 * per-component format strings such as INSTALLDIR="{0}", giving the properties each installer
 * component receives. The first read of Parameters runs LoadParameters. It seeds most values
 * through the Get...UpgradeValues and Get...InstallParam readers from the registry, configuration
 * files, the IIS metabase, WMI, Windows Installer feature states or machine defaults, so settings
 * recorded by an existing installation replace fresh defaults. After the list is filled,
 * LoadParameters gives the x86 install-directory entries one shared folder and may rewrite the
 * server-type entries through the ServerType property. Most readers return the caller's default on
 * a missing key, a blank value or an exception.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Management;
using System.Windows.Forms;
using Dashboard.Helpers;
using System.Resources;
using System.Diagnostics.Eventing.Reader;
using System.Reflection.Emit;
using Dashboard.Properties;
using System.ServiceProcess;
using System.Text;
using System.IO;
using System.DirectoryServices;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;
using System.Configuration;

namespace Dashboard.Models
{
    public class ParamComponents : Parameter
    {
        /// <summary>
        /// Guards only the assignment of a fresh empty list to _parameters inside LoadParameters.
        /// The AddRange that fills the list afterwards runs outside this lock.
        /// </summary>
        private static object _locker = new object();
        /// <summary>
        /// Serializes the first-time load in the Parameters getter. When the load comes from the
        /// getter, LoadParameters takes _locker while this lock is still held, so the two are
        /// always acquired in that order.
        /// </summary>
        private static object _locker2 = new object();
        /// <summary>
        /// Feature list for the client installer when none of its optional features is found.
        /// GetVictorAddLocalValue returns it in its final case, and each of its longer lists begins
        /// with the same text.
        /// </summary>
        internal const string VictorBaseOptions = "VICTORBASEFEATURE";
        /// <summary>
        /// Server name used by the web, client and go-service entries when no earlier installation
        /// records one, and as the default handed to their readers.
        /// </summary>
        internal const string LOCALHOST_SERVER = "localhost";

        /// <summary>
        /// Backing list for Parameters. It is null until the first read, and each run of
        /// LoadParameters replaces it with a new list, dropping any values edited in the old one.
        /// </summary>
        private static List<Parameter> _parameters;
       /// <summary>
       /// Expression-bodied, so it is recomputed on every read from the machine's common
       /// application data folder.
       /// </summary>
       internal static string DefaultRenvenorInstallPathElectron => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor");
        /// <summary>
        /// Default for the 64-bit entries. The install-location reconciliation in LoadParameters
        /// treats a value equal to it, ignoring case, as not customized.
        /// </summary>
        internal static string DefaultRenvenorInstallPathx64 => @"C:\Program Files\Renvenor";
        /// <summary>
        /// Default for most x86 install-directory entries. LoadParameters compares against it,
        /// ignoring case, to tell customized folders from untouched ones, and it is the fallback
        /// when no customized folder is found.
        /// </summary>
        internal static string DefaultRenvenorInstallPath => @"C:\Program Files (x86)\Renvenor";
        /// <summary>
        /// Each read returns a new ReadOnlyCollection wrapper over the same list. Callers cannot
        /// add or remove entries through it, but they can still set Value on the Parameter objects
        /// it exposes, which is how ServerType and LoadParameters change values. The wrapper is a
        /// view, not a copy, so later changes to the list show through wrappers handed out earlier.
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyCollection<Parameter> Parameters
        {
            get
            {
                // Double-checked lazy load. The unlocked null test keeps later reads free of
                // locking, and the repeated test inside the lock stops a thread that waited for
                // the lock from loading a second time.
                if (_parameters == null)
                    lock (_locker2)
                    {
                        if (_parameters == null)
                            LoadParameters();
                    }
                // While LoadParameters runs, _parameters already holds a list, so reads of
                // Parameters from inside it or from helpers it calls come straight here without
                // recursing. During the build of the entry array, those reads see an empty list.
                return new System.Collections.ObjectModel.ReadOnlyCollection<Parameter>(_parameters);
            }
        }

        /// <summary>
        /// Getter and setter for the ServerType parameter. Reads the AppServerType parameter to find the type and returns
        /// the type.
        /// If the set type is Standalone, the AppServerType will be set to 0, the ServerType to 1 and the evaluation AppServerType also to 0
        /// If the set type is MAS, the AppServerType will be set to 1, the ServerType to 2 and the evaluation AppServerType also to 1
        /// If the set type is SAS, the AppServerType will be set to 2, the ServerType to 2 and the evaluation AppServerType also to 2
        /// </summary>
        public static ServerTypes ServerType
        {
            // The entry is found by name and by the application-server key in its format map,
            // because several entries share names across components. If no such entry exists,
            // First throws InvalidOperationException.
            get
            {
                switch (Parameters.First(c =>
                    c.Name == ParameterNames.AppServerType &&
                    c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value)
                {
                    case "0":
                        return ServerTypes.Standalone;
                    case "1":
                        return ServerTypes.MAS;
                    case "2":
                        return ServerTypes.SAS;
                    // Any stored text other than "0", "1" or "2", including a value read from an
                    // older registry entry, reads as Standalone.
                    default:
                        return ServerTypes.Standalone;
                }
            }
            set
            {
                // Each case rewrites three entries so the AppServerType and ServerType values sent
                // to the installer agree. An enum value without a case reaches default and leaves
                // every entry unchanged.
                switch (value)
                {
                    case ServerTypes.Standalone:
                        Parameters.First(c =>
                            c.Name == ParameterNames.AppServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = "0"; 
                        
                        Parameters.First(c =>
                            c.Name == ParameterNames.ServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = "1";

                        // In the list LoadParameters builds, a single AppServerType entry carries
                        // both the application-server key and the evaluation-server key. So this
                        // lookup returns the same object as the first lookup in this case and
                        // stores the same value again. The same holds for the third lookup in the
                        // other two cases.
                        Parameters.First(c =>
                            c.Name == ParameterNames.AppServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.Ccure9000EvaluationVictorApplicationServer)).Value = "0";
                        break;

                    case ServerTypes.MAS:
                        Parameters.First(c =>
                            c.Name == ParameterNames.AppServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = "1";

                        Parameters.First(c =>
                            c.Name == ParameterNames.ServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = "2";

                        Parameters.First(c =>
                            c.Name == ParameterNames.AppServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.Ccure9000EvaluationVictorApplicationServer)).Value = "1";
                        break;

                    case ServerTypes.SAS:
                        Parameters.First(c =>
                            c.Name == ParameterNames.AppServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = "2";

                        Parameters.First(c =>
                            c.Name == ParameterNames.ServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = "2";

                        Parameters.First(c =>
                            c.Name == ParameterNames.AppServerType &&
                            c.ComponentFormat.ContainsKey(ComponentId.Ccure9000EvaluationVictorApplicationServer)).Value = "2";
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds _parameters from scratch in five steps. It refreshes the client option flags,
        /// picks the web-client mode text, builds the full entry array, aligns the install
        /// directories, and checks the server type against the database. Every Value expression is
        /// evaluated while the array is constructed, so all registry, IIS, WMI, file and Windows
        /// Installer reads happen during this call. It is normally reached through the Parameters
        /// getter under _locker2; a direct call replaces the list outright.
        /// </summary>
        internal static void LoadParameters()
        {
            //Additional Parameters
            if (DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
            {
                // Runs only when the client component is installed. Each option's installed state
                // comes from OptionIsInstalled, and its selection for install is set to the same
                // value, so the three options start ticked exactly as they were found. These flags
                // live in VictorClientOptionsSelected, not in the parameter list.
                VictorClientOptionsSelected[VictorClientOptions.Pos].IsInstalled = OptionIsInstalled("victorPOS");
                VictorClientOptionsSelected[VictorClientOptions.Pos].IsSelectedForInstall = VictorClientOptionsSelected[VictorClientOptions.Pos].IsInstalled;
                VictorClientOptionsSelected[VictorClientOptions.CcureIntegration].IsInstalled = OptionIsInstalled("CCureIntegrationInstalled"); ;
                VictorClientOptionsSelected[VictorClientOptions.CcureIntegration].IsSelectedForInstall = VictorClientOptionsSelected[VictorClientOptions.CcureIntegration].IsInstalled;
                VictorClientOptionsSelected[VictorClientOptions.RemoteAccess].IsInstalled = OptionIsInstalled("RemoteAccess");
                VictorClientOptionsSelected[VictorClientOptions.RemoteAccess].IsSelectedForInstall = VictorClientOptionsSelected[VictorClientOptions.RemoteAccess].IsInstalled;
            }
            // Mode text for the web-client install-type entries. It changes below in one repair
            // case only.
            String clientmode = "CLIENTMODE=AD";

            // MODIFYCLIENT=AD is chosen only when all four conditions hold: the VictorWebClient
            // component is not installed, the CCureWebClient component is installed, that
            // component's install type is Repair, and the victorWeb registry key still exists. Any
            // other combination keeps CLIENTMODE=AD.
            if (!DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled 
                && DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled 
                && DashboardComponents.Features[ComponentId.CCureWebClient].InstallType == InstallTypes.Repair
                && Helpers.RegistryHelper.KeyExist("HKEY_LOCAL_MACHINE\\SOFTWARE\\Ralsavio Electronics Corporation\\victorWeb"))
            {
                clientmode = "MODIFYCLIENT=AD";
            }

            // The empty list is published before the argument array below is built, because the
            // receiver of AddRange is evaluated first. Helpers called while the array is built
            // that read Parameters therefore see an empty list instead of starting another load.
            lock (_locker)
                _parameters = new List<Parameter>();

            // Each entry pairs a Name from ParameterNames with a Value and a ComponentFormat map
            // from component to format string, where {0} takes the value. One entry can serve
            // several components, and several entries share a Name with different component keys
            // or Platform values. For that reason, lookups here and elsewhere match on both Name
            // and component key. Order matters, because the First-based lookups in ServerType and
            // in the reconciliation below return the earliest match. IsPassword marks values
            // holding secrets.
            _parameters.AddRange(new Parameter[]{
                new Parameter(){
                    // Most values follow one pattern: if the owning component is already
                    // installed, an upgrade reader supplies the setting recorded by that
                    // installation; otherwise a fixed default, the current Windows user or the
                    // user's domain is used. Readers run even when their result is later
                    // overwritten, as with the x86 install-directory entries the reconciliation
                    // below rewrites. This entry and the WAN address entry set no Value or
                    // ComponentFormat here.
                    Name = ParameterNames.WebSiteName,
                    CommandLineDescription = "Available Web Sites for CCure 9000"

                },
                new Parameter(){
                    Name = ParameterNames.WanAddress,
                    CommandLineDescription = "WAN IP Adddress for Incremental Updates"
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorExpressFound,
                    Value = DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled? RegistryHelper.GetProductCode("{1011e07c-a2a0-450d-9e62-29e592b3901a}"):string.Empty,
                    IgnoreForCommandLine = true,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "VICTOR_EXPRESS_FOUND={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.SqlServer,
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("Database Name",string.Empty): string.Empty,
                    CommandLineDescription = "Sql Server Instance to install to",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WIX_DATABASE_INSTANCE={0}"}}
                },
                new Parameter()
                {
                    Name = ParameterNames.BrandedInstall,
                    Value = Dashboard.Helpers.IsoHelper.GetIsoType()== IsoHelper.IsoTypes.AllBrandedOnly? "True":"False",
                    IgnoreForCommandLine = true,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "BRANDED_INSTALL={0}"}
                    }
                },
               new Parameter()
                {
                    Name = ParameterNames.RootFolder,
                    CommandLineDescription = "Base Folder to install all products into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = Dashboard.Helpers.Global.RootFolder,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.UnifiedLanguagePack, "ROOTFOLDER=\"{0}\""}
                    }
                },
               new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Base Folder to install all products into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath): DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.UnifiedLanguagePack, "INSTALLDIR=\"{0}\""}
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Base Folder to install all products into. Example C:\\Program Files\\Renvenor",
                    Value =DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetVictorClientUpgradeValues("InstallPath", DefaultRenvenorInstallPathx64): DefaultRenvenorInstallPathx64,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.UnifiedLanguagePack, "INSTALLDIR64=\"{0}\""}
                    },
                    Platform = Build_Platform.x64
                },
                new Parameter(){
                    Name = ParameterNames.ULPAddLocal,
                    CommandLineDescription = "AddLocal for optional installation of server and clients",
                    Value = GetULPAddLocalValue(),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.UnifiedLanguagePack, "ADDLOCAL=\"{0}\""}
                    },
                },

                new Parameter()
                {
                    Name = ParameterNames.SS2RootFolder,
                    CommandLineDescription = "Base Folder to install all products into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = Dashboard.Helpers.Global.RootFolder,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.SS2Dashboard, "ROOTFOLDER=\"{0}\""}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.VasServicePassword,
                    CommandLineDescription = "Password for the service when using a Windows Authorization installation",
                    IsPassword = true,
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.VictorApplicationServer, "WIX_SVC_ACCOUNT_PASSWORD=\"{0}\""}
                    }
                },

                new Parameter()
                {
                    Name = ParameterNames.SQLServerPassword,
                    CommandLineDescription = "Password for the server when using a SQL Server Authentication installation",
                    IsPassword = true,
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.VictorApplicationServer, "WIX_SVR_ACCOUNT_PASSWORD=\"{0}\"" }
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.EncryptionPassPhrase,
                    CommandLineDescription = "PassPhrase for encryption Key Manager",
                    IsPassword = true,
                    Value = Global.EncryptionPassPhrase,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.VictorApplicationServer, "" }
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServiceDomainName,
                    CommandLineDescription = "Domain Name used for a Windows Auth Connection Pool",
                    Value = DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled?
                    GetVwsUpgradeValues("Domain Name", Environment.UserDomainName): Environment.UserDomainName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "WIN_DOMAIN={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.InstallerType,
                    CommandLineDescription = "Installer Type for victor web service",
                    Value = DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("InstallerType", string.Empty): string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "INSTALLER_TYPE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.AddLocal,
                    CommandLineDescription = "Added Local Feature for victor web service",
                    Value = DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("AddLocal", string.Empty): string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "ADDLOCAL=\"{0}\""}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.VictorWebPort,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetVictorWebClientUpgradeValues("Protocol", "HTTPS"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "VASPORT={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.CCureWebPort,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetCCureWebClientUpgradeValues("Protocol", "HTTPS"),
                    ComponentFormat = new Dictionary<ComponentId, string>
                    {
                        { ComponentId.CCureWebClient, "VASPORT={0}"}

                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.CCurePortalPort,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetCCurePortalClientUpgradeValues("Protocol", "HTTPS"),
                    ComponentFormat = new Dictionary<ComponentId, string>
                    {
                        { ComponentId.CCPortal, "VASPORT={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.UseHTTPS,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetCCureWebClientUpgradeValues("USEHTTPS", "0"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "USEHTTPS=\"{0}\""}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.UseHTTPSPortal,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetCCurePortalClientUpgradeValues("USEHTTPS", "0"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCPortal, "USEHTTPS=\"{0}\""}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.ServerMode,
                    CommandLineDescription = "Web client using IIS or Node.js",
                    Value = !IISHelper.IsIISInstalled()? "node" : "IIS",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "SERVERMODE=\"{0}\""},
                        { ComponentId.CCPortal, "SERVERMODE=\"{0}\""}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.IpType,
                    CommandLineDescription = "Uses IPV6 address",
                    Value = "true",
                    ComponentFormat = new Dictionary<ComponentId, string>
                    {
                        { ComponentId.CCureWebClient, "IPV6={0}"},
                        { ComponentId.CCPortal, "IPV6={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.SeedDatabase,
                    CommandLineDescription = "Use existing CouchDB database to seed CouchDB upgrade",
                    Value = "false",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "SEEDDATABASE={0}"},
                        { ComponentId.CCPortal, "SEEDDATABASE={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.AllowRemoteConnections,
                    CommandLineDescription = "Allow remote connections",
                    Value = "true",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "ALLOWREMOTECONNECTIONS={0}"},
                        { ComponentId.CCPortal, "ALLOWREMOTECONNECTIONS={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.VictorWebPortNumber,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetVictorWebClientUpgradeValues("PortNumber", "80"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "VASPORTNO={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.CCureWebPortNumber,
                    CommandLineDescription = "Port for used for victorWeb to connect to victorWebService API",
                    Value = GetCCureWebClientUpgradeValues("PortNumber", "80"),
                    ComponentFormat = new Dictionary<ComponentId, string>
                    {
                        { ComponentId.CCureWebClient, "VASPORTNO={0}"}
                    }
                },

                 new Parameter()
                {
                    Name = ParameterNames.CCurePortalPortNumber,
                    CommandLineDescription = "Port for used for CCurePortal to connect to victorWebService API",
                    Value = GetCCurePortalClientUpgradeValues("PortNumber", "80"),
                    ComponentFormat = new Dictionary<ComponentId, string>
                    {
                        { ComponentId.CCPortal, "VASPORTNO={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServiceDomainName,
                    CommandLineDescription = "Domain Name used for a Windows Auth Connection Pool",
                    Value = DashboardComponents.Features[ComponentId.CcureGoWebService].IsInstalled?
                    GetGoUpgradeValues(GoUpgradeParameters.Domain, Environment.UserDomainName): Environment.UserDomainName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureGoWebService, "WIN_DOMAIN={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServiceDomainName,
                    CommandLineDescription = "Windows domain account for the service when using a Windows Authorization installation",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("Domain Name",Environment.UserDomainName): Environment.UserDomainName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.VictorApplicationServer, "DOMAIN_NAME={0}" },
                        {ComponentId.Ccure9000EvaluationVictorApplicationServer, "DOMAIN_NAME={0}" }
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServiceUsername,
                    CommandLineDescription = "Username (without domain name) for the service when using a Windows Authorization installation",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("Username",Environment.UserName): Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "USER_NAME=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.SQLServerUsername,
                    CommandLineDescription = "Username for the server when using a SQL Server Authentication installation",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("SQLServerUsername",string.Empty): string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "SERVER_USER_NAME=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServiceUsername,
                    CommandLineDescription = "Username (without domain name) for IIS Application Pool",
                    Value = DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("Username",Environment.UserName): Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "WIN_USER_NAME=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServiceUsername,
                    CommandLineDescription = "Username (without domain name) used for a Windows Auth Connection Pool",
                    Value = GetVictorWebClientInstallParam("WebServiceUsername",Dashboard.Helpers.IsoHelper.GetIsoType()!= IsoHelper.IsoTypes.VictorWebOnly? Environment.UserDomainName + "\\" + Environment.UserName: string.Empty),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "USERNAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServiceUsername,
                    CommandLineDescription = "Username (without domain name) used for a Windows Auth Connection Pool",
                    Value = GetWebClientInstallParam("WebServiceUsername",Environment.UserName),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "USERNAME=\"{0}\""},
                        { ComponentId.CCPortal, "USERNAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServicePassword,
                    CommandLineDescription = "Password used for a Windows Auth Connection Pool",
                    IsPassword = true,
                    Value = DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled ? GetVwsUpgradeValues("Password", string.Empty): string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "WIN_PASSWORD=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorWebClientAdminUsername,
                    CommandLineDescription = "Username (without domain name) used for Web Client Administrator account",
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "WEB_CLIENT_ADMINISTRATOR_USERNAME=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorWebClientAdminPassword,
                    CommandLineDescription = "Password used for Web Client Administrator account",
                    IsPassword = true,
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "WEB_CLIENT_ADMINISTRATOR_PASSWORD=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorWebClientAdminPasswordReenter,
                    CommandLineDescription = "Password re-entered to validate Web Client Administrator account",
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "WEB_CLIENT_ADMINISTRATOR_USERNAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServiceUsername,
                    CommandLineDescription = "Username (without domain name) used for a Windows Auth Connection Pool",
                    Value = DashboardComponents.Features[ComponentId.CcureGoWebService].IsInstalled?
                    GetGoUpgradeValues(GoUpgradeParameters.Username,Environment.UserName ): Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureGoWebService, "WIN_USER_NAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.LocalServiceAccount,
                    CommandLineDescription = "Specify 1 to use LocalSystem, 2 to use Windows Authentication",
                    Value = !DashboardComponents.Features[ComponentId.CcureGoWebService].IsInstalled? "1":GetGoUpgradeValues(GoUpgradeParameters.LocalServiceAccount,"1"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureGoWebService, string.Empty},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServiceUsername,
                    CommandLineDescription = "Username (without domain name) for the service when using a Windows Authorization installation",
                    Value = Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "WIN_USER_NAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServicePassword,
                    CommandLineDescription = "Password used for a Windows Auth Connection Pool",
                    IsPassword = true,
                    Value =  string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureGoWebService, "WIN_PASSWORD=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebServicePassword,
                    CommandLineDescription = "Password used for a Windows Auth Connection Pool",
                    IsPassword = true,
                    Value =  string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "PASSWORD=\"{0}\""},
                        { ComponentId.CCureWebClient, "PASSWORD=\"{0}\""}
                    }
                },
               new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value = DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("Server Name",string.Empty) : string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "CC9000_SERVER={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.CcureLegacyWebClient].IsInstalled? GetVwsUpgradeValues("Server Name",LOCALHOST_SERVER): LOCALHOST_SERVER,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureLegacyWebClient, "CCURESERVERNAME={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.CcureGoWebService].IsInstalled? GetVwsUpgradeValues("Server Name",LOCALHOST_SERVER):LOCALHOST_SERVER,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureGoWebService, "CC9000_SERVER={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.vWCServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("Server Name",LOCALHOST_SERVER): GetVictorWebClientUpgradeValues("ServerName",""),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "VASNAME={0}"},
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("Server Name", LOCALHOST_SERVER): GetCCureWebClientUpgradeValues("ServerName",""),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "VASNAME={0}"},
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.PortalServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled? GetVwsUpgradeValues("Server Name", LOCALHOST_SERVER): GetCCurePortalClientUpgradeValues("ServerName",""),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCPortal, "VASNAME={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServiceAccountType,
                    CommandLineDescription = "Configuring the service account. 1 for LocalService, 2 for Windows Auth",
                    Value =  DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("Service Account Type"
                    , "1"): "1",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "SERVICE_ACCOUNT={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.BwcServiceAccountType,
                    CommandLineDescription = "Configuring the service account. 1 for LocalService, 2 for Windows Auth",
                    Value =  "1",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.BodyWornCamera, "SERVICE_ACCOUNT={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.IntegratedSecurity,
                    CommandLineDescription = "Configuring the server account. TRUE for Integrated Security, FALSE for SQL Authentication",
                    Value =  DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("IntegratedSecurity",
                    "TRUE") : "TRUE",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "INTEGRATED_SECURITY={0}"},
                    }
                },
                   new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.VictorClient].IsInstalled? GetVictorClientUpgradeValues("Server Name",LOCALHOST_SERVER): LOCALHOST_SERVER,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorClient, "IS_MACHINENAME_IPADD={0} IS_LOCALHOST_IPADDRESS={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasLocalServiceAccount,
                    CommandLineDescription = "?? Local Service or domain user account for service account",
                    Value =  DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("ServiceType"
                    , Environment.UserDomainName + "\\" + Environment.UserName): Environment.UserDomainName + "\\" + Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WIX_ACCOUNT_LOCALSERVICE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasLocalServiceAccount,
                    CommandLineDescription = "?? Local Service or domain user account for service account",
                    Value = Environment.UserDomainName + "\\" + Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "WIX_ACCOUNT_LOCALSERVICE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath)
                    :DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "INSTALLDIR=\"{0}\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath)
                    :DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCUREAutoUpdateServer, "SERVER_INSTALLDIR=\"{0}\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath)
                    :DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCUREAutoUpdateClient, "AUUPDATE=\"{0}\\CCURE Client\\AutoUpdate\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath)
                    :DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorAutoUpdateServer, "INSTALLDIR=\\\"{0}\\Update Server Repository\\\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath)
                    :DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorAutoUpdateClient, "INSTALLDIR=\\\"{0}\\UpdateClient\\\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "INSTALLDIR=\"{0}\"" },
                        { ComponentId.Ccure9000EvaluationClient, "INSTALLDIR=\"{0}\"" }
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorWebClientInstallType,
                    IgnoreForCommandLine = true,
                    Value = Global.isOldCCureWebInstalled()? "CLIENTMODE=LORMEZA": clientmode,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "{0}"}
                    }
                },
               new Parameter()
                {
                    Name = ParameterNames.CCureWebClientInstallType,
                    IgnoreForCommandLine = true,
                    Value = clientmode,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "CLIENTMODE=LORMEZA"}
                    }
                },
               new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetVwsUpgradeValues("Install Path", DefaultRenvenorInstallPath),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "WIXUI_INSTALLDIR=\"{0}\""},
                        { ComponentId.CcurePortalWeb, "INSTALLFOLDER=\"{0}\""},
                        {ComponentId.CCPortal, "INSTALLFOLDER=\"{0}\"" },
                        {ComponentId.CcureLegacyWebClient, "INSTALLLOCATION=\"{0}\"" },
                        { ComponentId.CcureGoWebService, "INSTALLDIR=\"{0}\""}
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetCCureWebClientUpgradeValues("Install Path", DefaultRenvenorInstallPath),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "INSTALLDIR=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetCCurePortalClientUpgradeValues("Install Path", DefaultRenvenorInstallPath),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCPortal, "INSTALLDIR=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebserviceDevice,
                    CommandLineDescription = "webservicename",
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCureWebClient, "WEBSERVICEDEVICE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebserviceDevice,
                    CommandLineDescription = "webservicename",
                    Value = string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCPortal, "WEBSERVICEDEVICE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetWebClientInstallParam("Install Path", DefaultRenvenorInstallPath),
                    Platform = Build_Platform.x86,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "INSTALLDIR=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetVictorExpressUpgradeValues(VictorExpressUpgradeValues.InstallPath, DefaultRenvenorInstallPathx64),
                    Platform = Build_Platform.x64,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorExpress, "INSTALLFOLDER=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.SqlServer,
                    CommandLineDescription = "Sql Server Instance to install to",
                    Value = GetVictorExpressUpgradeValues(VictorExpressUpgradeValues.Database,Dashboard.Properties.Resources.NoSQLInstanceDetected),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorExpress, ""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetVictorClientUpgradeValues("InstallPath", DefaultRenvenorInstallPathx64),
                    Platform = Build_Platform.x64,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorClient, "INSTALLDIR=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorIntegrationOption,
                    CommandLineDescription = "VICTORPOS, CCUREINTEGRATION, CALRANIA REMOTE ACCESS TO ADDLOCAL",
                    Value = GetVictorAddLocalValue(),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorClient, "ADDLOCAL={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = GetCcureClientUpgradeValues("InstallFolder",DefaultRenvenorInstallPath),
                    Platform = Build_Platform.x86,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000Client, "INSTALLDIR=\"{0}\"" }
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasForWebServiceLocalOrRemote,
                    CommandLineDescription = "1 if IIS is local to the system, 2 if it is a remote IIS install",
                    Value = GetVwsUpgradeValues("LocalOrRemote","1"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "CC9000_LOCATION={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.SqlServer,
                    CommandLineDescription = "Sql Server Instance to install to",
                    Value =  string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "WIX_DATABASE_INSTANCE={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.IsSqlServerLocal,
                    CommandLineDescription = "1 if SQL Server is the same server as the victor Application server, 0 if not",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("DBLocal","1"): "1",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WIX_DB_IS_LOCAL={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.IsSqlServerLocal,
                    CommandLineDescription = "1 if SQL Server is the same server as the victor Application server, 0 if not",
                    Value = "1",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "WIX_DB_IS_LOCAL={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.IsSqlServerRemote,
                    CommandLineDescription = "0 if SQL Server is the same server as the victor Application server, 1 if not",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetVictorClientUpgradeValues("RemoteDatabase","0" ): "0",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorClient, "IS_REMOTE_DATABASESERVER={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "Victor Application Server to point to",
                    Value =  DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled? GetCcureClientUpgradeValues("ServerName",LOCALHOST_SERVER): LOCALHOST_SERVER,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000Client, "CCURE_SERVERNAME={0}"},
                        { ComponentId.Ccure9000EvaluationClient, "CCURE_SERVERNAME={0}"},
                    }
                },
                // SERVER_MODE sometimes changes depending on feature selections.
                // victor Application Server, victor Client, CCURE Client
                new Parameter(){
                    Name = ParameterNames.VasServerMode,
                    IgnoreForCommandLine = true,
                    Value = "UNIFIED",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "SERVER_MODE={0}"}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.VasServerMode,
                    IgnoreForCommandLine = true,
                    Value = "UNIFIED",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorClient, "SERVER_MODE={0}"}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.VasServerMode,
                    IgnoreForCommandLine = true,
                    Value = "UNIFIED",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000Client, "SERVER_MODE={0}"}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.VasServerMode,
                    IgnoreForCommandLine = true,
                    Value = "EVAL",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "SERVER_MODE={0}"},
                        { ComponentId.Ccure9000EvaluationClient, "SERVER_MODE={0}"}
                    }
                },
                // APPSERVERTYPE sometimes changes depending on feature selections.
                // CCURE 9000 Evaluation Victor Application Server
                new Parameter(){
                    Name = ParameterNames.AppServerType,
                    CommandLineDescription = "0 = Standalone, 1 = MAS, 2 = SAS",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("AppServerType","0"): "0",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "APPSERVERTYPE={0}"},
                        {ComponentId.Ccure9000EvaluationVictorApplicationServer, "APPSERVERTYPE={0}"}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.DBManagerExePath,
                    IgnoreForCommandLine = false,
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled ? GetServerUpgradeValues("DBManager",Path.Combine(DefaultRenvenorInstallPath,"CrossFire\\DBmanager")):Path.Combine(DefaultRenvenorInstallPath,"CrossFire\\DBmanager"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.VictorApplicationServer, "DBMANAGER_PATH=\"{0}\""}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.DBManagerExePath,
                    IgnoreForCommandLine = true,
                    Value = Path.Combine(DefaultRenvenorInstallPath,"CrossFire\\DBmanager"),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "DBMANAGER_PATH=\"{0}\""}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.VasIsEval,
                    IgnoreForCommandLine = true,
                    Value = "0",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "EVAL={0}"}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.VasIsEval,
                    IgnoreForCommandLine = true,
                    Value = "1",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.Ccure9000EvaluationVictorApplicationServer, "EVAL={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.MasName,
                    CommandLineDescription = "If SAS install, name of MAS Server",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("MasName",string.Empty): string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "MASNAME={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.ServerType,
                    CommandLineDescription = "1 = Standalone, 2 = Enterprise",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("ServerType","1"): "1",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "SERVERTYPE={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.DBBuildConfiguration,
                    IgnoreForCommandLine = true,
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("DatabaseBuildConfig","Release9000"): "Release9000",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WIX_DATABASE_BUILD_CONFIGURATION={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.DBBuildInstallConfig,
                    CommandLineDescription = "Standalone, MAS or SAS",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("InstallConfig","Standalone"): "Standalone",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WIX_DATABASE_BUILD_INSTALL_CONFIG={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.DBInstallDeployOptionName,
                    IgnoreForCommandLine = true,
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled?
                    GetServerUpgradeValues("InstallDeployOption","UNIFIEDSERVER"): "UNIFIEDSERVER",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WIX_DATABASE_DEPLOY_OPTION_NAME={0}"}
                    }
                },
                 new Parameter()
                {
                    Name = ParameterNames.VictorOnlyIsInstalled,
                    CommandLineDescription = "1 if only victor Client is installed, otherwise 0",
                    Value = "0",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "AD_INSTALL_PATH={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.CCureClientIsInstalled,
                    CommandLineDescription = "1 if CCURE Client is installed, otherwise 0",
                    Value = "0",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "CCLIENT_INSTALLING={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorClientIsInstalled,
                    CommandLineDescription = "1 if victor Client is installed, otherwise 0",
                    Value = "0",
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "VCLIENT_INSTALLING={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.CcureAutoUpdateInstallDate,
                    CommandLineDescription = "Date to start CCURE client auto install",
                    Value = DateTime.Now.AddDays(1).ToShortDateString(),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCUREAutoUpdateServer, "INSTALL_DATE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VasRedundantServerName,
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("RedundantServerName",string.Empty): string.Empty,
                    IgnoreForCommandLine = true,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "Redundant_ServerName={0} RedundantNode=0 Redundant_Install=1 LEGACY_REDUNDANTSERVER={0}"}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.SqlConnectionString,
                    CommandLineDescription = "Specific SQL Connection string to use",
                    IsPassword =true,
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? BuildDefaultServerConnection(string.Empty): string.Empty,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "SQLCONNSTRING=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.VictorWebClientLicenseMgr,
                    IgnoreForCommandLine = true,
                    Value = GetVictorWebClientInstallParam("License Manager",string.Empty),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "{0}" }
                    }
                },
               new Parameter()
                {
                    Name = ParameterNames.CCureWebClientLicenseMgr,
                    IgnoreForCommandLine = true,
                    Value = GetWebClientInstallParam("License Manager",string.Empty),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebClient, "{0}" }
                    }
                },
                // WEBSITENAME
               new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.VictorApplicationServer),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.CcureGoWebService),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcureGoWebService, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.CcurePortalWeb),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CcurePortalWeb, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.CCPortal),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCPortal, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.CcureLegacyWebClient),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                      { ComponentId.CcureLegacyWebClient, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.VictorWebService),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorWebService, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.WebSiteName,
                    Value = GetInstalledWebSiteName(ComponentId.CCUREAutoUpdateServer),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.CCUREAutoUpdateServer, "WEBSITENAME=\"{0}\""}
                    }
                },
                new Parameter(){
                    Name = ParameterNames.EnhancedSecurity,
                    Value = "1" ,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "ENHANCED_SECURITY=\"{0}\"" }
                    }
                },
                new Parameter(){
                    Name = ParameterNames.EncryptionSecurity,
                    Value = "0" ,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.VictorApplicationServer, "MESSAGE_ENCRYPTION=\"{0}\"" }
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled? GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath)
                    :DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.IncUpdateRepository,"INSTALLDIR=\"{0}\""},
                        {ComponentId.CamFirmRepository,"INSTALLDIR=\"{0}\""}
                    },
                    Platform = Build_Platform.x86
                }
                ,
                new Parameter()
                {
                    Name = ParameterNames.RepoDir,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled?
                    GetServerUpgradeValues("InstallPath", DefaultRenvenorInstallPath): DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        {ComponentId.IncUpdateRepository,"REPODIR=\"{0}\""},
                        {ComponentId.CamFirmRepository,"REPOFILEDIR=\"{0}\""}
                    },
                    Platform = Build_Platform.x86
                }
                ,
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.BodyWornCamera, "INSTALLFOLDER_EXE=\"{0}\\BodyWornCamera\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.RenvenorInstallDirectory,
                    CommandLineDescription = "Folder to install into. Example C:\\Program Files (x86)\\Renvenor",
                    Value = DefaultRenvenorInstallPath,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.OffloadServer, "INSTALLFOLDER=\"{0}\\DockController\""},
                    },
                    Platform = Build_Platform.x86
                },
                new Parameter()
                {
                    Name = ParameterNames.VasServer,
                    CommandLineDescription = "VAS to point to",
                    Value = DashboardComponents.Features[ComponentId.ElectronClient].IsInstalled?
                    GetElectronInstallParam("VAS_IP",LOCALHOST_SERVER): LOCALHOST_SERVER,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.ElectronClient, "VAS_IP \"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.BodyCameraApplicationURL,
                    CommandLineDescription = "Application URL",
                    Value = GetLocalIPAddress(),
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.BodyWornCamera, "APPLICATION_URL_EXE=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.BodyCameraApplicationUsername,
                    CommandLineDescription = "Application Username",
                    Value = Environment.UserDomainName + "\\" + Environment.UserName,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.BodyWornCamera, "SERVICE_USER_EXE=\"{0}\""},
                        {ComponentId.OffloadServer, "SERVICE_USER_EXE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.BodyCameraApplicationPassword,
                    CommandLineDescription = "Application Password",
                    Value = "",
                    IsPassword = true,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.BodyWornCamera, "SERVICE_PASSWORD_EXE=\"{0}\""},
                        {ComponentId.OffloadServer, "SERVICE_PASSWORD_EXE=\"{0}\""}
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.BodyCameraKioskPassword,
                    CommandLineDescription = "Kiosk Password",
                    Value = "",
                    IsPassword = true,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.BodyWornCamera, "KIOSK_PASSWORD=\"{0}\""},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.OffloadServerSerial,
                    CommandLineDescription = "Serial Number",
                    Value = GetDefaultMACAddress(),
                    IsPassword = false,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.OffloadServer, "APPSETTINGS=SystemInformation:Serial={0}"},
                    }
                },
                new Parameter()
                {
                    Name = ParameterNames.OffloadServerPassword,
                    CommandLineDescription = "Dock Controller Password",
                    Value = "",
                    IsPassword = true,
                    ComponentFormat = new Dictionary<ComponentId, string>{
                        { ComponentId.OffloadServer, 
                            "WebServiceOptions:HttpChecksum={0};"+
                            "WebServiceOptions:CertificateGenerationMode=AddToStore;"+                            
                            "Logging:EventLog:LogLevel:OffloadService=Warning;"+
                            "Logging:EventLog:LogLevel:WebService=Warning"},
                    }
                },
            });

            // Update the renvenor install locations to the same location.

            string renvenorInstallLocation = DefaultRenvenorInstallPath;

            // Collects the distinct install-directory values that differ, ignoring case, from both
            // defaults and that exist on disk. These are the folders an earlier installation
            // actually customized. Distinct uses the default case-sensitive comparer, so two
            // spellings of one folder count as two.
            string[] installLocations = Parameters
                .Where(c => c.Name == ParameterNames.RenvenorInstallDirectory)
                .Select(c => c.Value)
                .Distinct()
                .Where(c => !c.Equals(DefaultRenvenorInstallPath, StringComparison.InvariantCultureIgnoreCase))
                .Where(c => !c.Equals(DefaultRenvenorInstallPathx64, StringComparison.InvariantCultureIgnoreCase))
                .Where(c => Directory.Exists(c))
                .ToArray();

            // Exactly one customized folder wins outright. Example: entries holding the x86
            // default, the x64 default and an existing D:\Sec leave one candidate, so every x86
            // entry gets D:\Sec.
            if (installLocations.Count() == 1)
                renvenorInstallLocation = installLocations.First();

            // With several candidates, the application-server entry decides. With none, the x86
            // default assigned above stays.
            if (installLocations.Count() > 1)
            {
                // This returns the first install-directory entry keyed for the application server,
                // the x86 INSTALLDIR entry, and uses its value as it stands, even if that value
                // was not among the collected folders.
                renvenorInstallLocation = Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value;

                // If that entry still holds the x86 default, the first collected folder is used
                // instead.
                if (renvenorInstallLocation.Equals(DefaultRenvenorInstallPath, StringComparison.InvariantCultureIgnoreCase))
                    renvenorInstallLocation = installLocations.First();
            }

            // A single trailing backslash is removed. Format strings that append a subfolder, such
            // as "{0}\UpdateClient", then get one separator; for example D:\Sec\ becomes D:\Sec.
            if (renvenorInstallLocation.EndsWith("\\"))
                renvenorInstallLocation = renvenorInstallLocation.Substring(0, renvenorInstallLocation.Length - 1);


            // The chosen folder replaces the value of every install-directory entry whose Platform
            // is not x64. The x64 entries keep the values their readers produced.
            foreach (Parameter renvenorParam in Parameters
                .Where(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.Platform != Build_Platform.x64))
                renvenorParam.Value = renvenorInstallLocation;


            //
            // Determine the type of an existing server
            //
            if (Dashboard.Helpers.SqlHelper.GetACVSCoreIsPresent())
            {
                // Runs only when SqlHelper reports the core database present. Any exception from
                // the detection or from the property update is swallowed, leaving the
                // registry-derived type in place.
                try
                {
                    // The type found in the database is compared with the one the entries
                    // currently encode. The setter runs, and rewrites the three type entries, only
                    // when they differ. It is called after the list is complete, so its lookups
                    // find their entries.
                    var foundServer = Dashboard.Helpers.SqlHelper.GetServerType(out var foundServerName);

                    // Update and only  update the sever type if it doesn't match the computed value.
                    if (ServerType != foundServer)
                        ServerType = foundServer;
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Picks the IIS site name given to a component as WEBSITENAME, using the sites listed by
        /// IISHelper.WebSiteNames. It returns an empty string when IIS lists no sites, when no rule
        /// below matches, for components without a case, or on any exception.
        /// </summary>
        private static string GetInstalledWebSiteName(ComponentId componentId)
        {
            var installedWebsite = string.Empty;

            if (!IISHelper.WebSiteNames.Any())
                return string.Empty;

            try
            {

                switch (componentId)
                {
                    case ComponentId.CcureGoWebService:

                        // For the go web service, a single site on the machine is always used.
                        // Otherwise an installed service is located by the site hosting the
                        // /CrossFireWFService application, compared without regard to case, and a
                        // service not yet installed is offered the first site with a port-80
                        // binding. If the service is installed but no site hosts that path, the
                        // result stays empty.
                        if (IISHelper.WebSiteNames.Count is 1)
                        {
                            installedWebsite = IISHelper.WebSiteNames.First().Name;
                            break;
                        }
                        
                        if (Dashboard.Models.DashboardComponents.Features[componentId].IsInstalled)
                        {
                            if (IISHelper.WebSiteNames.Any(c => c.Applications.Any(x => x.Path.Equals("/CrossFireWFService", StringComparison.InvariantCultureIgnoreCase))))
                                installedWebsite = IISHelper.WebSiteNames.First(c => c.Applications.Any(x => x.Path.Equals("/CrossFireWFService", StringComparison.InvariantCultureIgnoreCase))).Name;

                        }
                        else if(IISHelper.WebSiteNames.Any(c => c.Bindings.Any(x => x.EndPoint.Port== 80)))
                        {
                            installedWebsite = IISHelper.WebSiteNames.First(c => c.Bindings.Any(x => x.EndPoint.Port == 80)).Name;
                        }

                        break;

                    case ComponentId.VictorWebService:

                        // Same three-step rule as the go web service, with the installed service
                        // located by the /victorwebservice application path.
                        if (IISHelper.WebSiteNames.Count is 1)
                        {
                            installedWebsite = IISHelper.WebSiteNames.First().Name;
                            break;
                        }

                        if (Dashboard.Models.DashboardComponents.Features[componentId].IsInstalled)
                        {
                            
                            if (IISHelper.WebSiteNames.Any(c => c.Applications.Any(x => x.Path.Equals("/victorwebservice", StringComparison.InvariantCultureIgnoreCase))))
                                installedWebsite = IISHelper.WebSiteNames.First(c => c.Applications.Any(x => x.Path.Equals("/victorwebservice", StringComparison.InvariantCultureIgnoreCase))).Name;

                        }
                        else if (IISHelper.WebSiteNames.Any(c => c.Bindings.Any(x => x.EndPoint.Port == 80)))
                        {
                            installedWebsite = IISHelper.WebSiteNames.First(c => c.Bindings.Any(x => x.EndPoint.Port == 80)).Name;
                        }

                        break;

                    case ComponentId.CcurePortalWeb:
                        // Same single-site and port-80 rules, but an installed portal is located
                        // by a /CCURE_PORTAL virtual directory inside any application of a site,
                        // not by an application path.
                        if (IISHelper.WebSiteNames.Count is 1)
                        {
                            installedWebsite = IISHelper.WebSiteNames.First().Name;
                            break;
                        }

                        if (Dashboard.Models.DashboardComponents.Features[componentId].IsInstalled)
                        {
                            
                            if (IISHelper.WebSiteNames.Any(c => c.Applications.Any(x => x.VirtualDirectories.Any(z=>z.Path.Equals("/CCURE_PORTAL", StringComparison.InvariantCultureIgnoreCase)))))
                                installedWebsite = IISHelper.WebSiteNames.First(c => c.Applications.Any(x =>x.VirtualDirectories.Any(z=> z.Path.Equals("/CCURE_PORTAL", StringComparison.InvariantCultureIgnoreCase)))).Name;

                        }
                        else if (IISHelper.WebSiteNames.Any(c => c.Bindings.Any(x => x.EndPoint.Port == 80)))
                        {
                            installedWebsite = IISHelper.WebSiteNames.First(c => c.Bindings.Any(x => x.EndPoint.Port == 80)).Name;
                        }
                        break;

                    case ComponentId.VictorApplicationServer:
                    case ComponentId.CCUREAutoUpdateServer:
                        // These two components always take the first site with any binding on port
                        // 80, however many sites exist and whether or not they are installed. With
                        // no such site, the name stays empty.
                        if (IISHelper.WebSiteNames.Any(c => c.Bindings.Any(x => x.EndPoint.Port == 80)))
                        {
                            installedWebsite = IISHelper.WebSiteNames.First(c => c.Bindings.Any(x => x.EndPoint.Port == 80)).Name;
                        }
                        break;

                    case ComponentId.VictorWebClient:
                    case ComponentId.CCureWebClient:
                    case ComponentId.CCPortal:
                        // The web clients follow the same port-80 rule, so on a machine whose only
                        // site listens on another port they get an empty site name.
                        if (IISHelper.WebSiteNames.Any(c => c.Bindings.Any(x=>x.EndPoint.Port == 80)))
                        {
                            installedWebsite = IISHelper.WebSiteNames.First(c => c.Bindings.Any(x => x.EndPoint.Port == 80)).Name;
                        }
                        break;

                    case ComponentId.CcureLegacyWebClient:
                        // Matched only by the exact, case-sensitive site name "Default Web Site",
                        // so a site with that name in other casing is not found.
                        if (IISHelper.WebSiteNames.Any(c => c.Name == "Default Web Site"))
                            installedWebsite = IISHelper.WebSiteNames.First(c => c.Name == "Default Web Site").Name;

                        break;

                    default:
                        break;
                }

            }
            catch (Exception e)
            {
                // The error is logged with its message and the component gets an empty site name,
                // so a failing IIS query does not stop LoadParameters.
                LogHelper.log("GetInstalledWebSiteNames", $"Exception {e.Message} Returning empty string");
                installedWebsite = string.Empty;
            }
            return installedWebsite;
        }


        /// <summary>
        /// Reads settings of the express product from its uninstall entry under HKLM. For either
        /// value, a missing key, an empty or whitespace result, or an enum value without a case
        /// gives defaultValue. Exceptions from the registry helpers are not caught here.
        /// </summary>
        internal static string GetVictorExpressUpgradeValues(VictorExpressUpgradeValues paramName, string defaultValue)
        {
            var uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\victor Express";
            string value = defaultValue;
            switch (paramName)
            {
                case VictorExpressUpgradeValues.InstallPath:
                    if (RegistryHelper.KeyExist(uninstallRegistryPath))
                    {
                        value = RegistryHelper.GetRegString(uninstallRegistryPath, "InstallLocation");
                        // When the 64-bit express product is installed and the media type is
                        // express-only, the recorded location is reduced to its parent folder, so
                        // the entry holds the root folder, not the product folder. Example:
                        // D:\Apps\Sec\Express\ gives D:\Apps\Sec. An empty location stays empty
                        // and becomes defaultValue at the end.
                        if (RegistryHelper.VictorExpress64BitInstalled() && IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly)
                        {
                            if (!string.IsNullOrEmpty(value))
                            {
                                DirectoryInfo dirInfo = new DirectoryInfo(value);
                                //Should always set RootFolder to the parent directory value
                                value = dirInfo.Parent.FullName;
                            }
                            LogHelper.log("Victor Express upgrade - Install Location: ", value);
                        }
                        else if (!string.IsNullOrEmpty(value) && value != @"C:\Program Files (x86)\Renvenor\victor Express\")
                        {
                            // In the other case, any non-empty location other than the exact
                            // default sub-folder literal is also reduced to its parent. The
                            // comparison is exact and case-sensitive.
                            DirectoryInfo dirInfo = new DirectoryInfo(value);
                            value = dirInfo.Parent.FullName;
                        }
                        else
                        {
                            // The location is empty or equals that literal, so the default is
                            // used.
                            value = defaultValue;
                        }
                    }
                    break;
                case VictorExpressUpgradeValues.Database:
                    if (RegistryHelper.KeyExist(uninstallRegistryPath))
                    {
                        // A missing LocalDBInstance value becomes an empty string, which the final
                        // check turns into defaultValue.
                        value = RegistryHelper.GetRegString(uninstallRegistryPath, "LocalDBInstance") ?? "";
                        LogHelper.log("Victor Express upgrade - DB Instance: ", value);
                    }
                    break;
            }
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        /// <summary>
        /// Builds the ADDLOCAL feature list for the client from three OptionIsInstalled probes.
        /// Every branch starts with the base feature and appends the installed options in the fixed
        /// order POS, integration, remote access. Example: POS and remote access installed,
        /// integration not, gives "VICTORBASEFEATURE,VICTORPOS,REMOTEACCESS". Each probe creates
        /// its own Windows Installer object and reads the registry again.
        /// </summary>
        private static string GetVictorAddLocalValue()
        {
            bool POS = OptionIsInstalled("victorPOS");
            bool CCURE =  OptionIsInstalled("CCureIntegrationInstalled");
            bool RemoteAccess = OptionIsInstalled("RemoteAccess");
            if (POS && CCURE && RemoteAccess)
                return "VICTORBASEFEATURE,VICTORPOS,CCUREINTEGRATION,REMOTEACCESS";
            else if (POS && CCURE)
                return "VICTORBASEFEATURE,VICTORPOS,CCUREINTEGRATION";
            else if (CCURE && RemoteAccess)
                return "VICTORBASEFEATURE,CCUREINTEGRATION,REMOTEACCESS";
            else if (POS && RemoteAccess)
                return "VICTORBASEFEATURE,VICTORPOS,REMOTEACCESS";
            else if (POS)
                return "VICTORBASEFEATURE,VICTORPOS";
            else if (CCURE)
                return "VICTORBASEFEATURE,CCUREINTEGRATION";
            else if (RemoteAccess)
                return "VICTORBASEFEATURE,REMOTEACCESS";
            else
                return VictorBaseOptions;
        }
        /// <summary>
        /// Tells whether one named optional feature is installed. Four names query the Windows
        /// Installer feature state of the client product or the language-pack product;
        /// "RemoteAccess" checks for an executable file instead. Any other name returns false.
        /// Exceptions from the installer COM object or from a feature query are not caught here and
        /// reach the caller.
        /// </summary>
        public static bool OptionIsInstalled(string paramName)
        {
            bool isInstalled = false;
            // RegistryHelper.GetProductCode maps each fixed GUID to a product code. The
            // interpolation $"{{{x}}}" below wraps that code in braces, turning ABC into {ABC},
            // and a null code becomes "{}".
            string victorProductCode = RegistryHelper.GetProductCode("{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}");
            string ulpProductCode = RegistryHelper.GetProductCode("{77a01bcf-061f-4a19-865e-246814ce1744}");
            victorProductCode = $"{{{victorProductCode}}}";
            ulpProductCode = $"{{{ulpProductCode}}}";
            // The Windows Installer automation object is created on every call. FeatureState is
            // indexed by product code and feature name, and only the state name
            // msiInstallStateLocal counts as installed, so advertised, absent or source states all
            // give false.
            var installer = new WindowsInstaller.Installer();
            var products = installer.Products;

            if (paramName == "CCureIntegrationInstalled")
            {
                LogHelper.log("victor Client ProductCode is ", victorProductCode);
                if (installer.FeatureState[victorProductCode, "CCureIntegration"].ToString().Equals("msiInstallStateLocal"))
                    isInstalled = true;
                LogHelper.log("victor Client upgrade - CCureIntegration is ", isInstalled.ToString());
            }
            else if (paramName == "victorPOS")
            {
                LogHelper.log("victor Client ProductCode is ", victorProductCode);
                if (installer.FeatureState[victorProductCode, "victorPOS"].ToString().Equals("msiInstallStateLocal"))
                    isInstalled = true;
                LogHelper.log("victor Client upgrade - victorPOS is ", isInstalled.ToString());
            }
            else if (paramName == "RemoteAccess")
            {
                // Looks for the remote-access executable inside the client's recorded install
                // folder. With no recorded folder the path stays null or empty, and File.Exists
                // returns false.
                string uninstallVictorRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\victor unified Client";
                string value = RegistryHelper.GetRegString(uninstallVictorRegistryPath, "InstallLocation");
                if (!string.IsNullOrEmpty(value))
                    value = Path.Combine(value, "CalraNia Remote Access.exe");
                isInstalled = File.Exists(value);
                LogHelper.log("victor Client upgrade - Remote Access is ", isInstalled.ToString());
            }
            else if (paramName == "ULPCCure")
            {
                LogHelper.log("Unified Language Pack ProductCode is ", ulpProductCode);
                // The two language-pack probes check that product's INSTALL_CCLIENT and
                // INSTALL_VICTORCLIENT features in the same way; GetULPAddLocalValue combines
                // their results.
                if (installer.FeatureState[ulpProductCode, "INSTALL_CCLIENT"].ToString().Equals("msiInstallStateLocal"))
                    isInstalled = true;
                LogHelper.log("Unified Language Pack ProductCode - ULPCCure is ", isInstalled.ToString());
            }
            else if (paramName == "ULPVictor")
            {
                LogHelper.log("Unified Language Pack ProductCode is ", ulpProductCode);
                if (installer.FeatureState[ulpProductCode, "INSTALL_VICTORCLIENT"].ToString().Equals("msiInstallStateLocal"))
                    isInstalled = true;
                LogHelper.log("Unified Language Pack ProductCode - ULPVictor is ", isInstalled.ToString());
            }
            return isInstalled;
        }
        /// <summary>
        /// Returns one client setting recorded by an earlier installation. Names without a branch
        /// return defaultValue, and any blank result is replaced by it. There is no exception
        /// handling in this method.
        /// </summary>
        public static string GetVictorClientUpgradeValues(string paramName, string defaultValue)
        {
            var uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\TORLEVO\VictorClient\Setup";
            string productCode = RegistryHelper.GetProductCode("{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}");
            string value = defaultValue;
            if (paramName == "RemoteDatabase")
            {
                if (Dashboard.Helpers.RegistryHelper.KeyExist(uninstallRegistryPath))
                {
                    // Read only when the client's Setup key exists; otherwise the default stays.
                    value = Dashboard.Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "IsRemoteDatabase");
                    LogHelper.log("Victor Client upgrade - Remote Database is ", value);
                }
            }
            else if (paramName == "Server Name")
            {
                if (Dashboard.Helpers.RegistryHelper.KeyExist(uninstallRegistryPath))
                {
                    // An existing Setup key with no remote server recorded counts as a local
                    // server, and yields this machine's name instead of defaultValue.
                    value = Dashboard.Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "RemoteServerNameOrIP");
                    if (string.IsNullOrEmpty(value))
                        value = Environment.MachineName;
                    LogHelper.log("Victor Client upgrade - Server Name is ", value);
                }
            }
            else if (paramName == "InstallPath")
            {
                // InstallPath does not depend on the Setup key. It reads InstallLocation from the
                // client's uninstall entry.
                value = Dashboard.Helpers.RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\victor Unified Client", "InstallLocation");
                // For a 64-bit client the recorded folder is reduced to its parent. Example:
                // D:\Sec\Client\ gives D:\Sec. An empty location stays empty and becomes
                // defaultValue at the end.
                if (Dashboard.Helpers.RegistryHelper.VictorClient64BitInstalled())
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(value);
                        //Should always set RootFolder to the parent directory value
                        value = dirInfo.Parent.FullName;
                    }
                    LogHelper.log("Victor Client upgrade - Install path is ", value);
                }
                else
                {
                    // For a 32-bit client, the Wow6432Node copy of the uninstall entry is tried
                    // when the first read is empty.
                    if (string.IsNullOrEmpty(value))
                        value = Dashboard.Helpers.RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\victor Unified Client", "InstallLocation");
                    // Only a location other than the exact default literal, compared
                    // case-sensitively, is reduced to its parent. The default folder or an empty
                    // value gives defaultValue.
                    if (!string.IsNullOrEmpty(value) && value != "C:\\Program Files (x86)\\Renvenor\\victorClient\\")
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(value);
                        value = dirInfo.Parent.FullName;
                    }
                    else
                        value = defaultValue;
                }
            }
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }
        /// <summary>
        /// Reads the client's server name or install folder from the shared Setup key. A missing
        /// key, a name without a branch, a blank value or an exception gives defaultValue. On an
        /// exception, only the parameter name is logged.
        /// </summary>
        public static string GetCcureClientUpgradeValues(string paramName, string defaultValue)
        {
            var uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup";
            string value = defaultValue;

            try
            {
                if (RegistryHelper.KeyExist(uninstallRegistryPath))
                {
                    if (paramName == "ServerName")
                    {
                        value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "Client_ServerName");
                        LogHelper.log("Ccure Client Update - ServerName is ", value);
                    }
                    else if (paramName == "InstallFolder")
                    {
                        value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "Client_InstallLocation");
                        LogHelper.log("Ccure Client Update -Install Folder  is ", value);
                    }
                    return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
                }
                return defaultValue;

            }
            catch (Exception ex)
            {
                LogHelper.log("error find value", paramName);

            }
            return defaultValue;
        }
        private static string BuildDefaultServerConnection(string defaultValue)
        {
            // Whether anything is built depends on the recorded database server: with none,
            // defaultValue is returned, which LoadParameters passes as an empty string.
            string masName = GetServerUpgradeValues("Database Name", string.Empty);
            string integratedSecurity = GetServerUpgradeValues("IntegratedSecurity", "TRUE");

            if (string.IsNullOrWhiteSpace(masName))
                return defaultValue;

            // SqlConnectionStringBuilder matches keyword names without regard to case and checks
            // values as they are set, so an IntegratedSecurity text it cannot read as a boolean
            // throws here, and nothing in this method catches it. Example: server SQL01\INST with
            // "TRUE" gives Data Source=SQL01\INST, Initial Catalog=master and integrated security
            // on.
            var stringBuilder = new SqlConnectionStringBuilder();
            stringBuilder["Data Source"] = masName;
            stringBuilder["Initial Catalog"] = "master";
            stringBuilder["integrated Security"] = integratedSecurity;
            // Only the exact upper-case text FALSE switches to SQL authentication. The user id
            // then comes from the upgrade reader, and the password is set to an empty string.
            if (integratedSecurity == "FALSE")
            {
                stringBuilder["User Id"] = GetServerUpgradeValues("SQLServerUsername", string.Empty);
                stringBuilder["Password"] = string.Empty;
            }

            return stringBuilder.ToString();
        }
        /// <summary>
        /// Central reader for settings of an existing application-server installation. For most
        /// names, the value from DashboardConfigManager's sections is tried first and the Setup
        /// registry key second; a few names read the registry only. A missing key, a name without a
        /// branch, a blank result or an exception gives defaultValue.
        /// </summary>
        internal static string GetServerUpgradeValues(string paramName, string defaultValue)
        {
            // The config manager is created on every call, before the try, so a failure while
            // constructing it reaches the caller instead of becoming defaultValue.
            DashboardConfigManager dashboardConfigManager = new
DashboardConfigManager(null, true);
            var registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup";
            // The Version value is probed at a path without the HKEY_LOCAL_MACHINE prefix. If that
            // read is empty, the Wow6432Node form of the key, also without the prefix, is used for
            // every read below. Both the probe and the switch happen outside the try.
            if (string.IsNullOrEmpty(RegistryHelper.GetRegString(@"SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", "Version")))
                registryPath = @"SOFTWARE\Wow6432Node\Ralsavio Electronics Corporation\LORMEZASystem\Setup";

            string value = defaultValue;

            try
            {
                // Every name is read only when the chosen key exists. If the key is missing,
                // defaultValue is returned even for names the config sections could have answered.
                if (Dashboard.Helpers.RegistryHelper.KeyExist(registryPath))
                {
                    if (paramName == "Domain Name")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "DomainName");
                        LogHelper.log("Server upgrade - Domain Name  is ", value);
                    }
                    else if (paramName == "RedundantServerName")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "RedundantServerName");
                        LogHelper.log("Server upgrade - RedundantServerName is ", value);
                    }
                    else if (paramName == "Username")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "Username");
                        LogHelper.log("Server upgrade - Username is ", value);
                    }
                    else if (paramName == "SQLServerUsername")
                    {
                        // The SQL login name comes from the config section first and the
                        // SQLUsername registry value second.
                        value = dashboardConfigManager.LORMEZA_SQLConnectionSection.SQLUserName;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "SQLUsername");

                        }
                        LogHelper.log("Server upgrade - SQLUsername is ", value);
                    }
                    else if (paramName == "IntegratedSecurity")
                    {
                        // Three sources in order: the config section, the IntegratedSecurity
                        // registry value, then the Integrated Security keyword in the server
                        // executable's own .config file. The last step runs only when both earlier
                        // reads are null or empty.
                        value = dashboardConfigManager.LORMEZA_SQLConnectionSection.IntegratedSecurity;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "IntegratedSecurity");
                        }
                        if (string.IsNullOrEmpty(value))
                        {
                            // The executable path is built from the InstallLocation registry value
                            // plus a fixed subfolder and file name. A null InstallLocation makes
                            // Path.Combine throw, and the outer catch then returns defaultValue.
                            value = GetIntegratedSecurity(Path.Combine(Helpers.RegistryHelper.GetRegString(registryPath, "InstallLocation"), "CrossFire", "LanneDex.CrossFire.Server.exe"));
                        }

                        LogHelper.log("Server upgrade - IntegratedSecurity is ", value);
                    }
                    else if (paramName == "Service Account Type")
                    {
                        // The account type comes from the live Windows service through
                        // GetServiceAccount, not from the registry. defaultValue is passed on for
                        // its failure case.
                        value = GetServiceAccount(defaultValue);
                        LogHelper.log("Server upgrade - Service Account Type  is ", value);
                    }
                    else if (paramName == "ServiceType")
                    {
                        // The local-service account text comes from the config section first and
                        // the registry second. LoadParameters uses it for
                        // WIX_ACCOUNT_LOCALSERVICE.
                        value = dashboardConfigManager.LORMEZASystemSection.WixAccountLocalService;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "WixAccountLocalService");
                        }
                        LogHelper.log("Server upgrade - ServiceType  is ", value);
                    }
                    else if (paramName == "InstallPath")
                    {
                        // Config section first, registry second. The result seeds the x86
                        // install-directory and repository entries before the reconciliation
                        // rewrites them.
                        value = dashboardConfigManager.LORMEZASystemSection.InstallLocation;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "InstallLocation");

                        }
                        LogHelper.log("Server upgrade - InstallPath is ", value);
                    }
                    else if (paramName == "Database Name")
                    {
                        // The recorded database server name, from config first and registry
                        // second. LoadParameters uses it for the SQL server entry, and
                        // BuildDefaultServerConnection uses it as the Data Source.
                        value = dashboardConfigManager.LORMEZASystemSection.WixDatabaseServer;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "WixDatabaseServer");
                        }
                        LogHelper.log("Server upgrade - Database Name  is ", value);
                    }
                    else if (paramName == "DBLocal")
                    {
                        value = dashboardConfigManager.LORMEZASystemSection.WixDBIsLocal;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "WixDBIsLocal");

                        }
                        LogHelper.log("Server upgrade - DBLocal  is ", value);
                    }
                    else if (paramName == "ServerMode")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "ServerMode");
                        LogHelper.log("Server upgrade - ServerMode is ", value);
                    }
                    else if (paramName == "AppServerType")
                    {
                        // The registry-only names read value names that can differ from the
                        // requested name: AppServerType reads AppServer, and DBManager reads
                        // DBManagerPath.
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "AppServer");
                        LogHelper.log("Server upgrade - AppServerType  is ", value);
                    }
                    else if (paramName == "DBManager")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "DBManagerPath");
                        LogHelper.log("Server upgrade - DBManager path  is ", value);
                    }
                    else if (paramName == "MasName")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "MasName");
                        LogHelper.log("Server upgrade - MasName  is ", value);
                    }
                    else if (paramName == "ServerType")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "ServerType");
                        LogHelper.log("Server upgrade - ServerType  is ", value);
                    }
                    else if (paramName == "DatabaseBuildConfig")
                    {
                        // The three database-manager options all follow the config-then-registry
                        // pattern, with the same value name in both sources.
                        value = dashboardConfigManager.LORMEZASystemSection.DBManagerBuildConfigOption;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "DBManagerBuildConfigOption");
                        }
                        LogHelper.log("Server upgrade - DatabaseBuildConfig  is ", value);
                    }
                    else if (paramName == "InstallConfig")
                    {
                        value = dashboardConfigManager.LORMEZASystemSection.DBManagerInstallOption;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "DBManagerInstallOption");
                        }
                        LogHelper.log("Server upgrade - InstallConfig  is ", value);
                    }
                    else if (paramName == "InstallDeployOption")
                    {
                        value = dashboardConfigManager.LORMEZASystemSection.DBManagerDeployOption;
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = Helpers.RegistryHelper.GetRegString(registryPath, "DBManagerDeployOption");
                        }
                        LogHelper.log("Server upgrade - InstallDeployOption  is ", value);
                    }

                    // The blank check inside the key test means a value found empty under an
                    // existing key still falls back to defaultValue.
                    return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
                }
                return defaultValue;
            }
            catch (Exception ex)
            {
                // Only the parameter name is logged; the exception's message is not.
                LogHelper.log("error finding value", paramName);

            }
            return defaultValue;
        }
        /// <summary>
        /// Returns the Integrated Security setting from an executable's own configuration file, or
        /// an empty string when none is found or on any error.
        /// </summary>
        private static string GetIntegratedSecurity(string exeFile)
        {
            string integratedSecurity = string.Empty;

            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(exeFile);
                // ConfigurationManager opens the .config file beside the given executable, and the
                // connection string at index 1 of the merged collection is read. An index out of
                // range, a missing file or any other error is logged and gives an empty string.
                string connectionString = configuration.ConnectionStrings.ConnectionStrings[1].ConnectionString;
                // Splits the string into keyword=value pairs. The keyword is lower-cased but not
                // trimmed, so only an exact "integrated security" key with no spaces around it
                // matches. Example: "Data Source=S;Integrated Security=True" gives "True". A later
                // matching pair overwrites an earlier one.
                var parametres = connectionString.Split(';'); //divide the string by ;
                foreach (var item in parametres)
                {
                    if (item.Split('=')[0].ToLower() == "integrated security")
                    {
                        integratedSecurity = item.Split('=')[1];
                    }

                }
            }
            catch(Exception ex)
            {
                LogHelper.log("GetIntegratedSecurity", $"Exception: {ex.Message}");
            }
            return integratedSecurity;
        }
        private static string GetGoUpgradeValues(GoUpgradeParameters parameter, string defaultValue)
        {

            string value;

            switch (parameter)
            {
                case GoUpgradeParameters.Username:

                    try
                    {
                        DirectoryEntry lm = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/C-CURE GO");
                        // When AppPoolIdentityType is 3, the pool's WAMUserName is read as a named
                        // account; with any other type the name is empty. Example: "CORP\svc"
                        // gives "svc". RemoveEmptyEntries stops a leading or trailing backslash
                        // from producing an empty part.
                        if ((int)lm.Properties["AppPoolIdentityType"].Value == 3)
                        {
                            var username = (lm.Properties["WAMUserName"].Value ?? string.Empty) as string;
                            LogHelper.log("Go Web Service - User name is ", username);

                            value = username.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? string.Empty;
                        }
                        else
                        {
                            LogHelper.log("Go Web Service - User name is ", "LocalSystem");
                            value = string.Empty;
                        }

                    }
                    catch
                    {
                        // A missing pool, a missing property or a failed cast ends here and is
                        // logged as LocalSystem, with an empty name.
                        LogHelper.log("Go Web Service - User name is defaulting to", "LocalSystem");
                        value = string.Empty;
                    }

                    break;
                case GoUpgradeParameters.Domain:

                    try
                    {
                        DirectoryEntry lm = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/C-CURE GO");
                        if ((int)lm.Properties["AppPoolIdentityType"].Value == 3)
                        {
                            var username = (lm.Properties["WAMUserName"].Value ?? string.Empty) as string;
                            LogHelper.log("Go Web Service - User name is ", username);

                            // The domain is the first part of the same account text, so CORP\svc
                            // gives CORP. An account with no backslash gives the whole name.
                            value = username.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                        }
                        else
                        {
                            LogHelper.log("Go Web Service - User name is ", "LocalSystem");
                            value = string.Empty;
                        }

                    }
                    catch
                    {
                        LogHelper.log("Go Web Service - User name is defaulting to", "LocalSystem");

                        value = string.Empty;
                    }
                    break;

                case GoUpgradeParameters.LocalServiceAccount:
                    try
                    {
                        DirectoryEntry lm = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/C-CURE GO");
                        // Identity type 3 yields "0"; any other type, or a failure, yields "1".
                        // With the service installed, this replaces the "1" that LoadParameters
                        // uses otherwise.
                        if ((int)lm.Properties["AppPoolIdentityType"].Value == 3)
                        {

                            LogHelper.log("Go Web Service - is ", "Windows Auth");


                            value = "0";
                        }
                        else
                        {
                            LogHelper.log("Go Web Service - is ", "LocalSystem");
                            value ="1";
                        }

                    }
                    catch
                    {
                        LogHelper.log("Go Web Service - User name is defaulting to", "LocalSystem");
                        
                        value = "1";
                    }
                    break;

                default:
                    return defaultValue;

            }
            return value;
        }


        /// <summary>
        /// Reads the web service's recorded settings from its Wow6432Node registry key; for some
        /// names it falls back to the IIS application pool. The final blank check sits outside the
        /// key test, so a missing key or a blank result returns defaultValue for every name.
        /// </summary>
        private static string GetVwsUpgradeValues(string paramName, string defaultValue)
        {            
            var registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Ralsavio Electronics Corporation\VictorWebServices";
            string value = defaultValue;

            try
            {

                if (Dashboard.Helpers.RegistryHelper.KeyExist(registryPath))
                {

                    if (paramName == "Domain Name")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "Domain");
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            try
                            {
                                DirectoryEntry lm = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/victorwebservice");
                                
                                // With no Domain registry value, the pool's WAMUserName, when it
                                // is a string, supplies the part before the first backslash, so
                                // CORP\svc gives CORP. A plain name with no backslash is returned
                                // whole. Any failure leaves the value empty, so the default is
                                // used.
                                if (lm.Properties["WAMUserName"].Value is string user)
                                {
                                    value = user.Split(new char[] { '\\' }).FirstOrDefault() ?? string.Empty;
                                }
                                else
                                {
                                    value = string.Empty;
                                }
                            }
                            catch
                            {
                                value = string.Empty;
                            }

                        }
                        LogHelper.log("vWS upgrade - Domain Name is ", value);
                    }
                    else if (paramName == "Username")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "Username");
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            try
                            {
                                DirectoryEntry lm = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/victorwebservice");
                                if (lm.Properties["WAMUserName"].Value is string user)
                                {
                                    // The user name is the part after the last backslash, so
                                    // CORP\svc gives svc.
                                    value = user.Split(new char[] { '\\' }).LastOrDefault() ?? string.Empty;
                                }
                                else
                                {
                                    value = string.Empty;
                                }
                            }
                            catch
                            {
                                value = string.Empty;
                            }

                        }
                        LogHelper.log("vWS upgrade - User name is ", value);

                    }
                    else if (paramName == "Password")
                    {
                        // The password is never read back. null makes the final check return
                        // defaultValue, which LoadParameters passes as an empty string.
                        value = null;

                    }
                    else if (paramName == "Server Name")
                    {
                        // The server name is stored under the WebConfig value name.
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "WebConfig");
                        LogHelper.log("vWS upgrade - Server Name  is ", value);                        
                    }
                    else if (paramName == "Install Path")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "InstallPath");
                        LogHelper.log("vWS upgrade - Install Path is ", value);                        
                    }
                    else if (paramName == "LocalOrRemote")
                    {
                        
                        // Three sources in turn: the LocalOrRemote registry value, then the pool
                        // identity (type 3 gives "2", other types "1"), then the application
                        // server's state. A failed pool query is logged and leaves the value blank
                        // for the last step.
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "LocalOrRemote");
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            try
                            {
                                DirectoryEntry lm = new DirectoryEntry("IIS://localhost/W3SVC/AppPools/victorwebservice");
                                if ((int)lm.Properties["AppPoolIdentityType"].Value == 3)
                                {
                                    value = "2";
                                }
                                else
                                {
                                    value = "1";
                                }
                            }
                            catch
                            {

                                LogHelper.log("vWS upgrade", "unable to determine the local/remote value for application server");

                            }

                        }

                        if (string.IsNullOrWhiteSpace(value))
                        {
                            // If the value is still blank, it is "1" when the application server
                            // is installed or selected for install, and "2" otherwise. This is the
                            // only branch here that reads selection state.
                            if(DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                                value = "1";
                            else
                                value = "2";
                        }
                        LogHelper.log("vWS upgrade - Local or Remote  is ", value);
                    }
                    else if (paramName =="InstallerType")
                    {
                        string victorInstallPath= Helpers.RegistryHelper.GetRegString(registryPath, "InstallPath");
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "InstallerType");
                        // With no recorded installer type, a SampleSite folder under the recorded
                        // install path marks the install as PARTNER. Without that folder the value
                        // stays blank and becomes defaultValue.
                        if (string.IsNullOrWhiteSpace(value) && Directory.Exists(Path.Combine(victorInstallPath,@"victorWebServices\SampleSite")) )
                        {
                            value = "PARTNER";
                        }
                        LogHelper.log("vWS upgrade - Installer Type is ", value);
                    }
                    else if (paramName=="AddLocal")
                    {
                        value = Helpers.RegistryHelper.GetRegString(registryPath, "AddLocal");
                        LogHelper.log("vWS upgrade - Added Local Feature Type is ", value);
                    }


                }                
                return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
            }
            catch (Exception ex)
            {
                LogHelper.log("error finding value", paramName);
            }
            return defaultValue;
        }


        /// <summary>
        /// Derives the service account type of the installed server from the Windows service it
        /// runs as, using WMI. Any exception is logged and gives defaultValue.
        /// </summary>
        public static string GetServiceAccount(string defaultValue)
        {
            LogHelper.logDebug("GetServiceAccount", "Starting");

            try
            {

                string serviceAccountType;
                string serviceName = "CrossFire";
                string serviceLogonAccount = string.Empty;
                // Queries WMI Win32_Service for the service named in serviceName and keeps the
                // StartName of each match. Windows service names are unique, so at most one match
                // is kept.
                ManagementObjectSearcher mo = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_Service WHERE Name = '{0}'", serviceName));
                ManagementObjectCollection services = mo.Get();
                if (services != null)
                {
                    foreach (ManagementObject sc in services)
                    {
                        serviceLogonAccount = sc.GetPropertyValue("StartName").ToString();
                    }
                }
                // LocalSystem, in any casing, gives "1". Anything else gives "2", including an
                // empty name when no such service exists. A null StartName makes ToString throw,
                // and the catch returns defaultValue.
                if (serviceLogonAccount.Equals("LocalSystem", StringComparison.InvariantCultureIgnoreCase))
                {
                    LogHelper.log("GetServiceAccount", "Server account is LocalSystem");
                    serviceAccountType = "1";
                }
                else
                {
                    LogHelper.log("GetServiceAccount", "Server account is Windows Login: " + serviceLogonAccount);
                    serviceAccountType = "2";
                }

                return serviceAccountType;
            }
            catch (Exception exErr)
            {
                LogHelper.log("GetServiceAccount", "ERROR: " + exErr.Message);
                return defaultValue;
            }
        }
        /// <summary>
        /// Answers from the web client's registry key. When the key is missing or an exception
        /// occurs, defaultValue is returned, and a blank answer is also replaced by it. Names
        /// without a branch leave the default in place.
        /// </summary>
        public static string GetVictorWebClientUpgradeValues(string paramName, string defaultValue)
        {
            var uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb";

            string value = defaultValue;

            try
            {
                if (RegistryHelper.KeyExist(uninstallRegistryPath))
                {
                    if (paramName == "Install Path")
                    {
                        value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "InstallLocation");
                        LogHelper.log("Victor Web Client Update - InstallLocation is ", value);
                    }

                    if (paramName == "Protocol")
                    {

                        if (DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled)
                        {
                            Version installedVersion = DashboardComponents.Features[ComponentId.VictorWebClient].VersionInstalled;
                            Version thresholdVersion = new Version(3, 81, 0, 0);

                            if (installedVersion != null && installedVersion < thresholdVersion)
                            {
                                value = "HTTP";
                            }
                            else
                            {
                                value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            }
                        }
                        LogHelper.log("Victor Web Client Update - Protocol is ", value);
                    }

                    if (paramName == "ServerName")
                    {
                        value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                        if (string.IsNullOrEmpty(value))
                        {

                            // A missing ServerName under the first key falls back to the
                            // Wow6432Node WebClient key, read only if that key exists.
                            uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Ralsavio Electronics Corporation\WebClient";

                                if (RegistryHelper.KeyExist(uninstallRegistryPath))
                                {

                                    value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                                }

                        }
                        LogHelper.log("CCure Web Client Update - ServerName is ", value);
                    }

                    if (paramName == "PortNumber")
                    {
                        // The raw registry text is returned; LoadParameters supplies 80 as the
                        // default.
                        value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                        LogHelper.log("Victor Web Client Update - Protocol is ", value);
                    }
                    if (paramName == "ClientName")
                    {
                        // The client name comes from the Brand registry value: a Brand equal to
                        // the literal checked here gives the brand constant from CcureNameHelper,
                        // and any other Brand gives the literal "victor".
                        value = "victor";
                        if (RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb", "Brand") == "LORMEZA")
                            value = CcureNameHelper.CCUREBRANDNAME;
                    }
                
                    return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
                }

                return defaultValue;

            }

            catch (Exception ex)
            {
                LogHelper.log("GetVictorWebClientUpgradeValues", $"Exception {ex.Message} Looking for paramName {paramName}");
                
            }
            return defaultValue;

        }

        /// <summary>
        /// Reads settings of the CCure web client. When isOldCCureWebInstalled is true, it uses the
        /// older client's registry key and registry values. Otherwise it uses the CCure Web key
        /// plus the installer_settings.js file under the recorded install folder. A missing key, a
        /// blank result or an exception gives defaultValue.
        /// </summary>
        public static string GetCCureWebClientUpgradeValues(string paramName, string defaultValue)
        {

            string uninstallRegistryPath = string.Empty;
            if (Dashboard.Helpers.Global.isOldCCureWebInstalled())
            {
                uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\victorWeb";
            }
            else
            {
                uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\CCure Web";
            }
            var installerConfigPath = String.Empty;
            // The install location is read before the try. If this read throws, the exception
            // reaches the caller instead of becoming defaultValue.
            var ccureWebClientInstallPath = Dashboard.Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "InstallLocation");
            if (!String.IsNullOrEmpty(ccureWebClientInstallPath))
            {
                // With no recorded location, installerConfigPath stays empty, File.Exists fails
                // below, and the missing file is logged.
                installerConfigPath = Path.Combine(ccureWebClientInstallPath, @"CCure Web\server\installer_settings.js");
            }
            string value = defaultValue;
            string useHttps = string.Empty;
            string defaultVasDevice = string.Empty;
            string portNumberString = string.Empty;
            var protocol = string.Empty;

            try
            {
                if (RegistryHelper.KeyExist(uninstallRegistryPath))
                {
                    if (paramName == "Install Path")
                    {
                        value = ccureWebClientInstallPath;
                        LogHelper.log("CCure Web Client Update - InstallLocation is ", value);
                    }
                    if (Dashboard.Helpers.Global.isOldCCureWebInstalled())
                    {
                        if (paramName == "Protocol")
                        {
                            if (DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled)
                            {
                                Version installedVersion = DashboardComponents.Features[ComponentId.CCureWebClient].VersionInstalled;
                                Version thresholdVersion = new Version(3, 81, 0, 0);

                                if (installedVersion != null && installedVersion < thresholdVersion)
                                {
                                    value = "HTTP";
                                }
                                else
                                {
                                    value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                                }
                            }
                            LogHelper.log("CCure Web Client Update - Protocol is ", value);

                        }
                        if (paramName == "PortNumber")
                        {
                            value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            LogHelper.log("CCure Web Client Update - Protocol is ", value);
                        }
                        if (paramName == "ServerName")
                        {
                            value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            LogHelper.log("CCure Web Client Update - ServerName is ", value);
                        }
                        if (paramName == "USEHTTPS")
                        {
                            useHttps = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            // In the registry branch, only the exact text HTTP maps to "0"; any
                            // other value, including a missing one, gives "1".
                            if (useHttps == "HTTP")
                            {
                                value = "0";
                            }
                            else
                            {
                                value = "1";
                            }
                            LogHelper.log("CCure Web Client Update - Protocol is ", value);
                        }
                    }
                    else
                    {
                        if (File.Exists(installerConfigPath))
                        {
                            var lines = File.ReadAllLines(installerConfigPath);
                            foreach (var line in lines)
                            {

                                // Each line holding both a period and an equals sign is parsed as
                                // name = value. The name runs from after the first period up to
                                // the next equals sign; the value is everything after the first
                                // equals sign, trimmed, with quotes and semicolons removed.
                                // Example: "config.useHttps = true;" gives key usehttps and value
                                // true. A line where no equals sign follows the first period makes
                                // Substring throw, which ends the scan with defaultValue.
                                if (line.Contains(".") && line.Contains("="))
                                {
                                    var parameterName = line.Substring(line.IndexOf(".") + 1);
                                    parameterName = parameterName.Substring(0, parameterName.IndexOf("="));
                                    var parameterValue = line.Trim().Substring(line.Trim().IndexOf("=") + 1).Trim();
                                    if (parameterValue.Contains("'"))
                                    {
                                        parameterValue = parameterValue.Replace("'", string.Empty);
                                    }
                                    if (parameterValue.Contains(";"))
                                    {
                                        parameterValue = parameterValue.Replace(";", string.Empty);
                                    }

                                    var param = parameterName.Trim().ToLower();
                                    // Only the usehttps, webservicedevice and webserviceport keys
                                    // are captured, matched in lower case. Keys without a case are
                                    // written to the console.
                                    switch (param)
                                    {
                                        case "useipv6":
                                            var ipVal = parameterValue.Trim();
                                            break;
                                        case "usehttps":
                                            useHttps = parameterValue.Trim();
                                            break;
                                        case "webservicedevice":
                                            defaultVasDevice = parameterValue.Trim();
                                            break;
                                        case "webserviceport":
                                            portNumberString = parameterValue.Trim();
                                            break;

                                        default:
                                            Console.WriteLine("Parameter not found: " + parameterName.ToLower() + ", value " + parameterValue);
                                            break;
                                    }

                                    // The requested result is recomputed after every parsed line
                                    // from what has been captured so far, and captured values
                                    // persist, so the state after the last parsed line decides.
                                    // Protocol is HTTPS only when usehttps is exactly "true".
                                    if (paramName == "Protocol")
                                    {
                                        value = useHttps == "true" ? "HTTPS" : "HTTP";
                                        LogHelper.log("CCure Web Client Update - Protocol is ", value);
                                    }
                                    if (paramName == "PortNumber")
                                    {
                                        // Until a webserviceport line has been seen, this value is
                                        // empty, and the final check replaces it with
                                        // defaultValue.
                                        value = portNumberString;
                                        LogHelper.log("CCure Web Client Update - Protocol is ", value);
                                    }
                                    if (paramName == "USEHTTPS")
                                    {
                                        // Only the exact text false gives "0", so a file with
                                        // parsed lines but no usehttps entry yields "1". If no
                                        // line parses at all, the default stays.
                                        if (useHttps == "false")
                                        {
                                            value = "0";
                                        }
                                        else
                                        {
                                            value = "1";
                                        }
                                        LogHelper.log("CCure Web Client Update - Protocol is ", value);
                                    }
                                    if (paramName == "ServerName")
                                    {
                                        value = defaultVasDevice;
                                        LogHelper.log("CCure Web Client Update - ServerName is ", value);
                                    }

                                }
                            }
                        }
                        else
                        {
                            LogHelper.log("GetCCureWebClientUpgradeValues", " File Not Found " + installerConfigPath);
                        }
                    }
                    return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
                }

                return defaultValue;

            }

            catch (Exception ex)
            {
                LogHelper.log("GetCCureWebClientUpgradeValues", $"Exception {ex.Message} Looking for paramName {paramName}");

            }
            return defaultValue;

        }


        /// <summary>
        /// Works like GetCCureWebClientUpgradeValues for the portal, with its own registry key, its
        /// own installer_settings.js under the portal folder, and its own installed version for the
        /// protocol check. The choice between the registry branch and the file branch still follows
        /// isOldCCureWebInstalled, which concerns the older web client, not the portal.
        /// </summary>
        public static string GetCCurePortalClientUpgradeValues(string paramName, string defaultValue)
        {

            var uninstallRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\CCure Portal";
            var installerConfigPath = String.Empty;
            var ccureWebClientInstallPath = Dashboard.Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, "InstallLocation");
            if (!String.IsNullOrEmpty(ccureWebClientInstallPath))
            {
                installerConfigPath = Path.Combine(ccureWebClientInstallPath, @"CCure Portal\server\installer_settings.js");
            }
            string value = defaultValue;
            string useHttps = string.Empty;
            string defaultVasDevice = string.Empty;
            string portNumberString = string.Empty;
            var protocol = string.Empty;

            try
            {
                if (RegistryHelper.KeyExist(uninstallRegistryPath))
                {
                    if (paramName == "Install Path")
                    {
                        value = ccureWebClientInstallPath;
                        LogHelper.log("CCure Portal Update - InstallLocation is ", value);
                    }
                    if (Dashboard.Helpers.Global.isOldCCureWebInstalled())
                    {
                        if (paramName == "Protocol")
                        {
                            if (DashboardComponents.Features[ComponentId.CCPortal].IsInstalled)
                            {
                                Version installedVersion = DashboardComponents.Features[ComponentId.CCPortal].VersionInstalled;
                                Version thresholdVersion = new Version(3, 81, 0, 0);

                                if (installedVersion != null && installedVersion < thresholdVersion)
                                {
                                    value = "HTTP";
                                }
                                else
                                {
                                    value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                                }
                            }
                            LogHelper.log("CCure Portal Update - Protocol is ", value);

                        }
                        if (paramName == "PortNumber")
                        {
                            value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            LogHelper.log("CCure Portal Update - Protocol is ", value);
                        }
                        if (paramName == "ServerName")
                        {
                            value = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            LogHelper.log("CCure Portal Update - ServerName is ", value);
                        }
                        if (paramName == "USEHTTPS")
                        {
                            useHttps = Helpers.RegistryHelper.GetRegString(uninstallRegistryPath, paramName);
                            if (useHttps == "HTTP")
                            {
                                value = "0";
                            }
                            else
                            {
                                value = "1";
                            }
                            LogHelper.log("CCure Portal Update - Protocol is ", value);
                        }
                    }
                    else
                    {
                        if (File.Exists(installerConfigPath))
                        {
                            var lines = File.ReadAllLines(installerConfigPath);
                            foreach (var line in lines)
                            {

                                // The same name = value line parsing as the web-client reader
                                // applies here, including the throw, and the fallback to
                                // defaultValue, when no equals sign follows the first period.
                                if (line.Contains(".") && line.Contains("="))
                                {
                                    var parameterName = line.Substring(line.IndexOf(".") + 1);
                                    parameterName = parameterName.Substring(0, parameterName.IndexOf("="));
                                    var parameterValue = line.Trim().Substring(line.Trim().IndexOf("=") + 1).Trim();
                                    if (parameterValue.Contains("'"))
                                    {
                                        parameterValue = parameterValue.Replace("'", string.Empty);
                                    }
                                    if (parameterValue.Contains(";"))
                                    {
                                        parameterValue = parameterValue.Replace(";", string.Empty);
                                    }

                                    var param = parameterName.Trim().ToLower();
                                    switch (param)
                                    {
                                        case "useipv6":
                                            var ipVal = parameterValue.Trim();
                                            break;
                                        case "usehttps":
                                            useHttps = parameterValue.Trim();
                                            break;
                                        case "webservicedevice":
                                            defaultVasDevice = parameterValue.Trim();
                                            break;
                                        case "webserviceport":
                                            portNumberString = parameterValue.Trim();
                                            break;

                                        default:
                                            // Keys without a case are logged here, while the
                                            // web-client reader writes them to the console.
                                            LogHelper.log("Parameter not found: " + parameterName.ToLower(), "value " + parameterValue);
                                            break;
                                    }

                                    if (paramName == "Protocol")
                                    {
                                        value = useHttps == "true" ? "HTTPS" : "HTTP";
                                        LogHelper.log("CCure Portal Update - Protocol is ", value);
                                    }
                                    if (paramName == "PortNumber")
                                    {
                                        value = portNumberString;
                                        LogHelper.log("CCure Portal Update - Protocol is ", value);
                                    }
                                    if (paramName == "USEHTTPS")
                                    {
                                        if (useHttps == "false")
                                        {
                                            value = "0";
                                        }
                                        else
                                        {
                                            value = "1";
                                        }
                                        LogHelper.log("CCure Portal Update - Protocol is ", value);
                                    }
                                    if (paramName == "ServerName")
                                    {
                                        value = defaultVasDevice;
                                        LogHelper.log("CCure Portal Update - ServerName is ", value);
                                    }

                                }
                            }
                        }
                        else
                        {
                            LogHelper.log("GetCCurePortalClientUpgradeValues", " File Not Found " + installerConfigPath);
                        }

                    }
                    return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
                }

                return defaultValue;

            }

            catch (Exception ex)
            {
                LogHelper.log("GetCCurePortalClientUpgradeValues", $"Exception {ex.Message} Looking for paramName {paramName}");

            }
            return defaultValue;

        }


        /// <summary>
        /// Supplies values for the web client that come from other components or from the media
        /// type, not from the client's own earlier installation. Names without a branch return
        /// defaultValue.
        /// </summary>
        public static string GetVictorWebClientInstallParam(string paramName, string defaultValue)
        {
            string value = defaultValue;


            if (paramName == "License Manager")
            {
                LogHelper.log("GetVictorWebClientInstallParam", " License Manager ");
                // RUNLMGR="yes" is returned only for the web-only media type. Otherwise
                // defaultValue is returned, which LoadParameters passes as an empty string.
                if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorWebOnly)
                {
                    value = "RUNLMGR=\"yes\"";
                }
                    
                LogHelper.log("Victor Web Client Update", $" License Manager param string {value} ");
                return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
            }

            if (paramName == "WebServiceUsername")
            {
                string username = "";

                // The account comes from the first source that applies. In order: an installed
                // application server's recorded domain and user; an installed web service's; the
                // application-server local-service entry if that server is selected for install;
                // the web-service user entry if that service is selected; otherwise defaultValue.
                // Example: recorded domain CORP and user svc give CORP\svc.
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
                {
                    username = GetServerUpgradeValues("Domain Name", Environment.UserDomainName)
                            + "\\" + GetServerUpgradeValues("Username", Environment.UserName);
                }
                else if (DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled)
                {
                    username = GetVwsUpgradeValues("Domain Name", Environment.UserDomainName)
                        + "\\" + GetVwsUpgradeValues("Username", Environment.UserName);
                }
                else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    // When called while LoadParameters is still building its array, this lookup
                    // sees an empty list, so param is null and the name stays empty.
                    var param = ParamComponents.Parameters.FirstOrDefault(c=> c.Name== ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));

                    if (param != null)
                        username = param.Value.Trim();
                }
                else if (DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall)
                {
                    username = Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
                }
                else
                    username = defaultValue;

                return username;
            }
            return defaultValue;
        }


        public static string GetWebClientInstallParam(string paramName, string defaultValue)
        {
            string value = defaultValue;


            if (paramName == "License Manager")
            {
                LogHelper.log("GetCCureWebClientInstallParam", " License Manager ");
                if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorWebOnly)
                    {
                    value = "RUNLMGR=\"yes\"";
                }


                LogHelper.log("CCure Web Client Update", $" License Manager param string {value} ");
                return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
            }

            if (paramName == "WebServiceUsername")
            {
                string username = "";

                // Same cascade as in GetVictorWebClientInstallParam. Of the two
                // selected-for-install branches, the first returns an empty name when called
                // during the array build in LoadParameters.
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
                {
                    username = GetServerUpgradeValues("Domain Name", Environment.UserDomainName)
                            + "\\" + GetServerUpgradeValues("Username", Environment.UserName);
                }
                else if (DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled)
                {
                    username = GetVwsUpgradeValues("Domain Name", Environment.UserDomainName)
                        + "\\" + GetVwsUpgradeValues("Username", Environment.UserName);
                }
                else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    var param = ParamComponents.Parameters.FirstOrDefault(c => c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));

                    if (param != null)
                        username = param.Value.Trim();
                }
                else if (DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall)
                {
                    username = Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
                }
                else
                    username = Environment.UserDomainName + "\\" + Environment.UserName;

                return username;
            }
            return defaultValue;
        }



        /// <summary>
        /// Reads the server address from the client's config script under the common application
        /// data folder. If the file is missing or holds no ip entry, the default is returned.
        /// </summary>
        public static string GetElectronInstallParam(string paramName, string defaultValue)
        {
            string value = defaultValue;


            if (paramName == "VAS_IP")
            {
                // The file is ccure_config.js in a fixed Config subfolder of
                // CommonApplicationData. If the file is absent, the default is returned.
                var configPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "Config"), "ccure_config.js");
                if (File.Exists(configPath))
                {
                    LogHelper.log("Electron Client upgrade - Config File Location is ", configPath);
                    using (StreamReader reader = new StreamReader(configPath, System.Text.Encoding.UTF8))
                    {
                        string startString = "ip: '";
                        string endString = "',";

                        string fileContent = reader.ReadToEnd();
                        int startIndex = fileContent.IndexOf(startString) + startString.Length;
                        int endIndex = startIndex >= startString.Length ? fileContent.IndexOf(endString, startIndex) : -1;

                        if (endIndex >= 0)
                            value = fileContent.Substring(startIndex, endIndex - startIndex);
                    }

                }

            }

            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }
        /// <summary>
        /// Both probes query features of the language-pack product, and INSTALL_SERVER is included
        /// whenever either client feature is found. With neither found, null is returned, so the
        /// ULPAddLocal entry's Value is null, not empty.
        /// </summary>
        public static string GetULPAddLocalValue()
        {
            bool CCURE = OptionIsInstalled("ULPCCure");
            bool VICTOR = OptionIsInstalled("ULPVictor");
            if (CCURE && VICTOR)
                return "INSTALL_SERVER,INSTALL_CCLIENT,INSTALL_VICTORCLIENT";
            else if (CCURE)
                return "INSTALL_SERVER,INSTALL_CCLIENT";
            else if (VICTOR)
                return "INSTALL_SERVER,INSTALL_VICTORCLIENT";
            else
                return null;
        }
        /// <summary>
        /// Retrive the Mac Address with the most traffic on PC.
        /// </summary>
        /// <returns>Mac Address of Card with most traffic</returns>
        
        public static string GetDefaultMACAddress()
        {
            string compName = SystemInformation.ComputerName;
            try
            {

                // Sums bytes sent and received for each interface that is up, keyed by its
                // physical address. Two interfaces reporting the same address overwrite each
                // other, and the last one is kept.
                Dictionary<string, long> macAddresses = new Dictionary<string, long>();
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Returns connection status
                    if (n.OperationalStatus == OperationalStatus.Up)
                        // Return nic and network traffic
                        macAddresses[n.GetPhysicalAddress().ToString()] = n.GetIPStatistics().BytesSent + n.GetIPStatistics().BytesReceived;
                }
                // Order by most traffic
                long maxValue = 0;
                string mac = "";
                foreach (var pair in macAddresses)
                {
                    // Strict greater-than keeps the first address on a tie, and an address with
                    // zero traffic is never chosen. So with no traffic at all, or no interface up,
                    // the serial is empty.
                    if (pair.Value > maxValue)
                    {
                        mac = pair.Key;
                        maxValue = pair.Value;
                    }
                }

                string formattedMac = mac;
                int offset = 0;
                // Inserts a colon before every pair after the first, with offset tracking the
                // colons already added. Example: 001A2B3C4D5E gets colons at positions 2, 5, 8, 11
                // and 14, giving 00:1A:2B:3C:4D:5E.
                for (int i = 2; i < mac.Length; i += 2)
                    formattedMac = formattedMac.Insert(i + offset++, ":");
                return formattedMac;

            }
            catch (Exception ex)
            {
                // Any failure in the network APIs is logged, and the serial is empty.
                LogHelper.log("GetMACAddress ManagementException", ex.Message);
            }


            return string.Empty;
        }

        public static string GetLocalIPAddress()
        {            
            try
            {
                foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {

                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return $"https://{ip.ToString()}:5000";
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.log("GetLocalIPAddress", ex.Message);
            }

            return string.Empty;

        }

        /// <summary>
        /// Two flags per optional client feature: whether it is installed and whether it is
        /// selected for install. LoadParameters sets both from the installed state.
        /// </summary>
        internal class VictorOptions
        {
            internal bool IsSelectedForInstall;
            internal bool IsInstalled;
        };

        /// <summary>
        /// Shared, mutable state keyed by client option and pre-filled with all three options, so
        /// the indexer lookups in LoadParameters always find their key. A new run of LoadParameters
        /// updates the existing objects instead of rebuilding the dictionary.
        /// </summary>
        internal static Dictionary<VictorClientOptions, VictorOptions> VictorClientOptionsSelected
            = new Dictionary<VictorClientOptions, VictorOptions>()
            {
                { VictorClientOptions.CcureIntegration, new VictorOptions()},
                { VictorClientOptions.Pos, new VictorOptions()},
                { VictorClientOptions.RemoteAccess, new VictorOptions()}
            };
        internal enum VictorClientOptions { CcureIntegration, Pos, RemoteAccess }

        /// <summary>
        /// Selects which value GetVictorExpressUpgradeValues reads from the uninstall entry.
        /// </summary>
        internal enum VictorExpressUpgradeValues
        {
            InstallPath,
            Database
        }
        public static Dictionary<String, string> IsSqllocal =

        new Dictionary<String, string>();

        /// <summary>
        /// Selects which value GetGoUpgradeValues derives from the IIS application pool; a value
        /// outside these three returns the caller's default.
        /// </summary>
        private enum GoUpgradeParameters
        {
            Username,
            Domain,
            LocalServiceAccount
        }
    }
}
