/*
 * Restricts this workstation to one basic-authentication account. Construction shows a Yes/No
 * prompt. Yes reveals the form and loads user names on a background task, by reflection into
 * BasicAuthenticationUsers.dll in the dashboard folder; if that load fails, the user types a name
 * instead. OK checks the password on the list path only, then writes the user, server URI,
 * encrypted password and auth type into a writable HKLM key. The static flags ManualInput and
 * LoadUsersCompleted are shared by all instances and decide which input path BtnOk_OnClick takes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dashboard.Helpers;
using Dashboard.Models;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Registry = Microsoft.Win32.Registry;

namespace Dashboard.Views.UserControls
{
	/// <summary>
	/// Interaction logic for RestrictedUserControl.xaml
	/// </summary>
	public partial class RestrictedUserControl
	{
		/// <summary>
		/// YesNo shows the Yes and No prompt buttons; OK shows only the OK button.
		/// </summary>
		public enum MessageType { YesNo, OK }

		/// <summary>
		/// Set true once GetBasicUsers returns, whatever the outcome; FillComboBox polls it.
		/// Nothing sets it back to false.
		/// </summary>
		public static bool LoadUsersCompleted { get; private set; }

		/// <summary>
		/// Also static: after one failed load, later instances also take the typed user name path
		/// until a load succeeds.
		/// </summary>
		private static bool ManualInput;
		/// <summary>
		/// Server names; after a successful load, SYSADMIN entries are removed and the list is
		/// sorted. After a failed load it may hold the "Could not connect to server" marker.
		/// </summary>
		private List<string> _basicUsers = new List<string>();

		public RestrictedUserControl()
		{
			InitializeComponent();
			// Lets the reflected assembly's dependencies load from a subfolder of the install
			// directory.
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
			DisplayPopupMessage(MessageType.YesNo);
		}

		private void btnMsgYes_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Margin = new Thickness(70, 120, 70, 175);
				pnlOkYesNo.Visibility = Visibility.Collapsed;
				grdMain.Visibility = Visibility.Visible;
				cmbUsers.Items.Add(new TextBlock() { Text = @"Loading...", Foreground = new SolidColorBrush(Colors.Black) });
				// Loading runs off the UI thread, so control changes inside go through the
				// dispatcher. The catch below covers only the setup on the UI thread.
				Task.Factory.StartNew(() =>
				{
					if (LoadBasicAuthenticationUsers())
					{
						ManualInput = false;
						FillComboBox();
					}
					else
					{
						string value = Properties.Resources.RestrictedWorkstationUnableToRetrieveUsers;
						// The enhanced-security hint is added only when the list carried the
						// connection-failure marker.
						if (_basicUsers.Any() && _basicUsers.Contains("Could not connect to server"))
						{
							value += Environment.NewLine + Environment.NewLine + Properties.Resources.RestrictedWorkstationEnhancedSecurityEnabled;
						}
						MessageBox.Show(value, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
						// From here on, BtnOk_OnClick reads txtUsername, skips PasswordValid and
						// ignores the combo box.
						ManualInput = true;
						Application.Current.Dispatcher.Invoke(() => { cmbUsers.Visibility = Visibility.Collapsed; });
					}
				});
			}
			catch (Exception exception)
			{
				Visibility = Visibility.Collapsed;
				LogHelper.log("Restricted Workstation", "There was an error trying to find restricted users: " + exception.Message);
			}
		}

		private void btnMsgNo_Click(object sender, RoutedEventArgs e)
		{
			Visibility = Visibility.Collapsed;
		}

		private void btnMsgOk_Click(object sender, RoutedEventArgs e)
		{
			Visibility = Visibility.Collapsed;
		}

		private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
		{
			Visibility = Visibility.Collapsed;
		}

		private void Content_TextChanged(object sender, RoutedEventArgs e)
		{
			// OK is enabled only with a typed name or a combo selection, a non-blank password and
			// a matching confirmation. Example: "a1"/"a1" enables it; "a1"/"a2" disables it.
			if ((!string.IsNullOrWhiteSpace(txtUsername.Text) || cmbUsers.SelectedIndex != -1) && txtPass.Password.Equals(txtConfirmPass.Password) && !string.IsNullOrWhiteSpace(txtPass.Password))
				btnOk.IsEnabled = true;
			else
				btnOk.IsEnabled = false;
		}

		private void BtnOk_OnClick(object sender, RoutedEventArgs e)
		{
			try
			{
				LogHelper.log("Restricted Workstation Setup", "Starting");
				var user = string.Empty;
				var pass = txtPass.Password;

				// List path: the selected item is a TextBlock added by FillComboBox. The password
				// must verify before anything is written.
				if (!ManualInput)
				{
					user = (cmbUsers.SelectedValue as TextBlock).Text;
					LogHelper.log("Restricted Workstation Setup", "Selected User: " + user);
					if (!PasswordValid(user, pass))
					{
						txtErrorMessage.Text = Properties.Resources.RestrictedWorkstationPasswordIncorrect;
						txtErrorMessage.Visibility = Visibility.Visible;
						return;
					}
				}
				else
				{
					user = txtUsername.Text.Trim();
				}

				// Null means the key could be neither opened for writing nor created.
				var restrictedKey = OpenOrCreate();

				if (restrictedKey == null)
				{
					MessageBox.Show(Properties.Resources.RestrictedWorkstationUnableToCreateRegKey, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				// First throws if no matching server parameter exists. The catch then logs the
				// error, and no registry value has been written yet.
				string vasServer = ParamComponents.Parameters
										.First(p => p.Name == ParameterNames.VasServer && 
										p.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value;

				restrictedKey.SetValue("username", user);
				// Example: a server value "srv01" is stored as "srv01:8999".
				restrictedKey.SetValue("serveruri", vasServer + ":8999");
				restrictedKey.SetValue("password", RestrictedAccessHelper.GetString(RestrictedAccessHelper.EncryptPassword(pass)));
				restrictedKey.SetValue("AuthType", 1);

				RestrictedAccessHelper.AddOperatorWithWorkstationUserSetting();

				// Returns to the prompt panel with only the OK button, which hides the control.
				DisplayPopupMessage(MessageType.OK, Properties.Resources.RestrictedWorkstationAccessNowRestricted);
			}
			catch (Exception ex)
			{
				LogHelper.log("Restricted Workstation", "There was an error trying to setup restricted user: " + ex.Message);
			}
		}

		/// <summary>
		/// Instantiates BasicAuthenticationUsers.BasicAuthentication and calls its two-argument
		/// VerifyPassword(user, password). It returns false if the type is missing; load or invoke
		/// exceptions reach BtnOk_OnClick's catch.
		/// </summary>
		private static bool PasswordValid(string user, string password)
		{
			using (new Global.WaitCursor())
			{
				var pass = false;
				const string nameSpace = "BasicAuthenticationUsers";
				const string className = "BasicAuthentication";
				var methodname = "VerifyPassword";
				var assembly = Assembly.LoadFrom(Path.Combine(Global.DashboardFolder, "BasicAuthenticationUsers.dll"));
				var type = assembly.GetType($"{nameSpace}.{className}");
				if (type != null)
				{
					var obj = Activator.CreateInstance(type);
					var method = type.GetMethods().Single(m => m.Name == methodname && m.GetParameters().Length == 2);
					if (method != null)
					{
						pass = (bool)method.Invoke(obj, new object[] { user, password });
					}
				}

				return pass;
			}
		}

		/// <summary>
		/// Runs on the background task. It waits in 500 ms steps for LoadUsersCompleted, then
		/// rebuilds the list on the UI thread: the select-user prompt at index 0, followed by the
		/// names.
		/// </summary>
		private void FillComboBox()
		{
			while (!LoadUsersCompleted)
			{
				Thread.Sleep(500);
			}
			Application.Current.Dispatcher.Invoke(() =>
							{
								cmbUsers.IsEnabled = true;
								cmbUsers.Items.Clear();
								cmbUsers.Items.Add(new TextBlock() { Text = Properties.Resources.SelectUser, Foreground = new SolidColorBrush(Colors.Black) });
								foreach (var user in _basicUsers)
								{
									cmbUsers.Items.Add(new TextBlock() { Text = user, Foreground = new SolidColorBrush(Colors.Black) });
								}
								cmbUsers.SelectedIndex = 0;
							});
		}

		/// <summary>
		/// LoadUsersCompleted is set before the check, so it is true even on failure. Success needs
		/// a non-empty list without the marker. Example: ["bob","SYSADMIN","amy"] becomes
		/// ["amy","bob"].
		/// </summary>
		private bool LoadBasicAuthenticationUsers()
		{
			var returnValue = false;

			string vasServer = ParamComponents.Parameters
									.First(p => p.Name == ParameterNames.VasServer &&
									p.ComponentFormat.ContainsKey(ComponentId.VictorClient)).Value;

			_basicUsers = GetBasicUsers(vasServer);
			LoadUsersCompleted = true;
			if (_basicUsers.Any() && !_basicUsers.Contains("Could not connect to server"))
			{
				_basicUsers.RemoveAll(s => s.Contains(@"SYSADMIN"));
				_basicUsers.Sort();
				returnValue = true;
			}

			return returnValue;
		}

		/// <summary>
		/// Invokes the one-argument GetBasicUsers(server) by reflection. Any exception is logged
		/// and an empty list is returned, which the caller treats as failure.
		/// </summary>
		private static List<string> GetBasicUsers(string vasServer)
		{
			var basicUsers = new List<string>();

			try
			{
				const string nameSpace = "BasicAuthenticationUsers";
				const string className = "BasicAuthentication";
				var methodname = "GetBasicUsers";

				var assembly = Assembly.LoadFrom(Path.Combine(Global.DashboardFolder, "BasicAuthenticationUsers.dll"));
				var type = assembly.GetType($"{nameSpace}.{className}");
				if (type != null)
				{
					var obj = Activator.CreateInstance(type);
					var method = type.GetMethods().Single(m => m.Name == methodname && m.GetParameters().Length == 1);
					if (method != null)
					{
						basicUsers = (List<string>)method.Invoke(obj, new object[] { vasServer });
					}
				}
			}
			catch (Exception exception)
			{
				LogHelper.log("Restricted Workstation", "Unable to retrieve list of basic users: " + exception.Message);
				return basicUsers;
			}

			return basicUsers;
		}

		/// <summary>
		/// Shows the prompt panel with zero margin and the form hidden; the buttons depend on
		/// messageType. A null message keeps the current text.
		/// </summary>
		private void DisplayPopupMessage(MessageType messageType, string message = null)
		{
			Margin = new Thickness(0, 0, 0, 0);
			grdMain.Visibility = Visibility.Collapsed;
			pnlOkYesNo.Visibility = Visibility.Visible;
			switch (messageType)
			{
				case MessageType.YesNo:
					btnMsgNo.Visibility = Visibility.Visible;
					btnMsgYes.Visibility = Visibility.Visible;
					btnMsgOk.Visibility = Visibility.Collapsed;
					break;

				case MessageType.OK:
					btnMsgNo.Visibility = Visibility.Collapsed;
					btnMsgYes.Visibility = Visibility.Collapsed;
					btnMsgOk.Visibility = Visibility.Visible;
					break;
			}
			if (message != null)
				msgText.Text = message;
		}

		/// <summary>
		/// Opens the key for writing, or creates it with read/write subtree checking. Any exception
		/// yields null.
		/// </summary>
		private RegistryKey OpenOrCreate()
		{
			try
			{
				return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Renvenor\Authentication", true) ?? Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Renvenor\Authentication", RegistryKeyPermissionCheck.ReadWriteSubTree);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Resource lookups get null, and already-loaded assemblies are matched by full name.
		/// Otherwise the simple name plus ".dll" is loaded, e.g. "Foo.Bar, Version=…" becomes
		/// "Foo.Bar.dll". A failed load returns null.
		/// </summary>
		static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			if (args.Name.Contains(@".resources"))
				return null;
			var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(loaded => loaded.FullName == args.Name);
			if (assembly != null)
				return assembly;

			var asseblyUrl = args.Name.Split(',')[0] + @".dll".ToLower();


			var filePath = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value, @"victorClient", asseblyUrl);
			try
			{
				return Assembly.LoadFrom(filePath);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
