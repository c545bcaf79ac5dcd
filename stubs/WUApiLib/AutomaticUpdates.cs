// Stand-in for the COM interop library "WUApiLib" (Windows Update Agent), which no package
// registry serves. Only the members the dashboard calls: whether the Windows Update service is
// enabled, and the Automatic Updates notification level set in the registry.
using System;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;

namespace WUApiLib
{
    public enum AutomaticUpdatesNotificationLevel
    {
        aunlNotConfigured = 0,
        aunlDisabled = 1,
        aunlNotifyBeforeDownload = 2,
        aunlNotifyBeforeInstallation = 3,
        aunlScheduledInstallation = 4
    }

    public class AutomaticUpdates
    {
        /// <summary>
        /// True when the wuauserv service exists and is not disabled.
        /// </summary>
        public bool ServiceEnabled
        {
            get
            {
                var service = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName.Equals("wuauserv", StringComparison.OrdinalIgnoreCase));
                return service != null && service.StartType != ServiceStartMode.Disabled;
            }
        }

        public AutomaticUpdatesSettings Settings { get; } = new AutomaticUpdatesSettings();
    }

    public class AutomaticUpdatesSettings
    {
        /// <summary>
        /// AUOptions of the policy key, else of the Auto Update key; NotConfigured when neither
        /// has it.
        /// </summary>
        public AutomaticUpdatesNotificationLevel NotificationLevel
        {
            get
            {
                var value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU", "AUOptions", null)
                            ?? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update", "AUOptions", null);
                return value is int level && Enum.IsDefined(typeof(AutomaticUpdatesNotificationLevel), level)
                    ? (AutomaticUpdatesNotificationLevel)level
                    : AutomaticUpdatesNotificationLevel.aunlNotConfigured;
            }
        }
    }
}
