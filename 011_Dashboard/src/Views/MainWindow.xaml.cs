/*
 * Sets up the installer's main window, decides what the installer does at startup, and then drives
 * screen-to-screen navigation. The constructor loads the shared resources, builds the window title
 * from the install media type and from which install files exist, and applies any feature and
 * parameter choices given on the command line. A silent run then validates the chosen features,
 * installs them and ends the process with an exit code, so no screen is ever shown. Otherwise the
 * constructor picks a first screen from the OS check, the upgrade, repair or fresh-install state,
 * and the media type. Every move goes through OnMove_NextScreen or OnMove_BackScreen, which share
 * the NavigationBreadCrumbs stack with the key handler. CreateDisplayScreen builds the page and
 * assigns it to CurrentScreen, which rewires the page's navigation events to this window.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;

namespace Dashboard.Views
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Native handle of this window. It is set in Window_Loaded_1 once WPF has created the
        /// handle. It stays IntPtr.Zero before that, or if reading the handle throws. It is static
        /// and internal so other code can read it without a reference to the window.
        /// </summary>
        internal static IntPtr MainHwnd = IntPtr.Zero;
        /// <summary>
        /// A single EULA page is created with the window and reused every time the Eula screen is
        /// shown, so anything set on it (such as the agree note text) persists across visits. Every
        /// other page is built new on each navigation.
        /// </summary>
        private EulaDisplayPage _eulaDisplay = new EulaDisplayPage();
        /// <summary>
        /// Version text joined into several window titles. It is also the fallback when a title's
        /// installer version cannot be read.
        /// </summary>
        private const string VICTOR_VERSION_NUMBER = "9.9";
        private const string CCURE_VERSION_NUMBER = "9.9";

        /// <summary>
        /// Runs every startup decision. Each exit path either calls Environment.Exit, closes the
        /// window, or loads exactly one first screen through OnMove_NextScreen.
        /// </summary>
        public MainWindow()
        {
            // Clearing first means only the five dictionaries below supply application resources.
            // When keys collide, WPF takes the last merged dictionary that defines the key, so the
            // order of these Add calls matters.
            System.Windows.Application.Current.Resources.MergedDictionaries.Clear();
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Views/Resources/ColorSchemeDefault.xaml", UriKind.RelativeOrAbsolute) });
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Views/Resources/MainDictionary.xaml", UriKind.RelativeOrAbsolute) });
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Views/Spinner/RenvenorSpinner.xaml", UriKind.RelativeOrAbsolute) });
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Views/Resources/CalendarTemplate.xaml", UriKind.RelativeOrAbsolute) });
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/XceedWpfToolkit/Themes/Generic2.xaml", UriKind.RelativeOrAbsolute) });
            // Must come after the merge so resource lookups in the XAML resolve. It must also come
            // before txtTitle is touched below, because that element exists only once the XAML is
            // loaded.
            InitializeComponent();

            var os = System.Environment.OSVersion;
            LogHelper.log("Main", "Detected operating system: " + os.ToString() + " (Major=" + os.Version.Major + " Minor=" + os.Version.Minor + ")");

            // The title chain takes the first branch that matches. An existing FireFramework
            // install file outranks every media type. For example, with no such file and a media
            // type of ADSDKSetup64, the title becomes the ADSDKSetup resource text followed by "
            // x64".
            if (Models.DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
            {
                this.txtTitle.Text = "victorFire " + VICTOR_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
                this.Title = "victorFire " + VICTOR_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetupFull)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.ADSDKSetupFull;
                this.Title = Dashboard.Properties.Resources.ADSDKSetupFull;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetupFull64)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.ADSDKSetupFull + " x64";
                this.Title = Dashboard.Properties.Resources.ADSDKSetupFull + " x64";
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetup)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.ADSDKSetup;
                this.Title = Dashboard.Properties.Resources.ADSDKSetup;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetup64)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.ADSDKSetup + " x64";
                this.Title = Dashboard.Properties.Resources.ADSDKSetup + " x64";
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKRedistFull)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.ADSDKRedistFullSetup;   
                this.Title = Dashboard.Properties.Resources.ADSDKRedistFullSetup;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.AMAGOnly)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.AMAGIntegration;
                this.Title = Dashboard.Properties.Resources.AMAGIntegration;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly)
            {
                this.txtTitle.Text = Dashboard.Properties.Resources.CCureWebvictorWebService;
                this.Title = Dashboard.Properties.Resources.CCureWebvictorWebService;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.VictorClientOnly)
            {
                this.txtTitle.Text = "victor Unified Client " + VICTOR_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;  
                this.Title = "victor Unified Client " + VICTOR_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCurePartnersSDK)
            {
                this.txtTitle.Text = CcureNameHelper.CCUREBRANDNAME + " 9000 Connected Partner Program Kit ";
                this.Title = CcureNameHelper.CCUREBRANDNAME + " 9000 Connected Partner Program Kit ";
            }
            else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.victorPartnersSDK)
            {
                this.txtTitle.Text = "victor " + VICTOR_VERSION_NUMBER + " + " + CcureNameHelper.CCUREBRANDNAME + " 9000 v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer + " : Victor Partner's SDK ";
                this.Title = "victor " + VICTOR_VERSION_NUMBER + " + " + CcureNameHelper.CCUREBRANDNAME + " 9000 v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer + " : Victor Partner's SDK ";
            }
            else if (Models.DashboardComponents.Features[ComponentId.Ccure9000Client].InstallFileExists == false &&
                Models.DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallFileExists == true)
            {
                this.txtTitle.Text = "victor " + VICTOR_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
                this.Title = "victor " + VICTOR_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
            }
            else if (Models.DashboardComponents.Features[ComponentId.Ccure9000Client].InstallFileExists == true && Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CcureOnly)
            {
                this.txtTitle.Text = "CCure 9000 Client v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer + " ";
                this.Title = "CCure 9000 Client v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer + " ";
            }
            else
            {
                this.txtTitle.Text = "victor " + VICTOR_VERSION_NUMBER + " + " + CcureNameHelper.CCUREBRANDNAME + " 9000 v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
                this.Title = "victor " + VICTOR_VERSION_NUMBER + " + " + CcureNameHelper.CCUREBRANDNAME + " 9000 v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
            }

            // Command-line features are parsed before the help and silent checks. An unknown
            // feature or parameter ends the process with InvalidSilentCommand even when help was
            // also asked for.
            if (Helpers.Global.HasFeaturesInCommandLine())
            {
                // Parse command line into Arguments in arguments list
                List<Dashboard.Helpers.Argument> Arguments = new List<Helpers.Argument>();
                CommandLineParser parser = new CommandLineParser();
                // Fills Arguments from the raw process arguments. Each Argument carries a Name, a
                // Value and its own SubArguments, as the loop below uses them.
                parser.ParseArgumentList(Environment.GetCommandLineArgs(), Arguments);

                // Upper-cased names of every ComponentId member. This makes the feature test below
                // case-insensitive, so a value of "sqlserver" is accepted for
                // ComponentId.SqlServer.
                string[] featureIds = Enum.GetNames(typeof(Models.ComponentId))
                                                        .Select(c => c.ToUpper()).ToArray();


                // Each argument is feature or "Source"
                foreach (var silentFeature in Arguments.Where(c => !c.Name.Equals("Source", StringComparison.InvariantCultureIgnoreCase)
                        && !c.Name.Equals("Upgrade", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Every argument except Source and Upgrade must name a component in its Value.
                    // Any other value ends the process at once with InvalidSilentCommand, without
                    // processing later arguments.
                    if (featureIds.Contains(silentFeature.Value.ToUpper()))
                    {
                        // Finds the Features entry whose key name matches the argument value
                        // ignoring case, and marks it for install. This needs Features to hold an
                        // entry for the named component.
                        var feature = Models.DashboardComponents.Features.First(c => c.Key.ToString().Equals(silentFeature.Value, StringComparison.InvariantCultureIgnoreCase));
                        feature.Value.IsSelectedForInstall = true;

                        foreach (var subArgument in silentFeature.SubArguments)
                        {
                            // Just go through all parameters, see if name matches and parameter is pertinent to that feature.
                            var parameter = Models.ParamComponents.Parameters.FirstOrDefault(c => c.Name.ToString().Equals(subArgument.Name, StringComparison.InvariantCultureIgnoreCase)
                                                                                        && c.ComponentFormat.Keys.Contains(feature.Key));
                            // A sub-argument is accepted only if a parameter of that name exists
                            // and its ComponentFormat keys include this feature. A parameter name
                            // that is valid only for some other feature therefore also ends the
                            // process with InvalidSilentCommand.
                            if (parameter == null)
                            {
                                // Command Line not valid - exit application
                                System.Environment.Exit((int)InstallationService.InstallReturnCodes.InvalidSilentCommand);
                                return;
                            }
                            

                            // The raw command-line text is stored first. For the secret parameters
                            // listed next, it is then replaced by the result of DecryptText,
                            // except for EncryptionPassPhrase.
                            parameter.Value = subArgument.Value;

                            // For exactly these seven parameter names, the command-line value is
                            // passed through DecryptText. Only the parameter name is logged, never
                            // its value.
                            if (parameter.Name.ToString() == "VasServicePassword" || parameter.Name.ToString() == "WebServicePassword" 
                                || parameter.Name.ToString() == "UnifiedWebClientAdminPassword"
                                || parameter.Name.ToString() == "UnifiedWebClientAdminPasswordReenter"
                                || parameter.Name.ToString() == "EncryptionPassPhrase"
                                ||parameter.Name.ToString() == "VictorWebClientAdminPasswordReenter"
                                || parameter.Name.ToString() == "VictorWebClientAdminPassword")
                            {

                                string encryptedValue = SharedUtils.Helpers.EncryptionUtils.DecryptText(parameter.Value.ToString());
                                LogHelper.log("CommandLineArguments ", "password detected: " + parameter.Name.ToString());
                                // For EncryptionPassPhrase, the DecryptText result goes to
                                // Global.EncryptionPassPhrase and parameter.Value keeps the text
                                // as given. For the other six, the parameter itself receives the
                                // result.
                                if (parameter.Name.ToString() == "EncryptionPassPhrase")
                                {
                                    Helpers.Global.EncryptionPassPhrase = encryptedValue;
                                }
                                else
                                {
                                    parameter.Value = encryptedValue;
                                }


                            }

                        }
                    }
                    else
                    {
                        // Command Line not valid - exit application
                        System.Environment.Exit((int)InstallationService.InstallReturnCodes.InvalidSilentCommand);
                        return;
                    }
                }
            }

            // Help is checked only after parsing succeeds. It then skips the silent path, the OS
            // check and all upgrade routing.
            if (Helpers.Global.CommandLineHelpRequested())
            {
                // Go Straight to command line help screen without validating anything.
                OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.CommandLineHelp });
                return;
            }

            // The silent path never hands control to the UI. Each of its branches ends in
            // Environment.Exit, with 0, InvalidSilentCommand, ErrorInValidation or the code
            // returned by InstallNow.
            if (Helpers.Global.IsSilentInstall())
            {
                Helpers.LogHelper.logDebug("SilentInstall", "Silent Install Started");
                Helpers.HtmlLogHelper.createHtmlLog("SilentInstall", "Silent Install Started ", "");
                Helpers.HtmlLogHelper.createHtmlLog("SilentInstall", "Commendline Argument is: ", string.Join(" ", Environment.GetCommandLineArgs()));
                // Collapsing the window keeps it out of sight while the install runs inside the
                // constructor.
                this.Visibility = Visibility.Collapsed;
                Helpers.Global.IsIISConfigured = false;

                // If /Upgrade then any non-upgradeable features get deselected
                if (Environment.GetCommandLineArgs().Any(c => c.ToUpper().StartsWith("/UPGRADE")))
                {

                    // Keeps features whose InstallType is Upgrade, leaving out SqlServer, and then
                    // narrows them to the eight keys listed. For example, if only SqlServer and a
                    // component outside that list report Upgrade, the array ends empty and the
                    // process exits with 0.
                    var upgradeableFeatures = Models.DashboardComponents.Features.Where(c => c.Value.InstallType == Models.InstallTypes.Upgrade && c.Key != ComponentId.SqlServer).ToArray();

                   
                    upgradeableFeatures = upgradeableFeatures.Where(c => c.Key == ComponentId.Ccure9000Client ||
                                                                                    c.Key == ComponentId.VictorClient ||
                                                                                    c.Key == ComponentId.VictorApplicationServer ||
                                                                                    c.Key == ComponentId.VictorAutoUpdateServer ||
                                                                                    c.Key == ComponentId.CCUREAutoUpdateServer ||
                                                                                    c.Key == ComponentId.CcureGoWebService ||
                                                                                    c.Key == ComponentId.CcurePortalWeb ||
                                                                                    c.Key == ComponentId.CCPortal ).ToArray();

                    if (upgradeableFeatures.Any() == false)
                    {
                        // exit, there are no features that can be upgraded.
                        Helpers.LogHelper.log("SilentInstall", "Upgrade specified with no available applications to upgrade.");
                        Helpers.HtmlLogHelper.createHtmlLog("SilentInstall", "Upgrade specified with no available applications to upgrade.", "");
                        Helpers.LogHelper.log("SilentInstall", String.Format("Exiting with code {0}", 0));
                        Helpers.HtmlLogHelper.createHtmlLog("SilentInstall", string.Format("Exiting with code {0}", 0), "");
                        Environment.Exit(0);

                        return;
                    }

                    // If no features were selected, select all upgradeable features
                    if (Models.DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall) == false)
                    {
                        foreach (var feature in upgradeableFeatures)
                        {
                            feature.Value.IsSelectedForInstall = true;
                        }
                    }

                }

                

                // This page is created with null page arguments only to run SetInstallParameters.
                // It is never assigned to CurrentScreen or shown.
                ConfigurationPage configPage = new ConfigurationPage(null);
                // SetInstallParameters performs actual validation of install parameters (even when not upgrading)
                configPage.SetInstallParameters();

                string message = String.Empty;

                // One Validation object serves every check. message is overwritten by each call,
                // so the text logged on failure comes from the check that failed.
                Models.Validation val = new Models.Validation();

                bool continueInstallation = true;

                // The application server is validated first. SqlServer is then checked as its
                // dependency, but only when the server is selected and valid. If SqlServer is
                // itself selected, the loop below validates it again.
                if (continueInstallation && Models.DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    continueInstallation = val.IsComponentConfigValid(ComponentId.VictorApplicationServer, out message);
                    HtmlLogHelper.createHtmlLog("SilentInstall", "Validating victor Application Server", "");
                    if (continueInstallation == false)
                    {
                        HtmlLogHelper.createHtmlLog("SilentInstall", "victor Application Server configuration is not valid", message);
                    }
                    if (continueInstallation)
                    {
                        continueInstallation = val.IsComponentConfigValid(ComponentId.SqlServer, out message);
                        HtmlLogHelper.createHtmlLog("SilentInstall", "Validating SQL Server", "");
                        if (continueInstallation == false)
                        {
                            HtmlLogHelper.createHtmlLog("SilentInstall", "SQL Server configuration is not valid", message);
                        }
                    }
                }


                // Runs only if the server checks passed or were skipped. It validates every other
                // selected feature in dictionary order and stops at the first failure, leaving
                // continueInstallation false.
                if (continueInstallation)
                {
                    // Actual validation of component wil lbe performed acording to set parameters and install type

                    foreach (var feature in Models.DashboardComponents.Features.Where(feature => feature.Value.IsSelectedForInstall && feature.Value.ComponentID != ComponentId.VictorApplicationServer))
                    {
                        HtmlLogHelper.createHtmlLog("SilentInstall", "Validating ", feature.Value.DisplayName);
                        continueInstallation = val.IsComponentConfigValid(feature.Value.ComponentID, out message);
                        if (continueInstallation == false)
                        {
                            HtmlLogHelper.createHtmlLog("SilentInstall", "Validation failed for " + feature.Value.DisplayName, message);
                            break;
                        }
                    }
                }



                // Any failed check ends the process with ErrorInValidation before anything is
                // installed. message holds the text from the failing check.
                if (continueInstallation == false)
                {
                    LogHelper.log("SilentInstall", "Validation error: " + message);
                    LogHelper.log("SilentInstall", "Validation failed for current configuration");
                    System.Environment.Exit((int)InstallationService.InstallReturnCodes.ErrorInValidation);
                    return;
                }
                InstallationService service = new InstallationService();

                // Progress events are only logged. The handler reads just the name argument and
                // ignores the progress type, the percentage and the message.
                service.OnNewProgress += new NewProgressEventHandler((name, progressType, progressComplete, progressMessage) =>
                {
                    Helpers.LogHelper.log("SilentInstall", name);
                    Helpers.HtmlLogHelper.createHtmlLog("SilentInstall", name, "");
                });

                string output = String.Empty,xml = String.Empty;
                // Runs the install with SilentInstallWantsToContinueInstallation as the callback.
                // The returned code is logged, written to the HTML log and used as the process
                // exit code.
                InstallationService.InstallReturnCodes exitCode = service.InstallNow(true, SilentInstallWantsToContinueInstallation, out output, out xml);
                Helpers.LogHelper.log("SilentInstall", String.Format("Exiting with code {0}", exitCode));
                Helpers.HtmlLogHelper.createHtml("SilentInstall", exitCode.ToString());
                Helpers.HtmlLogHelper.createHtmlLog("SilentInstall", (exitCode).ToString(),"");
                System.Environment.Exit((int)exitCode);
                return;

            }

            // Silent runs and help requests return or exit before this point, so the OS check
            // applies only to interactive runs.
            if (Models.Validation.IsMinimumOs() == false)
            {
                OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.OsNotSupported });
                return;
            }

            // Both partner kit media types go straight to AdvancedSelection without the EULA or
            // any upgrade check.
            if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCurePartnersSDK ||
                Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.victorPartnersSDK)
            {
                // go directly to advanced select without EULA (acceptance is specified on command line and checked later)
                OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.AdvancedSelection });
                return;
            }

            // Check for upgrade
            if (IsUpgrade())
            {
                // An installed SS2Dashboard blocks any upgrade. This check comes before the
                // media-type checks, so it wins on every media type.
                if (Models.DashboardComponents.Features[Models.ComponentId.SS2Dashboard].IsInstalled)
                {
                    // Cannot upgrade - must run SS2 Uninstaller
                    OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.BlockedUpgrade });
                    return;
                }
                else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CcureOnly)
                {
                    // On CcureOnly media, an installed client goes to Configuration.
                    if (Models.DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled)
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.Configuration });
                        return;
                    }

                }
                else if (Models.DashboardComponents.Features.Any(c => c.Key == ComponentId.Ccure9000Client && c.Value.IsInstalled && c.Value.InstallType == InstallTypes.NotAllowed) ||
                         Models.DashboardComponents.Features.Any(c => c.Key == ComponentId.VictorApplicationServer && c.Value.IsInstalled))
                {
                    // Cannot upgrade - must run uninstall
                    OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.BlockedUpgrade });
                    return;
                }
                else
                {
                    // Every other upgrade goes to the Review screen.
                    OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.Review });
                    return;
                }

                return;
            }

            // && binds tighter than ||, so each line is one pair: a media type together with its
            // own component being installed. Any true pair opens QuickSelect.
            if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.UpdateRepositoryOnly && Models.DashboardComponents.Features[Models.ComponentId.IncUpdateRepository].IsInstalled ||
                Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CamFirmRepositoryOnly && Models.DashboardComponents.Features[Models.ComponentId.CamFirmRepository].IsInstalled ||
                Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ElectronClientOnly && Models.DashboardComponents.Features[Models.ComponentId.ElectronClient].IsInstalled ||
                Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.BodyWornCamera && Models.DashboardComponents.Features[Models.ComponentId.BodyWornCamera].IsInstalled  )
            {
                OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.QuickSelect });
            }
            else if (Models.DashboardComponents.Features[Models.ComponentId.VictorExpress].IsInstalled)
            {
                OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.QuickSelect });
            }
            else
            {
                // An interactive run with features on the command line opens Configuration with
                // RunValidationOnConfiurationScreen set, so the parsed values are checked on that
                // screen.
                if (Helpers.Global.HasFeaturesInCommandLine())
                {
                    OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.Configuration, PageArgs = new NavigationPageArgs{RunValidationOnConfiurationScreen = true} });
                    return;
                }
                // Check for Repair or blocked repair
                if (IsModify() || IsNotUpgradeable())
                {

                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.VictorWebOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.VictorExpressOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetup ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetupFull ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKRedistFull ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.UpdateRepositoryOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CamFirmRepositoryOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.UnifiedLanguagePackOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.AMAGOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetup64 ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ADSDKSetupFull64 ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ElectronClientOnly ||
                        Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly ||
                         Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.BodyWornCamera )
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.QuickSelect });
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CcureOnly)
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.Configuration });
                    }
                    else
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.AdvancedSelection });
                    }
                }
                // Must be a fresh install: Determine the DVD type
                else
                {
                    // Unknown media shows a warning built from the NoIsoType resource and the
                    // current directory, then closes the window without loading any screen.
                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.Unknown)
                    {
                        string messageText = Environment.CurrentDirectory; ;
                        MessageDialog.Show(String.Format(Dashboard.Properties.Resources.NoIsoType,messageText), "Warning");
                        this.Close();
                        return;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.VictorExpressOnly)
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.QuickSelect });
                    }
                    else if ((Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCureWebOnly))
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.AdvancedSelection });
                    }
                    else if ((Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly))
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.QuickSelect });
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCurePartnersSDK ||
                            Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.victorPartnersSDK)
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.AdvancedSelection });
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CcureOnly)
                    {
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.Configuration });
                    }
                    else
                    {
                        // Every fresh-install media type not matched above opens QuickSelect.
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = Models.NavigationPages.Main, DestinationPage = Models.NavigationPages.QuickSelect });
                    }
                }
            }
        }

        /// <summary>
        /// Callback passed to InstallNow on the silent path. It returns false for every install
        /// type it is given.
        /// </summary>
        internal bool SilentInstallWantsToContinueInstallation(Dashboard.Models.InstallTypes currentInstallType)
        {
            return false;
        }


        #region user control navigation method
        private UserControl _currentScreen;
        /// <summary>
        /// The setter detaches NextScreen and BackScreen from the old page before attaching them to
        /// the new one. Without that, an old page's events would still reach this window. Because
        /// the EULA page is reused, removing before adding also keeps it at one subscription per
        /// event.
        /// </summary>
        private UserControl CurrentScreen
        {
            get
            {
                return _currentScreen;
            }
            set
            {
                // Remove old events
                if (_currentScreen != null && _currentScreen is ICommonEvents)
                {
                    ((ICommonEvents)_currentScreen).NextScreen -= OnMove_NextScreen;
                    ((ICommonEvents)_currentScreen).BackScreen -= OnMove_BackScreen;
                }

                // Change user controls
                _currentScreen = value;
                // The grid holds only the current page, so clearing it before adding the new one
                // means one page is shown at a time.
                this.gridMain.Children.Clear();
                this.gridMain.Children.Add(_currentScreen);

                // Set new events
                if (_currentScreen is ICommonEvents)
                {
                    ((ICommonEvents)_currentScreen).NextScreen += OnMove_NextScreen;
                    ((ICommonEvents)_currentScreen).BackScreen += OnMove_BackScreen;
                }
            }
        }

        /// <summary>
        /// Every forward move pushes its NavigationArgs, including the first screen chosen in the
        /// constructor. The top of the stack therefore always describes the screen on display,
        /// which Window_KeyDown relies on.
        /// </summary>
        private void OnMove_NextScreen(Models.NavigationArgs navigationArgs)
        {
            // Add new screen to navigation bredcrumbs stack
            Models.Navigation.NavigationBreadCrumbs.Push(navigationArgs);

            // Load the user control of the next screen
            Models.NavigationPages nextScreen = navigationArgs.DestinationPage;
            CreateDisplayScreen(nextScreen, navigationArgs.PageArgs);
        }

        /// <summary>
        /// Going back pops the current screen's entry and rebuilds that entry's SourcePage. When
        /// leaving CommandLineHelp on a run that is not an upgrade, a second entry is popped, and
        /// the screen shown is the SourcePage of that lower entry.
        /// </summary>
        private void OnMove_BackScreen(Models.NavigationPages sender)
        {
            // Remove current screen from queue
            Models.NavigationArgs navigationArgsOfCurrentScreen = Models.Navigation.NavigationBreadCrumbs.Pop();

            if (sender == Models.NavigationPages.CommandLineHelp)
            {
                if (!IsUpgrade())
                {
                    navigationArgsOfCurrentScreen = Models.Navigation.NavigationBreadCrumbs.Pop();
                }
            }

            // Get last screen and create
            Models.NavigationPages lastScreen = navigationArgsOfCurrentScreen.SourcePage;
            object pageArgs = null;
            // The page arguments come from the entry now on top of the stack, so the returning
            // page gets the arguments it was last opened with. If the top entry is null, the page
            // gets null arguments.
            Models.NavigationArgs nextPageNavArgs = Models.Navigation.NavigationBreadCrumbs.Peek();
            if (nextPageNavArgs != null) pageArgs = nextPageNavArgs.PageArgs;

            // Returning from the EULA clears the page arguments, so the previous page is rebuilt
            // without its original arguments.
            if (sender == Models.NavigationPages.Eula)
            {
                // if on Eula, we do not want to re-evaluate args.
                pageArgs = null;
            }

            CreateDisplayScreen(lastScreen, pageArgs);
        }

        /// <summary>
        /// Builds a new page for each value except Eula, which reuses _eulaDisplay. A value with no
        /// case here, such as Main, leaves CurrentScreen and the title unchanged.
        /// </summary>
        private void CreateDisplayScreen(Models.NavigationPages screen, object pageArgs)
        {
            switch (screen)
            {
                case Models.NavigationPages.QuickSelect:
                    CurrentScreen = new QuickSelectOptionsPage();
                    // Only QuickSelect, Configuration and Review call
                    // SetWindowTitleFromCurrentScreen, and that method changes the title only for
                    // the QuickSelect and Review page types.
                    SetWindowTitleFromCurrentScreen();
                    break;
                case Models.NavigationPages.Configuration:
                    CurrentScreen = new ConfigurationPage(pageArgs);
                    SetWindowTitleFromCurrentScreen();
                    break;
                case Models.NavigationPages.Review:
                    CurrentScreen = new ReviewPage(pageArgs);
                    SetWindowTitleFromCurrentScreen();
                    break;
                case Models.NavigationPages.AdvancedSelection:
                    CurrentScreen = new AdvancedSelectPage(pageArgs);
                    // AdvancedSelection sets its own title for the two partner kit media types.
                    // For CCureWebOnly only the window Title changes, and txtTitle keeps its
                    // earlier text.
                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCurePartnersSDK)
                    {
                        this.txtTitle.Text = CcureNameHelper.CCUREBRANDNAME + " 9000 Connected Partner Program Kit ";
                        this.Title = CcureNameHelper.CCUREBRANDNAME + " 9000 Connected Partner Program Kit ";
                    }
                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.victorPartnersSDK)
                    {
                        this.txtTitle.Text = "victor " + VICTOR_VERSION_NUMBER + " + " + CcureNameHelper.CCUREBRANDNAME + " 9000 v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer + " : Victor Partner's SDK ";
                        this.Title = "victor " + VICTOR_VERSION_NUMBER + " + " + CcureNameHelper.CCUREBRANDNAME + " 9000 v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer + " : Victor Partner's SDK ";
                    }
                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CCureWebOnly)
                    {
                        this.Title = CcureNameHelper.CCUREBRANDNAME + "Web Client v" + CCURE_VERSION_NUMBER + " " + Dashboard.Properties.Resources.Installer;
                    }
                    break;
                case Models.NavigationPages.Installation:
                    CurrentScreen = new InstallationPage();
                    break;
                case Models.NavigationPages.Eula:
                    // This is set only in command-line configuration mode and never set back.
                    // Since the EULA page is reused, the note text stays once set.
                    if (Helpers.Global.IsCommandLineConfigurationMode)
                    {
                        _eulaDisplay.AgreeEulaActionNote.Text = Dashboard.Properties.Resources.CommandGenEulaAgree;
                    }
                    CurrentScreen = _eulaDisplay;
                    break;
                case Models.NavigationPages.Uninstall:
                    CurrentScreen = new UninstallPage();
                    break;
                case Models.NavigationPages.BlockedUpgrade:
                    CurrentScreen = new BlockedUpgrade(pageArgs);
                    break;
                case Models.NavigationPages.OsNotSupported:
                    CurrentScreen = new OsNotSupportedPage();
                    break;
                case Models.NavigationPages.CommandLineHelp:
                    CurrentScreen = new CommandLineHelpPage(pageArgs);
                    break;
            }
        }

        /// <summary>
        /// Acts only when the current page's type name is QuickSelectOptionsPage or ReviewPage. Any
        /// exception, for example from reading an installer version, is written to Trace and
        /// swallowed, leaving the title as it was.
        /// </summary>
        private void SetWindowTitleFromCurrentScreen()
        {
            try
            {
                Type t = CurrentScreen.GetType();
                if (t.Name.Equals("QuickSelectOptionsPage") || t.Name.Equals("ReviewPage"))
                {
                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.VictorWebOnly)
                    {
                        txtTitle.Text = "victor Web " + VICTOR_VERSION_NUMBER;
                        Title = "victor Web " + VICTOR_VERSION_NUMBER;
                    }
                    // This starts a separate if/else chain from the VictorWebOnly test above.
                    // Within it the first match wins, and an existing FireFramework install file
                    // outranks the media types tested after it.
                    if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CcureOnly)
                    {
                        txtTitle.Text = "CCure Client " + VICTOR_VERSION_NUMBER;
                        Title = "CCure Client " + VICTOR_VERSION_NUMBER;
                    }
                    else if (Models.DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
                    {
                        txtTitle.Text = "victor Fire " + VICTOR_VERSION_NUMBER;
                        Title = "victor Fire " + VICTOR_VERSION_NUMBER;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.VictorExpressOnly)
                    {
                        txtTitle.Text = "victor Express " + VICTOR_VERSION_NUMBER;
                        Title = "victor Express " + VICTOR_VERSION_NUMBER;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.UpdateRepositoryOnly)
                    {
                        // Reads the version from the named package in the dashboard folder. A null
                        // or empty result falls back to VICTOR_VERSION_NUMBER, so the title is
                        // "Update Repository " followed by the package version or by the constant.
                        string version = Helpers.Global.GetInstallerVersion(Path.Combine(Helpers.Global.DashboardFolder, "RenvenorIncrementUpdateRepoNVR.msi"));
                        txtTitle.Text = !string.IsNullOrEmpty(version) ? "Update Repository " + version : "Update Repository " + VICTOR_VERSION_NUMBER;
                        Title = !string.IsNullOrEmpty(version) ? "Update Repository " + version : "Update Repository " + VICTOR_VERSION_NUMBER;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.CamFirmRepositoryOnly)
                    {
                        // Same rule as above with a different package. A version that cannot be
                        // read shows the constant instead.
                        string version = Helpers.Global.GetInstallerVersion(Path.Combine(Helpers.Global.DashboardFolder, "TURIncrementalCamFirm.msi"));
                        txtTitle.Text = !string.IsNullOrEmpty(version) ? "Camera Firmware Repository " + version : "Camera Firmware Repository " + VICTOR_VERSION_NUMBER;
                        Title = !string.IsNullOrEmpty(version) ? "Camera Firmware Repository " + version : "Camera Firmware Repository " + VICTOR_VERSION_NUMBER;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.ElectronClientOnly)
                    {
                        // Same rule, reading the version of the named setup program.
                        string version = Helpers.Global.GetInstallerVersion(Path.Combine(Helpers.Global.DashboardFolder, "C-CURE-Setup.exe"));
                        txtTitle.Text = !string.IsNullOrEmpty(version) ? "C-CURE " + version : "C-CURE " + VICTOR_VERSION_NUMBER;
                        Title = !string.IsNullOrEmpty(version) ? "C-CURE " + version : "C-CURE " + VICTOR_VERSION_NUMBER;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.BodyWornCamera)
                    {
                       // This title uses the file version of the running assembly instead of a
                       // package. If that version is empty, the title shows the name alone with no
                       // number.
                       string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                        string bodyworn = "Illustra Body Worn Camera Integration";
                        txtTitle.Text = !string.IsNullOrEmpty(version) ? bodyworn + " " + version : bodyworn;
                        Title = !string.IsNullOrEmpty(version) ? bodyworn + " " + version : bodyworn;
                    }
                    else if (Helpers.IsoHelper.GetIsoType() == Helpers.IsoHelper.IsoTypes.UnifiedLanguagePackOnly)
                    {
                        txtTitle.Text = "Unified Language Pack " + VICTOR_VERSION_NUMBER;
                        Title = "Unified Language Pack " + VICTOR_VERSION_NUMBER;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("SetWindowTitleFromCurrentScreen: " + e.Message);
            }
        }
        #endregion


        #region Validation
        /// <summary>
        /// True when any feature other than SqlServer reports InstallType Upgrade. Both startup
        /// routing and back navigation from CommandLineHelp depend on it.
        /// </summary>
        private bool IsUpgrade()
        {
            return Models.DashboardComponents.Features.Any(c => c.Key != Models.ComponentId.SqlServer && c.Value.InstallType == Models.InstallTypes.Upgrade);       
        }

        /// <summary>
        /// True when any feature reports Repair, apart from the four keys excluded here.
        /// </summary>
        private bool IsModify()
        {
            return Models.DashboardComponents.Features.Any(c => c.Key != Models.ComponentId.SqlServer && c.Key != Models.ComponentId.VictorAutoUpdateClient && c.Key != Models.ComponentId.VictorAutoUpdateServer && c.Value.InstallType == Models.InstallTypes.Repair && c.Key !=Models.ComponentId.ADSDKRedistFull);//added for audio DS if ADSDKRedistFull has repair status, we should not launch advanced selection screen.
        }

        /// <summary>
        /// True when any feature other than SqlServer is marked NotAllowed. Startup treats this
        /// like a repair and routes by media type.
        /// </summary>
        private bool IsNotUpgradeable()
        {
            return Models.DashboardComponents.Features.Any(c => c.Key != Models.ComponentId.SqlServer && c.Value.InstallType == Models.InstallTypes.NotAllowed);
        }
        #endregion

        #region Handlers
        /// <summary>
        /// While the installation page is showing and Global.IsComplete is false, a close request
        /// asks that page to cancel the install and keeps the window open. On every other screen,
        /// or once the install is complete, the close goes ahead.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((CurrentScreen is InstallationPage) && !Helpers.Global.IsComplete)
            {
                ((InstallationPage)CurrentScreen).CancelInstall();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The native handle exists only once the window is loaded. A failure to read it is ignored
        /// and leaves MainHwnd at IntPtr.Zero. Activate then brings the window to the front.
        /// </summary>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(this);
                MainHwnd = wih.Handle;
            }
            catch
            { }

            Activate();
        }
        #endregion

        #region Command handlers
        /// <summary>
        /// F1 opens command-line help only when the top breadcrumb's destination is
        /// AdvancedSelection or Main. The entry records the current page as its SourcePage, and
        /// OnMove_BackScreen uses it to find the screen to return to.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Models.NavigationArgs currentScreen = Models.Navigation.NavigationBreadCrumbs.Peek();
            Models.NavigationPages currentPage = currentScreen.DestinationPage;

            if (currentScreen.DestinationPage == Models.NavigationPages.AdvancedSelection ||
                currentScreen.DestinationPage == Models.NavigationPages.Main)
            {
                switch (e.Key)
                {
                    case Key.F1:
                        OnMove_NextScreen(new Models.NavigationArgs { SourcePage = currentPage, DestinationPage = Models.NavigationPages.CommandLineHelp, PageArgs = null }); break;
                }
            }

        }

        /// <summary>
        /// Closing through SystemCommands raises Window_Closing, so the guard against closing
        /// during an install still applies.
        /// </summary>
        private void CommandBinding_Executed_Close(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        /// <summary>
        /// The close command is always available, including during an install, where Window_Closing
        /// decides what actually happens.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        #endregion



    
    }
}
