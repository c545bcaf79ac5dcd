/*
 * Runs one install, upgrade, repair or removal pass over the components in DashboardComponents,
 * using the settings held in ParamComponents. InstallNow builds its work lists from those
 * collections and launches each installer through LaunchManager in a fixed order: removals,
 * prerequisites, auto-fixes, SQL Express, upgrades, repairs, new features, post-requisites and
 * integrations. Each step is reported through OnNewProgress. Around each feature launch it calls
 * PreInstallOperation and PostInstallOperation, copies product installers into a versioned cache
 * and prunes older cached copies afterwards. Setting CancelTokenEnabled makes most later phases
 * skip or stop, and the background service-start tasks kept in WebClientTask and UpdateRepoTask
 * are joined by StartNodeWaitAllTasks before InstallNow returns.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WUApiLib;
using Microsoft.Web.Administration;
using System.Runtime.InteropServices;
using System.IO.Compression;
using Dashboard.Helpers;
using Dashboard.Properties;
using System.Windows;
using System.Reflection;
using System.Data.SqlClient;
using System.Management;
using System.Xml.Linq;
using System.Security.Principal;
using System.Data;
using System.ComponentModel;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Security.AccessControl;
using System.Security;

namespace Dashboard.Models
{
    /// <summary>
    /// Per-run state is kept in instance fields: the pending VC++ 2019 prerequisite, the two
    /// background service tasks and the cancel flag. A fresh instance therefore starts with nothing
    /// pending. Static fields are shared by every instance for the life of the process: the
    /// dependency injection file list and its backup folder, the cached dashboard file version, the
    /// DISM paths and FilesToCopy.
    /// </summary>
    public class InstallationService
    {
        /// <summary>
        /// PreInstallOperation passes this key's UTF-16 bytes to
        /// EncryptionHelper.ProtectedDataEncryption when it protects the kiosk and offload-server
        /// passwords. Changing it changes the value written into those parameters. Registry values
        /// already present are kept, because they are only written when absent.
        /// </summary>
        public const string BWC_ENCRYPTION_KEY = "YOUR-BWC-ENCRYPTION-KEY";
        /// <summary>
        /// True only while InstallNow is launching the VC++ 2019 redistributable prerequisite. The
        /// CancelTokenEnabled setter reads it to decide whether the installer process must be
        /// killed, and InstallNow clears it as soon as that launch returns.
        /// </summary>
        private bool _cpp2019IsInstalling;
        /// <summary>
        /// The prerequisite that KillPendingInstall and RollbackPendingInstall act on. It is set
        /// together with _cpp2019IsInstalling and cleared only after a rollback launch completes
        /// without throwing.
        /// </summary>
        private Component _pendingInstall;
        /// <summary>
        /// Background task that runs a Transporter and then starts a web service.
        /// StartNodeVictorWebClient, StartNodeCCureWebClient and StartNodeCCurePortal each
        /// overwrite it, so StartNodeWaitAllTasks waits only for the one assigned last.
        /// </summary>
        private Task WebClientTask;
        /// <summary>
        /// Assigned only by StartNodeUpdateRepo and joined after WebClientTask by
        /// StartNodeWaitAllTasks.
        /// </summary>
        private Task UpdateRepoTask;
        /// <summary>
        /// Backing field for CancelTokenEnabled. Once it is true, InstallNow's loops stop or skip
        /// before launching another installer.
        /// </summary>
        private bool _cancelTokenEnabled;
        private const string clientInterfaceFile = "LanneDex.CrossFire.Common.ClientInterfaceLayer.dll";
        /// <summary>
        /// Exit codes that count as success for every launch here. Under the Windows Installer
        /// conventions, 0 is success, 3010 is success with a reboot required and 1641 is success
        /// with a reboot started. Any other value, 1603 included, is handled as a failure.
        /// </summary>
        private readonly int[] SUCCESSEXITCODES = { 3010, 1641, 0 };
        private readonly Version CCURE9000v240SP2 = new Version(2, 40, 1892, 2121);

        /// <summary>
        /// Full paths of the two dependency injection assemblies found under the install directory
        /// by Get_DependencyInjection_Files. Recover_DependencyInjection_files copies back to
        /// exactly these paths. The list is static and nothing in this class clears it, so it lasts
        /// for the whole process.
        /// </summary>
        public static List<string> DependencyInjectionFiles = new List<string>();
        /// <summary>
        /// Flat backup folder. Each file is stored by its name only, so same-named assemblies from
        /// different subfolders share one backup copy, and that single copy is what gets restored
        /// to every recorded path.
        /// </summary>
        private static string DependencyInjection_backUpFolder = @Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Renvenor\InstallerTemp\DependencyInjectionFiles");

        private WUApiLib.AutomaticUpdatesNotificationLevel currentUpdateLevel = AutomaticUpdatesNotificationLevel.aunlDisabled;
        /// <summary>
        /// Raised for every progress step with a progress name, a progress kind, a completion state
        /// and an optional message. InstallNow invokes it without a null check, so a handler must
        /// be attached before a run starts.
        /// </summary>
        internal event NewProgressEventHandler OnNewProgress;

        /// <summary>
        /// Lets callers see whether cancelling now would interrupt the VC++ 2019 installer that is
        /// currently running.
        /// </summary>
        internal bool Cpp2019IsInstalling
        {
            get
            {
                return _cpp2019IsInstalling;
            }
        }

        /// <summary>
        /// Setting this flag is how a run is cancelled, because every loop in InstallNow checks it
        /// before its next launch. Any assignment made while the VC++ 2019 prerequisite runs also
        /// kills that installer process through KillPendingInstall. When the interrupted launch
        /// then returns -1, InstallNow rolls the prerequisite back.
        /// </summary>
        internal bool CancelTokenEnabled
        {
            get
            {
                return _cancelTokenEnabled;
            }
            set
            {
                _cancelTokenEnabled = value;
                if (_cpp2019IsInstalling)
                {
                    KillPendingInstall();
                }
            }
        }

        /// <summary>
        /// Result of InstallNow. Success is 0, and each other value names the phase that ended the
        /// run, so the caller can report where the install stopped.
        /// </summary>
        internal enum InstallReturnCodes
        {
            Success = 0,
            MsiExecRunning = 60,
            InvalidSilentCommand = 70,
            ErrorCopyingInstallFilesLocally = 71,
            NoFeaturesOrPrereqToInstallOrUpgrade = 72,
            ErrorUninstalling = 80,
            ErrorUninstallingVictorExpress = 81,
            ErrorUninstallingFreeSwitch = 82,
            ErrorConfiguringApplicationServer = 83,
            ErrorConfiguringApplicationServerBackup = 84,
            ErrorWithApplicationServer = 85,
            ErrorApplicationServerVersionIsTooNew = 86,
            CommunicationsError = 87,
            ErrorUninstallingCcureLanguagePack = 89,
            ErrorStoppingServices = 90,
            ErrorInstallingPrereq = 91,
            ErrorInstallingSql = 92,
            ErrorUpgradingFeature = 93,
            ErrorModifyingFeature = 94,
            ErrorInstallingFeature = 95,
            ErrorMigratingDatabases = 96,
            ErrorInstallingPostInstallConfiguration = 97,
            ErrorInvalidInstallFile = 98,
            ErrorInValidation = 99,
        }

        /// <summary>
        /// Exit codes of ADSDKRuntimeCheck.exe, as returned by GetADSDKValidatorExitCode.
        /// InstallNow ends the run for each negative value listed. An exit code that is not in this
        /// list matches no case in its switch, so the run carries on as though the check passed.
        /// </summary>
        internal enum ADSDKCheckCodes
        {
            Success = 0,
            GeneralException = -1000,
            ADSDKNotInstalled = -1001,
            DirectXNotInstalled = -1002,
            UnknownVersion = -1003,
            VideoControlError = -1004,
            TransportError = -1005
        }

        /// <summary>
        /// Reports the copy step, then maps the component's path relative to Global.RootFolder onto
        /// the same relative path under destFolder. For example, 'Prereqs\a\setup.exe' is read from
        /// &lt;RootFolder&gt;\Prereqs\a\setup.exe and written to
        /// &lt;destFolder&gt;\Prereqs\a\setup.exe.
        /// </summary>
        private InstallReturnCodes DownloadComponentLocally(Component installComponent, string destFolder)
        {
            OnNewProgress(Helpers.Global.ProgressBarTypes.SystemPrepare.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete, Resources.CopyingInstallFiles + " " + installComponent.DisplayName + ":'" + installComponent.InstallRelativeFilename + "'");
            string sourceFile = Path.Combine(Global.RootFolder, installComponent.InstallRelativeFilename);
            string destinationFile = Path.Combine(destFolder, installComponent.InstallRelativeFilename);
            return CopyFile3Attempts(sourceFile, destinationFile);
        }

        /// <summary>
        /// Copies every top-level file in the folder that holds sourceFile, not only that file,
        /// into the folder of destinationFile, and skips names already present there. All three
        /// passes run even after the first one succeeds; since existing files are skipped, later
        /// passes only add files an earlier pass missed. Cancelling returns Success without copying
        /// anything.
        /// </summary>
        private InstallReturnCodes CopyFile3Attempts(string sourceFile, string destinationFile)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (!CancelTokenEnabled)
                {
                    try
                    {
                        LogHelper.log("Installation", "Copying File locally: '" + sourceFile + "'");
                        string destinationFolder = Path.GetDirectoryName(destinationFile);
                        if (!Directory.Exists(destinationFolder)) Directory.CreateDirectory(destinationFolder);

                        string sourceFolder = Path.GetDirectoryName(sourceFile);

                        if (Directory.Exists(sourceFolder))
                        {
                            // Subfolders of the source folder are not walked, so nested installer
                            // content is left behind.
                            foreach (string sourceItem in Directory.GetFiles(sourceFolder, "*.*"))
                            {
                                // Strips the folder and its trailing separator to get the bare
                                // name. For example, folder 'D:\Setup\Prereqs' and item
                                // 'D:\Setup\Prereqs\a.msi' give 'a.msi'.
                                var fileName = sourceItem.Substring(sourceFolder.Length + 1);
                                if (!File.Exists(Path.Combine(destinationFolder, fileName)))
                                {
                                    try
                                    {
                                        File.Copy(Path.Combine(sourceFolder, fileName), Path.Combine(destinationFolder, fileName));
                                    }
                                    catch(Exception e)
                                    {
                                        LogHelper.log("CopyFile", e.Message);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("Installation", string.Format("file copy attempt {0}, unable to copy {1}: {2}", i, sourceFile, ex.Message));
                        // Per-file copy errors are caught and logged above, so only folder-level
                        // failures reach this catch. A throw on pass 1 or 2 just moves on to the
                        // next pass, and only a throw on pass 3 returns the error.
                        if (i >= 3) return InstallReturnCodes.ErrorCopyingInstallFilesLocally;
                    }
                }
                else
                    return InstallReturnCodes.Success;
            }
            return InstallReturnCodes.Success;
        }
        /// <summary>
        /// Runs the whole pass and returns the code of the first phase that stops it, or Success.
        /// After a failed removal of the express feature, FreeSWITCH or a language pack, or a
        /// failed upgrade, repair, new install or post-requisite, continueInstallCallback receives
        /// the current install type. Answering true marks that step as Continue instead of ending
        /// the run. The two out messages hold the last text set by PreInstallOperation,
        /// PostInstallOperation or the encryption key step.
        /// </summary>
        internal InstallReturnCodes InstallNow(bool userWantsToImplementMultiversion, ContinueInstallationDelegate continueInstallCallback, out string preInstallErrorMessage, out string postInstallErrorMessage)
        {
            // Stays New until the upgrade loop runs. It is the value continueInstallCallback
            // receives for failures before that loop, and it is reset to New before the
            // new-install loop.
            var installtype = InstallTypes.New;
            preInstallErrorMessage = string.Empty;
            postInstallErrorMessage = string.Empty;

            // Parameters are normalised before any list is built or any installer launched, so
            // every LaunchArgs built later sees the cleaned values.
            CleanUpNonsenseParameters();

            LaunchManager launchMgr = new LaunchManager();

            // An installed legacy web client is removed first, together with its IIS application
            // on the configured site. First throws when there is no WebSiteName parameter for that
            // component, which ends InstallNow with an exception.
            if (ProductInstallHistory.IsCCureLegacyWebClientInstalled())
            {
                launchMgr.removeLegacyWebClient();

                var siteName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CcureLegacyWebClient)).Value;

                // We need to remove iis app
                if (!string.IsNullOrEmpty(siteName))
                {
                    IISHelper.WebAdminRemoveWebApplication("CCure9000WebClient", siteName);
                }
            }

            // Selected features whose installer file exists. SQL Server and the old language pack
            // are kept out of the feature loops; the old language pack is handled by its own
            // removal step further down.
            var features =
                DashboardComponents.Features.Where(
                    c => c.Value.IsSelectedForInstall && c.Value.InstallFileExists &&
                        c.Key != ComponentId.SqlServer &&
                        c.Key != ComponentId.OldCCURELanguagePack).ToArray();

            // Pre-install prerequisites: not post-requisites, still needed, not one of the three
            // SQL Express kinds, and with a non-blank installer path.
            var prereqs = DashboardComponents.Prerequisites.Where(c => !c.IsPostrequisite &&
                                                                        c.NeedsInstall &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.SqlExpress &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.SqlExpressUpgrade &&
                                                                        !string.IsNullOrWhiteSpace(c.InstallFullFileName)).ToArray();

            // Post-requisites, launched after all features. Unlike prereqs, no installer path is
            // required here, and the restricted-workstation kind is always left out.
            var postReqs = DashboardComponents.Prerequisites.Where(c => c.IsPostrequisite &&
                                                                        c.NeedsInstall &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.SqlExpress &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.SqlExpressUpgrade &&
                                                                        c.PrerequisiteType != PrerequisiteTypes.RestrictedWorkstation).ToArray();

            // The three SQL Express kinds, kept in collection order. They run as a separate phase
            // after the prerequisites and the known-issue auto-fixes.
            var sqlExpressGroup = DashboardComponents.Prerequisites.Where(c => c.NeedsInstall &&
                                                                                (c.PrerequisiteType == PrerequisiteTypes.SqlExpress ||
                                                                                c.PrerequisiteType == PrerequisiteTypes.SqlExpressDecompress ||
                                                                                c.PrerequisiteType == PrerequisiteTypes.SqlExpressUpgrade)).ToArray();

            // Integrations already on the machine and present on the media. These are the ones
            // reinstalled in the final loop.
            var integrations = DashboardComponents.Integrations.Where(c => c.IsInstalled && c.InstallFileExists).ToArray();

            // True when anything at all is flagged for uninstall. In that case the run skips the
            // local download, the SqlPackage timeout change and the upgrade, repair, new-install
            // and post-requisite loops.
            var featuresToRemove = DashboardComponents.Prerequisites.Any(c => c.FlaggedForUninstall) || DashboardComponents.Features.Any(c => c.Value.FlaggedForUninstall);

            // With nothing to install, upgrade or remove, the run ends here, before any
            // application or service is stopped.
            if ((features == null || features.Length == 0) && (prereqs == null || prereqs.Length == 0) && (postReqs == null || postReqs.Length == 0)
                && (sqlExpressGroup == null || sqlExpressGroup.Length == 0) && (integrations == null || integrations.Length == 0) && !featuresToRemove)
            {
                LogHelper.log("InstallationService", "No Feature or prerequesits is selected to install or upgrade ");
                return InstallReturnCodes.NoFeaturesOrPrereqToInstallOrUpgrade;
            }

            // For client features being upgraded or repaired, their running processes are stopped
            // before any installer runs. A New install skips this step.
            if (!CancelTokenEnabled)
            {
                if (DashboardComponents.FeatureVictorClient.IsSelectedForInstall && DashboardComponents.FeatureVictorClient.InstallType != InstallTypes.New)
                {
                    OnNewProgress(Helpers.Global.ProgressBarTypes.SystemPrepare.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete, Resources.StoppingApp + " victor Client");
                    StopServices ss = new StopServices();
                    ss.StopRenvenorApp("VEClient", "victor Client");
                    ss.StopRenvenorApp("ACVS.Enterprise.Client.Core.Host", "victor Client");
                }
                if (DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall && DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType != InstallTypes.New)
                {
                    OnNewProgress(Helpers.Global.ProgressBarTypes.SystemPrepare.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete, Resources.StoppingApp + " " + CcureNameHelper.CCUREBRANDNAME + " Client");
                    StopServices ss = new StopServices();
                    ss.StopRenvenorApp("LanneDex.NextGen.Client.AdminWorkstation", string.Format(CcureNameHelper.CCUREBRANDNAME, "Client"));
                    ss.StopRenvenorApp("LanneDex.NextGen.Client.MonitoringStation", string.Format(CcureNameHelper.CCUREBRANDNAME, "Client"));
                }
            }

            // A failed service stop ends the run before any installer has been launched.
            if (!CancelTokenEnabled && StopServices.ShouldStopServices())
            {
                OnNewProgress(Helpers.Global.ProgressBarTypes.SystemPrepare.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete, Resources.StoppingServices);
                StopServices stopServices = new StopServices();
                if (!stopServices.StopAllServices())
                {
                    return InstallReturnCodes.ErrorStoppingServices;
                }
            }

            OnNewProgress(Helpers.Global.ProgressBarTypes.SystemPrepare.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete, Resources.PleaseWait);

            // Only install and upgrade runs change the SqlPackage timeout; a removal run leaves it
            // as it is.
            if (!featuresToRemove)
                SqlHelper.SetSqlPackageTimeoutToUnlimited();

            // Each cached MSI edit is tried on its own and only logged on failure, so one bad
            // cached package does not block the other or the run.
            try
            {
                if (DashboardComponents.Features[ComponentId.Ccure9000Client].IsInstalled)
                    MsiHelper.DeleteCA_RemoveLeftoverFolders(ComponentId.Ccure9000Client);
            }
            catch (Exception ex)
            {
                LogHelper.log("Installation", "Error could not remove the custom action remove_folder from the cached Ccure9000Client msi: " + ex.Message);
            }

            try
            {
                if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
                    MsiHelper.DeleteCA_RemoveLeftoverFolders(ComponentId.VictorApplicationServer);
            }
            catch (Exception ex)
            {
                LogHelper.log("Installation", "Error could not remove the custom action remove_folder from the cached VictorApplicationServer msi: " + ex.Message);
            }

            // For upgrades of the three web components, the cached MSI's .NET 4.5 launch condition
            // is removed before the upgrade launches.
            foreach (var upgradeParam in features.Where(c => c.Value.InstallType == InstallTypes.Upgrade))
            {
                if (upgradeParam.Key == ComponentId.CcureLegacyWebClient ||
                    upgradeParam.Key == ComponentId.CcureGoWebService ||
                    upgradeParam.Key == ComponentId.VictorWebService)
                {
                    MsiHelper.RemoveDotNet45LaunchCondition(upgradeParam.Key);
                }
            }

            // A new GUID folder under the user temp path keeps each run's local copies apart, e.g.
            // %TEMP%\<new guid>. It is recorded even when no download happens.
            string installCacheRoot = Path.GetTempPath();
            
            // To create unique download folder
            Guid guid = Guid.NewGuid();
            Global.SilentInstallDownloadFolder = Path.Combine(installCacheRoot, guid.ToString());

            //if interactive install from local files we need to move files close to setup to reduce file open times
            if (!featuresToRemove && Global.DownloadInstallersLocally())
            {
                LogHelper.log("Installation", "Local Folder for install files set to: '" + Global.SilentInstallDownloadFolder + "'");

                var currDir = AppDomain.CurrentDomain.BaseDirectory;
                var fileNameToBeCopied = string.Empty;
                // FilesToCopy entries are relative to Global.RootFolder and are flattened to bare
                // names in the application base folder, overwriting any file already there. For
                // example, 'bin\Dashboard.exe.config' lands as Dashboard.exe.config next to the
                // running executable. Any copy failure ends the run with
                // ErrorCopyingInstallFilesLocally.
                foreach (var fileToCopy in FilesToCopy)
                {
                    try
                    {
                        fileNameToBeCopied = fileToCopy;
                        if (fileToCopy.Contains("\\"))
                        {
                            fileNameToBeCopied = fileToCopy.Substring(fileToCopy.LastIndexOf(@"\") + 1);
                        }
                        var sourceFile = Path.Combine(Global.RootFolder, fileToCopy);
                        var destFile = Path.Combine(currDir, fileNameToBeCopied);

                        LogHelper.log("Installation", "Copy to Local folder file: '" + sourceFile + "'");
                        LogHelper.log("Installation", "Destination files: '" + destFile + "'");

                        if (File.Exists(sourceFile))
                        {
                            File.Copy(sourceFile, destFile, true);//fix defect 354237 incompatible .Net 4.0.30319
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.log("Installation", "Unable to copy file:" + fileToCopy + ", Exception: '" + e.Message + "'");
                        return InstallReturnCodes.ErrorCopyingInstallFilesLocally;
                    }
                }

                // Prerequisites, features, post-requisites and integrations are copied in that
                // order, and the first failed copy becomes the run's result. The UninstAccessDB
                // prerequisite is not copied.
                foreach (var dependency in prereqs)
                {
                    if (dependency.ComponentID != ComponentId.UninstAccessDB)//Bug fix 442060
                    {
                        var retval = DownloadComponentLocally(dependency, Global.SilentInstallDownloadFolder);
                        if (retval != InstallReturnCodes.Success) return retval;
                    }
                }

                var enabledFeatureItems = features.Select(c => c.Value);
                foreach (var feature in enabledFeatureItems)
                {
                    var retval = DownloadComponentLocally(feature, Global.SilentInstallDownloadFolder);
                    if (retval != InstallReturnCodes.Success)
                    {
                        return retval;
                    }
                }
                foreach (var expressItem in postReqs)
                {
                    var retval = DownloadComponentLocally(expressItem, Global.SilentInstallDownloadFolder);
                    if (retval != InstallReturnCodes.Success)
                    {
                        return retval;
                    }
                }
                
                foreach(var integration in integrations)
                {
                    var retval = DownloadComponentLocally(integration, Global.SilentInstallDownloadFolder);
                    if (retval != InstallReturnCodes.Success)
                    {
                        return retval;
                    }
                }
                //if the setup was running the local installer for demo
                //we need to reload the parameters
                Global.SilentInstallDownloadComplete = true;
                // Once the install source points at the download folder, the lists are rebuilt so
                // each component's full file path resolves inside that folder rather than on the
                // original media.
                Global.SetInstallSourceDirectory(Global.SilentInstallDownloadFolder);
                features = DashboardComponents.Features.Where(c => c.Value.IsSelectedForInstall && c.Value.InstallFileExists &&
                        c.Key != ComponentId.SqlServer &&
                        c.Key != ComponentId.OldCCURELanguagePack).ToArray();

                prereqs = DashboardComponents.Prerequisites.Where(c => !c.IsPostrequisite &&
                                                                            c.NeedsInstall &&
                                                                            c.PrerequisiteType != PrerequisiteTypes.SqlExpress &&
                                                                            c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress &&
                                                                            c.PrerequisiteType != PrerequisiteTypes.SqlExpressUpgrade &&
                                                                            !string.IsNullOrWhiteSpace(c.InstallFullFileName)).ToArray();

                postReqs = DashboardComponents.Prerequisites.Where(c => c.IsPostrequisite &&
                                                                            c.NeedsInstall &&
                                                                            (c.PrerequisiteType != PrerequisiteTypes.SqlExpress &&
                                                                            c.PrerequisiteType != PrerequisiteTypes.SqlExpressDecompress &&
                                                                            c.PrerequisiteType != PrerequisiteTypes.RestrictedWorkstation)).ToArray();

                integrations = DashboardComponents.Integrations.Where(c => c.IsInstalled && c.InstallFileExists).ToArray();
            }

            OnNewProgress(Helpers.Global.ProgressBarTypes.SystemPrepare.ToString(), ProgressType.Prereq, ProgressCompletionType.Complete);

            // Removal order: the portal web feature first, then every other flagged feature except
            // the web service, and the web service last.
            var features2Remove = DashboardComponents.Features.Where(c => c.Value.FlaggedForUninstall && c.Key == ComponentId.CcurePortalWeb).ToArray();
            var features2Remove2 = DashboardComponents.Features.Where(c => c.Value.FlaggedForUninstall && c.Key != ComponentId.VictorWebService && c.Key != ComponentId.CcurePortalWeb).ToArray();
            var features2Remove3 = DashboardComponents.Features.Where(c => c.Value.FlaggedForUninstall && c.Key == ComponentId.VictorWebService).ToArray();

            var allFeatures2Remove = features2Remove.Concat(features2Remove2.Concat(features2Remove3)).ToArray();

            var dropDatabases = false;

            if (featuresToRemove)
            {
                // Only an interactive run that removes the application server asks whether to drop
                // the databases; silent runs never drop them. The answer is passed to every
                // feature removal in this run through DropDatabasesOnUninstall.
                if (allFeatures2Remove.Any(c => c.Key == ComponentId.VictorApplicationServer) && !Global.IsSilentInstall())
                {
                    dropDatabases = MessageBox.Show("Do you want to drop the databases?", String.Empty, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                }
            }

            foreach (var feature2Remove in allFeatures2Remove)
            {
                // After a cancel, the remaining removals are reported complete without being
                // launched, so the progress display still reaches its end.
                if (CancelTokenEnabled)
                {
                    OnNewProgress(feature2Remove.Value.DisplayName.ToString(), ProgressType.Feature, ProgressCompletionType.Complete);
                    continue;
                }

                OnNewProgress(feature2Remove.Value.DisplayName.ToString(), ProgressType.Feature, ProgressCompletionType.Incomplete);

                // The history record is optional. If it cannot be created, the removal still runs,
                // and the state updates are skipped through the null-conditional calls.
                ProductInstallHistory objFeatureState = null;
                try
                {
                    objFeatureState = new ProductInstallHistory(feature2Remove.Value.ComponentID);
                    Version tempVersion = DashboardComponents.Features[feature2Remove.Value.ComponentID].VersionOnInstallMedia;
                    objFeatureState.SetInstallAttempt(InstallTypes.Remove, feature2Remove.Value.DisplayName, tempVersion);
                }
                catch (Exception ex)
                {
                    LogHelper.log("InstallationService", "Unable to SetInstallAttempt " + feature2Remove.Value.DisplayName + " Exception " + ex.Message);
                }

                var launchArgs = new LaunchArgs
                {
                    ComponentID = feature2Remove.Value.ComponentID,
                    File = feature2Remove.Value.InstallFullFileName,
                    NonSilentCmdArguments = feature2Remove.Value.InstallFileParameters,
                    InstallType = InstallTypes.Remove,
                    SilentCmdArguments = feature2Remove.Value.InstallSilentParameters,
                    DropDatabasesOnUninstall = dropDatabases
                };

                int launchOutput = launchMgr.Launch(launchArgs).Item1;

                // A 1603 result for the unified language pack is only logged here. It still fails
                // the run just below, because 1603 is not in SUCCESSEXITCODES.
                if ((feature2Remove.Value.ComponentID == ComponentId.UnifiedLanguagePack) && (launchOutput == 1603))
                { LogHelper.log("InstallationService", "Unable to Uninstall UnifiedLanguagePack"); }

                // The history record is updated with the failing exit code before the run ends, so
                // the failed attempt is kept.
                if (!SUCCESSEXITCODES.Contains(launchOutput))
                {
                    objFeatureState?.UpdateInstallState(launchOutput, launchArgs.LogFile);
                    return InstallReturnCodes.ErrorUninstalling;
                }

                OnNewProgress(feature2Remove.Value.DisplayName.ToString(), ProgressType.Feature, ProgressCompletionType.Incomplete);

                // Only product installers are copied into the cache, so only they can have older
                // cached copies to prune.
                if (feature2Remove.Value.IsRenvenorProduct)
                {
                    RemoveOldCachedInstallFile(launchArgs.File);
                }
                objFeatureState?.UpdateInstallState(launchOutput, launchArgs.LogFile);
                OnNewProgress(feature2Remove.Value.DisplayName.ToString(), ProgressType.Feature, ProgressCompletionType.Complete);
            }

            // Flagged prerequisites are removed after the features. A failure ends the run, and
            // unlike feature removals no install history is recorded.
            foreach (var feature2Remove in DashboardComponents.Prerequisites.Where(c => c.FlaggedForUninstall))
            {
                if (CancelTokenEnabled)
                {
                    break;
                }

                OnNewProgress(feature2Remove.DisplayName.ToString(), ProgressType.Feature, ProgressCompletionType.Incomplete);

                // When the Node.js component is being removed, the victorWeb service is stopped
                // first if it exists.
                if (feature2Remove.ComponentID == ComponentId.UninstNodeJS_127 && ServiceStatusHelper.serviceExists("victorWeb"))
                {
                    ServiceStatusHelper.StopAbsolute("victorWeb");
                }

                var launchArgs = new LaunchArgs
                {
                    ComponentID = feature2Remove.ComponentID,
                    File = feature2Remove.InstallFullFileName,
                    NonSilentCmdArguments = feature2Remove.InstallFileParameters,
                    InstallType = InstallTypes.Remove,
                    SilentCmdArguments = feature2Remove.InstallSilentParameters,
                    PrereqType = feature2Remove.PrerequisiteType
                };

                int launchOutput = launchMgr.Launch(launchArgs).Item1;

                if (!SUCCESSEXITCODES.Contains(launchOutput))
                {
                    return InstallReturnCodes.ErrorUninstalling;
                }

                OnNewProgress(feature2Remove.DisplayName.ToString(), ProgressType.Prereq, ProgressCompletionType.Complete);
            }

            // Prerequisites run in list order. A cancel stops the loop before the next one starts.
            foreach (var prereq in prereqs)
            {
                if (CancelTokenEnabled)
                {
                    break;
                }
                if (string.IsNullOrEmpty(prereq.InstallFullFileName))
                    continue;

                // The VC++ 2019 redistributable is tracked so that a cancel can kill it and roll
                // it back. System details are logged before the launch and again after it.
                if (prereq.PrerequisiteType == PrerequisiteTypes.VC2019Redist)
                {
                    _pendingInstall = prereq;
                    _cpp2019IsInstalling = true;

                    LogCppInformation();
                }

                OnNewProgress(prereq.DisplayName.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete);

                var launchArgsLocalPre = new LaunchArgs
                {
                    ComponentID = prereq.ComponentID,
                    File = prereq.InstallFullFileName,
                    NonSilentCmdArguments = prereq.InstallFileParameters,
                    InstallType = InstallTypes.New,
                    SilentCmdArguments = prereq.InstallSilentParameters,
                    PrereqType = prereq.PrerequisiteType
                };
                GlobalFlags.CurrentProgressName = prereq.DisplayName; // set as current task

                //We need to uninstall it because node.JS 12.7 is already installed.
                if (prereq.ComponentID == ComponentId.UninstNodeJS_127 || prereq.ComponentID == ComponentId.UninstAccessDB)
                {
                    // These two components are in the prerequisite list only to be removed, so
                    // their launch uses Remove instead of New.
                    launchArgsLocalPre.InstallType = InstallTypes.Remove;
                }

                int output;
                // .NET 3.5 is turned on as a Windows feature. On OS version 6.1, when that
                // succeeds and SP1 is not present, the prerequisite's own installer is also
                // launched to add SP1.
                if (prereq.PrerequisiteType == PrerequisiteTypes.DotNet351)
                {
                    output = launchMgr.EnableDotNet351AsFeature();
                    if ((Environment.OSVersion.Version.Major == 6) && (Environment.OSVersion.Version.Minor == 1) && (SUCCESSEXITCODES.Contains(output)) && (!RegistryHelper.IsPresentNet35SP1()))
                    {
                        LogHelper.log("Installation", "Adding SP1 install to prereq installation");
                        output = launchMgr.Launch(launchArgsLocalPre).Item1;
                    }
                }
                else
                {
                    string setupFile;
                    // Product installers are first copied into the versioned install cache and
                    // launched from there. If caching fails, the original path is launched.
                    if (prereq.IsRenvenorProduct && CacheInstallFile(launchArgsLocalPre.File, out setupFile))
                    {
                        launchArgsLocalPre.File = setupFile;
                    }
                    // Services that run on Node.js are stopped, when they exist, before Node.js
                    // itself is installed.
                    if(prereq.PrerequisiteType == PrerequisiteTypes.NodeJS)
                    {
                        if (ServiceStatusHelper.serviceExists("victorWeb"))
                        {
                            ServiceStatusHelper.StopAbsolute("victorWeb");
                        }
                        if (ServiceStatusHelper.serviceExists("\"CCure Web\""))
                        {
                            ServiceStatusHelper.StopAbsolute("\"CCure Web\"");
                        }
                    }

                    // 1618 is the Windows Installer code for another installation already in
                    // progress. The launch is retried every 7 seconds until a different code comes
                    // back or the run is cancelled, so a blocking installer elsewhere makes this
                    // loop wait with no time limit.
                    do
                    {
                        output = launchMgr.Launch(launchArgsLocalPre).Item1;
                        if (output == 1618 && !CancelTokenEnabled)
                        {
                            Thread.Sleep(7000);
                        }

                    } while (output == 1618 && !CancelTokenEnabled);

                    // After a cancel during the VC++ 2019 install, a -1 result rolls that install
                    // back and ends the whole run with Success rather than an error code. Any
                    // other result is logged and falls through to the normal exit code checks
                    // below.
                    if (CancelTokenEnabled && _cpp2019IsInstalling)
                    {
                        _cpp2019IsInstalling = false;
                        if (CancelTokenEnabled && output == -1)
                        {
                            RollbackPendingInstall();
                            OnNewProgress(prereq.DisplayName.ToString(), ProgressType.Prereq, ProgressCompletionType.Complete);
                            return InstallReturnCodes.Success;
                        }
                        LogCppInformation();
                    }
                    else if (_cpp2019IsInstalling)
                    {
                        _cpp2019IsInstalling = false;
                        LogCppInformation();
                    }
                }

                // If the API prerequisite left no class registration key, one repair launch is
                // made. A failed repair is only logged.
                if (prereq.PrerequisiteType == PrerequisiteTypes.IntellexApi && !IntellexAPIInstallHasRegistry())
                {
                    launchArgsLocalPre.InstallType = InstallTypes.Repair;
                    int tmpOutput = launchMgr.Launch(launchArgsLocalPre).Item1;

                    if (!SUCCESSEXITCODES.Contains(tmpOutput))
                    {
                        LogHelper.log("Installation", "Failed to repair Intellex API");
                    }
                }

                // Outside the .NET 3.5 path, a 1618 can only remain here after a cancel ended the
                // retry loop.
                if (output == 1618)
                {
                    return InstallReturnCodes.MsiExecRunning;
                }

                if (!SUCCESSEXITCODES.Contains(output))
                {
                    
                    return InstallReturnCodes.ErrorInstallingPrereq;
                }

                OnNewProgress(prereq.DisplayName, ProgressType.Prereq, ProgressCompletionType.Incomplete);

                if (prereq.IsRenvenorProduct)
                {
                    RemoveOldCachedInstallFile(launchArgsLocalPre.File);
                }
                OnNewProgress(prereq.DisplayName, ProgressType.Prereq, ProgressCompletionType.Complete);
            }

            // The ADSDK check runs only on real, uncancelled runs whose prerequisite list
            // contained an ADSDK item.
            if (!GlobalFlags.SimulateInstall && !CancelTokenEnabled)
            {
                var adsdkCount = prereqs.Where(c => c.PrerequisiteType == PrerequisiteTypes.ADSDK).Count();
                if (adsdkCount > 0)
                {
                    // The tool's exit code is cast straight to the enum. 0 means success, and each
                    // listed negative value ends the run with ErrorInstallingPrereq.
                    var adsdkError = (ADSDKCheckCodes)GetADSDKValidatorExitCode();

                    switch (adsdkError)
                    {
                        case ADSDKCheckCodes.GeneralException:
                            LogHelper.log("Installation", string.Format("ADSDK install failed with exit code: {0}. General Exception. Check Windows Event Log.", adsdkError));
                            return InstallReturnCodes.ErrorInstallingPrereq;
                        case ADSDKCheckCodes.ADSDKNotInstalled:
                            LogHelper.log("Installation", string.Format("ADSDK install failed with exit code: {0}. ADSDK Install dir does not exist.", adsdkError));
                            return InstallReturnCodes.ErrorInstallingPrereq;
                        case ADSDKCheckCodes.DirectXNotInstalled:
                            LogHelper.log("Installation", string.Format("ADSDK install failed with exit code: {0}. Failed to find DirectX details on the system.", adsdkError));
                            return InstallReturnCodes.ErrorInstallingPrereq;
                        case ADSDKCheckCodes.UnknownVersion:
                            LogHelper.log("Installation", string.Format("ADSDK install failed with exit code: {0}. Unable to determine ADSDK version.", adsdkError));
                            return InstallReturnCodes.ErrorInstallingPrereq;
                        case ADSDKCheckCodes.VideoControlError:
                            LogHelper.log("Installation", string.Format("ADSDK install failed with exit code: {0}. Video control error.", adsdkError));
                            return InstallReturnCodes.ErrorInstallingPrereq;
                        case ADSDKCheckCodes.TransportError:
                            LogHelper.log("Installation", string.Format("ADSDK install failed with exit code: {0}. Transport error. Possible Integration Failure. ", adsdkError));
                            return InstallReturnCodes.ErrorInstallingPrereq;
                        case ADSDKCheckCodes.Success:
                            LogHelper.log("Installation", "ADSDK install was successful.");
                            break;
                    }
                }
            }

            // Known issues that have an automatic fix are attempted one by one. A failed fix is
            // logged and does not stop the run.
            if (DashboardComponents.KnownIssues.Any(c => c.IssueFound && c.HasAutoFix))
            {
                OnNewProgress(Helpers.Global.ProgressBarTypes.Autofix.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete);

                foreach (var issue in DashboardComponents.KnownIssues.Where(c => c.IssueFound && c.HasAutoFix))
                {
                    if (CancelTokenEnabled)
                    {
                        break;
                    }

                    LogHelper.log("AutoFix", "Attempting fix of issue " + issue.DefectNumber);
                    string errorMessage;
                    if (!issue.FixIssue(out errorMessage))
                    {
                        LogHelper.log("AutoFix", "Error attemting fix.: " + errorMessage);
                    }
                    else
                    {
                        LogHelper.log("AutoFix", "Fix Applied Successfully.");
                    }
                }

                OnNewProgress(Helpers.Global.ProgressBarTypes.Autofix.ToString(), ProgressType.Prereq, ProgressCompletionType.Complete);
            }

            // The SQL setup config file is prepared once, before the first SQL Express item runs.
            if (sqlExpressGroup.Any())
            {
                UpdateSQLInstallerConfigFile();
            }

            // A failure of any SQL Express item ends the run without asking
            // continueInstallCallback.
            foreach (var postreq in sqlExpressGroup)
            {
                if (CancelTokenEnabled)
                {
                    break;
                }
                OnNewProgress(postreq.DisplayName.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete); 

                var launchPostReqArgsLocal = new LaunchArgs
                {
                    ComponentID = postreq.ComponentID,
                    File = postreq.InstallFullFileName,
                    NonSilentCmdArguments = postreq.InstallFileParameters,
                    InstallType = InstallTypes.New,
                    SilentCmdArguments = postreq.InstallSilentParameters
                };

                GlobalFlags.CurrentProgressName = postreq.DisplayName; // set as current task

                var output = launchMgr.Launch(launchPostReqArgsLocal);
                if (!SUCCESSEXITCODES.Contains(output.Item1))
                {
                    return InstallReturnCodes.ErrorInstallingSql;
                }

                OnNewProgress(postreq.DisplayName.ToString(), ProgressType.Prereq, ProgressCompletionType.Complete);
            }

            // A prerequisites-only run stops here, before any feature work begins.
            if (Global.InstallPrereqsOnly)
            {
                return InstallReturnCodes.Success;
            }

            // When the web client or the desktop client is both installed and selected, its cached
            // MSI is refreshed before any feature launch.
            if (!CancelTokenEnabled)
            {
                var victorWebClient = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorWebClient).Value;
                var victorClient = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorClient).Value;

                if (victorWebClient.IsInstalled & victorWebClient.IsSelectedForInstall || victorClient.IsInstalled && victorClient.IsSelectedForInstall)
                {
                    OnNewProgress(Helpers.Global.ProgressBarTypes.UpdateCache.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete);
                    LogHelper.log("InstallationService", string.Format("About to call UpdateCacheVictorWebMSI if victorWebClient.IsInstalled {0} and the version is {1}", victorWebClient.IsInstalled.ToString(), victorWebClient.VersionInstalled.ToString()));
                    if (victorWebClient.IsInstalled)
                        MsiHelper.UpdateCacheVictorWebMSI(); // call update cache - patch it

                    LogHelper.log("InstallationService", string.Format("About to call UpdateCacheVictorClientMSI if victorClient.IsInstalled {0} and the version is {1}", victorClient.IsInstalled.ToString(), victorClient.VersionInstalled.ToString()));
                    if (victorClient.IsInstalled)
                        MsiHelper.UpdateCacheVictorClientMSI();
                    OnNewProgress(Helpers.Global.ProgressBarTypes.UpdateCache.ToString(), ProgressType.Prereq, ProgressCompletionType.Complete);
                }
            }

            // An installed VictorExpress feature is removed when the application server is
            // selected, before any upgrade of that server.
            var victorExpress = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorExpress).Value;
            var victorApp = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorApplicationServer).Value;
            if (victorExpress.IsInstalled && victorApp.IsSelectedForInstall && !CancelTokenEnabled)
            {
                OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallExpress.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete, null);
                var launchRemoveExpress = new LaunchArgs
                {
                    ComponentID = victorExpress.ComponentID,
                    File = string.Empty,
                    NonSilentCmdArguments = string.Empty,
                    InstallType = InstallTypes.Remove,
                    SilentCmdArguments = victorExpress.UpgradeSilentParameters,
                };
                GlobalFlags.CurrentProgressName = Helpers.Global.ProgressBarTypes.UninstallExpress.ToString(); // set as current task
                var progressCompletion = ProgressCompletionType.Complete;
                int output = launchMgr.Launch(launchRemoveExpress).Item1;
                if (!SUCCESSEXITCODES.Contains(output))
                {
                    if (!continueInstallCallback(installtype))
                    {
                        return InstallReturnCodes.ErrorUninstallingVictorExpress;
                    }
                    progressCompletion = ProgressCompletionType.Continue;
                }

                OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallExpress.ToString(), ProgressType.Prereq, progressCompletion);
            }

            // The current disabled state of the FreeSWITCH service is saved in
            // Global.FreeSwitchIsDisabled before removal. The configuration step after new
            // installs reads it so that a disabled service stays disabled.
            if (Global.FreeSwitchNeedsUninstalled && !CancelTokenEnabled)
            {
                Global.FreeSwitchIsDisabled = ServiceStatusHelper.IsServiceDisabled("FreeSWITCH");
                LogHelper.logDebug("PreInstallOperation", string.Format("FreeSwitch is disabled =  {0}", Global.FreeSwitchIsDisabled));

                var freeSwitch = DashboardComponents.Features.First(c => c.Key == ComponentId.Freeswitch).Value;
                OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallFreeSwitch.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete);
                GlobalFlags.CurrentProgressName = Helpers.Global.ProgressBarTypes.UninstallFreeSwitch.ToString(); // set as current task
                var progressCompletion = ProgressCompletionType.Complete;

                //FreeSwitch has a PLR that can return error codes and rollback when the removing "FreeswitchConfig" subFeature.
                //To circumvent this, we first repair it with the reinstalator GUID, which just uninstalls the subFeature.
                var launchRepairFreeSwitch = new LaunchArgs
                {
                    ComponentID = freeSwitch.ComponentID,
                    File = freeSwitch.InstallRelativeFilename,
                    NonSilentCmdArguments = string.Empty,
                    InstallType = InstallTypes.Repair,
                    SilentCmdArguments = freeSwitch.UpgradeSilentParameters,
                };
                int repairOutput = launchMgr.Launch(launchRepairFreeSwitch).Item1;

                // If the repair fails and the callback lets the run go on, the removal below is
                // skipped and the step is reported as Continue.
                if (!SUCCESSEXITCODES.Contains(repairOutput))
                {
                    if (!continueInstallCallback(installtype))
                    {
                        return InstallReturnCodes.ErrorUninstallingFreeSwitch;
                    }
                    progressCompletion = ProgressCompletionType.Continue;
                }

                //Once the repair is done, we do the removal to trigger and uninstall the full feature.
                if (progressCompletion == ProgressCompletionType.Complete)
                {
                    var launchRemoveFreeSwitch = new LaunchArgs
                    {
                        ComponentID = freeSwitch.ComponentID,
                        File = string.Empty,
                        NonSilentCmdArguments = string.Empty,
                        InstallType = InstallTypes.Remove,
                        SilentCmdArguments = freeSwitch.UpgradeSilentParameters,
                    };
                    int removeOutput = launchMgr.Launch(launchRemoveFreeSwitch).Item1;

                    if (!SUCCESSEXITCODES.Contains(removeOutput))
                    {
                        if (!continueInstallCallback(installtype))
                        {
                            return InstallReturnCodes.ErrorUninstallingFreeSwitch;
                        }
                        progressCompletion = ProgressCompletionType.Continue;
                    }
                }
                
                OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallFreeSwitch.ToString(), ProgressType.Prereq, progressCompletion);
            }

            // 4.9.3 Unified MSI will not upgrade/overwrite WebClientMsi. Remove it out side of MSI, do not need service change
            var victorWebClient2 = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorWebClient).Value;
            // This refresh of the cached client MSIs runs for every installed web or desktop
            // client, whatever was selected and even after a cancel.
            LogHelper.log("InstallationService", string.Format("About to call UpdateCacheVictorWebMSI if victorWebClient.IsInstalled {0} and the version is {1}", victorWebClient2.IsInstalled.ToString(), victorWebClient2.VersionInstalled.ToString()));
            if (victorWebClient2.IsInstalled)
                MsiHelper.UpdateCacheVictorWebMSI();

            var victorClient2 = DashboardComponents.Features.First(c => c.Key == ComponentId.VictorClient).Value;
            LogHelper.log("InstallationService", string.Format("About to call UpdateCacheVictorClientMSI if victorClient.IsInstalled {0} and the version is {1}", victorClient2.IsInstalled.ToString(), victorClient2.VersionInstalled.ToString()));
            if (victorClient2.IsInstalled)
                MsiHelper.UpdateCacheVictorClientMSI();

            // The old language pack is removed only when the client feature is being upgraded in
            // this run, and its cached MSI is refreshed before the removal.
            var oldCcureDocs = DashboardComponents.Features.First(c => c.Key == ComponentId.OldCCURELanguagePack).Value;
            if (oldCcureDocs.IsInstalled)
            {
                if (features.Any(c => c.Key == ComponentId.Ccure9000Client && c.Value.InstallType == InstallTypes.Upgrade) && !CancelTokenEnabled)
                {
                    OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallCcureLang.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete);

                    // update cache fix defect 202504 - getting exception:The product is not installed for the current user
                    //Happens because the setup version has a lower major minor version
                    //The setup version was deleted from the local installcache and the source is gone
                    MsiHelper.UpdateCacheCCLangMSI();

                    var launchUninstallCCLang = new LaunchArgs
                    {
                        ComponentID = oldCcureDocs.ComponentID,
                        File = oldCcureDocs.InstallFullFileName,
                        NonSilentCmdArguments = string.Empty,
                        InstallType = InstallTypes.Remove,
                        SilentCmdArguments = oldCcureDocs.UpgradeSilentParameters,
                    };
                    GlobalFlags.CurrentProgressName = Helpers.Global.ProgressBarTypes.UninstallCcureLang.ToString(); // set as current task
                    var progressCompletion = ProgressCompletionType.Complete;
                    int output = launchMgr.Launch(launchUninstallCCLang).Item1;
                    if (!SUCCESSEXITCODES.Contains(output))
                    {
                        if (!continueInstallCallback(installtype))
                        {
                            // Unlike the unified pack failure below, this early return first waits
                            // for the background web tasks.
                            StartNodeWaitAllTasks();
                            return InstallReturnCodes.ErrorUninstallingCcureLanguagePack; // if we fail to uninstall prior cclang just stop - do not want multiple version cclang
                        }
                        progressCompletion = ProgressCompletionType.Continue;
                    }

                    OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallCcureLang.ToString(), ProgressType.Prereq, progressCompletion);
                }
            }

            var unifiedDocs = DashboardComponents.Features.First(c => c.Key == ComponentId.UnifiedLanguagePack).Value;
            if (unifiedDocs.IsInstalled && unifiedDocs.VersionInstalled != new Version(0, 0, 0, 1))
            {
                if ((unifiedDocs.IsSelectedForInstall ||
                            DashboardComponents.Features[ComponentId.VictorApplicationServer].InstallType == InstallTypes.Upgrade ||
                            DashboardComponents.Features[ComponentId.VictorClient].InstallType == InstallTypes.Upgrade ||
                            DashboardComponents.Features[ComponentId.Ccure9000Client].InstallType == InstallTypes.Upgrade) &&
                    (!CancelTokenEnabled))
                {
                    OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallUnifiedLang.ToString(), ProgressType.Prereq, ProgressCompletionType.Incomplete);

                    var launchUninstallUnifiedPack = new LaunchArgs
                    {
                        ComponentID = unifiedDocs.ComponentID,
                        File = string.Empty,
                        NonSilentCmdArguments = string.Empty,
                        InstallType = InstallTypes.Remove,
                        SilentCmdArguments = unifiedDocs.UpgradeSilentParameters,
                    };
                    GlobalFlags.CurrentProgressName = Helpers.Global.ProgressBarTypes.UninstallUnifiedLang.ToString(); // set as current task
                    var progressCompletion = ProgressCompletionType.Complete;
                    int output = launchMgr.Launch(launchUninstallUnifiedPack).Item1;
                    if (!SUCCESSEXITCODES.Contains(output))
                    {
                        if (!continueInstallCallback(installtype))
                        {
                            return InstallReturnCodes.ErrorUninstallingCcureLanguagePack; // if we fail to uninstall prior cclang just stop - do not want multiple version cclang
                        }
                        progressCompletion = ProgressCompletionType.Continue;
                    }

                    RemoveOldCachedInstallFile(Path.GetFileName(unifiedDocs.InstallFullFileName));
                    OnNewProgress(Helpers.Global.ProgressBarTypes.UninstallUnifiedLang.ToString(), ProgressType.Prereq, progressCompletion);
                }
            }

            // Upgrades run in ascending ComponentId order, because OrderBy sorts enum keys by
            // their numeric values. Reordering or renumbering the enum therefore changes the
            // upgrade order.
            if (!featuresToRemove)
            {
                foreach (var feature in features.Where(c => c.Value.InstallType == InstallTypes.Upgrade).OrderBy(c => c.Key))
                {
                    // From here on, continueInstallCallback receives Upgrade until the repair loop
                    // or the later reset changes it.
                    installtype = InstallTypes.Upgrade;

                    if (CancelTokenEnabled)
                    {
                        break;
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);

                    ProductInstallHistory objFeatureState = null;
                    try
                    {
                        objFeatureState = new ProductInstallHistory(feature.Value.ComponentID);
                        Version tempVersion = DashboardComponents.Features[feature.Value.ComponentID].VersionOnInstallMedia;
                        objFeatureState.SetInstallAttempt(InstallTypes.Upgrade, feature.Value.DisplayName, tempVersion);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("InstallationService", "Unable to SetInstallAttempt " + feature.Value.DisplayName + " Exception " + ex.Message);
                    }

                    PreInstallOperation(feature.Value, installtype, out preInstallErrorMessage);

                    // A pre-install message ends the run, except one that mentions IIS
                    // Configuration, which is tolerated.
                    if (!string.IsNullOrEmpty(preInstallErrorMessage) && !preInstallErrorMessage.Contains("IIS Configuration"))
                    {
                        return InstallReturnCodes.ErrorUpgradingFeature;
                    }

                    // Jumper variants of the application server launch under the plain
                    // VictorApplicationServer id, while PreInstallOperation and
                    // PostInstallOperation still receive the real key.
                    var launchArgs = new LaunchArgs
                    {
                        ComponentID = feature.Key.ToString().StartsWith("VictorApplicationServerJumper") ? ComponentId.VictorApplicationServer : feature.Key,
                        File = feature.Value.InstallFullFileName,
                        NonSilentCmdArguments = feature.Value.UpgradeFileParameters,
                        InstallType = InstallTypes.Upgrade,
                        SilentCmdArguments = feature.Value.UpgradeSilentParameters,
                        LogFileLocation = feature.Value.LogFileLocation
                    };
                    GlobalFlags.CurrentProgressName = feature.Value.DisplayName; // set as current task

                    string setupFile;
                    if (feature.Value.IsRenvenorProduct && CacheInstallFile(launchArgs.File, out setupFile))
                    {
                        launchArgs.File = setupFile;
                    }

                    var output = launchMgr.Launch(launchArgs);
                    var progressType = ProgressCompletionType.Complete;
                    if (!SUCCESSEXITCODES.Contains(output.Item1))
                    {
                        // For a failed MSI whose log exists, the lines leading up to the first
                        // 'Return value 3' are kept on the feature for display, together with the
                        // log path.
                        if (Path.GetExtension(launchArgs.File).Equals(".MSI", StringComparison.InvariantCultureIgnoreCase) && File.Exists(output.Item2))
                        {
                            feature.Value.ErrorDetails = GetErrorDetails(output.Item2);
                            feature.Value.LogFileLocation = output.Item2;
                        }

                        // A failed application server upgrade puts the backed-up dependency
                        // injection assemblies back before the user is asked whether to go on.
                        if (feature.Key == ComponentId.VictorApplicationServer)
                        {
                            //revert the additionnals files moved to the backUp folder 
                            Recover_DependencyInjection_files(false);
                        }

                        // When the run stops here, the failure is written to the install history
                        // first, and the background tasks are waited for.
                        if (!continueInstallCallback(installtype))
                        {
                            if (objFeatureState != null)
                            {
                                objFeatureState.UpdateInstallState(output.Item1, launchArgs.LogFile);
                            }
                            StartNodeWaitAllTasks();
                            return InstallReturnCodes.ErrorUpgradingFeature;
                        }

                        progressType = ProgressCompletionType.Continue;
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);

                    if (feature.Value.IsRenvenorProduct)
                    {
                        RemoveOldCachedInstallFile(launchArgs.File);
                    }

                    // PostInstallOperation also runs after a failed launch that the user chose to
                    // continue. In this loop only, a post-install message ends the run even when
                    // the launch succeeded.
                    PostInstallOperation(feature.Key, installtype, out postInstallErrorMessage);

                    if (objFeatureState != null)
                    {
                        objFeatureState.UpdateInstallState(output.Item1, launchArgs.LogFile);
                    }

                    if(!String.IsNullOrEmpty(postInstallErrorMessage))
                    {
                        return InstallReturnCodes.ErrorUpgradingFeature;
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, progressType);
                }
            }

            // After the upgrades, the encryption key is applied when the unified server is
            // installed. Its message goes into postInstallErrorMessage, and a failure is only
            // recorded in Global.EncryptionKeyManagerFailed.
            if (Global.IsEncryptionPassPhraseEntryRequired && !Global.ShowWarningEncryptionPassPhrase && DashboardComponents.FeatureUnifiedServer.IsInstalled)
            {
                LogHelper.log("InstallationService", "vAS is installed, runing EncryptionKeyMrg");
                Global.EncryptionKeyManagerFailed = !EncryptionKeySetter(out postInstallErrorMessage);
            }

            if (!featuresToRemove)
            {
                // Repairs are launched with InstallTypes.Upgrade and the upgrade arguments, while
                // pre-install, post-install and the callback see Repair. The pre-install and
                // post-install messages are not checked in this loop.
                foreach (var feature in features.Where(c => c.Value.InstallType == InstallTypes.Repair))
                {
                    installtype = InstallTypes.Repair;
                    if (CancelTokenEnabled)
                    {
                        break;
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);
                    PreInstallOperation(feature.Value, installtype, out preInstallErrorMessage);

                    ProductInstallHistory objFeatureState = null;
                    try
                    {
                        objFeatureState = new ProductInstallHistory(feature.Value.ComponentID);
                        Version tempVersion = DashboardComponents.Features[feature.Value.ComponentID].VersionOnInstallMedia;
                        objFeatureState.SetInstallAttempt(InstallTypes.Repair, feature.Value.DisplayName, tempVersion);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("InstallationService", "Unable to SetInstallAttempt " + feature.Value.DisplayName + " Exception " + ex.Message);
                    }

                    var launchRepairArgs = new LaunchArgs
                    {
                        ComponentID = feature.Key,
                        File = feature.Value.InstallFullFileName,
                        NonSilentCmdArguments = feature.Value.UpgradeFileParameters,
                        InstallType = InstallTypes.Upgrade,
                        SilentCmdArguments = feature.Value.UpgradeSilentParameters,
                    };
                    GlobalFlags.CurrentProgressName = feature.Value.DisplayName; // set as current task
                    var output = launchMgr.Launch(launchRepairArgs);
                    var progressType = ProgressCompletionType.Complete;
                    if (!SUCCESSEXITCODES.Contains(output.Item1))
                    {
                        if (!continueInstallCallback(installtype))
                        {
                            if (objFeatureState != null)
                            {
                                objFeatureState.UpdateInstallState(output.Item1, launchRepairArgs.LogFile);
                            }
                            StartNodeWaitAllTasks();
                            return InstallReturnCodes.ErrorModifyingFeature;
                        }

                        progressType = ProgressCompletionType.Continue;
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);
                    PostInstallOperation(feature.Key, installtype, out postInstallErrorMessage);

                    if (objFeatureState != null)
                    {
                        objFeatureState.UpdateInstallState(output.Item1, launchRepairArgs.LogFile);
                    }
                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, progressType);
                }
            } 

            // Reset so that new-install failures, and post-requisite failures after them, report
            // New to continueInstallCallback.
            installtype = InstallTypes.New;
            if (!featuresToRemove)
            {
                // New features run in dictionary order. Unlike upgrades, a pre-install message
                // does not stop the launch, and a post-install message is only kept in the out
                // parameter.
                foreach (var feature in features.Where(c => c.Value.InstallType == InstallTypes.New))
                {
                    if (CancelTokenEnabled)
                    {
                        break;
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);


                    ProductInstallHistory objFeatureState = null;
                    try
                    {
                        objFeatureState = new ProductInstallHistory(feature.Value.ComponentID);
                        Version tempVersion = DashboardComponents.Features[feature.Value.ComponentID].VersionOnInstallMedia;
                        objFeatureState.SetInstallAttempt(InstallTypes.New, feature.Value.DisplayName, tempVersion);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("InstallationService", "Unable to SetInstallAttempt " + feature.Value.DisplayName + " Exception " + ex.Message);
                    }

                    GlobalFlags.CurrentProgressName = feature.Value.DisplayName; // set as current task

                    PreInstallOperation(feature.Value, installtype, out preInstallErrorMessage);

                    var launchArgsLocal = new LaunchArgs
                    {
                        ComponentID = feature.Key,
                        File = feature.Value.InstallFullFileName,
                        NonSilentCmdArguments = feature.Value.InstallFileParameters,
                        InstallType = installtype,
                        SilentCmdArguments = feature.Value.InstallSilentParameters,
                        LogFileLocation = feature.Value.LogFileLocation
                    };

                    string launchfile;
                    if (feature.Value.IsRenvenorProduct && CacheInstallFile(launchArgsLocal.File, out launchfile))
                    {
                        launchArgsLocal.File = launchfile;
                    }

                    var output = launchMgr.Launch(launchArgsLocal);
                    var progressType = ProgressCompletionType.Complete;
                    if (!SUCCESSEXITCODES.Contains(output.Item1))
                    {
                        if (Path.GetExtension(launchArgsLocal.File).Equals(".MSI", StringComparison.InvariantCultureIgnoreCase) && File.Exists(output.Item2))
                        {
                            feature.Value.ErrorDetails = GetErrorDetails(output.Item2);
                            feature.Value.LogFileLocation = output.Item2;
                        }

                        if (!continueInstallCallback(installtype))
                        {
                            if (objFeatureState != null)
                            {
                                objFeatureState.UpdateInstallState(output.Item1, launchArgsLocal.LogFile);
                            }
                            StartNodeWaitAllTasks();
                            return InstallReturnCodes.ErrorInstallingFeature;
                        }

                        progressType = ProgressCompletionType.Continue;
                    }
                    else
                    {
                        // After a successful new desktop client install, if the branding tool
                        // prerequisite is still needed, branding files from that prerequisite's
                        // folder and a licensing file are copied, and a temporary integration
                        // license is created. First throws when no branding prerequisite exists.
                        if (feature.Key == ComponentId.VictorClient)
                        {
                            if (DashboardComponents.Prerequisites.First(c => c.PrerequisiteType == PrerequisiteTypes.BrandingTool).NeedsInstall)
                            {
                                LogHelper.log("Installation", "Applying Fire Branding");
                                BrandingHelper branding = new BrandingHelper();
                                branding.CopyBrandingFolder(
                                    Path.GetDirectoryName(
                                        DashboardComponents.Prerequisites.First(
                                            c => c.PrerequisiteType == PrerequisiteTypes.BrandingTool).InstallFullFileName));
                                branding.CopyLicensingFile();
                                IntegrationTempLicenseHelper intTempLicenseHelper =
                                    new IntegrationTempLicenseHelper();
                                intTempLicenseHelper.CreateMelrevexTempLicense();
                            }
                        }
                    }

                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);

                    if (feature.Value.IsRenvenorProduct)
                    {
                        RemoveOldCachedInstallFile(launchArgsLocal.File);
                    }

                    PostInstallOperation(feature.Key, installtype, out postInstallErrorMessage);

                    if (objFeatureState != null)
                    {
                        objFeatureState.UpdateInstallState(output.Item1, launchArgsLocal.LogFile);
                    }
                    OnNewProgress(feature.Value.DisplayName, ProgressType.Feature, progressType);
                }
            }

            // This runs again after the new installs whether or not the earlier call ran. An
            // upgrade with the unified server installed therefore applies the key twice, and the
            // second result is the one kept.
            if (Global.IsEncryptionPassPhraseEntryRequired && !Global.ShowWarningEncryptionPassPhrase)
            {
                //This gets run at the end of the install because the encryption key needs to be in place after the file is copied over
                //This is a non-standard procedure so if additional non-standard procedures are needed then move this to a more appropriate spot
                Global.EncryptionKeyManagerFailed = !EncryptionKeySetter(out postInstallErrorMessage);
            }

            // When FreeSWITCH is selected, a password is generated and hashed, access to its
            // configuration directory is set, and the password is encrypted into the database. The
            // service then stays Disabled if it was disabled before removal. Otherwise the SIP
            // components are enabled, and the service is set to Automatic and started.
            if (DashboardComponents.FeatureFreeSwitch.IsSelectedForInstall && !CancelTokenEnabled)
            {
                OnNewProgress(Helpers.Global.ProgressBarTypes.ConfiguringFreeSwitch.ToString(), ProgressType.Feature, ProgressCompletionType.Incomplete);

                string genPassword = string.Empty;
                FreeSwitchHelper.CreateAndHashFreeSwitchPassword(out genPassword);
                FreeSwitchHelper.ConfigureConfDirectoryAccess();
                FreeSwitchHelper.EncryptAndAddPasswordToDB(genPassword);

                LogHelper.log("PostInstallOperation", "FreeSwitch: Configure Service");

                //Fix to DE220016
                if (Global.FreeSwitchIsDisabled)
                {
                    ServiceStatusHelper.SetServiceStartupType("FreeSWITCH", "Disabled");
                }
                else
                {
                    ConfigureSIPServerComponent(true);
                    ServiceStatusHelper.SetServiceStartupType("FreeSWITCH", "Automatic");
                    ServiceStatusHelper.StartService("FreeSWITCH");
                }

                OnNewProgress(Helpers.Global.ProgressBarTypes.ConfiguringFreeSwitch.ToString(), ProgressType.Feature, ProgressCompletionType.Complete);
            }

            if (!featuresToRemove)
            {
                foreach (var expressItem in postReqs)
                {
                    if (CancelTokenEnabled)
                    {
                        break;
                    }

                    OnNewProgress(expressItem.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);

                    var launchPostReqArgsLocal = new LaunchArgs
                    {
                        ComponentID = expressItem.ComponentID,
                        File = expressItem.InstallFullFileName,
                        NonSilentCmdArguments = expressItem.InstallFileParameters,
                        InstallType = InstallTypes.New,
                        SilentCmdArguments = expressItem.InstallSilentParameters,
                        PrereqType = expressItem.PrerequisiteType
                    };
                    GlobalFlags.CurrentProgressName = expressItem.DisplayName; // set as current task

                    string launchfile;

                    if (expressItem.IsRenvenorProduct && CacheInstallFile(launchPostReqArgsLocal.File, out launchfile))
                    {
                        launchPostReqArgsLocal.File = launchfile;
                    }

                    // Before the service pack launches, the server MSI is updated and a connection
                    // string is added to the server config. The install-license exe path is only
                    // logged.
                    if (expressItem.ComponentID == ComponentId.vASServicePack)
                    {
                        MsiHelper.UpdateUnifiedServerMSI();
                        PatchHelper.AddPOSConnectionStringToServerConfig();
                        string installLicenseExeFilePath = LicenseFileHelper.GetTempInstallLicenseExe();
                        if (!string.IsNullOrEmpty(installLicenseExeFilePath))
                        {
                            LogHelper.log("Installation", "InstallLicense exe location: " + installLicenseExeFilePath);
                        }
                    }

                    var output = launchMgr.Launch(launchPostReqArgsLocal);
                    var progressType = ProgressCompletionType.Complete;
                    if (!SUCCESSEXITCODES.Contains(output.Item1))
                    {
                        if (!continueInstallCallback(installtype))
                        {
                            StartNodeWaitAllTasks();
                            return InstallReturnCodes.ErrorUpgradingFeature;
                        }
                        progressType = ProgressCompletionType.Continue;
                    }

                    OnNewProgress(expressItem.DisplayName, ProgressType.Feature, ProgressCompletionType.Incomplete);

                    if (expressItem.IsRenvenorProduct)
                    {
                        RemoveOldCachedInstallFile(launchPostReqArgsLocal.File);
                    }

                    if (expressItem.ComponentID == ComponentId.vASServicePack)
                    {
                        // After the pack, RenvenorESS and CrossFire are stopped so the config file
                        // can be edited. Only RenvenorESS is started again; CrossFire is left
                        // stopped.
                        RegistryHelper.UpdateRenvenorRegistry();
                        //Service needs to stop to modify the config file and updated again after the end of vAS upgrade
                        ServiceStatusHelper.StopService("RenvenorESS");
                        ServiceStatusHelper.StopService("CrossFire");
                        LogHelper.logDebug("InstallNow", " Stopped services and about to edit config file");
                        PatchHelper.GetSIPServiceAppSettings();
                        PatchHelper.EnableSIPServerComponent();
                        LogHelper.logDebug("InstallNow", " Done editing config file. GetSIPServiceAppSettings and service states");
                        PatchHelper.GetSIPServiceAppSettings();

                        ServiceStatusHelper.StartService("RenvenorESS");
                        LogHelper.logDebug("InstallNow", " Done editing config file and started services");
                        PatchHelper.GetSIPServiceAppSettings();
                    }
                    OnNewProgress(expressItem.DisplayName, ProgressType.Feature, progressType);
                }
            }

            if (!featuresToRemove)
            {
                // Integrations are reinstalled only when their type is Upgrade or New, and every
                // launch uses InstallTypes.New. Any failure ends the run without asking
                // continueInstallCallback.
                foreach (var integration in integrations.Where(c => c.InstallType == InstallTypes.Upgrade || c.InstallType == InstallTypes.New))
                {
                    if (CancelTokenEnabled)
                    {
                        break;
                    }
                    LogHelper.log("InstallNow", string.Format("Detected Integration: {0} version {1} for upgrade",
                        integration.DisplayName, integration.VersionInstalled));
                    OnNewProgress(integration.DisplayName, ProgressType.Integration, ProgressCompletionType.Incomplete);

                     var launchIntegrationArgs = new LaunchArgs
                     {
                         ComponentID = integration.ComponentID,
                         File = integration.InstallFullFileName,
                         NonSilentCmdArguments = integration.InstallFileParameters,
                         InstallType = InstallTypes.New,
                         SilentCmdArguments = integration.InstallSilentParameters
                     };
                    GlobalFlags.CurrentProgressName = integration.DisplayName; // set as current task

                    string launchfile;
                    if (integration.IsRenvenorProduct && CacheInstallFile(launchIntegrationArgs.File, out launchfile))
                    {
                        launchIntegrationArgs.File = launchfile;
                    }

                    // For this integration, a condition in the cached MSI of the given product
                    // code is rewritten before the launch.
                    if (integration.ComponentID == ComponentId.DSCPowerSeries)
                    {
                        MsiHelper.UpdateConditionInCachedMSI(@"NOT REMOVE=""ALL""", "VictorLaunchandUpdate", "{64F1F4D9-1199-4019-BFEA-B86AFA7FA5EB}"); // fix dsc case 118009
                    }

                    var output = launchMgr.Launch(launchIntegrationArgs);
                    if (!SUCCESSEXITCODES.Contains(output.Item1))
                    {
                        StartNodeWaitAllTasks();
                        return InstallReturnCodes.ErrorInstallingFeature;
                    }

                    OnNewProgress(integration.DisplayName, ProgressType.Integration, ProgressCompletionType.Incomplete);

                    if (integration.IsRenvenorProduct)
                    {
                        RemoveOldCachedInstallFile(launchIntegrationArgs.File);
                    }

                    OnNewProgress(integration.DisplayName, ProgressType.Integration, ProgressCompletionType.Complete);
                }
            }

            // Waits for the background service-start tasks so that their services are started
            // before Success is returned.
            StartNodeWaitAllTasks();
            return InstallReturnCodes.Success;
        }

        /// <summary>
        /// Reads the client's recorded display version. When the value contains the 10-character
        /// prefix tested below, the first 10 characters are cut off, e.g. 'CCURE9000v2.90' becomes
        /// '2.90'. Values of 10 characters or fewer are returned as read.
        /// </summary>
        private string GetDisplayVersion()
        {
            string installedVersion = string.Empty;
            ProductInstallHistory objFeatureState = new ProductInstallHistory(ComponentId.Ccure9000Client);
            installedVersion = objFeatureState.GetCurrentInstallState().DisplayVersion;
            if (installedVersion.Contains("CCURE9000v") && installedVersion.Length > 10)
            {
                installedVersion = installedVersion.Substring(10);
            }

            return installedVersion;
        }

        /// <summary>
        /// Joins WebClientTask and then UpdateRepoTask, skipping either when it is null. Wait
        /// rethrows a faulted task's exception into the outer catch, which logs it. So when
        /// WebClientTask faulted, UpdateRepoTask is not waited for.
        /// </summary>
        private void StartNodeWaitAllTasks()
        {
            try
            {
                if (WebClientTask != null)
                {
                    if (WebClientTask.Exception != null)
                    {
                        LogHelper.log("StartNodeWaitAllTasks",
                            "Error in ServiceInstaller tasks to complete " + WebClientTask.Exception.Message);
                    }

                    WebClientTask.Wait();
                }

                if (UpdateRepoTask != null)
                {
                    if (UpdateRepoTask.Exception != null)
                    {
                        LogHelper.log("StartNodeWaitAllTasks",
                            "Error in ServiceInstaller tasks to complete " + UpdateRepoTask.Exception.Message);
                    }

                    UpdateRepoTask.Wait();
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("StartNodeWaitAllTasks",
                        "Error waiting for ServiceInstaller tasks to complete " + ex.Message);
            }
        }

        /// <summary>
        /// Copies SQLConfig64.ini from the dashboard folder to %TEMP% and clears its read-only
        /// attributes. It then edits the copy in up to three passes, each reading and rewriting the
        /// whole file: dropping the quoted BUILTIN\ADMINISTRATORS entry on SAS servers, adding the
        /// service account, and swapping the collation. File errors are not caught here, so they
        /// propagate out of InstallNow.
        /// </summary>
        private static void UpdateSQLInstallerConfigFile()
        {
            LogHelper.log("UpdateSQLInstallerConfigFile", "Starting");
            var localFile = Path.Combine(Global.DashboardFolder, "SQLConfig64.ini");
            var tempFile = Path.Combine(Environment.ExpandEnvironmentVariables("%TEMP%"), "SQLConfig64.ini");
            LogHelper.log("UpdateSQLInstallerConfigFile", "SQL Config File Location:" + tempFile);
            File.Copy(localFile, tempFile, true);
            File.SetAttributes(tempFile, FileAttributes.Normal);
            var fileContents = string.Empty;
            var vasUserName = string.Empty;

            // This workaround is needed to prevent setup from failing on SAS failovers
            // We will remove builtin\administrators from the list of users added to sysadmin
            // The "blacklist" is hardcoded to prevent tampering from inexperienced users
            // hack to fix defect 156175
            if (ParamComponents.ServerType == ServerTypes.SAS)
            {
                LogHelper.log("UpdateSQLInstallerConfigFile", "SAS Detected, removing Builtin\\Administrators from config file");
                fileContents = string.Empty;
                using (StreamReader readtext = new StreamReader(tempFile))
                {
                    fileContents = readtext.ReadToEnd();
                    readtext.Close();
                }
                fileContents = fileContents.Replace("\"BUILTIN\\ADMINISTRATORS\"", string.Empty);
                using (StreamWriter writetext = new StreamWriter(tempFile))
                {
                    writetext.Write(fileContents);
                    writetext.Close();
                }
            }

            vasUserName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value.Trim();
            if (!string.IsNullOrEmpty(vasUserName) && !string.Equals(vasUserName, Environment.UserName, StringComparison.OrdinalIgnoreCase))
            {
                LogHelper.log("UpdateSQLInstallerConfigFile", "Logged in user and inputted user mismatch, adding user to config file");
                var userToAdd = vasUserName;
                string vasDomainName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceDomainName).Value.Trim();
                if (!string.IsNullOrEmpty(vasDomainName))
                {
                    userToAdd = vasDomainName + "\\" + vasUserName;
                }

                LogHelper.log("UpdateSQLInstallerConfigFile", "Domain username " + userToAdd);
                fileContents = string.Empty;

                using (StreamReader readtext = new StreamReader(tempFile))
                {
                    fileContents = readtext.ReadToEnd();
                    readtext.Close();
                }

                // The token is 19 characters long, so index + 21 lands two characters past its
                // end. In a list such as "NT AUTHORITY\SYSTEM" "X", that is after the closing
                // quote and the space, and the new quoted user plus a space goes in front of "X".
                // If the token is absent, the file is left unchanged.
                int index = fileContents.IndexOf("NT AUTHORITY\\SYSTEM");
                if (index >= 0)
                {
                    fileContents = fileContents.Insert(index + 21, "\"" + userToAdd + "\" ");
                    using (StreamWriter writetext = new StreamWriter(tempFile))
                    {
                        writetext.Write(fileContents);
                        writetext.Close();
                    }
                }

            }

            // The collation is changed only when VictorExpress is not installed. CollationHelper
            // maps the current culture name, and when the result differs from
            // SQL_Latin1_General_CP1_CI_AS, every occurrence of that default in the file is
            // replaced.
            if (!DashboardComponents.Features[ComponentId.VictorExpress].IsInstalled)
            {
                LogHelper.log("UpdateSQLInstallerConfigFile", "Update collation");
                var collation = CollationHelper.GetSQLCollation(CultureInfo.CurrentCulture.Name);
                const string currentCollation = "SQL_Latin1_General_CP1_CI_AS";
                if (collation != currentCollation)
                {
                    fileContents = string.Empty;
                    using (StreamReader readtext = new StreamReader(tempFile))
                    {
                        fileContents = readtext.ReadToEnd();
                        readtext.Close();
                    }
                    fileContents = fileContents.Replace(currentCollation, collation);
                    using (StreamWriter writetext = new StreamWriter(tempFile))
                    {
                        writetext.Write(fileContents);
                        writetext.Close();
                    }
                }
            }

            LogHelper.log("UpdateSQLInstallerConfigFile", "Complete");
        }

        /// <summary>
        /// Rewrites one integration's three argument strings so that the old SQL instance name
        /// becomes the new one, using the part after the last backslash. For example,
        /// 'HOST\OLDINST' and 'HOST\NEWINST' replace every 'OLDINST' with 'NEWINST'. Replace works
        /// on plain substrings, so any other text containing the old name changes as well.
        /// </summary>
        private static void UpdateDSCIntegrationParams(string sql2008Instance, string sql2014Instance)
        {
            var integrationComponent = DashboardComponents.Integrations.First(c => c.ComponentID == ComponentId.DSCPowerSeries);
            if (integrationComponent != null)
            {
                var old2008Instance = sql2008Instance.Split('\\').Last();
                var new2014Instance = sql2014Instance.Split('\\').Last();

                var silentArgs = integrationComponent.InstallSilentParameters;
                silentArgs = silentArgs.Replace(old2008Instance, new2014Instance);
                DashboardComponents.Integrations.First(c => c.ComponentID == ComponentId.DSCPowerSeries).InstallSilentParameters = silentArgs;

                var nonSilentArgs = integrationComponent.InstallFileParameters;
                nonSilentArgs = nonSilentArgs.Replace(old2008Instance, new2014Instance);
                DashboardComponents.Integrations.First(c => c.ComponentID == ComponentId.DSCPowerSeries).InstallFileParameters = nonSilentArgs;

                var upgradeArgs = integrationComponent.UpgradeFileParameters;
                upgradeArgs = upgradeArgs.Replace(old2008Instance, new2014Instance);
                DashboardComponents.Integrations.First(c => c.ComponentID == ComponentId.DSCPowerSeries).UpgradeFileParameters = upgradeArgs;
            }
        }

        // Runs tool to check directX version in system is greater than ADSDK minimum. Returns exit code from tool.        
        private static int GetADSDKValidatorExitCode()
        {
            try
            {
                string sourcePath = Global.DashboardFolder + "\\ADSDKTool";
                // Each run uses a fresh random folder under %TEMP%. The tool's exe, its config and
                // its helper DLL are copied there, overwriting, before the tool runs hidden and
                // its exit code is awaited.
                string processRootDir = Path.Combine(Environment.ExpandEnvironmentVariables("%TEMP%"), Path.GetRandomFileName());
                LogHelper.log("GetADSDKValidatorExitCode", "TEMP path = " + processRootDir);
                Directory.CreateDirectory(processRootDir);

                File.Copy(Path.Combine(sourcePath, "ADSDKRuntimeCheck.exe"), Path.Combine(processRootDir, "ADSDKRuntimeCheck.exe"), true);
                File.Copy(Path.Combine(sourcePath, "ADSDKRuntimeCheck.exe.config"), Path.Combine(processRootDir, "ADSDKRuntimeCheck.exe.config"), true);
                File.Copy(Path.Combine(sourcePath, "RunTimeCheckClr.dll"), Path.Combine(processRootDir, "RunTimeCheckClr.dll"), true);

                Process toolStart = new Process();
                toolStart.StartInfo.FileName = Path.Combine(processRootDir, "ADSDKRuntimeCheck.exe");
                toolStart.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                toolStart.StartInfo.Verb = "runas";
                toolStart.Start();
                toolStart.WaitForExit();
                return toolStart.ExitCode;
            }
            catch (Exception ex)
            {
                LogHelper.log("Installation", "There was a problem trying to run ADSDKRuntimeCheck: " + ex.Message);
                // catch just exception but always run tool before assuming success.
                return 0;
            }
        }

        /// <summary>
        /// Clears or overrides parameters that contradict the current selections, so installers
        /// never receive values for modes that are not in use. Every lookup uses First, which
        /// throws when an expected parameter is missing.
        /// </summary>
        private void CleanUpNonsenseParameters()
        {
            foreach (var item in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServerMode))
            {
                // The evaluation selection wins. Otherwise an unselected client feature gives
                // VICTOR and a selected one gives UNIFIED.
                if (DashboardComponents.FeatureCCureEval.IsSelectedForInstall)
                    item.Value = "EVAL";
                else if (!DashboardComponents.Features[ComponentId.Ccure9000Client].IsSelectedForInstall)
                    item.Value = "VICTOR";
                else
                    item.Value = "UNIFIED";
            }

            bool serviceAccountMode;

            // The evaluation server always uses service account mode. Otherwise an account-type
            // value of '1' turns it on, and that mode blanks every service password below.
            if (!DashboardComponents.Features[ComponentId.Ccure9000EvaluationVictorApplicationServer].IsSelectedForInstall)
                serviceAccountMode = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceAccountType && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value == "1";
            else
                serviceAccountMode = true;
            
            var integratedSecurity = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value == "TRUE";
           
            // Integrated security is on only when its value is exactly "TRUE", and then every SQL
            // password parameter is blanked.
            if (serviceAccountMode)
            {
                foreach (var item in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.VasServicePassword))
                {
                    item.Value = String.Empty;
                }
            }
            
            if (integratedSecurity)
            {
                foreach (var item in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.SQLServerPassword))
                {
                    item.Value = String.Empty;
                }
            }

            // The MAS name only matters on SAS servers, so it is emptied on every other server
            // type.
            if (ParamComponents.ServerType != ServerTypes.SAS)
            {
                foreach (var item in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.MasName))
                {
                    item.Value = string.Empty;
                }
            }

            // A value of '1' points the web service at this machine by name, with empty domain,
            // user and password. CheckForRazorDll applies the same value to the app pool identity.
            if (ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasForWebServiceLocalOrRemote && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value == "1")
            {
                ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServer && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value = Environment.MachineName;
                ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value = string.Empty;
                ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value = string.Empty;
                ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value = string.Empty;
            }

            // When the auto-update server is not selected, both its site name and the application
            // server's site name are emptied.
            if (!DashboardComponents.Features[ComponentId.CCUREAutoUpdateServer].IsSelectedForInstall)
            {
                ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.CCUREAutoUpdateServer)).Value = String.Empty;
                ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebSiteName && c.ComponentFormat.ContainsKey(ComponentId.VictorApplicationServer)).Value = String.Empty;
            }
        }

        /// <summary>
        /// Returns false when the unified server is not installed, or when its setup registry value
        /// ServerType is blank or trims to "2". It returns true otherwise, including when reading
        /// the registry throws.
        /// </summary>
        private bool IsKnownStandaloneServer()
        {
            if (!DashboardComponents.FeatureUnifiedServer.IsInstalled)
            {
                return false;
            }

            try
            {
                // Take care about reading installed components in 2.7 standard servers
                // this registry entry exist during version 2.7 install, but is replaced during 
                // the 3.00 uninstall process.  setRENVENOR.ini is not present.
                var serverType = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\Software\Ralsavio Electronics Corporation\SWHSYSTEM\Setup",
                                 "ServerType");
                if (string.IsNullOrWhiteSpace(serverType))
                {
                    return false;
                }

                if (serverType.Trim().Equals("2"))
                {
                    return false;
                }
            }
            catch
            {
                // catch all.  Any codebase that doesn't support this method will ....
            }

            //Fix defect 152273 standard polls not upgraded
            return true;
        }
        #region Cpp2019SpecificEvents

        /// <summary>
        /// Looks for a running process named after the pending installer file without its
        /// extension, e.g. vcredist_x64 for vcredist_x64.exe. It tries to kill it up to five times,
        /// waiting 500 ms and looking it up again after each failed kill. A successful kill, or the
        /// process no longer being found, ends the loop.
        /// </summary>
        private void KillPendingInstall()
        {
            if (_pendingInstall != null)
            {
                string processName = Path.GetFileNameWithoutExtension(_pendingInstall.InstallFullFileName);
                //Get cached process name as determined by LaunchMgr class.
                ProcessHelper processHelper = new ProcessHelper();
                string rebootingProcess = processHelper.processRunning(processName);
                // If the installation process vcredist_x64.exe is no longer running, no need to try to kill it.
                for (int i = 5; rebootingProcess != null && i > 0; i--)
                {
                    // If the installation process vcredist_x64.exe is running, try five times max to kill it =>
                    LogHelper.logDebug("KillPendingInstall", string.Format("About to kill process {0} ", rebootingProcess));
                    if (!processHelper.killProcess(rebootingProcess))
                    {
                        //. If the process won't die the first time =>
                        Thread.Sleep(500);
                        LogHelper.logDebug("KillPendingInstall", string.Format("Kill process {0} returned false", rebootingProcess));
                        rebootingProcess = processHelper.processRunning(rebootingProcess);
                        //.. Keep trying until the kill transaction is a success or it's tried five times.
                    }
                    else
                    {
                        //. If the first try to kill succeeds, stop trying...
                        LogHelper.logDebug("KillPendingInstall", string.Format("Kill process {0} succeeded ", rebootingProcess));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the pending installer again with "/uninstall /quiet /norestart" and logs its exit
        /// code. _pendingInstall is cleared only when that launch does not throw, and an exception
        /// is only logged. The LaunchArgs sets just the file and the silent arguments, so every
        /// other field keeps its default.
        /// </summary>
        private void RollbackPendingInstall()
        {
            if (_pendingInstall != null)
            {
                try
                {
                    LogHelper.logDebug("RollbackPendingInstall", string.Format("About to uninstall {0}", _pendingInstall.InstallFullFileName));
                    var launchMgr = new LaunchManager();
                    var launchRollBack = new LaunchArgs
                    {
                        File = _pendingInstall.InstallFullFileName,
                        SilentCmdArguments = "/uninstall /quiet /norestart"
                    };
                    GlobalFlags.CurrentProgressName = _pendingInstall.DisplayName; // set as current task
                    var outputVcRuntime = launchMgr.Launch(launchRollBack).Item1;
                    LogHelper.logDebug("RollbackPendingInstall", string.Format("Uninstalled {0} and the exit code is {1}", _pendingInstall.InstallFullFileName, outputVcRuntime));
                    _pendingInstall = null;
                }
                catch (Exception ex)
                {
                    LogHelper.log("Uninstall Exception", ex.ToString());
                }
            }
        }
        #endregion

        #region Utils

        /// <summary>
        /// Copies files from src into dest, creating dest, and also subfolders when recurse is
        /// true. Files are copied without overwrite, so a name already in dest throws, and the
        /// single outer catch logs it and abandons the rest of the copy, including later files and
        /// subfolders. A missing src is logged and nothing is copied.
        /// </summary>
        private static void DirectoryCopy(string src, string dest, bool recurse)
        {
            try
            {
                var dir = new DirectoryInfo(src);

                if (!dir.Exists)
                {
                    LogHelper.log("DirectoryCopy", ": Source=" + src +
                        " does not exist; aborting directory copy.");
                    return;
                }

                if (!Directory.Exists(dest))
                {
                    Directory.CreateDirectory(dest);
                }

                foreach (var file in dir.GetFiles())
                {
                    file.CopyTo(Path.Combine(dest, file.Name), false);
                }

                if (recurse)
                {
                    foreach (var subDirectory in dir.GetDirectories())
                    {
                        DirectoryCopy(subDirectory.FullName, Path.Combine(dest, subDirectory.Name), recurse);
                    }
                }
            }
            catch
            {
                LogHelper.log("DirectoryCopy", ": unexpected error while copying folder '" + src + "'");
            }
        }

        /// <summary>
        /// File version of the running assembly, read once and shared by all instances. It names
        /// the cache subfolder, so every run of the same dashboard build uses one cache folder.
        /// </summary>
        private static string _dashboardFileVersion = null;

        /// <summary>
        /// Copies an installer into the InstallCache subfolder named by the dashboard file version,
        /// overwriting and clearing attributes, and returns the new path so the launch uses the
        /// cached copy. When simulating, or on any error, it returns false with an empty path, and
        /// callers keep the original file. Two specific installers also bring companion files into
        /// the same folder.
        /// </summary>
        private bool CacheInstallFile(string currentInstallFile, out string newInstallFile)
        {
            if (GlobalFlags.SimulateInstall)
            {
                newInstallFile = String.Empty;
                return false;
            }

            try
            {
                if (_dashboardFileVersion == null)
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    _dashboardFileVersion = fvi.FileVersion;
                }

                var tempInstallCacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "InstallCache", _dashboardFileVersion);
                if (!Directory.Exists(tempInstallCacheFolder)) { Directory.CreateDirectory(tempInstallCacheFolder); }
                newInstallFile = Path.Combine(tempInstallCacheFolder, Path.GetFileName(currentInstallFile));

                File.Copy(currentInstallFile, newInstallFile, true);
                File.SetAttributes(newInstallFile, FileAttributes.Normal);
                LogHelper.log("Install", "Caching to " + newInstallFile);

                // CopyTo without overwrite throws when a cab file is already cached. That sends
                // the whole call to the catch and returns false, so the launch uses the original
                // path.
                if (newInstallFile.EndsWith(@"RenvenorIncrementUpdateRepoNVR.msi", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (var file in Directory.GetFiles(Path.GetDirectoryName(currentInstallFile), "TUNVR*.cab"))
                    {
                        FileInfo f = new FileInfo(file);
                        f.CopyTo(Path.Combine(tempInstallCacheFolder, Path.GetFileName(file)));
                    }
                }

                // For this setup executable, the two deployment DLLs are copied when missing from
                // the cache, with no check that they exist in the source, so a missing DLL makes
                // caching fail. Each companion file below is copied only when it is missing from
                // the cache and present in the source.
                if (newInstallFile.EndsWith(@"vWCSetup.exe", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"Microsoft.Deployment.WindowsInstaller.dll"))))
                    {
                        File.Copy(Path.Combine(Path.GetDirectoryName(currentInstallFile), @"Microsoft.Deployment.WindowsInstaller.dll"),
                            Path.Combine(tempInstallCacheFolder, @"Microsoft.Deployment.WindowsInstaller.dll"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"Microsoft.Deployment.WindowsInstaller.Linq.dll"))))
                    {
                        File.Copy(Path.Combine(Path.GetDirectoryName(currentInstallFile), @"Microsoft.Deployment.WindowsInstaller.Linq.dll"),
                            Path.Combine(tempInstallCacheFolder, @"Microsoft.Deployment.WindowsInstaller.Linq.dll"));
                    }

                    // Copy appropriate files for vWCSetup
                    // We need to move these files to the bootstrapper cache because they are needed by vWCSetup during installation
                    var sourceInstallerLocation = Path.GetDirectoryName(currentInstallFile);

                    LogHelper.log("Install", "Caching victorWeb setup files");

                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp.zip"),
                            Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_de.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_de.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_de.zip"),
                            Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_de.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_es.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_es.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_es.zip"),
                            Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_es.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_fr.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_fr.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_fr.zip"),
                            Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_fr.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_it.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_it.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_it.zip"),
                            Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_it.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_pt-br.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_pt-br.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"CCUREWebHelp_pt-br.zip"),
                            Path.Combine(tempInstallCacheFolder, @"CCUREWebHelp_pt-br.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"EULA.rtf"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"EULA.rtf")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"EULA.rtf"),
                            Path.Combine(tempInstallCacheFolder, @"EULA.rtf"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"node_modules.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"node_modules.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"node_modules.zip"),
                            Path.Combine(tempInstallCacheFolder, @"node_modules.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"NodeWatcher.exe"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"NodeWatcher.exe")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"NodeWatcher.exe"),
                            Path.Combine(tempInstallCacheFolder, @"NodeWatcher.exe"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"ServiceInstaller.exe"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"ServiceInstaller.exe")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"ServiceInstaller.exe"),
                            Path.Combine(tempInstallCacheFolder, @"ServiceInstaller.exe"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"Packages.xml"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"Packages.xml")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"Packages.xml"),
                            Path.Combine(tempInstallCacheFolder, @"Packages.xml"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWeb.msi"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWeb.msi")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWeb.msi"),
                            Path.Combine(tempInstallCacheFolder, @"victorWeb.msi"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWebHelp.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWebHelp.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWebHelp.zip"),
                            Path.Combine(tempInstallCacheFolder, @"victorWebHelp.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWebHelp_de.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWebHelp_de.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWebHelp_de.zip"),
                            Path.Combine(tempInstallCacheFolder, @"victorWebHelp_de.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWebHelp_es.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWebHelp_es.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWebHelp_es.zip"),
                            Path.Combine(tempInstallCacheFolder, @"victorWebHelp_es.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWebHelp_fr.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWebHelp_fr.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWebHelp_fr.zip"),
                            Path.Combine(tempInstallCacheFolder, @"victorWebHelp_fr.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWebHelp_it.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWebHelp_it.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWebHelp_it.zip"),
                            Path.Combine(tempInstallCacheFolder, @"victorWebHelp_it.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"victorWebHelp_pt-br.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"victorWebHelp_pt-br.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"victorWebHelp_pt-br.zip"),
                            Path.Combine(tempInstallCacheFolder, @"victorWebHelp_pt-br.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"bower_components.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"bower_components.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"bower_components.zip"),
                            Path.Combine(tempInstallCacheFolder, @"bower_components.zip"));
                    }
                    if (!(File.Exists(Path.Combine(tempInstallCacheFolder, @"video.zip"))) &&
                            File.Exists(Path.Combine(sourceInstallerLocation, @"video.zip")))
                    {
                        File.Copy(Path.Combine(sourceInstallerLocation, @"video.zip"),
                            Path.Combine(tempInstallCacheFolder, @"video.zip"));
                    }
                }
                return true;
            }
            catch(Exception ex)
            {
                LogHelper.log("Install", "Unable to cache install file: " + ex.Message);
                newInstallFile = String.Empty;
                return false;
            }
        }

        /// <summary>
        /// Deletes copies of a just-used cached installer from older cache version folders. Paths
        /// outside the InstallCache root return at once. For example, after
        /// InstallCache\&lt;current&gt;\x.msi is launched, InstallCache\&lt;old&gt;\x.msi is
        /// deleted, and &lt;old&gt; is removed if that leaves it with no files. Failed folder
        /// deletes are ignored, and any other error is logged.
        /// </summary>
        private void RemoveOldCachedInstallFile(string filename)
        {
            if (GlobalFlags.SimulateInstall)
                return;

            if (!filename.StartsWith(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "InstallCache"), StringComparison.InvariantCultureIgnoreCase))
                return;

            try
            {
                if (_dashboardFileVersion == null)
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    _dashboardFileVersion = fvi.FileVersion;
                }

                string renvenorInstallCacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "InstallCache");
                string itemToKeep = Path.Combine(renvenorInstallCacheFolder, _dashboardFileVersion);

                List<string> foldersToRemove = new List<string>();

                // Every version folder except the current one is checked for a file with the same
                // name, so copies of that installer from all older builds go in one call.
                foreach (var folder in Directory.EnumerateDirectories(renvenorInstallCacheFolder))
                {
                    if (!folder.Equals(itemToKeep, StringComparison.InvariantCultureIgnoreCase))
                    {
                        filename = Path.Combine(folder, Path.GetFileName(filename));

                        if (File.Exists(filename))
                        {
                            File.SetAttributes(filename, FileAttributes.Normal);
                            File.Delete(filename);

                            if (!Directory.EnumerateFiles(folder).Any())
                            {
                                foldersToRemove.Add(folder);
                            }
                        }
                    }
                }

                foreach (var folder in foldersToRemove)
                {
                    try
                    {
                        Directory.Delete(folder);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("Install", "Unable to remove old install '" + filename + "' from cache: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes a block of diagnostics around the VC++ 2019 install: the OS version string,
        /// whether the Windows Update service is enabled and its notification level from the
        /// WUApiLib AutomaticUpdates object, and the ucrtbase.dll file version. A Windows Update
        /// COM failure is logged, and the rest still runs.
        /// </summary>
        private void LogCppInformation()
        {
            LogHelper.log("C++ 2015 Stats", "--------------------------------------------------------");
            string _osVersion = Environment.OSVersion.VersionString;
            LogHelper.log("C++ 2015 Stats", "OS Version = " + _osVersion);
            string updateEnabled = "{null}";
            string updateState = string.Empty;

            try
            {
                AutomaticUpdates wu = new AutomaticUpdates();
                updateEnabled = wu.ServiceEnabled.ToString();
                updateState = wu.Settings.NotificationLevel.ToString();
                LogHelper.log("C++ 2015 Stats", "Update Enabled = " + updateEnabled);
                LogHelper.log("C++ 2015 Stats", "Update State = " + updateState);
            }
            catch (Exception ex)
            {
                LogHelper.log("Windows Update Count", "Unable to get count of updates: " + ex.Message);
            }

            string _ucrtbaseVersion = GetUniversalCRuntimeVersion();
            LogHelper.log("C++ 2015 Stats", "Universal C Version = " + _ucrtbaseVersion);
            LogHelper.log("C++ 2015 Stats", "--------------------------------------------------------");
        }

        /// <summary>
        /// Looks for ucrtbase.dll in C:\Windows\System32 and then in C:\Windows\System. It returns
        /// "0" when neither exists and "Error: " plus the message instead of throwing.
        /// </summary>
        private string GetUniversalCRuntimeVersion()
        {
            try
            {
                string sysPath = "C:\\Windows\\System32\\ucrtbase.dll";
                if (!File.Exists(sysPath))
                {
                    sysPath = "C:\\Windows\\System\\ucrtbase.dll";
                    if (!File.Exists(sysPath))
                        return "0";
                }

                return FileVersionInfo.GetVersionInfo(sysPath).FileVersion;
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }

        /// <summary>
        /// Wraps a value in double quotes for a Windows command line so it parses back to the same
        /// text. Backslashes before a quote are doubled and the quote is escaped, trailing
        /// backslashes are doubled before the closing quote, and other backslashes are kept; null
        /// becomes "". For example, C:\dir\ becomes "C:\dir\\" and a\"b becomes "a\\\"b".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                quoted.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(ch);
                backslashes = 0;
            }
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// Runs EncryptionKeyMgr.dll with dotnet.exe from &lt;install
        /// dir&gt;\Crossfire\EncryptionKeyMgr, passing the passphrase, and waits for it to exit. It
        /// returns false with a resource message when the passphrase is blank, the DLL is missing,
        /// dotnet.exe is not at its fixed path, the tool exits non-zero, or anything inside the try
        /// throws. errorMessage stays empty only on success.
        /// </summary>
        public bool AddEncryptionKey(out string errorMessage)
        {
            bool success = true;
            string installDir = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value;

            try
            {
                string programPath = @"C:\Program Files\dotnet\dotnet.exe";
                installDir = Path.Combine(installDir, @"Crossfire\EncryptionKeyMgr");
                errorMessage = string.Empty;

                string exe = Path.Combine(installDir, "EncryptionKeyMgr.dll");

                if (!string.IsNullOrWhiteSpace(Global.EncryptionPassPhrase))
                {
                    if (!File.Exists(exe))
                    {
                        success = false;
                        errorMessage = string.Format(Resources.FileNotFoundEncryptionKeyMgr, exe);
                        LogHelper.log("AddEncryptionKey", "Launch the EncryptionKeyManager failed " + errorMessage);
                    }
                    else if (File.Exists(programPath))
                    {
                        // The DLL path is wrapped in plain quotes, and the passphrase switch goes
                        // through QuoteArgument so that quotes and backslashes in it survive. For
                        // example, the passphrase ab\"c is passed as "/usePassphrase:ab\\\"c".
                        string arg = "\"" + Path.Combine(installDir, "EncryptionKeyMgr.dll") + "\" " + QuoteArgument("/usePassphrase:" + Global.EncryptionPassPhrase);
                        LogHelper.log("AddEncryptionKey", "Launch the EncryptionKeyManager");
                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.FileName = programPath;
                        startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                        startInfo.UseShellExecute = false;
                        startInfo.ErrorDialog = false;
                        startInfo.RedirectStandardInput = true;
                        startInfo.RedirectStandardOutput = true;
                        startInfo.RedirectStandardError = true;
                        startInfo.CreateNoWindow = true;
                        startInfo.WorkingDirectory = Environment.SystemDirectory;
                        startInfo.Arguments = arg;
                        startInfo.Verb = "runas";

                        System.Diagnostics.Process oProcess = new System.Diagnostics.Process();
                        oProcess.StartInfo = startInfo;

                        oProcess.Start();
                        oProcess.BeginOutputReadLine();
                        oProcess.WaitForExit();
                        if (oProcess.ExitCode != 0)
                        {
                            LogHelper.log("AddEncryptionKey", string.Format("Launch the EncryptionKeyManager failed, exit code: {0}", oProcess.ExitCode));
                            success = false;
                            errorMessage = Resources.FailedToSetEncryptionKey;
                        }
                    }
                    else
                    {
                        success = false;
                        errorMessage = Resources.FailedToSetEncryptionKey;
                        LogHelper.log("AddEncryptionKey", "File not found: " + programPath);

                    }
                }
                else
                {
                    LogHelper.log("AddEncryptionKey", "Launch the EncryptionKeyManager failed, empty Passphrase");
                    success = false;
                    errorMessage = Resources.FailedToSetEncryptionKey;
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("AddEncryptionKey", " Launch the EncryptionKeyManager failed, Exeption \n Message" +
                    string.Format(" {0} \n StackTrace: {1} \n InnerException: {2} \n Source: {3} \n Data: {4}", ex.Message, ex.StackTrace, ex.InnerException, ex.Source, ex.Data));
                errorMessage = Resources.FailedToSetEncryptionKey + " Exception, " + ex.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Prepares the machine before a feature's installer runs and reports a blocking problem
        /// through preInstallerrorMessage, which starts empty. Application server features are
        /// matched by name prefix, so jumper variants count too. They refresh the dashboard config,
        /// then back up the license on New, or back up the dependency assemblies and config files
        /// on Upgrade and Repair. Other features go through the switch below.
        /// </summary>
        private void PreInstallOperation(Feature feature, InstallTypes installtype, out string preInstallerrorMessage)
        {
            preInstallerrorMessage = string.Empty;
            if (feature.ComponentID.ToString().StartsWith("VictorApplicationServer"))
            {
                UpdateDashboardConfigFile();

                preInstallerrorMessage = string.Empty;

                if (installtype == InstallTypes.New)
                {
                    // On New, the license is backed up only when ShouldBackupCCURELicenseFile
                    // approves it. restoreCcureLicenseFile then makes PostInstallOperation put the
                    // file back after the install.
                    string ccureLicFilePath = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim(),
                        @"CrossFire\License", "CCURE9000.LIC");

                    if (ShouldBackupCCURELicenseFile(ccureLicFilePath))
                    {
                        restoreCcureLicenseFile = true;
                        BackupCCURELicenseFile(ccureLicFilePath);
                    }
                }
                else if (installtype == InstallTypes.Upgrade || installtype == InstallTypes.Repair)
                {
                    BackUp_DependencyInjection_Files();
                    ConfigFileHelper.BackupConfigsFiles();
                    // The collation fix runs only when that install operation is selected.
                    // Mismatched databases are listed comma-separated, e.g. 'ChangeCollation=true
                    // Instance=HOST\SQL  DbToChangeCollation=DbA,DbB'; with no mismatch, nothing
                    // follows the '='. A missing DBManager.exe is extracted first and
                    // Databases\Output is created. A non-zero exit or a failed extraction sets the
                    // message, which stops the upgrade.
                    if (InstallOperations.Operations[InstallOperationId.CollationFix].IsSelectedToRun)
                    {
                        LogHelper.logDebug("PreInstallOperation", "VictorApplicationServer - Collation Fix Starting");
                        var renvenorInstallDirectory = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value;
                        var sqlInstance = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value;
                        var fixDbManagerPath = Path.Combine(renvenorInstallDirectory, "FixCollation", "DBManager.exe");
                        var temp = @"ChangeCollation=true Instance=" + sqlInstance + @"  DbToChangeCollation=";
                        foreach (var mismatch in SqlHelper.GetCollationMismatches().Where(c => c.Mismatch).ToList())
                        {
                            if (temp.EndsWith("="))
                            {
                                temp += mismatch.DatabaseName;
                            }
                            else
                            {
                                temp = temp + "," + mismatch.DatabaseName;
                            }
                        }
                        LogHelper.logDebug("PreInstallOperation", "VictorApplicationServer - Collation Fix Args: " + fixDbManagerPath + " " + temp);
                        if (!File.Exists(fixDbManagerPath))
                        {
                            if (FileHelper.ExtractCollationTool())
                            {
                                var outputDir = Path.Combine(renvenorInstallDirectory, "Databases", "Output");
                                if (!Directory.Exists(outputDir))
                                {
                                    Directory.CreateDirectory(outputDir);
                                }
                                var exitCode = ProcessHelper.RunSilentProcess(fixDbManagerPath, temp);
                                if (exitCode != 0)
                                {
                                    preInstallerrorMessage = string.Format(Resources.CollationToolError, exitCode, fixDbManagerPath);
                                    LogHelper.logDebug("PreInstallOperation", string.Format("VictorApplicationServer - Collation tool returned an error {0}", exitCode));
                                }
                            }
                            else
                            {
                                preInstallerrorMessage = Resources.CollationToolExtractionError;
                                LogHelper.logDebug("PreInstallOperation", "VictorApplicationServer - Problem extracting collation tool");
                            }
                        }
                        else
                        {
                            int exitCode = ProcessHelper.RunSilentProcess(fixDbManagerPath, temp);
                            if (exitCode != 0)
                            {
                                preInstallerrorMessage = string.Format(Resources.CollationToolError, exitCode, fixDbManagerPath);
                                LogHelper.logDebug("PreInstallOperation", string.Format("VictorApplicationServer - Collation tool returned an error {0}", exitCode));
                            }
                        }
                        LogHelper.logDebug("PreInstallOperation", "VictorApplicationServer - Collation Fix Ending");
                    }
                }
            }
            else
            {
                switch (feature.ComponentID)
                {
                    case ComponentId.CcureLegacyWebClient:
                        break;
                    // IIS is configured at most once per run through Global.IsIISConfigured. For
                    // this web client, the attempt is made only when IIS is installed, and the
                    // flag is set only after that attempt.
                    case ComponentId.CCureWebClient:
                        if (!Global.IsIISConfigured)
                        {
                            if (IISHelper.IsIISInstalled())
                            {
                                LogHelper.log("PreInstallOperation", "Configuring IIS");
                                IISHelper.ConfigureIIS();
                                Global.IsIISConfigured = true;
                            }
                        }
                        break;
                    case ComponentId.VictorWebClient:
                        LogHelper.logDebug("PreInstallOperation", "VictorWeb Client - set product name");
                        // Sets ProductName in the MSI file in the dashboard folder before the web
                        // client installs.
                        MsiHelper.AddPropertyToMsi(Path.Combine(Global.DashboardFolder, "victorWeb.msi"), "ProductName", "victorWeb");
                        break;
                    case ComponentId.VictorWebService:
                        LogHelper.logDebug("PreInstallOperation", "VictorWebService - call protectStunnel()");
                        // For the web service, the stunnel flag is cleared and its app pool
                        // stopped first. IIS is then marked configured even when configuration
                        // fails, with the role failures written into the message.
                        ProtectStunnel();
                        IISHelper.WebAdminStopAppPool("victorwebservice");
                        if (!Global.IsIISConfigured)
                        {
                            LogHelper.logDebug("PreInstallOperation", "VictorWebService - configure IIS roles");
                            if (!IISHelper.ConfigureIIS())
                            {
                                IISHelper.PostIISConfigurationError(IISHelper.GetIISRolesFailures(), out preInstallerrorMessage);
                            }
                            Global.IsIISConfigured = true;
                        }
                        break;
                    case ComponentId.BodyWornCamera:
                        
                        // Protects the kiosk password with ProtectedDataEncryption and the key's
                        // UTF-16 bytes, and writes the result into each matching parameter. It
                        // stores the result under the setup key in the 32-bit registry view only
                        // when KioskAdminPassword is not there yet, creating the key if needed. An
                        // empty result blanks the parameter. The plain value is read once, so
                        // every matching parameter gets the same result.
                        string key = BWC_ENCRYPTION_KEY;
                        string value = ParamComponents.Parameters.First(p => p.Name == ParameterNames.BodyCameraKioskPassword 
                            && p.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value;

                        foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.BodyCameraKioskPassword 
                            && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)))
                        {
                            LogHelper.logDebug("PreInstallOperation", "BodyWornCamera - Encrypting password");
                            string result = EncryptionHelper.ProtectedDataEncryption(value, Encoding.Unicode.GetBytes(key));
                            if (!string.IsNullOrEmpty(result))
                            {
                                LogHelper.logDebug("PreInstallOperation", "BodyWornCamera - Saving Encrypted Password to Registry.");
                                param.Value = result;

                                RegistryKey localMachineRegistry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                                RegistryKey registryKey = localMachineRegistry.OpenSubKey(@"SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", true);
                                if (registryKey == null)
                                {
                                    registryKey = localMachineRegistry.CreateSubKey(@"SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup");
                                }

                                // An existing registry value is never overwritten, so a reinstall
                                // keeps the password that was stored first.
                                if (registryKey != null && registryKey.GetValue("KioskAdminPassword") == null)
                                {
                                    registryKey.SetValue("KioskAdminPassword", result);
                                }
                            }
                            else
                            {
                                param.Value = string.Empty;
                            }
                        }

                        // Offload Credentials
                        key = BWC_ENCRYPTION_KEY;
                        // The offload password goes through the same encryption and write-once
                        // registry value, named OffloadServerPassword here. After that, each
                        // parameter is overwritten by a lowercase MD5 hash, so the hash, not the
                        // ciphertext, is what the parameter finally holds, and an empty hash
                        // blanks it.
                        value = ParamComponents.Parameters.First(p => p.Name == ParameterNames.OffloadServerPassword && p.ComponentFormat.ContainsKey(ComponentId.OffloadServer)).Value;

                        foreach (var param in ParamComponents.Parameters.Where(c => c.Name == ParameterNames.OffloadServerPassword
                            && c.ComponentFormat.ContainsKey(ComponentId.OffloadServer)))
                        {
                            LogHelper.logDebug("PreInstallOperation", "Offload Server - Encrypting password");
                            string result = EncryptionHelper.ProtectedDataEncryption(value, Encoding.Unicode.GetBytes(key));
                            if (!string.IsNullOrEmpty(result))
                            {
                                param.Value = result;
                                LogHelper.logDebug("PreInstallOperation", "Offload Server - Saving Encrypted Password to Registry.");
                                RegistryKey localMachineRegistry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                                RegistryKey registryKey = localMachineRegistry.OpenSubKey(@"SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup", true);
                                if (registryKey == null)
                                {
                                    registryKey = localMachineRegistry.CreateSubKey(@"SOFTWARE\Ralsavio Electronics Corporation\LORMEZASystem\Setup");
                                }

                                if (registryKey.GetValue("OffloadServerPassword") == null)
                                {
                                    registryKey.SetValue("OffloadServerPassword", result);
                                }
                            }

                            // generate hash, this is in web api authentication               
                            var hash = EncryptionHelper.CreateMD5("admin" + ":" + "Dock Controller" + ":" + value);
                            // The hashed text has the user:realm:password shape of an HTTP Digest
                            // HA1 value: 'admin', the fixed realm string and the plain password
                            // joined by colons.
                            if (!string.IsNullOrEmpty(hash))
                            {
                                param.Value = hash.ToLower();
                            }
                            else
                            {
                                // if we have a failure to generate hash assure that CCt will be in error
                                param.Value = string.Empty;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the install location, domain, accounts, database server, media version, DBManager
        /// options and SQL connection settings from the parameters into the two dashboard config
        /// sections, then saves. Every value is trimmed, and First throws when a parameter is
        /// missing.
        /// </summary>
        private void UpdateDashboardConfigFile()
        {
            var dashboardConfigMgr = new DashboardConfigManager(null, false);
            dashboardConfigMgr.LORMEZASystemSection.InstallLocation = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.DomainName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceDomainName).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.WixAccountLocalService = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasLocalServiceAccount).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.WixDatabaseServer = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.Version = DashboardComponents.FeatureUnifiedServer.VersionOnInstallMedia.ToString();
            dashboardConfigMgr.LORMEZASystemSection.DBManagerPath = ParamComponents.Parameters.First(c => c.Name == ParameterNames.DBManagerExePath).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.WixDBIsLocal = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IsSqlServerLocal).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.UserName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasServiceUsername).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.DBManagerBuildConfigOption = ParamComponents.Parameters.First(c => c.Name == ParameterNames.DBBuildConfiguration).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.DBManagerDeployOption = ParamComponents.Parameters.First(c => c.Name == ParameterNames.DBInstallDeployOptionName).Value.Trim();
            dashboardConfigMgr.LORMEZASystemSection.DBManagerInstallOption = ParamComponents.Parameters.First(c => c.Name == ParameterNames.DBInstallDeployOptionName).Value.Trim();

            dashboardConfigMgr.LORMEZA_SQLConnectionSection.IntegratedSecurity = ParamComponents.Parameters.First(c => c.Name == ParameterNames.IntegratedSecurity).Value.Trim();
            dashboardConfigMgr.LORMEZA_SQLConnectionSection.SQLConnectionString = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlConnectionString).Value.Trim();
            dashboardConfigMgr.LORMEZA_SQLConnectionSection.SQLUserName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.SQLServerUsername).Value.Trim();
            dashboardConfigMgr.Save();
        }


        /// <summary>
        /// Reads ProductType from the first Win32_OperatingSystem instance. 1 is a workstation, so
        /// any other value, such as 2 for a domain controller or 3 for a server, returns true. No
        /// instance at all gives false.
        /// </summary>
        private static bool IsServerVersion()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            {
                foreach (var managementObj in searcher.Get())
                {
                    var productType = (uint)((ManagementObject)managementObj).GetPropertyValue("ProductType");
                    if (productType != 1) //==VER_NT_WORKSTATION
                    {
                        return true;
                    }
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// On server editions only, enables the ServerMediaFoundation feature through DISM and
        /// returns true when the result is 0; Launch maps 3010 to 0. Workstations return true
        /// without running anything. When Sysnative\dism.exe exists, which is how a 32-bit process
        /// reaches the 64-bit System32, the shared static systemPath is switched to Sysnative for
        /// the rest of the process.
        /// </summary>
        private bool CCure9000ClientEnableServerMediaFoundation()
        {
            string featureName = "ServerMediaFoundation";
            int exitCode = 0;
            if (IsServerVersion())
            {
                if (File.Exists(@"C:\Windows\Sysnative\dism.exe"))
                {
                    systemPath = windowsPath + "\\Sysnative";
                }
                exitCode = Launch(Path.Combine(systemPath, ProcessName), featureName);
            }

            return exitCode == 0;
        }

        /// <summary>
        /// Filled with a feature name, e.g. ' /online /enable-feature /all
        /// /featurename:ServerMediaFoundation /Quiet /NoRestart'. The /all switch also enables the
        /// feature's parent features.
        /// </summary>
        private static string dismEnableTmplate = " /online /enable-feature /all /featurename:{0} /Quiet /NoRestart";

        /// <summary>
        /// windowsPath and systemPath are static, and CCure9000ClientEnableServerMediaFoundation
        /// can change systemPath, so later launches in the same process use the changed folder.
        /// </summary>
        static string windowsPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        static string systemPath = windowsPath + "\\System32";
        static string ProcessName = "Dism.exe";
        /// <summary>
        /// Entries are relative to Global.RootFolder. During a local download each one is copied
        /// into the application base folder with its folder part dropped.
        /// </summary>
        static List<string> FilesToCopy = new List<string>() { @"bin\Dashboard.exe.config" };

        /// <summary>
        /// Starts the process with the enable template and waits for it, then reads its output and
        /// error streams after it has exited. 0 and 3010 (reboot needed) return 0. Any other code
        /// is logged with the output and error text and returns -1.
        /// </summary>
        private static int Launch(string processName, string featureName)
        {
            string arguments = String.Format(dismEnableTmplate, featureName);

            // retrieve the output from dism
            Process process = Process.Start(new ProcessStartInfo(processName, arguments)
            {
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                Verb = "runas",
            });

            process.WaitForExit();
            var exit = process.ExitCode.ToString();

            // delayed return statement for processing time
            int returncode = process.ExitCode;
            string output = process.StandardOutput.ReadToEnd().Trim();
            string errorText = process.StandardError.ReadToEnd().Trim();

            process.Close();

            switch (returncode)
            {
                case 0: // success
                case 3010: // success but need to reboot
                    return 0;
                default:
                    LogHelper.log("InstallService.Launch Dism:", " exit code:" + exit + ", Output:" + output +
                                                                 ", Error:" + errorText);
                    return -1;
            }
        }

        /// <summary>
        /// Refreshes the helper files in the web client's Utilities folder before its service is
        /// set up. ServiceInstaller.exe and NodeWatcher.exe from bin under Global.RootFolder
        /// replace any existing copies, with attributes cleared first so read-only files can be
        /// deleted, and any nssm.exe there is deleted. A file error is logged and returns before
        /// the service work starts.
        /// </summary>
        public void StartNodeVictorWebClient()
        {
            Action<string> StartThisService = delegate(string service)
            {
                ServiceStatusHelper.StartService(service);
            };
            var victorWebInstall = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.VictorWebClient)).Value;
            var appDir = Path.Combine(victorWebInstall,  @"victorWeb\Utilities\ServiceInstaller.exe");
            var destdir = Path.Combine(Global.RootFolder, @"bin\ServiceInstaller.exe");
            var appDirConsole = Path.Combine(victorWebInstall, @"victorWeb\Utilities\NodeWatcher.exe");
            var destdirConsole = Path.Combine(Global.RootFolder, @"bin\NodeWatcher.exe");
            var nssmdir = Path.Combine(victorWebInstall, @"victorWeb\Utilities\nssm.exe");

            try
            {
                if (!File.Exists(appDir))
                {
                    File.Copy(destdir, appDir);
                }
                else
                {
                    LogHelper.log("StartNodeWebClient", "ServiceInstaller.exe Exists :  " + appDir);
                    File.SetAttributes(appDir, FileAttributes.Normal);
                    LogHelper.log("StartNodeWebClient", "ServiceInstaller.exe Exists attribute changed :  " + File.GetAttributes(appDir).ToString());
                    File.Delete(appDir);
                    LogHelper.log("StartNodeWebClient", "ServiceInstaller.exe file :  " + appDir);
                    File.Copy(destdir, appDir);
                }

                if (!File.Exists(appDirConsole))
                {
                    File.Copy(destdirConsole, appDirConsole);
                }
                else
                {
                    LogHelper.log("StartNodeWebClient", "NodeWatcher.exe Exists :  " + appDirConsole);
                    File.SetAttributes(appDirConsole, FileAttributes.Normal);
                    LogHelper.log("StartNodeWebClient", "NodeWatcher.exe Exists attribute changed :  " + File.GetAttributes(appDirConsole).ToString());
                    File.Delete(appDirConsole);
                    LogHelper.log("StartNodeWebClient", "NodeWatcher.exe file :  " + appDirConsole);
                    File.Copy(destdirConsole, appDirConsole);
                }

                if (File.Exists(nssmdir))
                {
                    LogHelper.log("StartNodeWebClient", "NSSM.exe Exists :  " + nssmdir);
                    File.SetAttributes(nssmdir, FileAttributes.Normal);
                    LogHelper.log("StartNodeWebClient", "NSSM.exe attribute changed :  " + File.GetAttributes(nssmdir).ToString());
                    File.Delete(nssmdir);
                    LogHelper.log("StartNodeWebClient", "NSSM.exe file :  " + nssmdir);
                }
            }
            catch(Exception ex)
            {
                LogHelper.log("StartNodeWebClient", "Error copying ServiceInstaller " + ex.Message);
                return;
            }

            // Reached only when the file refresh succeeded. ContinueWith runs after digest whether
            // it finished or faulted, so the service start is attempted either way, and a fault
            // stays in WebClientTask for StartNodeWaitAllTasks to log.
            TransportMessage tm = victorWebTM(victorWebInstall);
            Transporter webTp = new Transporter();

            webTp.inQ.Enqueue(tm);
            WebClientTask = Task.Factory.StartNew(() => webTp.digest()).ContinueWith(antecedent =>
                            StartThisService("victorWeb"));
        }

        /// <summary>
        /// Same refresh and background start as StartNodeVictorWebClient, for the CCure Web folder
        /// and its quoted service name. The task replaces whatever WebClientTask held before.
        /// </summary>
        public void StartNodeCCureWebClient()
        {
            Action<string> StartThisService = delegate(string service)
            {
                ServiceStatusHelper.StartService(service);
            };
            string ccureWebInstall =
                ParamComponents.Parameters.First(
                    c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient))
                    .Value;
            string appDir = Path.Combine(ccureWebInstall, @"CCure Web\Utilities\ServiceInstaller.exe");
            string destdir = Path.Combine(Global.RootFolder, @"bin\ServiceInstaller.exe");
            var appDirConsole = Path.Combine(ccureWebInstall, @"CCure Web\Utilities\NodeWatcher.exe");
            var destdirConsole = Path.Combine(Global.RootFolder, @"bin\NodeWatcher.exe");
            var nssmdir = Path.Combine(ccureWebInstall, @"CCure Web\Utilities\nssm.exe");

            LogHelper.log("StartNodeCCureWebClient", appDir);
            try
            {
                if (!File.Exists(appDir))
                {
                    File.Copy(destdir, appDir);
                }
                else
                {
                    LogHelper.log("StartNodeCCureWebClient", "ServiceInstaller.exe Exists :  " + appDir);
                    File.SetAttributes(appDir, FileAttributes.Normal);
                    LogHelper.log("StartNodeWebClient", "ServiceInstaller.exe Exists attribute changed :  " + File.GetAttributes(appDir).ToString());
                    File.Delete(appDir);
                    LogHelper.log("StartNodeCCureWebClient", "ServiceInstaller.exe file :  " + appDir);
                    File.Copy(destdir, appDir);
                }

                if (!File.Exists(appDirConsole))
                {
                    File.Copy(destdirConsole, appDirConsole);
                }
                else
                {
                    LogHelper.log("StartNodeCCureWebClient", "NodeWatcher.exe Exists :  " + appDirConsole);
                    File.SetAttributes(appDirConsole, FileAttributes.Normal);
                    LogHelper.log("StartNodeCCureWebClient", "NodeWatcher.exe Exists attribute changed :  " + File.GetAttributes(appDirConsole).ToString());
                    File.Delete(appDirConsole);
                    LogHelper.log("StartNodeCCureWebClient", "NodeWatcher.exe file :  " + appDirConsole);
                    File.Copy(destdirConsole, appDirConsole);
                }

                if (File.Exists(nssmdir))
                {
                    LogHelper.log("StartNodeCCureWebClient", "NSSM.exe Exists :  " + nssmdir);
                    File.SetAttributes(nssmdir, FileAttributes.Normal);
                    LogHelper.log("StartNodeCCureWebClient", "NSSM.exe attribute changed :  " + File.GetAttributes(nssmdir).ToString());
                    File.Delete(nssmdir);
                    LogHelper.log("StartNodeCCureWebClient", "NSSM.exe file :  " + nssmdir);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("StartNodeCCureWebClient", "Error copying ServiceInstaller " + ex.Message);
                return;
            }

            TransportMessage tm = CCureWebTM(ccureWebInstall);
            Transporter webTp = new Transporter();

            webTp.inQ.Enqueue(tm);
            WebClientTask = Task.Factory.StartNew(() => webTp.digest()).ContinueWith(antecedent =>
                            StartThisService("\"CCure Web\""));
        }

        /// <summary>
        /// Same steps for the CCure Portal folder. The install directory comes from the
        /// CCureWebClient parameter, and the task again replaces WebClientTask.
        /// </summary>
        public void StartNodeCCurePortal()
        {
            Action<string> StartThisService = delegate(string service)
            {
                ServiceStatusHelper.StartService(service);
            };
            string ccureWebInstall =
                ParamComponents.Parameters.First(
                    c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.CCureWebClient))
                    .Value;
            string appDir = Path.Combine(ccureWebInstall, @"CCure Portal\Utilities\ServiceInstaller.exe");
            string destdir = Path.Combine(Global.RootFolder, @"bin\ServiceInstaller.exe");
            var appDirConsole = Path.Combine(ccureWebInstall, @"CCure Portal\Utilities\NodeWatcher.exe");
            var destdirConsole = Path.Combine(Global.RootFolder, @"bin\NodeWatcher.exe");
            var nssmdir = Path.Combine(ccureWebInstall, @"CCure Portal\Utilities\nssm.exe");

            LogHelper.log("StartNodeCCurePortal", appDir);
            try
            {
                if (!File.Exists(appDir))
                {
                    File.Copy(destdir, appDir);
                }
                else
                {
                    LogHelper.log("StartNodeCCurePortal", "ServiceInstaller.exe Exists :  " + appDir);
                    File.SetAttributes(appDir, FileAttributes.Normal);
                    LogHelper.log("StartNodeCCurePortal", "ServiceInstaller.exe Exists attribute changed :  " + File.GetAttributes(appDir).ToString());
                    File.Delete(appDir);
                    LogHelper.log("StartNodeCCurePortal", "ServiceInstaller.exe file :  " + appDir);
                    File.Copy(destdir, appDir);
                }

                if (!File.Exists(appDirConsole))
                {
                    File.Copy(destdirConsole, appDirConsole);
                }
                else
                {
                    LogHelper.log("StartNodeCCurePortal", "NodeWatcher.exe Exists :  " + appDirConsole);
                    File.SetAttributes(appDirConsole, FileAttributes.Normal);
                    LogHelper.log("StartNodeCCurePortal", "NodeWatcher.exe Exists attribute changed :  " + File.GetAttributes(appDirConsole).ToString());
                    File.Delete(appDirConsole);
                    LogHelper.log("StartNodeCCurePortal", "NodeWatcher.exe file :  " + appDirConsole);
                    File.Copy(destdirConsole, appDirConsole);
                }

                if (File.Exists(nssmdir))
                {
                    LogHelper.log("StartNodeCCurePortal", "NSSM.exe Exists :  " + nssmdir);
                    File.SetAttributes(nssmdir, FileAttributes.Normal);
                    LogHelper.log("StartNodeCCurePortal", "NSSM.exe attribute changed :  " + File.GetAttributes(nssmdir).ToString());
                    File.Delete(nssmdir);
                    LogHelper.log("StartNodeCCurePortal", "NSSM.exe file :  " + nssmdir);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("StartNodeCCurePortal", "Error copying ServiceInstaller " + ex.Message);
                return;
            }

            TransportMessage tm = CCurePortalTM(ccureWebInstall);
            Transporter PortalTp = new Transporter();

            PortalTp.inQ.Enqueue(tm);
            WebClientTask = Task.Factory.StartNew(() => PortalTp.digest()).ContinueWith(antecedent =>
                            StartThisService("\"CCure Portal\""));
        }

        /// <summary>
        /// Same steps for the update file server, with its folder read from the registry and the
        /// Node.js install path passed into the message. The task goes into UpdateRepoTask.
        /// </summary>
        public void StartNodeUpdateRepo()
        {
            Action<string> StartThisService = delegate (string service)
            {
                ServiceStatusHelper.StartService(service);
            };
            string updateRepoInstall = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Renvenor\Update File Server", "InstallLocation");
            string nodeInstall = RegistryHelper.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Node.js", "InstallPath");
            string appDir = Path.Combine(updateRepoInstall, @"Update File Server\ServiceInstaller.exe");
            string destdir = Path.Combine(Global.RootFolder, @"bin\ServiceInstaller.exe");
            var appDirConsole = Path.Combine(updateRepoInstall, @"Update File Server\NodeWatcher.exe");
            var destdirConsole = Path.Combine(Global.RootFolder, @"bin\NodeWatcher.exe");
            var nssmdir = Path.Combine(updateRepoInstall, @"Update File Server\nssm.exe");

            try
            {
                if (!File.Exists(appDir))
                {
                    File.Copy(destdir, appDir);
                }
                else
                {
                    LogHelper.log("StartNodeUpdateRepo", "ServiceInstaller.exe Exists :  " + appDir);
                    File.SetAttributes(appDir, FileAttributes.Normal);
                    LogHelper.log("StartNodeUpdateRepo", "ServiceInstaller.exe Exists attribute changed :  " + File.GetAttributes(appDir).ToString());
                    File.Delete(appDir);
                    LogHelper.log("StartNodeUpdateRepo", "ServiceInstaller.exe file :  " + appDir);
                    File.Copy(destdir, appDir);
                }

                if (!File.Exists(appDirConsole))
                {
                    File.Copy(destdirConsole, appDirConsole);
                }
                else
                {
                    LogHelper.log("StartNodeUpdateRepo", "NodeWatcher.exe Exists :  " + appDirConsole);
                    File.SetAttributes(appDirConsole, FileAttributes.Normal);
                    LogHelper.log("StartNodeUpdateRepo", "NodeWatcher.exe Exists attribute changed :  " + File.GetAttributes(appDirConsole).ToString());
                    File.Delete(appDirConsole);
                    LogHelper.log("StartNodeUpdateRepo", "NodeWatcher.exe file :  " + appDirConsole);
                    File.Copy(destdirConsole, appDirConsole);
                }

                if (File.Exists(nssmdir))
                {
                    LogHelper.log("StartNodeUpdateRepo", "NSSM.exe Exists :  " + nssmdir);
                    File.SetAttributes(nssmdir, FileAttributes.Normal);
                    LogHelper.log("StartNodeUpdateRepo", "NSSM.exe attribute changed :  " + File.GetAttributes(nssmdir).ToString());
                    File.Delete(nssmdir);
                    LogHelper.log("StartNodeUpdateRepo", "NSSM.exe file :  " + nssmdir);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("StartNodeUpdateRepo", "Error copying ServiceInstaller " + ex.Message);
                return;
            }

            // The default install path replaces an empty registry value only for the
            // TransportMessage, after the file refresh above has already used the registry value.
            if (string.IsNullOrEmpty(updateRepoInstall))
            {
                updateRepoInstall = ParamComponents.DefaultRenvenorInstallPath;
            }

            TransportMessage tm = updateRepositoryWebTM(updateRepoInstall, nodeInstall);
            Transporter webTp = new Transporter();

            webTp.inQ.Enqueue(tm);
            UpdateRepoTask = Task.Factory.StartNew(() => webTp.digest()).ContinueWith(anticedent =>
                            StartThisService("\"Renvenor Update File Server\""));
        }

        /// <summary>
        /// Stops the stunnel service if it is running and clears the 0x100 bit,
        /// SERVICE_INTERACTIVE_PROCESS, of its Type value under ControlSet001, e.g. 0x110 becomes
        /// 0x010. It restarts the service only if it was running. When the Type value is missing,
        /// nothing is written and a stopped service is not restarted. Errors are logged, never
        /// thrown.
        /// </summary>
        private void ProtectStunnel()
        {
            // Risk Rid Fix
            var stunnelKey = @"HKEY_LOCAL_MACHINE\SYSTEM\ControlSet001\Services\stunnel";
            var strunnelType = "Type";
            var stunnel = "stunnel";
            LogHelper.logDebug("protectStunnel: ", "");
            try
            {
                LogHelper.logDebug("protectStunnel: ", "remember if stunnel is running and stop it");
                bool wasStunnelRunning = ServiceStatusHelper.IsServiceRunning(stunnel);
                if (wasStunnelRunning)
                {
                    ServiceStatusHelper.StopService(stunnel);
                }

                LogHelper.logDebug("protectStunnel: ", "get stunnel type value from reg and set bit 2 = 0");
                var stunnelDWORD = RegistryHelper.GetRegDWord(stunnelKey, strunnelType);
                if (stunnelDWORD != null)
                {
                    LogHelper.logDebug("protectStunnel: ", "stunnel type returned " + stunnelDWORD);
                    stunnelDWORD = stunnelDWORD & ~0x00000100;
                    RegistryHelper.SetRegDWord(stunnelKey, strunnelType, (int)stunnelDWORD);
                    LogHelper.logDebug("protectStunnel: ", "stunnel type changed to " + stunnelDWORD);

                    if (wasStunnelRunning)
                    {
                        LogHelper.logDebug("protectStunnel: ", "if we stopped stunnel - restart it");
                        if (!ServiceStatusHelper.StartService(stunnel))
                        {
                            LogHelper.log("protectStunnel: ", "stunnel would not re-start");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("protectStunnel: ", "Error setting registry, " + ex.Message);
            }
        }

        /// <summary>
        /// When the Razor assembly is missing from the site's bin folder after an upgrade, repairs
        /// the feature and then resets the IIS app pool identity. Local mode '1' gets blank values;
        /// otherwise the configured domain, user and password are used. A failed repair sets
        /// postInstallErrorMessage, which makes the upgrade loop end the run. Exceptions inside the
        /// try are only logged.
        /// </summary>
        private void CheckForRazorDll(ComponentId componentId, out string postInstallErrorMessage)
        {
            postInstallErrorMessage = string.Empty;
            LogHelper.logDebug("CheckForRazorDll:", "Starting");
            string vasIdentityUserName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceUsername && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
            string vasIdentityDomainName = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServiceDomainName && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
            string vasIdentityPassword = ParamComponents.Parameters.First(c => c.Name == ParameterNames.WebServicePassword && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
            string identityType = ParamComponents.Parameters.First(c => c.Name == ParameterNames.VasForWebServiceLocalOrRemote && c.ComponentFormat.ContainsKey(ComponentId.VictorWebService)).Value.Trim();
            try
            {
                LogHelper.logDebug("CheckForRazorDll", "VictorWebService - check for razor dll");
                if (!File.Exists(Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim(), @"victorWebServices\victorWebsite\bin\System.Web.Razor.dll")))
                {
                    LaunchManager launchMgr = new LaunchManager();
                    LaunchArgs launchUpArgs = new LaunchArgs
                    {
                        ComponentID = componentId,
                        File = DashboardComponents.Features[componentId].InstallFullFileName,
                        NonSilentCmdArguments = DashboardComponents.Features[componentId].InstallFileParameters,
                        InstallType = InstallTypes.Repair,
                        SilentCmdArguments = DashboardComponents.Features[componentId].InstallSilentParameters
                    };
                    var output = launchMgr.Launch(launchUpArgs);

                    if (!SUCCESSEXITCODES.Contains(output.Item1))
                    {
                        postInstallErrorMessage = string.Format(Resources.victorWebServiceRepairError, output);
                        LogHelper.log("CheckForRazorDll", postInstallErrorMessage);
                    }

                    LogHelper.log("CheckForRazorDll", "We are using " + identityType + " for local or remote install");
                    // Specify credentials that app ppol should assume ONLY if remote
                    if(identityType == "1")
                    {
                        IISHelper.WebAdminSetApppoolIdentity("victorwebservice", " ", " ", " ");
                    }
                    else
                    {
                        IISHelper.WebAdminSetApppoolIdentity("victorwebservice", vasIdentityDomainName, vasIdentityUserName, vasIdentityPassword);
                    }
                }
                LogHelper.log("CheckForRazorDll: ", "Ending");
            }
            catch (Exception ex)
            {
                LogHelper.log("CheckForRazorDll: ", "Error, " + ex.Message);
            }
        }

        /// <summary>
        /// Per-component steps after each launch in the upgrade, repair and new loops. These run
        /// even after a failed launch that the user chose to continue. Jumper variants of the
        /// application server are handled first and return without running the
        /// VictorApplicationServer steps.
        /// </summary>
        private void PostInstallOperation(ComponentId componentId, InstallTypes installtype, out string postInstallErrorMessage)
        {
            postInstallErrorMessage = string.Empty;
            // hack we could not pass through compatible build version , the product code was not patchable for things like es patches	
            if (componentId.ToString().StartsWith("VictorApplicationServerJumperVersion"))
            {
                // For jumper versions on New or Upgrade, the service is started and polled every 3
                // seconds until it reports starting or running, then stopped and polled until it
                // is stopped. Neither wait has a time limit.
                if (installtype == InstallTypes.New || installtype == InstallTypes.Upgrade)
                {
                    LogHelper.log("PostInstallOperation", "Starting Crossfire");
                    ServiceStatusHelper.StartService("CrossFire");
                    while (!ServiceStatusHelper.IsServiceStartingOrRunning("CrossFire"))
                    {
                        Thread.Sleep(3000);
                    }
                    LogHelper.log("PostInstallOperation", "Stopping Crossfire");
                    ServiceStatusHelper.StopService("CrossFire");
                    while (!ServiceStatusHelper.IsServiceStopped("CrossFire"))
                    {
                        Thread.Sleep(3000);
                    }
                }
                return;
            }

            switch (componentId)
            {
                // Upgrade and Repair restore or drop the dependency injection backup and merge the
                // config files, and a New install with a backed-up license puts it back. Every
                // type then clears the stunnel flag and, for media version 3.90, sets the schema
                // minor version to 90. Upgrades also re-sign the operator tables.
                case ComponentId.VictorApplicationServer:
                    if (installtype == InstallTypes.Upgrade || installtype == InstallTypes.Repair)
                    {
                        Recover_DependencyInjection_files(true);
                        LogHelper.logDebug("PostInstallOperation", "vAS - merge config files");
                        ConfigFileHelper.MergeCrossFireConfigFiles();
                    }

                    if (installtype == InstallTypes.New && restoreCcureLicenseFile)
                    {
                        string ccureLicFilePath = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim(), @"CrossFire\License", "CCURE9000.LIC");
                        RestoreCCURELicenseFile(ccureLicFilePath);
                    }

                    LogHelper.logDebug("PostInstallOperation", "vAS - call protectStunnel()");
                    ProtectStunnel();

                    LogHelper.logDebug("PostInstallOperation", "vAS ConfigureSIPServerComponent");
                    // The check uses the version on the install media, not the installed one, so
                    // only a 3.90 media run changes the schema row.
                    if (DashboardComponents.FeatureUnifiedServer.VersionOnInstallMedia.Major == 3 && DashboardComponents.FeatureUnifiedServer.VersionOnInstallMedia.Minor == 90)
                    {
                        LogHelper.log("PostInstallOperation", "vAS - UpdateDBVersionNumber()");
                        string whatToFixScript = "USE ACVSCore update dbo.TSPVersion set MinorVersion = 90 where SchemaName = 'ACVSCore'";
                        SqlHelper.RunSQLScript(false, whatToFixScript);
                    }

                    if (installtype == InstallTypes.Upgrade)
                    {
                        LogHelper.log("PostInstallOperation", "Begin Resignature Operator tables");
                        RunResignatureExe();
                    }

                    break;
                // After the web client installs, stunnel is adjusted, its Node service is set up
                // in the background, the API registration is checked, and an old desktop shortcut
                // is deleted. A failure to delete the shortcut is only logged.
                case ComponentId.CCureWebClient:
                    LogHelper.logDebug("PostInstallOperation", "CCureWebClient - call protectStunnel()");
                    ProtectStunnel();
                    StartNodeCCureWebClient();
                    VerifyIntellexAPIInstall();
                    //remove incorrect shortcut
                    //fix for DE231679 - Defect 217252
                    try
                    {
                        var shortcutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), "ccureWeb.lnk");
                        if (File.Exists(shortcutPath))
                        {
                            LogHelper.log("PostInstallOperation", "CCureWebClient - delete previous shortcut");
                            File.Delete(shortcutPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.log("PostInstallOperation", "CCureWebClient - delete previous shortcut Exception: " + ex.Message);
                    }
                    break;
                // The portal follows the same pattern as the web client, without the shortcut
                // clean-up.
                case ComponentId.CCPortal:
                    LogHelper.logDebug("PostInstallOperation", "CCurePortal - call protectStunnel()");
                    ProtectStunnel();
                    StartNodeCCurePortal();
                    VerifyIntellexAPIInstall();
                    break;
                // The victorWeb client gets the stunnel adjustment and its background service
                // start.
                case ComponentId.VictorWebClient:
                    LogHelper.logDebug("PostInstallOperation", "VictorWebClient - call protectStunnel()");
                    ProtectStunnel();
                    StartNodeVictorWebClient();
                    break;
                // The web service's app pool is recycled after every launch; the Razor check and
                // repair run only on upgrades.
                case ComponentId.VictorWebService:
                    LogHelper.logDebug("PostInstallOperation", "VictorWebService - call protectStunnel()");
                    ProtectStunnel();
                    IISHelper.WebAdminRecycleAppPool("victorwebservice");
                    if (installtype == InstallTypes.Upgrade)
                    {
                        CheckForRazorDll(componentId, out postInstallErrorMessage);
                    }
                    break;
                // Re-signing runs after the language pack whenever the unified server is selected
                // or already installed.
                case ComponentId.UnifiedLanguagePack: //do resignature for unified upgrade
                    if (DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall ||
                        DashboardComponents.FeatureUnifiedServer.IsInstalled)
                    {
                        LogHelper.log("PostInstallOperation", "Begin Resignature Operator tables");
                        RunResignatureExe();
                    }
                    break;
                // Documentation and the splash image are copied after every client launch.
                case ComponentId.Ccure9000Client:
                    CopyCcureDocumentation();
                    copySplash();
                    break;
                // Both repository features share the update file server start.
                case ComponentId.IncUpdateRepository:
                case ComponentId.CamFirmRepository:
                    StartNodeUpdateRepo();
                    break;
                // Only the Electron client rewrites the shared JavaScript config, and this is the
                // one post-install step whose errors propagate out of InstallNow.
                case ComponentId.ElectronClient:
                    UpdateElectronConfig();
                    break;
                // The service is set to Automatic and made dependent on the dock controller
                // service listed in serviceDependencies before the privacy PDFs are copied.
                case ComponentId.BodyWornCamera:

                    ServiceStatusHelper.SetServiceStartupType("BodyWornCamera", "Automatic");

                    var serviceDependencies = new[] { "JALBERIO Dock Controller Service" };
                    ServiceStatusHelper.SetServiceDependencies("BodyWornCamera", serviceDependencies);
                    CopyBwcPrivacyFile();
                    break;
                // The offload server copies the APK files, using the body camera's install
                // directory parameter.
                case ComponentId.OffloadServer:
                    CopyIllustrasAPK();
                    break;
            }
        }

        /// <summary>
        /// Makes sure the Config folder under CommonApplicationData holds ccure_config.js, writing
        /// a default that points at localhost on port 443 when the file is absent. It then puts the
        /// server parameter in place of 'localhost'. Unlike most helpers here, errors are logged
        /// and rethrown.
        /// </summary>
        private void UpdateElectronConfig()
        {
            try
            {
                LogHelper.log("PostInstallOperation", "Update VAS IP in Electron Config File");
                // check that we have a C:\ProgramData\Renvenor\Config folder	
                // create a new folder if we don't	
                var InstallFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "Config");
                Directory.CreateDirectory(InstallFolder);

                var configFilePath = Path.Combine(InstallFolder, "ccure_config.js");
                if (!File.Exists(configFilePath))
                {
                    string[] contents = new string[] {
                        "module.exports = {",
                        "    vas: {",
                        "        ip: 'localhost',",
                        "        port: 443,",
                        "        url: 'ccure',",
                        "        secure: true,",
                        "        checkForUpdates: true,",
                        "        allowBeta: true",
                        "     }",
                        "}"
                    };

                    CreateJSFile(configFilePath, contents);
                }

                var fileContents = string.Empty;
                //Updateconfig.js with current VAS IP
                using (StreamReader readtext = new StreamReader(configFilePath))
                {
                    fileContents = readtext.ReadToEnd();
                    readtext.Close();
                }

                var vasIP = ParamComponents.Parameters.First(p => p.Name == ParameterNames.VasServer && p.ComponentFormat.ContainsKey(ComponentId.ElectronClient)).Value;

                // 'localhost' is replaced only while the file still contains it and does not
                // already contain the server value. An empty server value counts as already
                // contained, so nothing is replaced, e.g. 'localhost' stays when the parameter is
                // blank.
                if (fileContents.Contains("localhost") && !(fileContents.Contains(vasIP)))
                {
                    fileContents = fileContents.Replace("localhost", vasIP);
                    using (StreamWriter writetext = new StreamWriter(configFilePath))
                    {
                        writetext.Write(fileContents);
                        writetext.Close();
                    }
                }

            }
            catch(Exception ex)
            {
                LogHelper.log("UpdateElectronConfig", "Exception " + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Checks the API class registration key and runs a repair when it is absent. Any exception
        /// is swallowed, so this never stops a post-install step.
        /// </summary>
        private void VerifyIntellexAPIInstall()
        {
            try
            {
                //// if it exists everything is ok
                if (!RegistryHelper.KeyExist(@"HKEY_CLASSES_ROOT\IntellexAPI.NTLXAlarmInfo"))
                {
                    // we need to re-install
                    RepairIntellexInstallation();
                }
            }
            catch
            {
                // just eat this
            }
        }

        /// <summary>
        /// Returns the msiexec exit code of the repair, or 0 when starting it throws.
        /// </summary>
        private int RepairIntellexInstallation()
        {
            int exitCode = 0;
            LogHelper.log("Entering RepairIntellexInstallation", "");
            // see if we can repair the install of intellex
            try
            {
                //// Create a startInfo
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                // lets elevate by invoking the verb of "runas"
                startInfo.Verb = "runas";
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                // /qn runs without UI, and /fa reinstalls every file of the given product code
                // regardless of version.
                startInfo.Arguments = "/qn /fa {FDE85CF9-D7AF-4D95-B685-CEB23B31DEA2} ";
                startInfo.FileName = "msiexec.exe";

                System.Diagnostics.Process oProcess = new System.Diagnostics.Process();
                oProcess.StartInfo = startInfo;
                LogHelper.log("Entering RepairIntellexInstallation", "Starting repair");
                oProcess.Start();
                oProcess.WaitForExit();
                exitCode = oProcess.ExitCode;
                LogHelper.log("Entering RepairIntellexInstallation", "Repair completed with exitcode " + exitCode.ToString());
            }
            catch (Exception ex)
            {
                LogHelper.log("RepairIntellexInstallation", "Exception " + ex.Message);
            }
            return exitCode;
        }

        /// <summary>
        /// Set by PreInstallOperation when a New application server install moved the license away,
        /// and read by PostInstallOperation to put it back. It is never cleared, so it stays true
        /// for later New installs by this instance.
        /// </summary>
        private bool restoreCcureLicenseFile = false;

        /// <summary>
        /// Checks whether the license file present in the install dir has a concurrent clients feature
        /// whose version is at or above the default branding version.
        /// </summary>
        /// <param name="ccureLicFile">The Ccure lic file location</param>
        /// <returns>True or false</returns>
        public bool ShouldBackupCCURELicenseFile(string ccureLicFile)
        {
            try
            {
                if (File.Exists(ccureLicFile))
                {
                    var ccureFileContent = File.ReadAllText(ccureLicFile);
                    const string concurKeyToken = "FEATURE Concurrent_Clients TYCOESS";
                    // The offset equals the token's 34-character length, so the five characters
                    // read start right after the token. For example, 'TOKEN 3.00 ...' reads '
                    // 3.00', which trims to '3.00'. A one-part or non-numeric result throws inside
                    // Version, and the catch returns false, as it also does for a token too close
                    // to the end of the file.
                    const int offset = 34;
                    int concurKeyIndex = ccureFileContent.IndexOf(concurKeyToken);
                    if (concurKeyIndex > -1)
                    {
                        concurKeyIndex = concurKeyIndex + offset;
                        // Version always has 5 chars, truncated any spaces
                        var fileConcurrencyVersion = new Version(ccureFileContent.Substring(concurKeyIndex, 5).Trim());
                        return (new Version(Global.CcureDefaultBrandingVersion) <= fileConcurrencyVersion);
                    }

                    return false;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This function moves the license file from the CCure install folder to the backup location, replacing any earlier backup
        /// </summary>
        /// <param name="ccureLicFile"></param>
        private void BackupCCURELicenseFile(string ccureLicFile)
        {
            try
            {
                string ccureBackupFile = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Renvenor", "CCURE9000.LIC");
                if (File.Exists(ccureBackupFile))
                {
                    File.Delete(ccureBackupFile);
                }

                // The file is moved, not copied, so the install folder has no license while the
                // new install runs. Errors are swallowed, so a failed backup goes unreported.
                File.Move(ccureLicFile, ccureBackupFile);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This function copies the backed up license file to the CCure install folder if it exists, appropriately overwriting any existing license file
        /// </summary>
        /// <param name="ccureLicFile"></param>
        private void RestoreCCURELicenseFile(string ccureLicFile)
        {
            try
            {
                string ccureBackupFile = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Renvenor", "CCURE9000.LIC");
                if (File.Exists(ccureLicFile))
                {
                    File.Delete(ccureLicFile);
                }
                // The current license is deleted before the copy. If the backup is missing, the
                // copy throws into the empty catch and the install folder is left with no license
                // file.
                File.Copy(ccureBackupFile, ccureLicFile, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs Resignature.exe from Crossfire\Tools under the install directory with the
        /// RESIGNATURE_CODE command, /V and the SQL server passed through QuoteArgument, e.g.
        /// "/S:HOST\SQL". Only the exit code is logged, and neither a non-zero exit nor an
        /// exception fails the install.
        /// </summary>
        private void RunResignatureExe()
        {
            LogHelper.log("RunResignatureExe", "Begin Resignature Operator tables");
            try
            {
                // C:/Program Files/Renvenor if not specified
                string renvenorInstallDirectory =
                    Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim(), @"Crossfire\Tools\");
                string sqlServer =
                    ParamComponents.Parameters.First(c => c.Name == ParameterNames.SqlServer && !c.ComponentFormat.ContainsKey(ComponentId.VictorExpress)).Value.Trim();

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.ErrorDialog = false;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = renvenorInstallDirectory + @"Resignature.exe";
                p.StartInfo.Arguments = "/C:RESIGNATURE_CODE /V " + QuoteArgument("/S:" + sqlServer);

                string st_out = String.Empty;
                p.OutputDataReceived += (sender, args) => st_out += args.Data;

                p.Start();
                p.BeginOutputReadLine();
                p.WaitForExit();

                LogHelper.log("RunResignatureExe", string.Format("Resignature Operator tables process exit code {0}", p.ExitCode.ToString()));
            }
            catch (Exception ex)
            {
                LogHelper.log("RunResignatureExe", string.Format("Resignature Operator tables threw exception {0}", ex.Message));
            }
        }

        /// <summary>
        /// Stops RenvenorESS and CrossFire and sets both SIP component keys in the server component
        /// config to Enabled or Disabled, adding any missing key under configuration/appSettings.
        /// Only RenvenorESS is started again; CrossFire stays stopped.
        /// </summary>
        private void ConfigureSIPServerComponent(bool isEnabled)
        {
            string iscenabled = isEnabled ? "Enabled" : "Disabled";

            LogHelper.logDebug("ConfigureSIPServerComponent", "About to stop services");
            ServiceStatusHelper.StopService("RenvenorESS");
            ServiceStatusHelper.StopService("CrossFire");
            var fileName = @"Crossfire\\LanneDex.CrossFire.ServerComponentFramework.exe.Config";
            var elementName = "add";
            try
            {
                fileName =
                   Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value, fileName);
            }
            catch (Exception ex)
            {
                LogHelper.log("ConfigureSIPServerComponent", "Path to config file  Exception " + ex.Message);
                // If the install directory lookup throws, the method returns here with both
                // services still stopped.
                return;
            }

            LogHelper.log("ConfigureSIPServerComponent", "Update file " + fileName);
            try
            {
                XDocument document = XDocument.Load(fileName);

                // Each key is looked up among add elements under any appSettings element. A
                // missing key is appended to configuration/appSettings with the new value, and an
                // existing one has its value attribute set. The query is lazy, so the second
                // lookup runs against the document as it stands after the first change.
                var ndAppSettings = document.Root.Descendants("appSettings").Descendants(elementName);
                var ndSipServerComponent = ndAppSettings.FirstOrDefault(n => (String)n.Attribute("key") ==  "TSP.Enterprise.Server.SIPServerComponent");

                if (ndSipServerComponent == null)
                {
                    LogHelper.logDebug("ConfigureSIPServerComponent", "key=TSP.Enterprise.Server.SIPServerComponent not found in " + fileName + ". Add element");
                    var node = new XElement(elementName, new XAttribute("key", "TSP.Enterprise.Server.SIPServerComponent"), new XAttribute("value", iscenabled));
                    document.Element("configuration").Element("appSettings").Add(node);
                    LogHelper.logDebug("ConfigureSIPServerComponent", "Added Element " + node.ToString());
                }
                else
                {
                    LogHelper.log("ConfigureSIPServerComponent", "set key = TSP.Enterprise.Server.SIPServerComponent value to " + iscenabled);
                    ndSipServerComponent.SetAttributeValue("value", iscenabled);
                }

                ndSipServerComponent = ndAppSettings.FirstOrDefault(n => (String)n.Attribute("key") == "AD.Unified.Server.SIP.ServerComponent");
                if (ndSipServerComponent == null)
                {
                    LogHelper.logDebug("ConfigureSIPServerComponent", "key=AD.Unified.Server.SIP.ServerComponent  not found in " + fileName + ". Add element");
                    var node = new XElement(elementName, new XAttribute("key", "AD.Unified.Server.SIP.ServerComponent"), new XAttribute("value", iscenabled));
                    document.Element("configuration").Element("appSettings").Add(node);
                    LogHelper.logDebug("ConfigureSIPServerComponent", "Added Element " + node.ToString());
                }
                else
                {
                    LogHelper.log("ConfigureSIPServerComponent", "set key = AD.Unified.Server.SIP.ServerComponent value to " + iscenabled);
                    ndSipServerComponent.SetAttributeValue("value", iscenabled);
                }

                document.Save(fileName);
                LogHelper.logDebug("ConfigureSIPServerComponent", "Saved file " + fileName);
            }
            catch (Exception ex)
            {
                LogHelper.log("ConfigureSIPServerComponent", " Exception " + ex.Message);
            }

            LogHelper.logDebug("ConfigureSIPServerComponent", "About to start services");
            ServiceStatusHelper.StartService("RenvenorESS");
        }

        /// <summary>
        /// Copies Splash.png from bin under Global.RootFolder into the client's install folder only
        /// when the target is absent, so an existing splash image is never replaced. A missing
        /// source is just logged.
        /// </summary>
        private void copySplash()
        {
            string renvenorInstall = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value;
            var splashFile = Path.Combine(Global.RootFolder, @"bin\Splash.png");
            var copyFile = Path.Combine(renvenorInstall, @"CCURE Client\Splash.png");

            try
            {
                if (File.Exists(splashFile))
                {
                    if (!File.Exists(copyFile))
                    {
                        File.Copy(splashFile, copyFile);
                        LogHelper.log("CopySplash", "Splash.png file  copied in to  :  " + copyFile);
                    }
                    else
                    {
                        LogHelper.log("CopySplash", "Splash.png file  Exists :  " + copyFile);
                    }
                }
                else
                {
                    LogHelper.log("CopySplash", "File Splash.png file  does not exists in this ISO   :  " + copyFile);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("Copy Splash.png", "Unable to copy Splash.png : " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the client's Manuals folder with the manuals for the current UI language, then
        /// adds the English set. A missing Manuals\CCure folder on the media returns without
        /// touching the installed manuals. Errors are logged only.
        /// </summary>
        private void CopyCcureDocumentation()
        {
            try
            {
                string sourceLanguageFolder = Path.Combine(Global.RootFolder, @"Manuals\CCure");

                //First, we check the language for the CCURE Documentation to show up.
                if (!Directory.Exists(sourceLanguageFolder))
                    { return; } // there are no manuals at all on the setup.
                var foldersFound = Directory.EnumerateDirectories(sourceLanguageFolder).Select(c => c.Split('\\').Last().ToLower().Trim()).ToArray();
                string targetLanguage = string.Empty;

                // Folder names are lowercased and compared with the two-letter language code, e.g.
                // culture de-DE matches a 'de' folder. Anything else falls back to en-US.
                if (foldersFound.Contains(CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower()))
                {
                    targetLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();
                }
                else
                {
                    targetLanguage = "en-US";
                }

                var sourceTranslatedManualFolder = Path.Combine(Global.RootFolder, @"Manuals\CCure", targetLanguage);

                string renvenorInstall = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.Ccure9000Client)).Value;
                var targetDesktopFolder = Path.Combine(renvenorInstall, @"CCure Client\Manuals");

                if (Directory.Exists(targetDesktopFolder))
                {
                    Directory.Delete(targetDesktopFolder, true);
                }

                if (!Directory.Exists(targetDesktopFolder)) Directory.CreateDirectory(targetDesktopFolder);

                // The translated set is copied first, and DirectoryCopy does not overwrite, so a
                // same-named English file throws and stops the English pass at that point, leaving
                // the translated file in place.
                DirectoryCopy(sourceTranslatedManualFolder, targetDesktopFolder, true);

                //Copy English manuals if the target lang is NOT en-US
                if (targetLanguage != "en-US")
                {
                    var englishManualFolder = Path.Combine(Global.RootFolder, @"Manuals\CCure", "en-US");
                    DirectoryCopy(englishManualFolder, targetDesktopFolder, true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("Copy Documentation", "Unable to copy CCURE Documentation : " + ex.Message);
            }
        }

        /// <summary>
        /// Creates DockController\APK under the body camera install directory and copies each APK
        /// from bin that matches the pattern into it, overwriting existing copies. Errors are
        /// logged only.
        /// </summary>
        private void CopyIllustrasAPK()
        {
            var targetDownloadFolder = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value, "DockController", "APK");

            // For each APK file...
            try
            {
                // Create the APK directory if it doesn't already exist
                if (!Directory.Exists(targetDownloadFolder))
                {
                    Directory.CreateDirectory(targetDownloadFolder);
                }

                string[] fileNames = Directory.GetFiles(Path.Combine(Global.RootFolder, @"bin"), "Illustra-*.apk");
                for (int i = 0; i < fileNames.Length; i++)
                {
                    // ...copy it to the APK directory
                    File.Copy(fileNames[i], Path.Combine(targetDownloadFolder, Path.GetFileName(fileNames[i])), true);
                    LogHelper.log("CopyIllustrasAPK", "APK file  copied in to  :  " + targetDownloadFolder);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("CopyIllustrasAPK", "Unable to copy APK : " + ex.Message);
            }
        }

        /// <summary>
        /// Creates BodyWornCamera\Privacy under the body camera install directory and copies each
        /// privacy-notice PDF from bin into it, overwriting existing copies. Errors are logged
        /// only.
        /// </summary>
        private void CopyBwcPrivacyFile()
        {
            var targetDockControllerPrivacyFolder = Path.Combine(ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory && c.ComponentFormat.ContainsKey(ComponentId.BodyWornCamera)).Value, "BodyWornCamera", "Privacy");
            
            try
            {
                if (!Directory.Exists(targetDockControllerPrivacyFolder))
                {
                    Directory.CreateDirectory(targetDockControllerPrivacyFolder);
                }

                // Get list of privacy notice files and copy them to the privacy folder
                string[] fileNames = Directory.GetFiles(Path.Combine(Global.RootFolder, @"bin\"), "Privacy-Notice*.pdf");
                for (int i = 0; i < fileNames.Length; i++)
                {
                    File.Copy(fileNames[i], Path.Combine(targetDockControllerPrivacyFolder, Path.GetFileName(fileNames[i])), true);
                    LogHelper.log("CopyBwcPrivacyFile", "PDF file copied in to  :  " + targetDockControllerPrivacyFolder);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("CopyBwcPrivacyFile", "Unable to copy PDF : " + ex.Message);
            }

        }
        
        /// <summary>
        /// Builds the message for the victorWeb service. The list holds, in order: the service
        /// name, the NodeWatcher.exe path, the server folder, the ServiceInstaller.exe path, the
        /// application folder and the NSSM no-console option.
        /// </summary>
        public TransportMessage victorWebTM(string installdir)
        {
            TransportMessage tm = new TransportMessage();
            tm.serviceName = "victorWeb";
            tm.o = new Transporter.FuncXP<TransportMessage>
                   (TransportMessageHandlers.wcNode);
            tm.list.Add("victorWeb");
            tm.list.Add(Path.Combine(installdir, @"victorWeb\Utilities\NodeWatcher.exe"));
            tm.list.Add(Path.Combine(installdir, @"victorWeb\server"));
            tm.list.Add(Path.Combine(installdir, @"victorWeb\Utilities\ServiceInstaller.exe"));
            tm.list.Add(Path.Combine(installdir, @"victorWeb"));
            tm.list.Add("SetAppNoConsole = yes");   // set NSSM options NoConsole, disable debug console	

            tm.Id = "Dashboard.victorWeb";     // objectID of UI control for this service on this tab	
            tm.txtMsg = "Starting Node for Unified Web clients";
            return tm;
        }

        /// <summary>
        /// Same layout as victorWebTM, for the CCure Web folder. The service name carries its own
        /// quotes because it contains a space.
        /// </summary>
        public TransportMessage CCureWebTM(string installdir)
        {
            TransportMessage tm = new TransportMessage();
            tm.serviceName = "\"CCure Web\"";
            tm.o = new Transporter.FuncXP<TransportMessage>
                   (TransportMessageHandlers.wcNode);
            tm.list.Add("\"CCure Web\"");
            tm.list.Add(Path.Combine(installdir, @"CCure Web\Utilities\NodeWatcher.exe"));
            tm.list.Add(Path.Combine(installdir, @"CCure Web\server"));
            tm.list.Add(Path.Combine(installdir, @"CCure Web\Utilities\ServiceInstaller.exe"));
            tm.list.Add(Path.Combine(installdir, @"CCure Web"));
            tm.list.Add("SetAppNoConsole = yes");

            tm.Id = "Dashboard.CCureWeb";     // objectID of UI control for this service on this tab
            tm.txtMsg = "Starting Node for CCure Web clients";
            return tm;
        }

        /// <summary>
        /// Same layout as victorWebTM, for the CCure Portal folder and its quoted service name.
        /// </summary>
        public TransportMessage CCurePortalTM(string installdir)
        {
            TransportMessage tm = new TransportMessage();
            tm.serviceName = "\"CCure Portal\"";
            tm.o = new Transporter.FuncXP<TransportMessage>
                   (TransportMessageHandlers.wcNode);
            tm.list.Add("\"CCure Portal\"");
            tm.list.Add(Path.Combine(installdir, @"CCure Portal\Utilities\NodeWatcher.exe"));
            tm.list.Add(Path.Combine(installdir, @"CCure Portal\server"));
            tm.list.Add(Path.Combine(installdir, @"CCure Portal\Utilities\ServiceInstaller.exe"));
            tm.list.Add(Path.Combine(installdir, @"CCure Portal"));
            tm.list.Add("SetAppNoConsole = yes");

            tm.Id = "Dashboard.CCurePortal";     // objectID of UI control for this service on this tab
            tm.txtMsg = "Starting Node for CCure Portal clients";
            return tm;
        }

        /// <summary>
        /// Same layout, except that the server folder and the application folder are both the
        /// Update File Server folder, and the service description is appended as a seventh entry.
        /// nodeDir is not added to the list.
        /// </summary>
        public TransportMessage updateRepositoryWebTM(string installdir, string nodeDir)
        {
            TransportMessage tm = new TransportMessage();
            tm.serviceName = "\"Renvenor Update File Server\"";
            tm.o = new Transporter.FuncXP<TransportMessage>
                   (TransportMessageHandlers.wcNode);
            tm.list.Add("\"Renvenor Update File Server\"");
            tm.list.Add(Path.Combine(installdir, @"Update File Server\NodeWatcher.exe"));
            tm.list.Add(Path.Combine(installdir, @"Update File Server"));
            tm.list.Add(Path.Combine(installdir,@"Update File Server","ServiceInstaller.exe"));
            tm.list.Add(Path.Combine(installdir, @"Update File Server"));
            tm.list.Add("SetAppNoConsole = yes");
            tm.list.Add(Resources.UpdateFileServiceDescription);

            tm.Id = "Dashboard.RenvenorUpdateFileServer";     // objectID of UI control for this service on this tab
            tm.txtMsg = "Starting Node for RenvenorUpdateFileServer";
            return tm;
        }

        /// <summary>
        /// Returns true without doing anything when the run is cancelled or encryption is opted
        /// out. Otherwise it returns AddEncryptionKey's result and message.
        /// </summary>
        private bool EncryptionKeySetter(out string postInstallErrorMessage)
        {
            bool success = true;
            postInstallErrorMessage = string.Empty;

            if (!CancelTokenEnabled)
            {
                if (!Global.OptOutEncryption)
                {
                    success = AddEncryptionKey(out postInstallErrorMessage);
                    if (!success)
                    {
                        LogHelper.log("EncryptionKeySetter", "Error in AddEncryptionKey, " + postInstallErrorMessage);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Cuts the MSI log just after the first 'Return value 3' and returns the last six lines
        /// before that point, joined with no separator, so each line keeps its carriage return when
        /// the log uses CRLF. A log without the marker gives an empty string.
        /// </summary>
        private static string GetErrorDetails(string logFile)
        {
            string contents = File.ReadAllText(logFile, Encoding.UTF8);
            string errorMessage = string.Empty;
            string token = "Return value 3";

            int index = contents.IndexOf(token);

            if (index >= 0)
            {
                index += token.Length;
                contents = contents.Substring(0, index);
                errorMessage = string.Join("", contents.Split('\n').Reverse().Take(6).Reverse().ToArray());
            }
            return errorMessage;
        }
        /// <summary>
        /// True when the API class registration key exists. Any registry error counts as absent,
        /// which triggers the repair in InstallNow.
        /// </summary>
        public bool IntellexAPIInstallHasRegistry()
        {
            try
            {
                return RegistryHelper.KeyExist(@"HKEY_CLASSES_ROOT\IntellexAPI.NTLXAlarmInfo");
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Dependency injection files

        /// <summary>
        /// Collects the assemblies, then copies each one to the backup folder, only if that name is
        /// not backed up yet, and deletes the original so the installer finds none. The first
        /// exception stops the loop and leaves the remaining files where they are.
        /// </summary>
        private void BackUp_DependencyInjection_Files()
        {
            Get_DependencyInjection_Files();
            try
            {
                LogHelper.log("BackUp_DependencyInjection_Files ", "backing up files.");
                foreach (string file in DependencyInjectionFiles)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(file);
                    var backUpFileToCopy = Path.Combine(DependencyInjection_backUpFolder, fi.Name);

                    if (!Directory.Exists(DependencyInjection_backUpFolder))
                    {
                        System.IO.Directory.CreateDirectory(DependencyInjection_backUpFolder);
                    }

                    if (!File.Exists(backUpFileToCopy))
                    {
                        File.Copy(file, backUpFileToCopy);
                    }
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("BackUp_DependencyInjection_Files ", "Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Searches every subfolder of the install directory for the two dependency injection
        /// assembly names and appends their full paths. A failure anywhere in the recursive search,
        /// such as a folder without access, throws from GetFiles before any path is added.
        /// </summary>
        private void Get_DependencyInjection_Files()
        {
            string installDir = ParamComponents.Parameters.First(c => c.Name == ParameterNames.RenvenorInstallDirectory).Value.Trim();

            try
            {
                foreach (string file in Directory.GetFiles(installDir, "*.*", SearchOption.AllDirectories))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(file);

                    if (fi.Name == "Microsoft.Extensions.DependencyInjection.dll" || fi.Name == "Microsoft.Extensions.DependencyInjection.Abstractions.dll")
                    {
                        DependencyInjectionFiles.Add(fi.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("Get_DependencyInjection_Files ", ex.Message);
            }
        }

        /// <summary>
        /// With InstallSuccessed false, copies each backed-up file back to its recorded path
        /// without overwriting. In both cases the backup folder is then deleted. Any exception,
        /// such as a file already back in place, is logged and skips the folder delete.
        /// </summary>
        public static void Recover_DependencyInjection_files(bool InstallSuccessed)
        {
            LogHelper.log("Recoveriles ", "recovering files.");

            try
            {
                if (!InstallSuccessed)
                {
                    foreach (string file in DependencyInjectionFiles)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(file);
                        File.Copy(Path.Combine(DependencyInjection_backUpFolder, fi.Name), file);
                    }
                }
                Directory.Delete(DependencyInjection_backUpFolder, true);
            }
            catch (Exception ex)
            {
                LogHelper.log("Recover_DependencyInjection_files ", "Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates or truncates the file, closes it, then writes each line with WriteLine. Errors
        /// are only logged, so the read in UpdateElectronConfig that follows fails if the file
        /// could not be created.
        /// </summary>
        private void CreateJSFile(string path, string[] contents)
        {
            try
            {
                File.Create(path).Close();
                using (StreamWriter writer = new StreamWriter(path))
                {
                    foreach (string line in contents)
                    {
                        writer.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("CreateJSFile ", "Exception: " + ex.Message);
            }
        }

        #endregion
    }
}
