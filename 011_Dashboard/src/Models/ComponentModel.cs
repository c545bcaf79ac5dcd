/*
 * Models installable components for the dashboard. Component holds an installer file's path,
 * whether it exists, its size and the version found on the install media, each worked out from the
 * file system on first read and kept in a nullable field. SelectableComponent adds the installed
 * version, read through a GetVersion delegate that a subclass must assign before the first read.
 * InstallType then weighs the installed version against the media version to choose a new install,
 * upgrade, repair or not-allowed. Paths containing % are expanded by LaunchManager when set, and
 * in silent install mode the file-existence cache is bypassed so each read checks the disk again.
 */
namespace Dashboard.Models
{
    using Dashboard.Helpers;
    using Microsoft.Win32;
    using Microsoft.Web.Administration;
    using System;
    using System.DirectoryServices;
    using System.DirectoryServices.ActiveDirectory;
    using System.Management;
    using System.ServiceProcess;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Deployment.WindowsInstaller;

    using Microsoft.Deployment.WindowsInstaller.Linq;
    using Microsoft.Deployment.WindowsInstaller.Package;
    using System.IO;
    using System.Diagnostics;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Web;
    using System.IO.Compression;
    using Microsoft.Win32.SafeHandles;
    using System.DirectoryServices.AccountManagement;
    using System.Reflection;

    public abstract class Component
    {
        #region Private Fields

        //Note:  Use Display Name for display purposes only, otherwise use reference/
        //       component/feature ids where referneces are necessary.
        private string _displayName = string.Empty;

        /// <summary>
        /// Holds the expanded path when the assigned value contained %, otherwise the value exactly
        /// as assigned.
        /// </summary>
        private string _installRelativeFilename;
       
        private Version _versionOnInstallMedia;

        /// <summary>
        /// Two caches: this one backs the public InstallFileExists and can be set directly, while
        /// _getInstallFileExists caches the disk check itself; silent install mode bypasses both.
        /// </summary>
        private bool? _installFileExists;

        private bool? _getInstallFileExists;

        /// <summary>
        /// Whole megabytes, filled on the first read of InstallFileSizeInMB; it is 0 when there is
        /// no path or no file.
        /// </summary>
        private double? _installFileSizeInMB;

        #endregion Private Fields

        #region Public Constructors

        protected Component()
        {
        }

        #endregion Public Constructors

        #region Public Properties


        public bool FlaggedForUninstall { get; set; }

        public ComponentId ComponentID { get; set; }

