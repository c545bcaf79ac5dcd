/*
 * Restarts the machine by launching the shutdown command for an immediate restart. The call
 * returns as soon as the command starts and does not wait for or check its outcome.
 */
using System.Diagnostics;

namespace Dashboard.Helpers
{
    /// <summary>
    /// RebootHelper - used to reboot machine
    /// </summary>
    static class RebootHelper
    {

        /// <summary>
        /// Restart Windows from http://stackoverflow.com/questions/41523937/how-to-restart-windows-from-c-sharp);
        /// </summary>
        internal static void RestartComputer()
        {
            // /r requests a restart and /t 0 sets a zero-second delay.
            var psi = new ProcessStartInfo("shutdown", "/r /t 0")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            Process.Start(psi);
        }
    }
}
