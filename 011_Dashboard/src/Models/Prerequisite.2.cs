/*
 * Decides whether certain prerequisite installers must run, records each component's install
 * attempt against what the registry reports afterwards, and stops or starts the Windows services
 * and processes that must be down during installation. It also turns silent-install input into a
 * component id and name/value pairs, and keeps one static quick-link selection. The prerequisite
 * tests override IsNeeded and return false early when the install file is absent.
 * ProductInstallHistory needs SetInstallAttempt to run before UpdateInstallState, because the
 * latter reads the saved attempt. StopServices raises OnNewServiceToStop before each stop or kill,
 * and it moves from a graceful stop to killing the service's process when killOnTimeout is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Threading;
using Dashboard.Helpers;
using System.Security.Principal;
using System.IO.Compression;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;
using Microsoft.Win32;

namespace Dashboard.Models
{
    internal class UpdateFileServerBelowVersion :PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            if (!prerequisite.InstallFileExists)
                return false;
            // A null installed version throws on ToString in the log line, so it ends up in the
            // catch. That catch, like any other failure reading the versions, logs the error and
            // reports the update as not needed.
            try
            {
                Version installedTriasVersion = prerequisite.VersionInstalled;
                LogHelper.log("Update File Server Version Check", "Version: " + installedTriasVersion.ToString());

                return (installedTriasVersion < prerequisite.VersionOnInstallMedia);
            }
            catch (Exception ex)
            {
                LogHelper.log("Update File Server Version Check", "Error: " + ex.Message);
                return false;
            }

        }
    }

    /// <summary>
    /// Skips when there is no install file, when the ISO is VictorExpressOnly, or when the unified
    /// server is neither selected nor installed. Otherwise the pack is needed for a fresh server
    /// install, or when the existing version is below 3.70.0.0. For example, an installed server at
    /// 3.65 gives true and one at 3.70 gives false.
    /// </summary>
    public class InstallVASServicePackTest : PrerequisiteTest
    {
        public override bool IsNeeded(Prerequisite prerequisite)
        {
            LogHelper.log("InstallVASServicePackTest: ", "testing for vAS Selected or Installed");
            if (!prerequisite.InstallFileExists)
                return false;
            //Return false if the package is for vExpress only.
            if (IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly)
                return false;

            // After this check at least one of the two flags is true, so the return below only
            // separates a fresh install from an existing one.
            if (!DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall
                && !DashboardComponents.FeatureUnifiedServer.IsInstalled)
                return false;

            // When the server is selected and not yet installed, the first operand is true and the
            // version finder is never called, because || short-circuits.
            return (DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall && !DashboardComponents.FeatureUnifiedServer.IsInstalled) ||
                (new CrossfireVersionFinder().GetCrossfireVersion() < new Version(3, 70, 0, 0));
        }

    }

    /// <summary>
    /// Not needed when the unified server is selected but VictorClient is not. In every other case
    /// the answer depends only on whether the uninstall registry key below is missing.
    /// </summary>
    public class InstallFreeSwitchTest : PrerequisiteTest
    {

        public override bool IsNeeded(Prerequisite prerequisite)
        {

            LogHelper.log("InstallFreeSwitchTest: ", "testing if FreeSwitch is needed to be install");
            if (!prerequisite.InstallFileExists)
                return false;

            if (DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall
                && !DashboardComponents.Features[ComponentId.VictorClient].IsSelectedForInstall)
                return false;

            // IsKeyMissing is given the full hive-qualified uninstall key path for one product
            // code; a missing key means an install is needed.
            var installNeeded = IsKeyMissing(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{B004A325-1272-47E5-A415-A74E9FC99865}");

            LogHelper.log("InstallFreeSwitchTest: ", string.Format("need to install FreeSwitch: {0}", installNeeded));

            return installNeeded;
        }
    }

    /// <summary>
    /// Tracks one component's installation: it reads current registry state through the component's
    /// upgrade code, remembers the attempted action, and passes both to InstallHistoryHelper when
    /// the installer finishes.
    /// </summary>
    public class ProductInstallHistory
    {
        /// <summary>
        /// Upgrade codes keyed by component. A component absent from this map makes
        /// GetCurrentInstallState log and return null.
        /// </summary>
        public static readonly Dictionary<ComponentId, string> UpgradeCodes = new Dictionary<ComponentId, string> {
            {ComponentId.VictorApplicationServer, "{8C78CA95-DC4D-4572-8B7E-BD6C754E7B81}"},
            {ComponentId.Ccure9000Client, "{8C78CA95-DC4D-4572-8B7E-BD6C754E7B91}"},
            {ComponentId.VictorClient, "{BF6CEAC5-2FB9-4E84-B44A-43904FABFB83}"},
            {ComponentId.CcureGoWebService, "{87BA80ED-3D75-4C19-8C76-B3D1F051C3A0}"},
            {ComponentId.ADSDKRedistFull, "{DACEA32C-1EDB-48C9-B5B6-47B8F421727F}"},
            {ComponentId.UnifiedLanguagePack, "{77A01BCF-061F-4A19-865E-246814CE1744}"},
            {ComponentId.VictorWebClient, "{06E5C676-62B9-47AC-96C5-2020E7E2728E}"},
            {ComponentId.VictorWebService, "{9EE8202C-96C5-4C5F-B276-F350C116D096}"},
            {ComponentId.CCUREAutoUpdateServer, "{1E726D3F-5A1D-4A3C-AA85-C0A7E81574AF}"},
            {ComponentId.CCUREAutoUpdateClient, "{7F5DA422-5AB6-4E51-BE7D-22B365F79F8E}"},
            {ComponentId.VictorAutoUpdateClient, "{34AC7CAD-DC57-41B6-8131-B010C20B0FC3}"},
            {ComponentId.victorClientAutoUpdatePackage, "{FB7E140F-838A-4A33-AE31-A643027613FE}"},
            { ComponentId.CCureWebClient, "{A62D5958-780E-4735-9010-9158AA189A32}" },
            { ComponentId.Freeswitch, "{3AF7020B-1348-45E8-A0CF-80909D4EB421}"},
            { ComponentId.CCPortal, "{DB4F5377-B739-4ECC-86BF-A13C9A1B7B77}"}
        };

        /// <summary>
        /// Product types keyed by component, with the same keys as UpgradeCodes. If a component
        /// were absent here, GetCurrentInstallState would return an UNDEFINED state and the lookup
        /// in SetInstallAttempt would throw into its catch.
        /// </summary>
        public static readonly Dictionary<ComponentId, ProductType> ProductIDs = new Dictionary<ComponentId, ProductType> {
            {ComponentId.VictorApplicationServer, ProductType.VAS},
            {ComponentId.Ccure9000Client, ProductType.CCC},
            {ComponentId.VictorClient, ProductType.VPC},
            {ComponentId.CcureGoWebService, ProductType.CGO},
            {ComponentId.ADSDKRedistFull, ProductType.ADK},
            {ComponentId.UnifiedLanguagePack, ProductType.ULP},
            {ComponentId.VictorWebClient, ProductType.VWB},
            {ComponentId.VictorWebService, ProductType.VWS},
            {ComponentId.CCUREAutoUpdateServer, ProductType.CAU},
            {ComponentId.CCUREAutoUpdateClient, ProductType.CCU},
            {ComponentId.VictorAutoUpdateClient, ProductType.VAU},
            {ComponentId.victorClientAutoUpdatePackage, ProductType.VCAUP},
            { ComponentId.CCureWebClient, ProductType.CWB},
            { ComponentId.Freeswitch, ProductType.FS},
            { ComponentId.CCPortal, ProductType.CCP}
        };

        /// <summary>
        /// Null until SetInstallAttempt succeeds; UpdateInstallState and CurrentInstallAttempt both
        /// read it.
        /// </summary>
        private ProductInstallState _currentInstallAttempt;

        /// <summary>
        /// Static, so the product code from the latest IsCCureLegacyWebClientInstalled call is
        /// shared by every instance.
        /// </summary>
        private static string CCureLegacyWebClientprodcode;

        private ComponentId _componentID;

        public ProductInstallHistory(ComponentId compID)
        {
            _componentID = compID;
        }

        /// <summary>
        /// Looks up the upgrade code first (null if absent) and the product type second (UNDEFINED
        /// state if absent). It then fills Installed, the version and the latest patch markers from
        /// the registry. Any exception after that point is logged, and the partly filled state is
        /// still returned.
        /// </summary>
        public ProductInstallState GetCurrentInstallState()
        {
            string upgradeCode = string.Empty;
            try
            {
                upgradeCode = UpgradeCodes[_componentID];
            }
            catch
            {
                LogHelper.log("ProductInstallHistory", String.Format("Failed to get UpgradeCode for component {0}", _componentID));
                return null;
            }
            if(!ProductIDs.ContainsKey(_componentID))
                return new ProductInstallState(ProductType.UNDEFINED);

            ProductInstallState state = new ProductInstallState(ProductIDs[_componentID]);

            string productCode;
            try
            {

                state.Installed = RegistryHelper.IsInstalled(upgradeCode);
                // The uninstall lookup below receives the product code wrapped in braces.
                productCode = "{" + RegistryHelper.GetProductCode(upgradeCode) + "}";
                if (state.Installed)
                {
                    string displayName = DashboardComponents.Features[_componentID].DisplayName;
                    var log = RegistryHelper.GetProductUninstallValue(productCode, "DisplayVersion");

                    // new Version needs at least major.minor, so a DisplayVersion of "3" or a null
                    // value throws. The state then keeps Installed true but has no version.
                    state.InstalledVersion = new Version(log);

                    state.DisplayName = displayName;
                    // Only patches in the Installed state count. Later patches overwrite earlier
                    // ones, so the last matching patch in the list decides CriticalUpdate and
                    // ServicePack.
                    List<InstalledPatch> patches = RegistryHelper.GetInstalledPatches(upgradeCode);
                    foreach (InstalledPatch patch in patches)
                    {

                        if (patch.PatchState == InstalledPatch.State.Installed)
                        {
                            if (patch.PatchType == InstalledPatch.Type.CU)
                            {
                                // Takes the two characters after the last "CU". For example,
                                // "Product CU07" gives "07". With fewer than two characters after
                                // the marker, Substring throws and the outer catch ends the scan.
                                int index = patch.DisplayName.LastIndexOf("CU");
                                if (index >= 0)
                                    state.CriticalUpdate = patch.DisplayName.Substring(index + 2, 2);
                            }
                            else
                            {
                                // Takes the single character after the last "SP". For example,
                                // "Product SP2" gives "2".
                                int index = patch.DisplayName.LastIndexOf("SP");
                                if (index >= 0)
                                    state.ServicePack = patch.DisplayName.Substring(index + 2, 1);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.log("Product", "Unable to retrieve current install state for Product " + _componentID.ToString() + ex.Message);
            }
            return state;




        }

        /// <summary>
        /// Builds a fresh attempt record, with the date in local short date plus short time format.
        /// If the component has no ProductIDs entry, the lookup throws before assignment, so the
        /// previous attempt (or null) is kept.
        /// </summary>
        public void SetInstallAttempt(InstallTypes installType, String displayname, Version ver)
        {
            LogHelper.log("SetInstallAttempt", "Install Attempt for " + displayname);
            try
            {
                _currentInstallAttempt = new ProductInstallState(ProductIDs[_componentID]);
                _currentInstallAttempt.DisplayName = displayname;
                _currentInstallAttempt.InstallAction = installType.ToString();
                _currentInstallAttempt.InstallDate = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                _currentInstallAttempt.InstalledVersion = ver;
            }
            catch(Exception)
            {
                LogHelper.log("ProductInstall", "SetInstallAttempt failed to set the current install attempt for " + displayname);
            }
        }

        /// <summary>
        /// Re-reads the registry so the recorded actual state reflects the result after
        /// installation. It copies the exit code, log path, action and date onto both records, then
        /// hands the requested attempt and the actual state to RecordInstallerAction. A null from
        /// GetCurrentInstallState or a missing attempt throws here, and the exception is only
        /// logged.
        /// </summary>
        public void UpdateInstallState(int exitcode, String logfile)
        {
            try
            {
                InstallHistoryHelper helper = new InstallHistoryHelper();
                ProductInstallState currentInstallAttempt = this.GetCurrentInstallState();
                currentInstallAttempt.InstallResult = exitcode;
                currentInstallAttempt.InstallLog = logfile;
                currentInstallAttempt.InstallAction = _currentInstallAttempt.InstallAction;

                currentInstallAttempt.InstallDate = _currentInstallAttempt.InstallDate;
                _currentInstallAttempt.InstallResult = exitcode;
                _currentInstallAttempt.InstallLog = logfile;
                helper.RecordInstallerAction(_currentInstallAttempt, currentInstallAttempt);
            }
            catch(Exception ex)
            {
                LogHelper.log("ProductInstall ", "UpdateInstallState failed.  Exception " + ex.Message);
            }

        }

        public ProductInstallState CurrentInstallAttempt 
        { 
            get 
            { 
                return _currentInstallAttempt; 
            } 
        }

        /// <summary>
        /// Queries the registry to determine if CCure Legacy WebClient is installed or not
        /// </summary>
        /// <returns></returns>
        public static bool IsCCureLegacyWebClientInstalled()
        {
            bool isCCureLegacyWebClientInstalled = false;
            // Stores the product code in the shared static field as a side effect. Any non-empty
            // code counts as installed.
            CCureLegacyWebClientprodcode = Dashboard.Helpers.RegistryHelper.GetProductCode("{53199939-80FF-4059-8CF6-9B22417D3D7D}");
            if (!string.IsNullOrEmpty(CCureLegacyWebClientprodcode))
            {
                isCCureLegacyWebClientInstalled = true;
            }
            else
            {
                isCCureLegacyWebClientInstalled = false;
            }
            return isCCureLegacyWebClientInstalled;
        }

    }

    /// <summary>
    /// Decides whether services must be stopped before installing, and stops, kills or restarts the
    /// services and processes involved.
    /// </summary>
    class StopServices
    {
        /// <summary>
        /// True when the unified server or the evaluation feature is selected. Otherwise it is true
        /// only when VictorApplicationServer is installed and at least one feature or prerequisite
        /// is flagged for uninstall.
        /// </summary>
        internal static bool ShouldStopServices()
        {
            // Force service stop for VA or Eval install
            if (DashboardComponents.FeatureUnifiedServer.IsSelectedForInstall || DashboardComponents.FeatureCCureEval.IsSelectedForInstall)
            {
                LogHelper.log("StopAllServices", "Server install/upgrade detected, stopping services.");
                return true;
            }

            if (DashboardComponents.Features[ComponentId.VictorApplicationServer].IsInstalled)
            {
                // Force service stop for uninstall operations
                if (DashboardComponents.Features.Any(c => c.Value.FlaggedForUninstall) ||
                    DashboardComponents.Prerequisites.Any(c => c.FlaggedForUninstall))

                    return true;
            }
            return false;
        }

        /// <summary>
        /// StopAllServices works through these names in order and returns false at the first one it
        /// cannot stop, leaving later entries running.
        /// </summary>
        private static string[] _ourServices = new[]
        {
            "victorWeb",
            "LanneDex AutoUpdate Installer",
            "LanneDex AutoUpdate Service",
            "CrossFire",
            "RenvenorESS",
            "stunnel"
        };

        public delegate void ServiceNameDelegate(string serviceName);

        /// <summary>
        /// Raised with a service or process name just before that item is stopped or killed. It
        /// fires only for services found Running or StopPending, and for the two processes stopped
        /// directly by name.
        /// </summary>
        public event ServiceNameDelegate OnNewServiceToStop;

        /// <summary>
        /// stops Windows Update service
        /// </summary>
        internal void StopWindowsUpdates()
        {
            // decide how long to wait for the services to stop.
            TimeSpan timeout = new TimeSpan(0, 0, 3, 0, 0);

            try
            {

                // Only systems reporting a major version below 10 stop wuauserv. killOnTimeout is
                // false here, so a timeout is logged and no process is killed.
                if (System.Environment.OSVersion.Version.Major < 10)
                {
                    // stop the required service
                    ServiceController serviceToStop = new ServiceController("wuauserv");
                    StopService(serviceToStop, timeout, false);
                }

            }
            catch (Exception ex)
            {
                LogHelper.log("Windows Update Server Error", ex.Message);
            }
        }

        // Stops all of the Victor Services
        internal bool StopAllServices()
        {

            // LicenseManager processes are killed first, and any failure there is ignored.
            KillRenvenorApps();

            //Stop GlobalAntiPassback manager if it's running
            var p = Process.GetProcessesByName("LanneDex.NextGen.HardwareInterface.Nantucket.GlobalAntipassbackManager");
            // This process is killed directly and not through a service. If the kill fails, the
            // method returns false before any service is touched.
            if (p.Any())
            {
                if (OnNewServiceToStop != null)
                    OnNewServiceToStop("GlobalAntipassbackManager");

                if (!KillProcess("LanneDex.NextGen.HardwareInterface.Nantucket.GlobalAntipassbackManager", "LanneDex.NextGen.HardwareInterface.Nantucket.GlobalAntipassbackManager"))
                    return false;
            }

            // decide how long to wait for the service to stop.
            var timeout = new TimeSpan(0, 0, 3, 0, 0);

            // Kill all the services (stop + kill processes)
            foreach (var serviceName in _ourServices)
            {
                // Constructing a ServiceController does not check that the service exists. Reading
                // DisplayName below throws for a missing service, which sends control to the catch
                // and skips that name.
                var serviceToStop = new ServiceController(serviceName);
                try
                {
                    var displayname = serviceToStop.DisplayName;

                    // Trying to stop dependent services (UpdateService)
                    StopDependentServices(serviceToStop, timeout);

                    // Trying to stop our own service
                    if (!StopService(serviceToStop, timeout, true))
                        return false;
                }
                catch // Service not found, let's not bother stopping it.
                {
                    LogHelper.log("StopServices", "Service '" + serviceName + "' is not installed on the system");
                }
            }
            // Can't be a service because the installer expects the LightTPD to dipose on exit
            var p1 = Process.GetProcessesByName("LightTPD");
            // The result of killing LightTPD is ignored, so the method still returns true if that
            // kill fails.
            if (p1.Any())
            {
                if (OnNewServiceToStop != null)
                    OnNewServiceToStop("LightTPD");

                KillProcess("LightTPD", "LightTPD");
            }

            return true;
        }

        /// <summary>
        /// Kills the first matching process and discards the success flag.
        /// </summary>
        internal void StopRenvenorApp(String processName, String name)
        {
            KillProcess(processName, name);
        }

        /// <summary>
        /// Stop dependent services and not the one passed
        /// </summary>
        /// <param name="serviceToStop"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        private bool StopDependentServices(ServiceController serviceToStop, TimeSpan timeout)
        {
            // Works depth-first: dependents of a dependent are stopped before it, but their result
            // is ignored. A failure on a direct dependent returns false and skips the remaining
            // dependents. Both callers ignore this return value.
            foreach (var dependentService in serviceToStop.DependentServices)
            {
                if (dependentService.DependentServices.Any())
                {
                    StopDependentServices(dependentService, timeout);
                }

                if (!StopService(dependentService, timeout, true))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Running services get Stop, a two-second pause, then a wait of up to the timeout.
        /// StopPending services only get the wait, and Stopped services return true at once. Other
        /// states, such as StartPending or Paused, skip straight to the kill check. A wait that
        /// times out throws, which is logged before the kill path.
        /// </summary>
        private bool StopService(ServiceController serviceToStop, TimeSpan timeout, bool killOnTimeout)
        {
            try
            {
                if (serviceToStop.Status == ServiceControllerStatus.Running)
                {

                    if (OnNewServiceToStop != null)
                        OnNewServiceToStop(serviceToStop.ServiceName);

                    serviceToStop.Stop();
                    Thread.Sleep(2000);
                    serviceToStop.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
                else if (serviceToStop.Status == ServiceControllerStatus.StopPending)
                {
                    if (OnNewServiceToStop != null)
                        OnNewServiceToStop(serviceToStop.ServiceName);

                    serviceToStop.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
                else if (serviceToStop.Status == ServiceControllerStatus.Stopped)
                {
                    LogHelper.log("StopServices", "StopService: " + serviceToStop.ServiceName + " already stopped");
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("StopServices", "StopService: Exception stopping " + serviceToStop.ServiceName + " \nError: " + ex.Message);
            }

            // Without killOnTimeout the method returns true even if the service is still running.
            if (killOnTimeout)
            {
                try
                {
                    // When the kill fails, a status that has since become Stopped still counts as
                    // success.
                    if (serviceToStop.Status != ServiceControllerStatus.Stopped)
                    {
                        // Try killing the process if stopped timed out
                        if (!KillService(serviceToStop))
                            if (serviceToStop.Status != ServiceControllerStatus.Stopped)
                                return false;
                    }
                    else
                        LogHelper.log("StopServices", "StopService: Successfully stopped " + serviceToStop.ServiceName);
                }
                catch (Exception ex)
                {
                    LogHelper.log("StopServices", "StopService: Exception killing " + serviceToStop.ServiceName + " \nError: " + ex.ToString());
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Maps the service to its executable name through the registry and kills that process. If
        /// no name can be found, it reports success only when the service already shows Stopped.
        /// </summary>
        private bool KillService(ServiceController serviceToKill)
        {
            try
            {
                // get the corresponding process name
                var processName = GetProcessNameFromServiceName(serviceToKill.ServiceName);

                // if we could not find it, go out
                if (processName.Length == 0)
                {
                    LogHelper.log("StopServices", "Cannot find the Process name for service: " + serviceToKill.ServiceName + ". Cannot kill process");
                    return ((serviceToKill.Status == ServiceControllerStatus.Stopped) ? true : false);
                }

                return KillProcess(processName, serviceToKill.ServiceName);
            }
            catch (Exception ex)
            {
                LogHelper.log("StopServices", "KillProcess: Failed to kill " + serviceToKill.ServiceName + " \n Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Kills every LicenseManager process. An exception stops the loop at that process, and it
        /// is ignored on purpose.
        /// </summary>
        private void KillRenvenorApps()
        {
            try
            {
                Process[] renvenorProcesses = Process.GetProcessesByName("LicenseManager");
                foreach (var process in renvenorProcesses)
                {
                    process.Kill();
                }
            }
            catch (Exception)
            {
                //If exceptions are thrown here thats ok, either the they are not installed or already
                //closed
            }
        }

        /// <summary>
        /// Reads ImagePath under HKLM\System\CurrentControlSet\Services\&lt;name&gt; and returns
        /// the file name without its extension. For example, C:\Windows\svc.exe gives "svc". A
        /// missing service key or ImagePath value yields an empty string, because a null value
        /// makes Trim throw into the catch.
        /// </summary>
        private string GetProcessNameFromServiceName(string serviceName)
        {
            RegistryKey estimatedKey = Registry.LocalMachine;
            string processName = "";
            try
            {
                // Open the services key
                string regPath = string.Format("System\\CurrentControlSet\\Services\\{0}", serviceName);
                estimatedKey = estimatedKey.OpenSubKey(regPath);

                // If it's null, go out
                if (estimatedKey == null)
                    return "";

                // Read the image path
                string imagePath = ((string)estimatedKey.GetValue("ImagePath")).Trim();

                // if its pas with quotes, we need to parse some more
                if (imagePath.StartsWith("\""))
                {
                    imagePath = ParseWithQuotes(imagePath);
                }

                // get the file name and return it back
                processName = Path.GetFileNameWithoutExtension(imagePath);

            }
            catch (Exception ex)
            {
                LogHelper.log("StopServices", "GetProcessNameFromServiceName: Failed to get process name for " + serviceName + " \n Error: " + ex.ToString());
            }
            finally
            {
                // Closes whichever key the variable holds when control leaves the try.
                if (estimatedKey != null)
                    estimatedKey.Close();
            }
            return processName;
        }

        /// <summary>
        /// Keeps the text between the first two quote characters. For example, "C:\a b\svc.exe" /x
        /// has quotes at 0 and 15, so Substring(0, 15) gives the leading quote plus the path, and
        /// Trim removes that quote.
        /// </summary>
        private string ParseWithQuotes(string imagePath)
        {
            var indexOfStart = imagePath.IndexOf('\"');
            var indexOfSecondQuote = imagePath.IndexOf('\"', indexOfStart + 1);
            imagePath = imagePath.Substring(indexOfStart, indexOfSecondQuote - indexOfStart);
            imagePath = imagePath.Trim('\"');
            return imagePath;
        }

        /// <summary>
        /// Kills only the first matching process, then waits ten seconds and counts again. Success
        /// means fewer instances remain than before. For example, two before and one after gives
        /// true. No running instance counts as success, and an exception from Kill gives false.
        /// </summary>
        private bool KillProcess(string processName, string serviceName)
        {
            try
            {
                var processes = Process.GetProcessesByName(processName);
                var count = processes.Count();
                if (count > 1)
                {
                    LogHelper.log("StopServices", "Found multiple instances of " + serviceName + ". Killing first instance only");
                }

                // Kill all the processes associated with it
                if (processes.Any())
                {
                    LogHelper.log("StopServices", "KillProcess: Killing " + serviceName);
                    processes[0].Kill();
                    Thread.Sleep(10000);

                    processes = Process.GetProcessesByName(processName);
                    if (processes.Count() < count)
                    {
                        LogHelper.log("StopServices", "KillProcess: Killed " + serviceName);
                        return true;
                    }
                    LogHelper.log("StopServices", "KillProcess: Failed to kill " + serviceName);
                    return false;
                }
                else
                    LogHelper.log("StopServices", "Cannot find a running process for service: " + serviceName + ". Service assumed stopped.");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.log("StopServices", "KillProcess: Failed to kill " + serviceName + " \n Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns false only when the SiteServer service does not exist. Otherwise the result of
        /// the stop is ignored and the method returns true.
        /// </summary>
        internal bool StopVussDashboard()
        {
            ServiceController serviceToStop = new ServiceController("SiteServer");
            // decide how long to wait for the service to stop.
            var timeout = new TimeSpan(0, 0, 3, 0, 0);
            // Kill all the services (stop + kill processes)
            try
            {
                var displayname = serviceToStop.DisplayName;
                StopDependentServices(serviceToStop, timeout);
                StopService(serviceToStop, timeout, true);
            }
            catch // Service not found, let's not bother stopping it.
            {
                LogHelper.log("StopServices", "Service 'SiteServer' is not installed on the system");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calls Start unless SiteServer is already Running or StartPending, and returns without
        /// waiting for the service to reach Running.
        /// </summary>
        internal void StartVussDashboard()
        {
            ServiceController serviceToStart = new ServiceController("SiteServer");
            try
            {
                var displayname = serviceToStart.DisplayName;

                if (serviceToStart.Status != ServiceControllerStatus.Running && serviceToStart.Status != ServiceControllerStatus.StartPending)
                    serviceToStart.Start();
            }
            catch // Service not found, let's not bother starting it.
            {
                LogHelper.log("StartServices", "Service 'SiteServer' is not installed on the system");
            }
        }
    }

    /// <summary>
    /// Matches the trimmed feature name, ignoring case, against the names of the keys in
    /// DashboardComponents.Features, and takes the first match. For example, " victorclient "
    /// selects VictorClient. With no match, ValidFeature stays false and FeatureComponentId keeps
    /// its default value.
    /// </summary>
    internal class SilentInstall
    {
        internal readonly bool ValidFeature;
        /// <summary>
        /// Starts empty; nothing in this class adds to it.
        /// </summary>
        internal List<SilentParameter> parameters = new List<SilentParameter>();
        internal readonly ComponentId FeatureComponentId;

        internal SilentInstall(string feature)
        {
            foreach (var component in DashboardComponents.Features)
            {
                if (component.Key.ToString().Equals(feature.Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    ValidFeature = true;
                    FeatureComponentId = component.Key;
                    break;
                }
            }
            if (!ValidFeature)
            {
                LogHelper.log("SilentFeature", "Feature name " + feature.Trim() + " does not exist.");
            }
        }
	}

	/// <summary>
	/// Splits "Name=Value" at the first '=', so "Path=a=b" gives name "Path" and value "a=b".
	/// </summary>
	internal class SilentParameter
	{
        internal readonly string ParameterName;
        internal readonly string ParameterValue;
		internal SilentParameter(string parameter)
		{
			// split the name and value
            ParameterName = parameter.Split('=')[0];

			try
			{
                // Without any '=' the split has a single element, so index 1 throws.
                // ParameterValue then stays null, and the missing value is logged.
                ParameterValue = parameter.Split(new[] { '=' }, 2)[1];
			}
			catch (IndexOutOfRangeException)
			{
                LogHelper.log("SilentParameter", "Silent Parameter " + ParameterName + " does not have an assigned value. format should be Name=Value");
				return;
			}
		}
	}

    /// <summary>
    /// A process-wide static holder; its field keeps its type's default value until code assigns
    /// it.
    /// </summary>
    internal static class QuickSelectFlags
    {
        internal static QuickLinkSelections QuickLinkSelected;
    }
}
