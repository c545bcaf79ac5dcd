using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Dashboard.Helpers;
using Dashboard.Properties;
using Dashboard.MsiWrapper;
using System.Web;
using Dashboard.Views;
using Microsoft.Deployment.WindowsInstaller;
using System.Security.Policy;

namespace Dashboard.Models
{
    /// <summary>
    /// Instances hold no fields of their own. All the state this class uses is static and
    /// process-wide, and so are the Windows Installer UI level and handler that Launch swaps in and
    /// then restores.
    /// </summary>
    public class LaunchManager
    {
        #region LData
        /// <summary>
        /// Turns off WOW64 file system redirection for the calling thread and stores the previous
        /// state through the ref argument. A 32-bit process needs this so that tools such as DISM
        /// resolve to the native 64-bit System32 binaries.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        /// <summary>
        /// Restores the redirection state that the disable call saved; the argument must be the
        /// value that call returned.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);
        #endregion

        #region Public Data
        /// <summary>
        /// Fixed once per process and exposed to command lines as %TIMESTAMP% by ReplaceVariables,
        /// so every log named with it in one run shares the same stamp. The hh and tt pair gives a
        /// 12-hour clock plus the culture's AM/PM designator.
        /// </summary>
        static readonly string TimeStamp = DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss-tt");
        /// <summary>
        /// Set to true when a step run through EnableDotNet351AsFeature or Launch ends with 3010 or
        /// 1641, and never cleared here. It therefore reports whether at least one step in the
        /// session asked for a reboot.
        /// </summary>
        public static bool RebootRequired = false;
        #endregion

        #region Private Data
        /// <summary>
        /// Kept in a static field so the delegate handed to MsiSetExternalUI stays reachable, and
        /// is not garbage-collected, while native Windows Installer code can still call it.
        /// </summary>
        private static MsiInstallUIHandler msiHandler;
        #endregion

        #region Public Functions
        /// <summary>
        /// Maps a component (and, for PREREQ, its prerequisite type) to a braced product code. Some
        /// cases are fixed GUIDs; the others are looked up by passing the given GUID to
        /// RegistryHelper.GetProductCode. Unlisted components and prerequisite types give an empty
        /// string, while a looked-up case whose helper result is empty gives "{}" instead.
        /// </summary>
        private static string GetProductCode(LaunchArgs launchArgs)
        {
            string productCode = string.Empty;

            switch (launchArgs.ComponentID)
            {
                case ComponentId.VictorClient:
                    // The helper result is wrapped in braces here, which is the form that msiexec
                    // /X and MsiReinstallProduct receive in Launch.
                    productCode = "{" + RegistryHelper.GetProductCode("{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}") + "}";//Get x64 product code
                    break;
                case ComponentId.OldCCURELanguagePack:
                    productCode = "{" + RegistryHelper.GetProductCode("{06D94FFC-7369-4BE5-9C26-713753190AB3}") + "}";//Get x64 product code
                    break;
                case ComponentId.VictorAutoUpdateClient:
                    // These three components use fixed product codes with no registry lookup, so a
                    // code is returned even when the product is not installed.
                    productCode = "{F64A803D-B2F3-41E1-8984-A2E6BBB43012}";
                    break;
                case ComponentId.VictorAutoUpdateServer:
                    productCode = "{142A4810-3478-4849-8B5B-7D1D895F65A4}";
                    break;
                case ComponentId.victorClientAutoUpdatePackage:
                    productCode = "{FB7E140F-838A-4A33-AE31-A643027613FE}";
                    break;
                case ComponentId.UnifiedLanguagePack:
                    productCode = "{" + RegistryHelper.GetProductCode("{77a01bcf-061f-4a19-865e-246814ce1744}") + "}";
                    break;
                case ComponentId.VictorWebClient:
                    productCode = "{" + RegistryHelper.GetProductCode("{06E5C676-62B9-47AC-96C5-2020E7E2728E}") + "}";
                    break;
                case ComponentId.VictorExpress:
                    productCode = "{" + RegistryHelper.GetProductCode("{1011e07c-a2a0-450d-9e62-29e592b3901a}") + "}";
                    break;
                case ComponentId.VictorWebService:
                    //Old VicWeb (5.51.335.2) Product Code {53199939-80FF-4059-8CF6-9B22417D3D7D}. VicWeb 5.52 has the new product code
                    productCode = "{" + RegistryHelper.GetProductCode("{9EE8202C-96C5-4C5F-B276-F350C116D096}") + "}";
                    break;
                case ComponentId.Freeswitch:
                    //Freeswitch  Upgrade Code {3AF7020B-1348-45E8-A0CF-80909D4EB421}
                    productCode = "{" + RegistryHelper.GetProductCode("{3AF7020B-1348-45E8-A0CF-80909D4EB421}") + "}";
                    break;
                case ComponentId.UninstCouchDB:
                    productCode = "{" + RegistryHelper.GetProductCode(MsiHelper.CouchDB_UpgradeCode) + "}";
                    break;

                // For PREREQ only the two prerequisite types below produce a code; every other
                // type falls through with an empty string.
                case ComponentId.PREREQ:
                    switch (launchArgs.PrereqType)
                    {
                        case PrerequisiteTypes.ADSDK:
                            productCode = "{" + RegistryHelper.GetProductCode("{DACEA32C-1EDB-48C9-B5B6-47B8F421727F}") + "}";
                            break;
                        case PrerequisiteTypes.IntellexApi:
                            productCode = "{E8637DCD-4E3F-4F61-8B75-72F258FF7D3D}";
                            break;
                        default:
                            break;
                    }
                    break;
            }
            return productCode;
        }
        /// <summary>
        /// Finds a localized transform for an .msi file and returns its path in quotes, ready to
        /// append as TRANSFORMS=. Any other extension, or no matching file, gives an empty string.
        /// Launch calls this before it quotes the file path, because the extension test here needs
        /// the bare path.
        /// </summary>
        private string GetLocalizedMstFilename(string filename)
        {
            LogHelper.log("MST Localization Search", "Starting");
            string mstFilename = string.Empty;
            // The dashboard's own file version names the cache subfolder, which keeps transforms
            // from different dashboard versions apart.
            string dashboardVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            string cachGlobalPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "InstallCache", dashboardVersion);
            if (Path.GetExtension(filename).Equals(".MSI", StringComparison.OrdinalIgnoreCase))
            {
                var rootMstFolder = Global.DashboardFolder;
                var msiFileName = Path.GetFileName(filename);
                var mstName = Path.ChangeExtension(msiFileName, ".mst");
                LogHelper.log("MST Localization Search", "Culture Name: " + CultureInfo.CurrentCulture.Name);
                // Example: culture fr-CA and file setup.msi give
                // <DashboardFolder>\fr-CA\setup.mst. If that file is absent, the next branch tries
                // <DashboardFolder>\fr\setup.mst.
                var fullMstFilename = Path.Combine(Path.Combine(rootMstFolder, CultureInfo.CurrentCulture.Name), mstName);
                LogHelper.log("MST Localization Search", "MST Filename: " + fullMstFilename);
                LogHelper.log("MST Localization Search", "MST cache folder: " + cachGlobalPath);

                if (File.Exists(fullMstFilename))
                {
                    mstFilename = fullMstFilename;
                }
                else //Get first 2 chars
                {
                    // Falls back to the two-letter language folder, so de-DE becomes de.
                    fullMstFilename = Path.Combine(Path.Combine(rootMstFolder, CultureInfo.CurrentCulture.Name.Substring(0, 2)), mstName);
                    LogHelper.log("MST Localization Search", "MST Filename: " + fullMstFilename);
                    if (File.Exists(fullMstFilename))
                    {
                        mstFilename = fullMstFilename;
                    }
                }

                // Non-empty only when one of the two candidate files exists.
                if (!string.IsNullOrWhiteSpace(mstFilename))
                {
                    try
                    {
                        LogHelper.log("MST Localization Search", "Localized MST found: " + mstFilename);
                        // The cache folder is under ProgramData\Renvenor\InstallCache\<dashboard
                        // file version>, so each dashboard version keeps its own copy.
                        var mstCachFilename = Path.Combine(cachGlobalPath, mstName);
                        LogHelper.log("MST Localization Search", "MST cache Filename: " + mstCachFilename);

                        if (!Directory.Exists(cachGlobalPath))
                        {
                            LogHelper.log("MST Localization", " Creating MST cache folder " + cachGlobalPath);
                            Directory.CreateDirectory(cachGlobalPath);
                        }
                        LogHelper.log("MST Localication Search", " Copying file " + mstFilename + " to " + mstCachFilename);
                        // Overwrites any earlier cached copy so the cache tracks the shipped
                        // transform; on success the cached path replaces the source path.
                        File.Copy(mstFilename, mstCachFilename, true);
                        mstFilename = mstCachFilename;
                    }
                    catch (Exception ex)
                    {
                        // A failed copy is only logged. mstFilename keeps the source path, so the
                        // transform is still used from the dashboard folder.
                        LogHelper.log("MST Localization Search", "error copying the file" + mstFilename + ", exception: " + ex.ToString());
                    }
                    // Registers the transform for this MSI name whether or not the copy succeeded.
                    // It receives the unquoted path, because the quotes are added only afterwards.
                    RegistryHelper.updateTransformReg(mstFilename, msiFileName);
                    // Quoted because the path can contain spaces and goes straight into a Windows
                    // Installer property string.
                    mstFilename = "\"" + mstFilename + "\"";
                }
                else
                {
                    LogHelper.log("MST Localization Search", "Localized MST not found");
                }
                LogHelper.log("MST Localization Search", "Finished");
            }
            return mstFilename;
        }

