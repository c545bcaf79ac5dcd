/*
 * Loads and saves two appSettings-style sections of an application config file through a working
 * copy kept in a cache folder under CommonApplicationData. The constructor resolves the source
 * executable and its .config, copies both into the cache unless told not to, opens the copy with
 * ConfigurationManager and fills the two public section objects. Callers edit those objects'
 * string properties, and Save writes them back into the copy and encrypts the SQL connection
 * section. Failures during construction are logged and swallowed rather than thrown.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Dashboard.Helpers;

namespace Dashboard.Models
{
    class DashboardConfigManager
    {

        /// <summary>
        /// Opened configuration of the cached copy; it stays null if the constructor failed, and
        /// every load, save and encrypt call depends on it.
        /// </summary>
        private System.Configuration.Configuration ConfigurationFile;

        /// <summary>
        /// Shared cache folder; SetUpConfigFile creates it when missing.
        /// </summary>
        private static readonly string BackUpPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renvenor", "InstallCache", "Dashboard");
        private bool _preventFileReplacement;
        private string currentconfigFile;
        private string currentExeFile;
        private static string _dashboardFileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

        /// <summary>
        /// Named as ExeFileToUse plus ".config" because OpenExeConfiguration(ExeFileToUse) opens
        /// exactly that file, so the copy made in ReplaceConfigFile is the one loaded and saved.
        /// For an application named App.exe these are App.exe and App.exe.config in the cache
        /// folder.
        /// </summary>
        private string configFilePathToUse = System.IO.Path.Combine(BackUpPath, AppDomain.CurrentDomain.SetupInformation.ApplicationName + ".config");
        /// <summary>
        /// Uses the running application's name even when the constructor receives a different
        /// exeFile, so the copy is always stored under this name.
        /// </summary>
        private string ExeFileToUse = System.IO.Path.Combine(BackUpPath, System.AppDomain.CurrentDomain.SetupInformation.ApplicationName);

        public LORMEZASystemSection LORMEZASystemSection = new LORMEZASystemSection();
        public LORMEZA_SQLConnectionSection LORMEZA_SQLConnectionSection = new LORMEZA_SQLConnectionSection();

        public DashboardConfigManager(string exeFile = null, bool preventFileReplacement = false)
        {
            _preventFileReplacement = preventFileReplacement;
            LogHelper.log("DashboardConfigManager - ", "starting");
            try
            {
                // An explicit executable path implies its config sits beside it as exeFile +
                // ".config"; otherwise the running process's own executable and configuration file
                // are used.
                if (!string.IsNullOrEmpty(exeFile))
                {
                    currentExeFile = exeFile;
                    currentconfigFile = exeFile + ".config";
                }
                else
                {
                    currentExeFile = System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, System.AppDomain.CurrentDomain.SetupInformation.ApplicationName);
                    currentconfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                }
                // Copying must come before opening so that the opened copy reflects the current
                // source files.
                SetUpConfigFile();

                //Remove ReadOnly Attribute if set.
                FileHelper.RemoveReadOnlyAttribute(ExeFileToUse);
                // A copied file can keep a read-only attribute from its source, which would make
                // writing it during Save fail.
                FileHelper.RemoveReadOnlyAttribute(configFilePathToUse);

                //Map configuration values to your config file
                ConfigurationFile = ConfigurationManager.OpenExeConfiguration(ExeFileToUse);

                //Load sections
                LoadSections();

            }
            catch (Exception)
            {
                // Any failure above, including a missing section, leaves ConfigurationFile null or
                // the section objects partly filled, and construction still completes.
                LogHelper.log("DashboardConfigManager - ", "Unable to open config file or to load sections");
            }
            LogHelper.log("DashboardConfigManager - ", "End");
        }

        private void LoadSections()
        {
            LogHelper.log("DashboardConfigManager - ", "starting");
            // The SQL section loads first; if it is missing, the cast or Settings access throws
            // and LoadLORMEZA_Section is never reached.
            LoadSWHSQLConnection_Section();
            LoadLORMEZA_Section();
            LogHelper.log("DashboardConfigManager - ", "end");

        }

        /// <summary>
        /// The cast expects "LORMEZASystem" to be an appSettings-style section. If the section is
        /// missing, GetSection returns null and reading Settings throws into the constructor's
        /// catch.
        /// </summary>
        private void LoadLORMEZA_Section()
        {
            //read lormeza_system section to pull DB information from the file
            KeyValueConfigurationCollection section = ((AppSettingsSection)ConfigurationFile.GetSection("LORMEZASystem")).Settings;
            LORMEZASystemSection.Version = this.GetItemFromSection(section, "Version");
            LORMEZASystemSection.UserName = this.GetItemFromSection(section, "UserName");
            LORMEZASystemSection.DomainName = this.GetItemFromSection(section, "DomainName");
            LORMEZASystemSection.WixDBIsLocal = this.GetItemFromSection(section, "WixDBIsLocal");
            LORMEZASystemSection.DBManagerPath = this.GetItemFromSection(section, "DBManagerPath");
            LORMEZASystemSection.InstallLocation = this.GetItemFromSection(section, "InstallLocation");
            LORMEZASystemSection.WixDatabaseServer = this.GetItemFromSection(section, "WixDatabaseServer");
            LORMEZASystemSection.DBManagerDeployOption = this.GetItemFromSection(section, "DBManagerDeployOption");
            LORMEZASystemSection.WixAccountLocalService = this.GetItemFromSection(section, "WixAccountLocalService");
            LORMEZASystemSection.DBManagerInstallOption = this.GetItemFromSection(section, "DBManagerInstallOption");
            LORMEZASystemSection.DBManagerBuildConfigOption = this.GetItemFromSection(section, "DBManagerBuildConfigOption");
        }

        private void LoadSWHSQLConnection_Section()
        {
            KeyValueConfigurationCollection section = ((AppSettingsSection)ConfigurationFile.GetSection("LORMEZA_SQLConnection")).Settings;
            LORMEZA_SQLConnectionSection.SQLUserName = this.GetItemFromSection(section, "SQLUserName");
            LORMEZA_SQLConnectionSection.SQLConnectionString = this.GetItemFromSection(section, "sqlConnString");
            LORMEZA_SQLConnectionSection.IntegratedSecurity = this.GetItemFromSection(section, "IntegratedSecurity");
        }

        /// <summary>
        /// Key lookup in AllKeys ignores case; a key absent from the file yields string.Empty
        /// rather than null, so every loaded property is non-null after a successful load.
        /// </summary>
        private string GetItemFromSection(KeyValueConfigurationCollection section, string item)
        {
            if (section.AllKeys.Contains(item, StringComparer.OrdinalIgnoreCase))
            {
                return section[item].Value;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Protects the named section with the DPAPI-based provider and saves the whole file. The
        /// section must exist, because GetSection returns null for an unknown name and the call
        /// would throw.
        /// </summary>
        public void EncryptSection(string SectionName)
        {
            ConfigurationFile.GetSection(SectionName).SectionInformation.ProtectSection(
               "DataProtectionConfigurationProvider");
            ConfigurationFile.Save();
            ConfigurationManager.RefreshSection(SectionName);
        }

        /// <summary>
        /// Reverses EncryptSection: removes protection so the section is stored as plain text in
        /// the saved file.
        /// </summary>
        public void UnEncryptSection(string SectionName)
        {
            ConfigurationFile.GetSection(SectionName).SectionInformation.UnprotectSection();
            ConfigurationFile.Save();
            ConfigurationManager.RefreshSection(SectionName);

        }
        
        /// <summary>
        /// Writes the SQL connection section first and leaves it encrypted, then writes the system
        /// section, which is saved unencrypted.
        /// </summary>
        public void Save()
        {
            LogHelper.log("DashboardConfigManager - Save", "start");
            Save_LORMEZA_SQLConnectionSection();
            SaveSection_LORMEZASystemSection();
            LogHelper.log("DashboardConfigManager - Save", "end");
        }

        private void Save_LORMEZA_SQLConnectionSection()
        {
            //Edit previously encrypted Section
            LogHelper.log("DashboardConfigManager - Save_LORMEZA_SQLConnectionSection", "start");
            string encryptSection = "LORMEZA_SQLConnection";
            KeyValueConfigurationCollection section = ((AppSettingsSection)ConfigurationFile.GetSection(encryptSection)).Settings;
            
            // Unlike loading, there is no missing-key fallback: each of these keys must already
            // exist in the file's section.
            section["IntegratedSecurity"].Value = LORMEZA_SQLConnectionSection.IntegratedSecurity;
            section["SQLUserName"].Value = LORMEZA_SQLConnectionSection.SQLUserName;
            section["sqlConnString"].Value = LORMEZA_SQLConnectionSection.SQLConnectionString;

            //Save the Current Section
            ConfigurationFile.Save(ConfigurationSaveMode.Modified);

            //Refresh the Current Section 
            ConfigurationManager.RefreshSection(encryptSection);

            //Encrypt Config File
            EncryptSection(encryptSection);
            LogHelper.log("DashboardConfigManager - Save_LORMEZA_SQLConnectionSection", "end");
        }

        private void SaveSection_LORMEZASystemSection()
        {
            //Tranform different values back into collection
            LogHelper.log("DashboardConfigManager - SaveSection_LORMEZASystemSection", "start");
            string section = "LORMEZASystem";
            KeyValueConfigurationCollection sectionCollection = ((AppSettingsSection)ConfigurationFile.GetSection(section)).Settings;

            // As with the SQL section, every one of these eleven keys must already exist in the
            // file.
            sectionCollection["InstallLocation"].Value = LORMEZASystemSection.InstallLocation;
            sectionCollection["DomainName"].Value = LORMEZASystemSection.DomainName;
            sectionCollection["UserName"].Value = LORMEZASystemSection.UserName;
            sectionCollection["Version"].Value = LORMEZASystemSection.Version;
            sectionCollection["WixDatabaseServer"].Value = LORMEZASystemSection.WixDatabaseServer;
            sectionCollection["WixAccountLocalService"].Value = LORMEZASystemSection.WixAccountLocalService;
            sectionCollection["DBManagerPath"].Value = LORMEZASystemSection.DBManagerPath;
            sectionCollection["WixDBIsLocal"].Value = LORMEZASystemSection.WixDBIsLocal;
            sectionCollection["DBManagerBuildConfigOption"].Value = LORMEZASystemSection.DBManagerBuildConfigOption;
            sectionCollection["DBManagerDeployOption"].Value = LORMEZASystemSection.DBManagerDeployOption;
            sectionCollection["DBManagerInstallOption"].Value = LORMEZASystemSection.DBManagerInstallOption;

            //Save the Current Section
            ConfigurationFile.Save(ConfigurationSaveMode.Modified);
            
            //Refresh the Current Section 
            ConfigurationManager.RefreshSection(section);
            LogHelper.log("DashboardConfigManager - SaveSection_LORMEZASystemSection", "end");

        }

        private void SetUpConfigFile()
        {
            //Saving backup information.
            LogHelper.log("DashboardConfigManager - BackUpConfigFile", "start");
            try
            {
                // Directory creation and the copy share one try block, so a failure is logged here
                // and the constructor goes on to open whatever cached files exist.
                if (!Directory.Exists(BackUpPath))
                {
                    Directory.CreateDirectory(BackUpPath);
                }

                // preventFileReplacement keeps the existing cached copy, including edits saved
                // into it, from being overwritten by the source files.
                if (!_preventFileReplacement)
                {
                    ReplaceConfigFile();
                }
            }
            catch (Exception ex)
            {
                LogHelper.log("DashboardConfigManager - BackUpConfigFile", string.Format("Unable to BackUp config file, exception: {0}", ex));
            }
            LogHelper.log("DashboardConfigManager - BackUpConfigFile", "end");
        }

        private void ReplaceConfigFile()
        {
            // Both copies overwrite existing cache files; the executable is copied too, since the
            // configuration is opened through ExeFileToUse.
            File.Copy(currentExeFile, ExeFileToUse, true);
            File.Copy(currentconfigFile, configFilePathToUse, true);
        }
    }
}
