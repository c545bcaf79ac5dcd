using Dashboard.Models;
using System;
using System.Linq;
using System.Security.Cryptography;

namespace Dashboard.Helpers
{
    /// <summary>
    /// This is the install state of an Renvenor product.
    /// </summary>
    public class ProductInstallState
    {
        /// <summary>
        /// The four parts are copied when InstalledVersion is set and have no setters of their own,
        /// so they read 0 until then.
        /// </summary>
        private Version _installedVersion;
        private int _majorVersion;
        private int _minorVersion;
        private int _build;
        private int _revision;

        public ProductInstallState(ProductType productID)
        {
            ProductID = productID;
            // Patch fields start as empty strings, which DisplayVersion leaves out and which equal
            // an empty stored element when history is compared.
            ServicePack = String.Empty;
            CriticalUpdate = String.Empty;
        }

        /// <summary>
        /// Verison the product is installed.
        /// </summary>
        public Version InstalledVersion
        {
            get { return _installedVersion; }
            set
            {
                _installedVersion = value;
                // Setting null throws inside the try and is only logged. InstalledVersion becomes
                // null while the parts keep their previous values.
                try
                {
                    // Version reports -1 for parts that were not given, so a version of "4.2"
                    // gives Build and Revision of -1.
                    _majorVersion = _installedVersion.Major;
                    _minorVersion = _installedVersion.Minor;
                    _build = _installedVersion.Build;
                    _revision = _installedVersion.Revision;
                }
                catch (Exception ex)
                {
                    LogHelper.log("ProductInstallState", " Unable to set installed version. Exception " + ex.Message);
                }
            }
        }

        /// <summary>
        /// This is the product Dispaly version for the product in version.servicepack.criticalupdate format.
        /// Based on servicePack and critcalupdate if no values are specified for the items only the major.minor version will be display
        /// 1.1   - only major and minor display
        /// 1.1sp1 - service pack specified will display as sp service pack number
        /// 1.1cu1 - critical update will display cu critical update number.
        /// </summary>
        public string DisplayVersion
        {
            // With major 4, minor 2 and service pack "1" this gives "4.2SP1". Adding critical
            // update "3" gives "4.2SP1CU3". Blank or whitespace values are left out.
            get { return MajorVersion.ToString() + "." + MinorVersion.ToString() + (String.IsNullOrWhiteSpace(ServicePack) ? "" : "SP" + ServicePack.ToString()) + (String.IsNullOrWhiteSpace(CriticalUpdate) ? "" : "CU" + CriticalUpdate); }
        }

        /// <summary>
        /// Major version from version number.
        /// </summary>
        public int MajorVersion
        {
            get { return _majorVersion; }
        }

        /// <summary>
        /// Minor version from version number.
        /// </summary>
        public int MinorVersion
        {
            get { return _minorVersion; }
        }

        /// <summary>
        /// Build # of version
        /// </summary>
        public int Build
        {
            get { return _build; }
        }

        /// <summary>
        /// Revision of the version number
        /// </summary>
        public int Revision
        {
            get { return _revision; }
        }

        /// <summary>
        /// Service Pack - All 4.X.0.Y, Y number indicates the service pack the product this is installed to.
        /// </summary>
        public string ServicePack { get;  set; }

        /// <summary>
        /// Critical Update - All 4.X.0.Y, Y number indicates the critical update the product this is installed to.
        /// </summary>
        public string CriticalUpdate { get; set; }

        #region install attempt history information
        /// <summary>
        /// Date of the installation attempt.
        /// </summary>
        public String InstallDate { get; set; }

        /// <summary>
        /// File name for the log of the install attempt.
        /// </summary>
        public String InstallLog { get; set; }

        /// <summary>
        /// In the install state class this is the Action that was last taken on the product. 
        /// Possible options are New, Upgrade, Remove.
        /// </summary>
        public String InstallAction { get; set; }

        /// <summary>
        /// Result of the Install attempt 0 is success.
        /// </summary>
        public int InstallResult { get; set; }

        /// <summary>
        /// This value will be set to true when the product is registered in addRemove.
        /// </summary>
        public Boolean Installed { get; set; }
        #endregion

        /// <summary>
        /// This is the enumeration that is used to describe all Renvenor products.
        /// </summary>
        public ProductType ProductID { get; set; }

        /// <summary>
        /// This is the display name of the product.
        /// </summary>
        public String DisplayName { get; set; }
    }

    public class InstalledPatch
    {
        /// <summary>
        /// Installed starts at 1, so an unset PatchState (0) is neither state. An unset PatchType
        /// is CU.
        /// </summary>
        public enum State { Installed = 1, Superseded }
        public enum Type { CU = 0, SP}

        public Type PatchType { get; set; }

        public State PatchState { get; set; }

        public string DisplayName { get; set; }

        public Guid PatchGuid { get; set; }
    }
}
