using System;
using Dashboard.Helpers;


namespace Dashboard.Models
{
    /// <summary>
    /// Mirrors the "LORMEZASystem" section as plain strings. A key missing from the file loads as an
    /// empty string.
    /// </summary>
    public class LORMEZASystemSection
    {
        public string InstallLocation { get; set; }
        public string DomainName { get; set; }
        public string Version { get; set; }
        public string WixDatabaseServer { get; set; }
        public string WixAccountLocalService { get; set; }
        public string DBManagerPath { get; set; }
        public string WixDBIsLocal { get; set; }
        public string UserName { get; set; }
        public string DBManagerBuildConfigOption { get; set; }
        public string DBManagerDeployOption { get; set; }
        public string DBManagerInstallOption { get; set; }

    }

    /// <summary>
    /// Mirrors "LORMEZA_SQLConnection". SQLConnectionString is stored under the key "sqlConnString".
    /// </summary>
    public class LORMEZA_SQLConnectionSection
    {
        public string SQLUserName { get; set; }
        public string SQLConnectionString { get; set; }
        public string IntegratedSecurity { get; set; }
    }
}
