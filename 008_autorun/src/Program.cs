/*
 * Starts the product's setup or dashboard from the folder this program runs in. If a bundled
 * Setup.exe and its two packages sit in bin, that installer is started at once. Otherwise it
 * checks the Windows version and .NET Framework 4.8 and offers to install the framework and a
 * matching language pack. It then starts bin\Dashboard.exe, passing on /AUTOMATION_64. Any
 * exception in these checks is logged to a file in %TEMP%, and the user is asked whether to go on
 * in English.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using autorun.Properties;

namespace autorun
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static int Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// All later paths are built from the folder that holds the running assembly.
			string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string path = directoryName + "\\bin\\Setup.exe";
			string path2 = directoryName + "\\vWCSetup.exe";
			string path4 = directoryName + "\\bin\\CC9000Client.msi";
			string path5 = directoryName + "\\bin\\victorClientSetup.exe";
			string path6 = directoryName + "\\CC9000Client.msi";
			string path7 = directoryName + "\\victorClientSetup.exe";
			bool flag = false;
			string text;
			string text2;
			string text3;
			string text4;
			string text5;
			string text6;
			string path3;
			string path8;
			// GetCommandLineArgs puts the program path at index 0, so the loop also compares it.
			// The match ignores case and stops at the first hit.
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			for (int i = 0; i < commandLineArgs.Length; i++)
			{
				if (string.Equals(commandLineArgs[i], "/AUTOMATION_64", StringComparison.OrdinalIgnoreCase))
				{
					flag = true;
					break;
				}
			}
			// When all three bin files exist, Setup.exe is started and Main returns 0 without the
			// OS or .NET checks.
			if (File.Exists(path) && File.Exists(path4) && File.Exists(path5))
			{
				Process.Start(path);
				return 0;
			}
			// When the three files sit beside this program, the base moves up one folder so the
			// relative Prerequisites and bin paths resolve from the parent. Example:
			// C:\media\x\autorun.exe gives C:\media.
			if (File.Exists(path2) && File.Exists(path6) && File.Exists(path7))
			{
				directoryName = Directory.GetParent(directoryName).FullName;
			}
			text = "4.8";
			text2 = "6.1.7601";
			text3 = ".\\Prerequisites\\Microsoft .NET Framework 4.8 Full\\dotNet4.8.exe";
			text4 = ".\\Prerequisites\\Microsoft .NET Framework 4.8 Full\\dotNet4.8LP_";
			text5 = "/norestart";
			text6 = "%TEMP%\\UnifiedAutoRun.Log";
			path3 = ".\\bin\\Dashboard.exe";
			// Built before the try so that the catch block can still start the dashboard.
			path8 = Path.GetFullPath(Path.Combine(directoryName, path3));
			try
			{
				Resources.Culture = new global::System.Globalization.CultureInfo(global::System.Globalization.CultureInfo.CurrentCulture.LCID);
				WinInfo winInfo = new WinInfo();
				// Example: an OS Version of 6.1.7600 is below 6.1.7601, so the unsupported message
				// is shown and Main returns 0.
				if (new Version(text2) > winInfo.GetOS().Ver)
				{
					MessageBox.Show(Resources.OSNotSuppMsg, Resources.OSNotSuppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return 0;
				}
				// The install runs only on Yes, and the default button is No. On No, the re-check
				// below still fails, so Main returns 0 without starting the dashboard.
				if (!winInfo.IsDotNetVersionInstalled(text) && MessageBox.Show(Resources.DotNetNotInstalled + "\r\n" + Resources.InstallNow, Resources.NotFoundMsgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					int num = 1;
					string text8 = Path.GetFullPath(Path.Combine(directoryName, text3));
					if (File.Exists(text8))
					{
						Process process = new Process();
						process.StartInfo.FileName = text8;
						process.StartInfo.Arguments = text5;
						process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
						process.Start();
						process.WaitForExit();
						num = process.ExitCode;
						// A language pack is tried only after exit codes 0, 1641 or 3010.
						if (num == 0 || num == 1641 || num == 3010)
						{
							// Example: for culture fr-CA, dotNet4.8LP_fr-CA.exe is tried, then
							// dotNet4.8LP_fr.exe. If neither exists, the step is skipped. The
							// pack's exit code is not checked.
							if (!winInfo.GetOS().Culture.ToUpper().Equals("EN"))
							{
								string text9 = Path.GetFullPath(Path.Combine(directoryName, text4 + winInfo.GetOS().CultureLong + ".exe"));
								if (!File.Exists(text9))
								{
									text9 = Path.GetFullPath(Path.Combine(directoryName, text4 + winInfo.GetOS().Culture + ".exe"));
									if (!File.Exists(text9))
									{
										text9 = "";
									}
								}
								if (text9.Length > 0)
								{
									process = new Process();
									process.StartInfo.FileName = text9;
									process.StartInfo.Arguments = text5;
									process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
									process.Start();
									process.WaitForExit();
								}
							}
						}
					}
					else
					{
						MessageBox.Show("File not found: " + text8, Resources.FailedMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return 1;
					}
					// On Yes the machine restarts immediately and Main returns 0. On No, Main
					// returns 1 and the dashboard is not started.
					if (num == 1641 || num == 3010)
					{
						if (MessageBox.Show(Resources.RebootRequiredMsg + "\r\n" + Resources.RebootNow, Resources.RebootRequiredTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							Process.Start("shutdown", "/r /t 0");
							return 0;
						}
						return 1;
					}
					else if (num != 0)
					{
						MessageBox.Show(Resources.DotNetInstallFailed, Resources.FailedMsgTitle, MessageBoxButtons.OK);
						return 1;
					}
				}
				// A fresh WinInfo reads the registry again, so a framework installed above is
				// seen.
				winInfo = null;
				winInfo = new WinInfo();
				if (winInfo.IsDotNetVersionInstalled(text))
				{
					try
					{
						if (File.Exists(path8))
						{
							ProcessStartInfo processStartInfo = new ProcessStartInfo();
							// Only this switch is forwarded. Other arguments are dropped.
							if (flag)
							{
								processStartInfo.Arguments = "/AUTOMATION_64";
							}
							processStartInfo.FileName = path8;
							Process.Start(processStartInfo);
						}
						else
						{
							// Caught by the next handler, which shows the message with the
							// dashboard path as its title and returns 1.
							throw new FileNotFoundException(string.Format(Resources.DashboardFileNotFound, path8));
						}
					}
					catch (FileNotFoundException ex)
					{
						MessageBox.Show(ex.Message, path8, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return 1;
					}
					catch (Exception ex2)
					{
						MessageBox.Show(ex2.Message, ex2.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return 1;
					}
				}
				return 0;
			}
			catch (Exception ex3)
			{
				try
				{
					// StreamWriter(string) overwrites any earlier log. A failure while writing is
					// swallowed so that the prompt below still appears.
					StreamWriter streamWriter = new StreamWriter(Environment.ExpandEnvironmentVariables(text6));
					streamWriter.WriteLine("--------------------------------------------------------------------------------------------------------------");
					streamWriter.WriteLine(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) + " : AutoRun detected an error:\r\n    " + ex3.ToString());
					streamWriter.WriteLine("--------------------------------------------------------------------------------------------------------------");
					streamWriter.Flush();
					streamWriter.Close();
				}
				catch
				{
				}
				// No returns 99. Yes starts the dashboard and returns 98 if it exists. Otherwise
				// the FileNotFoundException leaves Main.
				if (MessageBox.Show("Your locale is not supported under this current version. Would you like to install in English?", "", MessageBoxButtons.YesNo) == DialogResult.No)
				{
					return 99;
				}
				if (File.Exists(path8))
				{
					Process.Start(path8);
					return 98;
				}
				throw new FileNotFoundException(string.Format(Resources.DashboardFileNotFound, path8));
			}
		}
	}
}
