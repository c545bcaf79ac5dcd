using System;
using System.Windows;
using System.Windows.Controls;
using Dashboard.Helpers;

namespace Dashboard.Views.UserControls
{
    /// <summary>
    /// Lists the SQL Servers of this machine and of the network (SqlEnumerationHelper) to choose
    /// one; Closed reports the choice, or that the browse was cancelled.
    /// </summary>
    public partial class SqlServerBrowserControl
    {
        public class SqlServerEventArgs : EventArgs
        {
            public bool Ok { get; set; }
            public string SqlServerSelected { get; set; }
        }

        public event EventHandler Closed;

        public SqlServerBrowserControl()
        {
            InitializeComponent();
            IsVisibleChanged += (sender, e) =>
            {
                if (IsVisible)
                    Fill();
            };
        }

        /// <summary>
        /// Offers only the servers of this machine.
        /// </summary>
        public void HideRemoteSqlServers()
        {
            lblRemoteServers.Visibility = Visibility.Collapsed;
            lstRemoteServers.Visibility = Visibility.Collapsed;
        }

        private void Fill()
        {
            lstLocalServers.ItemsSource = SqlEnumerationHelper.LocalSqlServers;
            lstRemoteServers.ItemsSource = SqlEnumerationHelper.RemoteSqlServers;
            // The network search may still run; its result is shown once it ends.
            SqlEnumerationHelper.RemoteSearch.ContinueWith(t => Dispatcher.Invoke(() => lstRemoteServers.ItemsSource = SqlEnumerationHelper.RemoteSqlServers));
        }

        private void LstServers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            if (list.SelectedItem != null)
                (list == lstLocalServers ? lstRemoteServers : lstLocalServers).SelectedItem = null;
            btnOk.IsEnabled = lstLocalServers.SelectedItem != null || lstRemoteServers.SelectedItem != null;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            Close(true, (string)(lstLocalServers.SelectedItem ?? lstRemoteServers.SelectedItem));
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close(false, null);
        }

        private void Close(bool ok, string server)
        {
            Visibility = Visibility.Collapsed;
            Closed?.Invoke(this, new SqlServerEventArgs { Ok = ok, SqlServerSelected = server });
        }
    }
}
