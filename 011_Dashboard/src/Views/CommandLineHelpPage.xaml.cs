/*
 * Builds the text shown in helpText, which is either a ready-to-run installer command line or a
 * reference list of command-line parameters. When pageArgs is given, it walks the features
 * selected for install and writes /SOURCE, then one /F: switch per feature, each followed by
 * -Name:Value pairs for that feature's parameters. Some password values are encrypted and
 * RootFolder is replaced by the source directory. With no pageArgs, it lists each component's
 * parameters with their descriptions instead. The save button writes the text to a file the user
 * picks, Back raises BackScreen, and Close ends the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dashboard.Helpers;
using Dashboard.Models;
using Microsoft.Win32;

namespace Dashboard.Views
{
    /// <summary>
    ///     Interaction logic for CommandLineHelpPage.xaml
    /// </summary>
    public partial class CommandLineHelpPage : CommonUserControl, ICommonEvents
    {
        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;

        /// <summary>
        /// pageArgs only selects the mode: any non-null value gives the command-line output, and
        /// its content is never read.
        /// </summary>
        public CommandLineHelpPage(object pageArgs = null)
        {
            InitializeComponent();
            // Starts hidden; ShowSqlMessage makes it visible if the SQL Server feature is
            // selected, and nothing hides it again.
            ViewMessage.Visibility = Visibility.Hidden;
            // Runs after InitializeComponent, where the base control's OnInitialized sets Width to
            // 800, so this widens the page to 850.
            Width = 850;
            var helpstringbuilder = string.Empty;
            if (pageArgs != null)
            {
                helpstringbuilder = "dashboard.exe ";
                string sourcedirectory = Global.GetInstallSourceDirectory();
                // Quoting keeps a source path with spaces as one argument; the trailing space
                // separates it from the next switch.
                helpstringbuilder += "/SOURCE:\"" + sourcedirectory + "\" ";
                // Each parameter is written after the /F: of every selected feature whose
                // ComponentFormat contains it, so a shared parameter can appear more than once.
                foreach (var feature in DashboardComponents.Features.Where((c) => c.Value.IsSelectedForInstall))
                {
                    ShowSqlMessage(feature);
                    helpstringbuilder += "/F:" + feature.Key + " ";
                    foreach (var param in ParamComponents.Parameters.Where(
                                 (c) => c.IgnoreForCommandLine == false &&
                                        c.ComponentFormat.ContainsKey(feature.Key) &&
                                        string.IsNullOrWhiteSpace(c.Value) == false))
                    {
                        // These parameters have their value overwritten with the encrypted text
                        // before it is appended.
                        if (param.Name.ToString() == "VasServicePassword" ||
                            param.Name.ToString() == "WebServicePassword" ||
                            param.Name.ToString() == "UnifiedWebClientAdminPassword" ||
                            param.Name.ToString() == "UnifiedWebClientAdminPasswordReenter" ||
                            param.Name.ToString() == "EncryptionPassPhrase" ||
                            param.Name.ToString() == "VictorWebClientAdminPasswordReenter" ||
                            param.Name.ToString() == "VictorWebClientAdminPassword")
                            param.Value = SharedUtils.Helpers.EncryptionUtils.EncryptText(param.Value);
                        if (param.Name.ToString() == "RootFolder")
                        {
                            param.Value = sourcedirectory;
                        }

                        // A value such as C:\Setup Files becomes -RootFolder:"C:\Setup Files",
                        // while abc becomes -Name:abc.
                        if (param.Value.Contains(" "))
                            helpstringbuilder += "-" + param.Name + ":\"" + param.Value + "\" ";
                        else
                            helpstringbuilder += "-" + param.Name + ":" + param.Value + " ";
                    }

                    // The application-server component also gets -EncryptionPassPhrase with the
                    // encrypted Global.EncryptionPassPhrase, appended after its own parameters.
                    if (feature.Key == ComponentId.VictorApplicationServer)
                        helpstringbuilder += "-EncryptionPassPhrase:" +
                                             SharedUtils.Helpers.EncryptionUtils.EncryptText(Global.EncryptionPassPhrase) + " ";
                }
            }
            else
            {
                // Gathers each distinct component key from the ComponentFormat maps of all
                // parameters not marked IgnoreForCommandLine, in first-seen order.
                foreach (var component in ParamComponents.Parameters
                             .Where((c) => c.IgnoreForCommandLine == false)
                             .SelectMany((c) => c.ComponentFormat).Select((c) => c.Key).Distinct())
                {
                    // The domain name is upper-cased before the lookup in Global.TYCODOMAINS;
                    // outside those domains only the two client components are listed.
                    if (Global.TYCODOMAINS.Contains(Environment.UserDomainName.ToUpper()) ||
                        new[] { ComponentId.VictorClient, ComponentId.Ccure9000Client }.Contains(component))
                    {
                        string componentText = component.ToString();
                        helpstringbuilder += componentText + "\r\n";
                        foreach (var param in ParamComponents.Parameters
                                     .Where((c) => (c.IgnoreForCommandLine == false) &
                                                   c.ComponentFormat.ContainsKey(component)))
                        {
                            // Each entry is a tab, the name, a tab and the description, ending in
                            // CRLF; a blank line follows each component.
                            string paramString = "\t" + param.Name + "\t" + param.CommandLineDescription;
                            helpstringbuilder += paramString + "\r\n";
                        }

                        helpstringbuilder += "\r\n";
                    }
                }
            }

            helpText.Text = helpstringbuilder;
        }

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            // Passes this page's id so the handler knows which screen is going back.
            BackScreen(NavigationPages.CommandLineHelp);
        }

        private void btnCopyandSave_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // With empty text nothing happens, and no dialog is shown.
                if (helpText.Text.Length > 0)
                {
                    try
                    {
                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.DefaultExt = "*.txt";
                        saveFileDialog.Filter = "Text Documents (.txt)|*.txt";
                        saveFileDialog.InitialDirectory =
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                        // The dialog result is ignored; if the user cancels, FileName stays empty
                        // and the check below skips the write.
                        saveFileDialog.ShowDialog();

                        //Write the Command Line to the selected file by the user
                        if (!string.IsNullOrEmpty(saveFileDialog.FileName))
                            File.WriteAllText(saveFileDialog.FileName, helpText.Text);
                    }
                    catch (Exception exception)
                    {
                        // Write failures are only logged, so the user sees no error.
                        LogHelper.log(nameof(CommandLineHelpPage),
                            "Exception on Writng Command to  text file: " + exception.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log(nameof(CommandLineHelpPage), "Exception thrown: " + ex.Message);
            }
        }

        private void btnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Ends the process at once with exit code 0, bypassing WPF's normal shutdown.
            Environment.Exit(0);
        }

        /// <summary>
        /// Checks the feature's ComponentID, not the dictionary key.
        /// </summary>
        private void ShowSqlMessage(KeyValuePair<ComponentId, Feature> feature)
        {
            if (feature.Value.ComponentID == ComponentId.SqlServer)
                ViewMessage.Visibility = Visibility.Visible;
        }
    }
}