        public bool isComponent(ComponentId compid)
        {
            return (compid == ComponentID);
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string InstallRelativeFilename
        {
            get
            {
                return _installRelativeFilename;
            }
            set
            {
                // Only values containing % go through LaunchManager.ReplaceVariables; null and
                // plain paths are stored unchanged.
                if (value != null && value.Contains("%"))
                {
                    _installRelativeFilename = LaunchManager.ReplaceVariables(value);
                }
                else
                {
                    _installRelativeFilename = value;
                }
            }
        }

        public string InstallFullFileName
        {
            get
            {
                // With no path configured the result is empty, which InstallFileSizeInMB treats as
                // a missing file.
                if (string.IsNullOrWhiteSpace(this.InstallRelativeFilename))
                {
                    return string.Empty;
                }

                // An existing path that starts with \\ or has a drive colon at index 1 is returned
                // as is; anything else, including an absolute path that does not exist, is joined
                // to Global.RootFolder.
                if (File.Exists(this.InstallRelativeFilename))
                {
                    if (this.InstallRelativeFilename.StartsWith("\\\\") || InstallRelativeFilename.Substring(1, 1).Equals(":"))
                    {
                        return this.InstallRelativeFilename;
                    }
                }
                
                return Path.Combine(Global.RootFolder, InstallRelativeFilename);
            }
        }

        internal Version VersionOnInstallMedia
        {
            get
            {
                // Computed by SetVersionOnInstallMedia on first read and then reused; there is no
                // setter, so the only source is the installer file.
                if (_versionOnInstallMedia == null)
                {
                    SetVersionOnInstallMedia();
                }

                return _versionOnInstallMedia;
            }
        }

        internal int? InstallReturnCode { get; set; }

        public string InstallFileParameters { get; set; }

        public string InstallSilentParameters { get; set; }

        public string ErrorDetails { get; set; }
        public string LogFileLocation { get; set; }

        public bool InstallFileExists
        {
            get
            {
                // In silent install mode the value is recomputed on every read, replacing anything
                // set; otherwise a set or first computed value is kept.
                if (Global.IsSilentInstall() || !_installFileExists.HasValue)
                {
                    _installFileExists = GetInstallFileExists();
                }

                return _installFileExists.Value;
            }
            set
            {
                _installFileExists = value;
            }
        }

        private bool GetInstallFileExists()
        {
            // Outside silent mode the first disk result is reused; in silent mode File.Exists runs
            // again on every call.
            if (!Global.IsSilentInstall() && _getInstallFileExists.HasValue)
            {
                return _getInstallFileExists.Value;
            }

            if (string.IsNullOrWhiteSpace(this.InstallRelativeFilename))
            {
                return false;
            }

            _getInstallFileExists = File.Exists(this.InstallFullFileName);
            return _getInstallFileExists.Value;
        }

        internal double InstallFileSizeInMB
        {
            get
            {
                if (!this._installFileSizeInMB.HasValue)
                {
                    if (!string.IsNullOrWhiteSpace(this.InstallFullFileName))
                    {
                        if (File.Exists(this.InstallFullFileName))
                        {
                            FileInfo fileInfo = new System.IO.FileInfo(this.InstallFullFileName);
                            // Length is a long, so both divisions truncate: 5,500,000 bytes
                            // becomes 5371 KB and then 5 MB, and files under 1 MB report 0.
                            this._installFileSizeInMB = fileInfo.Length / 1024 / 1024;
                        }
                        else
                        {
                            this._installFileSizeInMB = 0;
                        }
                    }
                    else
                    {
                        this._installFileSizeInMB = 0;
                    }
                }

                return this._installFileSizeInMB.Value;
            }
        }

        internal double InstallFileSizeInGB
        {
            // Divides the whole-MB value by 1024.0, so 3072 MB gives 3.0 GB and 500 MB gives about
            // 0.49.
            get { return this.InstallFileSizeInMB / 1024.0; }
        }

        internal virtual bool IsRenvenorProduct
        { get; set; }

        #endregion Public Properties

        #region Private Methods



        /// <summary>
        /// Creates the Shell.Application COM object late-bound and calls its NameSpace method by
        /// name for the directory that contains folderPath, so the caller gets the parent folder,
        /// not the file.
        /// </summary>
        private Shell32.Folder GetShell32Folder(string folderPath)
        {
            Type shell32Type = Type.GetTypeFromProgID("Shell.Application");
            object shell32Instance = Activator.CreateInstance(shell32Type);
            var parameters = new object[] { Path.GetDirectoryName(folderPath) };

            return (Shell32.Folder)shell32Type.InvokeMember("NameSpace", BindingFlags.InvokeMethod, null, shell32Instance, parameters);
        }

        private string getExpressVersion(string installerFilename)
        {
            string version = "0.0.0.0";
            if (System.IO.File.Exists(installerFilename))
            {
                // Get Shell object
                Type shellObjectType = Type.GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000"));
                Shell32.Shell shell = (Shell32.Shell)Activator.CreateInstance(shellObjectType);

                Shell32.Folder folder = null;
                string comProductVersion = string.Empty;
                string inProductVersion = string.Empty;

                try
                {
                    // Assigned inside try so that finally can release the folder even if
                    // enumeration throws.
                    folder = GetShell32Folder(installerFilename);

                    // Process each file in folder
                    foreach (Shell32.FolderItem2 item in folder.Items())
                    {
                        // Path.GetFileName on a bare literal returns it unchanged, so this records
                        // the companion victorClientSetup.exe detail as a fallback.
                        if (folder.GetDetailsOf(item, 0).Equals(System.IO.Path.GetFileName("victorClientSetup.exe"), StringComparison.InvariantCultureIgnoreCase))
                        {
                            comProductVersion = folder.GetDetailsOf(item, 156);
                        }

                        if (folder.GetDetailsOf(item, 0).Equals(System.IO.Path.GetFileName(installerFilename), StringComparison.InvariantCultureIgnoreCase))
                        {
                            inProductVersion = folder.GetDetailsOf(item, 156);
                        }
                        // Each item is released as the loop visits it; the folder itself is
                        // released in finally.
                        if (item != null)
                        {
                            Marshal.ReleaseComObject(item);
                        }
                    }
                    Version appVersion;
                    // The installer's own detail takes precedence over the companion's; if neither
                    // parses, the result stays 0.0.0.0.
                    if (Version.TryParse(inProductVersion, out appVersion))
                    {
                        version = appVersion.ToString();
                        LogHelper.logDebug("getExpressVersion", "victorExpress version from express: " + version);
                    }
                    else if (Version.TryParse(comProductVersion, out appVersion))
                    {
                        version = appVersion.ToString();
                        LogHelper.logDebug("getExpressVersion", "victorExpress version from Pro: " + version);
                    }
                    else
                    {
                        version = "0.0.0.0";
                    }
                }
                finally
                {
                    if (folder != null)
                    {
                        Marshal.ReleaseComObject(folder);
                    }
                }
                
                // Branding fallback: for a name like victorExpress_v2.3.4 the parts after _v give
                // major 2 + 3 = 5 and minor 4, producing 5.4.9999.0; with no _v the result is
                // 0.0.9999.0.
                if (version.Equals ("0.0.0.0")) {
                    String fileExpC = System.IO.Path.GetFileNameWithoutExtension(installerFilename);
                    if (fileExpC.StartsWith("victorExpress", StringComparison.InvariantCultureIgnoreCase)) { 
                        int major = 0, minor = 0;
                        int startID = fileExpC.IndexOf("_v", StringComparison.InvariantCultureIgnoreCase);
                        if (startID > 0) { 
                            string [] aversion =	fileExpC.Substring(startID+2).Split('.');
                            if (aversion.Length > 1) {
                                major = Convert.ToInt32(aversion[0]) + Convert.ToInt32(aversion[1]);
                            }
                            if (aversion.Length > 2) {
                                minor = Convert.ToInt32(aversion[2]);
                            }
                        }
                        version = string.Format("{0}.{1}.9999.0", major, minor);
                        LogHelper.logDebug("getExpressVersion", "victorExpress version from branding: " + version);
                    }
                }

            }

            return version;
        }

        private void SetVersionOnInstallMedia()
        {

            // A vWCSetup.exe installer takes its version from the victorWeb.msi beside it; every
            // other installer is read directly.
            if (InstallFullFileName.EndsWith("vWCSetup.exe", StringComparison.InvariantCultureIgnoreCase))
            {
                _versionOnInstallMedia = VersionParser.Parse(Global.GetInstallerVersion(Path.Combine(Path.GetDirectoryName(InstallFullFileName), "victorWeb.msi")));
            }
            else
            {
                _versionOnInstallMedia = VersionParser.Parse(Global.GetInstallerVersion(InstallFullFileName));
            }

        }

        #endregion Private Methods
    }