        /// <summary>
        /// Enables the .NET Framework 3.5 feature and returns the tool's exit code, or -99 if
        /// anything throws. DISM runs first, and any exit code other than 0, 3010 or 1641 triggers
        /// a second attempt with PowerShell Install-WindowsFeature, whose code is then the one
        /// returned.
        /// </summary>
        internal int EnableDotNet351AsFeature()
        {
            IntPtr OldValue = IntPtr.Zero;
            //Install .NET 3.5
            try
            {
                OperatingSystem hostOS = Environment.OSVersion;
                // Redirection stays off for the whole method so the DISM and PowerShell started
                // below resolve to the native binaries; the finally block turns it back on.
                Wow64DisableWow64FsRedirection(ref OldValue);
                // return value
                string outputStr = "";
                var proc = new Process();
                proc.StartInfo.FileName = "DISM";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.CreateNoWindow = true;
                string path = "";
                // Version 6.1 enables the feature with no /Source, so DISM uses its default
                // sources.
                if ((hostOS.Version.Major == 6) && (hostOS.Version.Minor == 1))
                {
                    // ReplaceVariables is applied twice, so the second pass expands any %VAR% text
                    // that the values from the first pass themselves contained.
                    proc.StartInfo.Arguments = ReplaceVariables(ReplaceVariables("/Online /Enable-Feature /FeatureName:NetFx3 /logpath:%ALLUSERSPROFILE%\\\\Renvenor\\\\InstallerTemp\\DISM351InstallLog.txt /loglevel:3 /norestart"));
                }
                else if (hostOS.Version.Major > 6 || (hostOS.Version.Major == 6 && hostOS.Version.Minor > 1))
                {
                    /*All operating system versions equal to or greater than Win8 and Windows 81
                     */
                    if (hostOS.Version.Major > 6 || (hostOS.Version.Major == 6 && hostOS.Version.Minor > 1))
                    {
                        // Installer content is looked up in the folder one level above the
                        // dashboard folder.
                        string parentFolder = Directory.GetParent(Global.DashboardFolder).FullName;
                        LogHelper.log("parentFolder ", parentFolder);
                        if (RegistryHelper.IsWindows11())
                        {   
                            LogHelper.log("The computer OS is Windows 11 ", "will use Windows 11 cab file. ");
                            string source = @"Prerequisites\Microsoft .NET Framework V3.5 SP1\Win11";
                            path = "\"" + Path.Combine(parentFolder, source) + "\"";
                        }
                        else if (RegistryHelper.IsWindows10() || RegistryHelper.IsServer("Windows Server 2016") || RegistryHelper.IsServer("Windows Server 2019"))
                        {
                            LogHelper.log("The computer OS is Windows 10 ", "will use Windows 10 cab file. ");
                            string source = @"Prerequisites\Microsoft .NET Framework V3.5 SP1";
                            // The ReleaseId value picks a subfolder for each release: a ReleaseId
                            // R gives <parent>\Prerequisites\Microsoft .NET Framework V3.5 SP1\R.
                            string win10ReleaseID = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId");
                            string win10source = Path.Combine(parentFolder, source, win10ReleaseID);

                            path = "\"" + win10source + "\"";
                        }
                        else
                        {
                            // The remaining 6.x versions use a cab named after the minor version,
                            // so 6.2 gives SXS6_2.cab and 6.3 gives SXS6_3.cab. The cab is
                            // expanded into the SXS folder under the temp path, and that folder
                            // becomes the DISM source.
                            string source = @"Prerequisites\Microsoft .NET Framework V3.5 SP1\" + "SXS6_" + hostOS.Version.Minor.ToString() + ".cab";
                            var srcPath = "\"" + Path.Combine(parentFolder, source) + "\"";
                            path = System.IO.Path.GetTempPath() + "SXS";
                            ExpandCabFile(srcPath, path);

                        }

                        // /All also enables parent features and /LimitAccess keeps DISM away from
                        // Windows Update, so the feature files must come from the /Source folder
                        // chosen above.
                        proc.StartInfo.Arguments =
                    ReplaceVariables(ReplaceVariables("/Online /Enable-Feature /FeatureName:NetFx3 /All /LimitAccess /logpath:\"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\\DISM351InstallLog.txt\" /loglevel:3 /norestart /Source:" + path));
                    }
                }

                LogHelper.log("EnableDotNet351AsFeature", proc.StartInfo.FileName + " " + proc.StartInfo.Arguments);

                // Output lines are joined with no separator, so the logged output is one run-on
                // string.
                proc.OutputDataReceived += (sender, args) => outputStr += args.Data;

                proc.Start();
                proc.BeginOutputReadLine();
                proc.WaitForExit();

                // make sure outputRead thread has finished it's job before we check return
                proc.CancelOutputRead();
                LogHelper.log("Return Output:", outputStr);

                int returnCode = proc.ExitCode;
                LogHelper.log("Exit Code:", returnCode.ToString(CultureInfo.InvariantCulture));
                // 3010 and 1641 are the Windows success codes for "reboot required" and "reboot
                // initiated"; they count as success and only set the flag.
                if (new[] { 3010, 1641 }.Contains(returnCode))
                {
                    RebootRequired = true;
                }
                else if (returnCode != 0)
                {
                    //if EnableDotNet351AsFeature failed as DISM, try EnableDotNet351AsFeature as the 2nd  way in Windows Server 2008 R2 
                    outputStr = string.Empty;

                    // The same Process object is reused with a new file name and arguments. The
                    // output handler keeps appending to outputStr, which is why the string was
                    // cleared just before.
                    proc.StartInfo.FileName = "powershell.exe";
                    proc.StartInfo.Arguments = string.Format("Install-WindowsFeature –name NET-Framework-Core -LogPath \"{0}\" ", ReplaceVariables(ReplaceVariables(@"%ALLUSERSPROFILE%\\Renvenor\\InstallerTemp\NET351InstallLog.txt")));

                    LogHelper.log("EnableDotNet351AsFeature", proc.StartInfo.FileName + " " + proc.StartInfo.Arguments);

                    proc.Start();
                    proc.BeginOutputReadLine();
                    proc.WaitForExit();

                    // make sure outputRead thread has finished it's job before we check return
                    proc.CancelOutputRead();
                    LogHelper.log("Return Output:", outputStr);

                    // This second exit code replaces the DISM code and is what the method returns.
                    returnCode = proc.ExitCode;
                    LogHelper.log("Exit Code:", returnCode.ToString(CultureInfo.InvariantCulture));

                    if (new[] { 3010, 1641 }.Contains(returnCode))
                    {
                        RebootRequired = true;
                    }
                }

                // Cleanup runs after either tool, and its failure is only logged, so it never
                // changes the returned code.
                try
                {
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        LogHelper.log("EnableDotNet351AsFeature", "Deleting SXS Temp Folder");
                        Directory.Delete(path,true);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.log("EnableDotNet351AsFeature", "Cleanup SXS Files failed" + ex.Message);
                }

                return returnCode;
            }
            catch (Exception e)
            {
                LogHelper.log("InstallDotNet351AsFeature", "Exception occured: " + e.Message);
                // -99 signals that an exception, not the tool, ended the attempt.
                return -99;
            }
            finally
            {
                // Reverts only when the disable call stored a non-zero previous state.
                if (OldValue != IntPtr.Zero)
                {
                    Wow64RevertWow64FsRedirection(OldValue);
                }
            }
        }

