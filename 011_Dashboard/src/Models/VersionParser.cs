using System;

namespace Dashboard.Models
{
    public class VersionParser
    {
        /// <summary>
        /// Pads missing parts with zeros so comparisons treat "3.1" like 3.1.0.0. Version counts an
        /// absent part as -1, so without this 3.1 compares lower than 3.1.0.0.
        /// </summary>
        public static Version Parse(string version)
        {
            Version newVersion = Version.Parse(version);

            if (newVersion.Minor == -1)
            {
                newVersion = Version.Parse(string.Format("{0}.{1}.{2}.{3}", newVersion.Major, 0, 0, 0));
            }
            else if (newVersion.Build == -1)
            {
                newVersion = Version.Parse(string.Format("{0}.{1}.{2}.{3}", newVersion.Major, newVersion.Minor, 0, 0));
            }
            else if (newVersion.Revision == -1)
            {
                newVersion = Version.Parse(string.Format("{0}.{1}.{2}.{3}", newVersion.Major, newVersion.Minor, newVersion.Build, 0));
            }

            return newVersion;
        }

        /// <summary>
        /// Returns false and a null result for any input Parse rejects, including null or malformed
        /// text.
        /// </summary>
        public static bool TryParse(string input, out Version result)
        {
            try
            {
                result = Parse(input);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }
    }
}
