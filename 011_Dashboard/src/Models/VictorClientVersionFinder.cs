using System;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    public class VictorClientVersionFinder : VictorVersionFinder
    {
        public Version GetVictorClientVersion()
        {
            if (DashboardComponents.FeatureVictorExpress.IsInstalled)
            {
                return new Version(0, 0, 0, 0);
            }

            return GetVictorClientInstalledVersion();
        }

        protected static Version GetVictorClientInstalledVersion()
        {
            return GetVictorClientDisplayVersion();
        }
    }
}
