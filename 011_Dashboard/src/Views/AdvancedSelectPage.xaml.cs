/*
 * Code-behind for a WPF installer page where the user picks which components to install, repair or
 * upgrade. The constructor decides each checkbox's visibility, checked state and enabled state
 * from the install media type (IsoHelper.GetIsoType), the state of each entry in the shared static
 * DashboardComponents.Features and ParamComponents tables, and whether command-line configuration
 * mode is on. The Click handlers write each checkbox back into those shared tables, adjust
 * dependent checkboxes, and re-evaluate AllowNextNavigation. The IsEnabledChanged handlers cascade
 * enabled state to dependent options. btnNext_Click validates the selection, adjusts the jumper
 * features and raises NextScreen towards the Configuration or Review page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;
using Point = System.Drawing.Point;

namespace Dashboard.Views
{
	/// <summary>
	/// Interaction logic for AdvancedSelectPage.xaml.
	/// </summary>
	public partial class AdvancedSelectPage : CommonUserControl, ICommonEvents
	{
		/// <summary>
		/// Static, so it survives page re-creation. ParamComponents.LoadParameters then runs at
		/// most once per process: on the first construction that arrives from Main or runs in
		/// command-line configuration mode.
		/// </summary>
		private static bool paramsInitialized;

		/// <summary>
		/// Static and shared by every instance. It is refreshed from Global.IsWindowsServer each
		/// time the constructor runs outside command-line configuration mode.
		/// </summary>
		private static bool isServer;

		static AdvancedSelectPage() {}

		/// <summary>
		/// Only the string "SilentConfig" in navPageArgs changes behaviour; null or any other value
		/// is ignored. The steps run in a fixed order and later ones override earlier ones.
		/// Media-specific visibility comes first, then hiding for missing install files, then
		/// seeding checked state from Features, tooltips and locking, then express and upgrade
		/// locking, then DisableCBInstalled, and finally the chkVas cascade.
		/// </summary>
		public AdvancedSelectPage(object navPageArgs = null)
		{
			InitializeComponent();

			// Evaluated from the shared selection model, so a page rebuilt after navigating back
			// keeps Next enabled for choices made earlier.
			this.btnNext.IsEnabled = this.AllowNextNavigation();

			//If we are on the first page or if this is a configuration installation
			if (Navigation.LastPage == NavigationPages.Main || Global.IsCommandLineConfigurationMode)
			{
				// Back is hidden when the page was reached from Main or in command-line
				// configuration mode.
				this.btnBack.Visibility = Visibility.Hidden;

				//Do this once and set the parameter UI values from the advanced select checkboxes
				if (!AdvancedSelectPage.paramsInitialized)
				{
					// The static flag is set right after loading, so a later page instance reuses
					// the already loaded parameters instead of reloading them over values the user
					// may have edited.
					ParamComponents.LoadParameters();
					AdvancedSelectPage.paramsInitialized = true;
				}

				if (Global.IsCommandLineConfigurationMode)
				{
					// In command-line configuration mode the page title changes to its
					// command-line variant.
					this.TitleTextBlock.Text = Properties.Resources.PageTitleAdvancedSelectionCommandLineMode;
                }

				// The "is string" test also rejects null, so the cast only runs on a string
				// argument.
				if (navPageArgs != null && navPageArgs is string && (string)navPageArgs == "SilentConfig")
				{
					this.TitleTextBlock.Text = Properties.Resources.PageTitleAdvancedSelectionCommandLineMode;
					// The user's domain is upper-cased before it is looked up in the Global domain
					// list, so case differences do not matter. Outside that list the servers panel
					// is hidden. Its grid column width is also set to 0, because Hidden still
					// reserves layout space and would leave a blank column.
					if (!Global.TYCODOMAINS.Contains(Environment.UserDomainName.ToUpper()))
					{
						this.serversPanel.Visibility = Visibility.Hidden;
						this.ServerColumnDefinition.Width = new GridLength(0);
                    }
				}
            }

			//Adjust this page for CCureWeb Iso movie
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebOnly)
			{
				// CCureWebOnly media: only the web-client side and its options panel stay visible.
				// The media branches below are separate if statements, but each compares against a
				// different enum value, so at most one of them applies.
				this.chkCcureWebClient.Visibility = Visibility.Visible;
				this.panelCCureWebOptions.Visibility = Visibility.Visible;

				//Show the web services title and panel
				this.WebStack.Visibility = Visibility.Visible;
				this.ClientTitle.Visibility = Visibility.Visible;

				//Hide checkboxes not available under CCureWeb Movie
				this.chkVas.Visibility = Visibility.Hidden;
				// Hidden keeps each removed box's slot in the layout, so the remaining boxes stay
				// in their XAML positions.
				this.chkCCure9000.Visibility = Visibility.Hidden;
				this.chkConnectedProgramKit.Visibility = Visibility.Hidden;
				this.chkVictorWebService.Visibility = Visibility.Hidden;
				this.chkvictorWebServiceSDK.Visibility = Visibility.Hidden;
				this.chkCCureWebSDK.Visibility = Visibility.Hidden;
				this.chkEnterprise.Visibility = Visibility.Hidden;
				this.chkCcureAutoUpdate.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateServer.Visibility = Visibility.Hidden;
				this.chkCcureIntegration.Visibility = Visibility.Hidden;
				this.chkPos.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkVictorWebClient.Visibility = Visibility.Hidden;
				this.chkVictorWebSDK.Visibility = Visibility.Hidden;
				this.chkCCurePortalWeb.Visibility = Visibility.Hidden;
				this.chkCcureLanguagePack.Visibility = Visibility.Hidden;
				this.chkCn300CurePortalWeb.Visibility = Visibility.Hidden;
				this.chkGoWebService.Visibility = Visibility.Hidden;
				this.chkCCureAutoUpdateClient.Visibility = Visibility.Hidden;

				//If user selected modify, Display a message and present close button
				if (this.IsSDKModify())
				{
					// IsSDKModify is true when every feature other than SqlServer is already in
					// Repair, so this media has nothing new to offer. The page then shows a
					// message and replaces Next with Close, which ends the process.
					this.txtErrorMessage.Text = Properties.Resources.CCurePartnersSDKAllProductInstalled;
					this.txtErrorMessage.Visibility = Visibility.Visible;
					this.btnNext.Visibility = Visibility.Hidden;
					this.btnClose.Visibility = Visibility.Visible;
					this.btnClose.IsEnabled = true;
				}

			}

			//Adjust this page for CCureWebandVictorWeb Iso movie
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCureWebandVictorWebServiceOnly)
			{
				// Same as the CCureWebOnly branch, except that chkVictorWebService stays visible
				// and chkFreeSwitch is also hidden.
				this.chkCcureWebClient.Visibility = Visibility.Visible;
				this.chkVictorWebService.Visibility = Visibility.Visible;
				this.panelCCureWebOptions.Visibility = Visibility.Visible;

				//Web services section is partitioned, show title and services panel
				this.WebStack.Visibility = Visibility.Visible;
				this.ClientTitle.Visibility = Visibility.Visible;

				//Hide checkboxes not available under CCureWeb Movie
				this.chkVas.Visibility = Visibility.Hidden;
				this.chkCCure9000.Visibility = Visibility.Hidden;
				this.chkConnectedProgramKit.Visibility = Visibility.Hidden;
				this.chkvictorWebServiceSDK.Visibility = Visibility.Hidden;
				this.chkCCureWebSDK.Visibility = Visibility.Hidden;
				this.chkEnterprise.Visibility = Visibility.Hidden;
				this.chkCcureAutoUpdate.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateServer.Visibility = Visibility.Hidden;
				this.chkCcureIntegration.Visibility = Visibility.Hidden;
				this.chkPos.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkVictorWebClient.Visibility = Visibility.Hidden;
				this.chkVictorWebSDK.Visibility = Visibility.Hidden;
				this.chkCCurePortalWeb.Visibility = Visibility.Hidden;
				this.chkCcureLanguagePack.Visibility = Visibility.Hidden;
				this.chkCn300CurePortalWeb.Visibility = Visibility.Hidden;
				this.chkGoWebService.Visibility = Visibility.Hidden;
				this.chkCCureAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkFreeSwitch.Visibility = Visibility.Hidden;

				//If user selected modify, Display a message and present close button
				if (this.IsSDKModify())
				{
					this.txtErrorMessage.Text = Properties.Resources.CCurePartnersSDKAllProductInstalled;
					this.txtErrorMessage.Visibility = Visibility.Visible;
					this.btnNext.Visibility = Visibility.Hidden;
					this.btnClose.Visibility = Visibility.Visible;
					this.btnClose.IsEnabled = true;
				}

			}

			//Adjust this page for CCurePartnersSDK movie
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK)
			{
				// CCurePartnersSDK media shows the server, client, program kit and web service SDK
				// boxes. It hides every other box, the client title and the victor client options
				// panel.
				this.chkVas.Visibility = Visibility.Visible;
				this.chkCCure9000.Visibility = Visibility.Visible;
				this.chkConnectedProgramKit.Visibility = Visibility.Visible;
				this.chkVictorWebService.Visibility = Visibility.Visible;
				this.chkvictorWebServiceSDK.Visibility = Visibility.Visible;
				this.chkCcureWebClient.Visibility = Visibility.Hidden;
				this.chkCCureWebSDK.Visibility = Visibility.Hidden;
				this.chkEnterprise.Visibility = Visibility.Hidden;
				this.chkCcureAutoUpdate.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateServer.Visibility = Visibility.Hidden;
				this.chkCcureIntegration.Visibility = Visibility.Hidden;
				this.chkPos.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkvictorClientAutoUpdatePackage.Visibility = Visibility.Hidden;
				this.ClientTitle.Visibility = Visibility.Hidden;
				this.panelvictorClientOptions.Visibility = Visibility.Hidden;
				this.chkVictorWebClient.Visibility = Visibility.Hidden;
				this.chkVictorWebSDK.Visibility = Visibility.Hidden;
				this.chkCCurePortalWeb.Visibility = Visibility.Hidden;
				this.chkCcureLanguagePack.Visibility = Visibility.Hidden;
				this.chkCn300CurePortalWeb.Visibility = Visibility.Hidden;
				this.chkGoWebService.Visibility = Visibility.Hidden;
				this.chkCCureAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkFreeSwitch.Visibility = Visibility.Hidden;
				this.chkElectronClient.Visibility = Visibility.Hidden;
				//If user selected modify, Display a message and present close button
				if (this.IsSDKModify())
				{
					this.txtErrorMessage.Text = Properties.Resources.CCurePartnersSDKAllProductInstalled;
					this.txtErrorMessage.Visibility = Visibility.Visible;
					this.btnNext.Visibility = Visibility.Hidden;
					this.btnClose.Visibility = Visibility.Visible;
					this.btnClose.IsEnabled = true;
				}

			}

			//Adjust this page for victorPartnersSDK movie
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.victorPartnersSDK)
			{
				// victorPartnersSDK media shows the client, web client, web service and their SDK
				// boxes. It hides the rest, including chkVictorLanguagePack and chkRemoteAccess.
				this.chkVas.Visibility = Visibility.Visible;
				this.chkVictorWebClient.Visibility = Visibility.Visible;
				this.chkVictorWebSDK.Visibility = Visibility.Visible;
				this.chkVictorWebService.Visibility = Visibility.Visible;
				this.chkvictorWebServiceSDK.Visibility = Visibility.Visible;
				this.chkVictorClient.Visibility = Visibility.Visible;
				this.chkvictorSDK.Visibility = Visibility.Visible;
				this.chkCCure9000.Visibility = Visibility.Hidden;
				this.chkConnectedProgramKit.Visibility = Visibility.Hidden;
				this.chkCcureWebClient.Visibility = Visibility.Hidden;
				this.chkCCureWebSDK.Visibility = Visibility.Hidden;
				this.chkEnterprise.Visibility = Visibility.Hidden;
				this.chkCcureAutoUpdate.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateServer.Visibility = Visibility.Hidden;
				this.chkCcureIntegration.Visibility = Visibility.Hidden;
				this.chkPos.Visibility = Visibility.Hidden;
				this.chkVictorAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkvictorClientAutoUpdatePackage.Visibility = Visibility.Hidden;
				this.ClientTitle.Visibility = Visibility.Hidden;
				this.chkCcureIntegration.Visibility = Visibility.Hidden;
				this.chkVictorLanguagePack.Visibility = Visibility.Hidden;
				this.chkRemoteAccess.Visibility = Visibility.Hidden;
				this.chkCCurePortalWeb.Visibility = Visibility.Hidden;
				this.chkCcureLanguagePack.Visibility = Visibility.Hidden;
				this.chkCn300CurePortalWeb.Visibility = Visibility.Hidden;
				this.chkGoWebService.Visibility = Visibility.Hidden;
				this.chkCCureAutoUpdateClient.Visibility = Visibility.Hidden;
				this.chkFreeSwitch.Visibility = Visibility.Hidden;

				//If user selected modify, Display a message and present close button
				if (this.IsSDKModify())
				{
					// Same modify handling as the other media branches, but with the
					// victorPartnersSDK message resource.
					this.txtErrorMessage.Text = Properties.Resources.victorPartnersSDKAllProductInstalled;
					this.txtErrorMessage.Visibility = Visibility.Visible;
					this.btnNext.Visibility = Visibility.Hidden;
					this.btnClose.Visibility = Visibility.Visible;
					this.btnClose.IsEnabled = true;
				}
			}


			//Customers make mistakes and all they see are the visible things without checkboxes.  This shows just enough checkboxes.
			if (!DashboardComponents.Features[ComponentId.Ccure9000Client].InstallFileExists)
			{
				// When the media has no Ccure9000Client install file, the options that depend on
				// it are hidden. chkVictorLanguagePack stays Visible only on AllVictorOnly media;
				// otherwise it is Collapsed, which, unlike Hidden, removes it from the layout.
				this.panelCcureClientOptions.Visibility = Visibility.Hidden;
				this.chkCCurePortalWeb.Visibility = Visibility.Hidden;
				this.chkCn300CurePortalWeb.Visibility = Visibility.Hidden;
				this.chkGoWebService.Visibility = Visibility.Hidden;
				this.chkCcureWebClient.Visibility = Visibility.Hidden;
				this.chkCcureAutoUpdate.Visibility = Visibility.Hidden;
				this.chkVictorLanguagePack.Visibility =  IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AllVictorOnly ? Visibility.Visible : Visibility.Collapsed;

				// If the VictorClient install file is also missing, the server options and the
				// client option boxes are hidden too, leaving only boxes that can still act.
				if (!DashboardComponents.Features[ComponentId.VictorClient].InstallFileExists)
				{
					this.chkVas.Visibility = Visibility.Hidden;
					this.chkEnterprise.Visibility = Visibility.Hidden;
					this.chkVictorAutoUpdateServer.Visibility = Visibility.Hidden;
					this.chkVictorWebService.Visibility = Visibility.Hidden;
					this.chkVictorClient.Visibility = Visibility.Hidden;
					this.chkCcureIntegration.Visibility = Visibility.Hidden;
					this.chkPos.Visibility = Visibility.Hidden;
					this.chkVictorAutoUpdateClient.Visibility = Visibility.Hidden;
					this.ClientTitle.Visibility = Visibility.Hidden;
					this.chkFreeSwitch.Visibility = Visibility.Hidden;
				}
			}

			//Unified Client
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CcureOnly)
			{
				// CcureOnly media hides the victor client options panel.
				this.panelvictorClientOptions.Visibility = Visibility.Hidden;
				if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AllVictorOnly)
				{
					this.clientsStack.Visibility = Visibility.Hidden;
				}
			}

			//Do not do the rest of this on the newer Command Line version
			if (!Global.IsCommandLineConfigurationMode)
			{
				// Each box starts checked when its feature is either selected or already
				// installed. Setting IsChecked in code raises Checked and Unchecked but not Click,
				// so these assignments change only what is shown; the Features model is written
				// only by the Click handlers.
				this.chkVas.IsChecked = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled;
				// chkEnterprise starts checked only when VAS is selected or installed and
				// ParamComponents.ServerType is anything but Standalone.
				this.chkEnterprise.IsChecked = (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled) && ParamComponents.ServerType != ServerTypes.Standalone;
				this.chkVictorWebService.IsChecked = DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled;
				this.chkVictorWebClient.IsChecked = DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled;
				this.chkCcureWebClient.IsChecked = DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled;
				this.chkGoWebService.IsChecked = DashboardComponents.Features[ComponentId.CcureGoWebService].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CcureGoWebService].IsInstalled;
				this.chkElectronClient.IsChecked = DashboardComponents.Features[ComponentId.ElectronClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.ElectronClient].IsInstalled;
				this.chkCCurePortalWeb.IsChecked = DashboardComponents.Features[ComponentId.CcurePortalWeb].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CcurePortalWeb].IsInstalled;
				this.chkCn300CurePortalWeb.IsChecked = DashboardComponents.Features[ComponentId.CCPortal].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CCPortal].IsInstalled;
				// Unlike its neighbours, this box starts checked only when the feature is selected
				// and not yet installed. An installed auto-update server therefore starts
				// unchecked.
				this.chkVictorAutoUpdateServer.IsChecked = DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsSelectedForInstall && !DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled;
				this.chkFreeSwitch.IsChecked = DashboardComponents.Features[ComponentId.Freeswitch].IsSelectedForInstall || DashboardComponents.Features[ComponentId.Freeswitch].IsInstalled;
				this.chkCcureAutoUpdate.IsChecked = DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsInstalled;
				this.chkCCure9000.IsChecked = DashboardComponents.FeatureCCureClient.IsSelectedForInstall || DashboardComponents.FeatureCCureClient.IsInstalled;
				this.chkCCureAutoUpdateClient.IsChecked = DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsInstalled;
				// Both halves must hold: the package itself is selected or installed, and
				// VictorAutoUpdateServer is selected or installed. Example: package installed but
				// the server neither installed nor selected gives unchecked.
				this.chkvictorClientAutoUpdatePackage.IsChecked = (DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsSelectedForInstall || DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled) && (DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled);
				// Checked when the unified pack is selected and the ccure client is installed or
				// selected, or when the pack is installed and the client is selected. Example:
				// pack installed, client installed but not selected gives false.
				this.chkCcureLanguagePack.IsChecked = (DashboardComponents.FeatureLanguagePack.IsSelectedForInstall && (DashboardComponents.FeatureCCureClient.IsInstalled || DashboardComponents.FeatureCCureClient.IsSelectedForInstall)) || (DashboardComponents.FeatureLanguagePack.IsInstalled && DashboardComponents.FeatureCCureClient.IsSelectedForInstall);
				this.chkVictorClient.IsChecked = DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorClient].IsInstalled;
				// The three client options come from ParamComponents.VictorClientOptionsSelected,
				// not from Features, and only their selection flag is read here.
				this.chkCcureIntegration.IsChecked = ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall;
				this.chkPos.IsChecked = ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall;
				this.chkRemoteAccess.IsChecked = ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall;
				this.chkVictorLanguagePack.IsChecked = (DashboardComponents.FeatureLanguagePack.IsSelectedForInstall && (DashboardComponents.FeatureVictorClient.IsInstalled || DashboardComponents.FeatureVictorClient.IsSelectedForInstall)) || (DashboardComponents.FeatureLanguagePack.IsInstalled && DashboardComponents.FeatureVictorClient.IsSelectedForInstall);
				// With VictorClient installed, chkVictorLanguagePack's value from the line above
				// is replaced by UnifiedLanguagePackVersionFinder.IsVictorClientLangPack.
				if (DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
				{
					this.chkVictorAutoUpdateClient.IsChecked = DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled;
					this.chkVictorLanguagePack.IsChecked = UnifiedLanguagePackVersionFinder.IsVictorClientLangPack();
				}

				// Stored in the static field, so every page instance sees the latest result.
				isServer = Global.IsWindowsServer();

				// Without its install file chkVictorWebClient is disabled but keeps the checked
				// state seeded above. chkCcureWebClient's enabled state simply mirrors whether its
				// install file exists.
				if (!DashboardComponents.Features[ComponentId.VictorWebClient].InstallFileExists)
				{
					this.chkVictorWebClient.IsEnabled = false;
				}

				this.chkCcureWebClient.IsEnabled =  DashboardComponents.Features[ComponentId.CCureWebClient].InstallFileExists;
            }

			//Set tool tips
			this.SetTooltips();

            // When VictorExpress is installed and VAS is not selected, the client and web client
            // boxes are unchecked, disabled and given an upgrade-only tooltip. chkVas_OnClick
            // re-enables them through EnableForVictorExpress when VAS is checked on a new install.
            if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled && !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
			{
				this.DisableCCureForVictorExpress();
				this.DisableVictorForVictorExpress();
			}

			//Hide certain sections for Client Only Media
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorClientOnly || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CcureOnly)
			{
				// Client-only media hides the server and web sections. The clients stack moves
				// into grid row 0 and that row is fixed at 350 units, so the client boxes take the
				// top of the page instead of sitting below empty rows.
				this.serversPanel.Visibility = Visibility.Hidden;
				this.WebStack.Visibility = Visibility.Hidden;
				this.clientsStack.SetValue(Grid.RowProperty, 0);
				this.grdMain.RowDefinitions[0].Height = new GridLength(350);
			}

			//Do not allow to upgrade if the previous VAS install is different from the res being offered
			if (this.IsUpgrade() && DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
			{
				// During an upgrade that includes VAS, each box is disabled once its feature is
				// installed. Installed components therefore cannot be toggled, and uninstalled
				// ones remain choosable.
				this.chkVas.IsEnabled =  !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled;
				this.chkVictorWebService.IsEnabled =  !DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled;
				this.chkGoWebService.IsEnabled =  !DashboardComponents.Features[ComponentId.CcureGoWebService].IsInstalled;
				this.chkElectronClient.IsEnabled =  !DashboardComponents.Features[ComponentId.ElectronClient].IsInstalled;
				this.chkCCurePortalWeb.IsEnabled =  !DashboardComponents.Features[ComponentId.CcurePortalWeb].IsInstalled;
				this.chkCn300CurePortalWeb.IsEnabled =  !DashboardComponents.Features[ComponentId.CCPortal].IsInstalled;
				this.chkCCure9000.IsEnabled =  !DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled;
				this.chkVictorClient.IsEnabled =  !DashboardComponents.Features[ComponentId.VictorClient].IsInstalled;


				// The package box is enabled only when the package is not installed and the
				// auto-update server is either checked on this page or already installed.
				this.chkvictorClientAutoUpdatePackage.IsEnabled = !DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled && (this.chkVictorAutoUpdateServer.IsChecked.Value || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled);

				//Always update the client if you are updating the server
				if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled && DashboardComponents.Features[ComponentId.VictorClient].IsInstalled && DashboardComponents.Features[ComponentId.VictorApplicationServer].VersionInstalled < new System.Version(5, 6) && DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled)
                {
					this.chkvictorClientAutoUpdatePackage.IsEnabled = true;
					this.chkvictorClientAutoUpdatePackage.IsChecked = true;
				}

				// chkVictorWebClient stays enabled only when neither web client is installed.
				// chkCcureWebClient depends only on its own installed state.
				this.chkVictorWebClient.IsEnabled = !DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled && !DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled;
				this.chkCcureWebClient.IsEnabled =  !DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled;

				this.chkFreeSwitch.IsEnabled = !DashboardComponents.Features[ComponentId.Freeswitch].IsInstalled;

			}

			//No Select all if upgrade
			if (this.IsUpgrade())
            {
				// During any upgrade the three select-all buttons are hidden, so only individual
				// boxes can be changed.
				this.btnClientSelectAll.Visibility = Visibility.Hidden;
				this.btnServerSelectAll.Visibility = Visibility.Hidden;
				this.btnWebSelectAll.Visibility = Visibility.Hidden;
			}

			// These nine boxes go through DisableCBInstalled, which runs after the upgrade block
			// above. A box whose feature is in Repair or Upgrade therefore ends up disabled even
			// if the upgrade block enabled it.
			List<CheckBox> checkBoxList = new List<CheckBox>();
			checkBoxList.Add(chkVas);
			checkBoxList.Add(chkCCure9000);
			checkBoxList.Add(chkVictorClient);
			checkBoxList.Add(chkGoWebService);
			checkBoxList.Add(chkCCurePortalWeb);
			checkBoxList.Add(chkCn300CurePortalWeb);
			checkBoxList.Add(chkCcureWebClient);
			checkBoxList.Add(chkVictorWebClient);
			checkBoxList.Add(chkVictorWebService);

			foreach (var checkBox in checkBoxList)
			{
				this.DisableCBInstalled(checkBox);
			}

			// The handler is called directly because the enabled-state changes above may or may
			// not have raised IsEnabledChanged on chkVas. The handler reads neither argument, so a
			// null sender and default event args are enough.
			this.chkVas_OnIsEnabledChanged(null, new DependencyPropertyChangedEventArgs());

			// When the old web client is present, chkVictorWebClient is shown unchecked and
			// locked. btnNext_Click and btnBack_Click set it back to checked before leaving the
			// page.
			if (Global.isOldCCureWebInstalled())
			{
				this.chkVictorWebClient.IsChecked = false;
				this.chkVictorWebClient.IsEnabled = false;
			}

			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK)
			{
				// On CCurePartnersSDK media, a web service or program kit that is in Repair is
				// shown unchecked with the current-version tooltip.
				if (DashboardComponents.Features[ComponentId.VictorWebService].InstallType == InstallTypes.Repair)
				{
					this.chkVictorWebService.IsChecked = false;
					this.chkVictorWebService.ToolTip = Properties.Resources.CurrentVersionInstalled;
				}

				if (DashboardComponents.Features[ComponentId.ConnectedProgramKit].InstallType == InstallTypes.Repair)
				{
					this.chkConnectedProgramKit.IsChecked = false;
					this.chkConnectedProgramKit.ToolTip = Properties.Resources.CurrentVersionInstalled;
				}
			}



		}

		/// <summary>
		/// The checkbox is mapped to its ComponentId by reference comparison. A box not in the
		/// chain keeps ComponentId.Unkown and is left untouched. A known box is disabled when its
		/// feature is in Repair or Upgrade. Example: chkVas with VictorApplicationServer in Upgrade
		/// becomes disabled. The return value is always true.
		/// </summary>
		public bool DisableCBInstalled(CheckBox checkBox)
		{
			Console.WriteLine(this.chkVas.Name);
			ComponentId curId = ComponentId.Unkown;
			if (checkBox == this.chkVas)
			{
				curId = ComponentId.VictorApplicationServer;
			}
			else if (checkBox == this.chkVictorClient)
			{
				curId = ComponentId.VictorClient;
			}

			else if (checkBox == this.chkCCure9000)
			{
				curId = ComponentId.Ccure9000Client;
			}

			else if (checkBox == this.chkVictorWebService)
			{
				curId = ComponentId.VictorWebService;
			}
			else if (checkBox == this.chkVictorWebClient)
			{
				curId = ComponentId.VictorWebClient;
			}
			else if (checkBox == this.chkCcureWebClient)
			{
				curId = ComponentId.CCureWebClient;
			}

			else if (checkBox == this.chkCCurePortalWeb)
			{
				curId = ComponentId.CcurePortalWeb;
			}
			else if (checkBox == this.chkCn300CurePortalWeb)
			{
				curId = ComponentId.CCPortal;
			}
			else if (checkBox == this.chkGoWebService)
			{
				curId = ComponentId.CcureGoWebService;
			}
			else if (checkBox == this.chkElectronClient)
			{
				curId = ComponentId.ElectronClient;
			}

			if (curId != ComponentId.Unkown)
			{
				checkBox.IsEnabled =  DashboardComponents.Features[curId].InstallType != InstallTypes.Repair && DashboardComponents.Features[curId].InstallType != InstallTypes.Upgrade;
			}
			return true;
		}

		/// <summary>
		/// Raised without a null check by btnNext_Click and BtnUninstall_OnClick, so the hosting
		/// code must subscribe before the user can press either button.
		/// </summary>
		public event NextScreenEventHandler NextScreen;

		/// <summary>
		/// Raised without a null check by btnBack_Click, so a subscriber must be attached before
		/// Back can be pressed.
		/// </summary>
		public event BackScreenEventHandler BackScreen;

		/// <summary>
		/// Close the application.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnClose_OnClick(object sender, RoutedEventArgs e)
		{
			// Environment.Exit ends the whole process at once with exit code 0, without any
			// further navigation.
			Environment.Exit(0);
		}

		/// <summary>
		/// Set tool tips for this page.
		/// </summary>
		private void SetTooltips()
		{
			// Each call may also uncheck or disable the box, based on its IsEnabled value at this
			// moment, so the enabled state set earlier in the constructor decides which tooltip
			// wins. chkvictorWebServiceSDK is checked against the VictorWebService feature because
			// it has no feature of its own.
			this.SetRepairAndBlockTooltips(this.chkCCure9000, ComponentId.Ccure9000Client, Properties.Resources.TooltipSelectToInstallCCure9000);
			this.SetRepairAndBlockTooltips(this.chkVictorClient, ComponentId.VictorClient, Properties.Resources.TooltipSelectToInstallVictorUnifiedClient);
			this.SetRepairAndBlockTooltips(this.chkVas, ComponentId.VictorApplicationServer, Properties.Resources.TooltipSelectToInstallVAS);
			this.SetRepairAndBlockTooltips(this.chkVictorWebClient, ComponentId.VictorWebClient, Properties.Resources.TooltipSelectToInstallVictorWeb);
			this.SetRepairAndBlockTooltips(this.chkCcureWebClient, ComponentId.CCureWebClient, Properties.Resources.TooltipSelectToInstallCCureWeb);
			this.SetRepairAndBlockTooltips(this.chkGoWebService, ComponentId.CcureGoWebService, Properties.Resources.TooltipSelectToInstallCCureGoWebService);
			this.SetRepairAndBlockTooltips(this.chkElectronClient, ComponentId.ElectronClient, Properties.Resources.TooltipSelectToInstallCCureElectronClient);
			this.SetRepairAndBlockTooltips(this.chkCCurePortalWeb, ComponentId.CcurePortalWeb, Properties.Resources.TooltipSelectToInstallCcureWebPortal);
			this.SetRepairAndBlockTooltips(this.chkCn300CurePortalWeb, ComponentId.CCPortal, Properties.Resources.TooltipSelectToInstallCcureWebPortal);
			this.SetRepairAndBlockTooltips(this.chkVictorWebService, ComponentId.VictorWebService, Properties.Resources.TooltipSelectToInstallVictorWebService);
			this.SetRepairAndBlockTooltips(this.chkvictorWebServiceSDK, ComponentId.VictorWebService, Properties.Resources.TooltipSelectToInstallVictorWebServiceSDK);
			this.SetRepairAndBlockTooltips(this.chkvictorClientAutoUpdatePackage, ComponentId.victorClientAutoUpdatePackage, Properties.Resources.victorClientAutoUpdatePackageTooltip);
			this.SetRepairAndBlockTooltips(this.chkFreeSwitch, ComponentId.Freeswitch, Properties.Resources.TooltipFreeSwitch);
			// These five boxes get fixed tooltips with no install-state checks.
			this.chkCcureLanguagePack.ToolTip = Properties.Resources.TooltipSelectToInstallCCureLanguagePack;
			this.chkVictorLanguagePack.ToolTip = Properties.Resources.TooltipSelectToInstallVictorLanguagePack;
			this.chkvictorSDK.ToolTip = Properties.Resources.TooltipSelectToInstallVictorSDK;
			this.chkVictorWebSDK.ToolTip = Properties.Resources.TooltipSelectToInstallvictorWebClientSample;
			this.chkCCureWebSDK.ToolTip = Properties.Resources.TooltipSelectToInstallCCureWebClientSample;
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
			{
				// The enterprise tooltip depends only on whether VAS is installed.
				this.chkEnterprise.ToolTip = Properties.Resources.TooltipSelectToInstallEnterprise;
			}
			else
			{
				this.chkEnterprise.ToolTip = Properties.Resources.TooltipEnterprisevASExists;
			}

			if (!DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled)
			{
				// An installed auto-update client shows the current-version text instead of the
				// install prompt.
				this.chkVictorAutoUpdateClient.ToolTip = Properties.Resources.TooltipSelectToInstallRenvenorUpdateUtility;
			}
			else
			{
				this.chkVictorAutoUpdateClient.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}

			if (!DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled)
			{
				// There is no else branch, so when the package is installed the tooltip chosen by
				// SetRepairAndBlockTooltips above stays in place.
				this.chkvictorClientAutoUpdatePackage.ToolTip = Properties.Resources.victorClientAutoUpdatePackageTooltip;
			}

			if (!DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled)
			{
				this.chkVictorAutoUpdateServer.ToolTip = Properties.Resources.TooltipSelectToInstallVictorUpdate;
			}
			else
			{
				this.chkVictorAutoUpdateServer.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}

			if (!DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsInstalled)
			{
				this.chkCcureAutoUpdate.ToolTip = Properties.Resources.TooltipSelectToInstallCCureUpdate;
			}
			else
			{
				this.chkCcureAutoUpdate.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}

			if (!DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsInstalled)
			{
				this.chkCCureAutoUpdateClient.ToolTip = Properties.Resources.TooltipSelectToInstallCCureAutoUpdateClient;
			}
			else
			{
				this.chkCCureAutoUpdateClient.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}

			if (DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled)
			{
				// This replaces the tooltip that SetRepairAndBlockTooltips gave chkCcureWebClient
				// above. The resource is formatted with the brand name held in CcureNameHelper.
				this.chkCcureWebClient.ToolTip = string.Format(Properties.Resources.TooltipCCureIncludedInVictorWeb, CcureNameHelper.CCUREBRANDNAME);
			}

			if (!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsInstalled)
			{
				// The three client options switch between an install prompt and the
				// current-version text, based on their IsInstalled flag in
				// VictorClientOptionsSelected.
				this.chkCcureIntegration.ToolTip = Properties.Resources.TooltipSelectToInstallCCureIntegration;
			}
			else
			{
				this.chkCcureIntegration.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}

			if (!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsInstalled)
			{
				this.chkPos.ToolTip = Properties.Resources.TooltipSelectToInstallPOSIntegration;
			}
			else
			{
				this.chkPos.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}

			if (!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsInstalled)
			{
				this.chkRemoteAccess.ToolTip = Properties.Resources.TooltipRemoteAccess;
			}
			else
			{
				this.chkRemoteAccess.ToolTip = Properties.Resources.CurrentVersionInstalled;
			}
		}

		/// <summary>
		/// The default tooltip is set first, then the first matching case wins. A disabled box
		/// whose feature is in Block gets the unable-to-upgrade text, a warning marker and is
		/// unchecked. A disabled box with no install file gets the no-media text. An installed
		/// feature not in Upgrade is disabled and unchecked with the current-version text. Example:
		/// VictorClient installed and in Repair takes the third case even if the box is enabled.
		/// </summary>
		private void SetRepairAndBlockTooltips(CheckBox checkbox, ComponentId componentId, string _default)
		{
			checkbox.ToolTip = _default;
			if (!checkbox.IsEnabled && DashboardComponents.Features[componentId].InstallType == InstallTypes.Block)
			{
				checkbox.ToolTip = Properties.Resources.UnableToUpgrade;
				// Only AdvancedCheckBox has a warning marker; a plain CheckBox gets just the
				// tooltip and the cleared check.
				if (checkbox is UserControls.AdvancedCheckBox)
					((UserControls.AdvancedCheckBox) checkbox).WarningVisibility = Visibility.Visible;
				checkbox.IsChecked = false;
                // A blocked ccure client also locks chkCcureLanguagePack, since the pack's box
                // follows that client.
                if (componentId == ComponentId.Ccure9000Client)
                {
                    this.chkCcureLanguagePack.IsEnabled = false;
                }
			}
			else if (!checkbox.IsEnabled && !DashboardComponents.Features[componentId].InstallFileExists)
			{
				checkbox.ToolTip = Properties.Resources.NoInstallMedia;
				checkbox.IsEnabled = false;
				checkbox.IsChecked = false;
			}
			else if (DashboardComponents.Features[componentId].IsInstalled && DashboardComponents.Features[componentId].InstallType != InstallTypes.Upgrade)
			{
				// Here the box is disabled even if it was enabled, because an installed feature
				// that is not being upgraded has nothing to offer.
				checkbox.IsEnabled = false;
				checkbox.ToolTip = Properties.Resources.CurrentVersionInstalled;
				checkbox.IsChecked = false;
			}
		}

		/// <summary>
		/// If we are good, proceed to configuration page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnNext_Click(object sender, RoutedEventArgs e)
		{
			// This restores the checked state hidden by the constructor when the old web client is
			// present, so later pages see the box as checked.
			if (Global.isOldCCureWebInstalled())
			{
				this.chkVictorWebClient.IsChecked = true;
			}

			// Any earlier error is hidden first. AreCheckedSelectionsValid shows a new one only
			// for the missing-client case.
			this.txtErrorMessage.Visibility = Visibility.Hidden;
			if (!this.AreCheckedSelectionsValid())
			{
				return;
			}

			//Do not allow the Jumpers to be checked if both VAS and C9000 are not selected.
			//Otherwise, make sure only the appropriate Jumper is checked
			this.CheckForVasJumperVersions();				

			// The configuration page is created up front but is only used in the final branch, to
			// validate and apply parameters without showing it.
			var cp = new ConfigurationPage(null);
			string msg = null;
			//Need to show the parameter for SDK repair if selected
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK &&
				DashboardComponents.Features[ComponentId.VictorWebService].InstallType == InstallTypes.Repair &&
				this.chkvictorWebServiceSDK.IsChecked == true)

			{
				// On CCurePartnersSDK media, a web service in Repair with its SDK box checked
				// always goes to Configuration, so the SDK parameters can be set.
				this.NextScreen(new NavigationArgs()
				{
					SourcePage = NavigationPages.AdvancedSelection,
					DestinationPage = NavigationPages.Configuration,
					PageArgs = null
				});
				return;
			}

			//Command Line version requires that we always visit the configuration page first
			if (Global.IsCommandLineConfigurationMode)
			{
				// In command-line configuration mode, Next always goes to Configuration, whatever
				// is selected.
				this.NextScreen(new NavigationArgs()
				{
					SourcePage = NavigationPages.AdvancedSelection,
					DestinationPage = NavigationPages.Configuration,
					PageArgs = null
				});
				return;
			}

			// If any selected feature is not a repair, Configuration is shown.
			// VictorAutoUpdateClient and UnifiedLanguagePack are ignored here. Example: only the
			// language pack selected falls through to the silent validation path below.
			if (DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall &&
													  c.Value.InstallType != InstallTypes.Repair &&
													  c.Key != ComponentId.VictorAutoUpdateClient &&
													  c.Key != ComponentId.UnifiedLanguagePack))
			{
				//If any feature other than a repair is selected for install, changes to configuration are visible, requiring to visit the configuration page
				var navPageArgs = new NavigationPageArgs {IsEnterpriseSelected =  this.chkEnterprise.IsChecked ?? false};
				//If Freeswitch is the only component to install, skip the config page without encryption passphrase 
				if (DashboardComponents.Features.Count(c => c.Value.IsSelectedForInstall) == 1 &&
					DashboardComponents.Features[ComponentId.Freeswitch].IsSelectedForInstall &&
					!Global.IsEncryptionPassPhraseEntryRequired)
				{
					this.NextScreen(new NavigationArgs()
					{
						SourcePage = NavigationPages.AdvancedSelection,
						DestinationPage = NavigationPages.Review,
						PageArgs = navPageArgs
					});
					return;
				}
					
				// The Enterprise flag rides along in the page arguments; a null IsChecked counts
				// as false.
				this.NextScreen(new NavigationArgs()
				{
					SourcePage = NavigationPages.AdvancedSelection,
					DestinationPage = NavigationPages.Configuration,
					PageArgs = navPageArgs
				});
				return;
			}

            // Parameters are applied only when the configuration validates. The page goes to
            // Review either way, and msg is not read.
            if (cp.ConfigurationIsValid(out msg, false))
            {
                cp.SetInstallParameters();

				this.NextScreen(new NavigationArgs()
				{
					SourcePage = NavigationPages.AdvancedSelection,
					DestinationPage = NavigationPages.Review,
					PageArgs = null
				});


			}
			else
			{
				this.NextScreen(new NavigationArgs()
				{
					SourcePage = NavigationPages.AdvancedSelection,
					DestinationPage = NavigationPages.Review,
					PageArgs = null
				});

			}

        }

		/// <summary>
		/// Navigate back to the main page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			// Same restore of chkVictorWebClient as in btnNext_Click, so both ways out of the page
			// leave it checked.
			if (Global.isOldCCureWebInstalled())
			{
				this.chkVictorWebClient.IsChecked = true;
			}

			this.BackScreen(NavigationPages.AdvancedSelection);
		}

		/// <summary>
		/// Select or unselect VAS and enable or disable the server options that depend on it
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkVas_OnClick(object sender, RoutedEventArgs e)
		{
			// A null IsChecked counts as unchecked. SqlServer is then deselected along with VAS;
			// per the existing note, this only matters when it is installed.
			DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall =  this.chkVas.IsChecked.HasValue && this.chkVas.IsChecked.Value;

			//Force GenetecSQLExpress to uninstall if Vas no longer selected for install.
			//It will only uninstall if it is installed.
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
			{
				DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall = false;
			}

			// On uncheck, the server-only boxes are cleared. Freeswitch is cleared and locked only
			// when no VAS is installed.
			if (this.chkVas.IsChecked.HasValue && !this.chkVas.IsChecked.Value)
			{
				this.chkEnterprise.IsChecked = false;
				this.chkVictorAutoUpdateServer.IsChecked = false;
				this.chkCcureAutoUpdate.IsChecked = false;
				this.chkvictorClientAutoUpdatePackage.IsChecked = false;
				this.chkvictorClientAutoUpdatePackage.IsEnabled = false;

				if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
				{
					this.chkFreeSwitch.IsChecked = false;
					this.chkFreeSwitch.IsEnabled = false;
				}
			
				//Disable the EnhancedSecurity parameter
				foreach (Parameter parameter in from c in ParamComponents.Parameters where c.Name == ParameterNames.EnhancedSecurity select c)
				{
					parameter.Value = "0";
				}
				//If there is no Victor Application Server installed
				if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
				{
					// With no VAS installed, the server options stay locked until VAS is checked
					// again. With VictorExpress installed, the client boxes are locked as well.
					this.chkEnterprise.IsEnabled = false;
					this.chkVictorAutoUpdateServer.IsEnabled = false;
					this.chkCcureAutoUpdate.IsEnabled = false;
					this.chkvictorClientAutoUpdatePackage.IsEnabled = false;
					this.chkFreeSwitch.IsEnabled = false;

					if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
					{
						this.DisableCCureForVictorExpress();
						this.DisableVictorForVictorExpress();
					}
				}
				else //We can still offer the Victor Client for upgrade even if we are not installing a new VAS
				{
					// visible is true when VAS is in Repair or selected. Since VAS was just
					// deselected, in practice only Repair makes it true. The single & evaluates
					// both sides but gives the same result as &&. Example: VAS in Repair with the
					// auto-update server not installed leaves chkVictorAutoUpdateServer enabled.
					bool visible = DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Repair || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall;
					this.chkVictorAutoUpdateServer.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled & visible;
					this.chkCcureAutoUpdate.IsEnabled = !DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsInstalled & visible;
					this.chkvictorClientAutoUpdatePackage.IsEnabled = (!DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled && (this.chkVictorAutoUpdateServer.IsChecked.Value || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled)) & visible;
				}
			}
			else //checked
			{
				// On an upgrade, Enterprise is locked and checked whenever ServerType is not
				// Standalone. The dependent server options are enabled only when not yet
				// installed.
				if (DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Upgrade) //if this is an upgrade...
				{
					//If this is not an enterprise system and we try to use the same server for more than
					//Victor Client and uncheck this control then when we install Victor Client, it will show
					//an error that it can't upgrade to the selected server 
					this.chkEnterprise.IsEnabled = false;
					this.chkEnterprise.IsChecked = ParamComponents.ServerType != ServerTypes.Standalone;
					this.chkVictorAutoUpdateServer.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled;
					this.chkCcureAutoUpdate.IsEnabled = !DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsInstalled;
					this.chkvictorClientAutoUpdatePackage.IsEnabled = !DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled && (this.chkVictorAutoUpdateServer.IsChecked.Value || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled);
					this.chkFreeSwitch.IsEnabled = !DashboardComponents.Features[ComponentId.Freeswitch].IsInstalled;

				}
				else
				{
					// On a new install, Enterprise and the ccure auto-update box are freely
					// selectable. The package box needs the auto-update server checked or
					// installed and the package itself not installed.
					this.chkEnterprise.IsEnabled = true;
					this.chkVictorAutoUpdateServer.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled;
					this.chkCcureAutoUpdate.IsEnabled = true;
					this.chkFreeSwitch.IsEnabled = !DashboardComponents.Features[ComponentId.Freeswitch].IsInstalled;

					if ((this.chkVictorAutoUpdateServer.IsChecked.Value || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled) && !DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled)
					{
						this.chkvictorClientAutoUpdatePackage.IsEnabled = true;
					}
					else
					{
						this.chkvictorClientAutoUpdatePackage.IsEnabled = false;
					}

					if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
					{
						// An installed VictorExpress had its client boxes locked; checking VAS on
						// a new install unlocks them.
						this.EnableForVictorExpress();
					}

				}
			}

			// Every Click handler ends this way, so Next tracks the shared selection after each
			// change.
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		/// <summary>
		/// When all applications in Victor 3rd Party Suite are being installed, use the features with the higher jumper versions (2.30 or 2.50)
		/// </summary>
		private void CheckForVasJumperVersions()
		{
			//Some features can not be installed at all without C9000
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall ||
				!DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall)
			{
				// Unless both VAS and the Ccure9000Client are selected, every feature whose enum
				// name starts with VictorApplicationServerJumperVersion is deselected, found by
				// matching the key's ToString text.
				foreach (var c in DashboardComponents.Features
					.Where(c => c.Key.ToString().StartsWith("VictorApplicationServerJumperVersion"))
					.Select(c => c.Value))
				{
					c.IsSelectedForInstall = false;
				}
					
			}
			else
			if (DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall &&
				DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall)
			{
				// Each jumper is selected when the installed client is older than its version and
				// its install file exists. Example: installed 2.20 selects both; 2.40 selects only
				// the 250 jumper; 2.50 or later selects neither.
				DashboardComponents.Features[ComponentId.VictorApplicationServerJumperVersion230].IsSelectedForInstall =
					DashboardComponents.Features[ComponentId.Ccure9000Client].VersionInstalled < new Version(2, 30) &&
					DashboardComponents.Features[ComponentId.VictorApplicationServerJumperVersion230].InstallFileExists;
				DashboardComponents.Features[ComponentId.VictorApplicationServerJumperVersion250].IsSelectedForInstall =
					DashboardComponents.Features[ComponentId.Ccure9000Client].VersionInstalled < new Version(2, 50) &&
					DashboardComponents.Features[ComponentId.VictorApplicationServerJumperVersion250].InstallFileExists;
			}
		}

		/// <summary>
		/// Disable ccure features for victor express
		/// </summary>
		private void DisableCCureForVictorExpress()
		{
			// The ccure client and web client boxes are unchecked, locked and given the
			// upgrade-only tooltip. Their Features selection flags are not changed here.
			this.chkCcureWebClient.IsChecked = false;
			this.chkCcureWebClient.IsEnabled = false;
			this.chkCcureWebClient.ToolTip = Properties.Resources.TooltipVexpToVasUpgradeOnly;

			this.chkCCure9000.IsChecked = false;
			this.chkCCure9000.IsEnabled = false;
			this.chkCCure9000.ToolTip = Properties.Resources.TooltipVexpToVasUpgradeOnly;
		}

		/// <summary>
		/// Disable victor features for victor express
		/// </summary>
		private void DisableVictorForVictorExpress()
		{
			// Same treatment for the victor client and web client boxes.
			this.chkVictorClient.IsChecked = false;
			this.chkVictorClient.IsEnabled = false;
			this.chkVictorClient.ToolTip = Properties.Resources.TooltipVexpToVasUpgradeOnly;

			this.chkVictorWebClient.IsChecked = false;
			this.chkVictorWebClient.IsEnabled = false;
			this.chkVictorWebClient.ToolTip = Properties.Resources.TooltipVexpToVasUpgradeOnly;
		}

		/// <summary>
		/// Enable for victor express
		/// </summary>
		private void EnableForVictorExpress()
		{
			// This re-enables chkVictorClient, chkVictorWebClient and chkCCure9000, and leaves
			// their tooltips as they are.
			this.chkVictorClient.IsEnabled = true;
			this.chkVictorWebClient.IsEnabled = true;
			this.chkCCure9000.IsEnabled = true;
		}

		/// <summary>
		/// Switch the server type between standalone and enterprise
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkEnterprise_Click(object sender, RoutedEventArgs e)
		{
			// When Enterprise is checked, a Standalone server becomes SAS and any other type is
			// kept. When it is unchecked or null, the type falls back to Standalone only if
			// FeatureUnifiedServer is a new install; an existing server keeps its type.
			if (this.chkEnterprise.IsChecked.HasValue)
			{
				if (this.chkEnterprise.IsChecked.Value)
				{
					if (ParamComponents.ServerType == ServerTypes.Standalone)
					{
						ParamComponents.ServerType = ServerTypes.SAS;
					}
					return;
				}
			}

			if (DashboardComponents.FeatureUnifiedServer.InstallType == InstallTypes.New)
			{
				ParamComponents.ServerType = ServerTypes.Standalone;
			}
		}

		/// <summary>
		/// Select or unselect Victor Web Client and, for the partners SDK, enable its sample accordingly
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkVictorWebClient_Click(object sender, RoutedEventArgs e)
		{
			// On victorPartnersSDK media, the web SDK box is enabled while its client is installed
			// or selected and the SDK is not installed. Otherwise it is cleared and locked.
			DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall = this.chkVictorWebClient.IsChecked.HasValue && this.chkVictorWebClient.IsChecked.Value;
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.victorPartnersSDK)
			{
				if (DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled || DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall)
                {
					this.chkVictorWebSDK.IsEnabled = ! DashboardComponents.FeatureWebClientSDK.IsInstalled;
				}
				else
                {
					this.chkVictorWebSDK.IsEnabled = false;
					this.chkVictorWebSDK.IsChecked = false;
				}
			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		/// <summary>
		/// Select or unselect CCure Web Client and, for the partners SDK, enable its sample and the connected program kit accordingly
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkCcureWebClient_Click(object sender, RoutedEventArgs e)
		{
			// On CCurePartnersSDK media the same rule applies to chkCCureWebSDK. With the ccure
			// client installed, the program kit box also mirrors its installed state and stays
			// editable only while the kit is not installed.
			DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall = this.chkCcureWebClient.IsChecked.HasValue && this.chkCcureWebClient.IsChecked.Value;
			if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK)
			{

				if (DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled || DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall)
				{
					this.chkCCureWebSDK.IsEnabled = !DashboardComponents.FeatureWebClientSDK.IsInstalled;
				}
				else
				{
					this.chkCCureWebSDK.IsEnabled = false;
					this.chkCCureWebSDK.IsChecked = false;
				}

				if (DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled)
				{
					this.chkConnectedProgramKit.IsEnabled = !DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsInstalled;
					this.chkConnectedProgramKit.IsChecked = DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsInstalled ;
				}

			}


			this.btnNext.IsEnabled = this.AllowNextNavigation();

		}

		private void chkVictorWebService_Click(object sender, RoutedEventArgs e)
		{
			// A null IsChecked counts as unchecked.
			DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall =
				this.chkVictorWebService.IsChecked.HasValue &&
				this.chkVictorWebService.IsChecked.Value;

			//The next block of code determines if the web service sample site is present.
			//This is used to determine if the SDK check box should be checked by default or not.
			var webServicesFolder = System.IO.Path.Combine(
				ParamComponents.Parameters.First(c =>
					c.Name == ParameterNames.RenvenorInstallDirectory
					&& c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value, @"victorWebServices\SampleSite");
			bool victorRegistered = System.IO.Directory.Exists(webServicesFolder);

			// The installer type is trimmed before comparison. First throws if no InstallerType
			// parameter exists.
			var installerType =
				ParamComponents.Parameters.First(c => c.Name == ParameterNames.InstallerType).Value.Trim();

			if (this.chkVictorWebService.IsChecked == true)
			{
				this.chkvictorWebServiceSDK.IsEnabled = true;
				if (DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled)
				{
					// Once the web service is installed, a PARTNER installer type (compared
					// case-insensitively) or an existing sample folder locks the SDK box as
					// checked.
					if ((!string.IsNullOrWhiteSpace(installerType) && string.Equals(installerType, "PARTNER", StringComparison.OrdinalIgnoreCase)) ||
						victorRegistered)
					{
						this.chkvictorWebServiceSDK.IsEnabled = false;
						this.chkvictorWebServiceSDK.IsChecked = true;
					}
				}
			}
			else
			{
				// Unchecking a web service in Repair locks the SDK box unchecked when the type is
				// PARTNER; otherwise it leaves the SDK selectable.
				if (DashboardComponents.Features[ComponentId.VictorWebService].InstallType == InstallTypes.Repair)
				{
					if (!string.IsNullOrWhiteSpace(installerType) && string.Equals(installerType, "PARTNER", StringComparison.OrdinalIgnoreCase))
					{
						this.chkvictorWebServiceSDK.IsChecked = false;
						this.chkvictorWebServiceSDK.IsEnabled = false;
						this.chkvictorWebServiceSDK.ToolTip = Properties.Resources.CurrentVersionInstalled;
					}
					else
					{
						this.chkvictorWebServiceSDK.IsEnabled = true;
					}
				}
				
			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkVictorWebServiceSDK_Click(object sender, RoutedEventArgs e)
		{
			if (this.chkvictorWebServiceSDK.IsChecked == true)
			{
				// When the SDK box is checked and the web service is installed, the InstallerType
				// and AddLocal parameters are set for the sample feature. In Repair, the web
				// service is also selected for install.
				if (DashboardComponents.IntegrationVictorWebService.IsInstalled)
				{
					var installerType =
						ParamComponents.Parameters.First(c => c.Name == ParameterNames.InstallerType).Value.Trim();

					if (!string.IsNullOrWhiteSpace(installerType) || !string.Equals(installerType, "PARTNER", StringComparison.OrdinalIgnoreCase))
					{
						ParamComponents.Parameters.First(c => c.Name == ParameterNames.InstallerType).Value = "PARTNER";
						ParamComponents.Parameters.First(c => c.Name == ParameterNames.AddLocal).Value = "SampleFeature";
					}

					if (DashboardComponents.Features[ComponentId.VictorWebService].InstallType == InstallTypes.Repair)
					{
						DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall = true;
					}
				}
				else
				{
					// When the service is not installed, only the installer type is set. AddLocal
					// keeps its current value.
					ParamComponents.Parameters.First(c => c.Name == ParameterNames.InstallerType).Value = "PARTNER";
				}
			}
			else
			{
				// Unchecking the SDK box clears the installer type to an empty string, which the
				// web service handler above reads as not PARTNER.
				ParamComponents.Parameters.First(c => c.Name == ParameterNames.InstallerType).Value = "";
			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkGoWebService_Click(object sender, RoutedEventArgs e)
		{
			// Same write-back pattern as the other plain handlers: a null IsChecked counts as
			// unchecked, then Next is re-evaluated.
			DashboardComponents.Features[ComponentId.CcureGoWebService].IsSelectedForInstall =  this.chkGoWebService.IsChecked.HasValue && this.chkGoWebService.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkElectronClient_Click(object sender, RoutedEventArgs e)
		{
			DashboardComponents.Features[ComponentId.ElectronClient].IsSelectedForInstall = this.chkElectronClient.IsChecked.HasValue && this.chkElectronClient.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkCCurePortalWeb_Click(object sender, RoutedEventArgs e)
		{
			DashboardComponents.Features[ComponentId.CcurePortalWeb].IsSelectedForInstall = this.chkCCurePortalWeb.IsChecked.HasValue && this.chkCCurePortalWeb.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chk300CCurePortalWeb_Click(object sender, RoutedEventArgs e)
		{
			DashboardComponents.Features[ComponentId.CCPortal].IsSelectedForInstall = this.chkCn300CurePortalWeb.IsChecked.HasValue && this.chkCn300CurePortalWeb.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkVictorAutoUpdateServer_Click(object sender, RoutedEventArgs e)
		{
			// The server selection is written first, so the helper calls below see the new state.
			DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsSelectedForInstall = this.chkVictorAutoUpdateServer.IsChecked.HasValue && this.chkVictorAutoUpdateServer.IsChecked.Value;

			// With chkVas checked, the auto-update client box follows this box, subject to
			// SetVictorAutoUpdateClientChecked's own guards.
			if (this.chkVas.IsChecked.Value)
			{
				this.SetVictorAutoUpdateClientChecked(this.chkVictorAutoUpdateServer.IsChecked.Value);
			}
			this.SetVictorAutoUpdateServerChecked(this.chkVictorAutoUpdateServer.IsChecked.Value);

			// The package box follows this one: enabled when checked, and cleared and locked when
			// unchecked or null.
			if (this.chkVictorAutoUpdateServer.IsChecked.HasValue)
			{
				if (this.chkVictorAutoUpdateServer.IsChecked.Value)
				{
					this.chkvictorClientAutoUpdatePackage.IsEnabled = true;
				}
				else
				{
					this.chkvictorClientAutoUpdatePackage.IsEnabled = false;
					this.chkvictorClientAutoUpdatePackage.IsChecked = false;
				}
			}
			else
			{
				this.chkvictorClientAutoUpdatePackage.IsEnabled = false;
				this.chkvictorClientAutoUpdatePackage.IsChecked = false;
			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkCcureAutoUpdate_Click(object sender, RoutedEventArgs e)
		{
			// Plain write-back for the ccure auto-update server selection.
			DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsSelectedForInstall = this.chkCcureAutoUpdate.IsChecked.HasValue && this.chkCcureAutoUpdate.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}
		private void chkvictorClientAutoUpdatePackage_Click(object sender, RoutedEventArgs e)
		{
			// Plain write-back for the client auto-update package selection.
			DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsSelectedForInstall = this.chkvictorClientAutoUpdatePackage.IsChecked.HasValue && this.chkvictorClientAutoUpdatePackage.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkCCureAutoUpdateClient_Click(object sender, RoutedEventArgs e)
		{
			DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsSelectedForInstall = this.chkCCureAutoUpdateClient.IsChecked.HasValue && this.chkCCureAutoUpdateClient.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		/// <summary>
		/// If C9000 is unchecked, uncheck and disable its options unless it is already installed
		/// If C9000 is checked, enable its options and keep the language packs in sync
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkCCure9000_Click(object sender, RoutedEventArgs e)
		{
			// A null IsChecked counts as unchecked.
			DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall =  this.chkCCure9000.IsChecked.HasValue && this.chkCCure9000.IsChecked.Value;

			// On uncheck, the dependent boxes are cleared first. With the client installed, the
			// boxes are then re-enabled for items not yet installed, so they can still be changed
			// on their own.
			if (this.chkCCure9000.IsChecked.HasValue && !this.chkCCure9000.IsChecked.Value)
			{
				this.chkCcureLanguagePack.IsChecked = false;
				this.chkCcureAutoUpdate.IsChecked = false;			
				this.chkCcureLanguagePack.IsEnabled = false;
				this.chkCCureAutoUpdateClient.IsChecked = false;

				if (DashboardComponents.FeatureCCureClient.IsInstalled)
				{								
					this.chkCcureLanguagePack.IsEnabled = !DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsInstalled;
					this.chkCCureAutoUpdateClient.IsEnabled = !DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsInstalled;

					if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK)
					{
						// On CCurePartnersSDK media the program kit box mirrors the installed
						// state and stays editable only while the kit is not installed.
						this.chkConnectedProgramKit.IsEnabled = !DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsInstalled;
						this.chkConnectedProgramKit.IsChecked = DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsInstalled;
					}
				}
				else
				{
					//User has unselected C9000 client install and is not relying on server or web client to install it
					this.chkCcureLanguagePack.IsChecked = false;
					// The client is neither installed nor selected, so every dependent box,
					// including the program kit, is cleared and locked.
					this.chkCcureAutoUpdate.IsChecked = false;
					this.chkCcureLanguagePack.IsEnabled = false;
					this.chkCCureAutoUpdateClient.IsEnabled = false;
					this.chkConnectedProgramKit.IsEnabled = false;
					this.chkConnectedProgramKit.IsChecked = false;
				}
			}
			else
			{
				// On check, the language pack box is editable only when the unified pack is not
				// installed.
				this.chkCcureLanguagePack.IsEnabled = !DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsInstalled;

				//Keep the Upgrade working because it gets signal from this and silent install does not.
				if (DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsInstalled && DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallType == InstallTypes.Upgrade)
				{
					this.chkCcureLanguagePack.IsChecked = true;
				}

				this.chkCCureAutoUpdateClient.IsEnabled = !DashboardComponents.Features[ComponentId.CCUREAutoUpdateClient].IsInstalled;

				//For 9.0 Language pack implementation.  Preserve check mark after choice and when changing selection on do not want to upgrade
				if (this.chkVictorClient.IsChecked.HasValue)
				{
					// With the victor client checked as a new install, CcureIntegration is checked
					// automatically.
					if (this.chkVictorClient.IsChecked.Value && DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.New)
					{
						this.chkCcureIntegration.IsChecked = true;
					}
				}

				// The two language pack boxes stand for one feature, so the ccure box copies the
				// victor box when they differ and the ccure box is editable. Example: victor
				// checked, ccure unchecked and enabled gives ccure checked.
				if (this.chkVictorLanguagePack.IsChecked.Value != this.chkCcureLanguagePack.IsChecked.Value)
				{
					//If they don't select Victor client, the language pack will also
					//be uninstalled on Victor client if it is installed and unselect the ccure client
					//which is the same as Victor client if the Language pack is installed
					if (this.chkCCure9000.IsChecked.Value && this.chkCcureLanguagePack.IsEnabled)
					{
						this.chkCcureLanguagePack.IsChecked = this.chkVictorLanguagePack.IsChecked.Value;
					}
				}

				#region 3rd party system not selected for update stuff

				// The box's own value is passed back in, so it is rewritten only when the guards
				// in SetCCureAutoUpdateClientChecked allow it.
				this.SetCCureAutoUpdateClientChecked(this.chkCCureAutoUpdateClient.IsChecked.Value);

				if (this.chkVas.IsChecked.HasValue)
				{
					if (this.chkVas.IsChecked.Value)
					{
						// With VAS checked but the victor client unchecked, the victor auto-update
						// server box is cleared.
						if (!this.chkVictorClient.IsChecked.Value)
						{
							this.chkVictorAutoUpdateServer.IsChecked = false;
						}
					}
				}

				#endregion

				//This should not be here
				if (!DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled &&
					DashboardComponents.Features[ComponentId.VictorClient].IsInstalled &&
					DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsInstalled)
				{
					this.chkCcureLanguagePack.IsChecked = true;
				}

				if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.CCurePartnersSDK)
				{
					// On CCurePartnersSDK media the program kit box stays editable unless the kit
					// is both installed and selected. It is shown checked when the kit is either
					// selected or installed.
					this.chkConnectedProgramKit.IsEnabled = !DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsInstalled || !DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsSelectedForInstall;
					this.chkConnectedProgramKit.IsChecked = DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsSelectedForInstall || DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsInstalled;
				}
			}

			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		/// <summary>
		/// Select the language pack and keep the Victor language pack in sync with this one
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkCcureLanguagePack_Click(object sender, RoutedEventArgs e)
		{
			// Both language pack boxes drive the single UnifiedLanguagePack feature, which is
			// selected when either box is checked. Example: ccure unchecked and victor checked
			// still selects it.
			DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsSelectedForInstall = (this.chkCcureLanguagePack.IsChecked.HasValue && this.chkCcureLanguagePack.IsChecked.Value) || (this.chkVictorLanguagePack.IsChecked.HasValue && this.chkVictorLanguagePack.IsChecked.Value);

			if (this.chkCCure9000.IsChecked.Value)
			{
				// With chkCCure9000 checked, the victor box copies this one when they differ,
				// provided the victor client is checked and its pack box is editable.
				if (this.chkCcureLanguagePack.IsChecked.Value != this.chkVictorLanguagePack.IsChecked.Value)
				{
					//If they don't select Victor client, the language pack will also
					//be uninstalled on Victor client if it is installed and unselect the ccure client
					//which is the same as Victor client if the Language pack is installed
					if (this.chkVictorClient.IsChecked.Value && this.chkVictorLanguagePack.IsEnabled)
					{
						this.chkVictorLanguagePack.IsChecked = this.chkCcureLanguagePack.IsChecked.Value;
					}
				}
			}

			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkConnectedProgramKit_Click(object sender, RoutedEventArgs e)
		{
			// Plain write-back for the program kit selection.
			DashboardComponents.Features[ComponentId.ConnectedProgramKit].IsSelectedForInstall = this.chkConnectedProgramKit.IsChecked.HasValue && this.chkConnectedProgramKit.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkVictorLanguagePack_Click(object sender, RoutedEventArgs e)
		{
			// Mirror of chkCcureLanguagePack_Click: the feature is selected if either box is
			// checked, and the ccure box copies this one when the victor client is checked.
			DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsSelectedForInstall = (this.chkCcureLanguagePack.IsChecked.HasValue && this.chkCcureLanguagePack.IsChecked.Value) || (this.chkVictorLanguagePack.IsChecked.HasValue && this.chkVictorLanguagePack.IsChecked.Value);

			if (this.chkVictorClient.IsChecked.Value)
			{
				if (this.chkVictorLanguagePack.IsChecked.Value != this.chkCcureLanguagePack.IsChecked.Value)
				{
					//If they don't select Victor client, the language pack will also
					//be uninstalled on Victor client if it is installed and unselect the ccure client
					//which is the same as Victor client if the Language pack is installed
					if (this.chkCCure9000.IsChecked.Value && this.chkCcureLanguagePack.IsEnabled)
					{
						this.chkCcureLanguagePack.IsChecked = this.chkVictorLanguagePack.IsChecked.Value;
					}
				}
			}

			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		/// <summary>
		/// If victor client is checked, enable its options and check Ccure Integration when C9000 is checked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkVictorClient_Click(object sender, RoutedEventArgs e)
		{
			// A null IsChecked counts as unchecked.
			DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall =  this.chkVictorClient.IsChecked.HasValue && this.chkVictorClient.IsChecked.Value;

			if (this.chkVictorClient.IsChecked.HasValue && !this.chkVictorClient.IsChecked.Value)
			{
				// With the client unchecked but installed, each option is enabled only when it is
				// not installed. It is then checked only when enabled and still selected, so
				// installed options show unchecked and locked.
				if (DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
				{
					this.chkPos.IsEnabled = !ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsInstalled;
					this.chkCcureIntegration.IsEnabled = !ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsInstalled;
					this.chkVictorLanguagePack.IsEnabled = !DashboardComponents.FeatureLanguagePack.IsInstalled;
					this.chkVictorAutoUpdateClient.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled;
					this.chkRemoteAccess.IsEnabled = !ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsInstalled;
					this.chkVictorAutoUpdateClient.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled;
					this.chkPos.IsChecked = this.chkPos.IsEnabled && ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall;
					this.chkCcureIntegration.IsChecked = this.chkCcureIntegration.IsEnabled && ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall;
					this.chkVictorLanguagePack.IsChecked = this.chkVictorLanguagePack.IsEnabled && DashboardComponents.FeatureLanguagePack.IsSelectedForInstall;
					this.chkVictorAutoUpdateClient.IsChecked = this.chkVictorAutoUpdateClient.IsEnabled && DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall;
					this.chkRemoteAccess.IsChecked = this.chkRemoteAccess.IsEnabled && ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall;

					if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.victorPartnersSDK)
					{
						this.chkvictorSDK.IsEnabled = !DashboardComponents.FeatureVictorSDK.IsInstalled;
					}
				}
				else
				{
					// With the client neither checked nor installed, every option box is cleared
					// and locked.
					this.chkVictorLanguagePack.IsChecked = false;
					this.chkPos.IsChecked = false;
					this.chkVictorAutoUpdateClient.IsChecked = false;
					this.chkCcureIntegration.IsChecked = false;
					this.chkRemoteAccess.IsChecked = false;

					this.chkVictorLanguagePack.IsEnabled = false;
					this.chkPos.IsEnabled = false;
					this.chkVictorAutoUpdateClient.IsEnabled = false;
					this.chkCcureIntegration.IsEnabled = false;
					this.chkRemoteAccess.IsEnabled = false;
				}
			}
			else if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled && !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
			{
				// With VictorExpress installed and VAS not selected, checking the client is
				// immediately undone and the box locked again.
				this.DisableVictorForVictorExpress();
			}
			else
			{
				// On check, each option becomes editable when it is not installed. The auto-update
				// client is also editable during its Upgrade, and it is checked if it or the
				// auto-update server is selected.
				this.chkPos.IsEnabled = !ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsInstalled;
				this.chkCcureIntegration.IsEnabled = !ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsInstalled;
				this.chkRemoteAccess.IsEnabled = !ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsInstalled;
				this.chkVictorLanguagePack.IsEnabled = !DashboardComponents.FeatureVictorClient.IsInstalled;
				this.chkVictorAutoUpdateClient.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsInstalled || DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].InstallType == InstallTypes.Upgrade;
				this.chkVictorAutoUpdateClient.IsChecked = this.chkVictorAutoUpdateClient.IsEnabled && (DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsSelectedForInstall);

				//CONFIGURATION AID
				if (!DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
				{
					// For a client not yet installed, a checked chkCCure9000 also checks
					// CcureIntegration.
					if (this.chkCCure9000.IsChecked.HasValue)
					{
						if (this.chkCCure9000.IsChecked.Value)
						{
							this.chkCcureIntegration.IsChecked = true;
						}
					}
				}
				else
				{
					//CONFIGURATION AID victorclient already installed and being upgraded just show its installed.
					this.chkVictorClient.IsChecked = DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorClient].IsInstalled;
				}

				// The victor pack box copies the ccure one when they differ, provided the client
				// is checked and the pack box is editable.
				if (this.chkCcureLanguagePack.IsChecked.Value != this.chkVictorLanguagePack.IsChecked.Value)
				{
					//If they don't select Victor client, the language pack will also
					//be uninstalled on Victor client if it is installed and unselect the ccure client
					//which is the same as Victor client if the Language pack is installed
					if (this.chkVictorClient.IsChecked.Value && this.chkVictorLanguagePack.IsEnabled)
					{
						this.chkVictorLanguagePack.IsChecked = this.chkCcureLanguagePack.IsChecked.Value;
					}
				}

				//Show remote access checked if it is going to be checked, and make it so that the clickhandlers do not toggle the value
				if (this.chkVictorClient.IsChecked.Value &&
					DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.New &&
					!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsInstalled)
				{
					// A new client install ticks RemoteAccess unless that option is already
					// installed.
					this.chkRemoteAccess.IsChecked = true;
				}

				//This should not be here
				if (!DashboardComponents.Features[ComponentId.VictorClient].IsInstalled &&
					DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled &&
					DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsInstalled)
				{
					// With the ccure client and the unified pack installed but not the victor
					// client, the pack is already present, so the victor box is shown checked.
					this.chkVictorLanguagePack.IsChecked = true;
				}

				if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.victorPartnersSDK)
				{
					// On victorPartnersSDK media the SDK box stays editable only while the SDK is
					// not installed.
					this.chkvictorSDK.IsEnabled = !DashboardComponents.FeatureVictorSDK.IsInstalled;
				}
			}

			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkRemoteAccess_Click(object sender, RoutedEventArgs e)
		{
			// On a client in Repair, the client feature is selected exactly when at least one of
			// the three options is selected, so toggling options alone drives the repair. Example:
			// clearing all three deselects the client.
			ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall = this.chkRemoteAccess.IsChecked.HasValue && this.chkRemoteAccess.IsChecked.Value;
			if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Repair)
			{
				if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall ||
					ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall ||
					ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
				{
						DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;
				}
				else
				{
					DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = false;
				}

			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkCcureIntegration_Click(object sender, RoutedEventArgs e)
		{
			// Same repair rule as chkRemoteAccess_Click, applied after updating CcureIntegration.
			ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall = this.chkCcureIntegration.IsChecked.HasValue && this.chkCcureIntegration.IsChecked.Value;
			if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Repair)
			{
				if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall ||
					ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall ||
					ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
				{
					DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;
				}
				else
				{
					DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = false;
				}

			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkPos_Click(object sender, RoutedEventArgs e)
		{
			// Same repair rule again, applied after updating Pos.
			ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall = this.chkPos.IsChecked.HasValue && this.chkPos.IsChecked.Value;
			if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Repair)
			{
				if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall ||
					ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall ||
					ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
				{
					DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = true;
				}
				else
				{
					DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall = false;
				}
			}
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkVictorAutoUpdateClient_Click(object sender, RoutedEventArgs e)
		{
			// The selection is written, then the box is rewritten through
			// SetVictorAutoUpdateClientChecked with its own value, subject to that method's
			// guards.
			DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall = this.chkVictorAutoUpdateClient.IsChecked.HasValue && this.chkVictorAutoUpdateClient.IsChecked.Value;
			this.SetVictorAutoUpdateClientChecked(this.chkVictorAutoUpdateClient.IsChecked.Value);
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkvictorSDK_Click(object sender, RoutedEventArgs e)
		{
			// Plain write-back for the victor SDK selection.
			DashboardComponents.Features[ComponentId.victorSDK].IsSelectedForInstall =  this.chkvictorSDK.IsChecked.HasValue && this.chkvictorSDK.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkvictorWebSDK_Click(object sender, RoutedEventArgs e)
		{
			// chkVictorWebSDK and chkCCureWebSDK both write the one WebClientSDK feature, so the
			// last box clicked decides its selection.
			DashboardComponents.Features[ComponentId.WebClientSDK].IsSelectedForInstall = this.chkVictorWebSDK.IsChecked.HasValue && this.chkVictorWebSDK.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		private void chkCCureWebSDK_Click(object sender, RoutedEventArgs e)
		{
			// Shares WebClientSDK with chkVictorWebSDK; see chkvictorWebSDK_Click.
			DashboardComponents.Features[ComponentId.WebClientSDK].IsSelectedForInstall = this.chkCCureWebSDK.IsChecked.HasValue && this.chkCCureWebSDK.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}

		/// <summary>
		/// Initialize the language pack checkbox to its current state which may have its state preserved from a previous install before being disabled again
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkCCure9000_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			#region 9.0 Language pack implementation

			//CONFIGURATION AID
			//chkCcureLanguagePack should not be checked unless C9000 is being installed or its not installed
			//If the Unified Language pack is installed and upgrade
			if (DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallType == InstallTypes.Block)
			{
				// Block on the unified pack takes precedence and locks the pack box. Otherwise the
				// rule depends on the client's install type.
				this.chkCcureLanguagePack.IsEnabled = false;
			}
			else if (DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.New)
			{
				// On a new install, the pack box follows the client box. The auto-update client
				// box keeps itself enabled only while it is checked.
				this.chkCcureLanguagePack.IsEnabled = this.chkCCure9000.IsChecked.Value;
				this.chkCCureAutoUpdateClient.IsEnabled = this.chkCCureAutoUpdateClient.IsChecked.Value;
			}
			else if (DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.Repair)
			{
				// On a repair, options already checked are locked and unchecked ones stay
				// editable.
				this.chkCcureLanguagePack.IsEnabled = !this.chkCcureLanguagePack.IsChecked.Value;
				this.chkCCureAutoUpdateClient.IsEnabled = !this.chkCCureAutoUpdateClient.IsChecked.Value;
			}
			else if (DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.Upgrade)
			{
				// On an upgrade, an option is editable only when the client is checked and the
				// option itself is unchecked.
				this.chkCcureLanguagePack.IsEnabled = this.chkCCure9000.IsChecked.Value && !(this.chkCcureLanguagePack.IsChecked.Value);
				this.chkCCureAutoUpdateClient.IsEnabled = this.chkCCure9000.IsChecked.Value && !(this.chkCCureAutoUpdateClient.IsChecked.Value);
			}
			#endregion
		}

		/// <summary>
		/// When upgrading VAS, if the 3rd Party system is not being selected, make sure some components are enabled or not.
		/// Important because these controls are disabled to not allow changes but we must check them if VAS is being upgraded.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkVas_OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
            // Block on VAS locks all five dependent server boxes, whatever state chkVas is in.
            if (DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Block)
            {
                this.chkEnterprise.IsEnabled = false;
                this.chkVictorAutoUpdateServer.IsEnabled = false;
                this.chkvictorClientAutoUpdatePackage.IsEnabled = false;
                this.chkCcureAutoUpdate.IsEnabled = false;
                this.chkFreeSwitch.IsEnabled = false;
            }
            else
            {
                // A disabled chkVas always locks Enterprise. On a repair, the other server options
                // stay editable only for items not installed; for other install types they keep
                // their current state.
                if (!this.chkVas.IsEnabled) //If its disabled
                {
                    this.chkEnterprise.IsEnabled = false;
                    if (DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Repair)
                    {
                        this.chkVictorAutoUpdateServer.IsEnabled =  !DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled;
                        this.chkCcureAutoUpdate.IsEnabled =     !DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsInstalled;
                        this.chkvictorClientAutoUpdatePackage.IsEnabled = !DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled && (this.chkVictorAutoUpdateServer.IsChecked.Value || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled);
                        this.chkFreeSwitch.IsEnabled = !DashboardComponents.Features[ComponentId.Freeswitch].IsInstalled;
                    }
                }
                else //If its enabled
                {
                    // An enabled, checked chkVas on a new install opens Enterprise and the ccure
                    // auto-update box. The rest depend on their installed state and, for the
                    // package, on the auto-update server.
                    if (this.chkVas.IsChecked.Value && DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.New)
                    {
                        this.chkEnterprise.IsEnabled = true;
                        this.chkVictorAutoUpdateServer.IsEnabled = !DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled;
                        this.chkvictorClientAutoUpdatePackage.IsEnabled = !DashboardComponents.Features[ComponentId.victorClientAutoUpdatePackage].IsInstalled && (this.chkVictorAutoUpdateServer.IsChecked.Value || DashboardComponents.Features[ComponentId.VictorAutoUpdateServer].IsInstalled);
                        this.chkCcureAutoUpdate.IsEnabled = true;
                        this.chkFreeSwitch.IsEnabled = !DashboardComponents.Features[ComponentId.Freeswitch].IsInstalled;
                    }
                    else if (!this.chkVas.IsChecked.Value && DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.New)
                    {
                        // An enabled but unchecked chkVas on a new install locks every dependent
                        // server box.
                        this.chkEnterprise.IsEnabled = false;
                        this.chkVictorAutoUpdateServer.IsEnabled = false;
                        this.chkvictorClientAutoUpdatePackage.IsEnabled = false;
                        this.chkCcureAutoUpdate.IsEnabled = false;
                        this.chkFreeSwitch.IsEnabled = false;
                    }
                    else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Repair || DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Upgrade)
                    {
                        // On a repair or upgrade, Enterprise is locked and each remaining box is
                        // editable only while unchecked, so options already checked cannot be
                        // dropped.
                        this.chkEnterprise.IsEnabled = false;
                        this.chkVictorAutoUpdateServer.IsEnabled =  !this.chkVictorAutoUpdateServer.IsChecked.Value;
                        this.chkCcureAutoUpdate.IsEnabled =   !this.chkCcureAutoUpdate.IsChecked.Value;
                        this.chkFreeSwitch.IsEnabled =    !this.chkFreeSwitch.IsChecked.Value;
                    }
                }
            }
		}

		#region This section takes care of the enabled base property behavior being different during Install upgrade and repair
		//This section takes care of showing the customer the installation state of the client and the behavior desired.

		/// <summary>
		/// Toggle language packs and remote access and such depending on the install types for the victor client
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkVictorClient_OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Block locks all five client option boxes. For other install types they follow the
			// same New, Repair and Upgrade pattern as chkCCure9000_IsEnabledChanged.
			if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Block)
			{
				this.chkPos.IsEnabled = false;
				this.chkCcureIntegration.IsEnabled =  false;
				this.chkVictorLanguagePack.IsEnabled =false;
				this.chkVictorAutoUpdateClient.IsEnabled = false;
				this.chkRemoteAccess.IsEnabled = false;
			}
			else if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.New)
			{
				// On a new install, the options follow the client box. RemoteAccess stays enabled
				// only while it is already checked.
				this.chkPos.IsEnabled = this.chkVictorClient.IsChecked.Value;
				this.chkCcureIntegration.IsEnabled = this.chkVictorClient.IsChecked.Value;
				this.chkVictorLanguagePack.IsEnabled = this.chkVictorClient.IsChecked.Value;
				this.chkVictorAutoUpdateClient.IsEnabled = this.chkVictorClient.IsChecked.Value;
				this.chkRemoteAccess.IsEnabled = this.chkRemoteAccess.IsChecked.Value;
			}
			else if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Repair)
			{
				// On a repair, checked options are locked and unchecked ones stay editable.
				this.chkPos.IsEnabled = !this.chkPos.IsChecked.Value;
				this.chkCcureIntegration.IsEnabled = !this.chkCcureIntegration.IsChecked.Value;
				this.chkVictorLanguagePack.IsEnabled = !this.chkVictorLanguagePack.IsChecked.Value;
				this.chkVictorAutoUpdateClient.IsEnabled = !this.chkVictorAutoUpdateClient.IsChecked.Value;
				this.chkRemoteAccess.IsEnabled = !this.chkRemoteAccess.IsChecked.Value;
			}
			else if (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Upgrade)
			{
				// On an upgrade, an option is editable only when the client is checked and the
				// option is unchecked.
				this.chkPos.IsEnabled = this.chkVictorClient.IsChecked.Value && !this.chkPos.IsChecked.Value;
				this.chkCcureIntegration.IsEnabled = this.chkVictorClient.IsChecked.Value && !this.chkCcureIntegration.IsChecked.Value;
				this.chkVictorLanguagePack.IsEnabled = this.chkVictorClient.IsChecked.Value && !this.chkVictorLanguagePack.IsChecked.Value;
				this.chkVictorAutoUpdateClient.IsEnabled = this.chkVictorClient.IsChecked.Value && !this.chkVictorAutoUpdateClient.IsChecked.Value;
				this.chkRemoteAccess.IsEnabled = this.chkVictorClient.IsChecked.Value && !this.chkRemoteAccess.IsChecked.Value;
			}
		}
		#endregion

		/// <summary>
		/// Set the checkbox value, but make sure its enabled because we can't have the user still seeing this checked but disabled after we uncheck it
		/// </summary>
		/// <param name="newValue"></param>
		private void SetVictorAutoUpdateClientChecked(bool newValue)
		{
			// Writes only when neither VAS nor the victor client is installed, the auto-update
			// client box is enabled, and chkVictorClient is checked. Example: an installed VAS
			// leaves the box untouched.
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
			{
				if (!DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
				{
					if (this.chkVictorAutoUpdateClient.IsEnabled)
					{
						if (this.chkVictorClient.IsChecked.HasValue)
						{
							if (this.chkVictorClient.IsChecked.Value)
							{
								this.chkVictorAutoUpdateClient.IsChecked = newValue;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Set the checkbox value, but make sure its enabled because we can't have the user still seeing this checked but disabled after we uncheck it
		/// </summary>
		/// <param name="newValue"></param>
		private void SetCCureAutoUpdateClientChecked(bool newValue)
		{
			// Writes chkCCureAutoUpdateClient only when neither VAS nor the ccure client is
			// installed, chkCcureAutoUpdate is enabled, and chkCCure9000 is checked.
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
			{
				if (!DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled)
				{
					if (this.chkCcureAutoUpdate.IsEnabled)
					{
						if (this.chkCCure9000.IsChecked.HasValue)
						{
							if (this.chkCCure9000.IsChecked.Value)
							{
								this.chkCCureAutoUpdateClient.IsChecked = newValue;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Set the checkbox value, but make sure its enabled because we can't have the user still seeing this checked but disabled after we uncheck it
		/// </summary>
		/// <param name="newValue"></param>
		private void SetVictorAutoUpdateServerChecked(bool newValue)
		{
			// Writes only when VAS is not installed, chkVas is checked, and the auto-update server
			// box is enabled.
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
			{
				if (this.chkVas.IsChecked.HasValue)
				{
					if (this.chkVas.IsChecked.Value && this.chkVictorAutoUpdateServer.IsEnabled)
					{
						this.chkVictorAutoUpdateServer.IsChecked = newValue;
					}
				}
			}
		}

		/// <summary>
		/// Set the checkbox value, but make sure its enabled because we can't have the user still seeing this checked but disabled after we uncheck it
		/// </summary>
		/// <param name="newValue"></param>
		private void SetCCUREAutoUpdateServerChecked(bool newValue)
		{
			// Same guards as SetVictorAutoUpdateServerChecked, applied to chkCcureAutoUpdate.
			if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
			{
				if (this.chkVas.IsChecked.HasValue)
				{
					if (this.chkVas.IsChecked.Value && this.chkCcureAutoUpdate.IsEnabled)
					{
						this.chkCcureAutoUpdate.IsChecked = newValue;
					}
				}
			}
		}

		/// <summary>
		/// State of chkCCureWebClient.IsEnabled depends on selections made and other stuff
		/// </summary>
		/// <param name="victorselected"></param>
		private void SetchkCCureWebClientState(bool victorselected)
		{
			// SetRepairAndBlockTooltips sets the formatted tooltip and may lock the box. The next
			// line then recomputes IsEnabled, overriding that lock: the box is enabled when
			// neither web client is installed, or when CCureWebClient is in Upgrade.
			this.SetRepairAndBlockTooltips(chkCcureWebClient, ComponentId.CCureWebClient, string.Format(Properties.Resources.TooltipCcureWebClient, CcureNameHelper.CCUREBRANDNAME));
			this.chkCcureWebClient.IsEnabled = (!DashboardComponents.Features[ComponentId.VictorWebClient].IsInstalled && !DashboardComponents.Features[ComponentId.CCureWebClient].IsInstalled) || DashboardComponents.Features[ComponentId.CCureWebClient].InstallType == InstallTypes.Upgrade;
		}

		/// <summary>
		/// Check  page for validity and enable next button if information is provided.
		/// </summary>
		/// <returns></returns>
		private bool AllowNextNavigation()
		{
			#region don't allow next until something is selected

			// Any selected feature allows Next.
			if (DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall))
			{
				return true;
			}

			// A client option whose selection differs from its installed state also counts as a
			// change. Example: Pos installed but deselected allows Next, so a removal-only change
			// can proceed.
			if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsInstalled !=
			    ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall)
			{
				return true;
			}

			if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsInstalled !=
				ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall)
			{
				return true;
			}

			if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsInstalled !=
				ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
			{
				return true;
			}

			// Nothing selected and no option changed keeps Next disabled.
			return false;
			#endregion

		}

		/// <summary>
		/// Easter egg to allow uninstallation without distributing the dashboard_debug project
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UninstallEasterEgg_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			var user = WindowsIdentity.GetCurrent().Name;
			if ((this.IsModify() && !this.IsUpgrade()) || user.Equals(@"exampledomain\devuser", StringComparison.OrdinalIgnoreCase) || user.Equals(@"examplehost\devuser", StringComparison.OrdinalIgnoreCase))
			{
				this.btnUninstall.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Determine if any component has the upgrade installation state
		/// </summary>
		/// <returns></returns>
		private bool IsUpgrade()
		{
			// SqlServer is excluded, so its install type alone never marks the run as an upgrade.
			return DashboardComponents.Features.Any(
				c => c.Key != ComponentId.SqlServer && c.Value.InstallType == InstallTypes.Upgrade);
		}

		/// <summary>
		/// Determine if any component has the repair installation state
		/// </summary>
		/// <returns></returns>
		private bool IsModify()
		{
			// SqlServer is excluded here too, so its install type alone never marks the run as a
			// modify.
			return DashboardComponents.Features.Any(c => c.Key != ComponentId.SqlServer && c.Value.InstallType == InstallTypes.Repair);
		}

		private bool IsSDKModify()
		{
			// All is true for an empty Features table, and SqlServer's own install type is
			// ignored.
			return DashboardComponents.Features.All(c => c.Key == ComponentId.SqlServer || c.Value.InstallType == InstallTypes.Repair);
		}
		/// <summary>
		/// Verify the check box selections are valid
		/// </summary>
		/// <returns></returns>
		private bool AreCheckedSelectionsValid()
		{
			//Check if VictorClient Configuration options were selected
			if (!DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall) &&
				!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall &&
				!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall &&
				!ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
			{
				// Nothing selected and no option chosen returns false without showing any message.
				return false;
			}

			//VAS requires at least one client selected or already installed
			if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall &&
				!DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall &&
				!DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall &&
				!DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled &&
				!DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
			{
				// Selecting VAS needs at least one client selected or already installed; otherwise
				// the page shows the error and stays put.
				txtErrorMessage.Text = Properties.Resources.OneClientMustBeSelected;
				txtErrorMessage.Visibility = Visibility.Visible;
				return false;
			}

			// Every other combination passes and btnNext_Click continues.
			return true;
		}
		private void btnUninstallSDK_OK_Click(object sender, RoutedEventArgs e)
		{
			// Both the SDK uninstall panel and the shadow overlay are hidden before the process
			// exits with code 0.
			this.panelUninstallSDK.Visibility = Visibility.Hidden;
			this.panelShadow.Visibility = Visibility.Hidden;
			Environment.Exit(0);
		}

		/// <summary>
		/// Uninstall btn
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnUninstall_OnClick(object sender, RoutedEventArgs e)
		{
			// Goes to the Uninstall page with no page arguments.
			this.NextScreen(new NavigationArgs()
			{
				SourcePage = NavigationPages.AdvancedSelection,
				DestinationPage = NavigationPages.Uninstall,
				PageArgs = null
			});
		}

        /// <summary>
        /// Hide the message about Application Request Routing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnArrMsgOk_OnClick(object sender, RoutedEventArgs e)
        {
			// Hides the message panel and the shadow overlay drawn behind it.
			this.panelArrMessage.Visibility = Visibility.Hidden;
			this.panelShadow.Visibility = Visibility.Hidden;
		}

        /// <summary>
        /// go to the URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArrHyperlink_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
			// Opens a fixed web page by handing its address to Process.Start.
			System.Diagnostics.Process.Start(@"https://www.iis.net/downloads/microsoft/application-request-routing");
		}
        /// <summary>
        /// go to the URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UrlRewriteHyperlink_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same as ArrHyperlink_OnMouseDown, for a second fixed web page.
            System.Diagnostics.Process.Start(@"https://www.iis.net/downloads/microsoft/url-rewrite");
        }

        /// <summary>
        /// Hide the message about URL Rewrite
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUrlMsgOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides this message panel and the shared shadow overlay.
            this.panelUrlRewriteMessage.Visibility = Visibility.Hidden;
            this.panelShadow.Visibility = Visibility.Hidden;
        }

		private void btnServerSelectAll_Click(object sender, RoutedEventArgs e)
        {
			// Boxes already checked are left as they are. Each unchecked box becomes checked only
			// if it is visible and enabled, so hidden or locked boxes stay unchecked. IsVisible is
			// also false for a box inside a hidden panel.
			if (!chkVas.IsChecked.Value)
            {
				chkVas.IsChecked = chkVas.IsVisible && chkVas.IsEnabled;
			}
			if (!chkEnterprise.IsChecked.Value)
			{
				chkEnterprise.IsChecked = chkEnterprise.IsVisible && chkEnterprise.IsEnabled;
			}
			if (!chkVictorAutoUpdateServer.IsChecked.Value)
			{
				chkVictorAutoUpdateServer.IsChecked = chkVictorAutoUpdateServer.IsVisible && chkVictorAutoUpdateServer.IsEnabled;
			}
			if (!chkvictorClientAutoUpdatePackage.IsChecked.Value)
			{
				chkvictorClientAutoUpdatePackage.IsChecked = chkvictorClientAutoUpdatePackage.IsVisible && chkvictorClientAutoUpdatePackage.IsEnabled;
			}
			if (!chkCcureAutoUpdate.IsChecked.Value)
			{
				chkCcureAutoUpdate.IsChecked = chkCcureAutoUpdate.IsVisible && chkCcureAutoUpdate.IsEnabled;
			}
			if (!chkFreeSwitch.IsChecked.Value)
			{
				chkFreeSwitch.IsChecked = chkFreeSwitch.IsVisible && chkFreeSwitch.IsEnabled;
			}
		}

		private void btnWebSelectAll_Click(object sender, RoutedEventArgs e)
		{
			// Same rule for the web section, including the web service SDK box.
			if (!chkVictorWebService.IsChecked.Value)
			{
				chkVictorWebService.IsChecked = chkVictorWebService.IsVisible && chkVictorWebService.IsEnabled;
			}
			if (!chkVictorWebClient.IsChecked.Value)
			{
				chkVictorWebClient.IsChecked = chkVictorWebClient.IsVisible && chkVictorWebClient.IsEnabled;
			}
			if (!chkCcureWebClient.IsChecked.Value)
			{
				chkCcureWebClient.IsChecked = chkCcureWebClient.IsVisible && chkCcureWebClient.IsEnabled;
			}
			if (!chkCCurePortalWeb.IsChecked.Value)
			{
				chkCCurePortalWeb.IsChecked = chkCCurePortalWeb.IsVisible && chkCCurePortalWeb.IsEnabled;
			}
			if (!chkGoWebService.IsChecked.Value)
			{
				chkGoWebService.IsChecked = chkGoWebService.IsVisible && chkGoWebService.IsEnabled;
			}

			if (!chkvictorWebServiceSDK.IsChecked.Value)
			{
				chkvictorWebServiceSDK.IsChecked = chkvictorWebServiceSDK.IsVisible && chkvictorWebServiceSDK.IsEnabled;
			}
		}

		private void btnClientSelectAll_Click(object sender, RoutedEventArgs e)
		{
			// Same rule for every client-side box, processed in the order listed.
			if (!chkVictorClient.IsChecked.Value)
			{
				chkVictorClient.IsChecked = chkVictorClient.IsVisible && chkVictorClient.IsEnabled;
			}
			if (!chkCcureIntegration.IsChecked.Value)
			{
				chkCcureIntegration.IsChecked = chkCcureIntegration.IsVisible && chkCcureIntegration.IsEnabled;
			}
			if (!chkPos.IsChecked.Value)
			{
				chkPos.IsChecked = chkPos.IsVisible && chkPos.IsEnabled;
			}
			if (!chkVictorLanguagePack.IsChecked.Value)
			{
				chkVictorLanguagePack.IsChecked = chkVictorLanguagePack.IsVisible && chkVictorLanguagePack.IsEnabled;
			}
			if (!chkVictorAutoUpdateClient.IsChecked.Value)
			{
				chkVictorAutoUpdateClient.IsChecked = chkVictorAutoUpdateClient.IsVisible && chkVictorAutoUpdateClient.IsEnabled;
			}
			if (!chkRemoteAccess.IsChecked.Value)
			{
				chkRemoteAccess.IsChecked = chkRemoteAccess.IsVisible && chkRemoteAccess.IsEnabled;
			}
			if (!chkCCure9000.IsChecked.Value)
			{
				chkCCure9000.IsChecked = chkCCure9000.IsVisible && chkCCure9000.IsEnabled;
			}
			if (!chkCcureLanguagePack.IsChecked.Value)
			{
				chkCcureLanguagePack.IsChecked = chkCcureLanguagePack.IsVisible && chkCcureLanguagePack.IsEnabled;
			}
			if (!chkCCureAutoUpdateClient.IsChecked.Value)
			{
				chkCCureAutoUpdateClient.IsChecked = chkCCureAutoUpdateClient.IsVisible && chkCCureAutoUpdateClient.IsEnabled;
			}
			if (!chkConnectedProgramKit.IsChecked.Value)
			{
				chkConnectedProgramKit.IsChecked = chkConnectedProgramKit.IsVisible && chkConnectedProgramKit.IsEnabled;
			}
		}

        private void chkFreeSwitch_Click(object sender, RoutedEventArgs e)
        {
			// Plain write-back for the Freeswitch selection.
			DashboardComponents.Features[ComponentId.Freeswitch].IsSelectedForInstall = this.chkFreeSwitch.IsChecked.HasValue && this.chkFreeSwitch.IsChecked.Value;
			this.btnNext.IsEnabled = this.AllowNextNavigation();
		}
	}
}
