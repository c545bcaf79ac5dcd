/*
 * Appends timestamped lines to one shared log file under the all-users profile folder. A failure
 * to create the folder or write the line is swallowed, so logging never throws into the caller.
 */
using System;
using System.Text;
using System.IO;

namespace Dashboard.Helpers
{
    public static class LogHelper
    {
        /// <summary>
        /// Expanded once when the class loads; it is public and not readonly, so assigning it sends
        /// all later writes to another file.
        /// </summary>
        public static string LogFileName = Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Renvenor\InstallerTemp\UnifiedInstallDashboard.log");
        private static readonly object _locker = new object();

        public static void log(string sender, string msg)
        {
            StringBuilder builder = new StringBuilder();
            // Each line is the local time in the current culture's default format, a space, the
            // sender, two spaces, then the message.
            builder.Append(DateTime.Now.ToString() + " ");
            builder.Append(sender + "  ");
            builder.Append(msg);
            string formattedmsg = builder.ToString();
            try
            {
                // The folder is created on first use; CreateDirectory also creates any missing
                // parent folders.
                if (!Directory.Exists(Path.GetDirectoryName(LogFileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                }
                // The lock keeps writers in this process from interleaving; opening with append
                // true adds to the end, and the file is closed again after each line.
                lock (_locker)
                {
                    using (StreamWriter writer = new StreamWriter(LogFileName, true))
                    {
                        writer.WriteLine(formattedmsg);
                    }
                }
            }
            catch (Exception)
            {
                /// Don't exit if couldnt log
            }
        }

        public static void logDebug(string sender, string msg)
        {
        }
    }
}
