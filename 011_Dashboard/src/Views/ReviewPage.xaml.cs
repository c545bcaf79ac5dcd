/*
 * Builds the review screen shown before an install, upgrade or modify run. The constructor reads
 * the shared DashboardComponents and ParamComponents state, picks a mode (command-line generator,
 * upgrade or modify) and fills the panels with a detail row per selected feature plus prerequisite
 * and integration lists. In upgrade mode it may auto-select features and show a one-time warning
 * overlay whose OK handler unlocks the buttons. Upgrade Now runs a chain of audit/journal check,
 * then license (SSA) check, then full configuration validation, each able to stop on a prompt
 * whose Yes button resumes the next step. The page leaves only through the NextScreen and
 * BackScreen events, and static flags carry state across page instances within the process.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Dashboard.Views.UserControls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dashboard.Views
{
    /// <summary>
    /// Interaction logic for ReviewPage.xaml
    /// </summary>
    public partial class ReviewPage : CommonUserControl, ICommonEvents
    {
        //set to true when the user has checked for integrations (this fixes the infinite loop problem)
        private static bool _userHasCheckedIntegrations;

        //set to true when we have read the parameters file. (this fixes repeated reading of parameters file)
        private static bool _paramsInitialized;

        //set to true when we have displayed an error message which relates to administrative privledges.
        private static bool _warningMessageDisplayed;

        // CCureLegacyWebClientprodcode
        private static String CCureLegacyWebClientprodcode;

        /// <summary>
        /// Invoked directly with no null check by every forward-navigation handler, so the host
        /// must subscribe before any button on this page can be clicked.
        /// </summary>
        public event NextScreenEventHandler NextScreen;
        /// <summary>
        /// Raised only by btnBack_Click; like NextScreen it needs a subscriber before the button is
        /// used.
        /// </summary>
        public event BackScreenEventHandler BackScreen;

        /// <summary>
        /// Everything is decided here from the shared component state, so a new instance is needed
        /// to reflect changed selections. The static flags below keep the parameter load,
        /// integration check and warning overlay from repeating each time the page is rebuilt.
        /// </summary>
        public ReviewPage(object navPageArgs = null)
        {
            // Must run first: every named control touched below (txtPleaseReview, panels, buttons)
            // is created by the XAML load.
            InitializeComponent();
            // Resets the prerequisites-only switch on every visit; only the hidden checkbox
            // handlers turn it back on.
            Global.InstallPrereqsOnly = false;
            // Features being upgraded whose installer is present, excluding SqlServer; a non-empty
            // array is what puts the page into upgrade mode.
            KeyValuePair<ComponentId, Feature>[] upgradesPrimaryContent = DashboardComponents.Features.Where(c => c.Value.InstallType == InstallTypes.Upgrade && c.Value.InstallFileExists && c.Key != ComponentId.SqlServer).ToArray();
            // Features with a New install type (not yet installed), again excluding SqlServer;
            // listed in the "not installed" panel during an upgrade.
            KeyValuePair<ComponentId, Feature>[] notInstalled = DashboardComponents.Features.Where(c => c.Value.InstallType == InstallTypes.New && c.Key != ComponentId.SqlServer).ToArray();
            //Boolean for Announcement
            bool isAnnouncementNeeded = false;
            //Boolean for legacy CCures Client
            bool isLegacyCcurePrompted = ProductInstallHistory.IsCCureLegacyWebClientInstalled();

            // Runs before the mode branches so both text boxes hold defaults even when the folder
            // controls stay hidden.
            SetSilentInstallDefaultUI();

            // Command-line generation wins over upgrade and modify: only the title changes and the
            // prerequisites list is hidden, since no install runs here.
            if (Global.IsCommandLineConfigurationMode)
            {
                txtPleaseReview.Text = Properties.Resources.PageTitleQuickSelectCmdGenerator;
                prerequisitesExpander.Visibility = Visibility.Collapsed;
            }
            else if (upgradesPrimaryContent.Any())
            {
                // The install-folder controls are shown only in upgrade mode; their text was
                // filled by SetSilentInstallDefaultUI.
                lblInstallFolder.Visibility = Visibility.Visible;
                txtInstallFolder.Visibility = Visibility.Visible;
                btnInstallFolderSelect.Visibility = Visibility.Visible;
             
                    // The flag is static, so the parameter file is read once per process no matter
                    // how many times this page is rebuilt.
                    if (!_paramsInitialized)
                    {
                        ParamComponents.LoadParameters();
                        _paramsInitialized = true;
                    }

                // Upgrade mode replaces Back/Next with the Upgrade Now / Advanced button panel.
                txtPleaseReview.Text = Properties.Resources.UpgradeTitle;
                btnBack.Visibility = Visibility.Collapsed;
                btnNext.Visibility = Visibility.Collapsed;
                panelUpgradeButtons.Visibility = Visibility.Visible;
                

                // Auto-selection happens only while nothing at all is selected, so coming back
                // from the advanced selection keeps the user's choices instead of reselecting
                // every upgrade.
                if (!DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall))
                {
                    // Marks every upgradable feature found above for install; the ordering has no
                    // effect on the result since only a flag is set.
                    foreach (var item in upgradesPrimaryContent.OrderBy(c => c.Key))
                    {
                        item.Value.IsSelectedForInstall = true;
                    }

                    //Need the main thing. Non Secondary Installs.
                    if (DashboardComponents.FeatureVictorClient.IsSelectedForInstall &&
                        !DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall)
                    {
                        // With the client selected but not the unified server, the FreeSwitch
                        // feature is deselected even though the loop above may have selected it.
                        DashboardComponents.FeatureFreeSwitch.IsSelectedForInstall = false;
                    }

                    //// --------------------------- UPGRADE CLIENT AUTO UPDATE PACKAGE ---------------------------------
                    //If the components are currently existing, select the victor Client AutoUpdate to be upgraded too. Only for Unified/AllVictorOnly
                    //This only applies for when client/server are not build to builds.  When they are build to builds, the clientautoupdate package can not update in the product.
                    if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled &&
                        DashboardComponents.Features[ComponentId.VictorClient].IsInstalled &&
                        DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled &&
                        DashboardComponents.Features[ComponentId.VictorApplicationServer].VersionInstalled < new Version(5, 6))
                    {
                        // The auto-update package is added only for these two ISO types, and only
                        // inside the installed-components-before-5.6 check above.
                        if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.Unified || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AllVictorOnly)
                        {
                            DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsSelectedForInstall = true;
                        }
                    }
                }

                // Lists each not-installed feature by display name; the panel is cleared first
                // because the constructor can run repeatedly.
                if (notInstalled.Any()) //Show the no install screen.
                {
                    //row definition makes the not installed panel and the buttons to Auto Upgrade Now or Custom Upgrade. 
                    rowDefinitionNotInstall.Height = new GridLength(1.0, GridUnitType.Star);
                    panelNotInstalled.Visibility = Visibility.Visible;
                    panelFeaturesNotInstalled.Children.Clear();
                    foreach (var item in notInstalled)
                    {
                        panelFeaturesNotInstalled.Children.Add(new TextBlock() { Text = item.Value.DisplayName });
                    }
                }

                // For these single-product ISO types the Advanced button is hidden and the Upgrade
                // Now margin is zeroed so it sits alone in the button panel.
                if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorWebOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UpdateRepositoryOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CamFirmRepositoryOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UnifiedLanguagePackOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ElectronClientOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly ||
                    IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera)
                {
                    btnAdvanced.Visibility = Visibility.Collapsed;
                    btnUpgradeNow.Margin = new Thickness(0, 0, 0, 0);
                }

                //If VWS is build to build. There are no integrations to check so don't check if there are integrations to upgrade. We jump though a lot of hoops in order to get here. 
                //This prevents an infinite loop because VWS is build to build. 

                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall &&
                    !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsBuildToBuild &&
                    !_userHasCheckedIntegrations &&
                    Models.Validation.UserHasIntegrations())
                    {
                        // Set only while _userHasCheckedIntegrations is false; the OK handler of
                        // the warning overlay sets that flag, so the announcement is raised at
                        // most until the user acknowledges it once.
                        isAnnouncementNeeded = true;
                    }
                else if (DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall &&
                !DashboardComponents.Features[ComponentId.VictorClient].IsBuildToBuild &&
                !_userHasCheckedIntegrations &&
                Models.Validation.UserHasIntegrations())
                {
                    // Same test for the client when the application server branch did not match;
                    // the else-if means the integration query runs at most once per branch taken.
                    isAnnouncementNeeded = true;
                }
            }
            else if (IsModifyScenario())
            {
                // Modify mode is detected by the navigation having started on the advanced
                // selection page; only the title changes.
                txtPleaseReview.Text = Properties.Resources.ModifyTitle;
            }


            //Hide upgrade buttons when no features are selected for upgrade (i.e. ccure Client and legacy appd connect are installed).
            if (!upgradesPrimaryContent.Any())
            {
                // Runs in every mode, so Upgrade Now is hidden whenever no feature qualified as an
                // upgrade, for example when only components with no upgradable installer are
                // present.
                btnUpgradeNow.Visibility = Visibility.Collapsed;
            }

            // Evaluated in every mode; a true result adds a bullet to the warning overlay below.
            bool isLangPackRequired = Models.Validation.IsLangPackInstallRequired();

            //There is a couple cases that can cause a global admin warning screen.
            //This checks for those cases. 
            bool isVwsUpgradeAndRequiresClientIDUpdateMessage = false;
            // The two flags are mutually exclusive: an upgrade of the web service picks the first,
            // any other install type picks this one.
            bool isVwsNewInstallAndRequiresClientIDUpdateMessage = false;

            // Only a selected web service integration can raise either client-ID message.
            if (DashboardComponents.IntegrationVictorWebService.IsSelectedForInstall)
            {
                // InstallTypes.Upgrade selects the upgrade text; any other install type is treated
                // as a new install.
                if (DashboardComponents.IntegrationVictorWebService.InstallType == InstallTypes.Upgrade)
                {
                    // The upgrade variant later shows two text/link pairs instead of one.
                    isVwsUpgradeAndRequiresClientIDUpdateMessage = true;
                }
                else
                {
                    // The new-install variant shows only the first text/link pair.
                    isVwsNewInstallAndRequiresClientIDUpdateMessage = true;
                }
            }

            // Any one condition opens the overlay, but the static _warningMessageDisplayed lets it
            // appear at most once per process. Example: a 32-bit OS with nothing else true still
            // opens it, with only the OS bullet added.
            if (!_warningMessageDisplayed && (!Environment.Is64BitOperatingSystem || isAnnouncementNeeded || isLangPackRequired || isVwsNewInstallAndRequiresClientIDUpdateMessage || isVwsUpgradeAndRequiresClientIDUpdateMessage || isLegacyCcurePrompted))
            
            {
                // All four navigation buttons stay disabled until BtnPanelMessageOK_OnClick
                // re-enables the set matching the current mode.
                btnAdvanced.IsEnabled = false;
                btnUpgradeNow.IsEnabled = false;
                btnNext.IsEnabled = false;
                btnBack.IsEnabled = false;


                // Set before the text is built, so even a rebuilt page in the same process never
                // shows the overlay again.
                _warningMessageDisplayed = true;


                // Assigned, not appended, so the first text block always starts from the resource
                // prompt; the bullets below are appended to it.
                panelMessageText1.Text = Properties.Resources.ImportantInformationPrompt;

                if (isVwsUpgradeAndRequiresClientIDUpdateMessage)
                {
                    // Each bullet starts with two line breaks to leave a blank line between items.
                    panelMessageText1.Text += Environment.NewLine + Environment.NewLine + "•  " + Properties.Resources.VWSUpgradeNeedsClientIDMsg;
                    // The link text goes into a Run; clicking it is handled by
                    // panelMessageURL_MouseDown, which hands the text to Process.Start.
                    panelMessageURL1.Text = Environment.NewLine + @"http://compat.example/CompatibilityMatrixAWS.aspx";
                    // The second text/link pair is filled only for the upgrade case.
                    panelMessageText2.Text = Environment.NewLine + Environment.NewLine + Properties.Resources.VWSUpgradeConnectPartner;
                    // Second clickable Run, handled by the same mouse-down handler as the first.
                    panelMessageURL2.Text = Environment.NewLine + @"https://vendors.example/";
                }
                else if (isVwsNewInstallAndRequiresClientIDUpdateMessage)
                {
                    // New-install case fills only the first text/link pair; the second pair keeps
                    // whatever the XAML gives it.
                    panelMessageText1.Text += Environment.NewLine + Environment.NewLine + "•  " + Properties.Resources.VWSNeedsClientIDMsg;
                    // Same clickable Run as in the upgrade branch.
                    panelMessageURL1.Text = Environment.NewLine + @"http://compat.example/CompatibilityMatrixAWS.aspx";
                }

                // The remaining bullets go to panelMessageText3 with +=, so they append to
                // whatever that block already holds, in the order legacy client, integrations, OS,
                // language pack.
                if (isLegacyCcurePrompted)
                {
                    // Fed by ProductInstallHistory.IsCCureLegacyWebClientInstalled, checked once
                    // at the top of the constructor.
                    panelMessageText3.Text += Environment.NewLine + Environment.NewLine + "• " + Properties.Resources.LegacyCCureClientUnInstallMessage;
                }

                // Set only in upgrade mode, by the integration check above.
                if (isAnnouncementNeeded)
                {
                    // Tells the user about integrations found by
                    // Models.Validation.UserHasIntegrations.
                    panelMessageText3.Text += Environment.NewLine + Environment.NewLine + "•  " + Properties.Resources.IntegrationsCheckPrompt;
                }

                // Checked directly on the running OS rather than through a stored flag.
                if (!Environment.Is64BitOperatingSystem)
                {
                    // Unlike the other bullets this one adds a single line break, so no blank line
                    // precedes it.
                    panelMessageText3.Text += Environment.NewLine + "•  " + Properties.Resources.OperatingSystemCheckPrompt;
                }

                // Comes from Models.Validation.IsLangPackInstallRequired, evaluated above.
                if (isLangPackRequired)
                {
                    // Last bullet appended to panelMessageText3.
                    panelMessageText3.Text += Environment.NewLine + Environment.NewLine + "•  " + Properties.Resources.LanguagePackRequired;
                }
                // The shadow panel is shown together with each prompt in this page and hidden
                // again by that prompt's close handlers.
                panelMessagePrompt.Visibility = Visibility.Visible;
                panelShadow.Visibility = Visibility.Visible;
            }

            // All three lists are rebuilt from scratch on every construction.
            panelFeatures.Children.Clear();
            panelPrerequisites.Children.Clear();
            panelIntegrations.Children.Clear();

            //put selected new installs at the top when there are multiple installs
            //Also sorting them in the way we kind of want them. 
            KeyValuePair<ComponentId, Feature>[] verticalContent = (from c in DashboardComponents.Features where c.Value.IsSelectedForInstall && c.Key != ComponentId.SqlServer orderby c.Key select c).ToArray();
            // Only prerequisites still needing install are listed; two types are filtered out
            // later when rows are added.
            Prerequisite[] prereqs = (from c in DashboardComponents.Prerequisites where c.NeedsInstall select c).ToArray();
            // Integrations appear only when already installed and their installer is present on
            // the media.
            Integration[] integrations = (from c in DashboardComponents.Integrations where c.IsInstalled && c.InstallFileExists select c).ToArray();

            // Empty lists collapse their expander so no blank section shows.
            if (!integrations.Any())
            {
                integrationsExpander.Visibility = Visibility.Collapsed;
            }

            if (!prereqs.Any())
            {
                // May already be collapsed by the command-line branch; collapsing again is
                // harmless.
                prerequisitesExpander.Visibility = Visibility.Collapsed;
            }

            // The features list always opens expanded; the other expanders keep their XAML state.
            featuresExpander.IsExpanded = true;

            // When installers are downloaded locally, a "Remote Install" row showing the source
            // directory goes first in the features panel.
            if (Global.DownloadInstallersLocally())
            {
                // One detail pair: the label "Source" and the current install source directory.
                List<FeatureDetail> remoteInstallDetails = new List<FeatureDetail>();
                // Uses the same source directory that SetSilentInstallDefaultUI put in
                // txtInstallSource.
                remoteInstallDetails.Add(new FeatureDetail("Source", Global.GetInstallSourceDirectory()));
                // The title string is fixed here; the single detail row holds the source
                // directory.
                FeatureWithDetailControl remoteInstalls = new FeatureWithDetailControl("Remote Install", remoteInstallDetails.ToArray());
                // Added before any feature row, which is why the application server insert below
                // uses index 1 when the panel is not empty.
                panelFeatures.Children.Add(remoteInstalls);
            }

            ////This allows us to keep the Install Locations
            string installPath = string.Empty;
            //if installing any 32 Bit Features, show 32 Bit path
            if (DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall && !c.Value.Is64Bit))
            {
                // If any selected feature is 32-bit, the first RenvenorInstallDirectory parameter
                // of any platform is used; otherwise the x64 one is used. First requires such a
                // parameter to exist and throws InvalidOperationException if it does not.
                installPath = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            }
            //only 64 Bit Features selected for install 
            else
            {
                // Only 64-bit features are selected, so the x64 copy of the directory parameter is
                // used.
                installPath = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.Platform == Build_Platform.x64).Value.Trim();
            }

            // No shared install-location row for these two ISO types or when the chosen path is
            // blank.
            if (IsoHelper.GetIsoType() != IsoHelper.IsoTypes.ElectronClientOnly && IsoHelper.GetIsoType() != IsoHelper.IsoTypes.BodyWornCamera  && !string.IsNullOrWhiteSpace(installPath))
            {
                // The row shows only if at least one selected feature is not a repair and is
                // neither the auto-update client nor the language pack; those cases do not use
                // this location.
                if (DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall
                    && c.Value.InstallType != InstallTypes.Repair
                    && c.Key != ComponentId.VictorAutoUpdateClient
                    && c.Key != ComponentId.UnifiedLanguagePack))
                {
                    // Empty title, so the row shows only the location label and path; client rows
                    // below compare against this same installPath to avoid repeating it.
                    panelFeatures.Children.Add(new FeatureWithDetailControl(string.Empty, new FeatureDetail[] { new FeatureDetail(Properties.Resources.InstallLocation, installPath) }));
                }
            }
            
            // verticalContent is sorted by ComponentId, so rows appear in enum order except the
            // application server, which is moved near the top below.
            foreach (var item in verticalContent)
            {
                // Stays null when a case breaks without building a control; the add at the end
                // skips null.
                FeatureWithDetailControl featureControl = null;
                // Each feature gets its own list of detail pairs.
                List<FeatureDetail> details = new List<FeatureDetail>();
                //this uses a KV pair via the ComponentId because there can be multiple Victor Application Servers
                //so to be more dynamic, we need to pay attention to that (and future things)...
                
                if (item.Key.ToString().StartsWith("VictorApplicationServerJumperVersion"))
                {
                    details.Add(new FeatureDetail("Server Version", item.Value.VersionOnInstallMedia.ToString(2)));
                    // The control has an empty title, so only the version row shows.
                    featureControl = new FeatureWithDetailControl(string.Empty, details.ToArray());
                }
            
                else
                {
                // Each case picks the parameter copy belonging to its component through
                // ComponentFormat.ContainsKey; every First throws InvalidOperationException if no
                // parameter matches, and that exception leaves the constructor.
                switch (item.Key)
                {
                    /**
                     * VSC.ApplicationServer
                     * VSC.CCureEvaluationDVD_Server
                     */
                    case ComponentId.VictorApplicationServer:
                    // The evaluation server shares this case, but every lookup still filters on
                    // the VictorApplicationServer key.
                    case ComponentId.Ccure9000EvaluationVictorApplicationServer:
                        // Username, alias and SQL username come from the application server's own
                        // copies and are trimmed.
                        details.Add(new FeatureDetail(Properties.Resources.Username, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim()));
                        details.Add(new FeatureDetail(Properties.Resources.Alias, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasRedundantServerName && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim()));
                        details.Add(new FeatureDetail(Properties.Resources.SQLUsername, ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim()));
                        // Shows the enum name of the server type from ParamComponents.ServerType.
                        details.Add(new FeatureDetail(Properties.Resources.ServerType, ParamComponents.ServerType.ToString()));

                        // The server address is read from the client's or the other client's
                        // parameter copy, whichever First meets first; it is shown untrimmed.
                        details.Add(new FeatureDetail("App Server", ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && (c.ComponentFormat.ContainsKey(ComponentId.VictorClient) || c.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client))).Value));
                        // Takes the first SQL server parameter not tied to the express component.
                        details.Add(new FeatureDetail("SQL Server", ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value));

                        //if its a SAS add the MAS here (Not allowing standalone)
                        if (ParamComponents.ServerType == ServerTypes.SAS)
                        {
                            // Only SAS server types show the MAS name; any other server type skips
                            // it.
                            details.Add(new FeatureDetail("MAS", ParamComponents.Parameters.First(c => c.Name == ParameterNames.MasName).Value));
                        }

                        //If enhacned secuirty is enabled, then put it in the install list
                        if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.EnhancedSecurity).Value == "1")
                        {
                            // Shown only when the parameter is exactly "1"; "0", empty or any
                            // other value leaves the row out.
                            details.Add(new FeatureDetail(Properties.Resources.EnhancedSecurity, Properties.Resources.Enabled));
                        }
                        if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.EncryptionSecurity).Value == "1")
                        {
                            // Same exact "1" test for the encryption setting.
                            details.Add(new FeatureDetail(Properties.Resources.EncryptionSecurity, Properties.Resources.Enabled));
                        }
                        // Built after all optional rows so the details array is final.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * CCURE.SW
                     */
                    case ComponentId.Ccure9000Client:
                        // Server address taken from this client's own parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value));

                        // The auto-update option row depends on a separate feature being selected,
                        // not on a parameter.
                        if (DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsSelectedForInstall)
                        {
                            // Adds an option row naming the auto-update client.
                            details.Add(new FeatureDetail(Properties.Resources.Option, Properties.Resources.CCureAutoUpdateClient));
                        }
                        // The client's own directory parameter, not the shared installPath.
                        string ccureClientInstallPath = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value;
                        // Trailing backslashes are removed before comparing, e.g. "D:\Apps\"
                        // becomes "D:\Apps".
                        ccureClientInstallPath = ccureClientInstallPath.TrimEnd(new Char[] { '\\' });
                        // Exact, case-sensitive string comparison; only a differing path gets its
                        // own row.
                        if (ccureClientInstallPath != installPath) // Do not show the install path if it is the same.
                        {
                            // Adds the client's own install location only when it differs from the
                            // shared location row.
                            details.Add(new FeatureDetail(Properties.Resources.InstallLocation, ccureClientInstallPath));
                        }
                        // Built after the optional rows so the details array is final.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;
                    /**
                     * VSC.Client
                     */
                    case ComponentId.VictorClient:
                        // An existing client (upgrade or repair) shows its real location from the
                        // registry; a new install shows the configured parameter instead.
                        if (item.Value.InstallType != InstallTypes.New)
                        {
                            // The fixed uninstall registry key that the code reads the recorded
                            // InstallLocation value from.
                            string registryUninstallPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\victor unified client";
                            // If the key is missing no location row is added.
                            if (RegistryHelper.KeyExist(registryUninstallPath))
                            {
                                // Reads the InstallLocation string value under that key.
                                var temp = RegistryHelper.GetRegString(registryUninstallPath, "InstallLocation");
                                // Parent of the recorded folder, e.g. "C:\Apps\X\Client\" trims to
                                // "C:\Apps\X\Client" and becomes "C:\Apps\X".
                                temp = Convert.ToString(Directory.GetParent(temp.TrimEnd(new Char[] { '\\' })));
                                // This reassigns installPath itself, so later rows compare against
                                // the trimmed form too.
                                installPath = installPath.TrimEnd('\\');
                                // Skipped when it equals the shared location or the hard-coded
                                // Program Files (x86) default.
                                if (temp != installPath && temp != "C:\\Program Files (x86)\\Renvenor")
                                {
                                    // Added only when the recorded location differs from both.
                                    details.Add(new FeatureDetail(Properties.Resources.InstallLocation, temp)); //This is the actual Install Path.
                                }
                            }
                        }
                        else
                        {
                            // New installs use the client's own directory parameter.
                            string victorClientInstallPath = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value;
                            // Trailing backslashes are trimmed before comparing with installPath.
                            victorClientInstallPath = victorClientInstallPath.TrimEnd(new Char[] { '\\' });
                            // Only a path that differs from installPath gets a row.
                            if (victorClientInstallPath != installPath) // Do not show the install path if it is the same.
                            {
                                // Adds the configured location for a new install.
                                details.Add(new FeatureDetail(Properties.Resources.InstallLocation, victorClientInstallPath));
                            }
                        }

                        // Repairs do not show the server row.
                        if (item.Value.InstallType != InstallTypes.Repair)
                        {
                            // Server address from this client's own parameter copy.
                            details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value));
                        }

                        // Option rows come from the client option dictionary, except auto-update,
                        // which is a separate feature.
                        if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall)
                        {
                            // Brand name plus the integration resource text.
                            details.Add(new FeatureDetail(Properties.Resources.Option, CcureNameHelper.CCUREBRANDNAME + " " + Properties.Resources.Integration));
                        }
                        // POS option row when that client option is selected.
                        if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall)
                        {
                            // The label is the literal "POS".
                            details.Add(new FeatureDetail(Properties.Resources.Option, "POS"));
                        }
                        // Auto-update row when the separate auto-update client feature is
                        // selected.
                        if (DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall)
                        {
                            // Adds the auto-update option row.
                            details.Add(new FeatureDetail(Properties.Resources.Option, Properties.Resources.AutoUpdate));
                        }
                        // Remote access option row when that client option is selected.
                        if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
                        {
                            // Adds the remote access option row.
                            details.Add(new FeatureDetail(Properties.Resources.Option, Properties.Resources.RemoteAccess));
                        }
                        

                        // Built after all optional rows so the details array is final.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;


                    /**
                     * VSC.CCureLegacyWebClient
                     * prerequisites Victor for CCC.NET
                     */

                    case ComponentId.CcureLegacyWebClient:
                        // Only the server address is shown for this component.
                        details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CcureLegacyWebClient)).Value));
                        // Built with the single server row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;


                    /**
                     * VSC.CCureGoClient
                     * prerequisites Victor for CCC.NET
                     */
                    case ComponentId.CcureGoWebService:
                        // Server address from this component's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value));
                        // Website name from this component's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Website, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value));
                        // Built with the server and website rows.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;
                    case ComponentId.VictorWebService:
                        // Server address from the web service's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value));
                        // Website name from the web service's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Website, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value));
                        // The account shown is joined as domain + "\" + user, e.g. domain "CORP"
                        // and user "svc" give "CORP\svc".
                        details.Add(new FeatureDetail(Properties.Resources.Username, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value + @"\" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value));
                        // Built with the three rows above.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * VSC.vWCClient
                     */
                    case ComponentId.VictorWebClient:
                        // The install type text comes from GetVictorWebClientUpgradeValues with
                        // the two given arguments.
                        details.Add(new FeatureDetail(Properties.Resources.InstallType, ParamComponents.GetVictorWebClientUpgradeValues("ClientName", "victor")));
                        // Uses the component's vWCServer parameter rather than the VasServer used
                        // by other clients.
                        details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.vWCServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value));
                        // Built with the install type and server rows.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * VSC.VictorExpress
                     */
                    case ComponentId.VictorExpress:
                        // Always shown as standalone; no parameter is read.
                        details.Add(new FeatureDetail(Properties.Resources.InstallType, Properties.Resources.Standalone));
                        // Built with the single install type row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;


                    /**
                     * VSC.Ccure9000WebClient
                     */
                    case ComponentId.CCureWebClient:
                        // When the older web client is installed this case breaks with
                        // featureControl still null, so no row is added.
                        if (Global.isOldCCureWebInstalled())
                        {
                            // Leaves the switch with featureControl still null.
                            break;
                        }
                        else
                        {

                            // The Protocol row shows the CCureWebPort parameter value.
                            details.Add(new FeatureDetail(Properties.Resources.Protocol, ParamComponents.Parameters.First(c => c.Name == ParameterNames.CCureWebPort && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)).Value));
                            // Server address from this component's parameter copy.
                            details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)).Value));
                            // Built with the protocol and server rows.
                            featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        }
                        // Also reached after the else branch built the control.
                        break;
                    // Only the website name is shown.
                    case ComponentId.CcurePortalWeb:
                        // Website name from this component's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Website, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcurePortalWeb)).Value));
                        // Built with the single website row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;
                    // Same single website row, from this component's own copy.
                    case ComponentId.CCPortal:
                        // Website name from this component's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Website, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)).Value));
                        // Built with the single website row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * CCURE.AUTOUPDATE.SERVER
                     */
                    case ComponentId.CCUREAutoUpdateServer:
                        // DateTime.Parse uses the current culture; text it cannot parse throws
                        // FormatException out of the constructor.
                        DateTime installDate = DateTime.Parse(ParamComponents.Parameters.First(c => c.Name == ParameterNames.CcureAutoUpdateInstallDate && c.ComponentFormat.ContainsKey(ComponentId.CCUREAutoUpdateServer)).Value);

                        // The short date format follows the current culture.
                        details.Add(new FeatureDetail(Properties.Resources.InstallDate, installDate.ToShortDateString()));
                        // Website name from this component's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Website, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CCUREAutoUpdateServer)).Value));
                        // Built with the install date and website rows.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;
                    // Lists which products the language pack applies to: each row appears when its
                    // product is selected or already installed.
                    case ComponentId.UnifiedLanguagePack:
                        // Client row when that client is selected or already installed.
                        if (DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
                        {
                            // Fixed "Client" label and product text.
                            details.Add(new FeatureDetail("Client", "victor Unified Client"));
                        }
                        // Client row when the other client is selected or already installed.
                        if (DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall || DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled)
                        {
                            // The label uses CcureNameHelper.CCUREBRANDNAME.
                            details.Add(new FeatureDetail("Client", CcureNameHelper.CCUREBRANDNAME));
                        }
                        // Server row when the application server is selected or already installed.
                        if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
                        {
                            // Fixed "Server" label and product text.
                            details.Add(new FeatureDetail("Server", "victor Application Server"));
                        }
                        // Built with whichever of the three rows apply, possibly none.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    // Fixed text only; no parameters are read.
                    case ComponentId.FireFramework:
                        // Fixed "Installation" label and requirement text.
                        details.Add(new FeatureDetail("Installation", "Required for victor Fire"));
                        // Built with the fixed requirement row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * MZX.Integration
                     */
                    case ComponentId.MZXIntegration:
                        // Same fixed requirement text as the framework above.
                        details.Add(new FeatureDetail("Installation", "Required for victor Fire"));
                        // Built with the fixed requirement row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    // Fixed requirement row, no parameters.
                    case ComponentId.SS2Dashboard:
                        // Fixed "Installation" label and requirement text.
                        details.Add(new FeatureDetail("Installation", "Required for Site Server"));
                        // Built with the fixed requirement row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    // Same fixed text as the case above.
                    case ComponentId.DSCPowerSeries:
                        // Fixed "Installation" label and requirement text.
                        details.Add(new FeatureDetail("Installation", "Required for Site Server"));
                        // Built with the fixed requirement row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    // Both repository components share one case and one shared WanAddress
                    // parameter.
                    case ComponentId.IncUpdateRepository:
                    // Shares the case above.
                    case ComponentId.CamFirmRepository:
                        // An empty or null WAN address leaves the control with no detail rows.
                        if (!string.IsNullOrEmpty(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WanAddress).Value))
                        {
                            // The same parameter is looked up a second time for the value.
                            details.Add(new FeatureDetail(Properties.Resources.WanAddress, ParamComponents.Parameters.First(c => c.Name == ParameterNames.WanAddress).Value));
                        }
                        // Built with the WAN address row or with none.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                      * VSC.ElectronClient
                      */
                    case ComponentId.ElectronClient:
                        // Server address from this client's parameter copy.
                        details.Add(new FeatureDetail(Properties.Resources.Server, ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.ElectronClient)).Value));
                        // Built with the single server row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * BodyCam.ApplicationServer
                     */
                    case ComponentId.BodyWornCamera:
                        // Only the application URL parameter is shown.
                        details.Add(new FeatureDetail(Properties.Resources.ApplicationURL, ParamComponents.Parameters.First(c => c.Name == ParameterNames.BodyCameraApplicationURL && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value));
                        // Built with the single URL row.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    /**
                     * VSC.OffloadServer
                     */
                    case ComponentId.OffloadServer:
                        // The details list is still empty here, so this control gets an empty
                        // array, unlike the default case which passes null.
                        featureControl = new FeatureWithDetailControl(item.Value.DisplayName, details.ToArray());
                        break;

                    // Any other feature gets a title-only control with null details.
                    default: featureControl = new FeatureWithDetailControl(item.Value.DisplayName, null); break;
                }
                }

                // The application server row is moved up: index 0 on an empty panel, otherwise 1,
                // i.e. right after the remote-install or location row. Example: children
                // [Location, ClientRow] become [Location, AppServer, ClientRow].
                if (item.Key == ComponentId.VictorApplicationServer)
                {
                    // Picks index 0 or 1 from the current child count.
                    int index = panelFeatures.Children.Count == 0 ? 0 : 1;
                    // Insert shifts the existing later rows down one place.
                    panelFeatures.Children.Insert(index, featureControl);
                }
                else if (featureControl != null)
                {
                    // Null controls (the older web client case) are skipped here.
                    panelFeatures.Children.Add(featureControl);
                }
            }

            // Decompression and restricted-workstation prerequisites are never listed even when
            // they need install.
            foreach (var item in prereqs.Where(c => c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress && c.PrerequisiteType != PrerequisiteTypes.RestrictedWorkstation))
            {
                // Each remaining prerequisite is shown by display name.
                panelPrerequisites.Children.Add(new TextBlock() { Text = item.DisplayName });
            }

            foreach (var item in integrations)
            {
                // Each installed integration is shown by display name.
                panelIntegrations.Children.Add(new TextBlock() { Text = item.DisplayName });
            }

            //Needed for the eula page to show. 
            if (Global.HasAgreedToEula && upgradesPrimaryContent.Any() == false)
            {
                // Next is hidden so only the Install button remains.
                btnNext.Visibility = Visibility.Collapsed;
                // BtnInstall_OnClick then goes straight to installation or command-line help.
                btnInstall.Visibility = Visibility.Visible;
            }

        }

        //Sets the default silent install parameters/path
        private void SetSilentInstallDefaultUI()
        {
            // Same 32-bit rule as the constructor, but tested on upgradable features rather than
            // selected ones: any 32-bit upgrade picks the first directory parameter of any
            // platform, otherwise the x64 copy. First throws if no parameter matches.
            if (DashboardComponents.Features.Where(c => c.Value.InstallType == InstallTypes.Upgrade && c.Value.InstallFileExists && c.Key != ComponentId.SqlServer && !c.Value.Is64Bit).Any())
            {
                // Fills the install folder box with the first directory parameter, trimmed.
                this.txtInstallFolder.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            }
            else
            {
                // Fills the install folder box with the x64 copy, trimmed.
                this.txtInstallFolder.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.Platform == Build_Platform.x64).Value.Trim();
            }
            // Source box starts with the global source directory; SetSilentInstallValues and the
            // source folder picker write it back.
            this.txtInstallSource.Text = Global.GetInstallSourceDirectory();
        }

        /// <summary>
        /// Returns true when the license (SSA) prompt should be shown. Only the first matching
        /// branch runs; any exception is logged and yields false, so validation continues without
        /// the prompt.
        /// </summary>
        private bool ContinueSSACheck()
        {
            // Stays false unless a branch finds a missing license.
            bool result = false;

            // Covers the indexers, license checks and version reads below; an exception skips to
            // the catch and keeps false.
            try
            {
                //Victor is upgrading. check those parameters
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled && DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    // For an upgraded application server the prompt appears only if both license
                    // checks fail; either one valid skips it.
                    if (!LicenseFileHelper.CheckForValidVictorSSA() && !LicenseFileHelper.CheckForValidCCureSSA())
                    {
                        // Both checks failed, so the prompt is needed.
                        result = true;
                    }
                }
                //If victor client only is upgrading or victor is upgrading
                //This leaves out Victor Client and VSC when Victor isn't installed but that gets handled by the above
                else if (DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled && DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall)
                {
                    // The web client branch checks only the first license kind.
                    if (!LicenseFileHelper.CheckForValidVictorSSA())
                    {
                        // That license check failed.
                        result = true;
                    }
                }

                //If we are dealing with standalone. 
                //Check the prereqs for C++ 2015 Redist. If the prereq is not there, skip. (It will be installed when we install)
                // This should only really happen when they go to a fresh machine. VX will fail or
                // the machine has something missing that VX will have to install (machine does not have to restart then) That or C++ is missing from the machine
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly &&
                        DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled &&
                        DashboardComponents.Features[ComponentId.VictorExpress].VersionInstalled.Major > 16 &&
                        DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall)
                {
                    // If the VC2019 redistributable prerequisite still needs install, the license
                    // check is skipped and only logged.
                    if (!DashboardComponents.Prerequisites.Where(c => c.NeedsInstall && c.PrerequisiteType == PrerequisiteTypes.VC2019Redist).ToArray().Any())
                    {
                        // Runs only after the redistributable test above passes.
                        if (!LicenseFileHelper.CheckForValidVictorSSA())
                        {
                            // The express license check failed.
                            result = true;
                        }
                    }
                    else
                    {
                        // Logged so the skipped check can be traced.
                        LogHelper.log("PerformSSACheck", "C++ 2015 Redist not installed - Skip SSA Check");
                    }
                }
                //If victor client is installed, and victor isnt installed. That means we are building a VSC. 
                else if ((DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled &&
                        !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled) &&
                        DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    // Server newly added where only the web client exists: only the first license
                    // kind is checked.
                    if (!LicenseFileHelper.CheckForValidVictorSSA())
                    {
                        // That license check failed.
                        result = true;
                    }
                }
                else
                {
                    // No branch applied; the skip is logged and false is returned.
                    LogHelper.log("PerformSSACheck", "Skip SSA Check");
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the method still returns result.
                LogHelper.log("PerformSSACheck", "Exception thrown: " + e.Message);
            }
            // False means PerformSSACheck goes straight to ContinueValidation.
            return result;
        }

        /// <summary>
        /// True when navigation started on the advanced selection page; the constructor uses it
        /// only to set the title.
        /// </summary>
        private bool IsModifyScenario()
        {
            // Compares the recorded first page of the navigation.
            return Navigation.FirstPage == NavigationPages.AdvancedSelection;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Pending install operations are shown first. The command-line folder values are
            // copied before their OK button goes to the EULA.
            KeyValuePair<InstallOperationId, InstallOperation>[] matchedOperations = InstallOperations.Operations.Where(c => c.Value.IsSelectedToRun).ToArray();

            // Both branches store the command-line folder values first, so they are set whichever
            // way the user leaves.
            if (matchedOperations.Any())
            {
                // Only the command-line generator copies the text boxes into the parameters.
                if (Dashboard.Helpers.Global.IsCommandLineConfigurationMode)
                {
                    // Stores the folder text boxes before the operations prompt is shown.
                    SetSilentInstallValues();
                }
                // Opens the operations prompt; navigation waits for its OK button.
                this.DisplayInstallOperationMessage(matchedOperations);
            }

            else
            {
                // No pending operations: values are stored and the page goes straight to the EULA.
                if (Dashboard.Helpers.Global.IsCommandLineConfigurationMode)
                {
                    // Stores the folder text boxes before leaving.
                    SetSilentInstallValues();
                }
                // Straight to the EULA page.
                NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Eula });
            }

        }

        //Sets the default silent install parameters
        private void SetSilentInstallValues()
        {
            // The source directory is written every time, even when the box still holds the
            // default.
            Dashboard.Helpers.Global.SetInstallSourceDirectory(this.txtInstallSource.Text);
            // Every platform copy of the directory parameter gets the same test and value.
            foreach (var p in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.RenvenorInstallDirectory))
            {
                // A parameter is overwritten only when the box differs from both defaults.
                // Example: "D:\Suite" goes into every RenvenorInstallDirectory parameter. Leaving
                // either default in place keeps each parameter's own platform-specific value.
                if (this.txtInstallFolder.Text.Trim() != ParamComponents.DefaultRenvenorInstallPath & this.txtInstallFolder.Text.Trim() != ParamComponents.DefaultRenvenorInstallPathx64)
                {
                    // Trimmed before storing, matching the trimmed defaults used in the
                    // comparison.
                    p.Value = this.txtInstallFolder.Text.Trim();
                }
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Passes this page as the source so the host knows where Back came from.
            BackScreen(NavigationPages.Review);
        }

        private void BtnAdvanced_OnClick(object sender, RoutedEventArgs e)
        {
            // Goes to the advanced selection page; arriving back here from there is what
            // IsModifyScenario tests for.
            NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.AdvancedSelection });
        }

        private void BtnInstall_OnClick(object sender, RoutedEventArgs e)
        {
            // Command-line mode goes to the help page with "Generate" as page argument instead of
            // installing.
            if (Dashboard.Helpers.Global.IsCommandLineConfigurationMode)
            {
                // Same destination and argument as the valid path in UpgradeValidationComplete.
                NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.CommandLineHelp, PageArgs = "Generate" });
            }
            else
            {
                // Normal mode starts the installation.
                NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Installation });
            }

        }

        /// <summary>
        /// Runs the audit/journal check on a pool thread; the spinner appears after a 1.5 second
        /// delay. If a migration is pending the prompt panel stops the chain, and its Yes handler
        /// resumes at PerformSSACheck. Otherwise the SSA check runs straight away on the same pool
        /// thread.
        /// </summary>
        private void ValidateConfiguration()
        {
            // The token is passed to StartNew but no code here cancels it.
            CancellationTokenSource source = new CancellationTokenSource();
            // Token passed to the task below.
            CancellationToken cancelToken = source.Token;

            //Turn on the spinner right away here. 
            Task.Factory.StartNew(() =>
            {
                // Holds the spinner back 1500 ms, so a short check may finish before it shows.
                Thread.Sleep(1500);
                // Controls belong to the UI thread; Invoke blocks this pool thread until the
                // update is done.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Shows the validation message text.
                    txtValidationMsg.Visibility = Visibility.Visible;

                    // Shows the spinner and starts it spinning.
                    spinner.Visibility = Visibility.Visible;
                    spinner.Spin = true;
                });
                // Filled by the out parameter of the audit/journal check.
                string errorMessage = string.Empty;
                //Check Audit and Journal here and prompt user for migration warnings
                bool auditJournalConversionIsINProgress = this.PerformAuditJournalCheck(out errorMessage);

                // True for either a pending audit or a pending journal conversion.
                if (auditJournalConversionIsINProgress)
                {
                        // The prompt replaces the spinner and shows the specific message the check
                        // returned.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // Shows the audit/journal prompt panel.
                            panelAuditJournalPrompt.Visibility = Visibility.Visible;
                            panelShadow.Visibility = Visibility.Visible;
                            // The spinner is hidden while the prompt is up.
                            spinner.Visibility = Visibility.Hidden;
                            txtValidationMsg.Visibility = Visibility.Hidden;
                            // Text is the audit or journal migration prompt set by the check.
                            panelAuditJournalText.Text = errorMessage;
                        });
                        // The chain stops here; btnAuditJournalCheckYes_Click or
                        // btnAuditJournalCheckNo_Click continues it.
                        return;
                    }
                else
                {
                    // SSA check. Only supported for unified iso's
                    this.PerformSSACheck();
                    // PerformSSACheck marshals its own UI work, so calling it from this pool
                    // thread is allowed.
                    return;
                } 
                }, cancelToken);
        }

        //This method performs the audit journal (conversion) check
        //If return type is True, then it indicates conversion warning message if displayed.
        //If the return type is false, we continue normal step.
        private bool PerformAuditJournalCheck(out string errorMessage)
        {

            // False means no prompt and the chain moves on to the SSA check.
            bool result = false;
            // Set first so the out parameter is assigned on every path, including the catch.
            errorMessage = string.Empty;

            // A database or parse failure is caught below and treated as no pending conversion.
            try
            {
                // Only an application server selected for install triggers the database query.
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    //Fetch audit and journal system variables from the database.
                    Dictionary<string, string> auditJournalSystemVariables = Dashboard.Helpers.SqlHelper.GetAuditAndJournalSystemVariables();
                    // An empty dictionary, such as no variables returned, skips both checks.
                    if (auditJournalSystemVariables.Any())
                    {
                        //Fetch audit and journal values from the dictionary
                        var auditFloat = auditJournalSystemVariables.FirstOrDefault(a => a.Key.Contains("AuditFloat")).Value;
                        // Same substring lookup for the journal value.
                        var journalFloat = auditJournalSystemVariables.FirstOrDefault(a => a.Key.Contains("JournalFloat")).Value;

                        //If audit conversion is running, prompt message.
                        if (!string.IsNullOrEmpty(auditFloat) && Convert.ToDouble(auditFloat) < 100)
                        {
                            //Audit conversion is running, hence check if we should continue or not with the migration
                            if (!Dashboard.Helpers.SqlHelper.IsSystemAuditConversionComplete())
                            {
                                //Audit conversion check must be displayed and result is true, meaning we must display user prompt.
                                errorMessage = Properties.Resources.AuditMigrationPrompt;
                                // Returns at once, so a pending audit hides any journal message.
                                return true;
                            }
                        }


                        //If journal conversion is running, prompt message.
                        if (!string.IsNullOrEmpty(journalFloat) && Convert.ToDouble(journalFloat) < 100)
                        {
                            //Journal conversion is running, hence check if we should continue or not with the migration.
                            if (!Dashboard.Helpers.SqlHelper.IsSystemJournalConversionComplete())
                            {
                                //Continue with other actions but soft warning on top of it.
                                result = true;
                                // Message text for the journal prompt.
                                errorMessage = Properties.Resources.JournalMigrationPrompt;
                            }
                        }

                    }
                }
                
            }
            catch (Exception ex)
            {
                // Logs only the exception message; result and errorMessage keep whatever was set
                // before the throw.
                Dashboard.Helpers.LogHelper.log("PerformAuditJournalCheck", "Exception thrown: " + ex.Message);
            }
            // True only when the journal check flagged a pending conversion.
            return result;
        }

        /// <summary>
        /// Called from the pool thread in ValidateConfiguration and from the UI thread by the audit
        /// Yes button; Dispatcher.Invoke works from either.
        /// </summary>
        private void PerformSSACheck()
        {

            // True shows the SSA prompt and stops; BtnSSAPromptYes_OnClick later calls
            // ContinueValidation.
            if (ContinueSSACheck())
            {
                // Swaps the spinner for the SSA prompt on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Both the panel and its inner prompt element are made visible.
                    panelSSAPrompt.Visibility = Visibility.Visible;
                    SsaCheckPrompt.Visibility = Visibility.Visible;
                    panelShadow.Visibility = Visibility.Visible;
                    // The spinner and its text are hidden while the prompt is up.
                    spinner.Visibility = Visibility.Hidden;
                    txtValidationMsg.Visibility = Visibility.Hidden;
                });
            }
            else
            {
                // No prompt needed: go straight to full validation.
                ContinueValidation();
            }
        }

        /// <summary>
        /// Shows the spinner, then validates on a pool thread. The continuation reports the result
        /// back on the UI thread through UpgradeValidationComplete.
        /// </summary>
        private void ContinueValidation()
        {
            // As in ValidateConfiguration, the token is passed on but never cancelled here.
            CancellationTokenSource source = new CancellationTokenSource();
            // Token passed to both tasks below.
            CancellationToken cancelToken = source.Token;

            //Turn on the spinner right away here. 
            Task.Factory.StartNew(() =>
            {
                // This first task only shows the spinner; it is not awaited before the validation
                // task starts.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Shows the validation message text.
                    txtValidationMsg.Visibility = Visibility.Visible;

                    // Shows the spinner and starts it spinning.
                    spinner.Visibility = Visibility.Visible;
                    spinner.Spin = true;
                });
            }, cancelToken);

            // Locals captured by both lambdas: the validation task writes them and the
            // continuation reads them after that task ends.
            bool configIsValid = false;
            // Filled by the out parameter of ConfigurationIsValid.
            string errorMessage = string.Empty;

            // The page object is created on the UI thread, but its validation runs on this pool
            // thread.
            Task.Factory.StartNew(() =>
            {
                // Assigned inside the Invoke below.
                ConfigurationPage configuration = null;
                // Invoke blocks until the page exists, so configuration is set before
                // ConfigurationIsValid is called.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // WPF controls must be created on the dispatcher thread.
                    configuration = new ConfigurationPage();
                });

                //Configuration Is Valid will check everything in configuration and pull in all validation check ins higher up (such as reviewpage)
                configIsValid = configuration.ConfigurationIsValid(out errorMessage, false);
            }, cancelToken).ContinueWith((Task task) =>
            {
                // ContinueWith without options also runs after a faulted task; then configIsValid
                // stays false and the error message stays empty.
                btnUpgradeNow.Dispatcher.Invoke(() =>
                {
                    // Runs on the UI thread through the button's dispatcher.
                    UpgradeValidationComplete(configIsValid, errorMessage);
                });
            });
        }

        /// <summary>
        /// Disables both upgrade buttons so the chain cannot start twice; the prompt No handlers or
        /// a failed validation re-enable them.
        /// </summary>
        private void BtnUpgradeNow_OnClick(object sender, RoutedEventArgs e)
        {
            // Disabled at once on click.
            btnUpgradeNow.IsEnabled = false;
            btnAdvanced.IsEnabled = false;

            // In command-line mode only the folder values are stored; no validation or navigation
            // follows here.
            if (Dashboard.Helpers.Global.IsCommandLineConfigurationMode)
            {
                // Copies the folder text boxes into the parameters.
                SetSilentInstallValues();
            }
            else
            {
                // This ISO type skips all validation and goes straight to the EULA.
                if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK)
                {
                    // Straight to the EULA page.
                    NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Eula });
                }
                else
                {
                    // Starts the audit, SSA and configuration chain on a pool thread.
                    ValidateConfiguration();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread at the end of ContinueValidation and decides where the page goes
        /// next.
        /// </summary>
        private void UpgradeValidationComplete(bool configurationIsValid, string errormessage)
        {
            //Something is wrong with the config. Kick back to the next page where a user can check if something is wrong. You will use the Side panel to get back here
            if (!configurationIsValid)
            {
                // The message from ConfigurationIsValid is shown here.
                txtValidationMsg.Text = errormessage;
                // The message stays visible while the spinner is removed.
                txtValidationMsg.Visibility = Visibility.Visible;
                spinner.Visibility = Visibility.Collapsed;
                // Only Upgrade Now is re-enabled here; Advanced stays disabled.
                btnUpgradeNow.IsEnabled = true;
                // This page argument makes the configuration page run its validation when it
                // opens.
                NavigationPageArgs pageArgs = new NavigationPageArgs()
                {
                    RunValidationOnConfiurationScreen = true
                };

                // Failed validation goes to the configuration page.
                NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Configuration, PageArgs = pageArgs });
            }
            //Validate Machine was acceptable. Do the Prereqs and so on!

            else
            {
                //If the user had selected one or more of the EULAS. Go to the processing of the installation.
                //Otherwise navigate to the EULA page
                if (Global.HasAgreedToEula)
                {
                    // EULA already agreed: command-line mode goes to the help page, otherwise
                    // straight to installation.
                    if (Dashboard.Helpers.Global.IsCommandLineConfigurationMode)
                    {
                        // Command-line mode goes to help with "Generate".
                        NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.CommandLineHelp, PageArgs = "Generate" });
                    }
                    else
                    {
                        // Normal mode starts the installation.
                        NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Installation });
                    }
                }
                else
                {
                    // EULA not agreed: pending operations are shown first, otherwise the EULA
                    // page.
                    KeyValuePair<InstallOperationId, InstallOperation>[] matchedOperations = InstallOperations.Operations.Where(c => c.Value.IsSelectedToRun).ToArray();
                    // Any selected operation opens the prompt.
                    if (matchedOperations.Any())
                    {
                        // Its OK button then goes to the EULA.
                        this.DisplayInstallOperationMessage(matchedOperations);
                    }
                    else
                    {
                        // No pending operations: straight to the EULA page.
                        NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Eula });
                    }

                }
            }
        }
        /// <summary>
        /// Closes the warning overlay and re-enables the buttons the constructor disabled, picking
        /// the set by mode.
        /// </summary>
        private void BtnPanelMessageOK_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides the overlay and its shadow.
            panelMessagePrompt.Visibility = Visibility.Collapsed;
            panelShadow.Visibility = Visibility.Collapsed;

            //only disable the upgrade buttons if you select one of them. (This stops caching in the list of integrations or the platform checking). 
            if (!Global.IsCommandLineConfigurationMode && DashboardComponents.Features.Where(c => c.Value.InstallType == InstallTypes.Upgrade && c.Value.InstallFileExists && c.Key != ComponentId.SqlServer).ToArray().Any())
            {
                // Static, so later page instances skip the integration announcement.
                _userHasCheckedIntegrations = true;
                // Upgrade mode re-enables the upgrade buttons.
                btnAdvanced.IsEnabled = true;
                // Upgrade Now is usable again.
                btnUpgradeNow.IsEnabled = true;
            }
            else
            {
                // Any other mode re-enables Next and Back.
                btnNext.IsEnabled = true;
                // Back is usable again.
                btnBack.IsEnabled = true;
            }
        }
        /// <summary>
        /// Ends the whole process with exit code 0.
        /// </summary>
        private void BtnPanelULPMessageOK_OnClick(object sender, EventArgs e)
        {
            // Ends the process at once with exit code 0.
            System.Environment.Exit(0);
        }
        /// <summary>
        /// Same immediate process exit as the handler above.
        /// </summary>
        private void BtnPanelULPDestMessageOK_OnClick(object sender, EventArgs e)
        {
            // Ends the process at once with exit code 0.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// The user accepts the license warning; validation continues from the step after the SSA
        /// check.
        /// </summary>
        private void BtnSSAPromptYes_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides the SSA prompt and its shadow.
            panelSSAPrompt.Visibility = Visibility.Collapsed;
            panelShadow.Visibility = Visibility.Collapsed;
            // Goes on to full configuration validation.
            ContinueValidation();
        }

        /// <summary>
        /// The user declines: the chain stops and the upgrade buttons are usable again.
        /// </summary>
        private void BtnSSAPromptNo_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides the SSA prompt and its shadow.
            panelSSAPrompt.Visibility = Visibility.Collapsed;
            panelShadow.Visibility = Visibility.Collapsed;
            // Re-enables both upgrade buttons.
            btnAdvanced.IsEnabled = true;
            btnUpgradeNow.IsEnabled = true;
        }

        /// <summary>
        /// Logs every key. F12 toggles the hidden prerequisites-only checkbox, but only when some
        /// prerequisite needs install; F11 does nothing.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Logged before the prerequisite test, so every key is recorded.
            Dashboard.Helpers.LogHelper.log("ReviewPage Key Down", "Key is " + e.Key.ToString());
            // only allow this to be enabled if we have prereqs in a given type of iso (for testing silent scenario generator)

            if (DashboardComponents.Prerequisites.Where(c => c.NeedsInstall).ToArray().Any())
            {
                // Only these two keys are handled.
                switch (e.Key)
                {
                    // Matched but nothing is done.
                    case Key.F11:
                        // No action for F11.
                        break;
                    // F12 flips the checkbox between Collapsed and Visible.
                    case Key.F12:
                        // Hidden becomes visible, visible becomes hidden.
                        this.chkInstallPrereqsOnly.Visibility = this.chkInstallPrereqsOnly.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
                        // Nothing else happens for F12.
                        break;
                }
            }

        }

        private void chkInstallPrereqsOnly_Checked(object sender, RoutedEventArgs e)
        {
            // Read elsewhere through Global; the constructor sets it back to false on each visit.
            Global.InstallPrereqsOnly = true;
        }

        private void chkInstallPrereqsOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking restores a full install.
            Global.InstallPrereqsOnly = false;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // this is necessary to retain window focus
            this.Focusable = true;
            // Focus is what routes keyboard input to OnKeyDown, and so to the F12 toggle.
            this.Focus();
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Forwards to the key handler before the base class runs.
            Window_KeyDown(this, e);
            // The base handler still runs after the page's own handling.
            base.OnKeyDown(e);
        }

        //Handle user click on Yes button on audit/JournalPrompt panel.
        private void btnAuditJournalCheckYes_Click(object sender, RoutedEventArgs e)
        {
            // The user accepts the migration warning and the chain resumes at the SSA check, here
            // on the UI thread.
            panelAuditJournalPrompt.Visibility = Visibility.Collapsed;
            panelShadow.Visibility = Visibility.Collapsed;
            // Continues with the license check.
            PerformSSACheck();
        }

        //Handle user click on No button on audit/JournalPrompt panel.
        private void btnAuditJournalCheckNo_Click(object sender, RoutedEventArgs e)
        {
            // The user declines: the chain stops and the upgrade buttons are usable again.
            panelAuditJournalPrompt.Visibility = Visibility.Collapsed;
            panelShadow.Visibility = Visibility.Collapsed;
            // Re-enables both upgrade buttons.
            btnAdvanced.IsEnabled = true;
            btnUpgradeNow.IsEnabled = true;
        }

        //there are multiple placed this messages are used. This'll be used for like all of them. 
        private void panelMessageURL_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a Run; any other element type throws InvalidCastException.
            Run panelTextURLSelected = (Run)sender;

            // An empty Run does nothing.
            if (!(string.IsNullOrEmpty(panelTextURLSelected.Text)))
                try
                {
                    // Hands the Run text to the shell to open with its default handler.
                    Process.Start(panelTextURLSelected.Text);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // If the shell start raises Win32Exception, IExplore.exe is launched with the
                    // same text.
                    Process.Start("IExplore.exe", panelTextURLSelected.Text);
                }
        }

        private void btnInstallOperationOK_Click(object sender, RoutedEventArgs e)
        {
            // The only way forward from the operations prompt.
            NextScreen(new NavigationArgs() { SourcePage = NavigationPages.Review, DestinationPage = NavigationPages.Eula });
        }

        /// <summary>
        /// Fills the operations prompt and shows it; its OK button navigates to the EULA.
        /// </summary>
        private void DisplayInstallOperationMessage(KeyValuePair<InstallOperationId, InstallOperation>[] installOperations)
        {
            // Assigned, not appended, so text from an earlier call is replaced.
            this.txtInstallOperation.Text = Properties.Resources.ImportantInformationPrompt;

            // Each operation is visited in array order.
            foreach (var installOperation in installOperations)
            {
                // Operations without a warning add nothing. Example: three operations, one with an
                // empty message, give the prompt text plus two paragraphs.
                if (!string.IsNullOrEmpty(installOperation.Value.WarningMessage))
                {
                    // Two line breaks leave a blank line before each warning.
                    this.txtInstallOperation.Text += Environment.NewLine + Environment.NewLine + installOperation.Value.WarningMessage;
                }
            }
            // Shadow and prompt are shown together.
            this.panelShadow.Visibility = Visibility.Visible;
            this.panelInstallOperationPrompt.Visibility = Visibility.Visible;
        }


        private void FeatureWithDetailControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void chkCmdLine_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void chkCmdLine_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void svExpanders_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The scroll viewer's Tag stores the auto-scroll state between events; a null Tag, as
            // on the first event, counts as true.
            var scrollViewer = sender as ScrollViewer;

            // Default when no state is stored yet.
            bool autoscroll = true;
            if (scrollViewer.Tag != null)
            {
                // Restores the state saved by the previous event.
                autoscroll = (bool)scrollViewer.Tag;
            }

            // No extent change means the user scrolled: auto-scroll stays on only at the bottom.
            // Example: ScrollableHeight 300 and VerticalOffset 300 give true; offset 120 gives
            // false.
            if (e.ExtentHeightChange == 0)
            {   // Content unchanged : user scroll event
                // True only when the offset is at the bottom.
                autoscroll = scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset;
            }
            else
            {   // Content changed
                // Content grew: follow it only if the user was at the bottom before.
                if (autoscroll)
                {
                    // Autoscroll is already active : scroll
                    scrollViewer.ScrollToEnd();
                }
            }

            // Saved for the next event.
            scrollViewer.Tag = autoscroll;
        }

        private void btnInstallFolderSelect_OnClick(object sender, RoutedEventArgs e)
        {
            // Windows Forms folder dialog, used from this WPF page.
            System.Windows.Forms.FolderBrowserDialog fBrowser = new System.Windows.Forms.FolderBrowserDialog();
            
            //Show the dialog box and if the user cancels out then we shall return to where we were 
            if (fBrowser.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                // Cancel keeps the current box text.
                return;
            }

            /**
             * Checks whether they already did the path selector and appends Renvenor. 
             * We also have a test in add wizard that does exactly this.
             */
            if (fBrowser.SelectedPath.EndsWith("Renvenor"))
            {
                // Case-sensitive test: a path already ending in the folder name is kept as it is.
                txtInstallFolder.Text = fBrowser.SelectedPath;
            }
            else
            {
                // Otherwise the fixed folder name is appended, e.g. "D:\Apps" plus the name. The
                // box is only written to the parameters later by SetSilentInstallValues.
                txtInstallFolder.Text = Path.Combine(fBrowser.SelectedPath, "Renvenor");
            }

        }

        private void btnSourceFolderSelect_OnClick(object sender, RoutedEventArgs e)
        {
            // Same dialog as the install folder picker.
            System.Windows.Forms.FolderBrowserDialog fBrowser = new System.Windows.Forms.FolderBrowserDialog();

            //Show the dialog box and if the user cancels out then we shall return to where we were 
            if (fBrowser.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                // Cancel keeps the current box text.
                return;
            }

            // Same append rule as the install folder picker.
            if (fBrowser.SelectedPath.EndsWith("Renvenor"))
            {
                // Kept as it is when it already ends with the folder name.
                txtInstallSource.Text = fBrowser.SelectedPath;
            } else {
                // Otherwise the fixed folder name is appended.
                txtInstallSource.Text = Path.Combine(fBrowser.SelectedPath, "Renvenor");
            }

            // stop download location from reverting to default when selecting silent install with remote install and using directory chooser
            Global.SetInstallSourceDirectory(this.txtInstallSource.Text);

        }
    }
}
