/*
 * Builds the installer's first choice screen and turns the user's quick pick into selection flags
 * on the shared DashboardComponents and ParamComponents state, then raises NextScreen toward the
 * next page. The constructor reads the detected ISO type and the installed and on-media feature
 * versions to decide which buttons are visible, enabled or centered, and which message is shown.
 * SetFormLayout holds the layouts for ISO types that carry a single product. Each click handler
 * calls ClearPreviousInstallSelections only when the remembered QuickSelectFlags.QuickLinkSelected
 * differs from its own choice, then records that choice and sets its features. It then either
 * navigates directly or goes through ValidateConfiguration, which may show a blocking message
 * panel instead.
 */
namespace Dashboard.Views
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Dashboard.Helpers;
    using Dashboard.Models;

    using Microsoft.Deployment.WindowsInstaller;

    /// <summary>
    /// Interaction logic for QuickSelectOptionsPage.xaml
    /// </summary>
    public partial class QuickSelectOptionsPage : CommonUserControl, ICommonEvents
    {
        /// <summary>
        /// Raised with no null check by every navigating handler and by the Loaded lambdas in the
        /// constructor, so the hosting code must subscribe before the page loads or any button is
        /// clicked; with no subscriber the call throws NullReferenceException.
        /// </summary>
        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;
        public QuickSelectOptionsPage()
        {
            // Must run first: named elements such as grpLORMEZA and btnEval are assigned by the
            // generated InitializeComponent, so every layout change below would hit null fields if
            // it ran before this call.
            InitializeComponent();

            // When the Ccure9000Client feature reports no install file, the evaluation button and
            // grpLORMEZA are hidden before any ISO-type branch runs; nothing later in the
            // constructor makes either of them visible again.
            if (!DashboardComponents.Features[ComponentId.Ccure9000Client].InstallFileExists)
            {
                // There is no CCURE so can not install VAS 
                grpLORMEZA.Visibility = Visibility.Hidden;
                btnEval.Visibility = Visibility.Hidden;

                // With grpLORMEZA gone, grpAD gets a 200-unit top margin; several ISO-type
                // branches below overwrite it with 150, so the last assignment reached for the
                // detected type is the one that shows.
                grpAD.Margin = new Thickness(44, 200, 44, 0);

                if (!DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                {
                    // Applies only when VictorExpress is also not installed: btnAdvanced gets a
                    // 150-unit right margin and btnEnterprise a 150-unit left margin, spacing the
                    // pair apart.
                    btnAdvanced.Margin = new Thickness(0, 0, 150, 0);
                    btnEnterprise.Margin = new Thickness(150, 0, 0, 0);
                }
            }

            // For AMAGOnly media the prompt panel and the panelShadow overlay appear whatever else
            // is installed; btnAMAGOK_Click is the only handler here that hides the prompt again.
            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AMAGOnly)
            {
                panelMessagePromptAMAG.Visibility = Visibility.Visible;
                panelShadow.Visibility = Visibility.Visible;
            }

            // Default tooltips, built by string.Format from resource templates with the brand text
            // inserted; branches below replace several of them when a product is already present,
            // so a later assignment wins.
            btnCCureClient.ToolTip = string.Format(Properties.Resources.TooltipClientOnly, CcureNameHelper.CCUREBRANDNAME);
            btnVasCCureClient.ToolTip = string.Format(Properties.Resources.TooltipClientServer, CcureNameHelper.CCUREBRANDNAME);
            btnVictorClient.ToolTip = string.Format(Properties.Resources.TooltipClientOnly, "victor Unified");
            btnVasVictorClient.ToolTip = string.Format(Properties.Resources.TooltipClientServer, "victor Unified");
            btnEval.ToolTip = string.Format(Properties.Resources.TooltipEval, CcureNameHelper.CCUREBRANDNAME);

            // Adjust button displays if Victor Express is already installed
            if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                // Inside the VictorExpress-installed branch the ISO type is tested in an else-if
                // chain that calls GetIsoType for each test; the first matching type wins and the
                // final else covers every type not listed.
                if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorClientOnly)
                {
                    // Victor Client button disabled if Express is installed. Advanced button disabled if the VC app exists just in case
                    // because this installer can't upgrade Express builds. Set expres client is the best option in this case.
                    btnVictorClient.ToolTip = Properties.Resources.TooltipVictorClientOnExpress;
                    // btnVictorClient and btnAdvanced both stay visible but disabled and centered,
                    // and the same reason text goes into their tooltips and into txtErrorMessage,
                    // so no client path can start from this layout.
                    btnVictorClient.IsEnabled = false;
                    btnVictorClient.HorizontalAlignment = HorizontalAlignment.Center;

                    btnAdvanced.ToolTip = Properties.Resources.TooltipVictorClientOnExpress;
                    btnAdvanced.IsEnabled = false;
                    btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;

                    // Thickness values are left, top, right, bottom: btnAdvanced keeps 80 units
                    // free below it and txtErrorMessage gets 150 on each side and 40 below; these
                    // same values recur in most single-product layouts in this file.
                    btnVictorClient.Margin = new Thickness(0, 0, 0, 0);
                    btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                    grpAD.Margin = new Thickness(44, 150, 44, 0);

                    btnEnterprise.Visibility = Visibility.Hidden;
                    btnVasVictorClient.Visibility = Visibility.Hidden;
                    txtErrorMessage.Text = Properties.Resources.TooltipVictorClientOnExpress;
                    txtErrorMessage.Visibility = Visibility.Visible;
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorWebOnly)
                {
                    // Hide all items and only show the disabled Victor Web button
                    btnEval.Visibility = Visibility.Hidden;
                    btnVasCCureClient.Visibility = Visibility.Hidden;
                    btnVictorClient.Visibility = Visibility.Hidden;
                    btnEnterprise.Visibility = Visibility.Hidden;
                    btnVasVictorClient.Visibility = Visibility.Hidden;
                    btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                    btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                    btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                    grpAD.Margin = new Thickness(44, 150, 44, 0);

                    // btnVictorWeb is made visible but disabled, and btnAdvanced is hidden and
                    // disabled, so neither web path can be started from this page while
                    // VictorExpress is installed.
                    btnVictorWeb.Visibility = Visibility.Visible;
                    btnVictorWeb.IsEnabled = false;
                    btnVictorWeb.ToolTip = Properties.Resources.TooltipVictorWebOnExpress;
                    btnAdvanced.Visibility = Visibility.Hidden;
                    btnAdvanced.IsEnabled = false;
                    btnAdvanced.ToolTip = Properties.Resources.TooltipVictorWebOnExpress;
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly)
                {
                    // VictorExpressOnly, UpdateRepositoryOnly, UnifiedLanguagePackOnly and
                    // BodyWornCamera are delegated to SetFormLayout, which hides the standard
                    // buttons and shows the type's own button; the branch for machines without
                    // VictorExpress makes the same calls.
                    SetFormLayout(IsoHelper.IsoTypes.VictorExpressOnly);
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UpdateRepositoryOnly)
                {
                    SetFormLayout(IsoHelper.IsoTypes.UpdateRepositoryOnly);
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UnifiedLanguagePackOnly)
                {
                    SetFormLayout(IsoHelper.IsoTypes.UnifiedLanguagePackOnly);
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebOnly)
                {
                    // For CCureWebOnly the page never waits for a click: when Loaded fires,
                    // NextScreen jumps to AdvancedSelection with no feature selected and
                    // QuickLinkSelected unchanged. The handler stays subscribed, so any later
                    // Loaded event navigates again.
                    Loaded += (s, e) => NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.AdvancedSelection });
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ElectronClientOnly)
                {
                    // ElectronClientOnly both lays out the Electron button and schedules the same
                    // jump on Loaded, so the layout is prepared but the page moves on to
                    // AdvancedSelection as soon as it loads.
                    Loaded += (s, e) => NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.AdvancedSelection });
                    SetFormLayout(IsoHelper.IsoTypes.ElectronClientOnly);
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera)
                {
                    SetFormLayout(IsoHelper.IsoTypes.BodyWornCamera);
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly)
                {
                    // CCureWebandVictorWebServiceOnly gets no layout change of its own in this
                    // branch, only the immediate navigation to AdvancedSelection on Loaded.
                    Loaded += (s, e) => NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.AdvancedSelection });
                }
                else
                {
                    // The button Show listof items but hide all the centered ones to left/right
                    btnEval.Visibility = Visibility.Hidden;
                    // Any other ISO type with VictorExpress installed keeps only btnCCureClient
                    // and btnVasVictorClient among the main choices, centered with a 10-unit top
                    // margin, plus a centered btnAdvanced.
                    btnVasCCureClient.Visibility = Visibility.Hidden;
                    btnVictorClient.Visibility = Visibility.Hidden;
                    btnEnterprise.Visibility = Visibility.Hidden;
                    btnCCureClient.HorizontalAlignment = HorizontalAlignment.Center;
                    btnVasVictorClient.HorizontalAlignment = HorizontalAlignment.Center;

                    btnVasVictorClient.Margin = new Thickness(0, 10, 0, 0);
                    btnCCureClient.Margin = new Thickness(0, 10, 0, 0);
                    btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                    grpLORMEZA.Visibility = Visibility.Hidden;
                    btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                    grpAD.Margin = new Thickness(44, 150, 44, 0);
                }
            }
            else if (DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
            {
                // Hide the wrong buttons for the Integration bundles - only show Integration selections
                grpLORMEZA.Visibility = Visibility.Hidden;
                // Reached only when VictorExpress is not installed. Because it comes before every
                // ISO-type test, media that carries the FireFramework installer never gets any of
                // the ISO-specific layouts below, even for a web or SDK ISO type.
                gridOtherSelectionButtons.Visibility = Visibility.Hidden;
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebOnly)
            {
                // Hide all items and only show the CCure Web button
                btnEval.Visibility = Visibility.Hidden;
                // This branch and the next two share one pattern: hide the standard buttons and
                // btnAdvanced, apply the centered margins, then reveal a single web button whose
                // tooltip is formatted with the product name.
                btnVasCCureClient.Visibility = Visibility.Hidden;
                btnVictorClient.Visibility = Visibility.Hidden;
                btnEnterprise.Visibility = Visibility.Hidden;

                btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                btnAdvanced.Visibility = Visibility.Hidden;
                btnVasVictorClient.Visibility = Visibility.Hidden;
                txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                grpAD.Margin = new Thickness(44, 150, 44, 0);

                btnCCureWeb.Visibility = Visibility.Visible;
                btnCCureWeb.ToolTip = string.Format(Properties.Resources.TooltipUnifiedWebClient, "CCure");

                // Show a message and disable the button if the current Web install is already there
                Version blankVersion = new Version("0.0.0.0");
                if ((DashboardComponents.Features[ComponentId.CCureWebClient].VersionInstalled.CompareTo(blankVersion) != 0)
                    && (DashboardComponents.Features[ComponentId.CCureWebClient].VersionInstalled
                        == DashboardComponents.Features[ComponentId.CCureWebClient].VersionOnInstallMedia))
                {
                    btnCCureWeb.IsEnabled = false;
                    btnCCureWeb.ToolTip = Properties.Resources.TooltipVictorWebAlreadyInstalled;
                    txtErrorMessage.Text = Properties.Resources.DescriptionVictorWebAlreadyInstalled;
                    txtErrorMessage.Visibility = Visibility.Visible;
                }
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly)
            {
                // Hide all items and only show the CCure Web and Victor Web Service button
                btnEval.Visibility = Visibility.Hidden;
                // Same layout as CCureWebOnly, but the one button shown is
                // btnCCureWebVictorWebService; whether it is enabled depends only on the
                // CCureWebClient versions, and no version of VictorWebService is checked.
                btnVasCCureClient.Visibility = Visibility.Hidden;
                btnVictorClient.Visibility = Visibility.Hidden;
                btnEnterprise.Visibility = Visibility.Hidden;

                btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                btnAdvanced.Visibility = Visibility.Hidden;
                btnVasVictorClient.Visibility = Visibility.Hidden;
                txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                grpAD.Margin = new Thickness(44, 150, 44, 0);

                btnCCureWebVictorWebService.Visibility = Visibility.Visible;
                btnCCureWebVictorWebService.ToolTip = string.Format(Properties.Resources.TooltipUnifiedWebClient, "CCure");

                // Show a message and disable the button if the current Web install is already there
                Version blankVersion = new Version("0.0.0.0");
                if ((DashboardComponents.Features[ComponentId.CCureWebClient].VersionInstalled.CompareTo(blankVersion) != 0)
                    && (DashboardComponents.Features[ComponentId.CCureWebClient].VersionInstalled
                        == DashboardComponents.Features[ComponentId.CCureWebClient].VersionOnInstallMedia))
                {
                    btnCCureWebVictorWebService.IsEnabled = false;
                    btnCCureWebVictorWebService.ToolTip = Properties.Resources.TooltipVictorWebAlreadyInstalled;
                    txtErrorMessage.Text = Properties.Resources.DescriptionVictorWebAlreadyInstalled;
                    txtErrorMessage.Visibility = Visibility.Visible;
                }
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorWebOnly)
            {
                // Hide all items and only show the Victor Web button
                btnEval.Visibility = Visibility.Hidden;
                btnVasCCureClient.Visibility = Visibility.Hidden;
                btnVictorClient.Visibility = Visibility.Hidden;
                btnEnterprise.Visibility = Visibility.Hidden;

                btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                btnAdvanced.Visibility = Visibility.Hidden;
                btnVasVictorClient.Visibility = Visibility.Hidden;
                txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                grpAD.Margin = new Thickness(44, 150, 44, 0);

                // Without VictorExpress, btnVictorWeb starts out enabled here and is disabled only
                // by the version match below; in the VictorExpress-installed branch the same
                // button is always disabled.
                btnVictorWeb.Visibility = Visibility.Visible;
                btnVictorWeb.ToolTip = string.Format(Properties.Resources.TooltipUnifiedWebClient, "victor");

                // Show a message and disable the button if the current Web install is already there
                Version blankVersion = new Version("0.0.0.0");
                // Same rule as the other web checks, applied to VictorWebClient: a zero installed
                // version never counts as already installed.
                if ((DashboardComponents.Features[ComponentId.VictorWebClient].VersionInstalled.CompareTo(blankVersion) != 0)
                    && (DashboardComponents.Features[ComponentId.VictorWebClient].VersionInstalled
                        == DashboardComponents.Features[ComponentId.VictorWebClient].VersionOnInstallMedia))
                {
                    btnVictorWeb.IsEnabled = false;
                    btnVictorWeb.ToolTip = Properties.Resources.TooltipVictorWebAlreadyInstalled;
                    txtErrorMessage.Text = Properties.Resources.DescriptionVictorWebAlreadyInstalled;
                    txtErrorMessage.Visibility = Visibility.Visible;
                }
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly)
            {
                SetFormLayout(IsoHelper.IsoTypes.VictorExpressOnly);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UpdateRepositoryOnly)
            {
                SetFormLayout(IsoHelper.IsoTypes.UpdateRepositoryOnly);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CamFirmRepositoryOnly)
            {
                // CamFirmRepositoryOnly gets this layout only in the branch without VictorExpress;
                // in the VictorExpress-installed chain this type falls through to the final else
                // and gets the client layout instead.
                SetFormLayout(IsoHelper.IsoTypes.CamFirmRepositoryOnly);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ElectronClientOnly)
            {
                // Here ElectronClientOnly only lays out its button and adds no navigation on
                // Loaded, so the user has to click to continue.
                SetFormLayout(IsoHelper.IsoTypes.ElectronClientOnly);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.BodyWornCamera)
            {
                SetFormLayout(IsoHelper.IsoTypes.BodyWornCamera);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UnifiedLanguagePackOnly)
            {
                SetFormLayout(IsoHelper.IsoTypes.UnifiedLanguagePackOnly);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorClientOnly)
            {
                // The button Show listof items but hide all the centered ones to left/right
                btnVictorClient.HorizontalAlignment = HorizontalAlignment.Center;
                // VictorClientOnly without VictorExpress keeps btnVictorClient and btnAdvanced
                // enabled and centered; btnEval, btnVasCCureClient and btnCCureClient are not
                // touched here, so only the earlier Ccure install-file check can hide them.
                btnVictorClient.Margin = new Thickness(0, 0, 0, 0);
                btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                grpAD.Margin = new Thickness(44, 150, 44, 0);

                btnEnterprise.Visibility = Visibility.Hidden;
                btnVasVictorClient.Visibility = Visibility.Hidden;
            }
            // Hide all buttons but the one customer wants to add
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup
                     || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetupFull
                     || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKRedistFull
                     || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AMAGOnly
                     || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup64
                     || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetupFull64)
            {
                // Hide all buttons
                btnEval.Visibility = Visibility.Hidden;
                // Every standard button, btnVictorWeb included, is hidden first; the nested chain
                // below then reveals one SDK or AMAG button by testing the ISO type again.
                btnVasCCureClient.Visibility = Visibility.Hidden;
                btnVictorClient.Visibility = Visibility.Hidden;
                btnEnterprise.Visibility = Visibility.Hidden;
                btnAdvanced.Visibility = Visibility.Hidden;
                btnVasVictorClient.Visibility = Visibility.Hidden;
                btnVictorWeb.Visibility = Visibility.Hidden;

                // only display the appropriate button
                if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup
                    || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup64)
                {
                    // The 32-bit and 64-bit ADSDKSetup ISO types share this one button, and
                    // btnADSDKSetup_OnClick reads the ISO type again to pick the feature; the Full
                    // pair below shares btnADSDKSetupFull in the same way.
                    btnADSDKSetup.Visibility = Visibility.Visible;
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetupFull
                         || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetupFull64)
                {
                    btnADSDKSetupFull.Visibility = Visibility.Visible;
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKRedistFull)
                {
                    btnADSDKRedistFull.Visibility = Visibility.Visible;
                }
                else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AMAGOnly)
                {
                    btnAMAG.Visibility = Visibility.Visible;
                }

                // disable the button if the same version is installed
                if ((DashboardComponents.Features[ComponentId.ADSDKSetup].IsInstalled
                     && DashboardComponents.Features[ComponentId.ADSDKSetup].InstallType != InstallTypes.Upgrade)
                    || (DashboardComponents.Features[ComponentId.ADSDKSetup64].IsInstalled
                        && DashboardComponents.Features[ComponentId.ADSDKSetup64].InstallType != InstallTypes.Upgrade))
                {
                    // The tests form an else-if chain, so at most one group of buttons is
                    // disabled. If ADSDKSetup is installed as a non-upgrade, both setup buttons
                    // are disabled and the RedistFull and AMAG tests are skipped even if those
                    // products are installed too. An InstallType of Upgrade leaves a button
                    // enabled.
                    btnADSDKSetup.ToolTip = Properties.Resources.CurrentVersionInstalled;
                    btnADSDKSetupFull.ToolTip = Properties.Resources.CurrentVersionInstalled;
                    btnADSDKSetup.IsEnabled = false;
                    btnADSDKSetupFull.IsEnabled = false;
                }
                else if (DashboardComponents.Features[ComponentId.ADSDKRedistFull].IsInstalled && DashboardComponents.Features[ComponentId.ADSDKRedistFull].InstallType != InstallTypes.Upgrade)
                {
                    btnADSDKRedistFull.ToolTip = Properties.Resources.CurrentVersionInstalled;
                    btnADSDKRedistFull.IsEnabled = false;
                }
                else if (DashboardComponents.Features[ComponentId.AMAGIntegration].IsInstalled && DashboardComponents.Features[ComponentId.AMAGIntegration].InstallType != InstallTypes.Upgrade)
                {
                    btnAMAG.ToolTip = Properties.Resources.CurrentVersionInstalled;
                    btnAMAG.IsEnabled = false;
                }
            }

            if (Global.IsCommandLineConfigurationMode)
            {
                // Command-line configuration mode only swaps the page title text; the buttons,
                // layout and navigation stay the same.
                this.txtPleaseSelect.Text = Properties.Resources.PageTitleQuickSelectCmdGenerator;
            }
        }

        /// <summary>
        /// Layout shared by the single-product ISO types. It hides the six standard buttons, then
        /// the switch reveals the product's own button and disables it according to that product's
        /// version comparisons. A type with no case ends with the standard buttons hidden and
        /// nothing revealed.
        /// </summary>
        private void SetFormLayout(IsoHelper.IsoTypes isoType)
        {
            // Hide all buttons
            btnEval.Visibility = Visibility.Hidden;
            btnVasCCureClient.Visibility = Visibility.Hidden;
            btnVictorClient.Visibility = Visibility.Hidden;
            btnEnterprise.Visibility = Visibility.Hidden;
            btnAdvanced.Visibility = Visibility.Hidden;
            btnVasVictorClient.Visibility = Visibility.Hidden;

            switch (isoType)
            {
                case IsoHelper.IsoTypes.VictorExpressOnly:
                    // Unlike the other cases, btnAdvanced is shown again next to btnVictorExpress,
                    // and the two are disabled together when Express is already at the media
                    // version.
                    btnAdvanced.Visibility = Visibility.Visible;
                    btnVictorExpress.Visibility = Visibility.Visible;
                    btnVictorExpress.ToolTip = string.Format(Properties.Resources.TooltipVictorExpress, "victor");
                    btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                    btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                    btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                    grpAD.Margin = new Thickness(44, 150, 44, 0);

                    // Show a message and disable the button if the current Express install is already there
                    Version blankVersion = new Version("0.0.0.0");
                    if ((DashboardComponents.Features[ComponentId.VictorExpress].VersionInstalled.CompareTo(blankVersion) != 0 && (DashboardComponents.Features[ComponentId.VictorExpress].VersionInstalled == DashboardComponents.Features[ComponentId.VictorExpress].VersionOnInstallMedia)))
                    {
                        btnVictorExpress.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnVictorExpress.ToolTip = Properties.Resources.TooltipVictorExpressAlreadyInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionVictorExpressAlreadyInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }

                    break;
                // The checks run in order and each blocking case leaves the switch with break, so
                // only the first matching message shows: equal versions first, then an installed
                // version above the media one, then the application-server test. An installed
                // version below the media one that passes the last test leaves the button enabled.
                case IsoHelper.IsoTypes.UpdateRepositoryOnly:
                    // Show Advanced button if there is no File Server that is installed.
                    if (!DashboardComponents.Prerequisites.First(c => c.PrerequisiteType == PrerequisiteTypes.UpdateFileServer).IsInstalled)
                    {
                        // First throws InvalidOperationException if no prerequisite of type
                        // UpdateFileServer exists; when it exists and is installed, btnAdvanced
                        // stays hidden from the hide at the top of the method.
                        btnAdvanced.Visibility = Visibility.Visible;
                    }
                    btnUpdateRepository.Visibility = Visibility.Visible;
                    btnUpdateRepository.ToolTip = Properties.Resources.TooltipUpdateRepository;
                    grpAD.Margin = new Thickness(44, 150, 44, 0);
                    btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                    btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                    btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);

                    // Same Version: Disable, show, and exit
                    if (DashboardComponents.Features[ComponentId.IncUpdateRepository].VersionInstalled == DashboardComponents.Features[ComponentId.IncUpdateRepository].VersionOnInstallMedia)
                    {
                        btnUpdateRepository.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnUpdateRepository.ToolTip = Properties.Resources.TooltipUpdateRepositoryAlreadyInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionUpdateRepositoryAlreadyInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                        break;
                    }
                    // Installed Version newer than the media - disable and show
                    if (DashboardComponents.Features[ComponentId.IncUpdateRepository].VersionInstalled > DashboardComponents.Features[ComponentId.IncUpdateRepository].VersionOnInstallMedia)
                    {
                        btnUpdateRepository.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnUpdateRepository.ToolTip = Properties.Resources.DescriptionUpdateRepositoryNewerVersionInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionUpdateRepositoryNewerVersionInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                        break;
                    }

                    // Block the install if IUR version is not maching the VAS major version 
                    if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
                    {
                        string vasVersion = VersionHelper.MapVictorVersionToVasVersion(DashboardComponents.Features[ComponentId.IncUpdateRepository].VersionOnInstallMedia.Major.ToString() + "." +
                                                                                DashboardComponents.Features[ComponentId.IncUpdateRepository].VersionOnInstallMedia.Minor.ToString());
                        // A null or empty mapping skips the compatibility test entirely, which
                        // leaves the button enabled.
                        if (!string.IsNullOrEmpty(vasVersion))
                        {
                            // Appending ".0.0" turns a two-part result into a four-part Version,
                            // so a mapped "3.2" becomes 3.2.0.0. The mapping must return exactly
                            // two numeric parts, because the Version constructor throws on more
                            // than four components.
                            Version vasMajorVersion = new Version(vasVersion + ".0.0");
                            if (DashboardComponents.Features[ComponentId.VictorApplicationServer].VersionInstalled.CompareTo(vasMajorVersion) < 0) {
                                // IUR are trying to update is newer than installer victor major is, so block the update with a message
                                btnUpdateRepository.IsEnabled = false;
                                btnAdvanced.IsEnabled = false;
                                btnUpdateRepository.ToolTip = Properties.Resources.UpdateRepositoryWarning;
                                txtErrorMessage.Text = Properties.Resources.UpdateRepositoryWarning;
                                txtErrorMessage.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                    // Otherwise upgrade or repair as normal
                    break;

                // Handles btnAdvanced the same way as UpdateRepositoryOnly, but
                // btnCamFirmRepository is disabled only when the CamFirmRepository versions are
                // equal. An installed version older or newer than the media leaves it enabled, and
                // no server test is made.
                case IsoHelper.IsoTypes.CamFirmRepositoryOnly:
                    // Show Advanced button if there is no File Server that is installed.
                    if (!DashboardComponents.Prerequisites.First(c => c.PrerequisiteType == PrerequisiteTypes.UpdateFileServer).IsInstalled)
                    {
                        btnAdvanced.Visibility = Visibility.Visible;
                    }
                    btnCamFirmRepository.Visibility = Visibility.Visible;
                    btnCamFirmRepository.ToolTip = Properties.Resources.TooltipUpdateRepository;
                    btnAdvanced.ToolTip = Properties.Resources.TooltipSelectToChooseInstallLocation;
                    btnAdvanced.HorizontalAlignment = HorizontalAlignment.Center;
                    btnAdvanced.Margin = new Thickness(0, 0, 0, 80);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);
                    grpAD.Margin = new Thickness(44, 150, 44, 0);

                    if (DashboardComponents.Features[ComponentId.CamFirmRepository].VersionInstalled == DashboardComponents.Features[ComponentId.CamFirmRepository].VersionOnInstallMedia)
                    {
                        btnCamFirmRepository.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnCamFirmRepository.ToolTip = Properties.Resources.TooltipCamFirmInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionCamFirmInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }

                    break;

                // No margins are set in this case, so grpAD and txtErrorMessage keep the values
                // they already had; the button is disabled only when the UnifiedLanguagePack
                // versions are equal.
                case IsoHelper.IsoTypes.UnifiedLanguagePackOnly:
                    btnUnifiedLanguagePack.Visibility = Visibility.Visible;
                    btnAdvanced.Visibility = Visibility.Hidden;
                    if (DashboardComponents.Features[ComponentId.UnifiedLanguagePack].VersionInstalled == DashboardComponents.Features[ComponentId.UnifiedLanguagePack].VersionOnInstallMedia)
                    {
                        btnUnifiedLanguagePack.IsEnabled = false;
                        btnUnifiedLanguagePack.ToolTip = Properties.Resources.TooltipUnifiedLanguagePack;
                        txtErrorMessage.Text = Properties.Resources.DescriptionLanguagePackInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }
                    break;

                case IsoHelper.IsoTypes.ElectronClientOnly:
                    btnAdvanced.Visibility = Visibility.Hidden;
                    btnElectronClient.Visibility = Visibility.Visible;
                    btnElectronClient.ToolTip = Properties.Resources.TooltipElectronClient;
                    grpAD.Margin = new Thickness(44, 150, 44, 0);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);

                    if (DashboardComponents.Features[ComponentId.ElectronClient].VersionInstalled == DashboardComponents.Features[ComponentId.ElectronClient].VersionOnInstallMedia)
                    {
                        btnElectronClient.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnElectronClient.ToolTip = Properties.Resources.TooltipElectronClientInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionElectronClientAlreadyInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }
                    else if (DashboardComponents.Features[ComponentId.ElectronClient].VersionInstalled > DashboardComponents.Features[ComponentId.ElectronClient].VersionOnInstallMedia)
                    {
                        btnElectronClient.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnElectronClient.ToolTip = Properties.Resources.DescriptionElectronClientNewerVersionInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionElectronClientNewerVersionInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }                    
                    break;

                // BodyWornCamera follows the same three-way version rule as ElectronClient, with
                // its own texts, and btnAdvanced stays hidden throughout.
                case IsoHelper.IsoTypes.BodyWornCamera:
                    btnAdvanced.Visibility = Visibility.Hidden;
                    btnBodyWornCamera.Visibility = Visibility.Visible;
                    btnBodyWornCamera.ToolTip = Properties.Resources.TooltipBodyWornCamera;
                    grpAD.Margin = new Thickness(44, 150, 44, 0);
                    txtErrorMessage.Margin = new Thickness(150, 0, 150, 40);

                    if (DashboardComponents.Features[ComponentId.BodyWornCamera].VersionInstalled == DashboardComponents.Features[ComponentId.BodyWornCamera].VersionOnInstallMedia)
                    {
                        btnBodyWornCamera.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnBodyWornCamera.ToolTip = Properties.Resources.TooltipBodyWornCameraInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionBodyWornCameraAlreadyInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }                   
                    else if (DashboardComponents.Features[ComponentId.BodyWornCamera].VersionInstalled > DashboardComponents.Features[ComponentId.BodyWornCamera].VersionOnInstallMedia)
                    {
                        btnBodyWornCamera.IsEnabled = false;
                        btnAdvanced.IsEnabled = false;
                        btnBodyWornCamera.ToolTip = Properties.Resources.DescriptionBodyWornNewerVersionInstalled;
                        txtErrorMessage.Text = Properties.Resources.DescriptionBodyWornNewerVersionInstalled;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }                    
                    break;
            }
        }

        /// <summary>
        /// Resets the shared selection state before a different quick link is applied: every
        /// feature and integration is deselected and every prerequisite's install need is cleared,
        /// so anything set earlier on these collections is lost.
        /// </summary>
        private void ClearPreviousInstallSelections()
        {
            foreach (Feature f in DashboardComponents.Features.Values)
            {
                f.IsSelectedForInstall = false;
            }

            foreach (Integration i in DashboardComponents.Integrations)
            {
                i.IsSelectedForInstall = false;
            }

            foreach (Prerequisite p in DashboardComponents.Prerequisites)
            {
                p.ClearNeedsInstall();
            }

            // The three client options are cleared after LoadParameters, so they end up deselected
            // whatever values the reload produced.
            ParamComponents.LoadParameters();
            ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall = false;
            ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall = false;
            ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall = false;
        }

        private void btnVasVictorClient_Click(object sender, RoutedEventArgs e)
        {
            // Selections are cleared only when the previous quick link differs. Clicking the same
            // button again keeps any flags already set and then applies the ones below, while
            // switching from VictorClientOnly to this button starts from a cleared state. Every
            // click handler in this class opens with the same test.
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.VictorClientServer)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.VictorClientServer;

            // Selects the application server and the client together; the next stop is
            // Configuration, not AdvancedSelection.
            DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall = true;
            DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;

            // VAS can not be installed without the victor Remote Access. Select by default.
            ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall = false;

            // To avoid truncated schema error while upgrading, check wether the Remote Access is already installed. If it is then do not re-enable it
            if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsInstalled)
            {
                ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall = false;
            }
            else
            {
                // Net effect of the three assignments to RemoteAccess: it ends up selected exactly
                // when its IsInstalled is false.
                ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall = true;
            }

            // Set from SqlHelper.CanShowSqlServerEpressInstall in both directions, so a false
            // result clears a flag left over from an earlier click.
            DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall = SqlHelper.CanShowSqlServerEpressInstall();

            if (DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
            {
                // If one is selected then both need to be selected
                DashboardComponents.IntegrationFireFramework.IsSelectedForInstall = true;
                DashboardComponents.IntegrationMZXIntegration.IsSelectedForInstall = true;
            }

            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
        }

        private void btnVictorClient_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.VictorClientOnly)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.VictorClientOnly;

            // Client-only path: no application server and no SQL Server; RemoteAccess below is
            // selected without looking at IsInstalled, unlike in btnVasVictorClient_Click.
            DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;

            // VAS can not be installed without the victor Remote Access. Select by default.
            ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall = true;

            if (DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
            {
                // If one is selected then both need to be selected
                DashboardComponents.IntegrationFireFramework.IsSelectedForInstall = true;
                DashboardComponents.IntegrationMZXIntegration.IsSelectedForInstall = true;
            }

            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
        }

        private void btnVasCCureClient_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.CcureClientServer)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.CcureClientServer;

            // Selects the application server and Ccure9000Client, then goes to AdvancedSelection
            // rather than Configuration.
            DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall = true;
            DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall = true;

            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.AdvancedSelection });
        }

        private void btnCCureClient_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.CcureClientOnly)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.CcureClientOnly;

            // Only Ccure9000Client is selected, and navigation goes straight to Configuration with
            // no validation.
            DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall = true;

            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
        }

        private void btnEval_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.Eval)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.Eval;

            // The evaluation bundle selects both evaluation features, VictorClient, the
            // CcureIntegration client option and, when SqlHelper allows, SQL Server, then moves to
            // Configuration with no validation.
            DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall = true;
            DashboardComponents.Features[ComponentId.Ccure9000EvaluationClient].IsSelectedForInstall = true;
            DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;
            DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall = SqlHelper.CanShowSqlServerEpressInstall();
            ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall = true;

            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
        }

        /// <summary>
        /// What this does depends on the ISO type: the Express and web types select their feature
        /// and go through ValidateConfiguration, the repository and Electron types select theirs
        /// and go to Configuration without validation, and any other type opens AdvancedSelection
        /// with nothing selected by this handler.
        /// </summary>
        private void btnAdvanced_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.Advanced)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.Advanced;

            // Just Victor Express
            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly)
            {
                DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall = true;
                // No forced advance is passed, so a failed validation keeps the user on this page
                // with the error shown.
                ValidateConfiguration(NavigationPages.Configuration);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorWebOnly)
            {
                DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall = true;
                ValidateConfiguration(NavigationPages.Configuration);
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CamFirmRepositoryOnly)
            {
                // This installer is only the Camera Firmware Repository so select it and go to the Configuration page
                DashboardComponents.Features[ComponentId.CamFirmRepository].IsSelectedForInstall = true;
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.UpdateRepositoryOnly)
            {
                // This installer is only the Update Repository so select IUR and go to the Configuration page
                DashboardComponents.Features[ComponentId.IncUpdateRepository].IsSelectedForInstall = true;
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
            }
            else if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ElectronClientOnly)
            {
                DashboardComponents.Features[ComponentId.ElectronClient].IsSelectedForInstall = true;
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
            }
            else
            {
                // Else go to the Advanced selection page
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.AdvancedSelection });
            }
        }

        private void btnEnterprise_OnClick(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.Enterprise)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.Enterprise;

            DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall = true;

            // AllVictorOnly media skips Ccure9000Client; every other ISO type selects it.
            if (IsoHelper.GetIsoType() != IsoHelper.IsoTypes.AllVictorOnly)
            {
                DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall = true;
            }

            // Enterprise path does not show the remote access. Would need to in the future, but for now this must be true.
            if (!DashboardComponents.Features[ComponentId.Ccure9000Client].InstallFileExists)
            {
                // VictorClient is selected only when the Ccure9000Client installer is absent;
                // otherwise it keeps its current flag, which is false right after a clearing
                // switch.
                DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;
            }

            // Enable the Automatic Application Updates by default if using the Enterprise option
            if (DashboardComponents.Features[ComponentId.VictorClient].InstallFileExists && DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall)
            {
                // The auto-update client follows the client: it is selected when VictorClient both
                // has an install file and is selected, and is explicitly deselected otherwise, so
                // a stale true cannot carry over.
                DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall = true;
            }
            else
            {
                DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall = false;
            }

            // ServerType is set on the shared parameters; no other handler on this page changes
            // it.
            ParamComponents.ServerType = ServerTypes.SAS;

            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.AdvancedSelection });
        }

        private void BtnVictorWeb_OnClick(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.VictorWeb)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.VictorWeb;

            DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall = true;
            // Passing true makes navigation happen even after an ordinary validation error, but an
            // ARR or URL Rewrite error still holds the user here because ValidateConfiguration
            // resets the flag for those.
            ValidateConfiguration(NavigationPages.Configuration, true);
        }

        private void btnVictorExpress_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.VictorExpress)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.VictorExpress;

            DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall = true;
            // Express goes directly to Review once validation passes, skipping Configuration.
            ValidateConfiguration(NavigationPages.Review);
        }

        private void btnADSDKSetup_OnClick(object sender, RoutedEventArgs e)
        {
            // The 64-bit ISO type selects ADSDKSetup64 under its own quick-link value; any other
            // ISO type, ADSDKSetup included, selects the 32-bit feature. Both paths then validate
            // toward the Eula page.
            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup64)
            {
                if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.ADSDKSetup64)
                {
                    ClearPreviousInstallSelections();
                }

                QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.ADSDKSetup64;

                DashboardComponents.Features[ComponentId.ADSDKSetup64].IsSelectedForInstall = true;
            }
            else
            {
                if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.ADSDKSetup)
                {
                    ClearPreviousInstallSelections();
                }

                QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.ADSDKSetup;

                DashboardComponents.Features[ComponentId.ADSDKSetup].IsSelectedForInstall = true;
            }
            ValidateConfiguration(NavigationPages.Eula);
        }

        private void btnADSDKSetupFull_OnClick(object sender, RoutedEventArgs e)
        {
            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetupFull64)
            {
                if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.ADSDKSetupFull64)
                {
                    ClearPreviousInstallSelections();
                }

                QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.ADSDKSetupFull64;

                DashboardComponents.Features[ComponentId.ADSDKSetupFull64].IsSelectedForInstall = true;
                // Unlike btnADSDKSetup_OnClick, both Full variants skip ValidateConfiguration and
                // go straight to Review.
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Review });
            }
            else
            {
                if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.ADSDKSetupFull)
                {
                    ClearPreviousInstallSelections();
                }

                QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.ADSDKSetupFull;

                DashboardComponents.Features[ComponentId.ADSDKSetupFull].IsSelectedForInstall = true;
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Review });
            }
        }

        /// <summary>
        /// Selects ADSDKRedistFull and goes straight to Review with no validation; btnAMAG_Click
        /// below has the same shape.
        /// </summary>
        private void btnADSDKRedistFull_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.ADSDKRedistFull)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.ADSDKRedistFull;

            DashboardComponents.Features[ComponentId.ADSDKRedistFull].IsSelectedForInstall = true;
            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Review });
        }

        private void btnAMAG_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.AMAG)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.AMAG;

            DashboardComponents.Features[ComponentId.AMAGIntegration].IsSelectedForInstall = true;
            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Review });
        }

        /// <summary>
        /// Runs the check of a throwaway ConfigurationPage built with null, then decides both the
        /// feedback and whether to move on. ARR and URL Rewrite failures open their panel over
        /// panelShadow and cancel any forced advance; any other non-null message goes to
        /// txtErrorMessage. btnClose appears on every failure. Navigation happens when the check
        /// passes, or when AlwaysAdvanceToNextPage is still true.
        /// </summary>
        private void ValidateConfiguration(NavigationPages pNavigationPage, bool AlwaysAdvanceToNextPage = false)
        {
            ConfigurationPage ucConfigurationPage = new ConfigurationPage(null);
            string configValidationErrorMessage = string.Empty;
            // The second argument is passed as false; the returned message is the only input to
            // the panel choice below.
            bool isConfigValid = ucConfigurationPage.ConfigurationIsValid(out configValidationErrorMessage, false);
            if (isConfigValid == false)
            {
                // A null message on failure shows no text but still reveals btnClose, and with a
                // forced advance the page still navigates.
                if (configValidationErrorMessage != null)
                {
                    // ARR is required to install Unified Web Applications
                    if (configValidationErrorMessage.Equals(Properties.Resources.ArrRequiredWithLink, StringComparison.InvariantCulture) || configValidationErrorMessage.Equals(Properties.Resources.UnifiedWebValidationARR, StringComparison.InvariantCulture))
                    {
                        panelArrMessage.Visibility = Visibility.Visible;
                        panelShadow.Visibility = Visibility.Visible;
                        AlwaysAdvanceToNextPage = false;
                    }
                    // URL Rewrite is required to install Unified Web Applications
                    else if (configValidationErrorMessage.Equals(Properties.Resources.UnifiedWebValidationURLRewrite, StringComparison.InvariantCulture))
                    {
                        panelUrlRewriteMessage.Visibility = Visibility.Visible;
                        panelShadow.Visibility = Visibility.Visible;
                        AlwaysAdvanceToNextPage = false;
                    }
                    else
                    {
                        txtErrorMessage.Text = configValidationErrorMessage;
                        txtErrorMessage.Visibility = Visibility.Visible;
                    }
                }

                btnClose.Visibility = Visibility.Visible;
            }

            // BtnVictorWeb_OnClick passes true: an ordinary failure shows its text and btnClose
            // and still navigates to Configuration, while an ARR failure leaves the flag false and
            // the page stays with the panel open.
            if (AlwaysAdvanceToNextPage || isConfigValid)
            {
                NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = pNavigationPage });
            }
        }

        /// <summary>
        /// Ends the whole process at once with exit code 0 through Environment.Exit; nothing on
        /// this page saves state first.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Dismisses the ARR panel and the shared shadow; the current selections stay set, so the
        /// user can click again or pick another option.
        /// </summary>
        private void BtnArrMsgOk_OnClick(object sender, RoutedEventArgs e)
        {
            panelArrMessage.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens the ARR download page through Process.Start, outside this application.
        /// </summary>
        private void ArrHyperlink_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://www.iis.net/downloads/microsoft/application-request-routing");
        }

        /// <summary>
        /// Opens the URL Rewrite download page through Process.Start, outside this application.
        /// </summary>
        private void UrlRewriteHyperlink_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://www.iis.net/downloads/microsoft/url-rewrite");
        }

        /// <summary>
        /// Dismisses the URL Rewrite panel and the shared shadow, leaving selections unchanged.
        /// </summary>
        private void BtnUrlMsgOk_OnClick(object sender, RoutedEventArgs e)
        {
            panelUrlRewriteMessage.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The only place the AMAG prompt shown by the constructor is hidden.
        /// </summary>
        private void btnAMAGOK_Click(object sender, RoutedEventArgs e)
        {
            panelMessagePromptAMAG.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The update repository, camera firmware repository and language pack buttons each select
        /// their one feature and validate toward Review without a forced advance.
        /// </summary>
        private void btnUpdateRepository_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.UpdateRepository)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.UpdateRepository;

            DashboardComponents.Features[ComponentId.IncUpdateRepository].IsSelectedForInstall = true;
            ValidateConfiguration(NavigationPages.Review);
        }

        private void btnCamFirmRepository_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.CamFirmRepository)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.CamFirmRepository;
            DashboardComponents.Features[ComponentId.CamFirmRepository].IsSelectedForInstall = true;
            ValidateConfiguration(NavigationPages.Review);
        }

        private void btnUnifiedLanguagePack_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.UnifiedLanguagePack)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.UnifiedLanguagePack;
            DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsSelectedForInstall = true;
            ValidateConfiguration(NavigationPages.Review);
        }

        private void BtnCCureWeb_OnClick(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.CCureWeb)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.CCureWeb;

            DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall = true;

            // Like BtnVictorWeb_OnClick, this forces navigation after an ordinary validation error
            // but not after an ARR or URL Rewrite error.
            ValidateConfiguration(NavigationPages.Configuration, true);
        }

        /// <summary>
        /// Validates toward Configuration without forcing, so any failure keeps the page here.
        /// </summary>
        private void btnElectronClient_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.ElectronClient)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.ElectronClient;
            DashboardComponents.Features[ComponentId.ElectronClient].IsSelectedForInstall = true;
            ValidateConfiguration(NavigationPages.Configuration);
        }

        private void BtnCCureWebVictorWebService_OnClick(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.CCureWeb)
            {
                ClearPreviousInstallSelections();
            }

            // Records QuickLinkSelections.CCureWeb, the same value as BtnCCureWeb_OnClick, so
            // moving between these two buttons does not clear selections; if this button was used
            // first, VictorWebService stays selected after a later BtnCCureWeb_OnClick.
            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.CCureWeb;

            DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall = true;
            DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall = true;

            ValidateConfiguration(NavigationPages.Configuration, true);
        }

        private void btnBodyWornCamera_Click(object sender, RoutedEventArgs e)
        {
            if (QuickSelectFlags.QuickLinkSelected != QuickLinkSelections.BodyWornCamera)
            {
                ClearPreviousInstallSelections();
            }

            QuickSelectFlags.QuickLinkSelected = QuickLinkSelections.BodyWornCamera;
            DashboardComponents.Features[ComponentId.BodyWornCamera].IsSelectedForInstall = true;

            // Select the OffloadServer if not already installed
            if (!DashboardComponents.Features[ComponentId.OffloadServer].IsInstalled)
            {
                // OffloadServer is added only when not installed; when it is installed its flag is
                // left as it was, which is false right after a clearing switch.
                DashboardComponents.Features[ComponentId.OffloadServer].IsSelectedForInstall = true;
            }
            // No validation here; the user goes straight to Configuration.
            NextScreen(new NavigationArgs { SourcePage = NavigationPages.QuickSelect, DestinationPage = NavigationPages.Configuration });
        }
    }
}
