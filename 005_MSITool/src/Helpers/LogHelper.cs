/*
 * Appends timestamped lines to msitool.log in the TEMP folder, or in the system temp path when
 * TEMP is unset. Info always writes, while Warning, Error and Debug write only when the fixed
 * level is at or above their own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace MSITool.Helpers
{
    /// <summary>
    /// LogHelper appends entries to a logfile in the TEMP folder
    /// </summary>
    public static class LogHelper
    {
        // log level enum.
        enum Levels
        {
            Info,
            Warning,
            Error,
            Debug
        };
        /// <summary>
        /// The enum runs Info &lt; Warning &lt; Error &lt; Debug, so with the level fixed at Error,
        /// warnings and errors are written and debug messages are dropped.
        /// </summary>
        static Levels logLevel = Levels.Error;
        // default logfile
        static string logFileName = Path.Combine(Environment.GetEnvironmentVariable("TEMP") ?? Path.GetTempPath(), "msitool.log");

        public static void Info(string msg)
        {
            Log(msg);
        }

        public static void Warning(string msg)
        {
            if (logLevel >= Levels.Warning)
            {
                Log("(WARNING)  " + msg);
            }
        }

        public static void Error(string msg)
        {
            if (logLevel >= Levels.Error)
            {
                Log("(ERROR)  " + msg);
            }
        }
        public static void Debug(string msg)
        {
            if (logLevel >= Levels.Debug)
            {
                Log("(DEBUG)  " + msg);
            }
        }
        // Write message to the logfile
        static void Log(string msg)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DateTime.Now.ToString() + "  ");
            sb.Append(msg);
            string text = sb.ToString();

            try
            {
                // The file is opened in append mode for each message and closed at once, and any
                // write failure is swallowed so the caller goes on.
                using (StreamWriter sw = new StreamWriter(logFileName, true))
                {
                    sw.WriteLine(text);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
