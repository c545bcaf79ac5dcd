/*
 * A WPF screen that shows an optional warning message passed in through navigation and lets the
 * user end the whole application from its Close button. The constructor must run
 * InitializeComponent before the warning can be written into the text block, which only then
 * exists.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Security.Principal;
using System.Timers;
using System.Data.SqlClient;
using Microsoft.Web.Administration;
using Dashboard.Properties;

namespace Dashboard.Views
{
    public partial class BlockedUpgrade : CommonUserControl, ICommonEvents
    {
        public BlockedUpgrade(object navPageArgs = null)
        {
            InitializeComponent();
            _navPageArgs = navPageArgs as NavigationPageArgs;
            // A null argument or an empty message keeps the text defined in markup.
            if (_navPageArgs != null && !string.IsNullOrEmpty(_navPageArgs.WarningMessage))
            {
                txtPleaseReview.Text = _navPageArgs.WarningMessage;
            }
        }
        //*********************************************************************
        #region Data Members
        private NavigationPageArgs _navPageArgs;
        /// <summary>
        /// Static, so its value is shared by every instance of this screen and is not reset when a
        /// new one is constructed.
        /// </summary>
        private static bool _userHasCheckedIntegrations = false;
        #endregion

        private static bool paramsInitialized;

        #region Event Handler
        //*********************************************************************
        /// <summary>
        /// Raised when the Back button is clicked.
        /// </summary>
        public event BackScreenEventHandler BackScreen;

        //*********************************************************************
        /// <summary>
        /// Raised when the Next button is clicked.
        /// </summary>
        public event NextScreenEventHandler NextScreen;
        #endregion

        #region Events
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Exit code 0 ends the whole application, not just this screen.
            App.Current.Shutdown(0);
        }
        #endregion
    }
}
