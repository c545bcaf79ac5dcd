/*
 * A page whose only action, the Close button, shuts the application down through
 * Application.Current.Shutdown with exit code 0.
 */
using System.Windows;
using Dashboard.Models;

namespace Dashboard.Views
{
    /// <summary>
    ///     Interaction logic for OsNotSupportedPage.xaml
    /// </summary>
    public partial class OsNotSupportedPage : CommonUserControl, ICommonEvents
    {
        private static bool _userHasCheckedIntegrations;
        private static bool paramsInitialized;

        public OsNotSupportedPage()
        {
            InitializeComponent();
        }

        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Goes through WPF's shutdown, so windows close and the application's Exit event runs.
            Application.Current.Shutdown(0);
        }
    }
}
