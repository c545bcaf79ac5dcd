/*
 * Checks the configuration page before installation and keeps its expanders, panels and install
 * parameters in step with the controls the user changes. ConfigurationIsValid runs its checks in a
 * fixed order: install drive and free space, then known issues, then the ISO-specific setup, then
 * the application server with its SQL checks, and last the other selected components. Each step
 * runs only while isValid is still true. The method may run off the UI thread, so it reads and
 * writes controls through Application.Current.Dispatcher.Invoke. Where the user must decide, it
 * shows a prompt panel, blocks on a semaphore, and then takes a continue-anyway flag as its
 * answer. The event handlers write the user's choices into DashboardComponents.Features and
 * ParamComponents.Parameters, which the validation reads later.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Views.UserControls;
using Dashboard.Properties;
using System.Windows.Threading;

namespace Dashboard.Views
{
    public partial class ConfigurationPage
    {
        /// <summary>
        /// Overload for callers that don't need to know which component failed; it passes a discard
        /// for the component id to the full overload.
        /// </summary>
        internal bool ConfigurationIsValid(out string errorMessage, bool allowGuiInteraction)
        {
            return ConfigurationIsValid(out errorMessage, allowGuiInteraction, out ComponentId? _);
        }

        /// <summary>
        /// Returns true when every check passes; errorMessage holds the text from the last check
        /// that set it. errorComponentId starts as VictorApplicationServer and changes only when
        /// one of the other selected components fails, so drive, space, known-issue and SQL
        /// failures also report that component.
        /// </summary>
        internal bool ConfigurationIsValid(out string errorMessage, bool allowGuiInteraction,
                                           out ComponentId? errorComponentId)
        {
            errorComponentId = ComponentId.VictorApplicationServer;
            var isValid = true;
            errorMessage = string.Empty;
            // One validator instance serves the space check and every component check below.
            var validator = new Models.Validation();
            if (isValid)
            {
                // Dispatcher.Invoke is synchronous, so installDrive has been set by the lambda on
                // the UI thread by the time the length test runs.
                string installDrive = null;
                // Takes the first character of the trimmed install folder as the drive, e.g. "
                // C:\Program Files" gives "C". An empty folder text fails validation.
                Application.Current.Dispatcher.Invoke(() =>
                    installDrive = txtInstallFolder.Text.TrimStart().Length > 0 ? txtInstallFolder.Text.TrimStart().Substring(0, 1) : string.Empty
                );
                // An empty drive leaves isValid false, and every later step is skipped.
                if (installDrive.Length == 0)
                {
                    errorMessage = Properties.Resources.InstallLocationValidation;
                    isValid = false;
                }
                // Once the user has chosen to continue without enough space, the flag is true and
                // this check is skipped on later calls, so the prompt does not return.
                if (isValid && !_noDiscSpaceContinueAnyway)
                {
                    // IsEnoughSpace sets errorMessage for the failure and a separate
                    // userPromptMessage for the on-screen prompt.
                    var isEnoughSpace = validator.IsEnoughSpace(installDrive, out errorMessage, out var userPromptMessage);
                    // With GUI interaction allowed the user decides; without it, low space is a
                    // plain failure.
                    if (!isEnoughSpace && allowGuiInteraction)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            NoDiskSpaceMessage.Text = userPromptMessage;
                            panelNoDiscSpacePrompt.Visibility = Visibility.Visible;
                            panelShadow.Visibility = Visibility.Visible;
                        });
                        // Blocks the calling thread until the semaphore is released; the flag read
                        // next then decides the result.
                        _noDriveSpaceSemaphore.Wait();
                        // If the flag is still false, validation fails here; if it is true,
                        // validation goes on.
                        isValid = _noDiscSpaceContinueAnyway;
                    }
                    else if (!isEnoughSpace)
                    {
                        isValid = false;
                    }
                }
            }

            if (isValid)
            {
                LogHelper.log("Checking Known Issues", "");
                // Only issues flagged as found are examined; Where is lazy, so IssueFound is read
                // as the loop advances.
                var issuesFound = DashboardComponents.KnownIssues.Where(c => c.IssueFound);
                foreach (var issue in issuesFound)
                {
                    // Auto-fixable issues never fail validation here. Only an unfixable issue
                    // without ContinueOnFixError sets isValid to false, and the loop does not
                    // break, so every found issue is still logged.
                    if (issue.HasAutoFix == false)
                    {
                        // Any value other than true takes the abort branch.
                        if (issue.ContinueOnFixError == true)
                        {
                            // The message stays in errorMessage even though validation goes on, so
                            // a caller can see it on a true result unless a later check overwrites
                            // it.
                            errorMessage = "Found Issue " + issue.DefectNumber.ToString() + " and no automatic corrective action can be taken. Continuing installation anyway.";
                            LogHelper.log("Checking Known Issues", errorMessage);
                        }
                        else
                        {
                            errorMessage = "Found Issue " + issue.DefectNumber.ToString() + " and no automatic corrective action can be taken. Aborting Install.";
                            LogHelper.log("Checking Known Issues", errorMessage);
                            isValid = false;
                        }
                    }
                    else
                    {
                        LogHelper.log("Checking Known Issues", "Found Issue " + issue.DefectNumber.ToString() + " and will attempt to autocorrect.");
                    }
                }
            }

            //  Check ADSDKSetup file and if we ar on an ADSDK ISO
            if (isValid)
            {
                // The ADSDKSetup component is checked only on these two ISO types, and its result
                // gates every later step.
                if( IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ADSDKSetup64)
                {
                    isValid = validator.IsComponentConfigValid(ComponentId.ADSDKSetup, out errorMessage);
                }

                // This block runs only when the application server is selected; inside it, SQL
                // Server settings and account rights are checked too.
                if (isValid && DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    // A valid result that still carries a message is treated as a warning the user
                    // can override; its text fills the unreachable-server prompt.
                    isValid = validator.IsComponentConfigValid(ComponentId.VictorApplicationServer, out errorMessage);
                    if (isValid && allowGuiInteraction && !string.IsNullOrEmpty(errorMessage))
                    {
                        // The text moves into a local and errorMessage is cleared, so a user who
                        // continues gets no leftover error.
                        var userPromptMessage = errorMessage;
                        errorMessage = string.Empty;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MASUnreachableMessage.Text = userPromptMessage;
                            panelMASUnreachable.Visibility = Visibility.Visible;
                            panelShadow.Visibility = Visibility.Visible;
                        }
                       );
                        // Like the disk-space prompt, this waits for the semaphore, and the
                        // continue-anyway flag becomes the result.
                        _masUnreachableSemaphore.Wait();
                        isValid = _masUnreachableContinueAnyway;

                    }
                    if (isValid)
                    {
                        // SQL Server settings are checked only after the application server check,
                        // and any prompt it raised, has passed.
                        isValid = validator.IsComponentConfigValid(ComponentId.SqlServer, out errorMessage);

                    }
                    if(isValid)
                    {
                        // check sql local system account
                        var sqlConnectionBuilder = new SqlConnectionStringBuilder(
                        ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value);
                        // The connection string comes from the SqlConnectionString parameter.
                        // First throws InvalidOperationException if no parameter has that name,
                        // and the builder throws on a malformed string.
                        var sqlCon = new SqlConnection(sqlConnectionBuilder.ConnectionString);

                        var isLocalServiceChecked = false;
                        // Integrated security counts as on only for the exact text TRUE; the
                        // comparison is case-sensitive, so "true" reads as off.
                        var intSecCheckedDefault = (ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "TRUE") ? true : false;

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // A null IsChecked counts as unchecked.
                            isLocalServiceChecked = radioLocalAuthVas.IsChecked.HasValue && radioLocalAuthVas.IsChecked.Value;

                        }
                        );
                        // if it's not a new install/evaluation with SQL Express,check user authorization
                        if (!isLocalServiceChecked && !DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall && intSecCheckedDefault)
                        {

                            // The account must come from a VasLocalServiceAccount parameter whose
                            // ComponentFormat has a key for VictorApplicationServer, and its value
                            // is trimmed.
                            var localServiceAccount =
                        ParamComponents.Parameters.First(c => (c.Name == ParameterNames.VasLocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer))).Value.Trim();

                            var ErrorDisplay = new StringBuilder();
                            // SqlHelper uses the install type and server type to decide whether
                            // the account has system-admin rights in SQL. When it returns false,
                            // errorMessage holds its reason, but the dialog below can still let
                            // validation pass.
                            if (!SqlHelper.IsUser_SystemAdminInSql(sqlCon,
                                                                   DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType, ParamComponents.ServerType,
                                                                   localServiceAccount, out errorMessage))
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    ErrorDisplay.Append("\n -" + string.Format(Properties.Resources.needSQLPrivileges, localServiceAccount));
                                    // The dialog's result becomes isValid. Invoke returns only
                                    // after the delegate finishes, so the value is set before the
                                    // code below reads it.
                                    isValid = MessageDialog.Show("\n" + Properties.Resources.notSQLPrivileges, "Warning",
                                                                 ErrorDisplay.ToString(), MessageBoxButton.YesNo);
                                }
                                );
                            }
                        }

                    }

                    // Any failure in this block expands configVAS so its settings are open to the
                    // user.
                    if (!isValid)
                    {
                        configVAS.Dispatcher.Invoke(
                          delegate
                          {
                              configVAS.IsExpanded = true;
                          });
                    }
                }
            }

            if (isValid)
            {
                // Every selected component except VictorApplicationServer is validated here, in
                // the order Features enumerates them, so a selected SqlServer is checked again.
                var otherComponents = DashboardComponents.Features.Where(feature => feature.Value.IsSelectedForInstall && feature.Value.ComponentID != ComponentId.VictorApplicationServer);
                foreach (var feature in otherComponents)
                {
                    isValid = validator.IsComponentConfigValid(feature.Value.ComponentID, out errorMessage);
                    if (!isValid)
                    {
                        // This is the only place errorComponentId is changed, and the loop stops
                        // at the first component that fails.
                        errorComponentId = feature.Value.ComponentID;
                        break;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Reads from whichever control is in use: the SQL Express name box when the server list is
        /// not visible, as after ChkInstallSqlServer is checked, otherwise the combo text, trimmed.
        /// </summary>
        private string GetSelectedSqlServerName()
        {
            if (cmbSqlServers.Visibility != Visibility.Visible)
                return txtSqlServerExpressName.Text.Trim();
            else
                return cmbSqlServers.Text.Trim();
        }


        /// <summary>
        /// Saves the current entries through SetInstallParameters before navigating back from the
        /// Configuration page.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            SetInstallParameters();
            BackScreen(NavigationPages.Configuration);
        }

        /// <summary>
        /// Like the two radio handlers below, this only calls SetServerType, which reads every
        /// server-type control again rather than using the sender.
        /// </summary>
        private void cmbVasType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetServerType();
        }

        /// <summary>
        /// Collapses every expander that is a direct child of panelMain, then sets
        /// configCcureClient to Visible.
        /// </summary>
        private void SetExpanderVisibilityForCCureClientOnly()
        {
            // Only direct children of panelMain are affected; expanders nested deeper keep their
            // visibility.
            foreach (var expander in from object child in panelMain.Children
                                     where child is Expander
                                     select (Expander)child)
            {
                expander.Visibility = Visibility.Collapsed;
            }
            configCcureClient.Visibility = DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall ? Visibility.Visible : Visibility.Visible;
        }


        /// <summary>
        /// Look at the selected components and show the configuration expanders they require.
        /// </summary>
        private void SetExpandersVisibility()
        {
            // Starts from a clean state: every direct child expander is collapsed, and each is
            // shown again below if its component is selected. Where two steps set the same
            // control, the later one wins.
            foreach (var expander in from object child in panelMain.Children
                                     where child is Expander
                                     select (Expander)child)
            {
                expander.Visibility = Visibility.Collapsed;
            }

            // For the evaluation server the credentials grid is hidden, though configVAS itself is
            // still shown below.
            if (DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall)
            {
                gridVasCredentials.Visibility = Visibility.Collapsed;
            }

            // In command-line mode the source expander is shown and opened; expander_Expanded
            // never collapses it.
            if (Global.IsCommandLineConfigurationMode)
            {
                configCommandLineSource.Visibility = Visibility.Visible;
                configCommandLineSource.IsExpanded = true;
            }

            // configVAS is shown for either the regular or the evaluation application server.
            configVAS.Visibility = DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall || DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall
                                       ? Visibility.Visible
                                       : Visibility.Collapsed;

            // Counts every selected feature, including those that have no expander.
            var visibleFeatureCount = DashboardComponents.Features.Where(c => c.Value.IsSelectedForInstall).Count();

            // If only Freeswitch is selected and we have an encryption pass phrase to request, display the passphrase entry panel
            if(visibleFeatureCount == 1 && DashboardComponents.Features[ComponentId.Freeswitch].IsSelectedForInstall && Helpers.Global.IsEncryptionPassPhraseEntryRequired) 
            {
                // Example: with Freeswitch as the only selected feature and a passphrase required,
                // the count is 1 and configVAS appears just to hold the passphrase entry.
                configVAS.Visibility = Visibility.Visible;
            }

            // Without either server component, the client expanders follow their own selections.
            // With a server selected they stay collapsed, and instead the passphrase controls are
            // shown or hidden as a group.
            if (!DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall && !DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
            {
                configVictorClient.Visibility = DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall ? Visibility.Visible : Visibility.Collapsed;
                configCcureClient.Visibility = DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                LogHelper.log("ConfigurationPage", "SetExpanderVisiblity  EncryptionPassphrase file exists: " + Global.PassphraseFileExists.ToString());
                Visibility passVis = ((Global.IsEncryptionPassPhraseEntryRequired)) ? Visibility.Visible : Visibility.Collapsed;
                // The chained assignment gives all seven passphrase controls the same visibility.
                chkOptOut.Visibility = tbPassphrase.Visibility = tbPassphraseVerify.Visibility = lbPassphraseConfirm.Visibility = lbPassphrasePrompt.Visibility = lbPassphraseStrengthName.Visibility = lbPassphraseStrengthValue.Visibility = passVis;
            }

            if (DashboardComponents.Features[ComponentId.Freeswitch].IsSelectedForInstall)
            {
                // This runs after the block above, so with Freeswitch selected the opt-out box
                // stays hidden even when a passphrase is required.
                chkOptOut.Visibility = Visibility.Collapsed;
            }


            configureVictorWebService.Visibility = DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configureCcureAutoUpdate.Visibility = DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configureVictorWebService.Visibility = DashboardComponents.Features[ComponentId.VictorWebService].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configCcurePortal.Visibility = DashboardComponents.Features[ComponentId.CcurePortalWeb].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configCcurePortal300.Visibility = DashboardComponents.Features[ComponentId.CCPortal].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configGoWebService.Visibility = DashboardComponents.Features[ComponentId.CcureGoWebService].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            // One update-repository expander serves both repository components.
            configUpdateRepository.Visibility = DashboardComponents.Features[ComponentId.IncUpdateRepository].IsSelectedForInstall || DashboardComponents.Features[ComponentId.CamFirmRepository].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configElectronClient.Visibility = DashboardComponents.Features[ComponentId.ElectronClient].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configBodyWornCamera.Visibility = DashboardComponents.Features[ComponentId.BodyWornCamera].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            configOffloadServer.Visibility = DashboardComponents.Features[ComponentId.OffloadServer].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            // The || chain is evaluated before ?:, so any one of the three conditions hides the
            // install directory panel; otherwise the panel is shown.
            panelInstallDir.Visibility =
            DashboardComponents.Features[ComponentId.IncUpdateRepository].IsSelectedForInstall
            || DashboardComponents.Features[ComponentId.CamFirmRepository].IsSelectedForInstall 
            || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.ElectronClientOnly ? Visibility.Collapsed : Visibility.Visible;

            // Can't use Victor Web Client if we can't find the install file.
            if( ! DashboardComponents.Features[ComponentId.VictorWebClient].InstallFileExists)
            {
                // This changes the shared feature state, not just the view, so the
                // ConfigurationIsValid component loop also skips the web client.
                DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall = false;
            }
                
            configVictorWebClient.Visibility = DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;
            // The expander needs the feature selected and Global.isOldCCureWebInstalled to return
            // false.
            configCCureWebClient.Visibility = DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall && !Global.isOldCCureWebInstalled()
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            // For an install that is not new, with an installed version other than 3.6 or 3.7, the
            // port box is hidden; this check leaves a new install's box alone.
            if(DashboardComponents.Features[ComponentId.VictorWebClient].IsSelectedForInstall
                && DashboardComponents.Features[ComponentId.VictorWebClient].InstallType != InstallTypes.New
                && ! ShowForVersion(DashboardComponents.Features[ComponentId.VictorWebClient].VersionInstalled))
            {
                txtVWCPortNumber.Visibility = Visibility.Collapsed;
            }

            if(DashboardComponents.Features[ComponentId.CCureWebClient].IsSelectedForInstall
                && DashboardComponents.Features[ComponentId.CCureWebClient].InstallType != InstallTypes.New
                && ! ShowForVersion(DashboardComponents.Features[ComponentId.CCureWebClient].VersionInstalled))
            {
                txtCCureWCPortNumber.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// True only for major version 3 with minor 6 or 7; e.g. 3.6.2 gives true, while 3.8 and
        /// 4.6 give false.
        /// </summary>
        private bool ShowForVersion(Version v)
        {
            return (v.Major == 3 && (v.Minor == 6 || v.Minor == 7));
        }

        private void ChkInstallSqlServer_OnClick(object sender, RoutedEventArgs e)
        {
            // The feature selection follows the box directly, and a null IsChecked deselects SQL
            // Server.
            DashboardComponents.Features[ComponentId.SqlServer].IsSelectedForInstall = chkInstallSqlServer.IsChecked.HasValue && chkInstallSqlServer.IsChecked.Value;

            if (chkInstallSqlServer.IsChecked != null && chkInstallSqlServer.IsChecked.Value)
            {
                // Installing SQL Express swaps the server list for the name box and forces
                // integrated security by disabling SQL authentication and checking the integrated
                // option.
                cmbSqlServers.Visibility = Visibility.Hidden;
                txtSqlServerExpressName.Visibility = Visibility.Visible;
                radioSQLAuth.IsEnabled = false;
                radioIntegratedSecurity.IsChecked = true;
            }
            else
            {
                // Unchecking restores the server list, re-enables SQL authentication and opens
                // configVAS; the integrated security choice is left as it was.
                cmbSqlServers.Visibility = Visibility.Visible;
                txtSqlServerExpressName.Visibility = Visibility.Hidden;
                radioSQLAuth.IsEnabled = true;
                configVAS.IsExpanded = true;
            }
        }

        private void ChkEnhancedSecurity_OnClick(object sender, RoutedEventArgs e)
        {
            // Turning enhanced security on checks both HTTPS radios and sets every
            // EnhancedSecurity parameter to "1". Turning it off only sets them to "0" and leaves
            // the radios as they are.
            if (chkEnhancedSecurity.IsChecked != null && (bool)chkEnhancedSecurity.IsChecked)
            {
                Victor_radioHTTPS.IsChecked = true;
                CCure_radioHTTPS.IsChecked = true;
                foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.EnhancedSecurity))
                {
                    param.Value = "1";
                }
            }
            else
            {
                foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.EnhancedSecurity))
                {
                    param.Value = "0";
                }
            }
        }

        private void radioIntegratedSecurity_OnChecked(object sender, RoutedEventArgs e)
        {
            // The control is checked once for each IntegratedSecurity parameter, and only when
            // FeatureUnifiedServer is not an upgrade; no parameter value is changed here.
            foreach (var param in ParamComponents.Parameters.Where( c => c.Name == ParameterNames.IntegratedSecurity))
            {
                if(DashboardComponents.FeatureUnifiedServer.InstallType != InstallTypes.Upgrade && radioIntegratedSecurity != null)
                    radioIntegratedSecurity.IsChecked = true;
            }
        }

        private void radioSQLAuth_OnChecked(object sender, RoutedEventArgs e)
        {
            // Mirrors radioIntegratedSecurity_OnChecked for the SQL authentication radio, with the
            // same upgrade test.
            foreach (var param in ParamComponents.Parameters.Where( c => c.Name == ParameterNames.IntegratedSecurity))
            {
                if (DashboardComponents.FeatureUnifiedServer.InstallType != InstallTypes.Upgrade && radioSQLAuth != null)
                    radioSQLAuth.IsChecked = true;
            }
        }

        private void BtnRenvenorFolderSelect_OnClick(object sender, RoutedEventArgs e)
        {
            // Clears any earlier error before the dialog opens.
            txtErrorMessage.Text = string.Empty;
            txtErrorMessage.Visibility = Visibility.Collapsed;

            // Uses the Windows Forms folder browser; only Cancel returns early, and any other
            // result uses SelectedPath.
            var fileDialog = new System.Windows.Forms.FolderBrowserDialog();

            var dialogResult = fileDialog.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

            // The folder always ends in "Renvenor". Picking D:\Apps gives D:\Apps\Renvenor, and
            // D:\Apps\Renvenor is kept as is. EndsWith is case-sensitive, so D:\renvenor becomes
            // D:\renvenor\Renvenor.
            if (fileDialog.SelectedPath.EndsWith("Renvenor"))
            {
                txtInstallFolder.Text = fileDialog.SelectedPath;
            }
            else
            {
                txtInstallFolder.Text = Path.Combine(fileDialog.SelectedPath, "Renvenor");
            }
            // The final folder is also written to the RenvenorInstallDirectory parameter; First
            // throws if no such parameter exists.
            ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value = txtInstallFolder.Text;
        }

        /// <summary>
        /// Every configuration optopn expander control to only expand itself.
        /// It should be part of XAML but I could not find a way to do it.
        /// </summary>
        private void expander_Expanded(object sender, RoutedEventArgs e)
        {
            // The cast throws if this handler is attached to anything but an Expander.
            var expanderThatWasExpanded = (Expander)sender;

            foreach (var expander in panelMain.Children.OfType<Expander>())
            {
                // Accordion behavior: opening one expander collapses every other direct child,
                // except configCommandLineSource, which is forced open along with the one just
                // opened.
                if (!Equals(expander, expanderThatWasExpanded) && !Equals(expander, configCommandLineSource))
                {
                    expander.IsExpanded = false;
                }
                else
                {
                    expander.IsExpanded = true;
                }
            }
        }


        private void RadioStandard_OnChecked(object sender, RoutedEventArgs e)
        {
            SetServerType();
        }

        private void RadioEnterprise_OnChecked(object sender, RoutedEventArgs e)
        {
            SetServerType();
        }

        /// <summary>
        /// Returns early while cmbVasType is still null; panelMasName is null-checked for the same
        /// reason.
        /// </summary>
        private void SetServerType()
        {
            if (cmbVasType == null)
                return;

            if (panelMasName != null)
                panelMasName.Visibility = Visibility.Collapsed;

            // Standard means standalone: the type combo is hidden and local authentication is
            // allowed.
            if (radioStandard.IsChecked != null && radioStandard.IsChecked.Value)
            {
                cmbVasType.Visibility = Visibility.Collapsed;
                ParamComponents.ServerType = ServerTypes.Standalone;
                radioLocalAuthVas.IsEnabled = true;
            }
            else if (radioEnterprise.IsChecked != null && radioEnterprise.IsChecked.Value)
            {
                cmbVasType.Visibility = Visibility.Visible;
                // With no ComboBoxItem selected, a default comes from the current server type:
                // Standalone and SAS pick index 1, and MAS picks index 0.
                if (!(cmbVasType.SelectedItem is ComboBoxItem))
                {
                    if (ParamComponents.ServerType == ServerTypes.Standalone)
                    {
                        cmbVasType.SelectedIndex = 1;
                    }
                    else if (ParamComponents.ServerType == ServerTypes.SAS)
                    {
                        cmbVasType.SelectedIndex = 1;
                    }
                    else if (ParamComponents.ServerType == ServerTypes.MAS)
                    {
                        cmbVasType.SelectedIndex = 0;
                    }
                }

                // The item's Tag, not its index, decides the type: "SAS" shows the MAS name panel,
                // and any other tag means MAS. Both disable local authentication and check Windows
                // authentication.
                if ((string)((ComboBoxItem)cmbVasType.SelectedItem).Tag == "SAS")
                {
                    panelMasName.Visibility = Visibility.Visible;
                    ParamComponents.ServerType = ServerTypes.SAS;
                    radioLocalAuthVas.IsEnabled = false;
                    radioWindowsAuthVas.IsChecked = true;
                    cmbVasType.ToolTip = Properties.Resources.TooltipSAS;
                }
                else
                {
                    ParamComponents.ServerType = ServerTypes.MAS;
                    // Setting IsChecked from code does not raise Click, so
                    // ChkInstallSqlServer_OnClick does not run and the SqlServer feature selection
                    // is not changed here.
                    chkInstallSqlServer.IsChecked = false;
                    radioLocalAuthVas.IsEnabled = false;
                    radioWindowsAuthVas.IsChecked = true;
                    cmbVasType.ToolTip = Properties.Resources.TooltipMAS;
                    chkInstallSqlServer.IsChecked = false;
                }
            }

            // Runs in every branch, including when neither radio is checked.
            chkInstallSqlServer.Visibility = SqlHelper.CanShowSqlServerEpressInstall() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void chkLegacyRedundancy_OnChecked(object sender, RoutedEventArgs e)
        {
            // The alias panel follows the checkbox, and null counts as unchecked.
            panelRedundancyAlias.Visibility = (chkLegacyRedundancy.IsChecked.HasValue && chkLegacyRedundancy.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void txtAlias_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release copies the trimmed alias into all four app-server boxes;
            // TxtAlias_OnTextChanged also sets txtVWSAppServer, untrimmed, on every text change.
            txtCcureAppServer.Text = txtAlias.Text.Trim();
            txtVictorAppServer.Text = txtAlias.Text.Trim();
            txtVWSAppServer.Text = txtAlias.Text.Trim();
            txtGoAppServer.Text = txtAlias.Text.Trim();
        }


        private void CmbSqlServers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The last combo entry opens the server browser popup instead of naming a server.
            // Picking any other entry records its index so a cancelled popup can restore it.
            if (cmbSqlServers.SelectedIndex == cmbSqlServers.Items.Count - 1)
            {
                // launch Sql Server Browser
                if (DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
                {
                    SqlServerPopup.HideRemoteSqlServers();
                }
                // The shadow panel shows behind the popup and is collapsed again in
                // SqlServerPopup_OnClosed.
                panelShadow.Visibility = Visibility.Visible;
                SqlServerPopup.Visibility = Visibility.Visible;
            }
            else
            {
                previousSqlIndex = cmbSqlServers.SelectedIndex;
            }
        }

        private void SqlServerPopup_OnClosed(object sender, EventArgs e)
        {
            panelShadow.Visibility = Visibility.Collapsed;
            var sqlServerArgs = e as SqlServerBrowserControl.SqlServerEventArgs;
            // On OK, the selection is cleared to index -1 and the chosen name is set as free text;
            // otherwise the index saved before the browser opened is restored.
            if (sqlServerArgs.Ok)
            {
                cmbSqlServers.SelectedIndex = -1;
                cmbSqlServers.Text = sqlServerArgs.SqlServerSelected;
            }
            else
            {
                cmbSqlServers.SelectedIndex = previousSqlIndex;
            }
        }

        private void SqlConnectionPropertiesLink_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only shows the popup; nothing here hides it again.
            SqlConnectionPopup.Visibility = Visibility.Visible;
        }

        private void TxtAlias_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            txtVWSAppServer.Text = txtAlias.Text;
        }

        private void ChkVictorClientLanguagePack_OnChecked(object sender, RoutedEventArgs e)
        {
            // Copies the box's state into the UnifiedLanguagePack feature selection.
            DashboardComponents.Features[ComponentId.UnifiedLanguagePack].IsSelectedForInstall = chkVictorClientLanguagePack.IsChecked.Value;
        }


    }
}