        /// <summary>
        /// Publishes UIROOT (the dashboard folder) and TIMESTAMP into this process's environment,
        /// then expands every %NAME% token against that environment. For example,
        /// "%UIROOT%\Logs\%TIMESTAMP%.log" becomes the dashboard folder followed by \Logs\ and the
        /// run's stamp. Names that are not defined are left exactly as typed.
        /// </summary>
        internal static string ReplaceVariables(string commandLine)
        {
            // Setting the variables at process scope also passes them to child processes started
            // afterwards through inherited environment.
            Environment.SetEnvironmentVariable("UIROOT", Global.DashboardFolder, EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable("TIMESTAMP", TimeStamp, EnvironmentVariableTarget.Process);
            commandLine = Environment.ExpandEnvironmentVariables(commandLine);
            return commandLine;
        }

        /// <summary>
        /// Get location of source installer
        /// </summary>
        /// <returns>a string containing the location, or empty string if not found</returns>
        public string GetInstallSource(ComponentId componentID, PrerequisiteTypes prereqType)
        {
            // The raw helper result is kept without braces here; the braces are added when the
            // Uninstall key path is built below.
            string productCode = null;
            switch (componentID)
            {
                case ComponentId.VictorClient:
                    productCode = RegistryHelper.GetProductCode("{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}");//Get x64 product code
                    // legacy uses 06D94FFC-7369-4BE5-9C26-713753190AB3
                    break;
                case ComponentId.UnifiedLanguagePack:
                    productCode = RegistryHelper.GetProductCode("{06D94FFC-7369-4BE5-9C26-713753190AB3}");
                    break;
                case ComponentId.VictorAutoUpdateClient:
                    productCode = RegistryHelper.GetProductCode("{F64A803D-B2F3-41E1-8984-A2E6BBB43012}");
                    break;
                case ComponentId.PREREQ:
                    if (prereqType == PrerequisiteTypes.ADSDK)
                    {
                        productCode = RegistryHelper.GetProductCode("{6AC81125-8485-463D-9352-3F35A2508C11}"); //UpgradeCode for 15.2 AD SDK
                    }
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(productCode))
            {
                // The product's Uninstall entry stores, in its InstallSource value, the folder the
                // installer ran from. A missing value gives an empty string, the same as an
                // unlisted component.
                string productIDPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + productCode + "}";
                string installSourcePath = RegistryHelper.GetRegString(productIDPath, "InstallSource");
                if (!string.IsNullOrEmpty(installSourcePath))
                {
                    return installSourcePath;
                }
                else
                {
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Launch an installer, uninstaller or msi
        /// </summary>
        /// <returns>return code of the install and the log file location</returns>
        public (int, string) Launch(LaunchArgs launchArgs)
        {
            ProcessStartInfo startInfo = null;
            // The file path is expanded first so the extension checks and the transform lookup see
            // the real path; it is quoted only after GetLocalizedMstFilename has run.
            var filePath = ReplaceVariables(launchArgs.File);
            string mstFilename = this.GetLocalizedMstFilename(filePath);
            filePath = "\"" + filePath + "\"";
            // printCmdArgs tracks the arguments for logging, built with passwords masked.
            string printCmdArgs = string.Empty;

            IntPtr OldValue = IntPtr.Zero;

            try
            {
                startInfo = new ProcessStartInfo();
                startInfo.Verb = "runas";
                startInfo.UseShellExecute = false;
                // Standard output is redirected so it can be collected and logged after the
                // process ends.
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;

                //Before upgrade, we need to check if Service's server type got changed
                if (launchArgs.ComponentID == ComponentId.VictorApplicationServer && launchArgs.InstallType == InstallTypes.Upgrade)
                {
                    // Runs before the argument string is built, so the registry reflects the SQL
                    // server's current role when the upgrade starts. Its return value is always 0
                    // and is ignored.
                    UpdateServerTypeInRegistry();
                }

                // Silent arguments are used whenever they are present; the non-silent template
                // applies only when the silent one is null or empty.
                if (!string.IsNullOrEmpty(launchArgs.SilentCmdArguments))
                {

                    // A template containing {0} receives the parameter string at that spot through
                    // string.Format, so any other braces in it must be escaped; without {0} the
                    // parameters are appended after a space. Example: "/qn {0} /l*v x.log" with
                    // parameters "A=1 B=2" gives "/qn A=1 B=2 /l*v x.log".
                    if (launchArgs.SilentCmdArguments.Contains("{0}"))
                    {
                        startInfo.Arguments = string.Format(launchArgs.SilentCmdArguments, GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, false));
                    }
                    else
                    {
                        startInfo.Arguments = launchArgs.SilentCmdArguments + " " + GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, false);
                    }

                    if (launchArgs.SilentCmdArguments.Contains("{0}"))
                    {
                        // Built the same way but with hidePasswords set, so password values appear
                        // as asterisks in the logged copy.
                        printCmdArgs = string.Format(launchArgs.SilentCmdArguments, GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, true));
                    }
                    else
                    {
                        printCmdArgs = launchArgs.SilentCmdArguments + " " + GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, true);
                    }
                }
                else
                {
                    // NonSilentCmdArguments must not be null here; a null template throws, and the
                    // outer catch returns that exception's HResult.
                    if (launchArgs.NonSilentCmdArguments.Contains("{0}"))
                    {
                        startInfo.Arguments = string.Format(launchArgs.NonSilentCmdArguments, GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, false));
                    }
                    else
                    {
                        startInfo.Arguments = launchArgs.NonSilentCmdArguments + " " + GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, false);
                    }

                    if (launchArgs.NonSilentCmdArguments.Contains("{0}"))
                    {
                        printCmdArgs = string.Format(launchArgs.NonSilentCmdArguments, GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, true));
                    }
                    else
                    {
                        printCmdArgs = launchArgs.NonSilentCmdArguments + " " + GetParameterString(launchArgs.ComponentID, launchArgs.InstallType, true);
                    }
                }
                // Only the real arguments get %VAR% expansion; printCmdArgs keeps the tokens as
                // written.
                startInfo.Arguments = ReplaceVariables(startInfo.Arguments);
                // The log file name is read from the expanded arguments, so a log path written
                // with %VAR% is resolved before it is parsed.
                launchArgs.LogFile = GetInstallLogFile(startInfo.Arguments);
                //For installations, start Installer
                if (Path.GetExtension(launchArgs.File).Equals(".MSI", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Install and upgrade path for MSIs, which covers every install type except
                    // Remove and Repair.
                    if (launchArgs.InstallType != InstallTypes.Remove && launchArgs.InstallType != InstallTypes.Repair)
                    {
                        // The logged line names the MSI before its arguments, because the
                        // in-process call below receives the file separately.
                        printCmdArgs = filePath + " " + printCmdArgs;

                        var specificVictorClient1523299= new Version("15.0.504.234");
                        var victorclientUpgradeCodeVersionFinder = new VictorClientVersionFinder();
                        // The client version currently installed on the machine decides whether
                        // the extra reinstall mode is added.
                        Version vcVersion = victorclientUpgradeCodeVersionFinder.GetVictorClientVersion();

                        // Exact match only: REINSTALLMODE=amus is added to the client MSI only
                        // when the installed client is exactly version 15.0.504.234.
                        if (filePath.Contains("victorClient.msi") && vcVersion.Equals(specificVictorClient1523299))
                        {
                            startInfo.Arguments += " REINSTALLMODE=amus";
                            printCmdArgs += " REINSTALLMODE=amus";
                        }

                        if (!string.IsNullOrWhiteSpace(mstFilename))
                        {
                            // The transform path is already quoted by GetLocalizedMstFilename, so
                            // a path with spaces stays one value.
                            startInfo.Arguments += " TRANSFORMS=" + mstFilename;
                            printCmdArgs += " TRANSFORMS=" + mstFilename;
                        }

                        if (filePath.Contains("RenvenorUpdateFileServer.msi"))
                        {
                            // First throws if no WanAddress parameter exists, and the outer catch
                            // then ends the launch with that exception's HResult.
                            if (!string.IsNullOrEmpty(ParamComponents.Parameters.First(c => c.Name == ParameterNames.WanAddress).Value))
                            {
                                startInfo.Arguments += " WAN_IP_ADDRESS=\"" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.WanAddress).Value + "\"";
                                printCmdArgs += " WAN_IP_ADDRESS=\"" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.WanAddress).Value + "\"";
                            }

                            if (!string.IsNullOrEmpty(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value))
                            {
                                // The value is tested on the first install-directory parameter but
                                // read from the one that also has an IncUpdateRepository format,
                                // so both entries must exist or First throws.
                                startInfo.Arguments += " INSTALL_LOCATION=\"" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.IncUpdateRepository)).Value + "\"";
                                printCmdArgs += " INSTALL_LOCATION=\"" + ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.IncUpdateRepository)).Value + "\"";
                            }
                        }

                        if (filePath.Contains("apache-couchdb-3.1.1.msi"))
                        {
                            // The apache-couchdb-3.1.1.msi file is sent to an external msiexec
                            // with its own /i, /qn and an install folder under %SYSTEMDRIVE%. The
                            // execution step below routes this file to a child process rather than
                            // the in-process call.
                            startInfo.Arguments += "/i " + filePath + " /qn APPLICATIONFOLDER=" + Environment.ExpandEnvironmentVariables(Path.Combine(@"%SYSTEMDRIVE%", "CouchDB")) + " INSTALLSERVICE=1 " + "/norestart ";
                            startInfo.FileName = "msiexec.exe";
                        }
                    }
                    else if (launchArgs.InstallType == InstallTypes.Repair && launchArgs.PrereqType == PrerequisiteTypes.IntellexApi)
                    {
                        // An IntellexApi repair replaces the arguments with a full repair flag
                        // set. The execution step below still repairs through MsiReinstallProduct,
                        // which works from the product code and not from these arguments.
                        startInfo.Arguments = "/fa /qn /norestart";
                    }
                    else //Uninstall
                    {
                        // Reached for removals and for repairs other than IntellexApi. Because MSI
                        // repairs run through MsiReinstallProduct below, the arguments built here
                        // take effect for removals, where they become Windows Installer property
                        // assignments.
                        if (launchArgs.ComponentID == ComponentId.VictorApplicationServer)
                        {
                            if (launchArgs.InstallType == InstallTypes.Remove)
                            {
                                // DropDatabasesOnUninstall chooses 1 or 0 for SQL_SCRIPTS_DROPALL
                                // here; VictorExpress receives the same choice as DROP_DATABASES.
                                if (launchArgs.DropDatabasesOnUninstall == true)
                                {
                                    startInfo.Arguments = "Remove=ALL SQL_SCRIPTS_DROPALL=1 ";
                                    printCmdArgs = "Remove=ALL SQL_SCRIPTS_DROPALL=1 ";
                                }
                                else
                                {
                                    startInfo.Arguments = "Remove=ALL SQL_SCRIPTS_DROPALL=0 ";
                                    printCmdArgs = "Remove=ALL SQL_SCRIPTS_DROPALL=0 ";
                                }
                            }
                        }
                        else if (launchArgs.ComponentID == ComponentId.VictorExpress)
                        {
                            if (launchArgs.InstallType == InstallTypes.Remove)
                            {
                                if (launchArgs.DropDatabasesOnUninstall == true)
                                {
                                    startInfo.Arguments = "Remove=ALL DROP_DATABASES=1 ";
                                    printCmdArgs = "Remove=ALL DROP_DATABASES=1 ";
                                }
                                else
                                {
                                    startInfo.Arguments = "Remove=ALL DROP_DATABASES=0 ";
                                    printCmdArgs = "Remove=ALL DROP_DATABASES=0 ";
                                }
                            }
                        }
                        else if (launchArgs.ComponentID == ComponentId.UninstNodeJS_127 ||
                                 launchArgs.ComponentID == ComponentId.UninstAccessDB)
                        {
                            // For these two components the removal property is placed in front of
                            // the arguments built from the template, which are kept.
                            startInfo.Arguments = "Remove=ALL" + startInfo.Arguments;
                            printCmdArgs = startInfo.Arguments;
                        }
                        else
                        {
                            startInfo.Arguments = "Remove = ALL";
                            printCmdArgs = "Remove = ALL";
                        }

                        // FileName appears in the logged command line; the in-process MSI call
                        // below does not use it.
                        startInfo.FileName = "msiexec.exe";
                    }
                }
                else if (Path.GetExtension(launchArgs.File).Equals(".MSP", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Patches run as msiexec /p with the quoted .msp path followed by the template
                    // arguments, which get one more expansion pass.
                    startInfo.Arguments = "/p " + filePath + " " + ReplaceVariables(startInfo.Arguments);
                    startInfo.FileName = "msiexec.exe";
                }
                //For MSI uninstall, will use the ProductCode from system find the MSI installer to start uninstall
                else
                {
                    LogHelper.log("LaunchManager ", string.Format("LaunchArgs, ComponentID: {0}", launchArgs.ComponentID));
                    // For the UninstCouchDB entry, a file other than msiexec gets its path and
                    // /SILENT added to the arguments. When the file is msiexec itself, the install
                    // type is forced to Remove so the uninstall branch below builds the msiexec /X
                    // command from the product code.
                    if (launchArgs.ComponentID == ComponentId.UninstCouchDB)
                    {
                        if (!filePath.Contains("msiexec.exe"))
                        {
                            startInfo.Arguments += filePath + " " + "/SILENT ";
                        }
                        else
                        {
                            launchArgs.InstallType = InstallTypes.Remove;
                        }

                        startInfo.FileName = "msiexec.exe";

                        LogHelper.log("LaunchManager ", "Uninstall COuchDB, " + startInfo.Arguments);
                    }

                    // Other files are started directly from the expanded file path.
                    startInfo.FileName = filePath;
                    if (launchArgs.InstallType != InstallTypes.Remove)//Installation
                    {
                        if (launchArgs.ComponentID == ComponentId.PREREQ && launchArgs.PrereqType== PrerequisiteTypes.BrandingTool)
                        {
                            // The branding tool runs from <install
                            // directory>\victorClient\branding, and filePath is rebuilt to point
                            // at the same file name in that folder.
                            var renvenorInstallDirectory = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
                            startInfo.WorkingDirectory = Path.Combine(renvenorInstallDirectory, "victorClient", "branding");
                            filePath = "\"" + Path.Combine(renvenorInstallDirectory, "victorClient", "branding") + "\\" + Path.GetFileName(launchArgs.File) + "\"";
                        }
                        if (filePath.Contains("ADSDKRedist32_64.exe"))
                        {
                            var adsdkVersionFinder= new ADSDKVersionFinder();
                            Version adsdkVersion = adsdkVersionFinder.GetADSDKRedistVersion();
                            if (adsdkVersion != new Version(0, 0, 0, 0) && adsdkVersion.Major < 15)
                            {
                                var adsdk14_53_ReinstallString = " SET_REINSTALLMODE=amus";
                                startInfo.Arguments += adsdk14_53_ReinstallString;
                                printCmdArgs += adsdk14_53_ReinstallString;
                            }
                        }
                    }
                    else//Uninstall
                    {
                        // Language pack 3.52 is removed through its own setup program's quiet
                        // uninstall string rather than msiexec; only builds 1162.405 and 1158.403
                        // map to a known uninstall key.
                        if (launchArgs.ComponentID == ComponentId.UnifiedLanguagePack && DashboardComponents.FeatureLanguagePack.VersionInstalled.Major == 3 && DashboardComponents.FeatureLanguagePack.VersionInstalled.Minor == 52)
                        
                        {
                            string unifiedLanguagePackExe = null;
                            var versionInstalled = DashboardComponents.FeatureLanguagePack.VersionInstalled;

                            string uninstallKey = null;
                            if (versionInstalled.Build==1162 && versionInstalled.Revision == 405)
                                uninstallKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{612c2cdc-3d20-47da-8fa6-0f50acbc585e}";
                            else if (versionInstalled.Build == 1158 && versionInstalled.Revision == 403)
                                uninstallKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{b3f19e7f-4b5e-4f1d-8d70-7eb339339e83}";
                            
                            if (!string.IsNullOrEmpty(uninstallKey))
                                unifiedLanguagePackExe = RegistryHelper.GetRegString(uninstallKey,"QuietUninstallString");
                            
                            // Without an uninstall string nothing runs and (0, empty) is returned,
                            // so the step counts as a successful removal.
                            if (string.IsNullOrEmpty(unifiedLanguagePackExe))
                            {
                                LogHelper.log("Launch UnifiedLanguagePack uninstall", "No uninstall string found, UnifiedLanguagePack 3.52 GOLD not installed");
                                return (0,string.Empty);
                            }
                            // Splitting on quotes turns "\"C:\...\setup.exe\" /remove" into an
                            // empty string, the executable path and " /remove". With fewer than
                            // three parts, FileName and Arguments keep the values set earlier.
                            string[] ULP = unifiedLanguagePackExe.Split('"');
                            if(ULP.Count() >= 3) //{"C:\ProgramData\{612C2CDC-3D20-47DA-8FA6-0F50ACBC585E}\setup.exe" /remove}
                            {
                                startInfo.FileName = ULP[1];
                                startInfo.Arguments = ULP[2];
                            
                            }
                        }
                        else
                        {
                            string productCode = null;
                            // Uses the braced product code, which is "{}" when the registry lookup
                            // returned nothing.
                            productCode = GetProductCode(launchArgs);
                            if (launchArgs.ComponentID == ComponentId.VictorExpress)
                            {
                                if (launchArgs.InstallType == InstallTypes.Remove)
                                {
                                    if (launchArgs.DropDatabasesOnUninstall == true)
                                    {
                                        // A VictorExpress removal passes its database choice as a
                                        // property on the msiexec /x line.
                                        startInfo.Arguments = "/x " + productCode + " /qn DROP_DATABASES=1 ";
                                        printCmdArgs = "/x " + productCode + " /qn DROP_DATABASES=1 ";
                                    }
                                    else
                                    {
                                        startInfo.Arguments = "/x " + productCode + " /qn DROP_DATABASES=0 ";
                                        printCmdArgs = "/x " + productCode + " /qn DROP_DATABASES=0 ";
                                    }
                                }
                            }
                            else
                            {
                                // Every other component gets a quiet msiexec /X with the product
                                // code, and the template arguments are discarded.
                                startInfo.Arguments = "/X" + productCode + " /qn";
                            }
                            startInfo.FileName = "msiexec.exe";
                        }
                        LogHelper.log("LaunchManager", "Uninstalling " + launchArgs.ComponentID);
                    }
                }

                // Logged before anything runs, including simulated runs.
                LogHelper.log("LaunchManager", startInfo.FileName + " " + printCmdArgs);

                // Simulation waits two seconds and reports success without running anything or
                // touching RebootRequired.
                if (GlobalFlags.SimulateInstall)
                {
                    Thread.Sleep(2000);
                    return (0,string.Empty);
                }
                else if (!Path.GetExtension(launchArgs.File).Equals(".MSI", StringComparison.InvariantCultureIgnoreCase) || filePath.Contains("apache-couchdb-3.1.1.msi"))
                {
                    string outputStr = string.Empty;
                    Process proc = new Process { StartInfo = startInfo };
                    // The launch's working folder applies only when UseWorkingFolder is set, and
                    // it overrides the branding folder chosen earlier.
                    if (launchArgs.WorkingFolder != null && launchArgs.UseWorkingFolder )
                    {
                        proc.StartInfo.WorkingDirectory = launchArgs.WorkingFolder;
                    }
                    proc.OutputDataReceived += (sender, args) => outputStr += args.Data;

                    proc.Start();
                    proc.BeginOutputReadLine();
                    proc.WaitForExit();

                    LogHelper.log("Return Output:", outputStr);

                    int returnCode = proc.ExitCode;
                    LogHelper.log("Exit Code:", returnCode.ToString(CultureInfo.InvariantCulture));

                    // 1618 means another Windows Installer operation is already running. The
                    // launch waits one second and tries once more, and the second exit code
                    // becomes the result.
                    if (returnCode == 1618)
                    {
                        Thread.Sleep(1000);
                        LogHelper.log("Retry:  ", "last attempt failed ERROR_INSTALL_ALREADY_RUNNING");
                        proc.Start();
                        proc.BeginOutputReadLine();
                        proc.WaitForExit();

                        LogHelper.log("Return Output:", outputStr);

                        returnCode = proc.ExitCode;
                        LogHelper.log("Exit Code:", returnCode.ToString(CultureInfo.InvariantCulture));
                    }

                    if (new[] { 3010, 1641 }.Contains(returnCode))
                    {
                        RebootRequired = true;
                    }
                    // Child-process launches return an empty log path; the log name parsed from
                    // the arguments stays in launchArgs.LogFile.
                    return (returnCode,string.Empty);
                }
                else
                {
                    IntPtr ap = IntPtr.Zero;
                    // The internal UI drops to a progress-only level for this call. The previous
                    // level is returned here and restored in the finally block, because the
                    // setting applies to the whole process.
                    MsiInstallUILevel oldLevel = MsiInterop.MsiSetInternalUI(MsiInstallUILevel.None | MsiInstallUILevel.ShowProgress, ref ap);
                    MsiInstallUIHandler oldHandler = null;
                    try
                    {
                        //if this is normal installation set the UI callback function
                        if (!Global.HasFeaturesInCommandLine())
                        {
                            // The handler is created on the WPF dispatcher thread because it walks
                            // the main window's visual tree to find the InstallationPage whose
                            // _OnExternalUI receives progress messages.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                msiHandler = new MsiInstallUIHandler(Global.FindChildren<InstallationPage>(Application.Current.MainWindow).FirstOrDefault()._OnExternalUI);
                                // The previous handler is kept so the finally block can put it
                                // back.
                                oldHandler = MsiInterop.MsiSetExternalUI(msiHandler, MsiInstallLogMode.ExternalUI, IntPtr.Zero);
                            }));
                        }
                        string fullinslogPath = string.Empty;
                        //if LogPath is defined, activate internal verbose logging. Additionally ask runtime to append new data to the log using the append attribute.
                        if (!String.IsNullOrEmpty(launchArgs.LogFileLocation))
                        {
                            // The log path first gets system variable expansion and then
                            // UIROOT/TIMESTAMP expansion. Append adds to an existing file instead
                            // of replacing it.
                            fullinslogPath = ReplaceVariables(Environment.ExpandEnvironmentVariables(launchArgs.LogFileLocation));
                            MsiInterop.MsiEnableLog(MsiInstallLogMode.Verbose, fullinslogPath, MsiLogAttribute.Append);
                        }
                        MsiError returnCode;
                        if (launchArgs.InstallType == InstallTypes.Repair)
                        {
                            //Finding Product Code from windows registry.
                            string productCode = GetProductCode(launchArgs);
                            if (!string.IsNullOrEmpty(productCode))
                            {
                                // A repair works on the installed product by its code, so neither
                                // the MSI file nor the built arguments are used.
                                returnCode = MsiInterop.MsiReinstallProduct(productCode, MsiReinstallMode.Repair);
                            }
                            else
                            {
                                returnCode = MsiError.InstallFailure;
                                LogHelper.log("LaunchManager", "Couldn't find product code to run repair");
                            }
                        }
                        else
                        {
                            // Install, upgrade and removal pass the MSI path and the built
                            // property string, for example "Remove=ALL DROP_DATABASES=0 " for a
                            // VictorExpress removal.
                            returnCode = MsiInterop.MsiInstallProduct(launchArgs.File, startInfo.Arguments);
                        }

                        var intreturnCode = (int)returnCode;
                        LogHelper.log("Exit Code:", intreturnCode.ToString(CultureInfo.InvariantCulture) + " " + returnCode.ToString());

                        // The same single retry on 1618 as the child-process path, repeating
                        // whichever call was made first.
                        if (intreturnCode == 1618)
                        {
                            Thread.Sleep(1000);
                            LogHelper.log("Retry:  ", "last attempt failed ERROR_INSTALL_ALREADY_RUNNING");
                            intreturnCode = launchArgs.InstallType == InstallTypes.Repair
                                ? (int)MsiInterop.MsiReinstallProduct(GetProductCode(launchArgs), MsiReinstallMode.Repair)
                                : (int)MsiInterop.MsiInstallProduct(launchArgs.File, startInfo.Arguments);
                            LogHelper.log("Exit Code:", intreturnCode.ToString(CultureInfo.InvariantCulture));
                        }
                        if (new[] { 3010, 1641 }.Contains(intreturnCode))
                        {
                            RebootRequired = true;
                        }
                        // The in-process path is the only one that returns the verbose log path,
                        // which is empty when LogFileLocation was not set.
                        return (intreturnCode, fullinslogPath);
                    }
                    catch (Exception e)
                    {
                        // The failure is logged under this object's type name together with the
                        // masked command line, and the exception's HResult becomes the exit code.
                        string message = $"{e.Message}\n\n\nWhile installing {filePath + " " + printCmdArgs}";
                        LogHelper.log(ToString(), message);
                        return (e.HResult,string.Empty);
                    }
                    finally
                    {
                        //return back to orginal UI mode to the previous state after installation done
                        if (oldHandler != null)
                        {
                            // Reinstalls the earlier handler and turns off external UI message
                            // delivery for this call.
                            MsiInterop.MsiSetExternalUI(oldHandler, MsiInstallLogMode.None, IntPtr.Zero); // set back to previous value
                        }
                        // Runs even when the install threw, so the progress-only level never
                        // outlives this launch.
                        MsiInterop.MsiSetInternalUI(oldLevel, ref ap);
                    }
                }
            }
            catch (Exception e)
            {
                // The outer catch covers argument building and child-process launches, and it
                // returns the exception's HResult in the same way.
                string message = $"{e.Message}\n\n\nWhile installing {filePath + " " + printCmdArgs}";
                LogHelper.log(ToString(), message);
                return (e.HResult, string.Empty);
            }
            finally
            {
                if (OldValue != IntPtr.Zero)
                {
                    Wow64RevertWow64FsRedirection(OldValue);
                }
            }
        }

        /// <summary>
        /// Silently uninstalls the product found through the given GUID, using msiexec with a
        /// verbose log under %ALLUSERSPROFILE%. It returns true when the product is absent or
        /// msiexec ends with 0 or 1, and false on any other code or on an exception.
        /// </summary>
        public bool removeLegacyWebClient()
        {
            try
            {
                string productCode = "{" + RegistryHelper.GetProductCode("{53199939-80FF-4059-8CF6-9B22417D3D7D}") + "}";
                // If the ProductCode is not present we will get back string.empty. This is okay because if the user passes us
                // just an empty guid, we will throw an exception causing a failure. This way, we will be able to move on to the
                // next install line item.
                if (productCode == "{}")
                {
                    return true;
                }
                var startInfo = new ProcessStartInfo
                {
                    Verb = "runas",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    Arguments = "/X" + productCode + " /qn /l*v " + Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Renvenor\InstallerTemp\WebClientUninstall.log"),
                    FileName = "msiexec.exe"
                };

                var proc = new Process { StartInfo = startInfo };
                proc.StartInfo.WorkingDirectory = null;
                string outputStr = "";
                proc.OutputDataReceived += (sender, args) => outputStr += args.Data;

                LogHelper.log("removeLegacyWebClient", proc.StartInfo.FileName + " " + proc.StartInfo.Arguments);

                proc.Start();
                proc.BeginOutputReadLine();
                proc.WaitForExit();

                LogHelper.log("Return Output:", outputStr);

                int returnCode = proc.ExitCode;
                LogHelper.log("Exit Code:", returnCode.ToString(CultureInfo.InvariantCulture));

                // Catch the result of 0 which means there are no matching ProductCodes.
                if ((returnCode == 1) || (returnCode == 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception, including a failed process start, counts as failure instead of
                // propagating to the caller.
                return false;
            }
        }

        // Expands Windows Server 2008 R2 cab file to a folder
        private bool ExpandCabFile(string cabFile, string destDir)
        {
            try
            {
                // The destination is created while its path is still unquoted; quotes are added
                // afterwards, only for the command line.
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }

                // Quotes are added only when missing, so callers can pass either form;
                // EnableDotNet351AsFeature passes the cab already quoted and the destination bare.
                if (!destDir.StartsWith("\""))
                {
                    destDir = "\""+ destDir +"\"";
                }

                if (!cabFile.StartsWith("\""))
                {
                    cabFile = "\"" + cabFile + "\"";
                }

                // Runs expand with -F:* to extract every file in the cab into the destination
                // folder.
                var startInfo = new Process
                {
                    StartInfo = { FileName = "expand", Arguments = cabFile + " -F:* " + destDir, CreateNoWindow = true, RedirectStandardOutput = true, UseShellExecute = false}
                };

                string outputStr = "";
                startInfo.OutputDataReceived += (sender, args) => outputStr += args.Data;

                LogHelper.log("ExpandCabFile", startInfo.StartInfo.FileName + " " + startInfo.StartInfo.Arguments);

                startInfo.Start();
                startInfo.BeginOutputReadLine();
                startInfo.WaitForExit();

                LogHelper.log("Return Output:", outputStr);

                int returnCode = startInfo.ExitCode;
                LogHelper.log("Exit Code:", returnCode.ToString(CultureInfo.InvariantCulture));

                // Exit codes 0 and 1 count as success; any other code, or an exception, returns
                // false.
                if ((returnCode == 1) || (returnCode == 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the parameter part of a command line from every ParamComponents entry that has a
        /// format for CompID, in list order, skipping blank values and the admin password re-entry.
        /// Each entry's format is applied to its value followed by a trailing space.
        /// OffloadServerSerial gets no trailing space and OffloadServerPassword gets a leading ";",
        /// so when the serial comes just before the password they form one token. Example: serial
        /// format "S={0}" with value "ABC", then password format "{0}" with value "x", give
        /// "S=ABC;x", or "S=ABC;**********" when hidePasswords is set.
        /// </summary>
        private static string GetParameterString(ComponentId CompID, InstallTypes installType, bool hidePasswords)
        {
            var parametersStringList = new StringBuilder();
            var parameters = ParamComponents.Parameters.Where(c => c.ComponentFormat.ContainsKey(CompID));
            foreach (Parameter param in parameters)
            {
                //Exclude Reenter Password
                if (!string.IsNullOrWhiteSpace(param.Value) && !param.Name.Equals(ParameterNames.VictorWebClientAdminPasswordReenter))
                {
                    var separater = param.Name == ParameterNames.OffloadServerPassword ? ";" : "";
                    var tailSeparator = param.Name == ParameterNames.OffloadServerSerial ? "" : " ";

                    var value = hidePasswords && param.IsPassword ? "**********" : param.Value;
                    // The format string is the component-specific format plus the tail separator,
                    // so it must contain {0} and escape any other braces.
                    parametersStringList.Append(separater + string.Format(param.ComponentFormat[CompID] + tailSeparator, value));
                }
            }
            // Trim removes the trailing space left by the last entry.
            return parametersStringList.ToString().Trim();
        }
        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// Asks SqlHelper what role the configured SQL server has and writes matching AppServer and
        /// ServerType strings under the setup registry key: MAS gives 1 and 2, SAS gives 2 and 2,
        /// Standalone gives 0 and 1. An Unknown type writes nothing, a failed write is only logged,
        /// and the method always returns 0.
        /// </summary>
        public int UpdateServerTypeInRegistry()
        {
            // Picks the SQL server parameter that has no VictorExpress format. First throws if
            // there is none; that exception is not caught here, and Launch's catch then ends the
            // launch.
            var mssqlServerName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();
            var registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup";
            var sqlServerType = SqlHelper.GetServerType(mssqlServerName);
            if (sqlServerType != ServerTypes.Unknown)
            {
                try
                {
                    switch (sqlServerType)
                    {
                        case ServerTypes.MAS:
                            RegistryHelper.SetRegString(registryPath, "AppServer", "1");
                            RegistryHelper.SetRegString(registryPath, "ServerType", "2");
                            break;
                        case ServerTypes.SAS:
                            RegistryHelper.SetRegString(registryPath, "AppServer", "2");
                            RegistryHelper.SetRegString(registryPath, "ServerType", "2");
                            break;
                        case ServerTypes.Standalone:
                            RegistryHelper.SetRegString(registryPath, "AppServer", "0");
                            RegistryHelper.SetRegString(registryPath, "ServerType", "1");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.log("UpdateServerTypeInRegistry", string.Format("Failed to set the server type {0} in the registry {1}. Error {2}", sqlServerType.ToString(), registryPath, ex.Message));
                }
            }
            return 0;
        }
        #endregion
        #region LButtonHandlers
        /// <summary>
        /// Extracts a log file path from a command line by taking the text from the first "c:\" to
        /// the last ".log", both matched without regard to case. Example: "/qn /l*v
        /// C:\Windows\Temp\app.log" gives "C:\Windows\Temp\app.log", where the +4 keeps the ".log"
        /// suffix. Only paths on drive C are found, and a command line with no ".log" gives an
        /// empty string.
        /// </summary>
        private string GetInstallLogFile(string cmdArgs)
        {
            string installLogFilename = string.Empty;
            if (!string.IsNullOrEmpty(cmdArgs))
            {
                try
                {
                    int startPos = cmdArgs.IndexOf("c:\\", StringComparison.CurrentCultureIgnoreCase);
                    //c:\Windows\Temp\SETP_VicApp_20150908103932_5.0.0.0.log
                    int endPos = cmdArgs.LastIndexOf(".log", StringComparison.CurrentCultureIgnoreCase);
                    // If ".log" is found but "c:\" is not, startPos is -1 and Substring throws;
                    // the catch below then leaves the result empty.
                    if (endPos > startPos)
                    {
                        installLogFilename = cmdArgs.Substring(startPos, endPos - startPos + 4);
                    }
                }
                catch (Exception ex)
                {
                    //not interested in it
                    LogHelper.log("LaunchManager", "Unable to extract logfilename " + ex.Message);
                }
            }
            return installLogFilename;
        }
        #endregion LButtonHandlers
    }
}
