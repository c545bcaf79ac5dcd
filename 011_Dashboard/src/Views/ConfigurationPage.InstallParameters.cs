/*
 * Copies the configuration page's control values, feature selections and machine facts into the
 * shared ParamComponents.Parameters list. Each entry is matched by Name, and often also by a
 * ComponentFormat key, so one parameter name can carry a different value per component. Every read
 * of a WPF control is wrapped in Application.Current.Dispatcher.Invoke, which runs the delegate on
 * the UI thread and waits for it, so the method can be called off the UI thread and the blocks
 * still run one after another. Order matters: the SqlServer value is written before the connection
 * string and the local-server check read it back. The generic VasServer pass also runs before the
 * component-specific passes that overwrite it. A few steps also edit text boxes and fill the
 * ParamComponents.IsSqllocal cache.
 */
namespace Dashboard.Views
{
    using System;
    using System.Linq;
    using System.Windows;

    using Dashboard.Helpers;
    using Dashboard.Models;

    /// <summary>
    /// Interaction logic for ConfigurationPage.xaml
    /// </summary>
    public partial class ConfigurationPage : CommonUserControl, ICommonEvents
    {
        /// <summary>
        /// Sets the install parameters.
        /// Hard coded parameters are set in this function.
        /// </summary>
        internal void SetInstallParameters()
        {
            // The install-folder box feeds the install-directory parameter only when no features
            // came from the command line. Otherwise the existing value is left as it is.
            if (!Global.HasFeaturesInCommandLine())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Loops like this one touch every entry with the given name, so zero matches
                    // means nothing happens, and duplicates all get the same value.
                    foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.RenvenorInstallDirectory))
                    {
                        // Text equal to either default path, after trimming, leaves the parameter
                        // unchanged, so a default is never copied back from the box. Any other
                        // text overwrites it, including an empty box, which writes an empty
                        // string.
                        if (this.txtInstallFolder.Text.Trim() != ParamComponents.DefaultRenvenorInstallPath &&
                                this.txtInstallFolder.Text.Trim() != ParamComponents.DefaultRenvenorInstallPathx64)
                        {
                            parameter.Value = this.txtInstallFolder.Text.Trim();
                        }
                    }
                });
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                // SqlServer entries keyed to the VictorExpress component are excluded and keep
                // their own value. Every other SqlServer entry gets the same server name.
                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)))
                {
                    // The server combo box is used while it is visible. Otherwise the express-name
                    // text box supplies the name.
                    if (this.cmbSqlServers.Visibility == Visibility.Visible)
                    {
                        // The trimmed combo text is passed through WrapNameInBracketsIfIPV6 before
                        // it is stored.
                        parameter.Value = this.cmbSqlServers.Text.Trim().WrapNameInBracketsIfIPV6();
                        // A leading dot becomes "(local)" and one trailing backslash is trimmed.
                        // For example, ".\SQLEXPRESS" gives "(local)\SQLEXPRESS", and ".\" gives
                        // "\" after Substring(1), then an empty string after TrimEnd, so the
                        // result is "(local)". Only the combo-box path gets this rewrite.
                        if (parameter.Value.StartsWith("."))
                        {
                            parameter.Value = "(local)" + parameter.Value.Substring(1).TrimEnd('\\');
                        }
                    }
                    else
                    {
                        parameter.Value = this.txtSqlServerExpressName.Text.Trim().WrapNameInBracketsIfIPV6();
                    }
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.DBBuildConfiguration))
                {
                    // This value is fixed and does not depend on any control.
                    parameter.Value = "Release9000";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.DBBuildInstallConfig))
                {
                    // A ServerType outside these three cases matches no branch and leaves the
                    // parameter unchanged.
                    switch (ParamComponents.ServerType)
                    {
                        case ServerTypes.Standalone:
                            parameter.Value = "Standalone";
                            break;
                        case ServerTypes.MAS:
                            parameter.Value = "MAS";
                            break;
                        case ServerTypes.SAS:
                            parameter.Value = "SAS";
                            break;
                    }
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.DBInstallDeployOptionName))
                {
                    // This deploy option is a fixed literal for every matching entry.
                    parameter.Value = "UNIFIEDSERVER";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SqlConnectionString))
                {
                    // This reads back the SqlServer value written just above, so this loop must
                    // stay after that one. First throws InvalidOperationException if no
                    // non-VictorExpress SqlServer entry exists.
                    var sqlServerName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
                    bool isSqlAuth = this.radioLocalAuthVas.IsChecked ?? false;
                    string connAdditionalParams = SqlConnectionPopup.txtAdditionalConnectionParameters.Text.Trim();
                    var s = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value ?? string.Empty;
                    // Only the exact, case-sensitive text "FALSE" selects SQL authentication. A
                    // null value, "TRUE" or "false" all count as integrated security. This flag
                    // comes from the IntegratedSecurity parameter, not from a radio button on this
                    // page.
                    bool isSqlAuthSqlServerTab = (ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value == "FALSE") ?
                                                 false : true;

                    // SqlConnectionStringBuilder quotes and escapes values and matches keywords
                    // case-insensitively, so the mixed-case "integrated Security" key still maps
                    // to Integrated Security.
                    var sb = new System.Data.SqlClient.SqlConnectionStringBuilder();
                    sb["Data Source"] = sqlServerName;
                    // User Id and Password are added only when integrated security is off. The
                    // password is taken untrimmed, unlike the user name.
                    if (!isSqlAuthSqlServerTab)
                    {
                        sb["User Id"] = this.txtSQLServerUsername.Text.Trim();
                        sb["Password"] = this.txtSQLServerPassword.Password;
                    }

                    sb["Initial Catalog"] = "master";
                    sb["integrated Security"] = isSqlAuthSqlServerTab;

                    // The additional-parameters text is appended verbatim after a semicolon. When
                    // that box is empty, the stored string ends with a trailing semicolon.
                    parameter.Value = sb.ToString() + ";" + connAdditionalParams;
                }
            });

            // Only the checkbox read is marshalled to the UI thread here. The feature checks, the
            // cache lookup and SqlHelper run on the calling thread.
            foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.IsSqlServerLocal))
            {
                bool installSqlServer = false;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    installSqlServer = this.chkInstallSqlServer.IsChecked.Value;
                });

                // The priority order is as follows. The value is "0" when neither
                // application-server feature is selected, and "1" when the install-SQL box is
                // checked. Otherwise, outside command-line configuration mode, it is looked up or
                // computed. In command-line configuration mode that last case leaves the value
                // unchanged.
                if (!DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall && !DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall)
                {
                    parameter.Value = "0";
                }
                else if (installSqlServer)
                {
                    parameter.Value = "1";
                }
                else if (!Global.IsCommandLineConfigurationMode)
                {
                    var name = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();
                    // An empty or whitespace-only server name leaves the value unchanged and adds
                    // nothing to the cache.
                    if (!string.IsNullOrEmpty(name))
                    {
                        // The result is cached per trimmed server name in IsSqllocal. On a miss,
                        // TryGetValue sets the out value to null, and it is then replaced. Add
                        // cannot meet a duplicate key here, because it runs only after the lookup
                        // missed, so later calls with the same name reuse the stored "1" or "0".
                        if (!ParamComponents.IsSqllocal.TryGetValue(name, out parameter.Value))
                        {
                            // The cached value comes from SqlHelper.SqlIsLocal(), mapped to "1" or
                            // "0".
                            parameter.Value = SqlHelper.SqlIsLocal() ? "1" : "0";
                            ParamComponents.IsSqllocal.Add(name, parameter.Value);
                        }
                    }
                }
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The install-source text is passed untrimmed, unlike most other values in this
                // method.
                Global.SetInstallSourceDirectory(this.txtInstallSource.Text);
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // IsChecked is a nullable bool. The ?. and ?? chain turns an indeterminate (null)
                // radio button into false.
                var isSqlAuth = this.radioLocalAuthVas.IsChecked?.Equals(true) ?? false;
                var isIntegrated = this.radioIntegratedSecurity.IsChecked?.Equals(true) ?? false;

                // Outside local-account mode, a leading dot in the service user name is replaced
                // with the machine name. For example, ".\svc" on machine HOST becomes "HOST\svc".
                // The text box itself is changed, so the user sees the result, and the later
                // web-service block reads the rewritten text.
                if (!isSqlAuth && this.txtVasServiceUsername.Text.StartsWith("."))
                {
                    this.txtVasServiceUsername.Text = Environment.MachineName + this.txtVasServiceUsername.Text.Substring(1);
                }

                // set for VAS
                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer))
                {
                    // During an upgrade the existing VasServer values are kept.
                    if (!IsUpgrade())
                    {
                        // The alias is used only when the VAS panel is visible and legacy
                        // redundancy is checked. Otherwise the local machine name is used.
                        if (this.configVAS.Visibility == Visibility.Visible && (this.chkLegacyRedundancy.IsChecked ?? false))
                        {
                            parameter.Value = this.txtAlias.Text.Trim();
                        }
                        else
                        {
                            parameter.Value = Environment.MachineName;
                        }
                    }
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServiceAccountType))
                {
                    // Local-account mode maps to "1" and any other mode maps to "2". The
                    // web-service block below uses "1"/"0" for its own account flag.
                    parameter.Value = isSqlAuth ? "1" : "2";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasLocalServiceAccount))
                {
                    if (this.txtVasServiceUsername.Text.Contains(@"\"))
                    {
                        parameter.Value = this.txtVasServiceUsername.Text.Trim();
                    }
                    else
                    {
                        parameter.Value = $@"{Environment.UserDomainName}\{this.txtVasServiceUsername.Text.Trim()}";
                    }
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServiceDomainName))
                {
                    // Splitting on backslashes and dropping empty pieces gives "DOM" for
                    // "DOM\svc". With no backslash, "svc" gives "svc" here as well as for the user
                    // name. Empty text yields no pieces, so ?? gives an empty string.
                    parameter.Value = this.txtVasServiceUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServiceUsername))
                {
                    // This takes the last piece of the same split: "DOM\svc" gives "svc", and
                    // "a\b\c" gives "c".
                    parameter.Value = this.txtVasServiceUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? string.Empty;
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServicePassword))
                {
                    // The password is cleared in local-account mode, so a stale value in the box
                    // is not passed on.
                    parameter.Value = isSqlAuth ? string.Empty : this.txtVasServicePassword.Password.Trim();
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SQLServerUsername))
                {
                    // SQL credentials are blanked when the integrated-security radio is checked.
                    // They come from the same boxes the connection string used above.
                    parameter.Value = isIntegrated ? string.Empty : this.txtSQLServerUsername.Text.Trim();
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SQLServerPassword))
                {
                    // The password is trimmed here, whereas the connection-string builder above
                    // used it untrimmed.
                    parameter.Value = isIntegrated ? string.Empty : this.txtSQLServerPassword.Password.Trim();
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.MasName))
                {
                    // In a silent install the existing MasName value is kept.
                    if (!Global.IsSilentInstall())
                    {
                        parameter.Value = this.txtMasName.Text.Trim().WrapNameInBracketsIfIPV6();
                    }
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorOnlyIsInstalled))
                {
                    // This reads the features selected for install, not what is already on the
                    // machine. "1" means neither CCURE client variant is selected.
                    var isInstalled = !DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall && !DashboardComponents.Features[ComponentId.Ccure9000EvaluationClient].IsSelectedForInstall;
                    parameter.Value = isInstalled ? "1" : "0";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorClientIsInstalled))
                {
                    parameter.Value = DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall ? "1" : "0";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.CCureClientIsInstalled))
                {
                    // The conditional operator binds looser than ||, so this reads (client ||
                    // evaluation client) ? "1" : "0".
                    parameter.Value = DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall ||
                        DashboardComponents.Features[ComponentId.Ccure9000EvaluationClient].IsSelectedForInstall ? "1" : "0";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.IsSqlServerRemote))
                {
                    // The value is "0" when the selected server name appears in
                    // SqlEnumerationHelper.LocalSqlServers and "1" otherwise. The comparison uses
                    // whatever GetSelectedSqlServerName returns.
                    parameter.Value = (SqlEnumerationHelper.LocalSqlServers.Contains(this.GetSelectedSqlServerName())) ? "0" : "1";
                }

                if (!Global.IsSilentInstall())
                {
                    foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.DBManagerExePath))
                    {
                        // This uses the install directory as it stands after the first block,
                        // which may still be the default. "<dir>" becomes
                        // "<dir>\Crossfire\DBManager". First throws if RenvenorInstallDirectory is
                        // absent.
                        parameter.Value = System.IO.Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value, @"Crossfire\DBManager");
                    }
                }

                // VasIsEval follows only the evaluation application-server feature.
                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasIsEval))
                {
                    parameter.Value = DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall ? "1" : "0";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasRedundantServerName))
                {
                    // Upgrades keep the existing redundant-server name.
                    if (!IsUpgrade())
                    {
                        // Unlike the VasServer pass above, this ignores whether the VAS panel is
                        // visible. Value throws if the checkbox is indeterminate.
                        if (this.chkLegacyRedundancy.IsChecked.Value)
                        {
                            parameter.Value = this.txtAlias.Text.Trim();
                        }
                        else
                        {
                            // Without legacy redundancy the redundant-server name is explicitly
                            // emptied rather than left as it was.
                            parameter.Value = string.Empty;
                        }
                    }
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.EnhancedSecurity))
                {
                    // Each of these checkboxes becomes "1" or "0".
                    parameter.Value = this.chkEnhancedSecurity.IsChecked.Value ? "1" : "0";
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.EncryptionSecurity))
                {
                    parameter.Value = this.chkEncryptionSecurity.IsChecked.Value ? "1" : "0";
                }
            });

            // set for CCURE
            Application.Current.Dispatcher.Invoke(() =>
            {
                // This overwrites the generic VasServer value for entries keyed to the CCURE
                // client.
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)))
                {
                    if (!IsUpgrade())
                    {
                        // HasValue && Value treats an indeterminate checkbox as unchecked. The
                        // alias wins over the typed app-server name.
                        if (this.chkLegacyRedundancy.IsChecked.HasValue && this.chkLegacyRedundancy.IsChecked.Value)
                        {
                            parameter.Value = this.txtAlias.Text.Trim();
                        }
                        else
                        {
                            // The untrimmed app-server text is passed through
                            // Validation.GetFinalName.
                            parameter.Value = Validation.GetFinalName(this.txtCcureAppServer.Text);
                        }
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Autoupdater
                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.CcureAutoUpdateInstallDate))
                {
                    // The install date is written only while the auto-update panel is visible.
                    // Otherwise the previous value stays.
                    if (this.configureCcureAutoUpdate.Visibility == Visibility.Visible)
                    {
                        // ToShortDateString formats the date with the current culture, so the same
                        // date can produce different text on differently configured machines.
                        // Value throws if no date is selected.
                        parameter.Value = this.dtCCureAutoUpdateDate.SelectedDate.Value.ToShortDateString();
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for VICTOR
                // If redundancy selected, set aliastextbox.text.
                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorClient)))
                {
                    // As with the other VasServer passes, upgrades keep the existing value.
                    if (!IsUpgrade())
                    {
                        if (this.chkLegacyRedundancy.IsChecked.HasValue && this.chkLegacyRedundancy.IsChecked.Value)
                        {
                            parameter.Value = this.txtAlias.Text.Trim();
                        }
                        else
                        {
                            parameter.Value = this.txtVictorAppServer.Text.Trim();
                        }
                    }
                }

                // Victor Client: VictorIntegrationOption
                if (!Global.IsSilentInstall())
                {
                    // Base Feature
                    const string vicBaseFeature = "VICTORBASEFEATURE";
                    string vicIntegrationOption;

                    foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorIntegrationOption && c.ComponentFormat.ContainsKey(ComponentId.VictorClient)))
                    {
                        // The string is rebuilt from the base feature on each match. Selected
                        // option tokens are appended in a fixed order, comma-separated with no
                        // spaces, so the base feature always comes first.
                        vicIntegrationOption = vicBaseFeature;
                        // The auto-update token depends on a DashboardComponents feature. The
                        // three tokens after it come from VictorClientOptionsSelected.
                        if (DashboardComponents.Features[ComponentId.VictorAutoUpdateClient].IsSelectedForInstall)
                        {
                            vicIntegrationOption += ",TYCOUPDATE";
                        }

                        if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.CcureIntegration].IsSelectedForInstall)
                        {
                            vicIntegrationOption += ",CCUREINTEGRATION";
                        }

                        if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.Pos].IsSelectedForInstall)
                        {
                            vicIntegrationOption += ",VICTORPOS";
                        }

                        if (ParamComponents.VictorClientOptionsSelected[ParamComponents.VictorClientOptions.RemoteAccess].IsSelectedForInstall)
                        {
                            vicIntegrationOption += ",REMOTEACCESS";
                        }

                        // If no option is selected, the value is the base feature alone.
                        parameter.Value = vicIntegrationOption;
                    }
                }
            });

            // set for VICTORWS
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The same dot-to-machine-name rewrite as for the VAS account is applied, but here
                // it happens regardless of authentication mode and changes the text box.
                if (this.txtVWSUsername.Text.StartsWith("."))
                {
                    this.txtVWSUsername.Text = Environment.MachineName + this.txtVWSUsername.Text.Substring(1);
                }

                // This pass for the VICTOR web service has no upgrade check, so it overwrites
                // VasServer even when upgrading.
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                {
                    if (this.chkLegacyRedundancy.IsChecked.HasValue && this.chkLegacyRedundancy.IsChecked.Value)
                    {
                        parameter.Value = this.txtAlias.Text.Trim();
                    }
                    else
                    {
                        parameter.Value = this.txtVWSAppServer.Text.Trim();
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                {
                    // Domain and user name come from the first and last backslash-separated
                    // pieces, as for the VAS account. A name without a backslash fills both with
                    // the whole name.
                    parameter.Value = this.txtVWSUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                {
                    parameter.Value = this.txtVWSUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? string.Empty;
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                {
                    // The web-service password is copied trimmed, with no dependence on an
                    // authentication mode.
                    parameter.Value = this.txtVWSPassword.Password.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasForWebServiceLocalOrRemote && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                {
                    // A checked remote-auth radio gives "2". Unchecked or indeterminate gives "1".
                    if (this.radioRemoteAuthVWS.IsChecked.HasValue && this.radioRemoteAuthVWS.IsChecked.Value)
                    {
                        parameter.Value = "2";
                    }
                    else
                    {
                        parameter.Value = "1";
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)))
                {
                    // A website name is written only when the list has items and one is selected.
                    // Otherwise it is emptied, so an earlier selection does not linger.
                    if (this.cmbvictorWebServiceWebsite.Items.Count > 0 && this.cmbvictorWebServiceWebsite.SelectedIndex != -1)
                    {
                        parameter.Value = this.cmbvictorWebServiceWebsite.SelectedValue.ToString();
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });

            // set for WebService
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The web-service user box gets the same leading-dot rewrite, also in place.
                if (this.txtGoUsername.Text.StartsWith("."))
                {
                    this.txtGoUsername.Text = Environment.MachineName + this.txtGoUsername.Text.Substring(1);
                }

                // Local-credential mode is taken from this page's own radio button.
                bool isSqlAuth = this.radioLocalCredentialGo.IsChecked?.Equals(true) ?? false;

                // If Victor is being installed, use Victor's parameters
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                {
                    // When the VICTOR application server is being installed, that page's
                    // authentication choice replaces the one above. The domain, user and password
                    // below then come from the VAS service account boxes instead.
                    isSqlAuth = this.radioLocalAuthVas.IsChecked?.Equals(true) ?? false;
                }

                // This VasServer entry always takes the trimmed app-server box, with no redundancy
                // alias and no upgrade check.
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                {
                    parameter.Value = this.txtGoAppServer.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.LocalServiceAccount && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                {
                    // This flag uses "1"/"0", unlike the "1"/"2" account types used elsewhere in
                    // this method.
                    parameter.Value = isSqlAuth ? "1" : "0";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                {
                    // In local mode the domain is emptied. Otherwise it comes from the chosen
                    // account text.
                    if (isSqlAuth)
                    {
                        parameter.Value = string.Empty;
                    }
                    else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                    {
                        // Unlike VasServiceDomainName above, a user name with no backslash yields
                        // the current user's domain here, not the bare user name.
                        if (this.txtVasServiceUsername.Text.Contains(@"\"))
                        {
                            parameter.Value = this.txtVasServiceUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                        }
                        else
                        {
                            // Environment.UserDomainName is the domain of the account running this
                            // process.
                            parameter.Value = Environment.UserDomainName;
                        }
                    }
                    else
                    {
                        if (this.txtGoUsername.Text.Contains(@"\"))
                        {
                            parameter.Value = this.txtGoUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                        }
                        else
                        {
                            parameter.Value = Environment.UserDomainName;
                        }
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                {
                    // The user name follows the same three-way choice as the domain. The source is
                    // decided by local mode first, then by whether the application server is being
                    // installed.
                    if (isSqlAuth)
                    {
                        parameter.Value = string.Empty;
                    }
                    else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                    {
                        // A name with a backslash keeps only the last piece. Without one, the
                        // whole trimmed name is used: "DOM\svc" gives "svc", and "svc" gives
                        // "svc".
                        if (this.txtVasServiceUsername.Text.Contains(@"\"))
                        {
                            parameter.Value = this.txtVasServiceUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? string.Empty;
                        }
                        else
                        {
                            parameter.Value = this.txtVasServiceUsername.Text.Trim();
                        }
                    }
                    else
                    {
                        if (this.txtGoUsername.Text.Contains(@"\"))
                        {
                            parameter.Value = this.txtGoUsername.Text.Trim().Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? string.Empty;
                        }
                        else
                        {
                            parameter.Value = this.txtGoUsername.Text.Trim();
                        }
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                {
                    // The password follows the same source choice, and it is emptied in local
                    // mode.
                    if (isSqlAuth)
                    {
                        parameter.Value = string.Empty;
                    }
                    else if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall)
                    {
                        parameter.Value = this.txtVasServicePassword.Password.Trim();
                    }
                    else
                    {
                        parameter.Value = this.txtGoPassword.Password.Trim();
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcureGoWebService)))
                {
                    // The selection is checked the same way as for the other website combo boxes.
                    if (this.cmbGoWebsite.Items.Count > 0 && this.cmbGoWebsite.SelectedIndex != -1)
                    {
                        parameter.Value = this.cmbGoWebsite.SelectedValue.ToString();
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // ULPAddLocal is set only when the language-pack feature is selected. The branches
                // are tried from the most clients to the fewest.
                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.ULPAddLocal))
                {
                    if (DashboardComponents.FeatureLanguagePack.IsSelectedForInstall && DashboardComponents.FeatureCCureClient.IsSelectedForInstall && DashboardComponents.FeatureVictorClient.IsSelectedForInstall)
                    {
                        // With the language pack and both clients selected, all three install
                        // tokens are listed.
                        parameter.Value = "INSTALL_SERVER,INSTALL_VICTORCLIENT,INSTALL_CCLIENT";
                    }
                    else if (DashboardComponents.FeatureLanguagePack.IsSelectedForInstall && DashboardComponents.FeatureVictorClient.IsSelectedForInstall)
                    {
                        parameter.Value = "INSTALL_SERVER,INSTALL_VICTORCLIENT";
                    }
                    else if (DashboardComponents.FeatureLanguagePack.IsSelectedForInstall && DashboardComponents.FeatureCCureClient.IsSelectedForInstall)
                    {
                        parameter.Value = "INSTALL_SERVER,INSTALL_CCLIENT";
                    }
                    else
                    {
                        // With the language pack alone, or without it, the value becomes null
                        // rather than an empty string.
                        parameter.Value = null;
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for Ccure Portal Web UI
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcurePortalWeb)))
                {
                    // The portal website name is taken only when an item is selected. Otherwise it
                    // is emptied.
                    if (this.cmbPortalWebsite.Items.Count > 0 && this.cmbPortalWebsite.SelectedIndex != -1)
                    {
                        parameter.Value = this.cmbPortalWebsite.SelectedValue.ToString();
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for VICTORWC
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    // The VICTOR web-client values are copied straight from their boxes after
                    // trimming, with no checks in this method.
                    parameter.Value = this.txtVictorWebClientServicePassword.Password.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.vWCServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    parameter.Value = this.txtVictorWebClientServer.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    parameter.Value = this.txtVictorWebClientUsername.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorWebPort && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    // Comparing the nullable IsChecked to true makes unchecked and indeterminate
                    // both give "HTTPS".
                    if (this.Victor_radioHTTP.IsChecked == true)
                    {
                        parameter.Value = "HTTP";
                    }
                    else
                    {
                        parameter.Value = "HTTPS";
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorWebClientAdminUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    parameter.Value = this.txtVictorWebClientAdminUsername.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorWebClientAdminPassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    parameter.Value = this.txtVictorWebClientAdminPassword.Password.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorWebClientAdminPasswordReenter && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    // The re-entered admin password is stored as typed. This method does not
                    // compare it with the first entry.
                    parameter.Value = this.txtVictorWebClientReenterAdminPassword.Password.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VictorWebPortNumber && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)))
                {
                    // The port number is stored as trimmed text. No numeric parsing happens here.
                    parameter.Value = this.txtVWCPortNumber.Text.Trim();
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for CCURE WC
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    // The server box feeds both VasServer and WebserviceDevice for the CCURE web
                    // client.
                    parameter.Value = this.txtCCureWebClientServer.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.CCureWebPort && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    // The same radio button drives both the protocol text and the UseHTTPS flag
                    // below, so HTTP always pairs with "0" and HTTPS with "1".
                    if (this.CCure_radioHTTP.IsChecked == true)
                    {
                        parameter.Value = "HTTP";
                    }
                    else
                    {
                        parameter.Value = "HTTPS";
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.UseHTTPS && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    if (this.CCure_radioHTTP.IsChecked == true)
                    {
                        parameter.Value = "0";
                    }
                    else
                    {
                        parameter.Value = "1";
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebserviceDevice && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    parameter.Value = this.txtCCureWebClientServer.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SeedDatabase && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    // These three values are fixed lowercase text literals, not booleans.
                    parameter.Value = "false";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.IpType && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    parameter.Value = "true";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.AllowRemoteConnections && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    parameter.Value = "true";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.CCureWebPortNumber && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    // The port number is copied as trimmed text, without validation here.
                    parameter.Value = this.txtCCureWCPortNumber.Text.Trim();
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.ServerMode && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient)))
                {
                    // IISHelper.IsIISInstalled() is called once per matching entry. The result
                    // selects "IIS", and "node" otherwise.
                    parameter.Value = IISHelper.IsIISInstalled() ? "IIS" : "node";
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for CCURE Portal
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.PortalServer && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    // The CCURE portal block mirrors the web-client block. The portal server box
                    // fills both PortalServer and WebserviceDevice.
                    parameter.Value = this.txtCCurePortalServer.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.CCurePortalPort && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    // An unchecked or indeterminate HTTP radio gives "HTTPS" and "1" for the
                    // paired flag below.
                    if (this.Portal_radioHTTP.IsChecked == true)
                    {
                        parameter.Value = "HTTP";
                    }
                    else
                    {
                        parameter.Value = "HTTPS";
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.UseHTTPSPortal && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    if (this.Portal_radioHTTP.IsChecked == true)
                    {
                        parameter.Value = "0";
                    }
                    else
                    {
                        parameter.Value = "1";
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WebserviceDevice && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    parameter.Value = this.txtCCurePortalServer.Text.Trim();
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SeedDatabase && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    // The same fixed literals as for the web client are written for the portal
                    // entries.
                    parameter.Value = "false";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.IpType && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    parameter.Value = "true";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.AllowRemoteConnections && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    parameter.Value = "true";
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.CCurePortalPortNumber && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    // The portal port number is copied as trimmed text.
                    parameter.Value = this.txtCCurePortalPortNumber.Text.Trim();
                }

                foreach (var parameter in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.ServerMode && c.ComponentFormat.ContainsKey(ComponentId.CCPortal)))
                {
                    // The server mode is chosen by the same IIS check as for the web client.
                    parameter.Value = IISHelper.IsIISInstalled() ? "IIS" : "node";
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for VICTOR ReportPack
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.WanAddress))
                {
                    // The net effect is the trimmed text, with blank input giving an empty string.
                    // Every WanAddress entry is set, whatever its component.
                    var wanAddress = this.txtWanAddress.Text.Trim();
                    if (!string.IsNullOrEmpty(wanAddress))
                    {
                        parameter.Value = wanAddress;
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for ElectronClient
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.ElectronClient)))
                {
                    // The Electron client's VasServer entry takes the trimmed name box and ignores
                    // the redundancy alias.
                    var vasName = this.txtElectronVasName.Text.Trim();
                    if (!string.IsNullOrEmpty(vasName))
                    {
                        parameter.Value = vasName;
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // set for Body worn camera installation
                bool isSqlAuth = this.radioLocalAuthBwc.IsChecked?.Equals(true) ?? false;

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.BwcServiceAccountType))
                {
                    // The account type uses "1" for local mode and "2" otherwise, matching the VAS
                    // mapping.
                    parameter.Value = isSqlAuth ? "1" : "2";
                }

                // A blank URL box gives an empty string. Otherwise the trimmed text is stored.
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.BodyCameraApplicationURL && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)))
                {
                    var url = this.txtBodyCameraAppURL.Text.Trim();
                    if (!string.IsNullOrEmpty(url))
                    {
                        parameter.Value = url;
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.BodyCameraApplicationUsername && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)))

                {
                    // In local mode the user name is the fixed text "LocalSystem". The password
                    // below is still copied whatever the mode.
                    if (isSqlAuth)
                    {
                        parameter.Value = "LocalSystem";
                    }
                    else
                    {
                        var bcusername = this.txtBodyCameraServiceUsername.Text.Trim();
                        if (!string.IsNullOrEmpty(bcusername))
                        {
                            parameter.Value = bcusername;
                        }
                        else
                        {
                            parameter.Value = string.Empty;
                        }
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.BodyCameraApplicationPassword && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)))
                {
                    // The password is trimmed before it is stored, and a blank box gives an empty
                    // string.
                    var bcpassword = this.txtBodyCameraPassword.Password.Trim();
                    if (!string.IsNullOrEmpty(bcpassword))
                    {
                        parameter.Value = bcpassword;
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }

                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.BodyCameraKioskPassword && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)))
                {
                    // The kiosk password is trimmed twice here, once for the test and once for the
                    // stored value. Both give the same text.
                    if (!string.IsNullOrEmpty(this.txtKioskPassword.Password.Trim()))
                    {
                        parameter.Value = this.txtKioskPassword.Password.Trim();
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Set for offload server password
                foreach (var parameter in
                            ParamComponents.Parameters.Where(c => c.Name == ParameterNames.OffloadServerPassword && c.ComponentFormat.ContainsKey(ComponentId.OffloadServer)))
                {
                    // The offload password is written only to entries keyed to the OffloadServer
                    // component. A blank box stores an empty string.
                    if (!string.IsNullOrEmpty(this.txtOffloadServerPassword.Password.Trim()))
                    {
                        parameter.Value = this.txtOffloadServerPassword.Password.Trim();
                    }
                    else
                    {
                        parameter.Value = string.Empty;
                    }
                }
            });
        }
    }
}
