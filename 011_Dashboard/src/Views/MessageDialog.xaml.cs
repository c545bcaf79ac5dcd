/*
 * A borderless modal message box that is used through its static Show overloads. Each overload
 * creates a new dialog, then ModifyForm fills in the title, summary and optional details, picks a
 * button panel and blocks in ShowDialog. Every button handler sets the static Continue flag and
 * hides the window. Hiding ends ShowDialog, so Show returns that flag. Because Continue and
 * isDetailShown are static, the last click and the details toggle state carry over to later
 * dialogs.
 */
using System.Windows;

namespace Dashboard.Views
{
    /// <summary>
    ///     Interaction logic for MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : Window
    {
        /// <summary>
        /// Static, so a new dialog starts with whatever toggle state the previous one left.
        /// </summary>
        private static bool isDetailShown = false;
        /// <summary>
        /// Starts true; only Cancel sets it false.
        /// </summary>
        private static bool Continue = true;

        public MessageDialog()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowStyle = WindowStyle.None;
        }

        public static bool Show(string SumamryText, string Title)
        {
            var messgaebox = new MessageDialog();
            messgaebox.ModifyForm(SumamryText, Title, MessageBoxButton.OK);
            // ShowDialog inside ModifyForm blocks, so Continue has already been set by a button
            // click when this returns.
            return Continue;
        }

        public static bool Show(string SumamryText, string Title, MessageBoxButton buttons)
        {
            var messgaebox = new MessageDialog();
            messgaebox.ModifyForm(SumamryText, Title, buttons);
            return Continue;
        }

        public static bool Show(string SumamryText, string Title, string Details)
        {
            var messgaebox = new MessageDialog();
            messgaebox.ModifyForm(SumamryText, Title, Details);
            return Continue;
        }

        public static bool Show(string SumamryText, string Title, string Details, MessageBoxButton buttons)
        {
            var messgaebox = new MessageDialog();
            messgaebox.ModifyForm(SumamryText, Title, Details, buttons);
            return Continue;
        }

        private void ModifyForm(string SumamryText, string Title, MessageBoxButton buttons)
        {
            this.Title = Title;
            lMessagesumary.Text = SumamryText;
            txtErrorDetail.Visibility = Visibility.Collapsed;
            bDetails.Visibility = Visibility.Collapsed;
            // With no details, the OK panel is moved down to fill the space the details area would
            // take.
            OKPanel.Margin = new Thickness(0, 114, 0, 10);
            SelectedButtons(buttons);
            ShowDialog();
        }

        private void ModifyForm(string SumamryText, string Title, string Details, MessageBoxButton buttons)
        {
            this.Title = Title;
            lMessagesumary.Text = SumamryText;
            txtErrorDetail.Text = Details;
            bDetails.Visibility = Visibility.Visible;
            SelectedButtons(buttons);
            ShowDialog();
        }

        private void ModifyForm(string SumamryText, string Title, string Details)
        {
            this.Title = Title;
            lMessagesumary.Text = SumamryText;
            txtErrorDetail.Text = Details;
            bDetails.Visibility = Visibility.Visible;
            // This overload skips SelectedButtons, so the button panels keep whatever visibility
            // the XAML gives them.
            ShowDialog();
        }

        private void bDetails_Click(object sender, RoutedEventArgs e)
        {
            // Switches the height between 400 with details shown and 190 with them collapsed.
            if (!isDetailShown)
            {
                Height = 400;
                detailPanel.Visibility = Visibility.Visible;
                isDetailShown = true;
            }
            else
            {
                Height = 190;
                detailPanel.Visibility = Visibility.Collapsed;
                isDetailShown = false;
            }
        }

        private void SelectedButtons(MessageBoxButton messageBoxButton)
        {
            // OK and YesNoCancel show the single OK panel, OKCancel and YesNo show the
            // Continue/Cancel panel, and any other value shows neither.
            switch (messageBoxButton)
            {
                case MessageBoxButton.OK:
                    OKPanel.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OKCancel:
                    Continue_CancelPanel.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNoCancel:
                    OKPanel.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNo:
                    Continue_CancelPanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void bOk_Click(object sender, RoutedEventArgs e)
        {
            Continue = true;
            Hide();
        }

        private void bContinue_Click(object sender, RoutedEventArgs e)
        {
            Continue = true;
            Hide();
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            // This is the only path that makes Show return false.
            Continue = false;
            Hide();
        }
    }
}
