/*
 * Handles the Next button on the installer's configuration page: it stores the SQL authentication
 * choice, then either goes straight to the review page in command-line configuration mode or runs
 * a full validation first. Validation runs in stages. First comes a synchronous check that the
 * install folder is writable. Then a background task applies the UI values to the install
 * parameters, checks the encryption passphrase and calls ConfigurationIsValid. A continuation then
 * navigates on success or shows the error, opening the matching component's expander. A spinner
 * task shares a lock and cancellation token with that continuation, so it appears only if
 * validation takes longer than 1.5 seconds.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;
using Dashboard.Views.Spinner;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Linq;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace Dashboard.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationPage.xaml
    /// </summary>
    public partial class ConfigurationPage : CommonUserControl, ICommonEvents
    {
        bool IsUpgrade()
        {
            // True when any feature other than SQL Server is installed as an upgrade; an empty
            // feature set gives false.
            return DashboardComponents.Features.Any(c => c.Key != ComponentId.SqlServer
                        && c.Value.InstallType == InstallTypes.Upgrade);
        }

        private void CreateSqlServerBrowseOption()
        {
            // Leaves the combo box with a single browse entry and fills in the default Express
            // instance name for this machine, e.g. "HOST1\SQLEXPRESS" on a machine named HOST1.
            cmbSqlServers.Items.Clear();
            cmbSqlServers.Items.Add("< " + Properties.Resources.Browse + " ...>");
            txtSqlServerExpressName.Text = Environment.MachineName + "\\SQLEXPRESS"; ;

        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {

            // When the older CCure web client is present, its server field takes the value entered
            // for the victor web client server.
            if (Global.isOldCCureWebInstalled())
            {
                txtCCureWebClientServer.Text = txtVictorWebClientServer.Text;
            }


            // Sets every IntegratedSecurity parameter from the radio buttons: TRUE for integrated
            // security, FALSE for SQL authentication. If neither is checked the value is left as
            // it was; if both were checked, FALSE would win because it is assigned second.
            foreach (Parameter p in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.IntegratedSecurity))
            {
                if (radioIntegratedSecurity.IsChecked.HasValue)
                {
                    if (radioIntegratedSecurity.IsChecked.Value)
                        p.Value = "TRUE";
                }

                if (radioSQLAuth.IsChecked.HasValue)
                {
                    if (radioSQLAuth.IsChecked.Value)
                        p.Value = "FALSE";
                }
            }
            // Command-line configuration mode skips ValidateConfiguration entirely: the parameters
            // are applied and the passphrase is taken without strength checks. The only
            // requirement is a non-blank install source before moving on to the review page with
            // the "SilentConfig" argument.
            if(Global.IsCommandLineConfigurationMode)
            {
                SetInstallParameters();
                txtErrorMessage.Visibility = Visibility.Hidden;

                Global.EncryptionPassPhrase = tbPassphrase.Password.ToString();
                if (string.IsNullOrWhiteSpace(this.txtInstallSource.Text))
                {

                    txtErrorMessage.Text = Properties.Resources.SourceDirectoryMissing;
                    txtErrorMessage.Visibility = Visibility.Visible;
                }
                else
                {
                    NextScreen(new NavigationArgs{SourcePage = NavigationPages.Configuration, DestinationPage = NavigationPages.Review,PageArgs="SilentConfig" });

                }

            }
            else
            {
                ValidateConfiguration();
                CheckUserInputrequired();
            }

        }
        private bool PassphraseStrongEnough(string phrase, out eStrengthCategory cat)
        {
            // Passes if the calculator's score reaches PassphraseMinimumStrength; the calculator
            // is also given PassphraseMinimumLength, and the category it assigns comes back
            // through cat.
            return PassphraseStrengthCalc.CalculateStregnth(phrase, out cat, PassphraseMinimumLength) >= this.PassphraseMinimumStrength;
        }
        private void ValidateConfiguration()
        {
            // Always true here; after a successful validation it decides between navigating onward
            // and re-enabling the page for more edits.
            bool allowNavigationPostValidation = true;

            // The folder box's current enabled state is remembered so the failure paths restore it
            // instead of forcing it on.
            bool installerFolderCanBeEnabled = txtInstallFolder.IsEnabled;
            txtInstallFolder.IsEnabled = false;
            txtInstallFolder.Text = txtInstallFolder.Text.TrimEnd('\\');

            // Hide the error message prior to validation
            foreach (Expander exp in panelMain.Children.OfType<Expander>())
            {
                exp.IsEnabled = false;
            }
            txtErrorMessage.Visibility = Visibility.Hidden;
            // Both navigation buttons stay disabled while validation runs so a second validation
            // cannot start; the failure paths re-enable them.
            btnNext.IsEnabled = false;
            btnBack.IsEnabled = false;

            // These locals are captured by the background task and the continuation: the task
            // writes them, and the continuation reads them on the UI thread after the task has
            // finished.
            string errorMessage = null;
            bool configIsValid = false;
            ComponentId? errorComponentId = null;

            // One token serves both tasks and the continuation; it is cancelled only inside the
            // continuation, which is how the delayed spinner learns that validation is already
            // over.
            CancellationTokenSource spinnerTokenSource = new CancellationTokenSource();
            CancellationToken spinnerCancellationToken = spinnerTokenSource.Token;
            object spinnerLocker = new object();

            Exception taskException = null;
            //Check to if install path is writeable
            string installPath = txtInstallFolder.Text;
            // A trailing "Renvenor" segment is cut off so that writability is checked on its
            // parent folder, e.g. "C:\Apps\Renvenor" is checked as "C:\Apps\". The backslash trim
            // above is what lets a typed "C:\Apps\Renvenor\" match here too.
            if (installPath.EndsWith("Renvenor"))
            {
                int index = installPath.LastIndexOf("Renvenor");
                if (index != -1)
                {
                    installPath = installPath.Remove(index);
                }

            }
            // On an unwritable folder only the two buttons are re-enabled here; the expanders and
            // the folder box keep the disabled state set above.
            if (!WritableHelper.IsWritableDir(installPath))
            {
                txtErrorMessage.Text = Properties.Resources.InstallLocationValidation;
                txtErrorMessage.Visibility = Visibility.Visible;
                
                btnNext.IsEnabled = true;
                btnBack.IsEnabled = true;
                    return;
            }
            // Validation queries take a while - after a defined amount of time, we will show the spinner within a thread so we don't hold up the app

            Task.Factory.StartNew(() =>
            {
                // If validation finishes within these 1.5 seconds, the continuation has already
                // cancelled the token and the spinner is never shown. The check and the display
                // happen under the same lock as the cancellation, so they cannot interleave with
                // it.
                Thread.Sleep(1500);

                lock (spinnerLocker)
                {
                    if (!spinnerCancellationToken.IsCancellationRequested)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            txtErrorMessage.Text = Properties.Resources.ValidatingConfig;
                            txtErrorMessage.Visibility = Visibility.Visible;
                            spinner.Visibility = Visibility.Visible;
                            spinner.Spin = true;
                        });
                    }
                }
            }, spinnerCancellationToken);

            // Run validation in a thread to keep the app responsive
            Task.Factory.StartNew(() =>
            {
                // Parameters are applied from the UI before any check so ConfigurationIsValid sees
                // the current entries; configIsValid starts true and each failing check below sets
                // it false.
                SetInstallParameters();
                configIsValid = true;
                // In the warning case only a log entry is written: the passphrase checks are
                // skipped and configIsValid stays true.
                if (Global.ShowWarningEncryptionPassPhrase)
                {
                    LogHelper.log("ValidateConfiguration", "Current version of victor Application Server is installed, but no Encryption Key passphrase has been set. Show warning message");
                }
                else if (Global.IsEncryptionPassPhraseEntryRequired && !Global.PassphraseFileExists && !Global.OptOutEncryption)
                {
                    // Passphrase checks run only when entry is required, no passphrase file exists
                    // and encryption has not been opted out. They run in order (match, length,
                    // strength), each guarded by configIsValid, so errorMessage reports only the
                    // first failure. For example, matching entries "abc" fail the length check,
                    // and strength is never computed.
                    LogHelper.log("ValidateConfiguration", $"Test encryption passphrase");
                    eStrengthCategory strength = eStrengthCategory.Weak;

                    if (!tbPassphrase.Password.Equals(tbPassphraseVerify.Password))
                    {
                        errorMessage = Properties.Resources.PassphraseMismatch;
                        configIsValid = false;
                    }
                    LogHelper.log("ValidateConfiguration", $"Test encryption passphrase. Passphrase confirm text matches passphrase create {configIsValid}");

                    // This fixed floor of 8 characters is separate from PassphraseMinimumLength,
                    // which is only handed to the strength calculator.
                    if (configIsValid && tbPassphrase.Password.Length < 8)
                    {
                        errorMessage = Properties.Resources.PassphraseTooShort;
                        configIsValid = false;
                    }
                    LogHelper.log("ValidateConfiguration", $"Test encryption passphrase. Passphrase exceeds minimum length {configIsValid}");

                    if (configIsValid && !this.PassphraseStrongEnough(tbPassphrase.Password, out strength))
                    {
                        errorMessage = Properties.Resources.PassphraseStrengthError;
                        configIsValid = false;
                    }
                    LogHelper.log("ValidateConfiguration", $"Test encryption passphrase. Passphrase is strong enough {configIsValid}");


                    // A passing passphrase is kept globally for later install steps; a failing one
                    // points the error at the application server so its expander is opened below.
                    if (configIsValid)
                        Global.EncryptionPassPhrase = tbPassphrase.Password;
                    else
                        errorComponentId = ComponentId.VictorApplicationServer;

                }
                else
                {
                    LogHelper.log("ValidateConfiguration", $"Test encryption passphrase not required. PassphraseEntryRequired:");
                }

                if (configIsValid)
                {
                    // Runs only if the passphrase passed, so a passphrase error is never
                    // overwritten. When it runs, it replaces errorMessage and errorComponentId
                    // with its own results.
                    configIsValid = ConfigurationIsValid(out errorMessage, true, out errorComponentId);

                }
                    
                if (!configIsValid)
                {
                    // Dispatcher.Invoke is needed because this code runs on a pool thread and
                    // touches WPF controls. SetUIFromParameters refreshes the controls from the
                    // parameter values after the failure.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SetExpandersVisibility();
                        txtErrorMessage.Text = errorMessage;
                        txtErrorMessage.Visibility = Visibility.Visible;

                        SetUIFromParameters();

                        // Auto-expand error items (need to set display name of component first)
                        if (errorComponentId != null)
                        {
                            // Maps the failing component to its expander; the two repository
                            // components share one expander, and a component not listed here opens
                            // nothing.
                            switch (errorComponentId)
                            {
                                case ComponentId.Ccure9000Client:
                                    configCcureClient.Dispatcher.Invoke(() =>
                                    {
                                        configCcureClient.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.VictorClient:
                                    configVictorClient.Dispatcher.Invoke(() =>
                                    {
                                        configVictorClient.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.VictorWebService:
                                    configureVictorWebService.Dispatcher.Invoke(() =>
                                    {
                                        configureVictorWebService.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.CcureGoWebService:
                                    configGoWebService.Dispatcher.Invoke(() =>
                                    {
                                        configGoWebService.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.CCUREAutoUpdateServer:
                                    configureCcureAutoUpdate.Dispatcher.Invoke(() =>
                                    {
                                        configureCcureAutoUpdate.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.CcurePortalWeb:
                                    configCcurePortal.Dispatcher.Invoke(() =>
                                    {
                                        configCcurePortal.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.CCPortal:
                                    configCcurePortal300.Dispatcher.Invoke(() =>
                                    {
                                        configCcurePortal300.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.VictorApplicationServer:
                                    configVAS.Dispatcher.Invoke(() =>
                                    {
                                        configVAS.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.IncUpdateRepository:
                                case ComponentId.CamFirmRepository:
                                    configUpdateRepository.Dispatcher.Invoke(() =>
                                    {
                                        configUpdateRepository.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.VictorWebClient:
                                    configVictorWebClient.Dispatcher.Invoke(() =>
                                    {
                                        configVictorWebClient.IsExpanded = true;
                                    });
                                    break;

                                case ComponentId.CCureWebClient:
                                    configCCureWebClient.Dispatcher.Invoke(() =>
                                    {
                                        configCCureWebClient.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.ElectronClient:
                                    configElectronClient.Dispatcher.Invoke(() =>
                                    {
                                        configElectronClient.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.BodyWornCamera:
                                    configBodyWornCamera.Dispatcher.Invoke(() =>
                                    {
                                        configBodyWornCamera.IsExpanded = true;
                                    });
                                    break;
                                case ComponentId.OffloadServer:
                                    configOffloadServer.Dispatcher.Invoke(() =>
                                    {
                                        configOffloadServer.IsExpanded = true;
                                    });
                                    break;

                            }
                        }
                    });
                }
                
            }, spinnerCancellationToken).ContinueWith(task =>
            {
                // task.Exception is non-null only if the validation lambda threw; the continuation
                // runs whether the task succeeded or failed.
                taskException = task.Exception;

                lock (spinnerLocker)
                {
                    // Cancelling under the lock guarantees that the spinner task either has
                    // already shown the spinner or will see the cancellation and never show it.
                    spinnerTokenSource.Cancel();
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Navigation requires both a passing configuration and no exception from the
                    // task.
                    if (configIsValid && taskException == null)
                    {
                   
                        if (allowNavigationPostValidation)
                        {
                            // Coming back from the review page with no operations selected to run
                            // sends the user to the licence page instead of the review page.
                            if (Navigation.LastPage == NavigationPages.Review)
                            {
                                var operations = InstallOperations.Operations.Where(c => c.Value.IsSelectedToRun).ToArray();

                                if (!operations.Any())
                                    NextScreen(new NavigationArgs { SourcePage = NavigationPages.Configuration, DestinationPage = NavigationPages.Eula, PageArgs = null });
                                else
                                    NextScreen(new NavigationArgs { SourcePage = NavigationPages.Configuration, DestinationPage = NavigationPages.Review, PageArgs = null });
                            }
                            else                      
                                NextScreen(new NavigationArgs { SourcePage = NavigationPages.Configuration, DestinationPage = NavigationPages.Review, PageArgs = null });
                        }
                        else  // re-enable components so user can modify parameters before attempting validation again.
                        {
                            foreach (Expander exp in panelMain.Children.OfType<Expander>())
                            {
                                exp.IsEnabled = true;
                            }
                            txtInstallFolder.IsEnabled = installerFolderCanBeEnabled;
                            btnNext.IsEnabled = true;
                            btnBack.IsEnabled = true;
                        }
                    }

                    else
                    {
                        // The lock keeps this hide from running between the spinner task's
                        // cancellation check and its show.
                        lock (spinnerLocker)
                        {
                            spinner.Visibility = System.Windows.Visibility.Hidden;
                            spinner.Spin = false;
                        }

                        if (taskException != null)
                        {
                            txtErrorMessage.Text = "Exception!";
                            // The full exception text, including the stack trace, is shown in a
                            // modal box before the error handling below.
                            MessageBox.Show(taskException.ToString(), "Exception Thrown", MessageBoxButton.OK, MessageBoxImage.Hand);

                        }

                        // A message containing "add these role(s)" selects the IIS prompt instead
                        // of the inline error; any other message, or none, uses the inline path.
                        if (errorMessage == null || !errorMessage.Contains("add these role(s)"))
                        {
                            // A web service error also opens its expander here, on the UI thread,
                            // alongside the message.
                            if (errorComponentId != null && errorComponentId == ComponentId.VictorWebService)
                            {
                                txtErrorMessage.Text = errorMessage;
                                configureVictorWebService.IsExpanded = true;
                            }
                            else
                                txtErrorMessage.Text = errorMessage;

                            btnNext.IsEnabled = true;
                            btnBack.IsEnabled = true;

                            // re-enable components so user can modify parameters before attempting validation again.
                            foreach (Expander exp in panelMain.Children.OfType<Expander>())
                            {
                                exp.IsEnabled = true;
                            }
                            txtInstallFolder.IsEnabled = installerFolderCanBeEnabled;
                        }
                        else
                        {
                            // The IIS prompt is shown over a shadow panel with the inline error
                            // hidden. Only the buttons are re-enabled; the expanders and the
                            // folder box stay disabled.
                            IISConfigErrorMessage.Text = errorMessage;
                            panelIISConfigErrorPrompt.Visibility = Visibility.Visible;
                            panelShadow.Visibility = Visibility.Visible;
                            txtErrorMessage.Visibility = Visibility.Hidden;

                            btnNext.IsEnabled = true;
                            btnBack.IsEnabled = true;
                        }


                    }
                });
            }, spinnerCancellationToken);

        }




    }
}
