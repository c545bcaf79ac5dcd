namespace Dashboard.Views.UserControls
{
    /// <summary>
    /// Interaction logic for RedXControl.xaml
    /// </summary>
    public partial class RedXControl
    {
        /// <summary>
        /// Only draws a red X scaled to fit; it has no click handling of its own.
        /// </summary>
        public RedXControl()
        {
            InitializeComponent();
        }
    }
}
