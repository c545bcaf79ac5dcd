/*
 * Shows one checkbox per installed item that can be removed and links each box to that item's
 * FlaggedForUninstall flag, so the shared DashboardComponents state holds the user's choice.
 * Prerequisites and features are listed only when IsRenvenorProduct is set; features must also
 * have InstallType Repair. The Uninstall button is enabled only while at least one box is checked.
 * Back clears every flag and returns to AdvancedSelection.
 */
using Dashboard.Helpers;
using Dashboard.Models;
using Dashboard.Views.UserControls;
using System.Linq;
using System.Windows;

namespace Dashboard.Views
{
    public partial class UninstallPage : CommonUserControl, ICommonEvents
    {
        public event NextScreenEventHandler NextScreen;
        public event BackScreenEventHandler BackScreen;

        public UninstallPage()
        {
            InitializeComponent();
            // Clearing the panel leaves it holding only the boxes added below, which
            // TestNextButtonForEnable counts.
            uninstallPanel.Children.Clear();

            // Only prerequisites with IsRenvenorProduct set that are also installed get a box. The
            // rest are never offered for removal.
            foreach (var prereq in DashboardComponents.Prerequisites.Where(c => c.IsRenvenorProduct))
            {
                if (prereq.IsInstalled)
                {
                    var chkBox = new AdvancedCheckBox();
                    // Here Tag holds the prerequisite itself, while feature boxes below hold the
                    // dictionary KeyValuePair.
                    chkBox.Tag = prereq;
                    chkBox.Margin = new Thickness(0, 0, 0, 12);
                    chkBox.Style = (Style)FindResource("advCheckBoxNoContent");
                    chkBox.Content = prereq.DisplayName;
                    // Handlers are attached before IsChecked is set to true, so that assignment
                    // fires Checked and flags every listed item by default.
                    chkBox.Checked += (sender, routedEventArgs) =>
                    {
                        prereq.FlaggedForUninstall = true;

                        TestNextButtonForEnable();
                    };
                    chkBox.Unchecked += (sender, routedEventArgs) =>
                    {
                        prereq.FlaggedForUninstall = false;

                        TestNextButtonForEnable();
                    };
                    uninstallPanel.Children.Add(chkBox);
                    chkBox.IsChecked = true;
                }
            }

            foreach (var feature in DashboardComponents.Features.Where(c => c.Value.InstallType == InstallTypes.Repair && c.Value.IsRenvenorProduct))
            {
                // Listed features are also marked selected for install, in addition to the
                // uninstall flag set by the checkbox.
                feature.Value.IsSelectedForInstall = true;
                var chkBox = new AdvancedCheckBox();
                chkBox.Tag = feature;
                chkBox.Margin = new Thickness(0, 0, 0, 12);
                chkBox.Style = (Style)FindResource("advCheckBoxNoContent");
                chkBox.Content = feature.Value.DisplayName;
                chkBox.Checked += (sender, routedEventArgs) =>
                {
                    feature.Value.FlaggedForUninstall = true;
                    TestNextButtonForEnable();
                };
                chkBox.Unchecked += (sender, routedEventArgs) =>
                {
                    feature.Value.FlaggedForUninstall = false;
                    TestNextButtonForEnable();
                };
                uninstallPanel.Children.Add(chkBox);
                chkBox.IsChecked = true;
            }

            TestNextButtonForEnable();
        }

        private void BtnUninstall_OnClick(object sender, RoutedEventArgs e)
        {
            // The selection reaches later pages through the FlaggedForUninstall flags, not through
            // PageArgs.
            NextScreen.Invoke(new NavigationArgs { SourcePage = NavigationPages.Uninstall, DestinationPage = NavigationPages.Installation, PageArgs = null });
        }

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            // Clears the flags on every feature and prerequisite, not only the ones shown here, so
            // no stale choice survives going back.
            foreach (var feature in DashboardComponents.Features)
            {
                feature.Value.FlaggedForUninstall = false;
            }
            foreach (var prerequisite in DashboardComponents.Prerequisites)
            {
                prerequisite.FlaggedForUninstall = false;
            }
            BackScreen(NavigationPages.AdvancedSelection);
        }

        private void TestNextButtonForEnable()
        {
            // Only AdvancedCheckBox children count; e.g. with three boxes and one still checked,
            // the button stays enabled.
            btnUninstall.IsEnabled = (uninstallPanel.Children.OfType<AdvancedCheckBox>().Any(c => c.IsChecked.Value));
        }
    }
}
