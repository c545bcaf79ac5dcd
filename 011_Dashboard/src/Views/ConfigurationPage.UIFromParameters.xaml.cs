/*
 * Fills the configuration page's controls from the stored installer parameters and the feature
 * selection state when the page is shown. SetUIFromParameters reads values from
 * ParamComponents.Parameters, which are matched by name and usually by the component key in
 * ComponentFormat, and from the DashboardComponents.Features flags for selected, installed and
 * installer-file-present. It first sets default values and radio choices. For upgrades and
 * quick-link flows it then locks or hides controls, and it finally fills the web-site combo boxes
 * from IISHelper. The order of the steps matters because later steps overwrite earlier ones.
 * Examples are the VAS authentication radios, the Victor web service credential radios and the
 * server-type panel visibility.
 */
using Microsoft.Deployment.WindowsInstaller;
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;
using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using static Dashboard.Helpers.IsoHelper;

namespace Dashboard.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationPage.xaml
    /// </summary>
    public partial class ConfigurationPage : CommonUserControl, ICommonEvents
    {
        /// <summary>
        /// Every lookup here uses LINQ First, which throws InvalidOperationException when no
        /// parameter matches the name and component, so each listed parameter must exist in
        /// ParamComponents.Parameters before this runs. Several controls are set more than once.
        /// The value from the last assignment in the method is the one the user sees.
        /// </summary>
        private void SetUIFromParameters()
        {
            // Get the web client branded name
            configVictorWebClientBrandName.Text = ParamComponents.GetVictorWebClientUpgradeValues("ClientName", "victor") + " " + Properties.Resources.WebClient;
            // RenvenorInstallDirectory
            this.txtInstallSource.Text = Global.RootFolder;
            // If any feature selected for install is 32-bit, the install folder comes from the
            // first RenvenorInstallDirectory parameter of any platform. Otherwise only the x64
            // entry is accepted.
            if (DashboardComponents.Features.Any(c => c.Value.IsSelectedForInstall && c.Value.Is64Bit == false))
            {
                // Trim removes stray whitespace from the stored path before it is shown. The same
                // applies to the x64 branch below.
                this.txtInstallFolder.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            }
            else
            {
                this.txtInstallFolder.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.Platform == Build_Platform.x64).Value.Trim();
            }

            //Show install SQL Express option only if SQL express eligible software is selected (e.g. Victor/CC9000) & OS is 64 bit
            this.chkInstallSqlServer.Visibility = SqlHelper.CanShowSqlServerEpressInstall() == true ? Visibility.Visible : Visibility.Collapsed;

            //Default Server Type Selection
            panelEnterpriseOptions.Visibility = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall ? Visibility.Visible : Visibility.Collapsed;
            txtServerType.Visibility = panelEnterpriseOptions.Visibility;

            // Set initial visibility of expands
            SetExpandersVisibility();

            // When selected from Install New Server link preset server type to Enterprise and Server Configuration to Windows auth
            if (_navPageArgs != null && _navPageArgs.IsEnterpriseSelected || ParamComponents.ServerType != ServerTypes.Standalone)
            {
                radioEnterprise.IsChecked = true;
                radioWindowsAuthVas.IsChecked = true;
                // Expander visibility is computed again here because the first call ran before the
                // Enterprise radio was checked.
                SetExpandersVisibility();
                configVAS.IsExpanded = true;
            }
            else
            {
                radioStandard.IsChecked = true;
            }

            // Upgrades open the VAS section whatever server type was chosen above.
            if (IsUpgrade())
            {
                configVAS.IsExpanded = true;
            }

            //Expand the Update Repository to show the menu
            if (DashboardComponents.Features[ComponentId.CamFirmRepository].IsSelectedForInstall || DashboardComponents.Features[ComponentId.IncUpdateRepository].IsSelectedForInstall)
            {
                configUpdateRepository.IsExpanded = true;
            }

            //If Electron Client is selected and iso is electron only, then expand electron client
            if (DashboardComponents.Features[ComponentId.ElectronClient].IsSelectedForInstall && IsoHelper.GetIsoType() == IsoTypes.ElectronClientOnly)
            {
                // Both the feature selection and the ISO type must match. GetIsoType is queried
                // separately for this check and for each later one.
                configElectronClient.IsExpanded = true;
            }

            //If only body worn camera module is selected and iso is body worn camera
            if (DashboardComponents.Features[ComponentId.BodyWornCamera].IsSelectedForInstall && IsoHelper.GetIsoType() == IsoTypes.BodyWornCamera)
            {
                configBodyWornCamera.IsExpanded = true;
            }

            //Default SQL Express Selection
            chkInstallSqlServer.IsChecked = (DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall && chkInstallSqlServer.Visibility==Visibility.Visible) ? true : false; //No need to check for Vic/CC install, platform, etc., reusing from Filtersearch page

            //Load LocalAndWindowsAuthentication selections
            Parameter vasServiceAccountType = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer));
            // Windows authentication is used unless either the evaluation application server is
            // selected or VasServiceAccountType is "1". SAS and MAS server types force Windows
            // authentication in every case. For example, a value of "1" with a Standalone type
            // gives local authentication, but the same value with a MAS type gives Windows
            // authentication.
            if (!(DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall || vasServiceAccountType.Value == "1") || ParamComponents.ServerType == ServerTypes.SAS || ParamComponents.ServerType == ServerTypes.MAS)
            {
                radioWindowsAuthVas.IsChecked = true;
            }
            else
            {
                radioLocalAuthVas.IsChecked = true;
            }

            // The body-worn-camera service account radios are set only for that ISO type. For
            // other ISO types they keep their current state.
            if (IsoHelper.GetIsoType() == IsoTypes.BodyWornCamera)
            {
                Parameter serviceAccountType = ParamComponents.Parameters.First(
                    c => c.Name == ParameterNames.BwcServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera));
                // Only the exact string "1" selects the local account. Any other value, including
                // an empty one, selects Windows authentication.
                if (serviceAccountType.Value == "1")
                {
                    radioLocalAuthBwc.IsChecked = true;
                }
                else
                {
                    radioWindowsAuthBwc.IsChecked = true;
                }
            }

            //Load VictorApplicationServer settings
            bool isSqlSecurityIntegrated = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value == "FALSE" ? false : true;
            // Integrated security is off only when the stored value is exactly "FALSE". Lowercase
            // "false" or an empty value counts as integrated.
            if (!isSqlSecurityIntegrated)
            {
                radioSQLAuth.IsChecked = true;
                // The SQL username and password are loaded only in the SQL-auth branch. With
                // integrated security these boxes keep whatever they already held.
                txtSQLServerUsername.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
                txtSQLServerPassword.Password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            }
            else
            {
                radioIntegratedSecurity.IsChecked = true;
            }

            // This is called before cmbSqlServers.Text may be set below, so the stored selection
            // is applied after it.
            CreateSqlServerBrowseOption();

            //Check whether install SQL Express checkbox is checked, if not preselect SQL server if applicable
            if (chkInstallSqlServer.IsChecked != true)
            {
                //Assign SqlServer value to all the components i.e SqlServer and SqlServerSA parameters
                if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                {
                    // When the express edition is installed and the first SqlServer parameter not
                    // tied to VictorExpress is blank, the VictorExpress server name is copied into
                    // the application server's SqlServer parameter. This writes to the parameter
                    // store, not only to the UI.
                    if (string.IsNullOrWhiteSpace(ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value))
                    {
                        ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
                    }
                }

                // This is read after the copy above. However, the value reaches the combo box only
                // when the express edition is not installed, so the copied value is not shown
                // through this path.
                string previousSelection = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
                if (!string.IsNullOrWhiteSpace(previousSelection) && !DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                {
                    // Sets the displayed text of the SQL server combo to the previously stored
                    // name.
                    cmbSqlServers.Text = previousSelection;
                }
            }

            // The opt-out checkbox comes from global state rather than from a parameter.
            chkOptOut.IsChecked = Global.OptOutEncryption; 
            txtVasServiceUsername.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            txtVasServicePassword.Password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            string RedundantServerName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasRedundantServerName && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            // Legacy redundancy counts as enabled exactly when a redundant server name is stored.
            // For example, "SRV2" checks the box and also fills the alias below, while a blank
            // value leaves it unchecked.
            chkLegacyRedundancy.IsChecked = !string.IsNullOrWhiteSpace(RedundantServerName);

            if (!string.IsNullOrWhiteSpace(RedundantServerName))
            {
                // The alias text is written only when a name exists. Otherwise it keeps its
                // previous text.
                txtAlias.Text = RedundantServerName;
            }

            // EnhancedSecurity is looked up by name only, without a component filter, so the first
            // parameter with that name is used.
            string enhancedSecurity = ParamComponents.Parameters.First(c => c.Name == ParameterNames.EnhancedSecurity).Value.Trim();
            // Any non-blank value other than "0" checks the box. A value of "0" or blank leaves
            // the checkbox as it was, so this line can set it but never clears it.
            chkEnhancedSecurity.IsChecked = (!string.IsNullOrWhiteSpace(enhancedSecurity) && enhancedSecurity != "0") ? true : chkEnhancedSecurity.IsChecked;

            string encryptionSecurity = ParamComponents.Parameters.First(c => c.Name == ParameterNames.EncryptionSecurity).Value.Trim();
            // A new unified-server install checks encryption unconditionally. Otherwise it uses
            // the same rule as enhanced security: a non-blank value other than "0" checks the box,
            // and anything else leaves it unchanged.
            chkEncryptionSecurity.IsChecked = DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall && DashboardComponents.FeatureUnifiedServer.InstallType == InstallTypes.New ? true : (!string.IsNullOrWhiteSpace(encryptionSecurity) && encryptionSecurity != "0") ? true : chkEncryptionSecurity.IsChecked;

            // Load CC9000
            txtCcureAppServer.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value;

            // Load Victor
            txtVictorAppServer.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value;

            // Load VictorWebService
            txtVWSAppServer.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value;

            // Load CCureWebServices
            txtGoAppServer.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value;

            // Load WAN address for cloud
            txtWanAddress.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.WanAddress).Value;

            // Load Electron server & credentials
            txtElectronVasName.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.ElectronClient)).Value;

            // Load Body worn camera application URL, username, password
            txtBodyCameraAppURL.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.BodyCameraApplicationURL && p.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
            // Body-worn-camera values are loaded as stored, without Trim, unlike many other fields
            // here.
            txtBodyCameraServiceUsername.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.BodyCameraApplicationUsername && p.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
            txtBodyCameraPassword.Password = ParamComponents.Parameters.First(p => p.Name == ParameterNames.BodyCameraApplicationPassword && p.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;
            // The kiosk password is shown in the same section as the camera credentials.
            txtKioskPassword.Password = ParamComponents.Parameters.First(p => p.Name == ParameterNames.BodyCameraKioskPassword && p.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;

            //Load Offload server passwords
            txtOffloadServerPassword.Password = ParamComponents.Parameters.First(p => p.Name == ParameterNames.OffloadServerPassword && p.ComponentFormat.ContainsKey(ComponentId.OffloadServer)).Value;

            //Load CcureWeb Client params
            if (configCCureWebClient.Visibility == Visibility.Visible || Global.isOldCCureWebInstalled())
            {
                // Only the exact value "HTTP" selects plain HTTP. Anything else, including blank,
                // selects HTTPS. This block also runs when the section is hidden but an older web
                // client is installed.
                if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.CCureWebPort && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)).Value.Trim().Equals("HTTP"))
                {
                    CCure_radioHTTP.IsChecked = true;
                }
                else
                {
                    CCure_radioHTTPS.IsChecked = true;
                }

                // The stored VAS value for the web client is used only when the web service is
                // neither selected nor installed.
                String vasServerAndPort = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)).Value;

                // A web service being installed now, or already installed, makes the client point
                // to localhost and overrides the stored value.
                if (DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled)
                {
                    txtCCureWebClientServer.Text = "localhost";
                }
                else if (!string.IsNullOrWhiteSpace(vasServerAndPort))
                {
                    txtCCureWebClientServer.Text = vasServerAndPort;
                }
                else
                {
                    // Clears any earlier text so a blank stored value does not leave a stale
                    // server name.
                    txtCCureWebClientServer.Text = "";
                }
                // The port number box is collapsed whenever this section is loaded.
                txtCCureWCPortNumber.Visibility = Visibility.Collapsed;
            }

            //Load CcureWeb Portal params
            if (configCcurePortal300.Visibility == Visibility.Visible)
            {
                // This uses the same HTTP/HTTPS rule as the web client: only exactly "HTTP" picks
                // HTTP.
                if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.CCurePortalPort && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)).Value.Trim().Equals("HTTP"))
                {
                    Portal_radioHTTP.IsChecked = true;
                }
                else
                {
                    Portal_radioHTTPS.IsChecked = true;
                }

                // The portal server name comes from PortalServer, not VasServer. It is still
                // replaced by localhost when the web service is selected or installed.
                String portalServerAndPort = ParamComponents.Parameters.First(c => c.Name == ParameterNames.PortalServer && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)).Value;

                if (DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled)
                {

                    txtCCurePortalServer.Text = "localhost";

                }
                else if (!string.IsNullOrWhiteSpace(portalServerAndPort))
                {

                    txtCCurePortalServer.Text = portalServerAndPort;

                }
                else
                {
                    txtCCurePortalServer.Text = "";
                }
                // The portal port number box is collapsed whenever this section is loaded.
                txtCCurePortalPortNumber.Visibility = Visibility.Collapsed;
            }

            //Victor Web Client params
            if (configVictorWebClient.Visibility == Visibility.Visible)
            {
                // The server value for this client is read before the localhost rule below decides
                // whether it is used.
                String vwsServerAndPort = ParamComponents.Parameters.First(c => c.Name == ParameterNames.vWCServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                txtVictorWebClientUsername.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value.Trim();
                // The two radios are set independently by exact comparison. "HTTPS" checks only
                // the HTTPS radio, "HTTP" checks only the HTTP radio, and any other value leaves
                // both unchecked.
                Victor_radioHTTPS.IsChecked = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VictorWebPort && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value.Trim().Equals("HTTPS");
                Victor_radioHTTP.IsChecked = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VictorWebPort && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value.Trim().Equals("HTTP");
                txtVictorWebClientServicePassword.Password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value.Trim();

                //Check LocalHost
                if (DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall || DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled)
                {
                    // Same localhost rule as above: a local web service wins over the stored
                    // server value.
                    txtVictorWebClientServer.Text = "localhost";
                }
                else if (!string.IsNullOrWhiteSpace(vwsServerAndPort))
                {
                    txtVictorWebClientServer.Text = vwsServerAndPort;
                }
                else
                {
                    txtVictorWebClientServer.Text = "";
                }

                // The admin username and both admin password fields are loaded untrimmed, so
                // stored whitespace is kept.
                txtVictorWebClientAdminUsername.Text = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VictorWebClientAdminUsername && p.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                txtVictorWebClientAdminPassword.Password = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VictorWebClientAdminPassword && p.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
                txtVictorWebClientReenterAdminPassword.Password = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VictorWebClientAdminPasswordReenter && p.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;

                // The Victor web client port box is collapsed whenever this section is loaded.
                txtVWCPortNumber.Visibility = Visibility.Collapsed;
            }

            //CcureWeb Service params
            if (configGoWebService.Visibility == Visibility.Visible)
            {
                // LocalServiceAccount equal to "1" selects local credentials. Any other value
                // selects the remote account.
                if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.LocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value == "1")
                {
                    radioLocalCredentialGo.IsChecked = true;
                }
                else
                {
                    radioRemoteAuthGo.IsChecked = true;
                }

                // The username is built as domain, backslash, user. For example, "DOM" and "svc"
                // give "DOM\svc", and two blank values leave just "\" in the box.
                txtGoUsername.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value + "\\" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value;
                // The password is loaded untrimmed, unlike the Victor web service password below.
                txtGoPassword.Password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value;
            }

            
            //Auto Update Date
            DateTime result;
            // DateTime.TryParse uses the current culture, so the stored string must match the
            // local date format to be accepted.
            if (DateTime.TryParse(ParamComponents.Parameters.First(c => c.Name == ParameterNames.CcureAutoUpdateInstallDate).Value, out result))
            {
                dtCCureAutoUpdateDate.SelectedDate = result;
            }
            else
            {
                // An empty or unparseable stored date falls back to tomorrow.
                dtCCureAutoUpdateDate.SelectedDate = DateTime.Today.AddDays(1);
            }

            // Load Victor Web Service params
            if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasForWebServiceLocalOrRemote && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value == "1")
            {
                radioLocalCredentialVWS.IsChecked = true;
            }
            else
            {
                radioRemoteAuthVWS.IsChecked = true;
            }

            // This value replaces the text loaded into txtVWSAppServer earlier in the method.
            string vasMachineName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
            if (string.IsNullOrEmpty(vasMachineName))
            {
                // A blank stored VAS name becomes localhost when the application server is
                // installed or being installed here.
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    vasMachineName = "localhost";
                    if (radioEnterprise.IsChecked == true)
                    {
                        // For an enterprise setup with a local VAS, remote authentication is
                        // preselected.
                        radioRemoteAuthVWS.IsChecked = true;
                    }
                }
                else
                {
                    // With no VAS on this machine and no stored name, local credentials are
                    // impossible, so that option is disabled and remote authentication is forced.
                    radioRemoteAuthVWS.IsChecked = true;
                    radioLocalCredentialVWS.IsEnabled = false;
                }
            }
            txtVWSAppServer.Text = vasMachineName.Trim();
            // This uses the same domain-backslash-user composition as the Go service, but each
            // part is trimmed first.
            txtVWSUsername.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim() + "\\" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
            txtVWSPassword.Password = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();

            // Only change the install location for upgrade from standalone
            if (QuickSelectFlags.QuickLinkSelected == 0 || DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                // On upgrade the install folder is locked and its browse button is hidden. On a
                // new install both are usable. The prompt text is the same in both cases.
                if (IsUpgrade())
                {
                    this.txtInstallFolder.IsEnabled = false;
                    this.txtPleaseSelect.Text = Properties.Resources.InstallLocation;
                    btnRenvenorFolderSelect.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.txtInstallFolder.IsEnabled = true;
                    this.txtPleaseSelect.Text = Properties.Resources.InstallLocation;
                    btnRenvenorFolderSelect.Visibility = Visibility.Visible;
                }

                //Only disable this textbox if CCURE client is already installed
                if (DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled)
                {
                    // The stored server shown for an already-installed client cannot be edited.
                    txtCcureAppServer.IsEnabled = false;
                }

                //Only disable this textbox if Victor client is already installed
                if (DashboardComponents.Features[ComponentId.VictorClient].IsInstalled)
                {
                    // The same rule applies to the Victor client: an installed client keeps its
                    // stored server.
                    txtVictorAppServer.IsEnabled = false;
                }

                //Only disable the Local/SQL authentication if the application server or Victor Express is already installed
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled || DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                {
                    // Only an existing application server without the express edition swaps the
                    // combo box for a read-only text box that shows the stored SQL server.
                    if (!DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                    {
                        //hide combo box and display Textbox as a label
                        cmbSqlServers.Visibility = Visibility.Collapsed;
                        txtSqlServerExpressName.Visibility = Visibility.Visible;
                        txtSqlServerExpressName.IsEnabled = false;
                        txtSqlServerExpressName.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();
                        // With integrated security stored, the SQL-auth radio is disabled so the
                        // upgrade cannot switch away from it. With SQL auth stored, the radio
                        // stays usable.
                        if (isSqlSecurityIntegrated)
                        {
                            radioSQLAuth.IsEnabled = false;
                        }
                        else
                        {
                            radioSQLAuth.IsEnabled = true;
                        }
                    }

                    // An unchecked legacy-redundancy box is hidden on upgrade. A checked one stays
                    // visible together with its alias.
                    if (chkLegacyRedundancy.IsChecked != true)
                    {
                        //hide checkbox and display alias info
                        chkLegacyRedundancy.Visibility = Visibility.Collapsed;
                    }

                    if (ParamComponents.ServerType == ServerTypes.SAS)
                    {
                        //Load MAS value and disable the MAS textbox if the imported source is SAS
                        txtMasName.Text = ParamComponents.Parameters.First(c => c.Name == ParameterNames.MasName).Value.Trim();
                        // For an imported SAS source, the MAS name is filled in and cannot be
                        // edited.
                        txtMasName.IsEnabled = false;
                    }
                    else if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled) //Disable for upgrade of Exp2.x or above to Victor
                    {
                        // An installed express edition hides the server-type choice entirely.
                        txtServerType.Visibility = Visibility.Collapsed;
                        panelEnterpriseOptions.Visibility = Visibility.Collapsed;
                    }

                    // The server type and the VAS type cannot change on an upgrade of an existing
                    // server, and the security checkboxes are hidden.
                    radioStandard.IsEnabled = false;
                    radioEnterprise.IsEnabled = false;
                    cmbVasType.IsEnabled = false;
                    chkEnhancedSecurity.Visibility = Visibility.Collapsed;
                    lblEnhancedsecurityIcon.Visibility = Visibility.Collapsed;
                    chkEncryptionSecurity.Visibility = Visibility.Collapsed;

                    //Make VAS machine and service accounts readonly if only FF installation is applicaple and encyption enabled during upgrade.
                    if (DashboardComponents.Features[ComponentId.Freeswitch].IsSelectedForInstall && !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall && Global.IsEncryptionPassPhraseEntryRequired)
                    {
                        // When only the Freeswitch feature is selected, the VAS itself is not, and
                        // a passphrase is required, the VAS account and folder controls are
                        // locked. The VAS section is still opened so the passphrase entry can be
                        // reached.
                        radioLocalAuthVas.IsEnabled = false;
                        radioWindowsAuthVas.IsEnabled = false;
                        txtInstallFolder.IsEnabled = false;
                        btnRenvenorFolderSelect.IsEnabled = false;
                        configVAS.IsExpanded = true;
                    }
                    if (!Global.IsEncryptionPassPhraseEntryRequired)
                    {
                        // Without a required passphrase, the security label and its border are
                        // hidden.
                        lbSecurity.Visibility = Visibility.Collapsed;
                        lbSecurityBorder.Visibility = Visibility.Collapsed;
                    }


                }

                //Preset Victor web services authentication when they are installed or selected
                if (DashboardComponents.Features[ComponentId.VictorWebService].IsInstalled || DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall)
                {
                    if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled || DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                    {
                        if (radioWindowsAuthVas.IsChecked == true)
                        {
                            radioLocalCredentialVWS.IsChecked = false;
                            radioRemoteAuthVWS.IsChecked = true;
                        }
                        else
                        {
                            radioLocalCredentialVWS.IsChecked = true;
                            radioRemoteAuthVWS.IsChecked = false;
                        }
                    }
                    else
                    {
                        // Without a local VAS, the web service always uses remote authentication.
                        radioLocalCredentialVWS.IsChecked = false;
                        radioRemoteAuthVWS.IsChecked = true;
                    }
                }
            }

            //Expand VAS for the evaluation server, or for a new application server install unless SQL Express is being installed
            if (DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall || (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall && DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.New && !(chkInstallSqlServer.Visibility == Visibility.Visible && chkInstallSqlServer.IsChecked == true)))
            {
                // The evaluation server always opens the VAS section. A new application server
                // opens it only when SQL Express is not both visible and checked.
                configVAS.IsExpanded = true;
            }

            //Hide the server type options when the fire framework installer is present.
            if (DashboardComponents.Features[ComponentId.FireFramework].InstallFileExists)
            {
                // Whenever the fire framework installer file is present, the server-type controls
                // are hidden, overriding every earlier visibility setting for them.
                txtServerType.Visibility = Visibility.Collapsed;
                panelEnterpriseOptions.Visibility = Visibility.Collapsed;
            }

            // The first two letters of the lowercased culture name decide this. For example,
            // "fr-FR" gives "fr", which enters the block, while "en-US" skips it. It also requires
            // LastPage to be 0, a selected Victor client and a present language-pack installer.
            if (!String.Equals(CultureInfo.CurrentCulture.Name.ToLower().Substring(0, 2), "en") && Navigation.LastPage == 0 && DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall && DashboardComponents.Features[ComponentId.UnifiedLanguagePack].InstallFileExists) //Language pack installed
            {
                configVictorClient.Visibility = Visibility.Visible;
                chkVictorClientLanguagePack.Visibility = Visibility.Visible;
                // The client section is opened only when the VAS section is closed, so this branch
                // never opens both.
                if (!configVAS.IsExpanded)
                {
                    configVictorClient.IsExpanded = true;
                }

                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    // hide application service settings since victor client and application service are installing at same time.
                    txtVictorAppServer.Visibility = Visibility.Collapsed;
                    // When the application server is installed together with the client, the
                    // client's server fields are hidden.
                    txtVictorAppServerDisplayName.Visibility = Visibility.Collapsed;
                }
            }

            //Read Default web site information
            if (IISHelper.WebSiteNames.Any())
            {
                // The combos are cleared first so that repeated calls do not add duplicate site
                // names.
                cmbGoWebsite.Items.Clear();
                cmbPortalWebsite.Items.Clear();
                cmbvictorWebServiceWebsite.Items.Clear();

                foreach (var localSite in IISHelper.WebSiteNames)
                {
                    cmbGoWebsite.Items.Add(localSite.Name);
                    // The stored site name is looked up with First on every pass through the loop.
                    // A site matching the stored name becomes the selection. Without a match the
                    // combo is left with no selection after the Clear above.
                    if (localSite.Name == ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)).Value)
                    {
                        // IndexOf returns the first matching entry, so duplicate site names select
                        // the first occurrence.
                        cmbGoWebsite.SelectedIndex = cmbGoWebsite.Items.IndexOf(localSite.Name);
                    }
                    cmbPortalWebsite.Items.Add(localSite.Name);
                    if (localSite.Name == ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcurePortalWeb)).Value)
                    {
                        // The portal combo matches against the CcurePortalWeb parameter, which is
                        // a different component key from the CCPortal key used earlier for the
                        // portal port.
                        cmbPortalWebsite.SelectedIndex = cmbPortalWebsite.Items.IndexOf(localSite.Name);
                    }
                    cmbvictorWebServiceWebsite.Items.Add(localSite.Name);
                    if (localSite.Name == ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value)
                    {
                        // The Victor web service combo uses its own WebSiteName parameter, so each
                        // combo can preselect a different site.
                        cmbvictorWebServiceWebsite.SelectedIndex = cmbvictorWebServiceWebsite.Items.IndexOf(localSite.Name);
                    }
                }
            }
        }
    }
}
