using System.Configuration;

namespace Dashboard.Helpers
{
    public static class VersionHelper
    {
        /// <summary>
        /// The application server version ("major" or "major.minor") that a victor version
        /// ("major.minor") needs, from the appSettings entry "VasVersionForVictor&lt;version&gt;" of
        /// the dashboard's configuration file; null when the version is not listed.
        /// </summary>
        public static string MapVictorVersionToVasVersion(string victorVersion)
        {
            return ConfigurationManager.AppSettings["VasVersionForVictor" + victorVersion];
        }
    }
}
