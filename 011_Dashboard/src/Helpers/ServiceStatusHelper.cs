/*
 * Finds Windows services by ServiceName, ignoring case, among all services on the machine. It
 * answers state queries, starts and stops services, and waits up to three minutes for the new
 * state. StopAbsolute builds on StopService: only when a stop fails does it look up the service's
 * process through WMI and end it. Startup type and dependency changes run sc.exe config through
 * ProcessHelper.RunSilentProcess and count as successful only on exit code 0.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.ServiceProcess;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Start, stop, state, startup type and dependencies of Windows services. Names may come
    /// quoted for the command line (e.g. "\"CCure Web\""); the quotes are dropped. Errors are
    /// logged and read as false.
    /// </summary>
    public static class ServiceStatusHelper
    {
        /// <summary>
        /// When WaitForStatus reaches this limit it throws a timeout exception, which the callers'
        /// catch blocks log and return as false.
        /// </summary>
        private static readonly TimeSpan Timeout = new TimeSpan(0, 3, 0);

        /// <summary>
        /// Lists every service on each call and matches ServiceName, not the display name; returns
        /// null when there is no match.
        /// </summary>
        private static ServiceController Find(string name)
        {
            name = name.Trim('"');
            return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// False when the service is absent, its state is not one of those given, or the state
        /// cannot be read.
        /// </summary>
        private static bool HasStatus(string name, params ServiceControllerStatus[] statuses)
        {
            try
            {
                var service = Find(name);
                return service != null && statuses.Contains(service.Status);
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper", "Unable to read the state of " + name + ": " + ex.Message);
                return false;
            }
        }

        public static bool serviceExists(string name)
        {
            try
            {
                return Find(name) != null;
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper.serviceExists", name + ": " + ex.Message);
                return false;
            }
        }

        public static bool IsServiceRunning(string name) => HasStatus(name, ServiceControllerStatus.Running);

        public static bool IsServiceStartingOrRunning(string name) => HasStatus(name, ServiceControllerStatus.StartPending, ServiceControllerStatus.Running);

        public static bool IsServiceStopped(string name) => HasStatus(name, ServiceControllerStatus.Stopped);

        /// <summary>
        /// An absent service reads as not disabled.
        /// </summary>
        public static bool IsServiceDisabled(string name)
        {
            try
            {
                var service = Find(name);
                return service != null && service.StartType == ServiceStartMode.Disabled;
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper.IsServiceDisabled", name + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the service and waits until it runs. True when it runs.
        /// </summary>
        public static bool StartService(string name)
        {
            try
            {
                var service = Find(name);
                if (service == null)
                {
                    LogHelper.log("ServiceStatusHelper.StartService", "Service not found: " + name);
                    return false;
                }
                // A service already running or starting is not started again, so a repeated call
                // only waits instead of failing on Start.
                if (service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                    service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, Timeout);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper.StartService", name + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stops the service and waits until it stops. True when it is stopped or absent.
        /// </summary>
        public static bool StopService(string name)
        {
            try
            {
                var service = Find(name);
                // An absent service counts as stopped.
                if (service == null)
                    return true;
                // Stop is only requested from a state where it can apply; a StopPending service is
                // simply waited on.
                if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                    service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, Timeout);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper.StopService", name + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stops the service; if it does not stop, ends its process.
        /// </summary>
        public static void StopAbsolute(string name)
        {
            // Forced ending is reached only when StopService returned false, such as after the
            // three-minute wait ran out.
            if (StopService(name))
                return;
            try
            {
                // WQL string literal: surrounding quotes are trimmed and single quotes escaped
                // with a backslash, so "\"CCure Web\"" queries Name = 'CCure Web'.
                using (var searcher = new ManagementObjectSearcher("SELECT ProcessId FROM Win32_Service WHERE Name = '" + name.Trim('"').Replace("'", "\\'") + "'"))
                {
                    foreach (ManagementObject service in searcher.Get())
                    {
                        var pid = Convert.ToInt32(service["ProcessId"]);
                        // A service with no running process reports ProcessId 0, so nothing is
                        // ended.
                        if (pid != 0)
                        {
                            LogHelper.log("ServiceStatusHelper.StopAbsolute", "Ending process " + pid + " of " + name);
                            // Kill ends the whole host process, including any other services
                            // running in it.
                            Process.GetProcessById(pid).Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper.StopAbsolute", name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// startupType is "Automatic", "Manual" or "Disabled".
        /// </summary>
        public static bool SetServiceStartupType(string name, string startupType)
        {
            // Text other than Automatic or Disabled, including unknown text, maps to demand start;
            // "automatic" gives "auto".
            string start = startupType.Equals("Automatic", StringComparison.OrdinalIgnoreCase) ? "auto"
                : startupType.Equals("Disabled", StringComparison.OrdinalIgnoreCase) ? "disabled" : "demand";
            // sc.exe needs the space after "start="; "\"CCure Web\"" with "Disabled" gives: config
            // "CCure Web" start= disabled.
            return Sc(string.Format("config \"{0}\" start= {1}", name.Trim('"'), start));
        }

        public static bool SetServiceDependencies(string name, string[] dependencies)
        {
            // sc.exe separates dependencies with '/'; {"MSSQLSERVER", "W3SVC"} gives depend=
            // "MSSQLSERVER/W3SVC".
            return Sc(string.Format("config \"{0}\" depend= \"{1}\"", name.Trim('"'), string.Join("/", dependencies)));
        }

        /// <summary>
        /// Logs the exit code of every run; a process that cannot be started is logged and returns
        /// false.
        /// </summary>
        private static bool Sc(string arguments)
        {
            try
            {
                int exitCode = ProcessHelper.RunSilentProcess("sc.exe", arguments);
                LogHelper.log("ServiceStatusHelper", "sc " + arguments + " exit code " + exitCode);
                return exitCode == 0;
            }
            catch (Exception ex)
            {
                LogHelper.log("ServiceStatusHelper", "sc " + arguments + ": " + ex.Message);
                return false;
            }
        }
    }
}
