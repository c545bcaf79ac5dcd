using System;

namespace Dashboard.Helpers
{
    public class CouchDBHelper
    {
        /// <summary>
        /// True when the installed CouchDB (found by its upgrade code) is older than the package,
        /// or when no installed version can be read.
        /// </summary>
        public bool IsCouchDBNeedToUpgrade(Version packageVersion)
        {
            string productCode = RegistryHelper.GetProductCode(MsiHelper.CouchDB_UpgradeCode);
            if (string.IsNullOrEmpty(productCode))
                return true;
            string installed = RegistryHelper.GetProductUninstallValue("{" + productCode + "}", "DisplayVersion");
            Version installedVersion;
            if (!Version.TryParse(installed, out installedVersion))
                return true;
            LogHelper.log("CouchDBHelper", "Installed CouchDB " + installedVersion + ", package " + packageVersion);
            return installedVersion < packageVersion;
        }
    }
}
