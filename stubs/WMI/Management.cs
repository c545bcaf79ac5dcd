// Stand-in for the WMI classes of System.Management (Windows only; mono's copy throws
// NotImplementedException). Only the members autorun's WinInfo calls: a query of the
// Win32_OperatingSystem class, answered from this machine's facts. The environment variable
// WMI_OS_VERSION, when set, gives the Version that the query reports.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            // Only an unfiltered SELECT * of Win32_OperatingSystem is answered; any other query,
            // including one with a WHERE clause or a column list, throws NotSupportedException,
            // where WMI would run it.
            Match match = Regex.Match(queryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!match.Success || !string.Equals(match.Groups[1].Value, "Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Query not supported by this stand-in: " + queryString);
            }
            return new ManagementObjectCollection(new[] { ManagementObject.OperatingSystem() });
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly ManagementObject[] objects;

        internal ManagementObjectCollection(ManagementObject[] objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            // A property not among the four set below throws KeyNotFoundException here, unlike
            // System.Management, which throws ManagementException.
            get { return properties[propertyName]; }
        }

        internal static ManagementObject OperatingSystem()
        {
            ManagementObject os = new ManagementObject();
            string caption = Environment.OSVersion.VersionString;
            if (File.Exists("/etc/os-release"))
            {
                Match name = Regex.Match(File.ReadAllText("/etc/os-release"), "^PRETTY_NAME=\"?([^\"\\n]*)", RegexOptions.Multiline);
                if (name.Success)
                {
                    caption = name.Groups[1].Value;
                }
            }
            os.properties["Caption"] = caption;
            os.properties["OSLanguage"] = (uint)CultureInfo.InstalledUICulture.LCID;
            os.properties["ServicePackMajorVersion"] = (ushort)0;
            os.properties["Version"] = Environment.GetEnvironmentVariable("WMI_OS_VERSION") ?? Environment.OSVersion.Version.ToString();
            return os;
        }
    }
}
