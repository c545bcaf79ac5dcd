/*
 * Holds process-wide static state: three flags that start false and a progress name that starts
 * empty.
 */
namespace Dashboard.Models
{
    internal static class GlobalFlags
    {
        internal static bool SimulateInstall = false;
        internal static bool Victor64BitInstallOk = false;
        internal static bool SQLPrepToolRequired = false;
        internal static string CurrentProgressName = string.Empty;
    }
}
