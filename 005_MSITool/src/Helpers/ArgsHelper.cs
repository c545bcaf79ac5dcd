/*
 * Turns command-line arguments into a dictionary with lower-cased keys and logs each one:
 * arguments that start with a slash become named switches, and the rest become numbered positional
 * parameters.
 */
using System;
using System.Collections.Generic;

namespace MSITool.Helpers
{

    /// <summary>
    /// Command line processor
    /// </summary>
    public static class ArgsHelper
    {
        /// <summary>
        /// For {"C:\a.msi", "/FixLPSQL=1"} this gives param1 = C:\a.msi and fixlpsql = 1, and a
        /// bare "/Name" maps to an empty string.
        /// </summary>
        public static Dictionary<string, string> ArgsDictionary(string[] cmdline)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            int p = 0;
            for (int i = 0; i < cmdline.Length; i++)
            {
                string key = cmdline[i];
                string val = string.Empty;
                if (key.StartsWith("/"))
                {
                    key = key.Substring(1);
                    string[] pair = key.Split('=');
                    if (pair.Length > 1)
                    {
                        key = pair[0];
                        val = pair[1];
                    }
                    LogHelper.Info(String.Format("Command line arg: /{0} = {1}", key, val));
                }
                else
                {
                    val = key;
                    key = String.Format("param{0}", ++p);
                    LogHelper.Info(String.Format("Command line parameter: {0} = {1}", key, val));
                }
                // Keys are lower-cased only here, after logging, so lookups must use lower case; a
                // repeated key makes Add throw.
                settings.Add(key.ToLowerInvariant(), val);
            }
            return settings;
        }
    }
}
