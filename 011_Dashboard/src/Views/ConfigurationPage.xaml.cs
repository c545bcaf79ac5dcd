/*
 * Code-behind for a WPF configuration page that fills install settings and marks which component
 * expanders still need user input. The constructor picks one of two ways to fill the page by ISO
 * type, then runs CheckUserInputrequired over the features selected for install.
 * CheckUserInputrequired asks Models.Validation about each selected feature and passes the answer
 * to ShowExpanderWarning, which swaps that component's expander template and tooltip. The page may
 * then run validation or show the command-line source, and it hides the Back button when it was
 * reached from the main page.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;
using Dashboard.Views.Spinner;
using Dashboard.Views.UserControls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Dashboard.Views {
    /// <summary>
    /// Interaction logic for ConfigurationPage.xaml
    /// </summary>
    public partial class ConfigurationPage : CommonUserControl, ICommonEvents {
        private bool _noDiscSpaceContinueAnyway = false;
        private bool _IISConfigErrorExit = false;
        private NavigationPageArgs _navPageArgs;
        private bool _masUnreachableContinueAnyway;
        private int PassphraseMinimumLength = 8;
        private int PassphraseMinimumStrength = 50;
        private int previousSqlIndex = -1;
        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;
        private bool _EncryptionKeyWarningDisplayed;
        public string _foregroundColorToDisplay;
        /// <summary>
        /// The navigation argument is optional; anything that is not a NavigationPageArgs leaves
        /// _navPageArgs null, so validation is skipped.
        /// </summary>
        public ConfigurationPage(object navPageArgs = null) {
            InitializeComponent();
            _EncryptionKeyWarningDisplayed = false;
            _navPageArgs = navPageArgs as NavigationPageArgs;

            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CcureOnly) {
                SetUIForCCureClientOnlyInstall();
            }
            else {
                SetUIFromParameters();
            }

            // This must follow the setup branch, because the client-only path marks
            // Ccure9000Client as selected, and only selected features are checked here.
            CheckUserInputrequired();

            // The else-if means the command-line source is shown only when validation was not
            // requested.
            if ((_navPageArgs != null) && _navPageArgs.RunValidationOnConfiurationScreen) {
                ValidateConfiguration();
            }
            else if (Global.IsCommandLineConfigurationMode) {
                configCommandLineSource.Visibility = Visibility.Visible;
            }

            // Back stays visible in silent installs, and whenever the previous page was not Main.
            if (!Global.IsSilentInstall() && Navigation.LastPage == NavigationPages.Main) {
                btnBack.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only features with IsSelectedForInstall set are visited, so an expander of an unselected
        /// feature keeps whatever template it already has.
        /// </summary>
        private void CheckUserInputrequired() {
            var validation = new Models.Validation();
            foreach (var selectedFeature in
                DashboardComponents.Features.Where(feature => feature.Value.IsSelectedForInstall)) {
                if (validation.FeatureRequiresUserInput(selectedFeature.Value.ComponentID)) {
                    ShowExpanderWarning(true, selectedFeature.Value.ComponentID);
                }
                else {
                    ShowExpanderWarning(false, selectedFeature.Value.ComponentID);
                }
            }
        }

        /// <summary>
        /// Swaps the expander between the "ExpanderWarning" and "Expander" templates, with the
        /// input-required tooltip shown only on the warning. FindResource throws if a template key
        /// cannot be found, and a component id with no case here is ignored.
        /// </summary>
        private void ShowExpanderWarning(bool showExpander, ComponentId compentID) {
            var templateName = showExpander ? "ExpanderWarning" : "Expander";
            var toolTip = showExpander ? Properties.Resources.TooltipInputRequired : null;
            switch (compentID) {
                case ComponentId.VictorApplicationServer:
                    configVAS.Template = (ControlTemplate)FindResource(templateName);
                    configVAS.ToolTip = toolTip;
                    break;
                case ComponentId.Ccure9000Client:
                    configCcureClient.Template = (ControlTemplate)FindResource(templateName);
                    configCcureClient.ToolTip = toolTip;
                    break;
                case ComponentId.VictorClient:
                    configVictorClient.Template = (ControlTemplate)FindResource(templateName);
                    configVictorClient.ToolTip = toolTip;
                    break;
                case ComponentId.VictorWebService:
                    configureVictorWebService.Template = (ControlTemplate)FindResource(templateName);
                    configureVictorWebService.ToolTip = toolTip;
                    break;
                case ComponentId.CcureGoWebService:
                    configGoWebService.Template = (ControlTemplate)FindResource(templateName);
                    configGoWebService.ToolTip = toolTip;
                    break;
                case ComponentId.CCUREAutoUpdateServer:
                    configureCcureAutoUpdate.Template = (ControlTemplate)FindResource(templateName);
                    configureCcureAutoUpdate.ToolTip = toolTip;
                    break;
                case ComponentId.CcurePortalWeb:
                    configCcurePortal.Template = (ControlTemplate)FindResource(templateName);
                    configCcurePortal.ToolTip = toolTip;
                    break;
                case ComponentId.CCPortal:
                    configCcurePortal300.Template = (ControlTemplate)FindResource(templateName);
                    configCcurePortal300.ToolTip = toolTip;
                    break;
                // Both repository ids share one expander, so whichever of them
                // CheckUserInputrequired handles later sets its template and tooltip.
                case ComponentId.CamFirmRepository:
                case ComponentId.IncUpdateRepository:
                    configUpdateRepository.Template = (ControlTemplate)FindResource(templateName);
                    configUpdateRepository.ToolTip = toolTip;
                    break;
                case ComponentId.ElectronClient:
                    configElectronClient.Template = (ControlTemplate)FindResource(templateName);
                    configElectronClient.ToolTip = toolTip;
                    break;
                case ComponentId.VictorWebClient:
                    configVictorWebClient.Template = (ControlTemplate)FindResource(templateName);
                    configVictorWebClient.ToolTip = toolTip;
                    break;
                case ComponentId.CCureWebClient:
                    configCCureWebClient.Template = (ControlTemplate)FindResource(templateName);
                    configCCureWebClient.ToolTip = toolTip;
                    break;
                case ComponentId.BodyWornCamera:
                    configBodyWornCamera.Template = (ControlTemplate)FindResource(templateName);
                    configBodyWornCamera.ToolTip = toolTip;
                    break;
                case ComponentId.OffloadServer:
                    configOffloadServer.Template = (ControlTemplate)FindResource(templateName);
                    configOffloadServer.ToolTip = toolTip;
                    break;
            }
        }


        /// <summary>
        /// Fills the page for an install of only the C-CURE client. It then sets that feature as
        /// selected, so that the constructor's later check covers it.
        /// </summary>
        private void SetUIForCCureClientOnlyInstall() {
            txtInstallSource.Text = Global.RootFolder;
            // First throws InvalidOperationException if no parameter has this name. Surrounding
            // whitespace is trimmed from the folder before it is shown.
            txtInstallFolder.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            // The SQL Server Express option appears only when SqlHelper allows it; otherwise it is
            // collapsed and takes no space.
            chkInstallSqlServer.Visibility = SqlHelper.CanShowSqlServerEpressInstall() ? Visibility.Visible : Visibility.Collapsed;
            // Several parameters can share the VasServer name, so the ComponentFormat key picks
            // the one set up for the C-CURE client. This is not trimmed, unlike the install
            // folder.
            txtCcureAppServer.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value;
            SetExpanderVisibilityForCCureClientOnly();
            DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall = true;
        }


    }
}
