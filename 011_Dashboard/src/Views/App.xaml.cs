/*
 * Runs the installer dashboard's startup checks before WPF's own startup. It first hooks assembly
 * resolution so DLLs embedded as resources can be loaded. It then checks the environment in a
 * fixed order: single instance, command-line switches, 64-bit OS, OS major version, .NET 3.5 and
 * 4.8, blocking processes, and an old FreeSWITCH install. Most failed checks end the process with
 * a message; the .NET 3.5 checks only warn. Along the way it logs diagnostics through LogHelper
 * and sets static state on Global and GlobalFlags for later code to read. A helper copies a file
 * with up to three attempts.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Properties;


namespace Dashboard.Views
{
    public partial class App : Application
    {
        /// <summary>
        /// Win32 import; passing -1 attaches to the parent process's console, so console output
        /// shows up when the dashboard is started from a command prompt.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        public static extern bool AttachConsole(int processId);

        /// <summary>
        /// The resolver is registered before anything else, so any later code that needs an
        /// embedded dependency can load it on first use.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            //resolve assemblies embedded as resources
            AppDomain.CurrentDomain.AssemblyResolve += (object sender, ResolveEventArgs senderargs) =>
			{
				string EmbeddedResourceName = new AssemblyName(senderargs.Name).Name + ".dll";
				var thisAssembly = Assembly.GetExecutingAssembly();
				// Get the Name of the AssemblyFile
				var resourceName = thisAssembly.GetManifestResourceNames().FirstOrDefault(rn => rn.EndsWith(EmbeddedResourceName));
				// Returning null tells the runtime this handler cannot supply the assembly, so
				// normal load failure follows.
				if (resourceName == null)
				{
					return null;
				}
				using (var stream = thisAssembly.GetManifestResourceStream(resourceName))
				{
					// The whole resource is buffered in memory and loaded from bytes, so the
					// assembly has no file location on disk.
					var assemblyData = new byte[stream.Length];
					stream.Read(assemblyData, 0, assemblyData.Length);
					return Assembly.Load(assemblyData);
				}
			};


            // The return value is ignored, so a launch with no parent console simply continues
            // without one.
            AttachConsole(-1);

            Global.OptOutEncryption = false;

            // GetProcessesByName includes the current process, so a count above one means another
            // "Dashboard" is already running and this instance shuts down.
            if (Process.GetProcessesByName("Dashboard").Count() > 1)
            {
                Application.Current.Shutdown();
                return;
            }
            // Only fills in the machine-level INSTALLTEMP when it is missing or empty, using the
            // log file's folder; an existing value is kept.
            if (String.IsNullOrEmpty(Environment.GetEnvironmentVariable("INSTALLTEMP",EnvironmentVariableTarget.Machine)))
                Environment.SetEnvironmentVariable("INSTALLTEMP", Path.GetDirectoryName(LogHelper.LogFileName), EnvironmentVariableTarget.Machine);


            var appVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            LogHelper.log("Main", "-----------------------------------------------------------------------------------------");
            LogHelper.log("Main", "Starting Unified Installer Dashboard2 v" + appVersion + " from: \"" + Global.DashboardFolder+ "\"");
            // The product and branding line is omitted for silent installs.
            if (!Global.IsSilentInstall())
                LogHelper.log("Main", "Products: victor " + Global.VictorDefaultBrandingVersion + " + " + CcureNameHelper.CCUREBRANDNAME + " " + Global.CcureDefaultBrandingVersion);
            LogHelper.log("Main", "Root Folder: \"" + Global.RootFolder + "\"");
            LogHelper.logDebug("Main", "DEBUG MODE");
            LogHelper.log("Main", "Language Detected: " + CultureInfo.CurrentCulture.NativeName);
            LogHelper.log("Main", "Language Name Detected: " + CultureInfo.CurrentCulture.Name);
            LogHelper.log("Main", "Language LCID: " + CultureInfo.CurrentCulture.LCID);
            try
            {
                // Localized resources follow the user's culture via its LCID; if no culture exists
                // for that LCID the exception is logged and resources keep their default culture.
                Dashboard.Properties.Resources.Culture = new CultureInfo(CultureInfo.CurrentCulture.LCID);
            }
            catch (CultureNotFoundException ex)
            {
                LogHelper.log("Main", "Culture not supported: " + ex.Message);
            }

            // Arguments are upper-cased before matching, so "/source:" matches in any case, but
            // the extracted path is upper-cased too, e.g. "/Source:\\srv\share" yields
            // "\\SRV\SHARE". The first matching argument is used.
            if (Environment.GetCommandLineArgs().Select(c => c.ToUpper()).Any(c => c.Contains("/SOURCE:")))
            {
                //getting a new guid just incase file names match
                var downLoadFolder = Path.GetTempPath();
                var guid = Guid.NewGuid();
                // GetTempPath ends with a separator, so this yields the temp folder plus 32 hex
                // digits, giving each run its own download folder.
                Global.LocalDownloadFolder = downLoadFolder + guid.ToString().Replace("-",string.Empty);
                var remoteSourcePath = Environment.GetCommandLineArgs().Select(c => c.ToUpper()).First(c => c.Contains("/SOURCE:")).Replace("/SOURCE:", "");
                // An invalid source path shows a message and ends the process with exit code 0.
                if (!Global.IsPathFormatValid(remoteSourcePath))
                {
                    var option = 1;
                    MessageBox.Show(Dashboard.Properties.Resources.InvalidSourcepathErrorMessage, "Dashboard", MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    if (option == 1)
                        Environment.Exit(0);
                }
                LogHelper.logDebug("Main", "Remote Source: " + remoteSourcePath);
            }
            // Any argument containing /AUTOMATION_64 sets the 64-bit install flag.
            if (Environment.GetCommandLineArgs().Select(c => c.ToUpper()).Any(c => c.Contains("/AUTOMATION_64")))
            {
                GlobalFlags.Victor64BitInstallOk = true;
            }

            LogHelper.log("Main", "ISO Configuration Detected: " + IsoHelper.GetIsoType());

            var opSystem = Environment.OSVersion;
            LogHelper.log("Main", "Detected operating system: " + opSystem + " (Major=" + opSystem.Version.Major + " Minor=" + opSystem.Version.Minor + ")");
            // A 32-bit OS is rejected before any further checks run.
            if (Environment.Is64BitOperatingSystem)
            {
                LogHelper.log("Main", "Detected 64-bit operating system.");
            }
            else
            {
                LogHelper.log("Main", "Detected 32-bit operating system. Dashboard aborted");
                MessageBox.Show(Dashboard.Properties.Resources.Setup32BitFailureMsg, Dashboard.Properties.Resources.SetupErrorTitle);
                Application.Current.Shutdown();
                return;
            }

            LogHelper.log("Main", $"Is Windows Server = {Global.IsWindowsServer()}");

            // Any major version below 10 aborts; the message names the OS using the ProductName
            // read from the registry.
            if (opSystem.Version.Major < 10)
            {
                LogHelper.log("Main", $"Dashboard aborted due to unsupported OS: {opSystem}");
                var regists = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
                MessageBox.Show(string.Format(Dashboard.Properties.Resources.SetupOSWarning, regists), Dashboard.Properties.Resources.Install, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                Application.Current.Shutdown();
                return;
            }

            // Missing .NET 3.5, or 3.5 without SP1, prompts only on Windows 10 with a build below
            // 17763. Cancel exits; OK, or any newer build, just logs and continues.
            if (!RegistryHelper.IsPresentNet35())
            {
                if (opSystem.Version.Major == 10 && opSystem.Version.Build < 17763)
                {
                    if (!MessageDialog.Show(Dashboard.Properties.Resources.DotNet35Warning, "Warning", MessageBoxButton.OKCancel))
                    {
                        Environment.Exit(0);
                    }
                }
                LogHelper.log("Main", ".Net 3.5 is not installed.");
            }
            else if (!RegistryHelper.IsPresentNet35SP1())
            {
                if (opSystem.Version.Major == 10 && opSystem.Version.Build < 17763)
                {
                    if (!MessageDialog.Show(Dashboard.Properties.Resources.DotNet35Warning, "Warning", MessageBoxButton.OKCancel))
                    {
                        Environment.Exit(0);
                    }
                }
                LogHelper.log("Main", ".Net 3.5 SP1 is not installed.");
            }

            // Unlike .NET 3.5, a missing .NET 4.8 always stops the dashboard.
            if (!RegistryHelper.isPresentNet48())
            {
                LogHelper.log("Main", ".Net 4.8 is not installed.");
                MessageBox.Show(Dashboard.Properties.Resources.DotNet48Missing, Dashboard.Properties.Resources.SetupErrorTitle);
                Application.Current.Shutdown();
                return;
            }

            var processHelper = new ProcessHelper();
            // The user is asked only once, on the first running process found, and that answer
            // applies to the rest; e.g. if two of these are running, one prompt and OK kills both.
            // A failed kill or a Cancel ends the process.
            var killProcesses = new[] { "ACVS.Enterprise.Server.Configuration", "LicenseManager", "ACVS.Enterprise.Client.Core.Host" };
            var processFound = false;
            var result = MessageBoxResult.OK;

            foreach (var prog in killProcesses)
            {
                var prc = processHelper.processRunning(prog);
                if (prc != null)
                {
                    if (!processFound)
                    {
                        result = MessageBox.Show(Dashboard.Properties.Resources.OkayToKillProcess, Dashboard.Properties.Resources.SetupErrorTitle, MessageBoxButton.OKCancel);
                        processFound = true;
                    }

                    if (result == MessageBoxResult.OK)
                    {
                        if (!processHelper.killProcess(prc))
                        {
                            LogHelper.log("Main: ", prc + "is running and failed to stop.");
                            MessageBox.Show(Dashboard.Properties.Resources.ApplicationsRunning, Dashboard.Properties.Resources.SetupErrorTitle);
                            Global.UserRequestedExit = true;
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        LogHelper.log("Main: ", prc + "is running and user selected to correct it manually.");
                        MessageBox.Show(Dashboard.Properties.Resources.ApplicationsRunning, Dashboard.Properties.Resources.SetupErrorTitle);
                        Global.UserRequestedExit = true;
                        Environment.Exit(0);
                    }
                }
            }

            // Logs each installed feature and whether the install media offers an upgrade, a
            // repair, or is absent; nothing here changes state.
            foreach (var currentFeature in DashboardComponents.Features.Values.Where(c => c.IsInstalled))
            {
                LogHelper.log("Main", $"Install Detected: {currentFeature.DisplayName} version {currentFeature.VersionInstalled}");
                // Used only to add an extra log line when the installed client is exactly this
                // version.
                var w0315BaseVersion = new Version("15.0.504.234");
                if (currentFeature.DisplayName == "victor Unified Client")
                {
                    if (currentFeature.VersionInstalled == w0315BaseVersion)
                        LogHelper.log("Main", "Detected Bucks Unified release 3.60 victor client v5.0");
                }

                if(currentFeature.InstallFileExists)
                {
                    if (currentFeature.InstallType == InstallTypes.Upgrade)
                    {
                        LogHelper.log("Main", $"                : Allowed upgrade to {currentFeature.VersionOnInstallMedia}");
                    }
                    if (currentFeature.InstallType == InstallTypes.Repair)
                    {
                        LogHelper.log("Main", $"                : Current version installed");
                    }
                }
                else
                {
                    LogHelper.log("Main", $"                : Install Media Not Present");

                }
            }

            // First throws if Features has no Freeswitch entry.
            var selectedFreeSWITCH = DashboardComponents.Features.First(c => (c.Key == Models.ComponentId.Freeswitch)).Value;
            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.Unified || IsoHelper.GetIsoType() == IsoHelper.IsoTypes.AllVictorOnly)
            {
                if (selectedFreeSWITCH != null && selectedFreeSWITCH.IsInstalled)
                {
                    if ((selectedFreeSWITCH.VersionInstalled == new Version("1.9.0.0")) || (selectedFreeSWITCH.VersionInstalled == new Version("1.10.5.0")))
                    {
                        if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled == false)
                        {
                            MessageBox.Show(Dashboard.Properties.Resources.InstallerDetectedOldFreeSWITCH, Dashboard.Properties.Resources.SetupErrorTitle);
                            Global.UserRequestedExit = true;
                            Environment.Exit(0);
                        }
                    }
                }
            }

            LogHelper.log("Main", $"Detected IIS, version is 7 or above: {IISHelper.IsIISInstalled()}");
            LogHelper.log("Main", $"IIS Service is running : {IISHelper.IsIISRuning()}");
            LogHelper.log("Main", $"Detected SQL Server Express : {SqlHelper.SqlServerExpressIsInstalled}");
            foreach (var integration in DashboardComponents.Integrations.Where(c => c.IsInstalled))
            {
                LogHelper.log("Main", $"Detected Integration: {integration.DisplayName} version {integration.VersionInstalled}");
            }

            SqlEnumerationHelper.GetSqlServers();

            // Reached only when every check has passed, so WPF's Startup event is raised only
            // then.
            base.OnStartup(e);
        }

        /// <summary>
        /// Creates the destination folder if needed and overwrites any existing file. Each failure
        /// is logged with its attempt number and retried at once, and the method returns false only
        /// after the third failure; e.g. one failure then a success logs one line and returns true.
        /// </summary>
        private bool CopyFile3Attempts(string sourceFile, string destinationFile)
        {
            for (int i = 1; i <= 3; ++i)
            {
                try
                {
                    //ensure the directory exists
                    var destDir = Path.GetDirectoryName(destinationFile);
                    if (!Directory.Exists(destDir))
                        Directory.CreateDirectory(destDir);

                    File.Copy(sourceFile, destinationFile, true);
                    break;
                }
                catch (Exception ex)
                {
                    LogHelper.log("Support DLL Copy", string.Format("file copy attempt {0}, unable to copy {1}: {2}", i, sourceFile, ex.Message));
                    if (i >= 3)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
