/*
 * Code-behind for the SQL connection panel; clicking its OK button only collapses the panel.
 */
using System.Windows;

namespace Dashboard.Views.UserControls
{
    /// <summary>
    /// Interaction logic for SqlConnectionControl.xaml
    /// </summary>
    public partial class SqlConnectionControl
    {
        public SqlConnectionControl()
        {
            InitializeComponent();
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
