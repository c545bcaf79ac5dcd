/*
 * Handlers for the configuration page's modal prompts and for keeping related inputs in step. Each
 * prompt is a panel shown together with panelShadow. The Exit or Continue buttons record the
 * choice in a flag, hide both panels and, for the disk-space, IIS and MAS prompts, release a
 * semaphore. Key-up handlers copy a password between service account boxes whose trimmed usernames
 * match, ignoring case. Other handlers set default ports, start SqlPrepTool, show passphrase
 * strength, raise the encryption opt-out warning once and keep the authentication radio choices
 * aligned across services.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DirectoryEntry = System.DirectoryServices.DirectoryEntry;
using Dashboard;
using Dashboard.Models;
using Dashboard.Helpers;
using Dashboard.Properties;
using File = System.IO.File;
using Task = System.Threading.Tasks.Task;

namespace Dashboard.Views
{
	/// <summary>
	/// Interaction logic for ConfigurationPage.xaml
	/// </summary>
	public partial class ConfigurationPage : CommonUserControl, ICommonEvents
	{
		/// <summary>
		/// Records the choice to stop when drive space is short, hides the prompt and its shadow,
		/// then releases the semaphore.
		/// </summary>
		private void BtnNoSpaceExit_OnClick(object sender, RoutedEventArgs e)
		{
			_noDiscSpaceContinueAnyway = false;
			panelNoDiscSpacePrompt.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;

			// The flag is set before the release, so code that resumes when the semaphore is
			// released reads the Exit choice and not a stale value.
			_noDriveSpaceSemaphore.Release();
		}
		/// <summary>
		/// Same pattern for the IIS configuration error prompt: set _IISConfigErrorExit, hide the
		/// panels, then release _IISConfigErrorSemaphore.
		/// </summary>
		private void BtnIISErrorExit_OnClick(object sender, RoutedEventArgs _e)
		{
			_IISConfigErrorExit = false;
			panelIISConfigErrorPrompt.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;

			_IISConfigErrorSemaphore.Release();
		}

		/// <summary>
		/// Runs on every key release in the VAS service password box. It copies that password to
		/// the web server, web client and Go password boxes whose usernames equal the VAS username
		/// after trimming, ignoring case. For example, "Admin " and "admin" match, so both boxes
		/// end up with the same password.
		/// </summary>
		private void txtVasServicePassword_KeyUp(object sender, KeyEventArgs e)
		{
			// WebServers Service
			if (txtVWSUsername.Text.Trim().Equals(txtVasServiceUsername.Text.Trim(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtVWSPassword.Password = txtVasServicePassword.Password;
			}

			// Web
			if (getVictorWebClientCompareName().Equals(txtVasServiceUsername.Text.Trim(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtVictorWebClientServicePassword.Password = txtVasServicePassword.Password;
			}

			// Go
			if (getCCureGoCompareUserName().Equals(txtVasServiceUsername.Text.Trim(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtGoPassword.Password = txtVasServicePassword.Password;
			}
		}
		/// <summary>
		/// Overwrites any port typed by hand with 443 for HTTPS or 80 for HTTP; if neither radio
		/// button is checked the port is left unchanged.
		/// </summary>
		private void CCureProtocolGB_Clicked(object sender, EventArgs e)
		{
			if (CCure_radioHTTPS.IsChecked == true)
			{
				txtCCureWCPortNumber.Text = "443";
			}
			if (CCure_radioHTTP.IsChecked == true)
			{
				txtCCureWCPortNumber.Text = "80";
			}
		}

		/// <summary>
		/// Same protocol-to-port default as the CCure group, applied to the portal port box.
		/// </summary>
		private void PortalProtocolGB_Clicked(object sender, EventArgs e)
		{
			if (Portal_radioHTTPS.IsChecked == true)
			{
				txtCCurePortalPortNumber.Text = "443";
			}
			if (Portal_radioHTTP.IsChecked == true)
			{
				txtCCurePortalPortNumber.Text = "80";
			}
		}

		/// <summary>
		/// Same protocol-to-port default, applied to the Victor web client port box.
		/// </summary>
		private void VictorProtocolGB_Clicked(object sender, EventArgs e)
		{
			if (Victor_radioHTTPS.IsChecked == true)
			{
				txtVWCPortNumber.Text = "443";
			}
			if (Victor_radioHTTP.IsChecked == true)
			{
				txtVWCPortNumber.Text = "80";
			}
		}

		/// <summary>
		/// Mirrors the web server password into the VAS and web client boxes on a username match;
		/// unlike the VAS handler it does not update the Go password.
		/// </summary>
		private void txtVWSPassword_KeyUp(object sender, KeyEventArgs e)
		{
			// VAS Service
			if (txtVWSUsername.Text.Trim().Equals(txtVasServiceUsername.Text.Trim(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtVasServicePassword.Password = txtVWSPassword.Password;
			}

			// Web
			if (txtVWSUsername.Text.Trim().Equals(getVictorWebClientCompareName(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtVictorWebClientServicePassword.Password = txtVWSPassword.Password;
			}
		}

		/// <summary>
		/// Copies the web client service password to the web server and VAS password boxes whose
		/// usernames match the web client username.
		/// </summary>
		private void txtWebClientUsername_KeyUp(object sender, KeyEventArgs e)
		{
			// Web Server Service
			if (getVictorWebClientCompareName().Equals(txtVWSUsername.Text.Trim(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtVWSPassword.Password = txtVictorWebClientServicePassword.Password;
			}

			// Vas Service
			if (getVictorWebClientCompareName().Equals(txtVasServiceUsername.Text.Trim(),
				StringComparison.OrdinalIgnoreCase))
			{
				txtVasServicePassword.Password = txtVictorWebClientServicePassword.Password;
			}
		}

		/// <summary>
		/// Returns the trimmed username so comparisons ignore leading and trailing spaces.
		/// </summary>
		private string getVictorWebClientCompareName()
		{
			return txtVictorWebClientUsername.Text.Trim();
		}
		private string getCCureGoCompareUserName()
		{
			return txtGoUsername.Text.Trim();
		}

		/// <summary>
		/// Records the choice to stop when MAS cannot be reached, hides the prompt and releases
		/// _masUnreachableSemaphore.
		/// </summary>
		private void BtnMASUnreachableExit_OnClick(object sender, RoutedEventArgs e)
		{
			_masUnreachableContinueAnyway = false;
			panelMASUnreachable.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;

			_masUnreachableSemaphore.Release();
		}

		/// <summary>
		/// Records the choice to continue despite MAS being unreachable; the flag is again set
		/// before the semaphore is released.
		/// </summary>
		private void BtnMASUnreachableCont_OnClick(object sender, RoutedEventArgs e)
		{
			_masUnreachableContinueAnyway = true;
			panelMASUnreachable.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;

			_masUnreachableSemaphore.Release();
		}




		public string ForegroundColorToDisplay
		{
			get
			{
				return _foregroundColorToDisplay;
			}
			set
			{
				_foregroundColorToDisplay = "Black";
			}
		}

		private void btnPrepToolExit_Click(object sender, RoutedEventArgs e)
		{
			panelPrepTool.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Hides the prompt, then starts SqlPrepTool.exe with "-d" from the dashboard folder,
		/// without a window. It does not wait for the tool to finish.
		/// </summary>
		private void btnPrepToolRun_Click(object sender, RoutedEventArgs e)
		{
			panelPrepTool.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;

			// Run SQL Prep Tool
			ProcessHelper pProcessHelper = new ProcessHelper();


			// A second copy is not started while a process named SqlPrepTool is already running.
			if (!pProcessHelper.IsProcessRunning("SqlPrepTool"))
			{

				//Setup Process
				ProcessStartInfo pro_start_info = new ProcessStartInfo();
				pro_start_info.FileName = "SqlPrepTool.exe";
				pro_start_info.WindowStyle = ProcessWindowStyle.Hidden;
				// UseShellExecute must be false for the standard input, output and error
				// redirection set below to be allowed.
				pro_start_info.UseShellExecute = false;
				pro_start_info.ErrorDialog = false;
				pro_start_info.RedirectStandardInput = true;
				pro_start_info.RedirectStandardOutput = true;
				pro_start_info.RedirectStandardError = true;
				pro_start_info.CreateNoWindow = true;
				pro_start_info.Arguments = "-d";
				pro_start_info.WorkingDirectory = Global.DashboardFolder;

				Process process = new Process();
				process.StartInfo = pro_start_info;

				//start process
				process.Start();
			}


		}

		private void BtnPassphraseMsgOk_Click(object sender, RoutedEventArgs e)
		{
			panelPassphraseMessage.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;
		}

		private void LbPassphrasePrompt_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			panelPassphraseMessage.Visibility = Visibility.Visible;
			panelShadow.Visibility = Visibility.Visible;
		}

		private void BtnSecurityMsgOk_Click(object sender, RoutedEventArgs e)
		{
			panelSecurityMessage.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;
		}

		private void LbSecurityPrompt_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			panelSecurityMessage.Visibility = Visibility.Visible;
			panelShadow.Visibility = Visibility.Visible;
		}

		private void BtnEncryptionSecurityMsgOk_Click(object sender, RoutedEventArgs e)
		{
			panelEncryptionSecurityMessage.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// _EncryptionKeyWarningDisplayed is set before chkOptOut is checked, so the Checked
		/// handler raised by that assignment does not reopen this warning.
		/// </summary>
		private void BtnEncryptionKeyPostpone_OnClick(object sender, RoutedEventArgs _e)
		{
			_EncryptionKeyWarningDisplayed = true;
			panelEncryptionKeyWarning.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;
			chkOptOut.IsChecked = true;
		}
		/// <summary>
		/// Clearing the checkbox raises ChkOptOut_Unchecked, which sets Global.OptOutEncryption
		/// back to false.
		/// </summary>
		private void BtnEncryptionKeyDoNotPostpone_OnClick(object sender, RoutedEventArgs _e)
		{
			_EncryptionKeyWarningDisplayed = true;
			panelEncryptionKeyWarning.Visibility = Visibility.Hidden;
			panelShadow.Visibility = Visibility.Hidden;
			chkOptOut.IsChecked = false;
		}
		/// <summary>
		/// Recomputes the strength score and category from the passphrase and shows them in the two
		/// labels; it does nothing for any other sender.
		/// </summary>
		private void TbPassphrase_TextChanged(object sender)
		{
			if (sender == tbPassphrase)
			{
                eStrengthCategory category = eStrengthCategory.Weak;
                int num = PassphraseStrengthCalc.CalculateStregnth(this.tbPassphrase.Password, out category, 8);
                this.lbPassphraseStrengthValue.Text = string.Format("{0} {1}", (object)Properties.Resources.PassphraseStrengthValue, (object)num);
                this.lbPassphraseStrengthName.Text = category.ToString();
            }
		}

		/// <summary>
		/// Marks copy and cut commands as handled so they do not run when the sender is
		/// tbPassphrase; paste and other commands pass through.
		/// </summary>
		private void TbPassphraseVerify_PreviewExecuted(object sender, ExecutedRoutedEventArgs args)
		{
			if (sender == tbPassphrase)
			{
				if (args.Command == ApplicationCommands.Copy ||
					args.Command == ApplicationCommands.Cut)
				{
					args.Handled = true;
				}
			}
		}

		/// <summary>
		/// The warning appears only if passphrase entry is required, the CCure client is selected
		/// for install, the user has opted out and the warning has not been shown yet.
		/// </summary>
		private void ChkOptOut_Checked(object sender, RoutedEventArgs e)
		{
			if (sender == chkOptOut)
			{
				Global.OptOutEncryption = chkOptOut.IsChecked == true;
				if (Global.IsEncryptionPassPhraseEntryRequired && DashboardComponents.FeatureCCureClient.IsSelectedForInstall && Global.OptOutEncryption && !_EncryptionKeyWarningDisplayed)
				{
					panelEncryptionKeyWarning.Visibility = Visibility.Visible;
					panelShadow.Visibility = Visibility.Visible;
				}
			}
		}

		private void ChkOptOut_Unchecked(object sender, RoutedEventArgs e)
		{
			if (sender == chkOptOut)
			{
				Global.OptOutEncryption = chkOptOut.IsChecked == true;
			}
		}

		/// <summary>
		/// Refreshes the strength display, then copies the password into the template's
		/// "RevealedPassword" text box so that box shows the current value. If the template has no
		/// such box, nothing is copied.
		/// </summary>
		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			TbPassphrase_TextChanged(sender);

			// pass change along to reveal password text box
			var passwordBox = (PasswordBox)e.Source;
			if (passwordBox != null)
			{
				TextBox textBox = passwordBox.Template.FindName("RevealedPassword", passwordBox) as TextBox;
				if (textBox != null)
				{
					textBox.Text = passwordBox.Password;
				}
			}
		}

		/// <summary>
		/// Except on upgrade, choosing local authentication for VAS also selects local credentials
		/// for Go and the web server. The null checks cover Checked events raised while the XAML is
		/// still loading, before later named controls have been assigned.
		/// </summary>
		private void radioLocalAuthVas_Checked(object sender, RoutedEventArgs e)
		{
			if (DashboardComponents.FeatureUnifiedServer.InstallType != InstallTypes.Upgrade)
			{
				if (radioLocalCredentialGo != null)
				{
					radioLocalCredentialGo.IsChecked = true;
				}

				if (radioLocalCredentialVWS != null)
				{
					radioLocalCredentialVWS.IsChecked = true;
				}

				if (radioLocalAuthVas != null)
				{
					radioLocalAuthVas.IsChecked = true;
				}
			}
		}

		/// <summary>
		/// Except on upgrade, choosing Windows authentication for VAS also selects remote
		/// authentication for Go and the web server, with the same null checks during loading.
		/// </summary>
		private void radioWindowsAuthVas_Checked(object sender, RoutedEventArgs e)
		{
			if (DashboardComponents.FeatureUnifiedServer.InstallType != InstallTypes.Upgrade)
			{
				if (radioRemoteAuthGo != null)
				{
					radioRemoteAuthGo.IsChecked = true;
				}

				if (radioRemoteAuthVWS != null)
				{
					radioRemoteAuthVWS.IsChecked = true;
				}

				if (radioWindowsAuthVas != null)
				{
					radioWindowsAuthVas.IsChecked = true;
				}
			}
		}
	}
}
