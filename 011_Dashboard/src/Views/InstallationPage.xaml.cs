/*
 * Runs the WPF page that shows install, upgrade or uninstall progress: the constructor builds one
 * progress bar per planned step, then starts InstallationService.InstallNow on a background task
 * once the dispatcher is idle. The service reports steps through OnNewProgress, and raw Windows
 * Installer messages arrive in _OnExternalUI; both find the matching bar by its Tag and update it
 * through the UI dispatcher. Two continuations then show the result, wait until any informational
 * panel is dismissed, and decide whether to force or offer a reboot. Worker threads and button
 * handlers coordinate through plain bool fields polled every 100 ms, so a prompt raised from a
 * worker blocks that worker until a button clears the flag.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.MsiWrapper;
using Dashboard.Properties;
using Dashboard.Views.UserControls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using Ionic.Zip;

namespace Dashboard.Views
{
    public partial class InstallationPage : CommonUserControl, ICommonEvents
    {
        /// <summary>
        /// Set from the argument each time the service asks whether to continue after a failed
        /// step.
        /// </summary>
        private Models.InstallTypes _currentInstallType;
        /// <summary>
        /// isRebooting turns CancelInstall into a no-op once a restart has begun.
        /// waitingForUserToContinue and userDecidedToContinue are the handshake between a blocked
        /// worker thread and the Continue buttons. waitingForInfoMsg holds the reboot continuation
        /// until an info or encryption panel is dismissed.
        /// </summary>
        private bool isRebooting, waitingForUserToContinue, userDecidedToContinue, waitingForInfoMsg;
        /// <summary>
        /// Windows Installer progress state shared across _OnExternalUI calls. progressTotal is the
        /// tick count from the last reset message, and currentPercentage accumulates increments as
        /// a 0 to 100 value for the current bar. Both restart only when a reset message with a
        /// nonzero total arrives.
        /// </summary>
        private int progressTotal;
        private double currentPercentage;
        /// <summary>
        /// Selects the wording and colour used by DisplayInstallCompleteMessage.
        /// </summary>
        private enum InstallResult { Success, Failed, Cancelled };
        private static SemaphoreSlim _IISConfigSemaphore = new SemaphoreSlim(0, 1);

        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;
        /// <summary>
        /// Win32 index of the window style word and the style bit for the title-bar system menu.
        /// Clearing the bit removes the close box, so the window can't be dismissed that way while
        /// a blocking panel is up.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// Native calls used together as a read-modify-write of the main window's style; callers
        /// swallow any exception they raise.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex,
            int dwNewLong);

        /// <summary>
        /// The service calls this on its worker thread when a step fails. It shows the continue
        /// prompt, then sleeps in 100 ms steps until BtnContinueYes or BtnContinueNo clears
        /// waitingForUserToContinue, and returns the choice. It must not run on the UI thread: the
        /// sleep loop would block the dispatcher, so the clicks that end it could never be
        /// processed.
        /// </summary>
        internal bool UserWantsToContinueInstallation(Models.InstallTypes currentInstallType)
        {
            _currentInstallType = currentInstallType;
            // Dispatcher.Invoke returns only after the panels are visible, so the wait below never
            // starts before the prompt is on screen.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                panelContinuePrompt.Visibility = Visibility.Visible;
                panelShadow.Visibility = Visibility.Visible;
            }));
            // The buttons write userDecidedToContinue before they clear this flag, so the value
            // returned below is the one just chosen.
            waitingForUserToContinue = true;
            while (waitingForUserToContinue)
            {
                Thread.Sleep(100);
            }

            // Hides the prompt again after either answer, before control returns to the service.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                panelContinuePrompt.Visibility = Visibility.Hidden;
                panelShadow.Visibility = Visibility.Hidden;
            }));
            return userDecidedToContinue;
        }
        /// <summary>
        /// One service per page. Its CancelTokenEnabled flag is the cancel channel, and its
        /// OnNewProgress event feeds the progress bars.
        /// </summary>
        readonly InstallationService installService = new InstallationService();
        /// <summary>
        /// Builds the plan shown to the user, then schedules the install. Bars are created in the
        /// order the steps are expected to run, and each gets a key string. Every later lookup
        /// matches a bar's Tag against these same strings, so the service must report step names
        /// equal to the display names or ProgressBarTypes names used here.
        /// </summary>
        public InstallationPage()
        {
            InitializeComponent();

            panelFeatures.Children.Clear();
            panelPrerequisites.Children.Clear();
            panelIntegrations.Children.Clear();
            // Features to install or change: selected, with an install file present, and excluding
            // SqlServer and OldCCURELanguagePack, which get no feature bar. btnExportLogs_Click
            // repeats the same filter when it picks log files.
            System.Collections.Generic.KeyValuePair<ComponentId, Feature>[] featuresToInstall = DashboardComponents.Features.Where(c =>
                    c.Value.IsSelectedForInstall && c.Value.InstallFileExists
                                                 && c.Key != ComponentId.SqlServer
                                                 && c.Key != ComponentId.OldCCURELanguagePack).ToArray();

            // Pre-install prerequisites that need installing and have a file name. The SQL Express
            // variants are split out so that their bars come after the known-issue fix step.
            Prerequisite[] installPrereqs = DashboardComponents.Prerequisites.Where(c =>
                !c.IsPostrequisite && c.NeedsInstall
                && c.PrerequisiteType != PrerequisiteTypes.SqlExpress
                && c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress
                && c.PrerequisiteType != PrerequisiteTypes.SqlExpressUpgrade
                && !string.IsNullOrWhiteSpace(c.InstallFullFileName)).ToArray();

            // SQL Express prerequisites that need installing, whatever their IsPostrequisite
            // value, and with no file-name check.
            Prerequisite[] installSqlPrereqs = DashboardComponents.Prerequisites.Where(c =>
                c.NeedsInstall &&
                (c.PrerequisiteType == PrerequisiteTypes.SqlExpress
                || c.PrerequisiteType == PrerequisiteTypes.SqlExpressDecompress
                || c.PrerequisiteType == PrerequisiteTypes.SqlExpressUpgrade)).ToArray();

            // Postrequisites, again without the SQL Express types and also leaving out
            // RestrictedWorkstation, which gets no bar.
            Prerequisite[] postInstallPrereqs = DashboardComponents.Prerequisites.Where(c =>
                c.IsPostrequisite && c.NeedsInstall
                && c.PrerequisiteType != PrerequisiteTypes.SqlExpress
                && c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress
                && c.PrerequisiteType != PrerequisiteTypes.SqlExpressUpgrade
                && c.PrerequisiteType != PrerequisiteTypes.RestrictedWorkstation).ToArray();

            // Integrations that are installed and have a file; only those of type Upgrade or New
            // get a bar further down.
            Models.Integration[] installIntegrations = DashboardComponents.Integrations.Where(c => c.IsInstalled && c.InstallFileExists).ToArray();

            // This first bar always exists. The worker task sets it to indeterminate while the
            // start-up pause runs.
            panelPrerequisites.Children.Add(new ProgressBarControl(Properties.Resources.PreparingSystem, Global.ProgressBarTypes.SystemPrepare.ToString()));
            foreach (Prerequisite t in installPrereqs)
            {
                panelPrerequisites.Children.Add(new ProgressBarControl(t.DisplayName, t.DisplayName.ToString()));
            }

            // One shared bar for automatic fixes, shown only when at least one found issue can be
            // fixed automatically.
            if (DashboardComponents.KnownIssues.Any(c => c.IssueFound && c.HasAutoFix))
            {
                panelPrerequisites.Children.Add(new ProgressBarControl(Properties.Resources.ResolveKnownIssues, Global.ProgressBarTypes.Autofix.ToString()));
            }

            foreach (Prerequisite t in installSqlPrereqs)
            {
                panelPrerequisites.Children.Add(new ProgressBarControl(t.DisplayName, t.DisplayName.ToString()));
            }
            // A cache-update bar is added when either client feature is both installed and
            // selected, meaning it is being reinstalled or upgraded. First throws if the id is
            // absent from Features.
            Feature featureToInstall = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorWebClient).Value;
            Feature featureVictorClient = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorClient).Value;
            if (featureToInstall.IsInstalled & featureToInstall.IsSelectedForInstall || featureVictorClient.IsInstalled && featureVictorClient.IsSelectedForInstall)
            {
                panelPrerequisites.Children.Add(new ProgressBarControl(Properties.Resources.UpdateCachedClients, Global.ProgressBarTypes.UpdateCache.ToString()));
            }
            
            // Adds the uninstall step for the existing VictorExpress feature when it is installed
            // and VictorApplicationServer is selected.
            Feature featureNewVictorExpress = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorExpress).Value;
            Feature featureNewVAS = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorApplicationServer).Value;
            if (featureNewVictorExpress.IsInstalled && featureNewVAS.IsSelectedForInstall)
            {
                panelPrerequisites.Children.Add(new ProgressBarControl($"{Properties.Resources.Uninstall} victor Express", Global.ProgressBarTypes.UninstallExpress.ToString()));
            }

            // The old language pack is removed only when it is installed and Ccure9000Client is
            // among the features being upgraded.
            if (DashboardComponents.Features.First(c => c.Key == ComponentId.OldCCURELanguagePack).Value.IsInstalled)
            {
                if (featuresToInstall.Any(c => c.Key == ComponentId.Ccure9000Client && c.Value.InstallType == InstallTypes.Upgrade))
                {
                    panelPrerequisites.Children.Add(new ProgressBarControl($"{Properties.Resources.Uninstall} CCure Language Pack", Global.ProgressBarTypes.UninstallCcureLang.ToString()));
                };
            }
            
            Feature featureLanguagePack = DashboardComponents.Features.First(c => c.Key == ComponentId.UnifiedLanguagePack).Value;
            if (featureLanguagePack.IsInstalled && featureLanguagePack.VersionInstalled != new Version(0, 0, 0, 1))
            {
                if (featureLanguagePack.IsSelectedForInstall
                    || (DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Upgrade)
                    || (DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Upgrade)
                    || (DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.Upgrade))
                {
                    panelPrerequisites.Children.Add(new ProgressBarControl($"{Properties.Resources.Uninstall} Unified Language Pack", Global.ProgressBarTypes.UninstallUnifiedLang.ToString()));
                }
            }

            if (Global.FreeSwitchNeedsUninstalled)
            {
                panelPrerequisites.Children.Add(new ProgressBarControl($"{Properties.Resources.Uninstall} FreeSWITCH", Global.ProgressBarTypes.UninstallFreeSwitch.ToString()));
            }
            
            // Feature bars are added in three passes: upgrades ordered by ComponentId, then
            // repairs, then new installs. isWebClient is shared by all passes, so features that
            // share the CCureWebClient display name get one bar, for the first such feature met. A
            // second bar with the same key would never be found by the FirstOrDefault lookups.
            bool isWebClient = false;
            foreach (System.Collections.Generic.KeyValuePair<ComponentId, Feature> feature in featuresToInstall.Where(c =>c.Value.InstallType == InstallTypes.Upgrade).OrderBy(c => c.Key))
            {
                if (feature.Value.DisplayName == DashboardComponents.Features[ComponentId.CCureWebClient].DisplayName && !isWebClient)
                {
                    panelFeatures.Children.Add(new ProgressBarControl(feature.Value.DisplayName, feature.Value.DisplayName.ToString()));
                    isWebClient = true;
                }
                else if (feature.Value.DisplayName != DashboardComponents.Features[ComponentId.CCureWebClient].DisplayName)
                {
                    panelFeatures.Children.Add(new ProgressBarControl(feature.Value.DisplayName, feature.Value.DisplayName.ToString()));
                }
            }
            foreach (System.Collections.Generic.KeyValuePair<ComponentId, Feature> feature in featuresToInstall.Where(c => c.Value.InstallType == InstallTypes.Repair))
            {
                if (feature.Value.DisplayName == DashboardComponents.Features[ComponentId.CCureWebClient].DisplayName && !isWebClient)
                {
                    panelFeatures.Children.Add(new ProgressBarControl(feature.Value.DisplayName, feature.Value.DisplayName.ToString()));
                    isWebClient = true;
                }
                else if (feature.Value.DisplayName != DashboardComponents.Features[ComponentId.CCureWebClient].DisplayName)
                {
                    panelFeatures.Children.Add(new ProgressBarControl(feature.Value.DisplayName, feature.Value.DisplayName.ToString()));
                }
            }

            foreach (System.Collections.Generic.KeyValuePair<ComponentId, Feature> feature in featuresToInstall.Where(c => c.Value.InstallType == InstallTypes.New))
            {
                if (feature.Value.DisplayName == DashboardComponents.Features[ComponentId.CCureWebClient].DisplayName && !isWebClient)
                {
                    panelFeatures.Children.Add(new ProgressBarControl(feature.Value.DisplayName, feature.Value.DisplayName.ToString()));
                    isWebClient = true;
                }
                else if (feature.Value.DisplayName != DashboardComponents.Features[ComponentId.CCureWebClient].DisplayName)
                {
                    panelFeatures.Children.Add(new ProgressBarControl(feature.Value.DisplayName, feature.Value.DisplayName.ToString()));
                }
            }

            // This bar sits in the features panel after all the features. It is keyed
            // ConfiguringFreeSwitch but labelled FinishingUp.
            if (DashboardComponents.FeatureFreeSwitch.IsSelectedForInstall)
            {
                panelFeatures.Children.Add(new ProgressBarControl(Properties.Resources.FinishingUp, Global.ProgressBarTypes.ConfiguringFreeSwitch.ToString()));
            }
            // Postrequisite bars go to the end of the prerequisites panel, after the uninstall
            // steps added above.
            foreach (Prerequisite t in postInstallPrereqs)
            {
                panelPrerequisites.Children.Add(new ProgressBarControl(t.DisplayName, t.DisplayName.ToString()));
            }

            // The expander becomes visible for any qualifying integration, but only Upgrade and
            // New ones get bars, so it can appear with no rows.
            if (installIntegrations.Any())
            {
                integrationsExpander.Visibility = Visibility.Visible;
                foreach (Models.Integration integration in installIntegrations.Where(c => c.InstallType == InstallTypes.Upgrade || c.InstallType == InstallTypes.New))
                {
                    panelIntegrations.Children.Add(new ProgressBarControl(integration.DisplayName, integration.DisplayName.ToString()));
                }
            }
            // Same test as IsUninstall: any feature or prerequisite flagged for uninstall switches
            // the page title.
            if (DashboardComponents.Features.Any(c => c.Value.FlaggedForUninstall) || DashboardComponents.Prerequisites.Any(c => c.FlaggedForUninstall))
            {
                //This is the Uninstall path
                txtPleaseSelect.Text = Properties.Resources.PageTitleUninstallProgress;
            }

            // For one specific account, a Yes/No prompt sets GlobalFlags.SimulateInstall, and
            // answering No means simulate. For every other account the flag keeps whatever value
            // it already had.
            if (WindowsIdentity.GetCurrent().Name.Equals(@"devdomain\devuser", StringComparison.OrdinalIgnoreCase))
            {
                GlobalFlags.SimulateInstall = MessageBox.Show(@"Do You want to Actually Install?
Click YES to actually install,
Click NO to simulate the install", "", MessageBoxButton.YesNo) == MessageBoxResult.No;
            }

            // Cleared before the worker starts, so no stale wait is active.
            waitingForUserToContinue = false;
            // InstallNow fills these through its out parameters. The continuation closures capture
            // the locals and read them after the task ends.
            string preInstallErrorMessage = string.Empty;
            string postInstallErrorMessage = string.Empty;
            // Deferred to ApplicationIdle so the page has laid out and rendered its bars before
            // work starts. The install then runs on a task, which keeps the UI thread free for
            // progress updates and button clicks.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)delegate ()
            {
                Task.Factory.StartNew(delegate
                {
                    // Interactive runs pause for up to seven seconds, checking once a second for a
                    // cancel request. For example, cancelling after three seconds ends the pause
                    // early. Silent installs skip the pause entirely.
                    if (!Global.IsSilentInstall())
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            prerequisitesExpander.IsExpanded = true;
                            // Finds the SystemPrepare bar anywhere under pnlExpanders by its Tag.
                            var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                .Where(x => x.Tag != null && x.Tag.ToString() == Global.ProgressBarTypes.SystemPrepare.ToString())
                                .FirstOrDefault();
                            if (control != null)
                            {
                                control.pbInstallerProgress.IsIndeterminate = true;
                                control.txtInstallerProgress.Text = Properties.Resources.PleaseWait;
                            }
                        }));
                        int delayCounter = 0;
                        do
                        {
                            Thread.Sleep(1000);
                            if (installService.CancelTokenEnabled)
                            {
                                break;
                            }
                        } while (++delayCounter < 7);
                    }
                    // Subscribed before InstallNow so that no report is missed. Each report
                    // carries a step key, its kind and its completion state. All UI work goes
                    // through Dispatcher.Invoke, which blocks the worker until the update has been
                    // applied.
                    installService.OnNewProgress += (name, progressType, progressCompleteType, progressMessage) =>
                    {
                        if (progressCompleteType == ProgressCompletionType.InProgress)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // When the first feature or integration step starts, the matching
                                // expander opens and the previous one closes, so the active
                                // section stays visible.
                                if (progressType == ProgressType.Feature)
                                {
                                    if (featuresExpander.IsExpanded == false)
                                    {
                                        featuresExpander.IsExpanded = true;
                                        prerequisitesExpander.IsExpanded = false;
                                        panelMain.UpdateLayout();
                                    }                                  
                                }
                                else if (progressType == ProgressType.Integration && integrationsExpander.IsExpanded == false)
                                {
                                    integrationsExpander.IsExpanded = true;
                                    featuresExpander.IsExpanded = false;
                                    panelMain.UpdateLayout();
                                }
                                    

                                // Expects a bar whose Tag equals the reported name; the
                                // constructor built the bars with exactly these keys.
                                var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                    .Where(x => x.Tag != null && x.Tag.ToString() == name)
                                    .FirstOrDefault();

                                // Service reports carry no percentage, so the bar goes
                                // indeterminate. A reset message in _OnExternalUI switches it back
                                // to a determinate scale.
                                control.pbInstallerProgress.IsIndeterminate = true;                                    
                                // Falls back to the generic wait text when the service sends no
                                // message.
                                control.txtInstallerProgress.Text = !string.IsNullOrEmpty(progressMessage) ? progressMessage : Properties.Resources.PleaseWait;
                                control.BringIntoView();
                            }));

                            return;
                        }

                        // Complete fills the bar to 100 and shows the status image with a success
                        // tooltip.
                        if (progressCompleteType == ProgressCompletionType.Complete)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                    .Where(x => x.Tag != null && x.Tag.ToString() == name)
                                    .FirstOrDefault();                           

                                control.pbInstallerProgress.IsIndeterminate = false;
                                control.pbInstallerProgress.Value = 100;
                                control.txtInstallerProgress.Text = string.Empty;                              
                                control.imgInstallProgress.Visibility = Visibility.Visible;
                                control.imgInstallProgress.ToolTip = Properties.Resources.Success;                                
                            }));

                            return;
                        }

                        // Continue marks the bar named by GlobalFlags.CurrentProgressName, not the
                        // reported name, with the cross icon and an empty bar. Nothing here stops
                        // the install, so it carries on afterwards.
                        if (progressCompleteType == ProgressCompletionType.Continue)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                     .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                     .FirstOrDefault();
                                control.imgInstallProgress.Source = new BitmapImage(new Uri("/Dashboard;component/Images/Icons/cross.png", UriKind.Relative));
                                control.imgInstallProgress.Visibility = Visibility.Visible;
                                control.imgInstallProgress.ToolTip = Properties.Resources.InstallationFailed;
                                control.pbInstallerProgress.Value = 0;
                                control.pbInstallerProgress.IsIndeterminate = false;
                                control.txtInstallerProgress.Text = string.Empty;                              
                            }));
                        }
                    };
                    // Runs the whole install synchronously on this worker.
                    // UserWantsToContinueInstallation is passed as the callback the service may
                    // use after a failure, which is why that method blocks this thread and not the
                    // UI thread.
                    InstallationService.InstallReturnCodes installStatus = installService.InstallNow(UserWantsToImplementMultiversion(),
                        UserWantsToContinueInstallation, out preInstallErrorMessage, out postInstallErrorMessage);
                    // Each failure code becomes an exception, so the task faults and the
                    // continuation shows the failure path with the exception's message. Success,
                    // and any code not listed, leave the task completed normally. The post-install
                    // group prefers the service's own message when it supplied one.
                    switch (installStatus)
                    {
                        case InstallationService.InstallReturnCodes.Success:
                            break;
                        case InstallationService.InstallReturnCodes.MsiExecRunning:
                            throw new Exception("Another Install is Blocking Installation");
                        case InstallationService.InstallReturnCodes.ErrorUninstallingCcureLanguagePack:
                            throw new Exception("General Language Pack Uninstall Failure");
                        case InstallationService.InstallReturnCodes.ErrorStoppingServices:
                            throw new Exception(Properties.Resources.ErrorStoppingService);
                        case InstallationService.InstallReturnCodes.ErrorInstallingPrereq:
                            throw new Exception("General Prereq Install Failure");
                        case InstallationService.InstallReturnCodes.ErrorInstallingSql:
                            throw new Exception("General SQL Install Failure");
                        case InstallationService.InstallReturnCodes.ErrorUpgradingFeature:
                        case InstallationService.InstallReturnCodes.ErrorModifyingFeature:
                        case InstallationService.InstallReturnCodes.ErrorInstallingFeature:
                            throw new Exception(Properties.Resources.GeneralErrorMessage);
                        case InstallationService.InstallReturnCodes.ErrorCopyingInstallFilesLocally:
                            throw new Exception(Properties.Resources.CopyLocalFilesError);
                        case InstallationService.InstallReturnCodes.ErrorUninstalling:
                            throw new Exception(Properties.Resources.GeneralUninstallFailure);
                        case InstallationService.InstallReturnCodes.ErrorMigratingDatabases:
                            throw new Exception(Properties.Resources.DatabaseMigrationError);
                        case InstallationService.InstallReturnCodes.ErrorUninstallingFreeSwitch:
                            throw new Exception(Properties.Resources.ErrorUninstallingFreeSWITCH);
                        case InstallationService.InstallReturnCodes.ErrorUninstallingVictorExpress:
                            throw new Exception(Properties.Resources.GeneralUninstallFailure);
                        case InstallationService.InstallReturnCodes.ErrorInstallingPostInstallConfiguration:
                        case InstallationService.InstallReturnCodes.ErrorConfiguringApplicationServer:
                        case InstallationService.InstallReturnCodes.ErrorConfiguringApplicationServerBackup:
                        case InstallationService.InstallReturnCodes.ErrorWithApplicationServer:
                        case InstallationService.InstallReturnCodes.ErrorApplicationServerVersionIsTooNew:
                        case InstallationService.InstallReturnCodes.CommunicationsError:
                            throw new Exception(string.IsNullOrEmpty(postInstallErrorMessage) ? Properties.Resources.GeneralErrorMessage : postInstallErrorMessage);

                    }
                }).ContinueWith((task) =>
                {
                    string installResultMessage = string.Empty;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DisplayInstallCompleteMessage(InstallResult.Success);
                        // A non-empty pre-install message or either encryption flag opens a
                        // blocking info panel and sets waitingForInfoMsg. The second continuation
                        // waits on that flag until BtnOk_OnClick or
                        // BtnEncryptionKeyFailMsg_OnClick clears it.
                        if (!string.IsNullOrEmpty(preInstallErrorMessage) || Global.EncryptionKeyManagerFailed || Global.ShowWarningEncryptionPassPhrase)
                        {

                            waitingForInfoMsg = true;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                panelShadow.Visibility = Visibility.Visible;
                                if (!string.IsNullOrEmpty(preInstallErrorMessage))
                                {
                                    panelErrorMessages.Visibility = Visibility.Visible;
                                    txtErrorMessage.Text = preInstallErrorMessage;
                                    txtErrorMessage.Visibility = Visibility.Visible;
                                    // Close is hidden and disabled, so the panel's own button is
                                    // the only way forward.
                                    btnClose.Visibility = Visibility.Collapsed;
                                    btnClose.IsEnabled = false;
                                }
                                else if (Global.EncryptionKeyManagerFailed || Global.ShowWarningEncryptionPassPhrase)
                                {
                                    panelEncryptionKeyFail.Visibility = Visibility.Visible;
                                    btnClose.Visibility = Visibility.Collapsed;
                                    btnClose.IsEnabled = false;
                                }
                                try
                                {
                                    // Clears WS_SYSMENU on the main window; any exception from the
                                    // native calls is ignored.
                                    SetWindowLong(MainWindow.MainHwnd, GWL_STYLE, GetWindowLong(MainWindow.MainHwnd, GWL_STYLE) & ~WS_SYSMENU);
                                }
                                catch
                                {
                                }
                            }));
                        }
                        // Cancelling is no longer possible once the task has ended, so the cancel
                        // controls go away and Close appears.
                        panelCancelPrompt.Visibility = Visibility.Collapsed;
                        btnCancel.Visibility = Visibility.Collapsed;
                        btnClose.Visibility = Visibility.Visible;
                        Global.IsComplete = true;
                    }));

                    // A task that did not fault but saw a cancel request is reported as cancelled;
                    // otherwise the success text stays.
                    if (!task.IsFaulted)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (installService.CancelTokenEnabled)
                            {
                                DisplayInstallCompleteMessage(InstallResult.Cancelled);
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // CurrentProgressName names the step that was running when the failure
                            // happened, and its bar gets the cross icon.
                            if (!string.IsNullOrEmpty(GlobalFlags.CurrentProgressName))
                            {
                                var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                    .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                    .FirstOrDefault();
                                control.imgInstallProgress.Source = new BitmapImage(new Uri("/Dashboard;component/Images/Icons/cross.png", UriKind.Relative));
                                control.imgInstallProgress.Visibility = Visibility.Visible;
                                control.imgInstallProgress.ToolTip = Properties.Resources.InstallationFailed;
                                control.pbInstallerProgress.Value = 0;
                                control.pbInstallerProgress.IsIndeterminate = false;
                                control.txtInstallerProgress.Text = string.Empty;
                            }
                            try
                            {
                                // task.Exception is an AggregateException, and its first inner
                                // message is the text thrown in the switch above. If reading it
                                // fails, the generic message is shown instead.
                                DisplayInstallCompleteMessage(InstallResult.Failed, task.Exception.InnerExceptions[0].Message);
                            }
                            catch
                            {
                                DisplayInstallCompleteMessage(InstallResult.Failed,
                                    Properties.Resources.GeneralErrorMessage);
                            }
                            // The failure panel covers the page and disables Close until
                            // BtnInstallFailClose_Click runs.
                            panelInstallFail.Visibility = Visibility.Visible;
                            // Names the failed step. The text is replaced below by a prompt
                            // pointing to the details if any feature reported error text.
                            txtErrorPromptMessage.Text = string.Format(Properties.Resources.InstallFailedMessage, GlobalFlags.CurrentProgressName);
                            panelShadow.Visibility = Visibility.Visible;
                            btnClose.IsEnabled = false;                          
                            // Each feature with ErrorDetails adds a block holding its log path and
                            // error text to txtErrorDetails, and the log button appears on the
                            // first such feature. With two failing features, the text holds two
                            // blocks in feature order.
                            foreach (System.Collections.Generic.KeyValuePair<ComponentId, Feature> feature in featuresToInstall)
                            {
                                if (!string.IsNullOrEmpty(feature.Value.ErrorDetails))
                                {
                                    if (btnInstallFailLog.Visibility != Visibility.Visible)
                                    {
                                        btnInstallFailLog.Visibility = Visibility.Visible;
                                        txtErrorPromptMessage.Text = Properties.Resources.InstallFailedMessageDetails;
                                    }
                                    var errorText = new StringBuilder();
                                    errorText.Append("Errors Found For Log File " + feature.Value.LogFileLocation);
                                    errorText.Append(Environment.NewLine);
                                    errorText.Append(Environment.NewLine);
                                    errorText.AppendLine("======================================================");
                                    errorText.Append(Environment.NewLine);
                                    errorText.AppendLine("Error Found:");
                                    errorText.Append(Environment.NewLine);
                                    errorText.AppendLine(feature.Value.ErrorDetails);
                                    txtErrorDetails.Text += errorText.ToString();
                                }
                            }

                        }));
                        // Rethrowing faults this continuation, so the second one, registered
                        // NotOnFaulted, does not run after a failed install. Close then stays
                        // disabled until the failure panel is closed.
                        if (task.IsFaulted)
                        {
                            throw new Exception(task.Exception.InnerExceptions[0].Message);
                        }
                    }
                }).ContinueWith((task) =>
                {
                    // Runs on a pool thread, so this polling does not block the UI while the info
                    // panel waits for its button.
                    while (waitingForInfoMsg == true)
                    {
                        Thread.Sleep(100);
                    }
                    // Reboot handling applies only to installs, not uninstalls, and not to the
                    // ElectronClientOnly media type; those cases get an enabled Close.
                    if (!IsUninstall() && IsoHelper.GetIsoType() != IsoHelper.IsoTypes.ElectronClientOnly)
                    {
                        // Any one of these triggers the reboot prompt. The helper checks read
                        // IsSelectedForInstall, so selecting those features in this run is enough.
                        if (LaunchManager.RebootRequired || IsVasInstalled() || IsVictorClientInstalled()
                            || Global.IsRebootRequired() || IsVictorExpressInstalled() || DashboardComponents.Features[ComponentId.SS2Dashboard].IsInstalled)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // By default only Reboot Now is reachable: Close is hidden here
                                // and the system menu is removed below.
                                btnClose.Visibility = Visibility.Collapsed;
                                panelRebootPrompt.Visibility = Visibility.Visible;
                                panelShadow.Visibility = Visibility.Visible;

                                // Upgrading the application server offers Reboot Later with its
                                // own text. Close becomes visible but stays disabled until
                                // BtnRebootLater_OnClick enables it.
                                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall
                                    && DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Upgrade)
                                {
                                    panelRebootText.Text = Properties.Resources.RebootOptionForIntegrations;
                                    btnRebootLater.Visibility = Visibility.Visible;
                                    btnClose.Visibility = Visibility.Visible;
                                    btnClose.IsEnabled = false;
                                }

                                try
                                {
                                    SetWindowLong(MainWindow.MainHwnd, GWL_STYLE, GetWindowLong(MainWindow.MainHwnd, GWL_STYLE) & ~WS_SYSMENU);
                                }
                                catch
                                {
                                }
                                // Redundant installations and the QA bypass offer Reboot Later in
                                // the same way.
                                if (Global.IsRudundantInstallation() || Global.BypassForcedRebootForQaAutomation())
                                {
                                    btnRebootLater.Visibility = Visibility.Visible;
                                    btnClose.Visibility = Visibility.Visible;
                                    btnClose.IsEnabled = false;                                    
                                }
                                
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                btnClose.Visibility = Visibility.Visible;
                                btnClose.IsEnabled = true;
                            }));
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            btnClose.Visibility = Visibility.Visible;
                            btnClose.IsEnabled = true;
                        }));
                    }
                },
                    TaskContinuationOptions.NotOnFaulted);
            });

        }


        /// <summary>
        /// Builds the IIS error text from a list of failures. Zero entries return an empty string.
        /// One entry is logged and returned as a single line; for example, a list holding X gives
        /// "Failed to configure IIS: X". Two or more entries are joined with a CRLF after each,
        /// logged along with a line asking for a re-run, and returned inside a multi-line message
        /// listing the roles.
        /// </summary>
        private string PostIISConfigurationError(List<string> errList)
        {
            string iisError = "";

            switch (errList.Count)
            {
                case 0:
                    break;
                case 1:
                    LogHelper.log("PostIISConfigurationError: ", "Failed to configure IIS: " + errList[0].ToString());
                    iisError = "Failed to configure IIS: " + errList[0].ToString();
                    break;
                default:

                    var builder = new StringBuilder("");
                    for (int index = 0; index < errList.Count; ++index)
                    {
                        builder.Append(errList[index]);
                        builder.Append("\r\n");
                    }

                    LogHelper.log("PostIISConfigurationError: ", string.Format("IIS Configuration failed to add role(s) {0}. No further configuration effort was made.", builder.ToString()));
                    LogHelper.log("PostIISConfigurationError: ", "Please resolve this conflict and re-run the dashboard.");

                    iisError = string.Format("\r\n IIS Configuration failed to add these role(s). \r\n  {0}  \r\n You may need to add these roles to IIS in order to for Victor Web Service to function correctly.", builder.ToString());
                                        
                    break;
            }
            return iisError;
        }


        /// <summary>
        /// Reads the selection flag, not IsInstalled, and feeds the reboot decision.
        /// </summary>
        private bool IsVictorExpressInstalled()
        {           
            return DashboardComponents.Features[ComponentId.VictorExpress].IsSelectedForInstall;
        }

        /// <summary>
        /// True when any feature or prerequisite is flagged for uninstall. It picks the uninstall
        /// wording in DisplayInstallCompleteMessage and skips the reboot prompt.
        /// </summary>
        private bool IsUninstall()
            => DashboardComponents.Features.Any(c => c.Value.FlaggedForUninstall) || DashboardComponents.Prerequisites.Any(c => c.FlaggedForUninstall);

        /// <summary>
        /// Ends the process at once with exit code 0.
        /// </summary>
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Shows the cancel confirmation unless a reboot has begun. Cancel stays disabled until the
        /// user answers No; answering Yes leads to CancelInstallNow.
        /// </summary>
        internal void CancelInstall()
        {
            if (isRebooting)
                return;
            btnCancel.IsEnabled = false;
            panelCancelPrompt.Visibility = Visibility.Visible;
            panelShadow.Visibility = Visibility.Visible;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            CancelInstall();
        }

        /// <summary>
        /// Hides the prompt before the cancel flag is set.
        /// </summary>
        private void BtnCancelYes_OnClick(object sender, RoutedEventArgs e)
        {
            panelCancelPrompt.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
            CancelInstallNow();
        }

        /// <summary>
        /// Cancellation is cooperative: this only sets the service flag and shows a pending note.
        /// The running work stops when it next checks the flag, and the continuation reports
        /// Cancelled if the task did not fault.
        /// </summary>
        private void CancelInstallNow()
        {
            //Set the flag. Each long running operation should be checking for it.
            installService.CancelTokenEnabled = true;
            txtInfoMessage.Text = Properties.Resources.CancelPending;
            txtInfoMessage.Visibility = Visibility.Visible;
            LogHelper.log("Installation", "User Requested Cancel of Install");
        }

        /// <summary>
        /// Re-enables Cancel, which CancelInstall disabled.
        /// </summary>
        private void BtnCancelNo_OnClick(object sender, RoutedEventArgs e)
        {
            panelCancelPrompt.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
            btnCancel.IsEnabled = true;
        }

        /// <summary>
        /// Returns true unconditionally; the value is InstallNow's first argument.
        /// </summary>
        private bool UserWantsToImplementMultiversion()
        {
            return true;
        }

        /// <summary>
        /// Sets isRebooting first so that a late cancel request is ignored, asks RebootHelper to
        /// restart, then exits the process after four seconds on a background task.
        /// </summary>
        private void BtnRebootNow_OnClick(object sender, RoutedEventArgs e)
        {
            panelRebootPrompt.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
            txtInfoMessage.Text = Properties.Resources.Rebooting;
            txtInfoMessage.Visibility = Visibility.Visible;
            LogHelper.log("Installation", "Forcing Reboot");
            isRebooting = true;
            RebootHelper.RestartComputer();
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(4000);
                Environment.Exit(0);
            });
        }

        /// <summary>
        /// True when either application server feature is selected in this run.
        /// </summary>
        private bool IsVasInstalled()
        {
            return DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall || 
                DashboardComponents.Features[ComponentId.VictorApplicationServer].IsSelectedForInstall;
        }

        /// <summary>
        /// Reads the selection flag of VictorClient for the reboot decision.
        /// </summary>
        private bool IsVictorClientInstalled()
        {
            return DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall;
        }
        /// <summary>
        /// Dismisses the reboot prompt and enables Close; no reboot is started.
        /// </summary>
        private void BtnRebootLater_OnClick(object sender, RoutedEventArgs e)
        {
            panelRebootPrompt.Visibility = Visibility.Hidden;
            panelShadow.Visibility = Visibility.Hidden;
            btnClose.IsEnabled = true;
        }
        /// <summary>
        /// Closes the pre-install error panel. If the key manager also failed, the encryption panel
        /// follows and waitingForInfoMsg stays set until that panel's button is clicked; otherwise
        /// the wait ends here. The shadow stays when the reboot prompt is already visible, because
        /// that prompt still needs it.
        /// </summary>
        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            panelErrorMessages.Visibility = Visibility.Hidden;
            if (Global.EncryptionKeyManagerFailed)
            {
                panelEncryptionKeyFail.Visibility = Visibility.Visible;
                btnClose.Visibility = Visibility.Collapsed;
                btnClose.IsEnabled = false;    
            }
            else
            {
                if (panelRebootPrompt.Visibility != Visibility.Visible)
                {
                    //When this is visible it waiting for other info message to process.
                    panelShadow.Visibility = Visibility.Hidden;
                }
                btnClose.IsEnabled = true;
                waitingForInfoMsg = false;
            }             
        }

        /// <summary>
        /// Last panel in the info chain: clearing waitingForInfoMsg lets the second continuation go
        /// on to the reboot decision.
        /// </summary>
        private void BtnEncryptionKeyFailMsg_OnClick(object sender, RoutedEventArgs e)
        {
            panelEncryptionKeyFail.Visibility = Visibility.Hidden;
            if (panelRebootPrompt.Visibility != Visibility.Visible)
            {
                //When this is visible it waiting for other info message to process.
                panelShadow.Visibility = Visibility.Hidden;
            }
            waitingForInfoMsg = false;
            btnClose.IsEnabled = true;            
        }

        /// <summary>
        /// The choice is written before waitingForUserToContinue is cleared, so the polling thread
        /// reads it after leaving its loop.
        /// </summary>
        private void BtnContinueYes_OnClick(object sender, RoutedEventArgs e)
        {
            userDecidedToContinue = true;
            waitingForUserToContinue = false;
            LogHelper.log("Installation", "On Install Error, User opted to continue installation");
        }

        /// <summary>
        /// Declines to continue; the service receives false from the blocked callback.
        /// </summary>
        private void BtnContinueNo_OnClick(object sender, RoutedEventArgs e)
        {
            userDecidedToContinue = false;
            waitingForUserToContinue = false;
        }

        /// <summary>
        /// Opens the link through the shell's default handler and marks the navigation handled, so
        /// the page itself does not navigate.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        /// <summary>
        /// Callback shaped like a Windows Installer external UI handler, taking the raw message
        /// type and text. The high byte of messageType selects the message kind, and the low bits
        /// are masked off. Progress messages move the bar named by GlobalFlags.CurrentProgressName,
        /// and ActionStart shows the action text. Every path returns 0, and exceptions, such as a
        /// non-numeric field, are logged rather than passed to the caller.
        /// </summary>
        public int _OnExternalUI(IntPtr context, uint messageType, string message)
        {
            MsiInstallMessage messageTypeSaved = (MsiInstallMessage)(0xFF000000 & messageType);
            try
            {
                switch (messageTypeSaved)
                {
                    case MsiInstallMessage.Progress:
                        {
                            MsiProgressMessage progMsg = new MsiProgressMessage(message);
                            if (progMsg != null && !string.IsNullOrEmpty(progMsg.Field1))
                            {
                                // Field1 selects the progress sub-message. "0" with a nonzero
                                // Field2 starts a new scale: the bar leaves indeterminate mode and
                                // both currentPercentage and progressTotal restart. For example,
                                // Field2 = 2000 sets the total to 2000 ticks.
                                switch (progMsg.Field1)
                                {
                                    case "0":
                                        {
                                            if (Convert.ToInt32(progMsg.Field2) != 0)
                                            {
                                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                                        .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                                        .FirstOrDefault();
                                                    control.pbInstallerProgress.IsIndeterminate = false;
                                                    control.pbInstallerProgress.Value = 0;
                                                }));
                                                currentPercentage = 0;
                                                progressTotal = Convert.ToInt32(progMsg.Field2);
                                            }
                                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                            {
                                                var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                                    .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                                    .FirstOrDefault();
                                                control.txtInstallerProgress.Text = Properties.Resources.PleaseWait;
                                            }));
                                        }
                                        break;
                                    case "1":
                                        {
                                            // "1" adds Field2 ticks only when Field3 is 1. For
                                            // example, Field2 = 50 on a 2000-tick total adds 2.5
                                            // percent.
                                            if (Convert.ToInt32(progMsg.Field3) == 1 && Convert.ToInt32(progMsg.Field2) != 0)
                                            {
                                                currentPercentage += GetProgressPercentage(Convert.ToInt32(progMsg.Field2), progressTotal);
                                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                                        .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                                        .FirstOrDefault();
                                                    control.pbInstallerProgress.Value = currentPercentage;
                                                }));
                                            }
                                        }
                                        break;
                                    case "2":
                                        {
                                            // "2" adds the Field2 increment, guarded against a
                                            // zero total.
                                            if (Convert.ToInt32(progMsg.Field2) != 0 && progressTotal != 0)
                                            {
                                                currentPercentage += GetProgressPercentage(Convert.ToInt32(progMsg.Field2), progressTotal);
                                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                                        .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                                        .FirstOrDefault();
                                                    control.pbInstallerProgress.Value = currentPercentage;
                                                }));
                                            }
                                        }
                                        break;
                                    case "3":
                                        {
                                            // "3" also adds Field2 to the percentage on the
                                            // current scale.
                                            if (Convert.ToInt32(progMsg.Field2) != 0)
                                            {
                                                currentPercentage += GetProgressPercentage(Convert.ToInt32(progMsg.Field2), progressTotal);
                                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                                        .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                                        .FirstOrDefault();
                                                    control.pbInstallerProgress.Value = currentPercentage;
                                                }));
                                            }
                                        }
                                        break;
                                }
                            }
                            break;
                        }
                    case MsiInstallMessage.CommonData:
                        {
                            MsiCommonDataMessage.Parse(message);
                            break;
                        }
                    case MsiInstallMessage.ActionStart:
                        {
                            // Shows the action name and its description as the current bar's text.
                            MsiActionMessage actionMsg = new MsiActionMessage(message);
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var control = Global.FindChildren<ProgressBarControl>(pnlExpanders)
                                    .Where(x => x.Tag != null && x.Tag.ToString() == GlobalFlags.CurrentProgressName)
                                    .FirstOrDefault();

                                control.txtInstallerProgress.Text = $"{actionMsg.Action} {actionMsg.Description}";
                            }));
                            break;
                        }
                    case MsiInstallMessage.Error:
                        {
                            message.ToString();
                            break;
                        }
                    case MsiInstallMessage.FirstVisible:
                        {
                            message.ToString();
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                LogHelper.log("_OnExternalUI", "Exception " + e.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Scales ticks to a percentage as 100 × ticks / totalTicks; for example, 50 of 2000 gives
        /// 2.5. Because this is double division, a zero total yields infinity, or NaN for 0/0,
        /// instead of throwing.
        /// </summary>
        private double GetProgressPercentage(double ticks, double totalTicks)
        {
            return (100.0) * ticks / totalTicks;
        }
        /// <summary>
        /// Shows the result line. Success and Cancelled pick install or uninstall wording through
        /// IsUninstall and use green or amber; Failed uses red and puts message in the tooltip. The
        /// continuation calls this with Success first, then again to override the result.
        /// </summary>
        private void DisplayInstallCompleteMessage(InstallResult installResult, string message = null)
        {
            txtInstallComplete.Visibility = Visibility.Visible;
            txtInfoMessage.Visibility = Visibility.Collapsed;
            switch (installResult)
            {
                case InstallResult.Success:
                    runInstallCompleteMessage.Text = IsUninstall() ? Properties.Resources.UninstallComplete : Properties.Resources.InstallationComplete;
                    txtInstallComplete.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#63D055"));
                    break;
                case InstallResult.Failed:
                    runInstallCompleteMessage.Text = IsUninstall() ? Properties.Resources.UninstallFailed : Properties.Resources.InstallationFailed;
                    txtInstallComplete.Foreground = new SolidColorBrush(Colors.Red);
                    txtInstallComplete.ToolTip = message;
                    break;
                case InstallResult.Cancelled:
                    runInstallCompleteMessage.Text = IsUninstall() ? Properties.Resources.UninstallCancelled : Properties.Resources.InstallationCancelled;
                    txtInstallComplete.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCC00"));
                    break;
            }
        }

        /// <summary>
        /// Makes the expanders in svProgress act as an accordion: the one just expanded stays open
        /// and every other one collapses.
        /// </summary>
        private void expander_Expanded(object sender, RoutedEventArgs e)
        {
            var currentExpander = (Expander)sender;
            foreach (Expander expander in Global.FindChildren<Expander>(svProgress))
            {
                if (!ReferenceEquals(expander, currentExpander))
                {
                    expander.IsExpanded = false;
                }
                else
                    expander.IsExpanded = true;
            }
        }
        /// <summary>
        /// Shows the error details that the failure continuation built.
        /// </summary>
        private void Log_Click(object sender, RoutedEventArgs e)
        {
            panelErrorDetails.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closing the failure panel is what enables Close after a failed install.
        /// </summary>
        private void BtnInstallFailClose_Click(object sender, RoutedEventArgs e)
        {
            panelInstallFail.Visibility = Visibility.Collapsed;
            panelShadow.Visibility = Visibility.Collapsed;
            btnClose.IsEnabled = true;
        }

        /// <summary>
        /// Resets the copy button and the zip progress bar, so the next opening starts fresh.
        /// </summary>
        private void btnErrorDetailsClose_Click(object sender, RoutedEventArgs e)
        {
            panelErrorDetails.Visibility = Visibility.Collapsed;
            btnCopyError.Content = Properties.Resources.Copy.ToUpper();
            btnCopyError.IsEnabled = true;
            zipProgressBar.Visibility = Visibility.Collapsed;
            zipProgressBar.Value = 0;
        }

        /// <summary>
        /// Copies all error blocks and disables the button to show the copy happened; it is
        /// re-enabled when the details panel closes.
        /// </summary>
        private void btnCopyError_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(txtErrorDetails.Text);
            btnCopyError.Content = Properties.Resources.Copied.ToUpper();
            btnCopyError.IsEnabled = false;
        }

        /// <summary>
        /// Zips the logs on a background thread: each selected feature's log that exists, using the
        /// constructor's filter, plus the dashboard's own log under %ALLUSERSPROFILE%, all placed
        /// at the archive root. Any existing target file is deleted first. An error is logged,
        /// hides the bar and shows a message box.
        /// </summary>
        private void btnExportLogs_Click(object sender, RoutedEventArgs e)
        {
            zipProgressBar.Value = 0;
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Zip file (*.zip)|*.zip";
            saveFileDialog.FileName = "InstallerTemp";
            if (saveFileDialog.ShowDialog() == true)
            {
                string zipFolder = Environment.ExpandEnvironmentVariables("%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp");
                string zipFile = saveFileDialog.FileName;
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }
                zipProgressBar.Visibility = Visibility.Visible;
                var thread = new Thread(new ParameterizedThreadStart(delegate (object t)
                {
                try
                {
                using (var zipper = new ZipFile())
                {
                    foreach (var feature in DashboardComponents.Features.Where(c =>
                    c.Value.IsSelectedForInstall && c.Value.InstallFileExists
                                                 && c.Key != ComponentId.SqlServer
                                                 && c.Key != ComponentId.OldCCURELanguagePack).ToArray())
                    {
                        // Feature logs that don't exist on disk are skipped.
                        if (File.Exists(feature.Value.LogFileLocation))
                        {
                            zipper.AddFile(feature.Value.LogFileLocation, string.Empty);
                        }
                    }
                    zipper.AddFile(Path.Combine(zipFolder, "UnifiedInstallDashboard.log"), string.Empty);
                    zipper.SaveProgress += Zip_SaveProgress;
                    zipper.Save(zipFile);
                }
                }
                catch (Exception ex)
                {
                    LogHelper.log("btnExportLogs_Click", "Exception " + ex.ToString());
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        zipProgressBar.Visibility = Visibility.Collapsed;
                        MessageBox.Show(ex.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
                }));
                // A background thread, so an unfinished export will not keep the process alive on
                // exit.
                thread.IsBackground = true;
                thread.Start();
            }
            else
            {
                zipProgressBar.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Before each entry is written, the bar shows that entry's position; three entries give
        /// 1/3, 2/3, then 3/3. After saving, the bar stays full until the details panel is closed.
        /// </summary>
        private void Zip_SaveProgress(object sender, SaveProgressEventArgs e)
        {
            if (e.EventType == ZipProgressEventType.Saving_BeforeWriteEntry)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    zipProgressBar.Maximum = e.EntriesTotal;
                    zipProgressBar.Value = e.EntriesSaved+1;
                }));
            }
        }
    }
}