    /// <summary>
    /// Adds the installed side: a subclass assigns _getVersion and implements SetUpdateDisplayText,
    /// and the lazy properties below call them on first read.
    /// </summary>
    public abstract class SelectableComponent : Component
    {
        #region Protected Fields

        /// <summary>
        /// Must be assigned before VersionInstalled is first read, or SetVersionInstalled throws.
        /// </summary>
        protected GetVersion _getVersion;
        protected Version _versionInstalled;
        protected Version _minimumVersionAllowed;
        protected string _updateDisplayText;

        /// <summary>
        /// Evaluated once, when the type is initialized, and shared by all instances.
        /// </summary>
        private static readonly bool _shouldFakeNothingIsInstalled = ShouldFakeNothingIsInstalled();

        #endregion Protected Fields

        #region Public Properties


        public string UpgradeFileParameters { get; set; }

        public string UpgradeSilentParameters { get; set; }

        public string UninstallSilentParameters { get; set; }

        public bool IsInstalled
        {
            get
            {
                return this.VersionInstalled != null && !this.VersionInstalled.Equals(new Version(0, 0, 0, 0));
            }
        }

        public bool IsSelectedForInstall { get; set; }

        internal Version VersionInstalled
        {
            get
            {
                if (_versionInstalled == null)
                {
                    SetVersionInstalled();
                }

                return _versionInstalled;
            }
        }

        internal Version MinimumVersionAllowed
        {
            get
            {
                if (_minimumVersionAllowed == null)
                {
                    _minimumVersionAllowed = new Version(0, 0, 0, 0);
                }

                return _minimumVersionAllowed;
            }
            set
            {
                _minimumVersionAllowed = value;
            }
        }

        /// <summary>
        /// If this string is not null, it will be displayed in the app
        /// where a version number would normally be displayed.
        /// </summary>
        public string UpdateDisplayText
        {
            get
            {
                // Calls the subclass's SetUpdateDisplayText while the text is null; if it leaves
                // null, every read calls it again.
                if (_updateDisplayText == null)
                {
                    SetUpdateDisplayText();
                }

                return _updateDisplayText;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        protected SelectableComponent()
        {
        }

        #endregion Public Constructors

        #region Public Delegates

        public delegate Version GetVersion();

        #endregion Public Delegates

        #region Protected Methods

        protected abstract void SetUpdateDisplayText();

        #endregion Protected Methods

        #region Private Methods

        private void SetVersionInstalled()
        {
            if (_getVersion == null)
            {
                // The message carries DisplayName so the subclass missing its delegate can be
                // identified.
                throw new ArgumentNullException("Get Version not implemented for feature " + this.DisplayName);
            }

            if (!_shouldFakeNothingIsInstalled)
            {
                _versionInstalled = _getVersion();
            }

            if (_versionInstalled == null)
            {
                _versionInstalled = new Version(0, 0, 0, 0);
            }
        }


        private static bool ShouldFakeNothingIsInstalled()
        {
            try
            {
                string windowsUser = WindowsIdentity.GetCurrent().Name;
            }
            catch
            { }

            return false;
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Checks run in a fixed order and the first match wins, so moving one changes results; for
        /// example NotAllowed has to come before the upgrade comparison.
        /// </summary>
        public InstallTypes InstallType
        {
            get
            {
                // In silent mode without the installer file, a command-line argument beginning
                // /UPGRADE in any case gives Upgrade and otherwise New, before any version is
                // read.
                if (Global.IsSilentInstall() && !this.InstallFileExists)
                {
                    if (Environment.GetCommandLineArgs().Any(c => c.ToUpper().StartsWith("/UPGRADE")))
                        return InstallTypes.Upgrade;
                }
                if (Global.IsSilentInstall() && !this.InstallFileExists)
                {
                    return InstallTypes.New;
                }

                if (IsInstalled && MinimumVersionAllowed.CompareTo(VersionInstalled) > 0)
                {
                    return InstallTypes.NotAllowed;
                }

                if (!IsInstalled)
                {
                    return InstallTypes.New;
                }

                if (IsInstalled && ComponentID == ComponentId.Freeswitch && VersionInstalled != new Version("1.9.0.0")
                    && VersionInstalled != new Version("1.10.5.0"))
                {
                    return InstallTypes.New;
                }

                if (VersionOnInstallMedia.CompareTo(VersionInstalled) > 0)
                {
                    return InstallTypes.Upgrade;
                }

                // Express media that is the same or older still upgrades when the 64-bit express
                // is not found and the ISO holds only VictorExpress.
                if (IsInstalled && this.ComponentID == ComponentId.VictorExpress && !RegistryHelper.VictorExpress64BitInstalled() && IsoHelper.GetIsoType() == IsoHelper.IsoTypes.VictorExpressOnly)
                {
                    return InstallTypes.Upgrade;
                }

                if (ComponentID == ComponentId.Freeswitch && Global.FreeSwitchNeedsUpgraded())
                {
                    return InstallTypes.Upgrade;
                }

                // Reached when the installed version is allowed and the media is the same or
                // older.
                return InstallTypes.Repair;
            }

        }

        #endregion
    }
}
